/*
 * Points this object at target every frame and, while deliver is set, runs a two-stage delivery
 * gated on the by_auto_btn object being active. Coming within 10 units of target first reveals a
 * randomly chosen end point and retargets to it. Reaching that end point pays 1000, resets the
 * mission state, destroys all bots and disables the arrow.
 */
using UnityEngine;

public class arrow : MonoBehaviour {
	public GameObject target;
	public GameObject[] deliverend;

	private Control cc;
	public GameObject arrowO;
	public bool deliver;
	int drop;
	

	PlayerController pc;

	// Use this for initialization
	void Start () {
		cc = FindObjectOfType<Control>();
		pc = FindObjectOfType<PlayerController> ();
		// Chosen once in Start, so the whole delivery uses the same end point.
		drop = Random.Range(0,deliverend.Length);
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(target.transform.position);
		
		if(cc.by_auto_btn.activeSelf)
		{
			arrowO.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
		}
		else
		{
			arrowO.transform.localScale = new Vector3(0.15f,0.15f,0.15f);
		}

		if(deliver)
		{
		if(!arrowO.activeSelf)
			{
				arrowO.SetActive(true);
			}
			// 100 is a squared distance, i.e. 10 units.
			if((transform.position - target.transform.position).sqrMagnitude < 100)
			{
				// The end point's active state marks the stage: inactive means the pickup stage,
				// active means the final drop.
				if(!deliverend[drop].activeSelf){
					if(cc.by_auto_btn.activeSelf)
					{
						deliverend[drop].SetActive(true);
						target = deliverend[drop];
						pc.missionFlag_steal = true;
						pc.UpdMissionGUI();
					}
				} else {
				
					if(cc.by_auto_btn.activeSelf)
					{
						deliverend[drop].SetActive(false);
						cc.mission = false;
						cc.status = 0;
						cc.aggression = 0;
						
						
						pc.money += 1000;
						
						pc.missionFlag_deliver = false;
						pc.missionFlag_steal = false;
						
						pc.UpdateScore();
						pc.UpdMissionGUI();
						FindObjectOfType<missioncontroller>().ShowAll();
						BotController[] bots = FindObjectsOfType<BotController>();
						foreach(BotController bot in bots){Destroy(bot.gameObject);}
						
						enabled = false;
						gameObject.SetActive(false);
						this.enabled = false;
						arrowO.SetActive(false);
						deliver = true;
	

									GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().Show();
					}
				}
					
			}
		}
	}
}
