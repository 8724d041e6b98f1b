/*
 * Marks a hidden path node. Unless manual is set, it fills possibleNodes by raycasting along its
 * local axes for objects tagged "Node": forward into slot 0, back into 1, right into 2 and left
 * into 3, plus up into 4 and down into 5 when VertNode is set. A cast that misses, or first hits
 * an untagged object, leaves that slot at its inspector value. Traffic nodes copy the linked
 * TrafficLight's redLight flag into their own on a timer.
 */
using UnityEngine;

// waypoint class for AI movement and path finding
public class Waypoint : MonoBehaviour {
	
	public GameObject[] possibleNodes;
	public bool manual, actionNode = false, VertNode = false;
	public float searchRange = 10f;
	public bool noCollisions = true;
	
	// traffic light node
	public bool trafficNode = false;
	public GameObject trafficLight;
	public bool redLight = false;
	
	/// <summary>
	/// The two checks together leave redLight equal to the light's current state; trafficLight must
	/// hold a TrafficLight, or every poll throws.
	/// </summary>
	void TrafficLightCheck(){
		
		// if traffic light is red
		if(trafficLight.GetComponent<TrafficLight>().redLight){
			redLight = true;
		}
		
		// if traffic light is not red
		if(!trafficLight.GetComponent<TrafficLight>().redLight){
			redLight = false;
		}
	}
		
	/// <summary>
	/// Needs a Renderer on this object, and a Rigidbody if noCollisions is false.
	/// </summary>
	void Awake(){
		// make waypoint invisible
		gameObject.GetComponent<Renderer>().enabled = false;
		
		// setup traffic light node
		if(trafficNode){
			// The first poll comes after one second and then every five, so redLight can trail the
			// light by up to five seconds.
			InvokeRepeating("TrafficLightCheck", 1, 5);
		}
		
		
		if(!manual){
			// these are vectors in 3D directions
			Vector3 forwardDirection = transform.TransformDirection(Vector3.forward);
			Vector3 rightDirection = transform.TransformDirection(Vector3.right);
			Vector3 upDirection = transform.TransformDirection(Vector3.up);
			RaycastHit hit = new RaycastHit();
			
			// forward casting
			if(Physics.Raycast(transform.position, forwardDirection, out hit, searchRange) && hit.transform.gameObject.tag == "Node"){
					Debug.DrawLine(transform.position, hit.point, Color.red);
					// The length check means a shorter array drops the later directions instead of
					// throwing.
					if(possibleNodes.Length > 0){
						possibleNodes[0] = hit.transform.gameObject;
					}
			}
			
			// back casting
			if(Physics.Raycast(transform.position, -forwardDirection, out hit, searchRange) && hit.transform.gameObject.tag == "Node"){
					Debug.DrawLine(transform.position, hit.point, Color.red);
					if(possibleNodes.Length > 1){
						possibleNodes[1] = hit.transform.gameObject;
					}
			}
			
			// right casting
			if(Physics.Raycast(transform.position, rightDirection, out hit, searchRange) && hit.transform.gameObject.tag == "Node"){
					Debug.DrawLine(transform.position, hit.point, Color.red);
					if(possibleNodes.Length > 2){
						possibleNodes[2] = hit.transform.gameObject;
					}
			}
			
			// left casting
			if(Physics.Raycast(transform.position, -rightDirection, out hit, searchRange) && hit.transform.gameObject.tag == "Node"){
					Debug.DrawLine(transform.position, hit.point, Color.red);
					if(possibleNodes.Length > 3){
						possibleNodes[3] = hit.transform.gameObject;
					}
			}	
			
			// vertical casting
			if(VertNode){
				
				// up casting
				if(Physics.Raycast(transform.position, upDirection, out hit, searchRange) && hit.transform.gameObject.tag == "Node"){
					Debug.DrawLine(transform.position, hit.point, Color.red);
					if(possibleNodes.Length > 4){
						possibleNodes[4] = hit.transform.gameObject;
					}
				}
				
				// down casting
				if(Physics.Raycast(transform.position, -upDirection, out hit, searchRange) && hit.transform.gameObject.tag == "Node"){
					Debug.DrawLine(transform.position, hit.point, Color.red);
					if(possibleNodes.Length > 5){
						possibleNodes[5] = hit.transform.gameObject;
					}
				}
			}
		}

		// Detection is turned off only when noCollisions is false.
		if(!noCollisions){
			GetComponent<Rigidbody>().detectCollisions = false;	
		}
	}
	
	
}
