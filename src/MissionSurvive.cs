/*
 * Trigger zone that starts a survival job. When the on-foot player enters, it sets a random timer
 * and status, shows the time to survive and hides the other mission triggers, then destroys itself
 * 3 seconds later. Entering in the player car only shows a hint while by_auto_btn is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class MissionSurvive : MonoBehaviour {

	public Control cc;
	public PlayerController pc;
	public Text miss;
	float _t;
	public bool destroy;
	// Use this for initialization
	void Start () {
		cc = FindObjectOfType<Control> ();
		pc = FindObjectOfType<PlayerController> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (destroy) {
						_t += Time.deltaTime;
						if (_t > 3) {
								miss.enabled = false;
								Destroy (gameObject);
						}
				}	
	}

	IEnumerator Mission( ) {
		
		yield return new WaitForSeconds(3f);
		miss.enabled=false;
		
	}
	void OnDestroy () {
	}
		
	void OnTriggerEnter (Collider other) {
		if(other.name == "FPSController"){

			// Sets winorloose on the player controller, which the other mission triggers here do
			// not set.
			pc.winorloose=true;
			cc.mission = true;
			cc.status = Random.Range(2, 5);
			pc.missionFlag_Timer=true;
			// Whole seconds from 40 to 179, because the int upper bound is excluded.
			pc.mission_Timer=Random.Range(40,180);
			miss.enabled = true;
			// The chosen duration is shown directly, such as "Survive in 95".
			miss.text = "Survive in "+pc.mission_Timer;
			destroy = true;
			other.GetComponent<PlayerController>().UpdMissionGUI();
			gameObject.transform.parent.GetComponent<missioncontroller>().HideOther(gameObject);
			// Started by name, which the 3-second hide coroutine allows since it takes no
			// arguments.
			StartCoroutine("Mission");

		}else if
		(Control.GameController.by_auto_btn.activeSelf && other.name == "Car_player")
		{
			miss.text =  "To get  the job exit the car";
			miss.enabled = true;
			
			StartCoroutine(Mission());
			
		}
	}
}
