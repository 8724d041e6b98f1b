// Stand-in for the outside vehicle-physics package's car controller, camera and UI pedals, plain:
// no driving physics; speed is read off how far the car moved in the physics frame.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool useAccelerometerForSteer, steeringWheelControl, engineRunning;
    public float speed;
    Vector3 lastPosition;

    void Start() { lastPosition = transform.position; }

    // km/h from the distance moved since the last physics frame.
    void FixedUpdate()
    {
        speed = (transform.position - lastPosition).magnitude / Time.fixedDeltaTime * 3.6f;
        lastPosition = transform.position;
    }

    public void KillOrStartEngine() { engineRunning = !engineRunning; }
}

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
    public float height = 5, distance = 8;

    void LateUpdate()
    {
        if (playerCar == null) return;
        transform.position = playerCar.position - playerCar.forward * distance + Vector3.up * height;
        transform.LookAt(playerCar);
    }
}

// A UI pedal or arrow: input is how far it is pressed, from the pointer handlers the UI calls.
public class RCCUIController : MonoBehaviour
{
    public float input;
    public void OnPointerDown() { input = 1; }
    public void OnPointerUp() { input = 0; }
}
