/*
 * Spawns cars at the objects tagged "WP": at Start each waypoint rolls for a car, and every 30
 * seconds Update rolls again, skipping waypoints within 50 units of the object named "res_car".
 * Each car appears one unit above its waypoint with that waypoint's rotation and gets the waypoint
 * as current_wp.
 */
using UnityEngine;

public class GenerateCops : MonoBehaviour
{
    public GameObject[] cars;

    public int k;

    private float _t;

    private GameObject[] wps;

    private GameObject newCar;

    private GameObject player;

    private void Start()
    {
        player = GameObject.Find("res_car");
        wps = GameObject.FindGameObjectsWithTag("WP");
        foreach (GameObject wp in wps)
        {
            // Random.Range(0, k) returns 0 to k-1, so the chance is 1 in k for k of 2 or more, and
            // a k of 1 or less never spawns.
            if (Random.Range(0, k) == 1)
            {
                newCar =
                    Instantiate(cars[Random.Range(0, cars.Length)], wp.transform.position + Vector3.up,
                        wp.transform.rotation) as GameObject;
                newCar.GetComponent<Car>().current_wp = wp.transform;
            }
        }
    }

    private void Update()
    {
        _t += Time.deltaTime;
        if (_t > 30f)
        {
            _t = 0f;
            foreach (GameObject wp in wps)
            {
                if (Random.Range(0, k) == 1)
                {
                    if ((player.transform.position - wp.transform.position).magnitude > 50)
                    {
                        newCar =
                            Instantiate(cars[Random.Range(0, cars.Length)], wp.transform.position + Vector3.up,
                                wp.transform.rotation) as GameObject;
                        newCar.GetComponent<Car>().current_wp = wp.transform;
                    }
                }
            }
        }
    }
}
