/*
 * Follows the player and tracks the "bot" and "tagcar" objects inside its trigger in enemy, and
 * from that list picks the current weapon's target. Trigger enter and stay add objects that are
 * not yet listed, while exit and RemoveObj delete them. Each change sets a flag so the next Update
 * reruns close2center, and an empty list clears the target. AIM holds the most recently awakened
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class aim : MonoBehaviour {
   
	
	public List<GameObject> enemy;
	public List<GameObject> enemycop;
	public List<GameObject> enemywalker;
	public static aim AIM;
	public Move_player player;
	
	bool haveone = false;
	
	
	/// <summary>
	/// Set whenever the list changes and cleared only after a successful pick, so a failed pick is
	/// retried every frame.
	/// </summary>
	bool change = false;
	// Use this for initialization
	void Awake () {
		AIM = this;
	}
	// Update is called once per frame
	void Update () {
		transform.position = Control.GameController.Player.transform.position;
		
		transform.rotation = Control.GameController.Player.transform.rotation;


		if (enemy.Count > 0)
		{
			if (change)
			{
				try{

					// close2center can return null, and .transform on null throws; the catch turns
					// that into a null target.
					player.wpc.weapons[player.wpc.currentWeaponId].target = player.wpc.weapons[player.wpc.currentWeaponId].close2center(enemy, gameObject).transform;
					change = false; }

					catch{
					player.wpc.weapons[player.wpc.currentWeaponId].target = null;
				}

			}


			
		}

		else
		{
			player.wpc.weapons[player.wpc.currentWeaponId].target = null; 
		}
	}


	public void UpdateCopList()
	{	
		enemycop.Clear();
		for (int i = 0; i < enemy.Count; i++)
		{

			// Keeps only the entries that have a BotController component.
			if(enemy[i].gameObject.GetComponent<BotController>())
			{
				enemycop.Add(enemy[i]);
			}
		}



	}
	
	void OnTriggerEnter(Collider other){
		if (other.tag == "bot" || other.tag == "tagcar"){
			
			if (enemy.Count > 0)
			{
				haveone = false;
				for (int i = 0; i < enemy.Count; i++)
				{
					if (enemy[i] != null && enemy[i].gameObject.GetInstanceID() == other.gameObject.GetInstanceID())
					{
						haveone = true;
					} 
				}
			}
			
			else 
			{
				haveone = false;
			}
			if (!haveone)
			{
				enemy.Add(other.gameObject);
				change = true;
			}
		}
		
	}
	
	void OnTriggerStay(Collider other){
		// Unlike enter and exit, this tracks only "bot", so a "tagcar" removed by RemoveObj is not
		// re-added while it stays inside.
		if (other.tag == "bot"){
			
			if (enemy.Count > 0)
			{
				haveone = false;
				for (int i = 0; i < enemy.Count; i++)
				{
					if (enemy[i] != null && enemy[i].gameObject.GetInstanceID() == other.gameObject.GetInstanceID())
					{
						haveone = true;
					} 
				}
			}
			
			else 
			{
				haveone = false;
			}
			if (!haveone)
			{
				enemy.Add(other.gameObject);
				change = true;
			}
		}	
	}

		   


		   public  void RemoveObj(GameObject obj){

			   for (int i = 0; i < enemy.Count; i++) {
					
				   	   try{
				   			if (enemy [i] != null && enemy [i].gameObject.GetInstanceID () == obj.gameObject.GetInstanceID ()) {
								enemy [i] = null;
								// Decrementing i before the removal makes the loop re-check the
								// element that slides into slot i.
								enemy.RemoveAt (i--);
						} 
					    } catch{
				  			   enemy [i] = null;
						}
			   }
		

		   
		   change = true;
		   }

	
	
	void OnTriggerExit(Collider other){
		if (other.tag == "bot" || other.tag == "tagcar"){
			
				for (int i = 0; i < enemy.Count; i++)
				{
					if (enemy[i] != null && enemy[i].gameObject.GetInstanceID() == other.gameObject.GetInstanceID())
					{
						enemy[i] = null;
						enemy.RemoveAt(i--);
					} 
				}
				change = true;

		}
	}
}
