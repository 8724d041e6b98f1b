/*
 * Checks weapons in the city scene with the parked car moved away and pedestrians quieted. Bots
 * and traffic cars are spawned in line with the player, and WeaponController.SetFire is held for a
 * set time. The tests then check health, effects, ammo counters and the aim target list. Weapon
 * index i uses objects named with i+1, such as w7Mesh and Barrels7 for index 6.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShootingTests : GameTest
{
    static WeaponController Guns => Get<WeaponController>("FPSController");

    // A bot that stands still (its AI off) or a car.
    static GameObject Still(string prefab, float x, float z)
    {
        var g = Spawn(prefab, x, z);
        // Only bots have a BotController, so cars come back unchanged.
        if (g.GetComponent<BotController>()) g.GetComponent<BotController>().isActive = false;
        return g;
    }

    // The city with the parked car moved out of the aim zone and no pedestrians.
    void Range()
    {
        Run("load game1", "put ParkedCar 300 0.75 300");
        Quiet();
    }

    static void Fire(string seconds) =>
        GameTest.Run("press FPSController WeaponController.SetFire true", "step " + seconds, "press FPSController WeaponController.SetFire false");

    [Fact]
    public void FiringHitsABotInLineWithBloodAndRaisesAggression()
    {
        Range();
        var bot = Still("CopBot", 0, 12).GetComponent<Player>();
        Run("step 0.1");
        Fire("0.1");
        // A bot 12 units ahead takes one hit of 20 to 25 from its 100 health. The hit also raises
        // aggression to 1 and spawns blood.
        Assert.InRange(bot.health, 100 - 25 * 1, 100 - 20);
        Assert.Equal(1, Get<Control>("Control").aggression);
        Assert.NotNull(GameObject.Find("Blood_man(Clone)"));
        Run("step 0.2");
        // A full magazine of 8 is down to 7 after that one shot.
        Assert.Equal(7, Guns.weapons[0].bulletsInMag);
    }

    [Fact]
    public void BarrelsAndTrafficTakeHitsAndAShotCarSpeedsUp()
    {
        Range();
        var barrel = Obj("Barrel");
        barrel.transform.position = new Vector3(0, 0.5f, 6);
        Run("step 0.1");
        Fire("0.1");
        Assert.True(barrel.GetComponent<Player>().health < 100);

        barrel.transform.position = new Vector3(50, 0.5f, 50);
        var car = Still("TrafficCar", 0, 10).GetComponent<Car>();
        Run("step 0.1");
        // A traffic car drives at 8, and being shot raises it to 12 and takes health from its 200.
        Assert.Equal(8f, car.agent.speed);
        Time.timeScale = 0;
        Fire("0.02");
        Assert.Equal(12f, car.agent.speed, 0.01f);
        Assert.True(car.GetComponent<Player>().health < 200);
        // Control.status becomes 1 after shooting a car.
        Assert.Equal(1, Get<Control>("Control").status);
    }

    [Fact]
    public void TheMagazineReloadsFromSparesAndThenRunsOut()
    {
        Range();
        // bulletsMag counts spare magazines. One spare refills the 8-round magazine once, leaving
        // 0 spares. Emptying that magazine shows "Out of ammo", which hides again after about
        // three seconds.
        Guns.weapons[0].bulletsMag = 1;
        Fire("1.9");
        Run("step 1");
        Assert.Equal((0, 8), (Guns.weapons[0].bulletsMag, Guns.weapons[0].bulletsInMag));
        Fire("3");
        Assert.Equal(0, Guns.weapons[0].bulletsInMag);
        Run("step 0.1");
        Assert.Equal("Out of ammo", Get<UnityEngine.UI.Text>("miss").text);
        Assert.True(Obj("miss").activeSelf);
        Run("step 3.1");
        Assert.False(Obj("miss").activeSelf);
    }

    [Fact]
    public void ChangingWeaponShowsOnlyThatOneAndTheMinigunSpins()
    {
        Range();
        Run("press FPSController WeaponController.ChangeWeaponTo 6");
        Assert.Equal(new[] { false, false, false, false, false, false, true }, Guns.weapons.Select(w => w.isActive));
        Assert.True(Obj("w7Mesh").activeSelf && !Obj("w1Mesh").activeSelf);
        Guns.weapons[6].bulletsInMag = 100;
        var before = Obj("Barrels7").transform.eulerAngles.y;
        Fire("0.3");
        // The minigun's barrels turn while it fires, and the body animator gets Weapon_Type 7.
        Assert.NotEqual(before, Obj("Barrels7").transform.eulerAngles.y, 1);
        Assert.Equal(7, Get<Animator>("body").GetInteger("Weapon_Type"));
    }

    [Fact]
    public void TheFlareMarksWhereItHits()
    {
        Range();
        var wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        // The wall is 1 unit deep and centred at z 15, so its near face is at z 14.5. The flare
        // appears there and is hidden again within 0.5 seconds.
        wall.transform.position = new Vector3(0, 0, 15);
        Run("press FPSController WeaponController.ChangeWeaponTo 4");
        Guns.weapons[4].bulletsInMag = 8;
        Fire("0.05");
        var flare = Obj("GlobalFire");
        Assert.True(flare.activeSelf);
        Assert.Equal(14.5f, flare.transform.position.z, 0.01f);
        Run("step 0.5");
        Assert.False(flare.activeSelf);
    }

    [Fact]
    public void AGrenadeExplodesOnImpactAndHurtsBotsInItsRadius()
    {
        Range();
        // One bot stands 9 units ahead and another 30 units to the side. Only the near one is hurt
        // or destroyed, and the player's 2000 health is untouched.
        var near = Still("CopBot", 0, 9).GetComponent<Player>();
        var far = Still("CopBot", 30, 9).GetComponent<Player>();
        Run("press FPSController WeaponController.ChangeWeaponTo 5");
        Guns.weapons[5].bulletsInMag = 1;
        Fire("0.05");
        var grenade = GameObject.Find("Grenade(Clone)");
        // The thrown grenade is flagged as the player's, and it is gone with an explosion within
        // 1.5 seconds.
        Assert.True(grenade.GetComponent<WGranade>().byPlayer);
        Run("step 1.5");
        Assert.True(grenade == null);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.True(near == null || near.health < 100);
        Assert.Equal(100, far.health);
        Assert.Equal(2000, Get<Player>("FPSController").health);
    }

    [Fact]
    public void BotsInTheAimZoneBecomeTargetsUnderTheCrosshairUntilTheyLeaveOrDie()
    {
        Range();
        var bot = Still("CopBot", 2, 15);
        Run("step 0.1");
        var aimC = Get<aim>("aim");
        Assert.Contains(bot, aimC.enemy);
        // A bot at (2, 15) enters aim.enemy and becomes weapon 0's target. The crosshair sits
        // within one pixel of the screen point one unit above the bot.
        Assert.Same(bot.transform, Guns.weapons[0].target);
        var expected = Get<Camera>("MainCamera").WorldToScreenPoint(bot.transform.position + Vector3.up);
        Assert.Equal(expected.x, Obj("Crosshair").transform.position.x, 1f);

        bot.transform.position = new Vector3(2, 0.5f, -30);
        Run("step 0.1");
        Assert.Empty(aimC.enemy);
        Assert.Null(Guns.weapons[0].target);

        // Only the one that leaves or is destroyed drops out.
        bot.transform.position = new Vector3(2, 0.5f, 15);
        var other = Still("CopBot", -2, 15);
        var car = Still("TrafficCar", 4, 20);
        var car2 = Still("TrafficCar", -4, 20);
        Run("step 0.1");
        other.transform.position = new Vector3(2, 0.5f, -30);
        Object.Destroy(car2);
        Run("step 0.1");
        // Both lists are sorted by instance id, so the check ignores order. Only the bot that
        // walked away and the destroyed car have dropped out.
        Assert.Equal(new[] { bot, car }.OrderBy(g => g.GetInstanceID()), aimC.enemy.OrderBy(g => g.GetInstanceID()));
        Object.Destroy(car);
        Run("step 0.1");
        // The bot's AI is switched back on before its health is zeroed, and its death then removes
        // it from the list and clears the target.
        bot.GetComponent<BotController>().isActive = true;
        bot.GetComponent<Player>().health = 0;
        Run("step 0.1");
        Assert.DoesNotContain(bot, aimC.enemy);
        Assert.Null(Guns.weapons[0].target);
    }
}
