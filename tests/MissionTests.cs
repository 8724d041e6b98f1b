/*
 * Exercises the mission system in the city scene. Walking the player into a mission marker starts
 * that mission, and the tests then follow its flags, texts, timers, money and the markers that are
 * shown or destroyed. Pc and Control expose the state the missions share: mission_Timer, the
 * missionFlag_* phases, mission, status and money. The tests step time or set fields directly to
 * force each phase change. A completed mission pays 1000 money.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    static Text Miss => Get<Text>("MissText");
    /// <summary>
    /// Shown is false both for an inactive marker and for one that is missing or destroyed, so it
    /// can test markers that a mission removes.
    /// </summary>
    static bool Shown(string mission) => Obj(mission) != null && Obj(mission).activeSelf;

    [Fact]
    public void TakingAMissionOnFootHidesTheOthersAndItsMessageGoes()
    {
        City();
        // (0, 0.5, -40) is the MissionSurvive marker. Taking it hides every other mission marker
        // and starts a timer between 39 and 179 seconds.
        Run("put FPSController 0 0.5 -40", "step 0.05");
        Assert.True(Shown("MissionSurvive") && !Shown("MissionFight") && !Shown("MissionDeliver") && !Shown("Mission_1"));
        Assert.True(Miss.enabled);
        Assert.InRange(Pc.mission_Timer, 39, 179);
        Assert.True(Control.mission && Pc.winorloose);
        Assert.True(Get<Text>("Time1").enabled && Get<Text>("Time2").enabled);
        // The mission message hides after about three seconds, and the taken marker is destroyed
        // by then.
        Run("step 3.1");
        Assert.False(Miss.enabled);
        Assert.True(Obj("MissionSurvive") == null);
    }

    [Fact]
    public void InACarAMissionOnlySaysToGetOut()
    {
        City();
        // Reaching the delivery marker while driving only shows the exit-the-car hint. The mission
        // does not start and its marker stays visible.
        Run("put FPSController -20 0.5 10", "step 0.1", "press Control Control.button_ugon", "put Car_player 30 0.75 -30", "step 0.05");
        Assert.Equal("To get  the job exit the car", Miss.text);
        Assert.False(Control.mission);
        Assert.True(Shown("MissionDeliver"));
    }

    [Fact]
    public void DeliveringAStolenCarToTheDropPointPaysAndEndsTheMission()
    {
        City();
        // The delivery marker points the arrow at Car_player and shows the MissionState text
        // before any car is stolen.
        Run("put FPSController 30 0.5 -30", "step 0.05");
        var arrowC = Get<arrow>("arrow");
        Assert.True(arrowC.enabled && arrowC.deliver);
        Assert.Same(Obj("Car_player"), arrowC.target);
        Assert.True(Pc.missionFlag_deliver && Get<Text>("MissionState").enabled);

        Run("put FPSController 0 0.5 0", "step 1", "press Cartheft Cartheft.SetCar", "step 3");
        var car = Control.car_transform;
        car.position = new Vector3(-20, 0.75f, 14);
        Run("step 0.05");
        // Exactly one of the two drop points is active; Single fails if none or both are.
        var drop = new[] { "DropPoint0", "DropPoint1" }.Select(Obj).Single(d => d.activeSelf);
        Assert.Same(drop, arrowC.target);
        Assert.Equal(new Vector3(-20, 0.75f, 10), Obj("Car_player").transform.position);
        Assert.True(Pc.missionFlag_steal);
        Assert.Equal("Deliver the car", Get<Text>("MissionState").text);
        // One more frame still pays nothing, because payment happens only when the car reaches the
        // active drop point.
        Run("step 0.05");
        Assert.Equal(0, Pc.money);

        car.position = drop.transform.position;
        Run("step 0.05");
        Assert.Equal(1000, Pc.money);
        Assert.False(Control.mission || Pc.missionFlag_deliver || drop.activeSelf || Obj("arrow").activeSelf);
        Assert.True(Shown("MissionFight") && Shown("MissionSurvive"));
        // Finishing the delivery hides the drop point and the arrow, re-shows the other mission
        // markers and logs an ad request.
        Assert.Contains("Show ADS", Log.ToString());

        // A fight after it shows the arrow again and reaches its kill phase.
        Run("press Control Control.button_ugon", "put FPSController -30 0.5 -30", "step 0.05");
        Assert.True(Obj("arrow").activeSelf);
        var point = new[] { "FightPoint0", "FightPoint1" }.Select(Obj).Single(f => f.activeSelf);
        point.transform.position = Obj("FPSController").transform.position;
        Run("step 0.05");
        Assert.True(Pc.missionFlag_Kills);
        NoErrors();
    }

    [Fact]
    public void AFightRunsToItsPointThenCompletesAtTheKillTarget()
    {
        City();
        Run("put FPSController -30 0.5 -30", "step 0.05");
        Assert.InRange(Control.status, 2, 4);
        var point = new[] { "FightPoint0", "FightPoint1" }.Select(Obj).Single(f => f.activeSelf);
        // The fight timer is the distance to the fight point divided by 3, within one second. For
        // example, a point 60 units away gives 20 seconds. Time1 shows that value rounded.
        Assert.Equal(Pc.mission_Timer, (point.transform.position - new Vector3(-30, 0.5f, -30)).magnitude / 3, 1f);
        Assert.Equal(Mathf.Round(Pc.mission_Timer).ToString(), Get<Text>("Time1").text);

        Run("step 3.1");
        // Moving the fight point onto the player ends the run phase. The timer stops, status
        // returns to 0 and a kill target of 5 to 14 is shown as "0/N".
        point.transform.position = Obj("FPSController").transform.position;
        Run("step 0.05");
        Assert.False(Pc.missionFlag_Timer || Get<Text>("Time1").enabled);
        Assert.Equal(0, Control.status);
        Assert.InRange(Pc.missionFlag_KillsNeed, 5, 14);
        Assert.Equal("0/" + Pc.missionFlag_KillsNeed, Get<Text>("Kills").text);
        Run("step 3.1");
        Assert.NotEmpty(Object.FindObjectsOfType<BotController>());
        // At most six of its bots are alive at once.
        Get<BotAdder>("BotAdder").enabled = false;
        Run("step 24");
        Assert.Equal(6, All("CopBot(Clone)").Length);

        // Setting the kill count to the target completes the fight. It pays, removes every
        // BotController and re-shows the delivery marker.
        Pc.mission_Kills = Pc.missionFlag_KillsNeed;
        Run("step 0.05");
        Assert.Equal(1000, Pc.money);
        Assert.Equal("Mission Complete", Get<Text>("miss").text);
        Assert.Empty(Object.FindObjectsOfType<BotController>());
        Assert.False(Control.mission || Pc.missionFlag_Kills);
        Assert.True(Shown("MissionDeliver"));
    }

    [Fact]
    public void AFightTimerThatRunsOutFailsTheMission()
    {
        City();
        Run("put FPSController -30 0.5 -30", "step 0.05", "put FPSController 0 0.5 0");
        // The player is moved away from the point and the timer is cut to 0.5 seconds, so it runs
        // out before the point is reached.
        Pc.mission_Timer = 0.5f;
        Run("step 0.6");
        Assert.Equal("Mission Failed", Get<Text>("miss").text);
        Assert.Equal(0, Pc.money);
        Assert.False(Control.mission || Pc.missionFlag_Timer);
        Assert.True(Shown("MissionSurvive"));
    }

    [Fact]
    public void SurvivingTheTimerCompletesWithItsReward()
    {
        City();
        Run("put FPSController 0 0.5 -40", "step 0.05", "put FPSController 0 0.5 0");
        // For the survive mission the timer running out is the success. Time2 reads "0" near the
        // end, and the payment follows.
        Pc.mission_Timer = 0.5f;
        Run("step 0.3");
        Assert.Equal("0", Get<Text>("Time2").text);
        Run("step 0.3");
        Assert.Equal(1000, Pc.money);
        Assert.Equal("Mission Complete", Get<Text>("miss").text);
        Assert.Equal(0, Control.status);
    }

    [Fact]
    public void TheFinishPointPaysAndEndsTheMission()
    {
        City();
        Control.mission = true;
        Obj("FinishPoint").SetActive(true);
        Run("put FPSController -30 0.5 60", "step 0.05");
        Assert.Equal(1000, Pc.money);
        Assert.Equal("Mission Complete", Miss.text);
        Assert.False(Control.mission || Obj("arrow").activeSelf);
        // Returning to the finish point pays nothing more, because the mission has already ended.
        Run("put FPSController 0 0.5 0", "step 0.5", "put FPSController -30 0.5 60", "step 0.05");
        Assert.Equal(1000, Pc.money);
        Run("step 2.6");
        Assert.False(Miss.enabled);
        Assert.True(Obj("FinishPoint") == null);
    }
}
