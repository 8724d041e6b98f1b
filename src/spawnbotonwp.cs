using UnityEngine;

/// <summary>
/// Creates traffic cars on WP-tagged waypoints; countbot counts the cars it made that still exist.
/// </summary>
public class spawnbotonwp : MonoBehaviour {

    public GameObject[] cars;
    public int k;
    public int countbot;
    GameObject[] wps;
    GameObject newCar;
    float _t;

    // Use this for initialization
    void Start() {

        wps = GameObject.FindGameObjectsWithTag("WP");

        foreach (GameObject w in wps) {


            // Range excludes its upper bound, so each waypoint spawns a car with chance 1/k (k =
            // 40 gives 2.5%). k below 2 spawns none.
            if (Random.Range(0, k) == 1) {
                newCar = Instantiate(cars[Random.Range(0, cars.Length)], w.transform.position + Vector3.up, w.transform.rotation) as GameObject;

                newCar.GetComponent<Car>().current_wp = w.transform;
                newCar.GetComponent<Car>().spawnbot = this;
                countbot++;
            }
        }
    }

    // Update is called once per frame
    void Update() {

        // k is forced to 40 each frame, so the inspector value only affects the Start pass. New
        // passes run every 40 s over waypoints cached in Start.
        k = 40;
        _t = _t + Time.deltaTime;
        if (_t > 40) {
            _t = 0;
            foreach (GameObject w in wps) {


                if (Random.Range(0, k) == 1) {
                    newCar = Instantiate(cars[Random.Range(0, cars.Length)], w.transform.position + Vector3.up, w.transform.rotation) as GameObject;

                    newCar.GetComponent<Car>().current_wp = w.transform;
                    newCar.GetComponent<Car>().spawnbot = this;
                    countbot++;
                }

            }
        }
    }
}
