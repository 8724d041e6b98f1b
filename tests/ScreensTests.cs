/*
 * Tests the Screen1 and Screen2 title screens. Their 3D buttons are hit by projecting each button
 * through its GUI camera and sending a mouse press and release there. The tests check car paging,
 * the fade before a level loads and how many intro music objects exist across scene loads.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests : GameTest
{
    // A mouse press and release over a 3D button, as the GUI camera sees it.
    static void Click(string camera, string button)
    {
        var p = Get<Camera>(camera).WorldToScreenPoint(Obj(button).transform.position);
        // Invariant formatting keeps a period as the decimal separator in the mouse commands,
        // whatever the culture.
        Run(FormattableString.Invariant($"mouse {p.x} {p.y} down"), FormattableString.Invariant($"mouse {p.x} {p.y} up"));
    }

    /// <summary>
    /// Counts live AudioSource objects named Music_intro.
    /// </summary>
    static int IntroMusic() => UnityEngine.Object.FindObjectsOfType<AudioSource>().Count(a => a.name == "Music_intro");

    [Fact]
    public void CarSelectPagesThroughCarsAndPlaysTheFirstAfterTheFade()
    {
        Run("load menu", "press Screen2 GameObject.SetActive true", "step 0.1");
        var screen = Get<Screen2>("Screen2");
        Click("GUICamera2", "next");
        Run("step 0.1");
        Assert.Equal(1, screen.i_car);
        // Paging to car 1 shows only that car, shows the lock and hides Play. On car 0 the back
        // button is hidden.
        Assert.Equal(new[] { false, true, false }, screen.car.Select(c => c.activeSelf));
        Assert.True(Obj("car_lock").activeSelf);
        Assert.False(Obj("Play").activeSelf);
        Click("GUICamera2", "back");
        Run("step 0.1");
        Assert.Equal(0, screen.i_car);
        Assert.False(Obj("back").activeSelf);

        Click("GUICamera2", "Play");
        // Play starts the fade-in, and Level1 only loads after the fade has time to run.
        Assert.Equal(ScreenFader.FadeState.In, screen.screenFader.fadeState);
        Assert.Equal("menu", Application.loadedLevelName);
        Run("step 1");
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void AClickBesideTheButtonsDoesNothing()
    {
        Run("load menu", "press Screen2 GameObject.SetActive true", "step 0.1", "mouse 5 5 down", "mouse 5 5 up", "step 0.1");
        Assert.Equal(0, Get<Screen2>("Screen2").i_car);
    }

    [Fact]
    public void TitlePlayShowsLoadingAndLoadsTheLevel()
    {
        Run("load menu", "press Screen1 GameObject.SetActive true");
        var loading = Obj("TitleLoading");
        Click("GUICamera1", "play");
        Assert.True(loading.activeSelf);
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void IntroMusicIsMadeOnceAndTheGamesMusicRemoved()
    {
        // Any existing intro music is destroyed first, so the count starts from none.
        UnityEngine.Object.Destroy(GameObject.Find("Music_intro"));
        Run("load menu");
        var gameMusic = new GameObject("Music_play");
        Run("press Screen2 GameObject.SetActive true", "step 0.1");
        // Opening Screen2 removes the game's Music_play object and makes exactly one intro music.
        // A second menu load does not add another, and Level1 removes it.
        Assert.True(gameMusic == null);
        Assert.Equal(1, IntroMusic());
        Run("load menu", "press Screen2 GameObject.SetActive true", "step 0.1");
        Assert.Equal(1, IntroMusic());
        Run("load Level1", "step 0.1");
        Assert.Equal(0, IntroMusic());
    }
}
