/*
 * Holds hit points for a bot, the player or a car. Start sets health by role, and Update checks it
 * each frame, passing death on to the matching controller. SetActive pauses or resumes only bots.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
	// Use this for initialization
	public bool isBot;
	public int health;
	public bool isBos;
	public bool isCar;
	
	void Start () {
		if (isBot) 
		{ 
			// Bosses get 150, plain bots 100 and the player 2000.
			if(isBos)
				health = 150;
			else
				health = 100;
		}else{ health = 2000;}

		if (isCar) 
		{ 			
				// Checked last, so a car gets 200 whatever the bot flags say.
				health = 200;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if (isBot) 
		{ 
			if(health <= 0){
				// Health is clamped to 0. Death is called only while the controller's isActive is
				// true.
				health =0;
				if(GetComponent<BotController>()!=null && 
				   GetComponent<BotController>().isActive)
				GetComponent<BotController>().Death();
			}
		}
		else {
			if(health <= 0){
				health =0;					
				// Non-bots call PlayerController directly, with no null check.
				if(GetComponent<PlayerController>().isActive)
					GetComponent<PlayerController>().Death();
			}
		}
	}
	/// <summary>
	/// Only affects bots; Resume is called whether on is true or false.
	/// </summary>
	public void SetActive(bool on){
		if(isBot){
			if (GetComponent<BotController> () != null) {
				GetComponent<BotController>().isActive=on;
				GetComponent<BotController>().Resume ();
			}
		}
		
	}
}
