/*
 * Builds a random route through the scene's UAZWP waypoints, which are linked through their near
 * arrays. It starts at a random point and turns that point toward the first waypoint. It then
 * walks from neighbour to neighbour, never stepping straight back to the point it just left, and
 * sums the segment lengths into distance.
 */
using UnityEngine;

public class UAZTrack : MonoBehaviour {
	public UAZWP[] track;
	public float[] trackLenght;

	public float distance;

	public GameObject startPosition;

	public int ident;
	/// <summary>
	/// Builds a random chain of length linked waypoints starting next to a random point; length
	/// must be at least 2.
	/// </summary>
	public void Generate(int length){
		UAZWP[] points = FindObjectsOfType<UAZWP> ();

		track = new UAZWP[length];

		// Entry i holds the distance from track[i] to track[i+1], so there are length-1 of them.
		trackLenght = new float[length - 1];

		int r = Random.Range (0, points.Length);
		UAZWP p1 = points [r];


		print (p1.name);

		track [0] = p1.near [Random.Range (0, p1.near.Length)];
		print (track[0].name);
		startPosition = p1.gameObject;
		startPosition.transform.rotation = Quaternion.LookRotation (track [0].transform.position - p1.transform.position, Vector3.up);
		int ran;
		// This loop ends only if track[0] has at least one neighbour other than p1.
		do {
			ran = Random.Range (0, track[0].near.Length);
		} while (track[0].near[ran] == p1);


		track [1] = track [0].near [ran];
		trackLenght [0] = Vector3.Distance (track [0].transform.position, track [1].transform.position);

		print (track[1].name );
		for (int i = 2; i < length; i++) {
			do {
				ran = Random.Range (0, track [i - 1].near.Length);			
			} while (track [i - 1].near [ran] == track [i - 2]);
			track [i] = track [i - 1].near [ran];
			trackLenght [i - 1] = Vector3.Distance (track [i - 1].transform.position, track [i].transform.position);

			print(track[i].name);
		}
		distance = 0;
		for (int i = 0; i < trackLenght.Length; i++) {
			distance += trackLenght [i];
		}
		print (distance);
	}
}
