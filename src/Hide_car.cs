/*
 * Each frame, it activates the cars found at Start that are within 100 units and deactivates the
 * farther ones. FindGameObjectsWithTag returns only active objects, so cars that were inactive at
 * Start are never managed.
 */
using UnityEngine;

public class Hide_car : MonoBehaviour {

	public GameObject[] car;


	void Start () {

		car = GameObject.FindGameObjectsWithTag ("car");
	
	}
	

	void Update () {
		for (int i = 0; i < car.Length; i++) {
			if (car[i] != null) {
				Vector3 vec = car[i].transform.position - transform.position;
				float length = vec.magnitude;
				
				if (length < 100) {			
					if(!car[i].activeSelf) {
						car[i].SetActive(true);
					}
				} else {
					if (car[i].activeSelf) {
						car[i].SetActive(false);
					}
				}
			}
		}
	
	}
}
