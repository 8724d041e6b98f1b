/*
 * Handles a pedestrian bot's blood and death. Update spawns blood 0.8 units above the body on any
 * frame where health fell below the value saved in LateUpdate, and calls DeathAction at zero
 * health. DeathAction frees the bot's slot in res_Man, lowers its count, pays 10 to 19 money,
 * drops the body from the aim list and destroys it.
 */
using UnityEngine;

public class Death_man : MonoBehaviour {
	public Ai_Man ai_Man;
	public GameObject man;
	public bool woman=false;
	public GameObject BotRagDoll;
	public SkinnedMeshRenderer meshObj;
	public Player player;
	public GameObject bloodman;
	public GameObject bloodwoman;
	public aim sanar;
	public Control cc;
	public float currenthealth=0;
	// Use this for initialization
	void Start () {
		meshObj = GetComponentInChildren<SkinnedMeshRenderer> ();
		player = GetComponent<Player>();
		cc = Control.GameController;
		ai_Man = GetComponent<Ai_Man>();
		man = gameObject;
		currenthealth = player.health;
		prefabmaster pm = FindObjectOfType<prefabmaster> ();
		bloodwoman = pm.bloodwoman;
		bloodman = pm.bloodman;
	}
	
	// Update is called once per frame
	void Update () {
		if (player.health <= 0) {
			DeathAction();
		}
		if (currenthealth > player.health) {
			GameObject blood;
			if (woman) {
				blood = Instantiate (bloodwoman);
			} else {
				blood = Instantiate (bloodman);
			}
			blood.transform.position = new Vector3 (transform.position.x, transform.position.y + 0.8f, transform.position.z);
		}
	}
	/// <summary>
	/// Saved after Update, so the next frame's comparison sees only damage taken during that frame.
	/// </summary>
	void LateUpdate(){
		currenthealth = player.health;
	}
	void DeathAction(){
		GameObject blood;
		if (woman) {
			blood = Instantiate (bloodwoman);
		} else {
			blood = Instantiate (bloodman);
		}
		blood.transform.position = new Vector3 (transform.position.x, transform.position.y + 0.8f, transform.position.z);
		ai_Man.res_Man.man[ai_Man.i]=0;
		ai_Man.res_Man.botNum--;
		FindObjectOfType<PlayerController> ().money+=Random.Range (10, 20);
		FindObjectOfType<PlayerController>().UpdateScore();
		if (FindObjectOfType<aim> ()) {
			FindObjectOfType<aim> ().RemoveObj (this.gameObject);
		}
		Destroy (man);
	}
	/// <summary>
	/// Car_player1 or a collider-tagged object kills outright; a car-tagged one kills only while
	/// its car controller is enabled, and also adds one aggression.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.name == ("Car_player1") || other.tag == "collider") {
			DeathAction();
		}	
		if(other.tag == "car"){
			if(other.GetComponent<RCCCarControllerV2>().enabled){
				cc.aggression ++;
				DeathAction();
			}
		}
	}
}
