using UnityEngine;

public class UAZSpeedometer : MonoBehaviour {
	public Transform arrow;

	private RCCCarControllerV2 rcc;
	// Each time the driving panel is shown, the needle takes the car the player is in.
	void OnEnable(){
		rcc = Control.Instance.car_transform.gameObject.GetComponent<RCCCarControllerV2> ();
	}
	void Update(){
		// Needle starts at 135.5 degrees and turns 1.5 degrees per unit of speed, e.g. 60 gives
		// 45.5.
		arrow.rotation = Quaternion.Euler (0, 0, 135.5f-rcc.speed* 1.5f);
	}
}
