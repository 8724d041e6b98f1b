/*
 * Plays survival mode from the menu with a shorter spawn delay and a bot cap. Time steps check
 * when and where bots spawn, the pause and text between waves, and the single boss on wave three.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests : GameTest
{
    /// <summary>
    /// Man(Clone) objects are left out, so counts cover only wave bots.
    /// </summary>
    static BotController[] Bots => Object.FindObjectsOfType<BotController>().Where(b => b.name != "Man(Clone)").ToArray();

    static void KillAll()
    {
        foreach (var b in Bots) b.GetComponent<Player>().health = 0;
        // The short step lets the game register the zeroed health as kills.
        Run("step 0.02");
    }

    [Fact]
    public void SurvivalFromTheMenuRunsWavesAroundThePlayerThenTheNextAndTheBossOnTheLast()
    {
        Run("load menu", "press MenuManager MenuManager.SwitchSurvival true", "press MenuManager MenuManager.SelectLocation 0");
        Quiet();
        Assert.True(Game.MakeBotArroundPlayer);
        Game.botAddDelay = 0.5f;
        Game.botMax = 10;
        // No bot exists at 14.9 s; the first appears by 15 s, about 30 units from the player.
        Run("step 14.9");
        Assert.Empty(Bots);
        Run("step 0.1");
        Assert.Equal(30f, (Bots.Single().transform.position - Obj("FPSController").transform.position).magnitude, 0.5f);
        // With a 0.5 s delay, five bots exist four seconds later.
        Run("step 4");
        Assert.Equal(5, Bots.Length);

        KillAll();
        Assert.Equal(5, Pc.mission_Kills);
        Run("step 0.6");
        Assert.True(Game.endwave && Game.Nextwave.activeSelf);
        Assert.Equal("Wave 2: 7", Game.nextwavetext.text);
        Assert.Empty(Bots);
        Run("step 5");
        Assert.Equal((2, 7, false), (Game.waveNumber, Game.botInWave, Game.endwave));
        Assert.False(Game.Nextwave.activeSelf);
        Run("step 4");
        Assert.Equal(7, Bots.Length);
        // Wave 2 spawns no boss near the spawner; wave 3 spawns exactly one and turns off
        // makeNewBots.
        Assert.DoesNotContain(All("Boss(Clone)"), t => (t.transform.position - Obj("BossSpawner").transform.position).magnitude < 8);

        KillAll();
        Run("step 6");
        Assert.Equal(3, Game.waveNumber);
        Assert.Single(All("Boss(Clone)"), t => (t.transform.position - Obj("BossSpawner").transform.position).magnitude < 15);
        Assert.False(Get<botIsBosHitler>("BossSpawner").makeNewBots);
    }
}
