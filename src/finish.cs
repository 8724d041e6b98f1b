/*
 * A one-time mission goal trigger. The first object tagged "car" or "Player" to enter it pays
 * 1000, stops the mission timer, resets mission, status and aggression on the shared controller,
 * and destroys every bot. It then shows a completion text, which the Mission coroutine hides after
 * 3 seconds before destroying this object.
 */
using UnityEngine;
using System.Collections;

public class finish : MonoBehaviour {

    PlayerController pc;

    public UnityEngine.UI.Text miss;

    // Use this for initialization
    void Start()
    {
		// Read in Start, so the controller's playerController must exist before this object
		// starts.
		pc = Control.GameController.cc.playerController;
	}

	IEnumerator Mission()
    {
        yield return new WaitForSeconds(3f);
        miss.enabled = false;
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "car" || other.tag == "Player")
        {
            // The first arrival ends it; the collider goes so no other can reach it again.
            GetComponent<Collider>().enabled = false;

            
            pc.money += 1000;
            pc.UpdateScore();
            pc.missionFlag_Timer = false;
            pc.Time1.enabled = pc.missionFlag_Timer;
            pc.Time2.enabled = pc.missionFlag_Timer;
			pc.UpdateMissionGUI();
			FindObjectOfType<missioncontroller>().ShowAll();
			// GameObject.Find returns only active objects, so the object named "arrow" must still
			// be active at this point.
			GameObject.Find("arrow").SetActive(false);

			Control.GameController.mission = false;
			Control.GameController.status = 0;
			Control.GameController.aggression = 0;


			BotController[] bots = FindObjectsOfType<BotController>();
			foreach(BotController bot in bots){Destroy(bot.gameObject);}

            miss.enabled = true;
            miss.text = "Mission Complete";
            
            // The coroutine runs on this object, which is destroyed when the coroutine ends, not
            // immediately.
            StartCoroutine("Mission");
        }
    }
}
