/*
 * Checks on-foot movement, falling, turning and the camera in the city. Input axes are set and
 * time is stepped, then the measured position, turn and animator values are compared with fixed
 * rates. Running at full stick covers 6 units a second with Speed_f 0.7. Walking at half stick
 * covers 0.75 units a second with Speed_f 0.2, and strafing covers 1.5 units a second.
 */
using UnityEngine;
using Xunit;

public class OnFootTests : GameTest
{
    static Transform Player => Obj("FPSController").transform;
    static Animator Body => Get<Animator>("body");

    [Fact]
    public void AFullStickRunsForwardAndTheCameraFollows()
    {
        PlayerPrefs.SetInt("tutor", -1);
        City();
        Run("axis Vertical 1", "step 1");
        // After one second at full stick the player is at z 6 and x stays at 0.
        Assert.Equal(6f, Player.position.z, 0);
        Assert.Equal(0f, Player.position.x, 2);
        Assert.Equal(0.7f, Body.GetFloat("Speed_f"));
        Assert.Equal("View5", Get<Cam>("MainCamera").target.name);
        var cam = Obj("MainCamera").transform.position;
        // The follow camera trails behind the player and above them.
        Assert.True(cam.z < Player.position.z && cam.y > Player.position.y);
    }

    [Fact]
    public void AHalfStickWalksAndSidewaysStrafes()
    {
        City();
        Run("axis Vertical 0.5", "step 1");
        Assert.Equal(0.75f, Player.position.z, 0.01f);
        Assert.Equal(0.2f, Body.GetFloat("Speed_f"));
        Run("axis Vertical 0", "axis Horizontal 1", "step 1");
        Assert.Equal(1.5f, Player.position.x, 0.01f);
        Assert.Equal(0.75f, Player.position.z, 0.01f);
    }

    [Fact]
    public void LookAroundTurnsAndStandingStillOnlyFalls()
    {
        City();
        Run("axis LookAround 0.5", "step 0.5");
        // LookAround 0.5 held for 0.5 seconds gives 25 degrees, which fits 100 degrees per second
        // at full axis.
        Assert.Equal(25f, Player.eulerAngles.y, 0);
        Run("axis LookAround 0", "put FPSController 0 3 0", "step 0.5");
        // Dropped from y 3, the player is mid-fall after half a second and rests at y 0.5 after
        // three more seconds, with Speed_f at 0.
        Assert.InRange(Player.position.y, 0.6f, 2.9f);
        Run("step 3");
        Assert.Equal(new Vector3(0, 0.5f, 0), Player.position);
        Assert.Equal(0f, Body.GetFloat("Speed_f"));
        // At (300, -300) the player also stays at ground height for 60 seconds.
        Run("put FPSController 300 0.5 -300", "step 60");
        Assert.Equal(0.5f, Player.position.y);
        // Stepping off the ground's edge starts the fall from rest.
        Run("put FPSController 1200 0.5 0", "step 0.1");
        Assert.True(Player.position.y > 0.49f);
    }

    [Fact]
    public void TheViewButtonSwitchesFollowViewsOnFootAndCarViewsInACar()
    {
        City();
        var cam = Get<Cam>("MainCamera");
        var control = Get<Control>("Control");
        Run("press Control Control.button_cam");
        // On foot the view button toggles between views 5 and 6 and flips Cam.Switch.
        Assert.Equal((5, "View5", true), (control.cam, cam.target.name, cam.Switch));
        Run("press Control Control.button_cam");
        Assert.Equal((6, "View6", false), (control.cam, cam.target.name, cam.Switch));
        Run("press Control Control.button_cam");
        Assert.Equal(5, control.cam);

        Run("put FPSController -17 0.5 10", "step 0.1", "press Control Control.button_ugon");
        var carCam = Get<RCCCarCamera>("MainCamera");
        // In a car the camera is RCCCarCamera, starting at height 3 and distance 6. The button
        // moves between views 1 and 0, with heights 30 and 3.
        Assert.Equal((3f, 6f), (carCam.height, carCam.distance));
        Run("press Control Control.button_cam");
        Assert.Equal((1, 30f), (control.cam, carCam.height));
        Assert.Equal("CarView1", cam.target.name);
        Run("press Control Control.button_cam");
        Assert.Equal((0, 3f), (control.cam, carCam.height));
    }
}
