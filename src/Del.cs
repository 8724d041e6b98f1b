/*
 * Destroys its object on the 101st physics step, about two seconds at Unity's default 0.02 s fixed
 * step.
 */
using UnityEngine;

public class Del : MonoBehaviour {

	int t;
	void Start () {
		t=0;
	}
	

	void FixedUpdate () {
		t++;
		if (t > 100) {
			Destroy(gameObject);
		}
	}
}
