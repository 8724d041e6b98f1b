using UnityEngine;

public class RunForPeoples : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Called every frame, so the state is forced back to "MoveMove" whenever it changes.
		GetComponent<Animator> ().Play ("MoveMove");	
	}
}
