/*
 * Scripts the first tutorial mission as a chain of steps. Each step sets the hint text, shows the
 * tutor panel, points the arrow at the next goal and calls HideJOY. StartTutor aims the arrow at
 * Sergei. Sergei's first touch calls Npc_Sergei_talk_one and sets Npc_Sergei_one, and Car_tutor
 * and Shop_tutor follow. Go_back_tutor sets Shop_exit, so Sergei's next touch calls Treitor_tutor.
 * final clears both flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mission_1 : MonoBehaviour {
    public Text missiontext;
    public GameObject tutor;
    public GameObject NPC_Sergei;
    public GameObject Car_obj;
    public GameObject Shop_Obj;
    public GameObject End_point;
    public arrow arrow;
    public bool Npc_Sergei_one;
    public bool Shop_exit;
    /// <summary>
    /// Counts Car_tutor messages so the car hint is shown only once.
    /// </summary>
    int count;
    // Use this for initialization
    void Start () {
    
    }
public void StartTutor()
{
    // Hides the other missions under the same missioncontroller parent before this one starts.
    transform.parent.GetComponent<missioncontroller>().HideOther(gameObject);
    missiontext.text = "Use a joystick to move and swipe  to look around. Go towards the arrow at the top of the screen";
    missiontext.enabled = true;
    tutor.gameObject.SetActive(true);
    NPC_Sergei.SetActive(true);
    // Parents the arrow to the detected player with zero offset and rotation, so it moves with the
    // player.
    arrow.transform.parent = Control.GameController.player_detected.transform;
    arrow.transform.localPosition = Vector3.zero;
    arrow.transform.localEulerAngles = Vector3.zero;
    arrow.enabled = true;
    arrow.deliver = false;
    arrow.target = NPC_Sergei;
    Control.GameController.cc.HideJOY();
    


}
    public void Npc_Sergei_talk_one()
    {
        missiontext.text = "Our friend Sergey needs a help! Buy a gun if you are in. Take a car and drive straight to a shop";
        missiontext.enabled = true;
        tutor.gameObject.SetActive(true);
        arrow.target = Car_obj;
        Control.GameController.cc.HideJOY();

    }
    public void Car_tutor()
    {
        // Shown only after Sergei's first talk, and only once for this instance, because count is
        // never reset.
        if(Npc_Sergei_one && count == 0)
        {
            missiontext.text = "Your goal is to get in a car. Follow the arrow to find the car, it must be somewhere nearby. Press special button to hop into the car (it appears then you are close to the car you need). As soon as you are in – drive right to the shop! Use a minimap or just follow the arrow to navigate. ";
            missiontext.enabled = true;
            tutor.gameObject.SetActive(true);
            Control.GameController.cc.HideJOY();
            count ++;
        }
        

    }
    public void Shop_tutor()
    {
        missiontext.text = "There is a shop bar. To buy weapons just tap on the item you need. Now you have 500 coins. Use it to buy a gun";
        // Adds 500 coins, refreshes the score display, then opens the first Shop found.
        FindObjectOfType<PlayerController>().money += 500;
        FindObjectOfType<PlayerController>().UpdateScore();
        FindObjectOfType<Shop>().Open();
        missiontext.enabled = true;
        tutor.gameObject.SetActive(true);
        arrow.target = Car_obj;
        Control.GameController.cc.HideJOY();
         

    }
    public void Go_back_tutor()
    {
        missiontext.text = "Go back to your friend";
        missiontext.enabled = true;
        tutor.gameObject.SetActive(true);
        arrow.target = NPC_Sergei;
        Control.GameController.cc.HideJOY();
        // Leaving the shop lets Sergei give the traitor task on the next touch.
        Shop_exit = true;
    }
    public void Treitor_tutor()
    {
        missiontext.text = "You need to find the traitor. We must kill him! Go to the park, today he is going to be there";
        missiontext.enabled = true;
        tutor.gameObject.SetActive(true);
        End_point.SetActive(true);
        arrow.target = End_point;
        Control.GameController.cc.HideJOY();

    }
    public void final()
    {
        Npc_Sergei_one = false;
        Shop_exit = false;
        // Writes -1 under the tutor key. With both flags cleared, the next touch of Sergei would
        // give the talk step again.
        PlayerPrefs.SetInt("tutor" , -1);
    }
    // Update is called once per frame
    void Update () {
    
    }


}
