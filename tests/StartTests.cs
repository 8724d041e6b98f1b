/*
 * Runs one play-through from the menu into the city. It walks forward, enters and leaves the
 * parked car, then exits through the pause menu and checks that nothing logged an error.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MenuToCityWalkIntoTheParkedCarAndOutThenExitToTheMenu()
    {
        Run("load menu", "press MenuManager MenuManager.SelectLocation 0", "press MenuManager MenuManager.LoadLevel 1");
        Assert.Equal("game1", Application.loadedLevelName);
        var player = Obj("FPSController").transform;
        Run("axis Vertical 1", "step 1", "axis Vertical 0");
        Assert.True(player.position.z > 3);

        Run("put FPSController 0 0.5 0", "step 1", "press Cartheft Cartheft.SetCar");
        Assert.True(Obj("by_auto_btn").activeSelf);
        // Cartheft.SetCar makes Car_player the controlled car and shows the exit button.
        Assert.Equal("Car_player", Get<Control>("Control").car_transform.name);
        Run("press Control Control.button_ugon");
        Assert.False(Obj("by_auto_btn").activeSelf);
        // Leaving the car removes the button and leaves the player with no parent transform.
        Assert.Null(player.parent);

        Run("press Control Control.button_pause", "press Control Control.button_exit", "step 2");
        Assert.Equal("menu", Application.loadedLevelName);
        NoErrors();
    }
}
