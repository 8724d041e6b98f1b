/*
 * Walks the player onto the city's coin and checks that money and its label reach 50, the coin is
 * destroyed and nothing errored.
 */
using UnityEngine;
using Xunit;

public class BuildTests : GameTest
{
    [Fact]
    public void PlayerWalkingIntoACoinGetsItsMoneyAndTheCoinIsGone()
    {
        City();
        var coin = Obj("Coin");
        var pc = Get<PlayerController>("FPSController");
        Run("put FPSController 0 0.5 8", "step 0.1");
        Assert.Equal(50, pc.money);
        Assert.Equal("50", Get<UnityEngine.UI.Text>("Money").text);
        Assert.True(coin == null);
        NoErrors();
    }
}
