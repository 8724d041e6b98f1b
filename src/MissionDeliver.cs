/*
 * Trigger zone that starts a delivery job. When the on-foot player enters, it raises the mission
 * flags, shows the task text and hides the other mission triggers through its parent's
 * missioncontroller. It then attaches the shared arrow to cc.player_detected and points it at a
 * random Damage_car. Update destroys the zone 3 seconds later, and entering by car only shows a
 * hint.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class MissionDeliver : MonoBehaviour {
	public Control cc;
	public PlayerController pc;
	public GameObject arrow;
	public Text miss;
	public Damage_car[] cars;
	/// <summary>
	/// Seconds elapsed since the trigger fired, counted only while destroy is true.
	/// </summary>
	float _t;
	public GameObject deliverend;
	public bool destroy;

	// Use this for initialization
	void Start () {
		cc = Control.GameController;
		pc = FindObjectOfType<PlayerController> ();
		arrow = GameObject.Find ("arrow");
		// Cars are gathered once, so cars created after Start can never become the target.
		cars = FindObjectsOfType<Damage_car> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (destroy) {
			_t+=Time.deltaTime;
			if(_t>3)
			{
				miss.enabled=false;
				Destroy(gameObject);
			}
		}	
	}

	IEnumerator Mission( ) {
		
		yield return new WaitForSeconds(3f);
		// Hides the message after 3 seconds, but unlike Update it leaves the object in place, so
		// the car hint can show again.
		miss.enabled=false;

	}


	void OnTriggerEnter (Collider other) {
		if(other.name == "FPSController"){
			cc.mission = true;
			pc.missionFlag_deliver = true;
			miss.enabled = true;
			miss.text = "Steal and deliver one car ";
			destroy = true;
			StartCoroutine("Mission");
			gameObject.transform.parent.GetComponent<missioncontroller>().HideOther(gameObject);

			other.GetComponent<PlayerController>().UpdMissionGUI();

			arrow.SetActive(true);
			arrow.transform.position=other.transform.position;
			// The arrow is parented to the detected player object, and its local transform is
			// zeroed so it sits at that object's origin.
			arrow.transform.parent =cc.player_detected.transform;
			arrow.transform.localPosition = Vector3.zero;
			arrow.transform.localEulerAngles = Vector3.zero;
			arrow.GetComponent<arrow>().enabled = true;
			arrow.GetComponent<arrow>().deliver = true;
			// Random.Range with ints excludes the upper bound, so every car in the array can be
			// picked.
			arrow.GetComponent<arrow>().target= cars[Random.Range(0,cars.Length)].gameObject;
		}else if(other.name == "Car_player"){
			miss.text =  "To get  the job exit the car";
			miss.enabled = true;
			StartCoroutine(Mission());
		
		}
	}

}
