using UnityEngine;

public class Car_detected : MonoBehaviour {

    public GameObject ugon;
    int i;

    public Control control;



    // Use this for initialization
    void Start() {
        i = 0;
    }

    /// <summary>
    /// Leaving the trigger hides the entry button ugon.
    /// </summary>
    void OnTriggerExit(Collider other) {
        if (other.name == "Car_player") {
            ugon.SetActive(false);
        }
    }

    /// <summary>
    /// Entering while by_auto_btn is hidden hands the car's controller, views and body parts to
    /// Control. Cameras.View must have at least five entries.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (!control.by_auto_btn.activeSelf) {
            if (other.name == "Car_player") {

                if (!ugon.activeSelf) {
                    ugon.SetActive(true);
                }

                Cameras c = other.GetComponent<Cameras>();
                control.car_transform = other.transform;
                control.carcontroll = control.car_transform.GetComponent<RCCCarControllerV2>();
                control.carcontroll.useAccelerometerForSteer = Control.girocontrol;
                control.carcontroll.steeringWheelControl = Control.rulecontrol;
                control.View[0] = c.View[0];
                control.View[1] = c.View[1];
                control.View[2] = c.View[2];
                control.View[3] = c.View[3];
                control.View[4] = c.View[4];
                control.name_car = c.name_car;
                control.car_body = c.car_body;
                control.car_salon = c.car_salon;
                control.typecar = c.typecar;
                i++;
            }

            // i counts entries since Start, so name_car is cleared only until some Car_player has
            // entered.
            if (i == 0) {
                control.name_car = "";
            }
        }
    }


}
