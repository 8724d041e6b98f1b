/*
 * Trigger zone that starts a fight job. When the player or a car-tagged object enters, it
 * activates one random fight point, raises the mission and status values in Control and starts a
 * timer scaled to the distance to that point. It points the shared arrow at the point, hides the
 * other mission triggers and destroys itself 3 seconds later. The player car only gets a hint
 * while by_auto_btn is showing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MissionFight : MonoBehaviour {
	public Control cc;
	public PlayerController pc;
	public GameObject arrow;
	public Text miss;
	public Damage_car[] cars;
	public bool destroy;
	float _t;
	public GameObject[] fightpoints;
	// Use this for initialization
	void Start () {
		cc = FindObjectOfType<Control> ();
		pc = FindObjectOfType<PlayerController> ();
		arrow = GameObject.Find ("arrow");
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
		miss.enabled=false;
		
	}

	void OnTriggerEnter (Collider other) {
		if(other.name == "FPSController" || other.tag == "car"){
			// Random int index from 0 to fightpoints.Length minus 1; the chosen point stays active
			// as the destination.
			int point=Random.Range(0,fightpoints.Length);
			fightpoints[point].SetActive(true);
			cc.mission = true;
			// Int Random.Range excludes 5, so status is 2, 3 or 4.
			cc.status = Random.Range(2, 5);
			pc.missionFlag_Timer=true;
			// The time allowed is distance divided by 3, so a point 90 units away gives 30.
			pc.mission_Timer=(fightpoints[point].transform.position-other.transform.position).magnitude/3;
			miss.enabled = true;
			miss.text = "Move to point and destroy all enemies ";
			destroy = true;
			StartCoroutine("Mission");
			gameObject.transform.parent.GetComponent<missioncontroller>().HideOther(gameObject);
			pc.UpdMissionGUI();

			arrow.SetActive(true);
			arrow.transform.position=other.transform.position;
			arrow.transform.parent =cc.player_detected.transform;
			arrow.transform.localPosition = Vector3.zero;
			arrow.transform.localEulerAngles = Vector3.zero;
			arrow.GetComponent<arrow>().enabled = true;
			// Unlike the delivery mission, the arrow's deliver flag is not set here.
			arrow.GetComponent<arrow>().target= fightpoints[point].gameObject;
		}else if
			(Control.GameController.by_auto_btn.activeSelf && other.name == "Car_player")
		{
			miss.text =  "To get  the job exit the car";
			miss.enabled = true;
			StartCoroutine(Mission());
			
		}
	}
}
