/*
 * Drives a traffic or police car along WP waypoints with a NavMeshAgent. Each frame next_wp sets
 * the speed from the zone flags and, within 5 units of current_wp, moves on to a random entry of
 * that waypoint's next_wps. A cop that is within 90 units of res_Car while control.status is above
 * zero chases the player instead: it flashes its lights, counts itself once in cc.botnum through
 * oneshot, and close in stops and spawns prefab once. Whenever the car is destroyed, OnDestroy
 * lowers res_Car.botNum and spawnbot.countbot, and also cc.botnum for a cop that is still counted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Car : MonoBehaviour {
    private Control control;

    public float meleeRange = 3f;
    [HideInInspector]
    public Transform current_wp;
    public bool inBrakeZone;
    public bool inPlayerZone;
    private Transform tr;

    public UnityEngine.NavMeshAgent agent;

    public Res_Car res_Car;
    public int i;
    public float rotationSpeed = 10f;
    public float speedMove = 0.1f;
    private float lifeDistance = 40f;
    public float speedRotation;
    public GameObject car;
    public Vector3 target, target2;

    public int health;
    /// <summary>
    /// This is the distance to res_Car, refreshed at the start of each running Update.
    /// </summary>
    private float distance;

    private Vector3 direction;

    public spawnbotonwp spawnbot;
    public bool cop;
    public AudioSource migalka_sound;
    public GameObject migalka_red;
    public GameObject migalka_blue;
    /// <summary>
    /// The Player component on this car itself serves as the car's health.
    /// </summary>
    public Player player;
    private int migalka_t;
    private bool oneshot;
    public Control cc;

    public GameObject prefab;
    /// <summary>
    /// Set once prefab has spawned, so each cop spawns it at most once.
    /// </summary>
    public bool spawncop;
    public float tt;
    public GameObject carspawnprefab;



    // Use this for initialization
    void Start() {
        cc = Control.GameController;
        control = cc;
        player = gameObject.GetComponent<Player>();

        agent = GetComponent<UnityEngine.NavMeshAgent>();
        agent.enabled = false;
        agent.enabled = true;

        agent.updateRotation = true;
        tr = transform;

        // An areaMask of zero allows no NavMesh area, so such a car is removed.
        if (agent.areaMask == 0) {
            Destroy(gameObject);
        }

    }




    private void OnTriggerEnter(Collider other) {
        if (other.name == "collider") {
            health = health - 3;
        }

        if (other.tag == "car") {
            health = health - 60;
            // A cop raises aggression whenever a car enters its trigger.
            if (cop) {
                cc.aggression++;
            }
        }

        if (other.name == "FPSController" && !cc.by_auto_btn.activeSelf) {
            other.GetComponent<Player>().health = other.GetComponent<Player>().health - 10;
        }

    }

    void CloserWP() {

        // A linear scan keeps the nearest waypoint. Waypoints 9990 or more units away are never
        // chosen.
        GameObject[] waypoints = GameObject.FindGameObjectsWithTag("WP");
        var dist = 9990.0f;

        for (int i = 0; i < waypoints.Length; i++) {

            if (Vector3.Distance(waypoints[i].transform.position, gameObject.transform.position) < dist) {
                dist = Vector3.Distance(waypoints[i].transform.position, gameObject.transform.position);
                current_wp = waypoints[i].transform;
            }
        }

        agent.SetDestination(current_wp.position);
    }

    bool IsInMeleeRangeOf(Transform target) {
        // Get distance to target and consider
        // target in melee range if we are less 
        // than meleeRange from center of the target
        var distToTarget = Vector3.Distance(transform.position, target.position);
        return distToTarget < meleeRange;
    }
    void MoveTowards(Transform target) {
        agent.SetDestination(target.position);
    }
    void RotateTowards(Transform target) {
        // Get normalized direction toward target
        var direction = (target.position - transform.position).normalized;

        // Convert this direction to rotation
        var targetRotation = Quaternion.LookRotation(direction);

        // Turn toward target
        transform.rotation = Quaternion.Slerp(
            transform.rotation,
            targetRotation,
            Time.deltaTime * rotationSpeed);
    }


    /// <summary>
    /// migalka_t counts physics steps for the flasher timing in Update.
    /// </summary>
    void FixedUpdate() {
        migalka_t++;
    }

    void next_wp() {

        // inPlayerZone takes priority over inBrakeZone, giving speeds of 0, 4 or 8.
        if (inPlayerZone) {
            agent.speed = 0;
        } else if (inBrakeZone) {
            agent.speed = 4;
        } else {
            agent.speed = 8;
        }

        if (agent.isOnNavMesh) {

            // A remaining distance under 5 counts as arrival. A WP with an empty next_wps leaves
            // the car at its last destination.
            if (agent.remainingDistance < 5.0f) {

                if (current_wp.GetComponent<WP>().next_wps.Count > 0) {
                    var i = Random.Range(0, current_wp.GetComponent<WP>().next_wps.Count);

                    // A null entry is logged by parent name and local position to locate it in the
                    // scene, and another pick is made next frame.
                    if (current_wp.GetComponent<WP>().next_wps[i] == null) {
                        print(current_wp.transform.parent.name);
                        print(current_wp.transform.localPosition);
                        return;
                    }

                    current_wp = current_wp.GetComponent<WP>().next_wps[i].transform;
                    agent.SetDestination(current_wp.position);
                }
            }
        }

    }

    /// <summary>
    /// Instantiates cc.Explosion at the car, raises aggression and the player's mission_Kills by
    /// one each, and destroys the car.
    /// </summary>
    void DeathAction() {
        GameObject explosion = Instantiate(cc.Explosion);
        explosion.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        cc.aggression++;
        Object.FindObjectOfType<PlayerController>().mission_Kills++;
        Destroy(gameObject);
    }

    private void OnDestroy() {

        if (cop && oneshot) {
            cc.botnum--;
        }

        res_Car.botNum--;
        // spawnbot must be set, as spawnbotonwp does for the cars it creates, or this dereference
        // fails.
        spawnbot.countbot--;
        if (aim.AIM)
            aim.AIM.RemoveObj(gameObject);
    }
    void Update() {

        // Nothing here runs while timeScale is zero, so the car's logic pauses.
        if (Time.timeScale > 0) {

            direction = res_Car.transform.position - transform.position;
            distance = direction.magnitude;

            // Destroy takes effect at the end of the frame, so the rest of this Update still runs
            // once.
            if (player.health <= 0) {
                DeathAction();
            }

            if (!agent.isOnNavMesh) {
                Destroy(gameObject);
            }

            // A stopped civilian car with carspawnprefab, while by_auto_btn is inactive, registers
            // itself and that prefab with Cartheft.
            if (agent.speed == 0 && !cop && !cc.by_auto_btn.activeSelf && carspawnprefab != null) {
                FindObjectOfType<Cartheft>().carspawnprefab = carspawnprefab;
                FindObjectOfType<Cartheft>().car = gameObject;
            }



            if (cop) {
                if (control.status > 0) {

                    if (distance < 90) {
                        if (!oneshot) {
                            oneshot = true;
                            cc.botnum++;
                        }

                        // An areaMask of -1 sets every bit, so the chase may cross any NavMesh
                        // area.
                        agent.areaMask = -1;

                        agent.speed = 20;

                        // Try to engage player
                        target = new Vector3(res_Car.transform.position.x, transform.position.y, res_Car.transform.position.z);
                        if (!migalka_sound.isPlaying) {
                            migalka_sound.Play();
                        }
                        agent.SetDestination(target);
                        agent.stoppingDistance = 4;
                        agent.autoTraverseOffMeshLink = true;

                        // Red shows from count 5, then blue at 10 with a reset, so each colour lasts
                        // about five physics steps.
                        if (migalka_t >= 5 && migalka_t < 10) {
                            migalka_red.SetActive(true);
                            migalka_blue.SetActive(false);
                        } else if (migalka_t >= 10) {
                            migalka_red.SetActive(false);
                            migalka_blue.SetActive(true);
                            migalka_t = 0;
                        }

                        // Between 10 and 15 units the cop slows to speed 1. At exactly 10 or 15
                        // neither branch applies and the speed stays 20.
                        if (distance < 15 && distance > 10) {
                            agent.speed = 1;
                        }

                        if (distance < 10) {
                            // With by_auto_btn active, the cop stops only once carcontroll reports
                            // a speed below 10. Otherwise it keeps chasing.
                            if (Control.GameController.by_auto_btn.activeSelf) {
                                if (Control.GameController.carcontroll != null && Control.GameController.carcontroll.speed < 10) {
                                    agent.velocity = Vector3.zero;
                                    agent.Stop();
                                    if (!spawncop) {
                                        spawncop = true;
                                        Instantiate(prefab, gameObject.transform.position + new Vector3(Random.Range(-5, 5), 0, Random.Range(-5, 5)), Quaternion.identity);
                                        // The spawned prefab takes over, so this car drops its
                                        // botnum count and clears oneshot, and OnDestroy will not
                                        // subtract again.
                                        cc.botnum--;
                                        oneshot = false;
                                    }
                                } else {
                                    // If the car pulls away after spawning, the cop counts itself
                                    // in botnum again.
                                    if (!oneshot) {
                                        oneshot = true;
                                        cc.botnum++;
                                    }

                                    agent.Resume();
                                    agent.SetDestination(target);
                                }

                            } else {
                                agent.velocity = Vector3.zero;
                                agent.Stop();
                                if (!spawncop) {
                                    Instantiate(prefab, gameObject.transform.position + new Vector3(Random.Range(-5, 5), 0, Random.Range(-5, 5)), Quaternion.identity);
                                    cc.botnum--;
                                    oneshot = false;
                                    spawncop = true;
                                }
                            }
                        }


                    } else {
                        // Beyond 90 units the siren stops, waypoint driving resumes and a counted
                        // cop leaves botnum.
                        if (migalka_sound.isPlaying) {
                            migalka_sound.Stop();
                        }
                        next_wp();
                        if (oneshot) {
                            cc.botnum--;
                            agent.Resume();
                            oneshot = false;
                        }

                    }

                } else {
                    if (migalka_sound.isPlaying) {
                        migalka_sound.Stop();
                    }
                    next_wp();
                }
            } else {
                next_wp();
            }
        }
    }
}
