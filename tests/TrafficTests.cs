/*
 * Checks city traffic and pedestrians: waypoint driving, braking, destruction, spawner counts,
 * pedestrian reactions, distance culling and waypoint lights. Objects are spawned or moved, time
 * is stepped, and then speeds, names, counters and rewards are read. Spawners keep a counter of
 * their live objects, which drops when one is destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests : GameTest
{

    [Fact]
    public void ACarDrivesToTheNextWaypointSlowsInABrakeZoneAndExplodesAtNoHealth()
    {
        City();
        var car = Spawn("TrafficCar", 20, 20).GetComponent<Car>();
        Run("step 1");
        Assert.Equal("WP1", car.current_wp.name);
        Assert.Equal(8f, car.agent.speed);
        // A car spawned at (20, 20) heads for WP1 at speed 8, so after one second it is at z 28.
        Assert.Equal(28f, car.transform.position.z, 0.5f);
        car.transform.position = new Vector3(20, 1, 48);
        Run("step 0.1");
        // Moved to z 48 it is in a brake zone and its speed halves to 4.
        Assert.True(car.inBrakeZone);
        Assert.Equal(4f, car.agent.speed);

        car.GetComponent<Player>().health = 0;
        Run("step 0.1");
        Assert.True(car == null);
        Assert.NotEmpty(All("Explosion(Clone)"));
        // A car with no health is destroyed with an explosion and counts toward mission_Kills.
        Assert.Equal(1, Get<PlayerController>("FPSController").mission_Kills);
    }

    [Fact]
    public void SpawnersCountTheCarsTheyMakeUntilTheyAreRemoved()
    {
        City();
        Run("step 0.1");
        var res = Get<Res_Car>("res_car");
        var near = Assert.Single(All("Car_player1"));
        // res_car makes exactly one Car_player1 about 60 units away, links it through res_Car and
        // counts it in botNum.
        Assert.Equal(60f, (near.transform.position - res.transform.position).magnitude, 1f);
        Assert.Same(res, near.GetComponent<Car>().res_Car);
        Assert.Equal(1, res.botNum);
        Object.Destroy(near);
        Run("step 0.02");
        Assert.Equal(0, res.botNum);

        FarWaypoints();
        var spawner = new GameObject("spawner").AddComponent<spawnbotonwp>();
        spawner.cars = new[] { Obj("TrafficCar") };
        spawner.k = 2;
        // With k set to 2 the new spawner makes cars at far waypoints, and countbot matches the
        // cars whose spawnbot is this spawner.
        Run("step 0.02");
        var cars = All("TrafficCar(Clone)").Where(c => c.GetComponent<Car>().spawnbot == spawner).ToArray();
        Assert.NotEmpty(cars);
        Assert.Equal(cars.Length, spawner.countbot);
        Object.Destroy(cars[0]);
        Run("step 0.02");
        Assert.Equal(cars.Length - 1, spawner.countbot);
    }

    [Fact]
    public void PedestriansWalkRunWhenWantedTurnIntoBotsAndGoFarAway()
    {
        City();
        Run("step 0.1");
        var walkers = All("Man(Clone)").Concat(All("Woman(Clone)")).ToArray();
        var walker = Assert.Single(walkers);
        var res = Get<Res_Man>("res_man");
        Assert.Equal(1, res.botNum);
        // A pedestrian walks at agent speed 1.2 with Speed_f 0.1.
        Assert.Equal(1.2f, walker.GetComponent<NavMeshAgent>().speed);
        Assert.Equal(0.1f, walker.GetComponent<Ai_Man>().animator.GetFloat("Speed_f"));

        Get<Control>("Control").status = 2;
        Get<Control>("Control").mission = true;
        // With status 2 and a mission running, after 5.1 seconds a pedestrian has either become an
        // active bot with Ai_Man off, or runs at speed 5.
        Run("step 5.1");
        var man = All("Man(Clone)").Concat(All("Woman(Clone)")).First(g => g.GetComponent<Ai_Man>().enabled || g.GetComponent<BotController>());
        if (man.GetComponent<BotController>())
            Assert.True(man.GetComponent<BotController>().enabled && !man.GetComponent<Ai_Man>().enabled);
        else
            Assert.Equal(5f, man.GetComponent<NavMeshAgent>().speed);

        // A pedestrian 200 units away is removed within 0.1 seconds.
        var woman = Spawn("Woman", 0, 200);
        woman.GetComponent<Ai_Man>().res_Man = res;
        Run("step 0.1");
        Assert.True(woman == null);
    }

    [Fact]
    public void APedestrianBleedsOnEachHitAndDiesWithAReward()
    {
        City();
        var woman = Spawn("Woman", 0, 30);
        woman.GetComponent<Ai_Man>().res_Man = Get<Res_Man>("res_man");
        Run("step 0.1");
        woman.GetComponent<Player>().health -= 10;
        Run("step 0.02");
        woman.GetComponent<Player>().health -= 10;
        Run("step 0.02");
        // Each 10-point hit spawns its own blood effect, so two hits leave two effects.
        Assert.Equal(2, All("Blood_woman(Clone)").Length);
        Assert.Equal("MoveMove", woman.transform.FindChild("WomanBody").GetComponent<Animator>().playing);
        woman.GetComponent<Player>().health = 0;
        Run("step 0.02");
        Assert.True(woman == null);
        // Killing a pedestrian pays 10 to 19 money.
        Assert.InRange(Get<PlayerController>("FPSController").money, 10, 19);
    }

    [Fact]
    public void AManKilledWhileThePlayerIsNotWantedDiesAsAPedestrianAlone()
    {
        City();
        Quiet();
        var man = Spawn("Man", 0, 30);
        man.GetComponent<Ai_Man>().res_Man = Get<Res_Man>("res_man");
        Run("step 0.1");
        var bots = Game.botNum;
        man.GetComponent<Player>().health = 0;
        Run("step 0.02");
        Assert.True(man == null);
        Assert.NotEmpty(All("Blood_man(Clone)"));
        // Game.botNum stays the same, so no extra bot comes from this death.
        Assert.Equal(bots, Game.botNum);
        Assert.InRange(Pc.money, 10, 19);
        NoErrors();
    }

    [Fact]
    public void ADrivenCarRunsAPedestrianOver()
    {
        City();
        Run("put FPSController -20 0.5 10", "step 0.1", "press Control Control.button_ugon");
        Get<Control>("Control").mission = true;
        var woman = Spawn("Woman", -30, 10);
        woman.GetComponent<Ai_Man>().res_Man = Get<Res_Man>("res_man");
        // Driving the car onto a pedestrian destroys them and raises aggression to 1.
        Run("step 0.1", "put Car_player -30 0.75 10", "step 0.1");
        Assert.True(woman == null);
        Assert.Equal(1, Get<Control>("Control").aggression);
    }

    [Fact]
    public void FarThingsAreSwitchedOffAndNearOnesOn()
    {
        City();
        Run("step 0.1");
        Assert.True(Obj("DistrictNear").activeSelf && !Obj("DistrictFar").activeSelf);
        Assert.True(Obj("TreesNear").activeSelf && !Obj("TreesFar").activeSelf);
        Run("put FPSController 450 0.5 0", "step 0.1");
        // At x 450 the near district and trees switch off, the far ones switch on, and Car_player
        // is deactivated.
        Assert.True(!Obj("DistrictNear").activeSelf && Obj("DistrictFar").activeSelf);
        Assert.True(!Obj("TreesNear").activeSelf && Obj("TreesFar").activeSelf);
        Assert.False(Obj("Car_player").activeSelf);
    }

    [Fact]
    public void AWaypointLinksTheNodeAheadAndFollowsItsTrafficLight()
    {
        City();
        var wp = Get<Waypoint>("Node");
        // The Node waypoint links NodeAhead in its first slot, leaves the second empty and hides
        // its own mesh.
        Assert.Equal("NodeAhead", wp.possibleNodes[0].name);
        Assert.Null(wp.possibleNodes[1]);
        Assert.False(wp.GetComponent<MeshRenderer>().enabled);
        Run("step 1.1");
        Assert.False(wp.redLight);
        // The light is not red after 1.1 seconds but is red after 10 more.
        Run("step 10");
        Assert.True(wp.redLight);
    }
}
