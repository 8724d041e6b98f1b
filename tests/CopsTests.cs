/*
 * Tests the wanted level and police in the city. It covers aggression raising Control.status,
 * on-foot cops from the game controller and BotAdder, and bots that chase, shoot and die into a
 * ragdoll. It also covers police cars that chase, stop and drop a cop, AI cars following points,
 * and patrol cars placed on far waypoints. Spawned copies are found by their "(Clone)" names, and
 * Game.botNum, Game.botMax and Control.botnum are the shared counts that cap spawning.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CopsTests : GameTest
{
    /// <summary>
    /// Unity names an instantiated copy after its source with "(Clone)" appended, so this finds
    /// every spawned copy of a prefab.
    /// </summary>
    static GameObject[] Clones(string name) => All(name + "(Clone)");

    [Fact]
    public void AggressionRaisesTheWantedLevelToFiveAndWithNoPursuersItFalls()
    {
        City();
        Quiet();
        Control.mission = true;
        (Control.status, Control.aggression) = (2, 7);
        // Aggression 7 at level 2 raises it to 3; aggression 100 takes it straight to the top
        // level, 5.
        Run("step 0.1");
        Assert.Equal(3, Control.status);
        Control.aggression = 100;
        Run("step 0.1");
        Assert.Equal(5, Control.status);

        // The level falls one step at each half spawn delay (2 s at 5 .. 7.5 s at 1).
        Get<BotAdder>("BotAdder").enabled = false;
        Control.mission = false;
        // The half delays from level 5 down to 1 add up to no more than 21 s, so by then level and
        // aggression are both 0.
        Run("step 21");
        Assert.Equal((0, 0), (Control.status, Control.aggression));
    }

    [Fact]
    public void OnFootCopsSpawnAroundThePlayerAtTheLevelsDelayUpToItsCap()
    {
        City();
        Quiet();
        Control.mission = true;
        Control.status = 2;
        // At level 2 the first cop comes between 9.5 and 10.1 s, matching botAddDelay 10.
        Run("step 9.5");
        Assert.Empty(Clones("CopBot"));
        Run("step 0.6");
        var cop = Assert.Single(Clones("CopBot"));
        Assert.Equal((10f, 5), (Game.botAddDelay, Game.botMax));
        // On a circle of radius 30 whose centre is shifted by radius/2 on x and z.
        Assert.InRange((cop.transform.position - Obj("FPSController").transform.position - new Vector3(15, 0, 15)).magnitude, 28, 32);
        // With botNum at the cap of 5, MakeBot adds nothing.
        Game.botNum = 5;
        Run("press GameController GameController.MakeBot");
        Assert.Single(Clones("CopBot"));
    }

    [Fact]
    public void ABotChasesStopsToShootAndDiesIntoItsRagdoll()
    {
        City();
        Quiet();
        var bot = Spawn("CopBot", 0, 25);
        var player = Get<Player>("FPSController");
        Run("step 1");
        // Starting 25 ahead, the bot passes z 22 within 1 s; 4 s later it is within 12 of the
        // player and has hurt them.
        Assert.True(bot.transform.position.z < 22);
        Assert.Equal(1, Game.botNum);
        Run("step 4");
        Assert.InRange((bot.transform.position - player.transform.position).magnitude, 0, 12);
        Assert.True(player.health < 2000);

        bot.GetComponent<Player>().health = 25;
        Run("step 0.02");
        // The red bar scales with health over the bot's 100, so 25 gives 0.25.
        Assert.Equal(0.25f, bot.transform.FindChild("HPBar").FindChild("red").localScale.x);
        bot.GetComponent<Player>().health = 0;
        Run("step 0.1");
        Assert.True(bot == null);
        Assert.Single(Clones("BotRagDoll"));
        // Death counts a mission kill and frees the bot's place in botNum.
        Assert.Equal((1, 0), (Get<PlayerController>("FPSController").mission_Kills, Game.botNum));
    }

    [Fact]
    public void ABotShootsTheCarNotThePlayerWhoDrivesIt()
    {
        City();
        Quiet();
        Run("put FPSController -20 0.5 10", "step 0.1", "press Control Control.button_ugon");
        var car = Get<Damage_car>("Car_player");
        Spawn("CopBot", -20, 16);
        Run("step 5");
        // While the player drives, hits land on the car's 3000 and the player's 2000 stays whole.
        Assert.True(car.health < 3000);
        Assert.Equal(2000, Get<Player>("FPSController").health);
    }

    [Fact]
    public void BotAdderSpawnsOnItsTimerWithinTheCap()
    {
        City();
        Quiet();
        // BotAdder's first cop comes between 19.9 and 20.1 s; with botNum at botMax, another 20 s
        // adds none.
        Run("step 19.9");
        Assert.Empty(Clones("CopBot"));
        Run("step 0.2");
        var bot = Assert.Single(Clones("CopBot"));
        Game.botNum = Game.botMax;
        Run("step 20");
        Assert.Single(Clones("CopBot"));
    }

    [Fact]
    public void APoliceCarChasesCrawlsThenStopsAndDropsOneCop()
    {
        City();
        Quiet();
        Control.status = 1;
        var car = Spawn("CopCar", 0, 60).GetComponent<Car>();
        Run("step 0.1");
        // At level 1 a far police car chases at speed 20 with its siren and takes one chase slot.
        Assert.Equal(20f, car.agent.speed);
        Assert.True(car.migalka_sound.isPlaying);
        Assert.Equal(1, Control.botnum);
        car.transform.position = new Vector3(0, 0.5f, 12);
        Run("step 0.02");
        // At 12 away it crawls at 1; at 8 it stops dead, drops one cop and shows one lamp at a
        // time.
        Assert.Equal(1f, car.agent.speed);
        car.transform.position = new Vector3(0, 0.5f, 8);
        Run("step 0.5");
        Assert.Single(Clones("CopBot"));
        Assert.Equal(Vector3.zero, car.agent.velocity);
        Assert.True(car.migalka_red.activeSelf != car.migalka_blue.activeSelf);
        // Out of range it releases its chase slot once.
        car.transform.position = new Vector3(0, 0.5f, 200);
        Run("step 0.1");
        Assert.Equal(0, Control.botnum);
    }

    [Fact]
    public void APoliceCarKeepsChasingAPlayerWhoDrivesOffFast()
    {
        City();
        Quiet();
        Run("put FPSController -17 0.5 10", "step 0.1", "press Control Control.button_ugon");
        var playerCar = Obj("Car_player").transform;
        var car = Spawn("CopCar", -17, 16).GetComponent<Car>();
        for (int i = 0; i < 10; i++)
        {
            // The player car moves 0.1 each step with the police car kept 6 behind; at this pace
            // no cop is dropped and the chase slot stays taken.
            playerCar.position += new Vector3(0.1f, 0, 0);
            car.transform.position = playerCar.position + new Vector3(0, 0, 6);
            Run("step 0.02");
        }
        Assert.Empty(Clones("CopBot"));
        Assert.Equal(1, Control.botnum);
    }

    [Fact]
    public void AiCarsFollowTheirPointsAndCopsAmongThemChase()
    {
        City();
        Quiet();
        var civil = Get<Ai_Car>("AiCar");
        Run("step 2.5");
        // After 2.5 s the civilian car aims at (60, 0.5, 15); a cop car near a level-1 player
        // targets x and z 0.
        Assert.Equal(new Vector3(60, 0.5f, 15), civil.target);

        var cop = Get<Ai_Car>("AiCopCar");
        Control.status = 1;
        Run("put AiCopCar 10 0.5 -10", "step 0.1");
        Assert.Equal((0f, 0f), (cop.target.x, cop.target.z));
        Assert.True(cop.migalka_sound.isPlaying);
    }

    [Fact]
    public void PatrolCarsAppearOnWaypointsAwayFromThePlayer()
    {
        City();
        // Each patrol car added over 30 s must sit 1 above a WP-tagged waypoint more than 50 from
        // the player.
        FarWaypoints();
        Add<GenerateCops>(new GameObject("MoreCops"), g => { g.cars = new[] { Obj("CopCar") }; g.k = 2; });
        Run("step 0.02");
        var before = Clones("CopCar");
        Run("step 30");
        var added = Clones("CopCar").Except(before).ToArray();
        Assert.NotEmpty(added);
        var player = Obj("FPSController").transform.position;
        foreach (var car in added)
            Assert.Contains(GameObject.FindGameObjectsWithTag("WP"), w => (w.transform.position + Vector3.up - car.transform.position).magnitude < 1 && (w.transform.position - player).magnitude > 50);
    }

    /// <summary>
    /// Adds the component and lets the caller set its fields before any further step runs.
    /// </summary>
    static void Add<T>(GameObject g, System.Action<T> set) where T : Component, new() => set(g.AddComponent<T>());
}
