/*
 * Covers what happens as the city scene starts. It checks the saved location and its sky, saved
 * magazines per weapon and location, the tutorial or a direct start, GUI and minimap sized to the
 * screen, and the screen kept awake across loads. Each test seeds PlayerPrefs or Screen before
 * City or a load.
 */
using UnityEngine;
using Xunit;

public class LevelStartTests : GameTest
{

    [Fact]
    public void TheSavedLocationIsPlacedWithItsSkyAndAPastLastOneClamps()
    {
        PlayerPrefs.SetInt("Location", 1);
        City();
        Assert.NotNull(GameObject.Find("Location1(Clone)"));
        Assert.Equal("Sky1", RenderSettings.skybox.name);
        // Location 7 is past the last and clamps to 2, and the earlier Location1 clone is gone
        // with the reload.
        PlayerPrefs.SetInt("Location", 7);
        City();
        Assert.NotNull(GameObject.Find("Location2(Clone)"));
        Assert.Null(GameObject.Find("Location1(Clone)"));
    }

    [Fact]
    public void WeaponsLoadTheirSavedMagazinesForTheLocationAndFillThoseThatHaveSome()
    {
        PlayerPrefs.SetInt("Location", 2);
        // Keys are w, the weapon number from 1, then the location: w22 and w72 apply at location
        // 2, w31 does not.
        PlayerPrefs.SetInt("w22", 3);
        PlayerPrefs.SetInt("w72", 1);
        PlayerPrefs.SetInt("w31", 5);
        City();
        var w = Get<WeaponController>("FPSController").weapons;
        Assert.Equal(new[] { 0, 3, 0, 0, 0, 0, 1 }, System.Array.ConvertAll(w, x => x.bulletsMag));
        Assert.Equal(new[] { 8, 8, 0, 0, 0, 0, 100 }, System.Array.ConvertAll(w, x => x.bulletsInMag));
    }

    [Fact]
    public void AFreshGameShowsTheTutorialAndTheStepsPointTheCamera()
    {
        City();
        Assert.True(Obj("tutor").activeSelf);
        Assert.False(Get<Canvas>("JoystickLeft").enabled);
        // nexttutor 2 shows only tutor2 and aims the camera at tutortarget2; 5 ends the tutorial,
        // enabling both joysticks and returning the camera to View5.
        Run("press GameController GameController.nexttutor 2");
        Assert.Equal(new[] { false, false, true, false }, new[] { Obj("tutor0").activeSelf, Obj("tutor1").activeSelf, Obj("tutor2").activeSelf, Obj("tutor3").activeSelf });
        Assert.Equal("tutortarget2", Get<Cam>("MainCamera").target.name);
        Run("press GameController GameController.nexttutor 5");
        Assert.True(Get<Canvas>("JoystickLeft").enabled && Get<Canvas>("JoystickRight").enabled);
        Assert.Equal("View5", Get<Cam>("MainCamera").target.name);
    }

    [Fact]
    public void AFinishedTutorialStartsPlayAtOnce()
    {
        PlayerPrefs.SetInt("tutor", -1);
        Time.timeScale = 0;
        City();
        Assert.False(Obj("tutor").activeSelf);
        // tutor at -1 skips the tutorial and restarts time even after a pause.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<Canvas>("JoystickLeft").enabled);
    }

    [Fact]
    public void TheGuiAndMinimapAreSizedForTheScreen()
    {
        City();
        // The shoot button's x follows the screen (133.33 at 1280x720, 100 at 1024x768), and a
        // frame with key u leaves it there.
        Assert.Equal(133.33f, Obj("by_shoot_btn").transform.position.x, 1);
        Run("key u", "step 0.02");
        Assert.Equal(133.33f, Obj("by_shoot_btn").transform.position.x, 1);
        var inset = Get<GUITexture>("JoyBase").pixelInset;
        // The minimap rect is 0.12 wide at 1280x720 and 0.18 at 1024x768.
        Assert.Equal((1004f, 256f), (inset.x, inset.width));
        var map = Get<Camera>("MiniMapCamera");
        Assert.Equal((0.12f, 0.22f), (map.rect.width, map.rect.height));
        Assert.Equal(30f, map.orthographicSize);

        Host.SetScreen(1024, 768);
        City();
        Assert.Equal(0.18f, Get<Camera>("MiniMapCamera").rect.width);
        Assert.Equal(100f, Obj("by_shoot_btn").transform.position.x, 1);
    }

    [Fact]
    public void TheScreenStaysAwakeAcrossLoads()
    {
        // The timeout is cleared first, so the menu load must be what sets NeverSleep, and the ON
        // object must survive the city load.
        Screen.sleepTimeout = 0;
        Run("load menu");
        var on = Obj("ON");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        City();
        Assert.True(on != null);
    }
}
