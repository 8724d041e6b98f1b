/*
 * Places a camera on target every frame. With Switch set, it smooth-damps pitch and yaw toward the
 * target's and sits behind it, raised by haight. A raycast against lineOfSightMask shortens the
 * pull-back distance so the camera stops at geometry. Without Switch, the camera sits at the
 * target's position and FixedUpdate lerps its rotation toward the target's.
 */
using UnityEngine;

public class Cam : MonoBehaviour {

    public Transform target;
    public float smooth = 0.3f;
    public float distance = 5f;
    public float haight = 5f;
    private float yVelocity;
    private float xVelocity;
    public bool Switch;

    public LayerMask lineOfSightMask = 0;

    void Start() {
        smooth = 0.25f;
        distance = 3.83f;
        haight = 0.7f;
    }
    void FixedUpdate() {
        if (!Switch) {
            transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, 0.1f);
        }
    }

    void Update() {

        // When timeScale is zero the camera stays frozen in place.
        if (Time.timeScale != 0) {
            if (Switch) {

                float wantedAngleY = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y, ref yVelocity, smooth);
                float wantedAngleX = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x, ref xVelocity, smooth);

                transform.eulerAngles = new Vector3(wantedAngleX, wantedAngleY, 0);

                Vector3 dir = transform.rotation * -Vector3.forward;
                float targetDistance = AdjustLineOfSight(target.position + new Vector3(0, haight, 0), dir);

                transform.position = target.position + new Vector3(0, haight, 0) + dir * targetDistance;
            } else {
                transform.position = target.position;
            }
        }
    }
    /// <summary>
    /// For example, with distance 3.83 and a hit 2 units back, the camera is placed 2 units from
    /// the raised target.
    /// </summary>
    private float AdjustLineOfSight(Vector3 target, Vector3 direction) {
        RaycastHit hit;
        if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value)) {
            return hit.distance;
        } else
            return distance;
    }

}
