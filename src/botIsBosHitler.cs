/*
 * Spawns one copy of bot at a random point within a square of side 2 * radius around this object,
 * with a random Y rotation. It does so once makeNewBots is set and the game controller's wave
 * number equals its maximum.
 */
using UnityEngine;

public class botIsBosHitler : MonoBehaviour {

	public float radius;
	public float botTimeDelay;
	public GameObject bot;

	public bool makeNewBots;

	private float _t;
	private GameController gm;
	// Use this for initialization
	void Start () {
		gm = GameObject.Find("GameController").GetComponent<GameController>();
	}
	
	// Update is called once per frame
	void Update () {

		if (makeNewBots && gm.waveNumber == gm.waveMAX)
		{
		MakeBot();
		// Cleared after spawning, so each setting of the flag produces a single bot.
		makeNewBots = false;
		}
	
	}

	void MakeBot()
	{
		Vector3 offset = new Vector3(Random.Range(-radius,radius),0f,Random.Range(-radius,radius));
		Instantiate(bot, transform.position + offset, Quaternion.Euler(new Vector3(0f,Random.Range(0,360),0f)));
	}
}
