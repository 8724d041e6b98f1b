/*
 * Holds a car's five camera views and body parts, which Car_detected copies into Control, plus a
 * random name_car: an integer from 0 to 10000 as text.
 */
using UnityEngine;

public class Cameras : MonoBehaviour {

    public GameObject[] View;
    public string name_car;
    public GameObject car_body;
    public GameObject car_salon;
    public int typecar;
    // Use this for initialization
    void Start() {
        name_car = "" + (int)(Mathf.Round(Random.Range(0f, 100f) * 100f));
    }
}
