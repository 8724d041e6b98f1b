/*
 * Drives one enemy through a three-state machine in Update. State 0 chases the player with a
 * NavMeshAgent, state 1 stands and fires through WeaponController, and state 2 walks toward the
 * WpCur waypoint. Distance checks, raycasts and random rolls switch between states, and most of
 * these checks run only on frames picked by Time.frameCount modulo. Start adds the bot to
 * GameController.botNum, and the off-navmesh, far-away and Death paths subtract it again before
 * destroying the bot. Death also spawns a ragdoll and credits a kill to the PlayerController.
 */
using UnityEngine;
public class BotController : MonoBehaviour
{
	public int health;
	private Transform player;
	private Vector3 playerOffset;
	public int state;
	public WeaponController weapons;
	public GameObject[] weaponsMesh;
	public Component[] Wp;
	public GameObject WpCur;
	private GameObject PrevWp;
	public float RayRange;
	public GameObject coin;
	public Animation anim;
	public Animator animator;
	public GameObject BotRagDoll;
	public GameObject sndDeath;
	public int botID;
	public Material[] Shaders;
	public SkinnedMeshRenderer meshObj;
    public bool isActive = true;
    public bool IsBos;

    private void Start()
	{
		gm = FindObjectOfType<GameController>();
		RayRange = 15;
		state = 0;
		// Counts this bot in botNum, which each removal path here decrements.
		GameObject.Find("GameController").GetComponent<GameController>().botNum++;
		player = GameObject.Find("FPSController").transform;

        agent = GetComponent<NavMeshAgent>();

        playerOffset = Vector3.zero;
		currenthealth = health;
       
        
		// The integer Random.Range excludes its maximum, so 3 meshes give index 0, 1 or 2. The
		// chase state indexes weaponsMesh with this value, so the array needs at least one entry.
		weaponIndex = UnityEngine.Random.Range(0, weaponsMesh.Length);
        // This replaces the value just taken from health, because the Player component's health is
        // the source. Update copies it again at the end of every frame.
        currenthealth = GetComponent<Player>().health;
        bloodman = FindObjectOfType<prefabmaster>().bloodman;
    }

    public GameObject bloodman;

    /// <summary>
    /// These masks select layer 8 and layer 10, and bullet holds the same mask as playerlayer.
    /// </summary>
    private static LayerMask playerlayer = 1 << 8;
    private static LayerMask envi = 1 << 10;
    public static LayerMask bullet = playerlayer;

    private void OnDestroy()
	{ weaponIndex = 0; }

	private GameController gm;

	private NavMeshAgent agent;

	private int weaponIndex;
    public float currenthealth;
    void Update()
	{

		if (isActive)
		{

		if (state == 0)
			{
                // The integer range yields 5 or 6, and it is rerolled on every frame spent in this
                // state.
                agent.speed = UnityEngine.Random.Range(5, 7);
                weaponsMesh[weaponIndex].SetActive(true);
				animator.Play("RunBot");

				if (!agent.isActiveAndEnabled) agent.Resume();
                // This guard has no braces, so it covers only the next if/else. The bot is
                // destroyed only when its agent is enabled but not on a NavMesh. The sight check
                // below runs either way.
                if (agent.isActiveAndEnabled)


                    if (agent.isOnNavMesh)
                    {
                        agent.SetDestination(player.position + playerOffset);
                    }
                    else
                    {
                        Control.GameController.cc.botNum--;
                        Destroy(gameObject);
                    }



                    // Within 12 units, on every 10th frame, the bot turns toward the player and
                    // casts up to 30 units. A Player-tagged hit, or any distance under 8, switches
                    // it to attack.
                    if (Vector3.Distance(transform.position, player.position) < 12 && Time.frameCount % 10 == 0)
				{
                    transform.LookAt(player.position);
                    // Only the yaw is kept, so the bot turns toward the player without tilting.
                    float yaw = transform.rotation.eulerAngles.y;
                    transform.rotation = Quaternion.Euler(new Vector3(0, yaw, 0));
                    RaycastHit hit;

					Vector3 toPlayer = player.position - transform.position;
					toPlayer.Normalize();
					Ray ray = new Ray(transform.position, toPlayer);
                    // The ray only hits the player's layer.
                    if (Physics.Raycast(ray, out hit, 30, playerlayer))
                    {
                        if (hit.collider.tag == "Player")
                        {
                            state = 1;
                        }
                    }

                    if (Vector3.Distance(transform.position, player.position) < 8)
					{
						state = 1;
					}
				}
			}

			if (state == 1) // attack state
			{
				agent.Stop();

				// On every third frame there is a 1-in-5 roll to fire, so a shot comes about once
				// per 15 frames. The aim point is lifted by a random 0.5 below to 2.5 above the
				// player's position.
				if (Time.frameCount % 3 == 0)
				{
                    transform.LookAt(player.position);
                    float yaw = transform.rotation.eulerAngles.y;
                    transform.rotation = Quaternion.Euler(new Vector3(0, yaw, 0));
                    if (UnityEngine.Random.Range(0, 5) == 1)
					{
						weapons.Fire();
						weapons.ArtTo(player.position + new Vector3(0f, UnityEngine.Random.Range(-0.5f, 2.5f), 0f));
						weapons.ChangeWeaponTo(weaponIndex);

                        // Weapon ids other than 0, 1 and 3 play no fire clip.
                        if (weapons.currentWeaponId == 0) { animator.Play("Fire_standing"); }
                        if (weapons.currentWeaponId == 1) { animator.Play("Fire_Stand"); }
                        if (weapons.currentWeaponId == 3) { animator.Play("Fire_standing"); }
                    }

                    // A 1-in-60 roll on each checked frame sends the bot back to chasing about
                    // once per 180 frames.
                    if (UnityEngine.Random.Range(0, 60) == 1)
					{
						state = 0;
						agent.Resume();
					}
				}
			}

			if (state == 2) // go to start
			{
				// The integer range gives a walking speed of 2 or 3.
				agent.speed = UnityEngine.Random.Range(2, 4);
                animator.Play("Walking");

                // move to start
                if (CanSeePlayer())
				{
					state = 0;
				}

				agent.SetDestination(WpCur.transform.position);

				if (Time.frameCount % 10 == 0)
				{
					RaycastHit hit;

					Ray ray = new Ray(transform.position, transform.forward);
					if (Physics.Raycast(ray, out hit))
					{
						if (hit.collider.tag == "Player")
						{
							state = 0;
						}
					}
				}


				// When the player is within 3 units, the bot turns to face them first, so the
				// forward ray points at the player.
				if (Vector3.Distance(transform.position, player.position) < 3 && Time.frameCount % 10 == 0)
				{
                    transform.LookAt(player.position);
                    float yaw = transform.rotation.eulerAngles.y;
                    transform.rotation = Quaternion.Euler(new Vector3(0, yaw, 0));
                    RaycastHit hit;

					Ray ray = new Ray(transform.position, transform.forward);
					if (Physics.Raycast(ray, out hit))
					{
						if (hit.collider.tag == "Player")
						{
							state = 0;
						}
					}
				}
			}

			// On every 30th frame, a bot more than 120 units from the player is uncounted and
			// removed.
			if (Time.frameCount % 30 == 0 && Vector3.Distance(player.position, transform.position) > 120)
			{
                Control.GameController.cc.botNum--;

                Destroy(gameObject);
				//Delete enemy
			}
		}

        // Health is copied even while the bot is inactive.
        currenthealth = GetComponent<Player>().health;

	}

	public void Resume()
	{
	}

	void OnTriggerEnter(Collider other)
	{
        // A car kills the bot only when its speed is above 5 and by_auto_btn is active.
        if (other.tag == "car" && other.GetComponent<RCCCarControllerV2>().speed > 5 && Control.GameController.by_auto_btn.activeSelf )
        {
			Death();
		}
	}
	public void Death()
	{
		// A pedestrian's controller is off until it takes over; until then Death_man ends it.
		if (!enabled) return;
        // The roll gives 0 to 4, and values above 1 play the death sound, a 3-in-5 chance.
        if (Random.Range(0, 5) > 1) { Instantiate(sndDeath, transform.position, Quaternion.Euler(Vector3.zero)); Debug.LogError("ddddddddiiiiiiiiiiiiiiiieeee"); }
        GameObject.Find("GameController").GetComponent<GameController>().botNum--;
		isActive = false;
		// DeathAction calls Destroy, which Unity carries out at the end of the frame, so the
		// animator, agent and ragdoll steps below still run.
		DeathAction();
		animator.SetBool("Death_b", true);
        if (agent.isActiveAndEnabled)
        agent.Stop();
		GameObject ragdoll = (GameObject) Instantiate(BotRagDoll, transform.position, Quaternion.Euler(new Vector3(UnityEngine.Random.Range(-5f, 5f), 180, UnityEngine.Random.Range(-5f, 5f))));

		// The impulse pushes along world x on the first Rigidbody found in the ragdoll's children.
		ragdoll.GetComponentInChildren<Rigidbody>().AddForce(10, 0, 0, ForceMode.Impulse);
		gameObject.SetActive(false);
		BotRagDoll.SetActive(true);
		
	}
	void DeathAction()
	{

        if (IsBos)
            player.GetComponent<PlayerController>().mission_Kills += 1;
        else
            player.GetComponent<PlayerController>().mission_Kills += 1;

        player.GetComponent<PlayerController>().UpdateScore();


        Debug.LogWarning("kill bot");

		Debug.LogWarning ("delete bot");
        // Removing the bot from aim happens only when an aim object exists.
        if (FindObjectOfType<aim>())
            FindObjectOfType<aim> ().RemoveObj (gameObject);
		Destroy(gameObject);

	}


	/// <summary>
	/// Returns true when the player is within 10 units and less than 90° off forward, which covers
	/// the whole front half. Otherwise the player must be within a 15° cone and be the first thing
	/// a ray hits within RayRange, which Start sets to 15. For example, a player 12 units ahead at
	/// 10° counts as seen if nothing blocks the ray, while one at 30° does not.
	/// </summary>
	bool CanSeePlayer()
	{
		Vector3 toPlayer = player.transform.position - transform.position;

		if (Vector3.Angle(toPlayer, transform.forward) < 90 && Vector3.Distance(transform.position, player.transform.position) <= 10f)
		{
			return true;
		}

		if (Vector3.Angle(toPlayer, transform.forward) < 15)
		{
			// check for raycast sightline
			RaycastHit hit;
			if (Physics.Raycast(transform.position, toPlayer, out hit, RayRange))
			{
				if (hit.collider.gameObject == player.gameObject)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}

		}
		else
		{
			return false;
		}

	}

}
