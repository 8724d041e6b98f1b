/*
 * Drives the menu and city scenes through scripted Run steps and checks the ad flow. It covers the
 * SDK start on menu load, timed interstitial and cross-promo shows, rewarded videos that pay money
 * or restore a wrecked car, and the give-up path when no ad fills. Each test reads its results
 * from the shared Log, PlayerPrefs, Time.timeScale and scene objects after its steps.
 */
using Heyzap;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    [Fact]
    public void TheMenuStartsTheSdkAndShowsAnInterstitialAfterItsLoadTime()
    {
        Run("load menu");
        Assert.Contains("Heyzap started", Log.ToString());
        Assert.True(HZInterstitialAd.IsAvailable());
        Run("step 0.5");
        Assert.DoesNotContain("shows the default ad", Log.ToString());
        Run("step 1");
        Assert.Contains("shows the default ad", Log.ToString());
        // After the ad, speed and volume are back to 1 and another interstitial is ready.
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        Assert.True(HZInterstitialAd.IsAvailable());
    }

    [Fact]
    public void AnInterstitialKeepsAnEarlierPause()
    {
        Run("load menu");
        // A pause made before the ad must outlast it: timeScale stays 0 while volume returns to 1.
        Time.timeScale = 0;
        Run("step 1.5");
        Assert.Contains("shows the default ad", Log.ToString());
        Assert.Equal((0f, 1f), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void CrossPromoShowsAfterItsTimerAndGoes()
    {
        // The cross-promo is fetched before the load; it is still hidden after 4 s of steps, shows
        // within the next 1.5 s, and its show object is then gone.
        HZInterstitialAd.Fetch("crosspromo");
        Run("load menu", "step 4");
        Assert.DoesNotContain("crosspromo", Log.ToString());
        Run("step 1.5");
        Assert.Contains("shows the crosspromo ad", Log.ToString());
        Assert.Null(GameObject.Find("GBNHZCrosspromoShow"));
    }

    [Fact]
    public void ARewardedVideoInTheGarageGivesMoney()
    {
        PlayerPrefs.SetInt("money", 100);
        Run("load menu", "press RewardButton GBNHZbtnReward.ShowReward");
        Assert.True(Obj("RewardLoading").activeSelf);
        Run("step 2");
        // 100 seeded money plus the reward makes 600, and the moneyValue label shows the same.
        Assert.Equal(600, PlayerPrefs.GetInt("money"));
        Assert.Equal("600", Get<UnityEngine.UI.Text>("moneyValue").text);
        Assert.False(Obj("RewardLoading").activeSelf);
        Assert.Null(GameObject.Find("GBNHZshowReward"));
    }

    [Fact]
    public void ARewardedVideoAfterLosingRestoresTheCar()
    {
        City();
        Run("put FPSController -17 0.5 10", "step 0.1", "press Control Control.button_ugon");
        var car = Get<Damage_car>("Car_player");
        car.health = -1;
        Run("step 0.1");
        Assert.True(Obj("LoseScreen").activeSelf && Obj("end_menu").activeSelf);
        // The lose screen pauses the game; the reward then sets health to 3000, hides both screens
        // and unpauses.
        Assert.Equal(0f, Time.timeScale);
        Run("press RestoreButton GBNHZbtnReward.ShowReward", "step 2");
        Assert.Equal(3000, car.health);
        Assert.False(Obj("LoseScreen").activeSelf || Obj("end_menu").activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WithNoAdTheRewardGivesUpAndEndsTheLoading()
    {
        // With fill off, the reward object still exists 3 s after the press and is gone 1 s later,
        // with money left at 100.
        HeyzapAds.fill = false;
        PlayerPrefs.SetInt("money", 100);
        Run("load menu", "press RewardButton GBNHZbtnReward.ShowReward", "step 3");
        Assert.NotNull(GameObject.Find("GBNHZshowReward"));
        Run("step 1");
        Assert.Null(GameObject.Find("GBNHZshowReward"));
        Assert.False(Obj("RewardLoading").activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void TheChannelButtonOpensItsLink()
    {
        Run("load menu", "press YouTubeButton ButtonYouTube.OpenUrlYouTube");
        Assert.Contains("OpenURL https://www.youtube.com/channel/", Log.ToString());
    }
}
