/*
 * A waypoint that holds links to its neighbours; in the editor it draws a blue line to each linked
 * one, raised 0.2 units.
 */
using UnityEngine;

public class UAZWP : MonoBehaviour {

	public UAZWP[] near;

	void OnDrawGizmos(){

		foreach (UAZWP wp in near) {
			if (wp != null) {
				Gizmos.color = Color.blue;
				Gizmos.DrawLine (new Vector3 (transform.position.x, transform.position.y + 0.2f, transform.position.z), new Vector3 (wp.transform.position.x, wp.transform.position.y + 0.2f, wp.transform.position.z));
			}
		}
	}
}
