/*
 * On every frame, activates each district within 100 units of this object and deactivates the
 * rest. SetActive is called only when a district's state would change.
 */
using UnityEngine;

public class City_district : MonoBehaviour {
    public GameObject[] district;

    // Update is called once per frame
    void Update() {

        for (int i = 0; i < district.Length; i++) {
            Vector3 direction = district[i].transform.position - transform.position;
            var distance = direction.magnitude;


            // The distance is measured to each district's pivot, so a district exactly 100 away is
            // turned off.
            if (distance < 100) {
                if (!district[i].activeSelf) {
                    district[i].SetActive(true);
                }
            } else {
                if (district[i].activeSelf) {
                    district[i].SetActive(false);
                }
            }
        }
    }
}
