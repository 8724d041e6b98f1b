/*
 * Flags cars entering or leaving this trigger. On an object tagged "tank" it sets the car's
 * inPlayerZone and, while the by_auto_btn object is inactive, the Cartheft car_near flag. On any
 * other tag it sets inBrakeZone.
 */
using UnityEngine;

public class breakzone : MonoBehaviour {

	void OnTriggerEnter(Collider coll)
	{
		if(coll.GetComponent<Car>())
		{
			if(gameObject.tag == "tank")
			{
				coll.GetComponent<Car>().inPlayerZone = true;
				if(!Control.GameController.by_auto_btn.activeSelf)
				{
					if(FindObjectOfType<Cartheft>())
					{
							FindObjectOfType<Cartheft>().car_near = true;
					}
				}
			} else
			{
				coll.GetComponent<Car>().inBrakeZone = true; 
			}
		}
	}
	
	void OnTriggerExit(Collider coll)
	{
		if(coll.GetComponent<Car>())
		{
			if(gameObject.tag == "tank")
			{
				// Exit mirrors enter, so each flag stays true only while the car is inside.
				coll.GetComponent<Car>().inPlayerZone = false;
				if(!Control.GameController.by_auto_btn.activeSelf)
				{
					if(FindObjectOfType<Cartheft>())
					{
						FindObjectOfType<Cartheft>().car_near = false;
					}
				}
			} else
			{
				coll.GetComponent<Car>().inBrakeZone = false; 
			}
		}
	}
}
