using UnityEngine;

/// <summary>
/// Helper marker that is visible in the editor and hidden at runtime.
/// </summary>
public class Point : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Renderer>().enabled = false;

	}

}
