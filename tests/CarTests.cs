/*
 * Exercises car theft and driving in the city. It covers stealing a parked car through the
 * Cartheft button, entering Car_player near the ugon detector, the speedometer and steering-wheel
 * UI, and the control-mode, gear and radio buttons. Control's static fields (car_transform,
 * carcontroll, status) carry the current car between steps, so each test enters a car before
 * reading them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests : GameTest
{

    [Fact]
    public void ACarStoppedInThePlayersZoneIsStolenAndLeftBesideIt()
    {
        City();
        var parked = Obj("ParkedCar");
        Run("step 0.5");
        Assert.True(parked.GetComponent<Car>().inPlayerZone);
        // Half a second in the player's zone stops the parked car's agent and enables the theft
        // button pointing at that car.
        Assert.Equal(0f, parked.GetComponent<Car>().agent.speed);
        Assert.True(Get<UnityEngine.UI.Image>("Cartheft").enabled);
        Assert.Same(parked, Get<Cartheft>("Cartheft").car);

        Run("press Cartheft Cartheft.SetCar");
        var car = Control.car_transform;
        // Stealing destroys the parked object and seats the player in a car at (4, 1.25, 0),
        // within 0.01.
        Assert.True(parked == null);
        Assert.Equal(0f, (new Vector3(4, 1.25f, 0) - car.position).magnitude, 0.01f);
        Assert.True(Obj("by_auto_btn").activeSelf && !Obj("by_shoot_btn").activeSelf && !Obj("PlayerMesh").activeSelf);
        Assert.Equal(1, Control.status);
        Assert.True(Control.carcontroll.engineRunning && Control.carcontroll.enabled);
        var carCam = Get<RCCCarCamera>("MainCamera");
        Assert.True(carCam.enabled && carCam.playerCar == car && !Get<Cam>("MainCamera").enabled);
        Assert.Equal("radio1", Get<AudioSource>("Radio").played.Single().name);
        // The player object is a child of the car while driving; leaving detaches it about 2 units
        // away and hands the camera back to Cam.
        Assert.Same(car, Obj("FPSController").transform.parent);

        Run("step 0.5", "press Control Control.button_ugon");
        Assert.Null(Obj("FPSController").transform.parent);
        Assert.Equal(2f, (Obj("FPSController").transform.position - car.position).magnitude, 0.2f);
        Assert.True(Get<Cam>("MainCamera").enabled && !carCam.enabled);
        Assert.Equal("View5", Get<Cam>("MainCamera").target.name);
        Assert.False(Get<AudioSource>("Radio").isPlaying);
        NoErrors();
    }

    [Fact]
    public void ADrivableCarInTheDetectorIsHandedToControl()
    {
        City();
        Run("put FPSController -17 0.5 10", "step 0.1");
        Assert.True(Obj("ugon").activeSelf);
        Assert.Same(Obj("Car_player").transform, Control.car_transform);
        Assert.Equal("CarView2", Control.View[2].name);
        Assert.Equal(Get<Cameras>("Car_player").name_car, Control.name_car);
        Run("put FPSController 30 0.5 10", "step 0.1");
        Assert.False(Obj("ugon").activeSelf);
    }

    [Fact]
    public void TheSpeedometerAndWheelFollowTheCar()
    {
        City();
        Run("put FPSController -17 0.5 10", "step 0.1", "press Control Control.button_ugon");
        var car = Obj("Car_player").transform;
        // 0.1 along z in one 0.02 s step is 5 units a second, and the speedometer reads 18 (5
        // times 3.6) with the needle at 108.5 degrees.
        car.position += new Vector3(0, 0, 0.1f);
        Run("step 0.02");
        Assert.Equal(18f, Control.carcontroll.speed, 0.1f);
        Assert.Equal(108.5f, Obj("SpeedNeedle").transform.eulerAngles.z, 0.1f);

        // Holding left turns the wheel to 30, holding right to 0, and releasing left gives 330,
        // which is -30 once Euler angles wrap into 0..360.
        Run("press LeftArrow RCCUIController.OnPointerDown");
        Assert.Equal(30f, Obj("Wheel").transform.eulerAngles.z, 0.1f);
        Run("press RightArrow RCCUIController.OnPointerDown");
        Assert.Equal(0f, Obj("Wheel").transform.eulerAngles.z, 0.1f);
        Run("press LeftArrow RCCUIController.OnPointerUp");
        Assert.Equal(330f, Obj("Wheel").transform.eulerAngles.z, 0.1f);

        // In the next car the needle follows that car.
        Run("press Control Control.button_ugon", "put FPSController 0 0.5 0", "step 0.5", "press Cartheft Cartheft.SetCar");
        // 0.2 in one step of the stolen car gives 81.5 degrees, so the needle now reads this car
        // rather than the first.
        Control.car_transform.position += new Vector3(0, 0, 0.2f);
        Run("step 0.02");
        Assert.Equal(81.5f, Obj("SpeedNeedle").transform.eulerAngles.z, 0.1f);
    }

    [Fact]
    public void SteeringGearAndRadioButtons()
    {
        City();
        // Gyro mode chosen on foot carries into the next car as accelerometer steering; the wheel
        // and arrow buttons each switch to their own mode.
        Run("press Control Control.Button_GiroControl");
        Assert.True(Control.girocontrol);
        Run("put FPSController -17 0.5 10", "step 0.1", "press Control Control.button_ugon");
        var rcc = Control.carcontroll;
        Assert.True(rcc.useAccelerometerForSteer);
        Run("press Control Control.Button_RuleControl");
        Assert.True(rcc.steeringWheelControl && !rcc.useAccelerometerForSteer);
        Run("press Control Control.Button_ArrowControl");
        Assert.False(rcc.steeringWheelControl || rcc.useAccelerometerForSteer);

        Run("press Control Control.button_kprD");
        Assert.True(!Obj("kppD_btn").activeSelf && Obj("kppR_btn").activeSelf);
        Run("press Control Control.button_Kprf");
        Assert.True(Obj("kppD_btn").activeSelf && !Obj("kppR_btn").activeSelf);

        var radio = Get<AudioSource>("Radio");
        // Entering played radio1; one press adds radio2, and two more presses come back to radio1
        // with i_radio at 1.
        Run("press Control Control.button_radio");
        Assert.Equal(new[] { "radio1", "radio2" }, radio.played.Select(c => c.name));
        Run("press Control Control.button_radio", "press Control Control.button_radio");
        Assert.Equal("radio1", radio.played.Last().name);
        Assert.Equal(1, Control.i_radio);
    }
}
