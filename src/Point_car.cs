/*
 * Links a car waypoint to its next points and draws a green editor line to each, raised five
 * units.
 */
using UnityEngine;

public class Point_car : MonoBehaviour
{
	public GameObject[] next;

	public void OnDrawGizmos()
	{

		for (int i = 0; i < next.Length; i++)
		{
			if (next[i] != null)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawLine(transform.position + new Vector3(0, 5, 0), next[i].transform.position + new Vector3(0, 5, 0));
			}
		}
	}
}
