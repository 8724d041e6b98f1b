/*
 * Drives the menu scene through GameTest's Run command strings and checks the panels, level
 * buttons and scenes that come from PlayerPrefs progress keys. Each test seeds keys such as
 * LevelEnded{location} or lvl{location}_{level}, loads the menu and presses MenuManager methods.
 * It then reads back sprite names, active flags, saved keys and Application.loadedLevelName.
 * Location index n loads scene game{n+1}, as the game1, game2 and game3 checks show.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Sprite reads the button's own Image sprite, while Star reads the sprite of the button's
    /// child named "Image", which holds the star graphic.
    /// </summary>
    static string Sprite(string button) => Get<Image>(button).sprite.name;
    static string Star(string button) => Obj(button).transform.FindChild("Image").GetComponent<Image>().sprite.name;

    [Fact]
    public void ChoosingALocationShowsItsLevelsAndTheFirstLevelLoadsItsScene()
    {
        Run("load menu", "press MenuManager MenuManager.SelectLocation 0");
        Assert.True(Obj("LevelMenu").activeSelf);
        Assert.False(Obj("MainMenu").activeSelf);
        Assert.True(Obj("BackButton").activeSelf && Obj("HomeButton").activeSelf);
        // With no saved progress only Level1 is unlocked. The next button shows "blocked" with
        // star4 and its Text child hidden.
        Assert.Equal(("unlocked", "star0"), (Sprite("Level1"), Star("Level1")));
        Assert.Equal(("blocked", "star4"), (Sprite("Level2"), Star("Level2")));
        Assert.False(Obj("Level2").transform.FindChild("Text").gameObject.activeSelf);

        Run("press MenuManager MenuManager.LoadLevel 1");
        Assert.Equal("game1", Application.loadedLevelName);
        // LoadLevel stores the level under LevelCurrent plus the location index and the location
        // under Location. The -1 default makes a missing Location key fail the check instead of
        // reading as location 0.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCurrent0"));
        Assert.Equal(0, PlayerPrefs.GetInt("Location", -1));
    }

    [Fact]
    public void LevelsPastTheNextOneOrPastTheLocationsLastLoadNothing()
    {
        // LevelEnded0 = 1 makes level 2 the next one, so LoadLevel 3 leaves the menu loaded.
        // Location 1 reports 7 ended levels, yet its level 6 stays blocked and only level 5 loads
        // game2.
        PlayerPrefs.SetInt("LevelEnded0", 1);
        PlayerPrefs.SetInt("LevelEnded1", 7);
        Run("load menu", "press MenuManager MenuManager.SelectLocation 0", "press MenuManager MenuManager.LoadLevel 3");
        Assert.Equal("menu", Application.loadedLevelName);
        Run("press MenuManager MenuManager.SelectLocation 1", "press MenuManager MenuManager.LoadLevel 6");
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Equal("blocked", Sprite("Level6"));
        Run("press MenuManager MenuManager.LoadLevel 5");
        Assert.Equal("game2", Application.loadedLevelName);
    }

    [Fact]
    public void FinishedLevelsShowTheirSavedStars()
    {
        PlayerPrefs.SetInt("LevelEnded0", 3);
        // lvl{location}_{level} holds each finished level's star sprite index. Level 4, right
        // after the three ended ones, is unlocked with star0, and level 5 is blocked with star4.
        PlayerPrefs.SetInt("lvl0_1", 2);
        PlayerPrefs.SetInt("lvl0_2", 3);
        PlayerPrefs.SetInt("lvl0_3", 1);
        Run("load menu", "press MenuManager MenuManager.SelectLocation 0");
        Assert.Equal(new[] { "star2", "star3", "star1", "star0", "star4" },
            new[] { Star("Level1"), Star("Level2"), Star("Level3"), Star("Level4"), Star("Level5") });
        Assert.Equal(("unlocked", "blocked"), (Sprite("Level4"), Sprite("Level5")));
    }

    [Fact]
    public void SurvivalLoadsTheLocationAtOnceAsLevelTenAndItsExitOpensTheMainMenu()
    {
        // In survival mode SelectLocation loads the scene at once, with no level list, and records
        // level 10 for that location.
        Run("load menu", "press MenuManager MenuManager.SwitchSurvival true", "press MenuManager MenuManager.SelectLocation 2");
        Assert.Equal("game3", Application.loadedLevelName);
        Assert.Equal(10, PlayerPrefs.GetInt("LevelCurrent2"));

        // The exit only changes scene after time passes, hence the one-second step before the
        // checks.
        Run("press Control Control.button_exit", "step 1");
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.True(Obj("MainMenu").activeSelf);
        Assert.False(Obj("LevelMenu").activeSelf);
    }

    [Fact]
    public void ASavedLevelsFlagOpensTheLevelListOnceAndIsCleared()
    {
        // The levels flag makes the menu open on the level list, and loading the menu resets the
        // flag to 0.
        PlayerPrefs.SetInt("levels", 1);
        Run("load menu");
        Assert.True(Obj("LevelMenu").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("levels"));
    }

    [Fact]
    public void GameLinksGoToTheSystem()
    {
        // OpenURL calls are checked through the host's Log text, from both the menu and a game
        // scene.
        Run("load menu", "press MenuManager MenuManager.OpenGameURL https://example.com/game");
        Assert.Contains("OpenURL https://example.com/game", Log.ToString());
        Run("load game1", "press GameController GameController.OpenGameURL https://example.com/more");
        Assert.Contains("OpenURL https://example.com/more", Log.ToString());
    }
}
