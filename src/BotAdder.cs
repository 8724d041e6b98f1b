/*
 * Spawns copies of the bot prefab at random points around this object, each with a random yaw, and
 * only when GameController.CanMakeBot allows it. With makeNewBots set, a countdown in Update
 * spawns one bot every botTimeDelay seconds. Otherwise Start spawns a single bot.
 */
using UnityEngine;

public class BotAdder : MonoBehaviour
{
	public float radius;
	public float botTimeDelay;
	public GameObject bot;
	public bool makeNewBots;
	private GameController gm;
	private float _t;


	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameController").GetComponent<GameController>();
        if (makeNewBots)
			_t = botTimeDelay;
		else
			MakeBot();
	}
	
	// Update is called once per frame
	void Update () {
        
        if (makeNewBots){
			_t -= Time.deltaTime;
			if (_t <= 0){
				_t = botTimeDelay;
				MakeBot();
			}
		}


    }
	void MakeBot(){
        if (gm.CanMakeBot())
        {
            // Each axis is drawn on its own from [-radius, radius], so spawn points fill a square,
            // not a circle.
            Vector3 rPos = new Vector3(Random.Range(-radius, radius), 0, Random.Range(-radius, radius));
            Instantiate(bot, (transform.position + rPos), Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0)));

        }
	}
}
