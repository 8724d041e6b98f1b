/*
 * Spawns a player car in place of a scene car and shows a UI Image only while car_near is true and
 * a car is assigned. SetCar copies the steering settings from Control's statics onto the new car,
 * registers it with Control.GameController and calls button_ugon before it destroys the old car.
 */
using UnityEngine;

public class Cartheft : MonoBehaviour {

	public bool car_near = false;
	public GameObject carspawnprefab;
	public GameObject car;
	
	void Start()
	{
	
	}
	
	public void SetCar()
	{
		Control controller = Control.GameController;
		// The spawn takes the old car's rotation and sits half a unit above it; car must still be
		// set here.
		GameObject newcar = Instantiate(carspawnprefab, car.transform.position + Vector3.up * 0.5f, car.transform.rotation) as GameObject;
		newcar.name = "Car_player";
		Cameras cams = newcar.GetComponent<Cameras>();
		controller.car_transform = newcar.transform;
		controller.carcontroll = controller.car_transform.GetComponent<RCCCarControllerV2>();
		controller.carcontroll.useAccelerometerForSteer = Control.girocontrol;
		controller.carcontroll.steeringWheelControl = Control.rulecontrol;
		controller.typecar = cams.typecar;
		Control.GameController.button_ugon();
		Destroy(car);
		// Clearing the reference makes Update hide the image from the next frame on.
		car = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(car_near)
		{
			if(!GetComponent<UnityEngine.UI.Image>().enabled)
			GetComponent<UnityEngine.UI.Image>().enabled = true;
		}
		else
		{
			if(GetComponent<UnityEngine.UI.Image>().enabled)
			GetComponent<UnityEngine.UI.Image>().enabled = false;
			
		}
		
		// This check runs after the car_near branch, so a missing car hides the image even when
		// car_near is true.
		if(car == null)
		{
			GetComponent<UnityEngine.UI.Image>().enabled = false;	
		}
	}
}
