/*
 * Drives the first mission's tutorial and the shop through scripted commands: each test loads the
 * city, presses named buttons, steps time and checks the arrow target, UI text, money and saved
 * prefs. The first test depends on its step order, since each stage relies on the flags and money
 * the previous stage left behind.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    static Mission_1 Tutorial => Get<Mission_1>("Mission_1");
    /// <summary>
    /// Read fresh on every access, so each assert compares against the arrow's target at that
    /// moment.
    /// </summary>
    static GameObject ArrowTarget => Get<arrow>("arrow").target;

    // Walks into Sergei and back out of his reach.
    static void TouchSergei() => GameTest.Run("put FPSController 0 0.5 25", "step 0.05", "put FPSController 0 0.5 0", "step 0.05");

    [Fact]
    public void TheTutorialLeadsFromSergeiToTheShopAndBackToTheTraitor()
    {
        City();
        Run("press Mission_1 Mission_1.StartTutor");
        Assert.Same(Obj("Sergei"), ArrowTarget);
        Assert.True(Obj("Sergei").activeSelf && !Obj("MissionFight").activeSelf);
        Assert.False(Get<Canvas>("JoystickLeft").enabled);

        // The first touch sets Npc_Sergei_one and moves the arrow to the parked car.
        TouchSergei();
        Assert.True(Tutorial.Npc_Sergei_one);
        Assert.Same(Obj("ParkedCar"), ArrowTarget);
        Run("press Mission_1 Mission_1.Car_tutor");
        Assert.StartsWith("Your goal is to get in a car", Get<Text>("MissionText").text);

        Run("press Mission_1 Mission_1.Shop_tutor", "press GameController GameController.StartShop");
        Assert.Equal(500, Pc.money);
        Assert.Equal("500", Get<Text>("ShopMoney").text);
        Assert.True(Obj("SHOP").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Money drops from 500 to 200, so item 2 costs 300 here.
        Run("press Shop Shop.Buy 2");
        Assert.Equal(200, Pc.money);
        Assert.Equal(8, Get<WeaponController>("FPSController").weapons[2].bulletsInMag);
        Run("press Shop Shop.Buy 0");
        Assert.Equal("1", Get<Text>("ShopAmmo1").text);
        Run("press GameController GameController.CloseShop", "press Mission_1 Mission_1.Go_back_tutor");
        Assert.False(Obj("SHOP").activeSelf);
        // Closing the shop and going back must leave w11 at 1 and Score1 at 100 in PlayerPrefs.
        Assert.Equal((1, 100), (PlayerPrefs.GetInt("w11"), PlayerPrefs.GetInt("Score1")));
        Assert.Equal(1f, Time.timeScale);

        // A second touch after the shop visit activates FinishPoint.
        TouchSergei();
        Assert.True(Obj("FinishPoint").activeSelf);
        Assert.Same(Obj("FinishPoint"), ArrowTarget);
        Run("press Mission_1 Mission_1.final");
        // The tutor pref of -1 must survive reloading the city, which keeps the tutor object
        // inactive.
        Assert.Equal(-1, PlayerPrefs.GetInt("tutor"));
        City();
        Assert.False(Obj("tutor").activeSelf);
    }

    [Fact]
    public void TheCarHintShowsOnceAndOnlyAfterTheFirstTalk()
    {
        City();
        Run("press Mission_1 Mission_1.Car_tutor");
        Assert.False(Get<Text>("MissionText").enabled);
        // Setting the flag directly skips the walk to Sergei.
        Tutorial.Npc_Sergei_one = true;
        Run("press Mission_1 Mission_1.Car_tutor");
        Assert.True(Get<Text>("MissionText").enabled);
        // Hiding the text by hand shows that a third press does not bring the hint back.
        Get<Text>("MissionText").enabled = false;
        Run("press Mission_1 Mission_1.Car_tutor");
        Assert.False(Get<Text>("MissionText").enabled);
    }

    [Fact]
    public void TheShopSellsOnlyWhatTheMoneyCoversAndLoadsAnEmptyGun()
    {
        City();
        var gun = Get<WeaponController>("FPSController").weapons[6];
        // 499 is one short of item 6's price: the purchase is refused and money and magazine stay
        // unchanged.
        Pc.money = 499;
        Run("press Shop Shop.Buy 6");
        Assert.Equal((499, 0), (Pc.money, gun.bulletsMag));
        Pc.money = 500;
        // At exactly 500 the purchase goes through, leaving 0 money, bulletsMag at 0 and
        // bulletsInMag at 100.
        Run("press Shop Shop.Buy 6");
        Assert.Equal((0, 0, 100), (Pc.money, gun.bulletsMag, gun.bulletsInMag));
        Assert.Equal("0", Get<Text>("Money").text);
    }
}
