using UnityEngine;
using System.Collections;

public class RandomSound : MonoBehaviour {

	public AudioSource snd;
	public AudioClip[] sounds;

	// Use this for initialization
	void Start () {
		StartCoroutine("Play");
	}

	/// <summary>
	/// Picks one clip at random, waits one second, then plays it. Random.Range with ints excludes
	/// the upper bound, so the pick stays within the array.
	/// </summary>
	IEnumerator Play(){
		snd.clip = sounds [Random.Range (0, sounds.Length)];
		yield return new WaitForSeconds (1f);
		snd.Play ();
	}
}
