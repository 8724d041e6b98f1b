using UnityEngine;

public class UAZWheel : MonoBehaviour {
	public Transform wheel;

	public RCCUIController leftController, rightController;

	/// <summary>
	/// Each frame it sets the z tilt to the left input minus the right input, times 30, and keeps
	/// the x and y angles.
	/// </summary>
	void Update(){
		Vector3 e = wheel.transform.rotation.eulerAngles;
		e.z = (leftController.input - rightController.input) * 30;
		wheel.transform.rotation = Quaternion.Euler (e);
	}
}
