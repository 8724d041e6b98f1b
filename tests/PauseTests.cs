/*
 * Covers the pause menu, exit, replay and GameController.SetPause. The tests check Time.timeScale,
 * which UI objects are active and what is written to PlayerPrefs. Ammo is saved under "w" followed
 * by the weapon index plus one and the location, and money under "Score" plus the location. For
 * example, weapons[3] in location 1 is saved as w41.
 */
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{

    [Fact]
    public void PauseWhileDrivingStopsTimeAndPlayGivesTheCarBack()
    {
        City();
        // Pausing while driving freezes time and hides the car-exit button, the pause button and
        // the view button. It also disables the car controller.
        Run("put FPSController -17 0.5 10", "step 0.1", "press Control Control.button_ugon", "press Control Control.button_pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Obj("pause_menu").activeSelf);
        Assert.False(Obj("by_auto_btn").activeSelf || Control.carcontroll.enabled);
        Assert.False(Obj("PauseButton").activeSelf || Obj("ViewButton").activeSelf);
        Run("press Control Control.Button_Settings");
        Assert.True(Obj("setting").activeSelf);
        // Settings toggles its panel on each press. Play closes both panels and brings back time,
        // the buttons and car control.
        Run("press Control Control.Button_Settings", "press Control Control.button_play");
        Assert.False(Obj("setting").activeSelf || Obj("pause_menu").activeSelf);
        Assert.True(Obj("PauseButton").activeSelf && Obj("ViewButton").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Obj("by_auto_btn").activeSelf && Control.carcontroll.enabled);
    }

    [Fact]
    public void ExitSavesAmmoAndMoneyAfterTheFadeAndOpensTheMenu()
    {
        // Location 1, level 1 is loaded through the menu so that the saved keys carry location
        // suffix 1.
        Run("load menu", "press MenuManager MenuManager.SelectLocation 1", "press MenuManager MenuManager.LoadLevel 1");
        var pc = Get<PlayerController>("FPSController");
        pc.money = 321;
        Get<WeaponController>("FPSController").weapons[3].bulletsMag = 4;
        Run("press Control Control.button_pause", "press Control Control.button_exit");
        Assert.True(Get<UnityEngine.UI.Text>("loading").enabled);
        // Exit shows the loading text and restores the time scale, but the scene stays game2 until
        // time is stepped.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("game2", Application.loadedLevelName);
        Run("step 1");
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Equal((4, 321), (PlayerPrefs.GetInt("w41"), PlayerPrefs.GetInt("Score1")));
        Assert.True(Obj("LevelMenu").activeSelf);
        // The menu opens on the level list after the exit, and the levels flag reads 0 afterwards,
        // not the -1 default.
        Assert.Equal(0, PlayerPrefs.GetInt("levels", -1));
    }

    [Fact]
    public void ReplayKeepsAmmoAndMoneyButADeathsReplayZeroesThem()
    {
        // Location 0 selects the Score0 and w20 keys for this city run.
        PlayerPrefs.SetInt("Location", 0);
        City();
        Get<PlayerController>("FPSController").money = 70;
        Get<WeaponController>("FPSController").weapons[1].bulletsMag = 2;
        Run("press Control Control.button_replay", "step 1");
        Assert.Equal((2, 70), (PlayerPrefs.GetInt("w20"), PlayerPrefs.GetInt("Score0")));
        Assert.Equal(70, Get<PlayerController>("FPSController").money);
        Assert.Equal(2, Get<WeaponController>("FPSController").weapons[1].bulletsMag);

        // Replay with true saves zero ammo and zero money instead of the current values.
        Run("press GameController GameController.Replay true");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("w20"), PlayerPrefs.GetInt("Score0")));
    }

    [Fact]
    public void SetPauseStopsAndResumesLivingBots()
    {
        City();
        var bot = (GameObject)Object.Instantiate(Obj("CopBot"), new Vector3(0, 0.5f, 30), Quaternion.identity);
        Run("step 0.1", "press GameController GameController.SetPause false");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(bot.GetComponent<BotController>().isActive);
        // SetPause false freezes time, deactivates bots that exist and disables the left joystick
        // canvas. SetPause true reactivates the bot and restores the time scale.
        Assert.False(Get<Canvas>("JoystickLeft").enabled);
        Run("press GameController GameController.SetPause true");
        Assert.True(bot.GetComponent<BotController>().isActive);
        Assert.Equal(1f, Time.timeScale);
    }
}
