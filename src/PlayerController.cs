using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's money, score and mission state, shown on the GUI. It counts the mission timer down
/// and watches the kill target: a survive timer (winorloose) that runs out, or kills reaching the
/// target, complete the mission as finish does; a fight timer that runs out fails it.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public int money;
    public int score;
    public GameObject score2;
    public Text moneyText;
    public Text scoreText;
    public bool isActive = true;
    public int reward = 1000;

    public int mission_Kills;
    public bool missionFlag_deliver;
    public bool missionFlag_steal;
    public bool missionFlag_Timer;
    public float mission_Timer;
    public bool missionFlag_Kills;
    public int missionFlag_KillsNeed;
    public bool winorloose;
    public Text Time1;
    public Text Time2;
    public Text Kills;
    public Text missionText;

    void Start()
    {
        // The money saved for this location by GameController.LoadMenu, Replay or the shop.
        money = PlayerPrefs.GetInt("Score" + PlayerPrefs.GetInt("Location", 1), 0);
        UpdateScore();
    }

    void Update()
    {
        if (missionFlag_Timer)
        {
            mission_Timer -= Time.deltaTime;
            if (mission_Timer <= 0f)
            {
                mission_Timer = 0f;
                missionFlag_Timer = false;
                if (winorloose)
                {
                    Complete();
                }
                else
                {
                    EndMission("Mission Failed");
                }
            }
            UpdateMissionGUI();
        }
        if (missionFlag_Kills)
        {
            UpdateMissionGUI();
            if (mission_Kills >= missionFlag_KillsNeed)
            {
                Complete();
            }
        }
    }

    public void UpdateScore()
    {
        moneyText.text = money.ToString();
        scoreText.text = score.ToString();
    }

    public void UpdMissionGUI()
    {
        UpdateMissionGUI();
    }

    public void UpdateMissionGUI()
    {
        Time1.enabled = missionFlag_Timer;
        Time2.enabled = missionFlag_Timer;
        Time1.text = Mathf.Round(mission_Timer).ToString();
        Time2.text = Time1.text;
        Kills.enabled = missionFlag_Kills;
        Kills.text = mission_Kills + "/" + missionFlag_KillsNeed;
        missionText.enabled = missionFlag_deliver;
        missionText.text = missionFlag_steal ? "Deliver the car" : "Steal a car";
    }

    /// <summary>
    /// The player's game over, as Damage_car ends the game for the player's car.
    /// </summary>
    public void Death()
    {
        isActive = false;
        var control = Control.GameController;
        control.Pause = true;
        Time.timeScale = 0f;
        control.end_menu.SetActive(true);
        control.cc.HideJOY();
    }

    void Complete()
    {
        money += reward;
        UpdateScore();
        missionFlag_Kills = false;
        winorloose = false;
        var control = Control.GameController;
        control.status = 0;
        control.aggression = 0;
        foreach (BotController b in FindObjectsOfType<BotController>())
        {
            Destroy(b.gameObject);
        }
        EndMission("Mission Complete");
    }

    void EndMission(string message)
    {
        UpdateMissionGUI();
        Control.GameController.mission = false;
        FindObjectOfType<missioncontroller>().ShowAll();
        var gc = Control.GameController.cc;
        gc.miss2.gameObject.SetActive(true);
        gc.miss2.enabled = true;
        gc.miss2.text = message;
        StartCoroutine(gc.Mission());
    }
}
