/*
 * Checks damage and death in the city. It covers the player's death ending the game, a bot hitting
 * the driven car, water wrecking a car or bleeding the player, and a barrel's blast hurting by
 * distance. It also covers the turret firing and reloading, a health pack, and timed blood and
 * death-sound objects. Drive stands the player beside Car_player and presses the ugon button to
 * enter it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DamageTests : GameTest
{
    static Player Player => Get<Player>("FPSController");
    static int Count(string name) => All(name).Length;

    void Drive()
    {
        City();
        Run("put FPSController -20 0.5 10", "step 0.1", "press Control Control.button_ugon");
    }

    [Fact]
    public void ThePlayersDeathEndsTheGame()
    {
        City();
        Player.health = -5;
        Run("step 0.02");
        // Negative health is set to 0, and death pauses at timeScale 0, shows the end menu and
        // turns off player input and the joystick.
        Assert.Equal(0, Player.health);
        Assert.True(Obj("end_menu").activeSelf && Get<Control>("Control").Pause);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Get<PlayerController>("FPSController").isActive);
        Assert.False(Get<Canvas>("JoystickLeft").enabled);
    }

    [Fact]
    public void ABotHittingTheCarCostsScoreAndHealthAndWaterWrecksIt()
    {
        Drive();
        var car = Get<Damage_car>("Car_player");
        var pc = Get<PlayerController>("FPSController");
        pc.score = 3;
        var bot = Spawn("CopBot", car.transform.position.x, car.transform.position.z);
        // Made inactive, the bot only touches the car: score goes from 3 to 0 while score2 shows
        // -5, and car health drops from 3000 to 2990.
        bot.GetComponent<BotController>().isActive = false;
        Run("step 0.05");
        Assert.Equal((0, 2990), (pc.score, car.health));
        Assert.Equal("-5", Get<Text>("score2").text);
        Assert.Equal("hit", car.damage_audio.played.Last().name);
        Object.Destroy(bot);

        // At (200, 0.75, 200) the car is in water: health 0, one explosion, the lose screen, and
        // an empty life bar.
        Run("put Car_player 200 0.75 200", "step 0.05");
        Assert.Equal(0, car.health);
        Assert.True(Obj("end_menu").activeSelf && !Obj("by_auto_btn").activeSelf && Obj("LoseScreen").activeSelf);
        Assert.Equal(1, Count("Explosion(Clone)"));
        Assert.Equal(0.0f, Obj("life_bar").transform.localScale.x);
    }

    [Fact]
    public void AnotherCarWreckedWhileOnFootLosesTheRun()
    {
        City();
        var car = Get<Damage_car>("Car_player");
        car.health = -1;
        Run("step 0.05");
        // A wrecked car loses the run even with the player on foot, and the car object is
        // destroyed.
        Assert.True(car == null);
        Assert.True(Obj("LoseScreen").activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ThePlayerBleedsInWater()
    {
        City();
        Run("put FPSController 200 0.5 200", "step 0.05");
        Assert.Equal(1, Count("Blood_man(Clone)"));
    }

    [Fact]
    public void ABarrelBurnsThenExplodesHurtingByDistance()
    {
        City();
        var barrel = Obj("Barrel");
        var bot = Spawn("CopBot", 8, 16);
        bot.GetComponent<BotController>().isActive = false;
        Run("put FPSController 4 0.5 8", "step 0.05");
        barrel.GetComponent<Player>().health = 60;
        Run("step 0.05");
        Assert.True(Obj("BarrelFire").activeSelf);
        barrel.GetComponent<Player>().health = 0;
        // Several physics steps inside this frame must still explode the barrel only once.
        Host.Run(0.06f, 0.06f); // one slow frame of three physics steps
        Assert.True(barrel == null);
        Assert.Equal(1, Count("Explosion(Clone)"));
        // The player loses 30 of 2000 and the bot loses 10 of its 100.
        Assert.Equal(2000 - 30, Player.health);
        Assert.Equal(100 - 10, bot.GetComponent<Player>().health);
    }

    [Fact]
    public void TheTurretFiresAtThePlayerAndReloads()
    {
        City();
        var turret = Get<fireturrel>("Turret");
        Run("put FPSController 40 0.5 -30", "step 0.05");
        // With the player at (40, 0.5, -30), the turret fires one grenade and is ready again
        // within 0.95 s.
        Assert.False(turret.canFire);
        Assert.Equal(1, Count("Grenade(Clone)"));
        Run("step 0.9");
        Assert.True(turret.canFire);
    }

    [Fact]
    public void AHealthPackHealsUpTo2000WithAGreenFlash()
    {
        City();
        Player.health = 1900;
        Run("put FPSController -8 0.5 0", "step 0.05");
        // 100 short of the cap heals to exactly 2000, and the green fader is back to alpha 0
        // within 0.6 s.
        Assert.Equal(2000, Player.health);
        Assert.Equal(new Color(0, 0.85f, 0, 0.44f).ToString(), Get<Image>("fader").color.ToString());
        Assert.True(Get<AudioSource>("sndHealthPack").isPlaying);
        Assert.Null(GameObject.Find("HealthPack"));
        Run("step 0.6");
        Assert.Equal(0f, Get<Image>("fader").color.a);
    }

    [Fact]
    public void BloodGoesAfter101StepsAndDeathSoundsPlayAfterASecond()
    {
        City();
        var blood = Spawn("Blood_man", 0, 0);
        var sound = Spawn("sndDeath", 0, 0).GetComponent<AudioSource>();
        // 101 steps of 0.02 s is 2.02 s, so blood still exists at 1.98 s and is gone by 2.04 s;
        // the death sound starts between 0.9 and 1.98 s with one of two clips.
        Run("step 0.9");
        Assert.False(sound.isPlaying);
        Run("step 1.08");
        Assert.True(blood != null);
        Assert.True(sound.isPlaying);
        Assert.Contains(sound.clip.name, new[] { "death1", "death2" });
        Run("step 0.06");
        Assert.True(blood == null);
    }
}
