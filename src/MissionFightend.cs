/*
 * Final stage of the fight job. When the player enters on foot, it ends the timed mission, clears
 * Control's mission state and destroys every BotController object. It then starts a kill challenge
 * with a random target. From then on Update tries to spawn a bot near the player every few seconds
 * until the kill count reaches the target, then deactivates this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class MissionFightend : MonoBehaviour {
	public Control cc;
	public PlayerController pc;
	public GameObject kills1;
	public GameObject kills2;
	float _t;
	public Text miss;
	public GameObject[] bot;
	public Transform player;
 /// <summary>
 /// Total bots this script has spawned; subtracting pc.mission_Kills gives the number assumed
 /// alive.
 /// </summary>
 float botNum;
float botMax;
	public float radius = 40;
float delay;
	int killTarget;
	bool Makebotaround;
	GameObject arrow;
	// Use this for initialization
	void Start () {
		arrow = GameObject.Find ("arrow");
		cc = FindObjectOfType<Control> ();
		pc = FindObjectOfType<PlayerController> ();

		// At most 6 of its bots (spawned less killed) live at once, and one spawn is attempted
		// every 3 seconds.
		botMax = 6;
		delay = 3;
	}

	/// <summary>
	/// With 8 spawned and 3 kills, 5 are alive, which is below botMax of 6, so it returns true. At
	/// 9 spawned it returns false until another kill.
	/// </summary>
	public bool CanMakeBot(){
		if (botNum - pc.mission_Kills >=botMax) 
		  {
			return false;
		  }
		return true;
	}
	
	// Update is called once per frame
	void Update () {

		if (Makebotaround) {
			_t +=Time.deltaTime;
			if(_t >delay){
			if (pc.mission_Kills < killTarget)
				MakeBot ();
				else
				gameObject.SetActive(false);
			// The timer resets after every attempt, even when CanMakeBot refused, so attempts stay
			// 3 seconds apart.
			_t=0;
			}
		}
	}
	
	IEnumerator Mission( ) {
		
		yield return new WaitForSeconds(3f);
		miss.enabled=false;
	}

		public void MakeBot(){
		
			if(CanMakeBot())
			{
				int angle = Random.Range (0, 360);
				// Adding radius/2 moves the circle's centre, so with radius 40 each offset axis
				// falls between -20 and 60 around the player.
				Vector3 newPos = new Vector3 (radius * Mathf.Cos (angle) +radius/2, 0, radius * Mathf.Sin (angle)+radius/2);
				Instantiate (
					bot [Random.Range (0, bot.Length)], 
					player.position + newPos, 
					Quaternion.Euler (new Vector3 (0, Random.Range(0,360), 0)));
				botNum++;
			}

		}

	void OnTriggerEnter (Collider other) {
		if(other.name == "FPSController"){

			arrow.SetActive(false);
			// MakeBot spawns relative to this transform, so spawning starts only after this
			// trigger.
			player = other.transform;
			pc.UpdateScore();	
			pc.missionFlag_Timer=false;		
			pc.Time1.enabled=pc.missionFlag_Timer;
			pc.Time2.enabled=pc.missionFlag_Timer;
			pc.UpdateMissionGUI();
			Control.GameController.mission = false;
			Control.GameController.status=0;	
			Control.GameController.aggression = 0;
			// Clears the bots left over from the fight before the kill challenge begins.
			BotController[] bots = FindObjectsOfType<BotController>();
			foreach (BotController b in bots)
			   {
				Destroy(b.gameObject);
			   }
			cc.mission = true;
			pc.mission_Kills=0;
			pc.missionFlag_Kills=true;
			// Target is 5 to 14 kills, because the int upper bound is excluded.
			killTarget = Random.Range (5,15);
			pc.missionFlag_KillsNeed = killTarget;
			miss.enabled = true;
			Makebotaround = true;
			pc.UpdateMissionGUI();
			other.GetComponent<PlayerController>().UpdMissionGUI();
			miss.text = "Kill all around and survive";
			StartCoroutine(Mission());
			// The renderer and collider are turned off instead of destroying the object, so Update
			// keeps spawning and the trigger cannot fire twice.
			GetComponent<MeshRenderer>().enabled=false;
			GetComponent<BoxCollider>().enabled=false;
			PlayerPrefs.SetInt("tutor",-1);
				
				}
	}

}
