/*
 * Runs a level's flow. Start reads the saved location and level, switches to wave mode for level
 * 10, and then LoadMission either opens the tutorial or resumes play. In wave mode, Update counts
 * down botAddDelay and calls MakeBotinWave, which asks CanMakeBotinWave whether the current wave
 * still needs bots. That check also sets endwave once kills reach botInWave, and Update then waits
 * cupoftime seconds before growing the wave. SetPause drives living players and bots, the time
 * scale and the joystick canvases, and the shop and tutorial methods call it. LoadMenu and Replay
 * store per-location magazine counts and money before loading a scene.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public Transform player;

    public PlayerController playerController;

    public WeaponController playerWeapons;

    /// <summary>
    /// CanMakeBot and CanMakeBotinWave refuse to spawn once botNum reaches this value.
    /// </summary>
    public int botMax;

    public int botNum;

    /// <summary>
    /// Seconds left until the next wave-mode spawn; it is reset to botAddDelay each time it reaches
    /// zero.
    /// </summary>
    private float _t;

    public bool MakeBotArroundPlayer;

    public float botAddDelay;

    /// <summary>
    /// Spawn distance from the player used by MakeBot and MakeBotinWave.
    /// </summary>
    public float radius;

    public GameObject[] bot;

    public int currentLevel;

    public GameObject[] missions;

    public GameObject ScreenWin;

    public GameObject ScreenLose;

    public UnityEngine.UI.Text MissionInfo;

    public GameObject tutor;

    /// <summary>
    /// Makes OpenTutor act only once per scene load.
    /// </summary>
    private bool tutorOpened;

    public GameObject GAME;

    public GameObject SHOP;

    /// <summary>
    /// Stays false until the first CloseShop, which picks the branch CloseShop takes.
    /// </summary>
    public bool shopOpened;

    public GameObject joy1;

    public GameObject joy2;

    public UnityEngine.UI.Text miss1;

    public UnityEngine.UI.Text miss2;

    public GameObject miss;

    public UnityEngine.UI.Text missdet;

    public GameObject Nextwave;

    public GameObject Boss;

    public UnityEngine.UI.Text nextwavetext;

    public Control cc;

    /// <summary>
    /// When waveNumber equals waveMAX, CanMakeBotinWave no longer sets endwave, so no later wave
    /// starts.
    /// </summary>
    public int waveNumber;

    public int waveMAX;

    /// <summary>
    /// Wave size, compared against live bots plus kills in CanMakeBotinWave and raised by botmulti
    /// for each new wave.
    /// </summary>
    public int botInWave;

    public int cupOfBot;

    public bool endwave;

    /// <summary>
    /// Break time built up while endwave is set; a new wave starts when it reaches cupoftime.
    /// </summary>
    public float time2newWave;

    public float cupoftime;

    public int botmulti;

    /// <summary>
    /// Parallel to tutortarget: step i shows tutorl[i] and points the camera at tutortarget[i].
    /// </summary>
    public GameObject[] tutorl;

    public GameObject[] tutortarget;

    private void Start()
    {
        cc = FindObjectOfType<Control>();
        // Joysticks stay hidden until the tutorial or a SetPause(true) shows them.
        HideJOY();
        if (MakeBotArroundPlayer)
        {
            // Starting at the full delay makes the first bot appear botAddDelay seconds in, not on
            // the first frame.
            _t = botAddDelay;
        }
        var location = PlayerPrefs.GetInt("Location", 0);
        // The key includes the location, so location 2 reads "LevelCurrent2", with 1 as the
        // default.
        currentLevel = PlayerPrefs.GetInt("LevelCurrent" + location, 1);
        // Level 10 is the menu's survival run: bots come in waves around the player.
        if (currentLevel == 10)
        {
            MakeBotArroundPlayer = true;
            _t = botAddDelay;
        }
        Debug.LogWarning("Loaded Level: " + currentLevel);
        LoadMission();
    }

    /// <summary>
    /// In wave mode a bot is added around the player every botAddDelay seconds. Once a wave is
    /// cleared, the next one, botmulti bots larger, starts cupoftime seconds later.
    /// </summary>
    private void Update()
    {
        if (!MakeBotArroundPlayer)
        {
            return;
        }

        if (endwave)
        {
            time2newWave += Time.deltaTime;
            // Shows the coming wave and its size; for example, waveNumber 1, botInWave 5 and
            // botmulti 3 give "Wave 2: 8".
            nextwavetext.text = "Wave " + (waveNumber + 1) + ": " + (botInWave + botmulti);
            if (time2newWave >= cupoftime)
            {
                time2newWave = 0f;
                waveNumber++;
                botInWave += botmulti;
                // Kills count toward the current wave in CanMakeBotinWave, so they restart from
                // zero for each wave.
                player.GetComponent<PlayerController>().mission_Kills = 0;
                endwave = false;
                Nextwave.SetActive(false);
            }

            // No bots spawn during the break between waves.
            return;
        }

        _t -= Time.deltaTime;
        if (_t <= 0f)
        {
            _t = botAddDelay;
            MakeBotinWave();
        }
    }

    public System.Collections.IEnumerator Mission()
    {
        // WaitForSeconds uses scaled time, so with timeScale at 0 the mission panel stays up until
        // play resumes.
        yield return new WaitForSeconds(3f);
        miss.SetActive(false);
    }

    public void OpenTutor()
    {
        HideJOY();
        if (!tutorOpened)
        {
            // With no stored key the value is 1, so a first run shows the tutorial; a stored value
            // of 0 or less skips it and resumes play.
            var tutorState = (PlayerPrefs.HasKey("tutor")) ? PlayerPrefs.GetInt("tutor") : 1;
            if (tutorState > 0)
            {
                tutor.SetActive(true);
                playerController.UpdateScore();
            }
            else
            {
                SetPause(true);
            }

            tutorOpened = true;
        }
    }

    /// <summary>
    /// Closing resumes play; the first close after entering the game marks the shop as seen,
    /// later closes return to the GAME panel.
    /// </summary>
    public void CloseShop()
    {
        if (shopOpened)
        {
            SHOP.SetActive(false);
            FindObjectOfType<Shop>().SaveShopPrefs();
            GAME.SetActive(true);
        }
        else
        {
            SHOP.SetActive(false);
            FindObjectOfType<Shop>().SaveShopPrefs();
            // The first close shows the joysticks, and later closes bring back the GAME panel
            // instead.
            ShowJOY();
            shopOpened = true;
        }
        // Both branches end by resuming play.
        SetPause(true);
    }

    public void StartShop()
    {
        HideJOY();
        GAME.SetActive(true);
        FindObjectOfType<Shop>().Open();
        SHOP.SetActive(true);
        // Time stays frozen while the shop is open, until CloseShop resumes it.
        SetPause(false);
    }

    public void HideJOY()
    {
        joy1.GetComponent<Canvas>().enabled = false;
        joy2.GetComponent<Canvas>().enabled = false;
    }

    public void ShowJOY()
    {
        joy1.GetComponent<Canvas>().enabled = true;
        joy2.GetComponent<Canvas>().enabled = true;
    }

    public void LoadMission()
    {
        OpenTutor();

        GameObject.Find("FPSController").GetComponent<PlayerController>().UpdMissionGUI();
    }

    public void LoadMenu()
    {
        Control.GameController.by_auto_btn.SetActive(false);
        Control.GameController.by_shoot_btn.SetActive(false);
        var loc = PlayerPrefs.GetInt("Location", 1);
        // Saves bulletsMag for the first seven weapons under "w1" to "w7" plus the location, so
        // weapons needs at least seven entries.
        PlayerPrefs.SetInt("w1" + loc, playerWeapons.weapons[0].bulletsMag);
        PlayerPrefs.SetInt("w2" + loc, playerWeapons.weapons[1].bulletsMag);
        PlayerPrefs.SetInt("w3" + loc, playerWeapons.weapons[2].bulletsMag);
        PlayerPrefs.SetInt("w4" + loc, playerWeapons.weapons[3].bulletsMag);
        PlayerPrefs.SetInt("w5" + loc, playerWeapons.weapons[4].bulletsMag);
        PlayerPrefs.SetInt("w6" + loc, playerWeapons.weapons[5].bulletsMag);
        PlayerPrefs.SetInt("w7" + loc, playerWeapons.weapons[6].bulletsMag);
        PlayerPrefs.SetInt("Score" + loc, playerController.money);
        // Stores 10 after the survival level and 1 after any other level.
        if (currentLevel == 10)
        {
            PlayerPrefs.SetInt("levels", 10);
        }
        else
        {
            PlayerPrefs.SetInt("levels", 1);
        }

        Application.LoadLevel("menu");
        // Time.timeScale is global and outlasts a scene load, so a pause in force at that moment
        // would otherwise carry over.
        Time.timeScale = 1f;
    }

    public void nexttutor(int number)
    {
        // Only the step at index number stays active; a number past the array's end hides every
        // step.
        for (var i = 0; i < tutorl.Length; i++)
        {
            if (i == number)
            {
                tutorl[i].SetActive(true);
                cc.my_camera.target = tutortarget[i].transform;
            }
            else
            {
                tutorl[i].SetActive(false);
            }
        }

        // Steps above 4 end the guided part: the joysticks return and the camera goes to View[5].
        if (number > 4)
        {
            ShowJOY();
            cc.my_camera.target = cc.View[5].transform;
        }
    }

    public void Replay(bool die)
    {
        Control.GameController.by_auto_btn.SetActive(false);
        Control.GameController.by_shoot_btn.SetActive(false);
        var loc = PlayerPrefs.GetInt("Location", 1);
        // After a death the location's magazines and money are stored as zero; otherwise the
        // current values are kept, and then the current scene reloads.
        if (!die)
        {
            PlayerPrefs.SetInt("w1" + loc, playerWeapons.weapons[0].bulletsMag);
            PlayerPrefs.SetInt("w2" + loc, playerWeapons.weapons[1].bulletsMag);
            PlayerPrefs.SetInt("w3" + loc, playerWeapons.weapons[2].bulletsMag);
            PlayerPrefs.SetInt("w4" + loc, playerWeapons.weapons[3].bulletsMag);
            PlayerPrefs.SetInt("w5" + loc, playerWeapons.weapons[4].bulletsMag);
            PlayerPrefs.SetInt("w6" + loc, playerWeapons.weapons[5].bulletsMag);
            PlayerPrefs.SetInt("w7" + loc, playerWeapons.weapons[6].bulletsMag);
            PlayerPrefs.SetInt("Score" + loc, playerController.money);
        }
        else
        {
            PlayerPrefs.SetInt("w1" + loc, 0);
            PlayerPrefs.SetInt("w2" + loc, 0);
            PlayerPrefs.SetInt("w3" + loc, 0);
            PlayerPrefs.SetInt("w4" + loc, 0);
            PlayerPrefs.SetInt("w5" + loc, 0);
            PlayerPrefs.SetInt("w6" + loc, 0);
            PlayerPrefs.SetInt("w7" + loc, 0);
            PlayerPrefs.SetInt("Score" + loc, 0);
        }

        Application.LoadLevel(Application.loadedLevelName);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// True resumes play (timeScale 1, joysticks shown) and false freezes it (timeScale 0,
    /// joysticks hidden).
    /// </summary>
    public void SetPause(bool on)
    {
        var players = GameObject.FindGameObjectsWithTag("Player");
        foreach (var playerObject in players)
        {
            // Objects without a Player component, or with health at 0 or below, are skipped.
            if (playerObject.GetComponent<Player>() && playerObject.GetComponent<Player>().health > 0)
            {
                playerObject.GetComponent<Player>().SetActive(on);
            }
        }

        var bots = GameObject.FindGameObjectsWithTag("bot");
        foreach (var botObject in bots)
        {
            if (botObject.GetComponent<Player>() && botObject.GetComponent<Player>().health > 0)
            {
                botObject.GetComponent<Player>().SetActive(on);
            }
        }

        if (on)
        {
            Time.timeScale = 1f;
            ShowJOY();
        }
        else
        {
            Time.timeScale = 0f;
            HideJOY();
        }
    }

    public bool CanMakeBot()
    {
        if (botNum >= botMax)
        {
            return false;
        }

        return true;
    }

    public bool CanMakeBotinWave()
    {
        if (botNum >= botMax)
        {
            return false;
        }

        // For example, with botInWave 10, 4 live bots and 6 kills, 10 >= 10 stops spawning, but
        // the wave ends only when kills alone reach 10.
        if (botNum + player.GetComponent<PlayerController>().mission_Kills >= botInWave)
        {
            if (waveMAX != waveNumber)
            {
                if (player.GetComponent<PlayerController>().mission_Kills >= botInWave)
                {
                    endwave = true;
                    Nextwave.SetActive(true);
                }
            }

            return false;
        }

        return true;
    }

    private void MakeBotinWave()
    {
        if (!endwave)
        {
            if (CanMakeBotinWave())
            {
                // Picks a random point on a circle of the given radius around the player at its
                // height, with a random prefab and yaw.
                var angle = UnityEngine.Random.Range(0, 360);
                var pos = new Vector3(radius * Mathf.Cos(angle), 0f, radius * Mathf.Sin(angle));
                Instantiate(bot[UnityEngine.Random.Range(0, bot.Length)], player.position + pos,
                    Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(0, 360), 0f)));
            }
        }
    }

    public void MakeBot()
    {
        if (CanMakeBot())
        {
            var angle = UnityEngine.Random.Range(0, 360);
            // Offsetting by radius/2 on x and z moves the circle's centre away from the player.
            var pos = new Vector3(radius * Mathf.Cos(angle) + radius / 2f, 0f, radius * Mathf.Sin(angle) + radius / 2f);
            // Above status 4 any prefab can spawn; otherwise only bot[0] can.
            if (cc.status > 4)
            {
                Instantiate(bot[UnityEngine.Random.Range(0, bot.Length)], player.position + pos,
                    Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(0, 360), 0f)));
            }
            else
            {
                Instantiate(bot[0], player.position + pos,
                    Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(0, 360), 0f)));
            }
        }
    }

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
}
