/*
 * Each frame, shows the b1 and b2 objects while g1 or g2 is active and hides them otherwise, or
 * does the reverse when invert is set.
 */
using UnityEngine;

public class ShowHideBtn : MonoBehaviour {


	public GameObject g1,g2,b1,b2;
	public bool invert = false;

	void Update () {
		
		if (!invert) {
			// SetActive is only called when the current state differs.
			if (g1.activeSelf || g2.activeSelf) {
				if (!b1.activeSelf) {
					b1.SetActive (true);
				}

				if (!b2.activeSelf) {
					b2.SetActive (true);
				}

			} else {
				if (b1.activeSelf) {
					b1.SetActive (false);
				}

				if (b2.activeSelf) {
					b2.SetActive (false);
				}
			}
		} else {
			if (g1.activeSelf || g2.activeSelf) {
				if (b1.activeSelf) {
					b1.SetActive (false);
				}

				if (b2.activeSelf) {
					b2.SetActive (false);
				}

			} else {
				if (!b1.activeSelf) {
					b1.SetActive (true);
				}

				if (!b2.activeSelf) {
					b2.SetActive (true);
				}
			}
		}


	}
}
