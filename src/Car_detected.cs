/*
 * Acts as a trigger that reacts to an object named Car_player while control.by_auto_btn is
 * inactive. It shows ugon and copies that car's transform, its RCCCarControllerV2, five camera
 * views and its body parts from its Cameras into control. It applies the static girocontrol and
 * rulecontrol options to that controller. Leaving the trigger hides ugon, whatever the state of
 * by_auto_btn.
 */
using UnityEngine;

public class Car_detected : MonoBehaviour {

    public GameObject ugon;
    int entries;

    public Control control;



    // Use this for initialization
    void Start() {
        entries = 0;
    }

    void OnTriggerExit(Collider other) {
        if (other.name == "Car_player") {
            ugon.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other) {
        if (!control.by_auto_btn.activeSelf) {
            if (other.name == "Car_player") {

                if (!ugon.activeSelf) {
                    ugon.SetActive(true);
                }

                Cameras cameras = other.GetComponent<Cameras>();
                control.car_transform = other.transform;
                control.carcontroll = control.car_transform.GetComponent<RCCCarControllerV2>();
                control.carcontroll.useAccelerometerForSteer = Control.girocontrol;
                control.carcontroll.steeringWheelControl = Control.rulecontrol;
                // Both View arrays need at least five entries.
                control.View[0] = cameras.View[0];
                control.View[1] = cameras.View[1];
                control.View[2] = cameras.View[2];
                control.View[3] = cameras.View[3];
                control.View[4] = cameras.View[4];
                control.name_car = cameras.name_car;
                control.car_body = cameras.car_body;
                control.car_salon = cameras.car_salon;
                control.typecar = cameras.typecar;
                entries++;
            }

            // entries counts Car_player entries since Start, so name_car is cleared only until one has
            // entered.
            if (entries == 0) {
                control.name_car = "";
            }
        }
    }


}
