/*
 * Makes this object a destructible barrel. Start copies the starting health from the Player
 * component on the same object, and FixedUpdate re-reads that health on every physics step. Below
 * two thirds of the start value it activates fxfire, and at zero or below it runs Explode. Explode
 * spawns the effect and sound objects, damages every "Player" and "bot" tagged object within
 * radius by distance, and then removes the barrel.
 */
using UnityEngine;

public class Wbarrel : MonoBehaviour {

	public GameObject postEffect;
	public float delay;
	public float radius;
	public float energy;

	public PlayerController player;
	public GameController gm;
	public GameObject fxfire;
	public bool isBullet;

	public GameObject explSnd;
	public bool byPlayer;
	public float health;
	public float starthealth;

	// Use this for initialization
	void Start () {
		player = FindObjectOfType<PlayerController> ();
		gm = FindObjectOfType<GameController> ();
		health = GetComponent<Player> ().health;
		starthealth = health;
	
	}

	void Explode ()
	{
		// Instantiate
		Instantiate (postEffect, transform.position, Quaternion.Euler (Vector3.zero));
		Instantiate (explSnd, transform.position, Quaternion.Euler (Vector3.zero));
		// Here we just find all the players and bots and calculate distance
		GameObject[] players = GameObject.FindGameObjectsWithTag ("Player");
		
		foreach (GameObject target in players) {
			
			float distance = Vector3.Distance (transform.position, target.transform.position);
			
			if (distance < radius) {
				
				
				// Damage falls off linearly with distance and is truncated to int. For example,
				// radius 10, energy 5 and distance 4 give (10 - 4) * 5 = 30.
				int damage = (int)((radius - distance) * energy);
				target.GetComponent<Player> ().health -= damage;
				
			}
		}

		GameObject[] bots = GameObject.FindGameObjectsWithTag ("bot");

		foreach (GameObject target in bots) {
			
			float distance = Vector3.Distance (transform.position, target.transform.position);
			
			if (distance < radius) {

				int damage = (int)((radius - distance) * energy);
				target.GetComponent<Player> ().health -= damage;
			}

		}

		enabled = false;
		Destroy (gameObject);
	}

	void FixedUpdate () {
		health = GetComponent<Player> ().health;

		// With starthealth 90 the threshold is 60, so fxfire turns on once health is under 60;
		// nothing here turns it off again.
		if (health < starthealth / 1.5f) {
			fxfire.SetActive(true);
		}
		// Explode disables this script and destroys the object, so it runs at most once.
		if (health <= 0f) {
			Explode();
		}
	}
}
