/*
 * Steers a scripted car toward a target point on each physics step. A helper object aimed at the
 * target gives the wanted heading, and the car's rotation is slerped toward it before the car
 * moves forward by speedMove. When it enters a point_car trigger, it picks the next target at
 * random and copies it into target2. A cop that is within 30 units of res_Car while cc.status is
 * above zero targets res_Car instead, plays the siren and counts itself once in cc.botnum; when
 * status returns to zero it goes back to target2. OnDestroy undoes that count.
 */
using UnityEngine;

public class Ai_Car : MonoBehaviour {

    public Res_Car res_Car;
    public int i;

    public float speedRotation;
    public float speedMove = 0.1f;

    private float lifeDistance = 40f;
    public GameObject car;
    public Vector3 target;
    public Vector3 target2;

    public int health;

    public bool cop;

    public AudioSource migalka_sound;
    public GameObject migalka_red;
    public GameObject migalka_blue;
    private int migalka_t;

    public Control cc;

    bool oneshot;

    public float tt;

    // Use this for initialization
    void Start() {
        cc = FindObjectOfType<Control>();
        health = 150;
        speedRotation = 0.1f;
        // Both bounds are 0.2, so speedMove is always 0.2.
        speedMove = Random.Range(0.2f, 0.2f);
        // This overrides the field initializer, so cars despawn 90 units from res_Car, not 40.
        lifeDistance = 90f;
        transform.LookAt(target);
    }

    void FixedUpdate() {

        if (!cop) {
            // A slerp factor of 0.1 per step closes a tenth of the remaining angle each time.
            car.transform.LookAt(target);

            transform.rotation = Quaternion.Slerp(transform.rotation, car.transform.rotation, speedRotation);
            transform.position = transform.position + transform.forward * speedMove;
        } else {

            Vector3 direction = res_Car.transform.position - transform.position;
            var distance = direction.magnitude;

            // Within 9 units of res_Car a cop neither turns nor moves.
            if (distance > 9) {
                car.transform.LookAt(target);

                transform.rotation = Quaternion.Slerp(transform.rotation, car.transform.rotation, speedRotation);
                transform.position = transform.position + transform.forward * speedMove;
            }

        }

        migalka_t++;
    }


    void Update() {
        Vector3 direction = res_Car.transform.position - transform.position;
        var distance = direction.magnitude;
        if (cop) {
            if (cc.status > 0) {
                if (distance < 30 && cc.status > 0) {
                    // The target keeps this car's own height, so the helper's LookAt stays level.
                    target = new Vector3(res_Car.transform.position.x, transform.position.y, res_Car.transform.position.z);
                    // oneshot makes sure the cop adds to botnum only once per chase, and OnDestroy
                    // subtracts only when it is set.
                    if (!oneshot) {
                        oneshot = true;
                        cc.botnum++;
                    }

                    if (!migalka_sound.isPlaying) {
                        migalka_sound.Play();
                    }



                    if (migalka_t == 5) {
                    } else if (migalka_t >= 10) {
                        // migalka_t counts physics steps and wraps to 0 at 10.
                        migalka_t = 0;
                    }

                    if (distance < 8) {
                        speedRotation = 0.05f;
                        speedMove = 0.05f;
                    } else {

                        speedRotation = 0.1f;
                        speedMove = 0.2f;
                    }
                }
            } else {
                // target2 holds the last waypoint target from OnTriggerEnter, so the cop resumes
                // its route.
                target = target2;
                if (migalka_sound.isPlaying) {
                    migalka_sound.Stop();
                }
                speedRotation = 0.1f;
                speedMove = 0.2f;
            }
        }

        if (distance > lifeDistance) {
            Destroy(gameObject);
        }

        // The check is strictly below zero: from 150, two car hits leave 30 and a third leaves
        // -30, which destroys the car.
        if (health < 0) {
            GameObject explosion = (GameObject)Instantiate(Resources.Load("Explosion", typeof(GameObject)));
            explosion.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            cc.aggression++;
            Object.FindObjectOfType<PlayerController>().mission_Kills++;
            Destroy(gameObject);
        }

        // tt advances 7 per second and wraps past 200. The cosine and sine give each light an
        // intensity between 0 and 4, a quarter cycle apart.
        tt = tt + 7 * Time.deltaTime;

        if (tt > 200)
            tt = 0;
        if (migalka_red != null) {
            migalka_red.GetComponent<Light>().intensity = 2f + 2f * Mathf.Cos(tt);
        }
        if (migalka_blue != null) {
            migalka_blue.GetComponent<Light>().intensity = 2f + 2f * Mathf.Sin(tt);
        }
    }

    void OnDestroy() {
        if (cop && oneshot) {
            cc.botnum--;
        }

        // As Car does: the aim is switched off while the player drives.
        if (aim.AIM)
            aim.AIM.RemoveObj(gameObject);
    }

    void OnTriggerEnter(Collider other) {
        if (other.name == "point_car") {
            Point_car pc = other.GetComponent<Point_car>();
            // Each point_car must have at least one entry in next.
            int next = Random.Range(0, pc.next.Length);
            target = new Vector3(pc.next[next].transform.position.x, pc.next[next].transform.position.y, pc.next[next].transform.position.z);
            target2 = target;

        }
        if (other.name == "collider") {
            health = health - 3;
        }

        if (other.tag == "car") {
            health = health - 60;
        }

        // The player is hit for 300 only while cc.by_auto_btn is inactive.
        if (other.name == "FPSController" && !cc.by_auto_btn.activeSelf) {
            other.GetComponent<Player>().health = other.GetComponent<Player>().health - 300;
        }

    }
}
