/*
 * Walks a pedestrian between randomly chosen ManPoint-tagged objects using a NavMeshAgent, and
 * keeps res_Man.botNum in step with the live pedestrians. Start adds one to the count. Despawning
 * or handing the pedestrian over to BotController each take one away. Update sets walking or
 * running speed from cc.status and picks a fresh ManPoint every 1000 frames.
 */
using UnityEngine;

public class Ai_Man : MonoBehaviour {

    public Res_Man res_Man;
    public int i;
    private UnityEngine.NavMeshAgent controller;
    public Animator animator;
    private Animation anim;

    private bool move;
    private Vector3 target;
    public GameObject[] Point_Man;
    public Transform curr_point;

    public Control cc;
    public float speedMove = 0.1f;
    public Vector3 vELOCITY;
    private float targetDistance = 2f;
    private float lifeDistance = 80f;
    // Use this for initialization
    void Start() {
        cc = Control.GameController;
        target = Vector3.zero;
        move = false;
        if (animator == null) {
            animator = GetComponent<Animator>();
        }

        controller = GetComponent<UnityEngine.NavMeshAgent>();
        res_Man.botNum++;
        speedMove = Random.Range(0.02f, 0.05f);
        targetDistance = 2;
        lifeDistance = 80;
        Point_Man = GameObject.FindGameObjectsWithTag("ManPoint");
        // At least one ManPoint-tagged object must exist, or this index fails.
        curr_point = Point_Man[Random.Range(0, Point_Man.Length)].transform;

        if (controller.isOnNavMesh) {
            controller.SetDestination(curr_point.position);
        }


        animator.SetFloat("Speed_f", 0.1f);

        // A pedestrian spawned off the NavMesh takes back the count added above and is removed.
        if (!controller.isOnNavMesh) {
            res_Man.botNum--;
            Destroy(gameObject);
        }

    }






    void Update() {
        if (!cc.Pause) {
            if (cc.status > 0) {
                animator.SetFloat("Speed_f", 0.6f);
                controller.speed = 5f;
            } else {
                animator.SetFloat("Speed_f", 0.1f);
                controller.speed = 1.2f;
            }

            // This fires on frames 1, 1001, 2001 and so on, so every pedestrian re-picks on the
            // same frame.
            if ((Time.frameCount % 1000) == 1) {
                controller.Resume();
                curr_point = Point_Man[Random.Range(0, Point_Man.Length)].transform;

                controller.SetDestination(curr_point.position);

            }

            Vector3 direction = res_Man.transform.position - transform.position;
            var distance = direction.magnitude;
            if (distance > lifeDistance) {
                // Clearing slot i in res_Man.man frees it for res_Man.
                res_Man.man[i] = 0;
                res_Man.botNum--;
                Destroy(gameObject);
            }
            // Once cc.status rises, BotController takes over. Disabling this script stops further
            // Update calls, so the count is lowered only once.
            if (cc.status > 0 && GetComponent<BotController>()) {
                GetComponent<BotController>().enabled = true;
                res_Man.botNum--;
                enabled = false;
            }
        }
    }
}
