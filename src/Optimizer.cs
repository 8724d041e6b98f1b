using UnityEngine;

public class Optimizer : MonoBehaviour {
	public float dist;
	public int steps;
	private GameObject[] gos;
	private int x;
	private float d;
	private float dx,dy;

	/// <summary>
	/// Only objects tagged "Optimizer" at Awake are managed; later ones are ignored.
	/// </summary>
	void Awake () {
		gos = GameObject.FindGameObjectsWithTag("Optimizer");
	}

	void Update () {
		// Each frame checks only steps objects, cycling round-robin so the cost is spread out.
		for (int i = 0; i < steps; i++) {
			x++; if (x >= gos.Length) x = 0;
			dx = transform.position.x - gos[x].gameObject.transform.position.x;
			dy = transform.position.z - gos[x].gameObject.transform.position.z;
			// d is squared XZ distance, so dist must be squared too; e.g. dist 10000 shows objects
			// within 100 units.
			d = dx*dx + dy*dy;
			if (d < dist) {
				if (!gos[x].activeSelf)
					gos[x].SetActive(true);
			} else {
				if (gos[x].activeSelf)
					gos[x].SetActive(false);
			}
		}
	}
}
