using UnityEngine;

public class Optimizer : MonoBehaviour {
	public float dist;
	public int steps;
	private GameObject[] objects;
	private int index;
	private float sqrDistance;
	private float dx,dz;

	/// <summary>
	/// Only objects tagged "Optimizer" at Awake are managed; later ones are ignored.
	/// </summary>
	void Awake () {
		objects = GameObject.FindGameObjectsWithTag("Optimizer");
	}

	void Update () {
		// Each frame checks only steps objects, cycling round-robin so the cost is spread out.
		for (int i = 0; i < steps; i++) {
			index++; if (index >= objects.Length) index = 0;
			dx = transform.position.x - objects[index].gameObject.transform.position.x;
			dz = transform.position.z - objects[index].gameObject.transform.position.z;
			// sqrDistance is squared XZ distance, so dist must be squared too; e.g. dist 10000 shows
			// objects within 100 units.
			sqrDistance = dx*dx + dz*dz;
			if (sqrDistance < dist) {
				if (!objects[index].activeSelf)
					objects[index].SetActive(true);
			} else {
				if (objects[index].activeSelf)
					objects[index].SetActive(false);
			}
		}
	}
}
