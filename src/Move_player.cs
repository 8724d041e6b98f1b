/*
 * Drives the player character from on-screen joystick axes on each physics step while
 * control.by_auto_btn is inactive. FixedUpdate reads the move and look axes, keeps the animator's
 * object on this transform, sets weapon animator parameters and handles reload and out-of-ammo
 * from WeaponController, then moves through the CharacterController and turns the yaw. Start must
 * run first, since it caches the components and the crosshair start position that aimCrosshair
 * restores. Speeds grow with the square of stick deflection, and every Move call adds its own
 * gravity step to vSpeed.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

public class Move_player : MonoBehaviour
{

   private CharacterController controller;
private Camera main;
public Animator animator;
private Animation anim;
   public Control control;
    public Vector2 joy;
    public Vector2 joyHor;
    public RectTransform joy1;
    public RectTransform joy2;
    public Vector2 joystart;
    public Vector2 joyHorstart;
    public WeaponController wpc;
    public Transform body;
    public GameObject cross;
    public RectTransform crossCanvas;
    /// <summary>
    /// Animator weapon type, which updateWeaponType keeps one above currentWeaponId for ids 0 to 6.
    /// </summary>
    private int type;
    public float OFFSET;
    public aim sanar;
    public Transform target;
    public float speedMove = 50f;
    public float speedRotation = 2f;
    public GameObject view;

    /// <summary>
    /// Vertical speed shared by all Move calls in a step; each call lowers it by gravity times
    /// deltaTime, so a step with both a forward and a strafe move falls twice as fast.
    /// </summary>
    float vSpeed = 0;
    Transform viewstart;
    public Cam cam;
    public Rigidbody rigid;
    private float gravity = 1;
    /// <summary>
    /// Guards the reload trigger: it is set when the trigger fires for an empty magazine and
    /// cleared once bulletsInMag is above zero, so reload fires once per emptying rather than every
    /// step.
    /// </summary>
    private bool oneshot;
    public RectTransform crosshair_Image;
    private Vector3 startposforcross;

    void Start()
    {

        main = Control.GameController.camera.GetComponent<Camera>();
        rigid = GetComponent<Rigidbody>();
        controller = GetComponent<CharacterController> ();
        sanar = FindObjectOfType<aim>();
        wpc = GetComponent<WeaponController>();
        startposforcross = crosshair_Image.position;
        joyHorstart = new Vector2(joy2.position.x, joy2.position.y);
        joystart = new Vector2(joy1.position.x, joy1.position.y);
        viewstart = view.transform;
        viewstart.position = view.transform.position;
        viewstart.rotation = view.transform.rotation;
        viewstart.localRotation = view.transform.localRotation;
    }

    /// <summary>
    /// Starts from a random element and swaps in any element nearer than the best squared distance
    /// so far, beginning at 10000 (100 units). With elements 30 and 50 units away it returns the
    /// first (900 &lt; 2500); if all are beyond 100 units the random pick is returned. An empty
    /// list gives null.
    /// </summary>
    private GameObject closestObj(List<GameObject> obj, GameObject target)
    {
        float dist = 10000;

        if (obj.Count > 0)
        {
            GameObject closest = obj[Random.Range(0, obj.Count)];
            for (int i = 0; i < obj.Count; i++)
            {
                if ((target.transform.position - obj[i].transform.position).sqrMagnitude < dist)
                {
                    dist = (target.transform.position - obj[i].transform.position).sqrMagnitude;
                    closest = obj[i];
                }
            }
            return closest;
        }
        else
            return null;
    }

	private void aimCrosshair()
	{
		if (wpc.weapons[wpc.currentWeaponId].target != null)
		{
			crosshair_Image.gameObject.SetActive (true);
			// Projects a point one unit above the weapon's target into screen space for the
			// crosshair; this branch only ever activates the image, and the other branch only
			// moves it.
			crosshair_Image.position = control.camera.GetComponent<Camera> ().WorldToScreenPoint (wpc.weapons [wpc.currentWeaponId].target.position + Vector3.up * 1);
		}
		else
		{
			crosshair_Image.position = startposforcross;
		}
	}

    private void updateWeaponType()
    {
        // Maps weapon id n to animator type n + 1, so id 5 gives type 6, the grenade; any other id
        // leaves type as it was.
        switch (wpc.currentWeaponId)
        {
            case 0:
                type = 1;
                break;
            case 1:
                type = 2;
                break;
            case 2:
                type = 3;
                break;
            case 3:
                type = 4;
                break;
            case 4:
                type = 5;
                break;
            case 5:
                type = 6;
                break;
            case 6:
                type = 7;
                break;

        }

    }

    void FixedUpdate()
    {

        // No input, gravity or animation parameters are processed while the auto button is shown.
        if (control.by_auto_btn.activeSelf == false)
        {
            float xHor = CrossPlatformInputManager.GetAxis("LookAround");
            float z = CrossPlatformInputManager.GetAxis("Vertical");
            float x = CrossPlatformInputManager.GetAxis("Horizontal");
            animator.gameObject.transform.eulerAngles = gameObject.transform.eulerAngles;
            animator.gameObject.transform.position = gameObject.transform.position;
            // Look stick vertical value from the handle's offset above its start position, scaled
            // by 50, so an offset of 25 gives 0.5.
            float yHor = (joy2.position.y - joyHorstart.y) / 50f;
            joy = new Vector2(x, z);
            joyHor = new Vector2(xHor, yHor);
            // Standing on the ground clears the fall speed, so a fall starts from rest.
            if (controller.isGrounded) vSpeed = 0;
    
            aimCrosshair();
            updateWeaponType();
            animator.SetInteger("Weapon_Type", type);
            if (wpc.weapons[wpc.currentWeaponId].bulletsInMag <= 0)
            {
                #region reload
                if (!oneshot)
                {
                    // When bulletsMag is also at or below zero, an out-of-ammo message is shown
                    // through the mission text and its coroutine started, alongside the reload
                    // trigger.
                    if (wpc.weapons[wpc.currentWeaponId].bulletsMag <= 0)
                    {
                        Control.GameController.cc.miss2.gameObject.SetActive(true);
                        Control.GameController.cc.miss2.enabled = true;
                        Control.GameController.cc.miss2.text = "Out of ammo";

                        StartCoroutine(Control.GameController.cc.Mission());
                    }
                    Debug.Log("reload");
                    animator.SetTrigger("reload");
                    oneshot = true;
                }
                #endregion
            
            }
            else
            {

                updateWeaponType();
                animator.SetInteger("Weapon_Type", type);
                oneshot = false;
                if (wpc.isFire)
                {
                    // Type 6 (weapon id 5) plays the grenade throw instead of the shoot animation;
                    // the trigger is set on every step in which wpc.isFire is true.
                    if (type != 6)
                    {
                        animator.SetTrigger("shoot");
                    }
                    else
                        animator.SetTrigger("granede");
                }
            }

            animator.SetFloat("velocity_x", joy.x);
            animator.SetFloat("velocity_z", joy.y);
            // Inside the 0.05 dead zone only gravity moves the character, Speed_f drops to 0, and
            // pitch and roll are cleared so that only the yaw remains.
            if (Mathf.Abs(joy.x) < 0.05f && Mathf.Abs(joy.y) <= 0.05f)
            {
                vSpeed -= gravity * Time.deltaTime;
                Vector3 dir = Vector3.zero;
                
                dir.y = vSpeed;
                controller.Move(dir * Time.deltaTime);
                animator.SetFloat("Speed_f", 0f);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            }
            // Forward input above 0.3 walks and above 0.8 runs at twice the speed; both scale with
            // joy.y squared, so speedMove 50 and joy.y 0.9 give 50 * 2 * 0.81 = 81 units per
            // second.
            if (joy.y > 0.3f) // вперед
            {
                if (joy.y > 0.8f) // run
                {
                    Vector3 dir = transform.forward * speedMove * 2 * joy.y * joy.y;
                    vSpeed -= gravity * Time.deltaTime;
                    dir.y = vSpeed; // по оси игрека
                    controller.Move(dir * Time.deltaTime);
                    animator.SetFloat("Speed_f", 0.7f);
                    // Strafing while running uses half the run scale, so joy.x -0.6 gives 50 * 2 *
                    // 0.36 * 0.5 = 18 units per second to the left.
                    if (joy.x<-0.25f)
                    {
                        dir = transform.right * speedMove * 2 * -1 * joy.x *joy.x * 0.5f;
                        vSpeed -= gravity * Time.deltaTime;
                        dir.y = vSpeed;
                        controller.Move(dir * Time.deltaTime);
                        animator.SetFloat("Speed_f", 0.7f);
                    }
                    else
                        if (joy.x > 0.25f)
                    {
                        dir = transform.right * speedMove * 2 * joy.x * joy.x * 0.5f;
                        vSpeed -= gravity * Time.deltaTime;
                        dir.y = vSpeed;
                        controller.Move(dir * Time.deltaTime);
                        animator.SetFloat("Speed_f", 0.7f);
                    }
                    // Running turns here because the lower turning block only covers joy.y below
                    // 0.8; each step adds speedRotation * joyHor.x² * 2 degrees, so joyHor.x 0.5
                    // gives 2 * 0.25 * 2 = 1 degree.
                    if (joyHor.x < -0.25f)
                    {
                        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + speedRotation * joyHor.x * joyHor.x * -2, 0);
                        animator.SetFloat("Speed_f", 0.7f);

                    }
                    else
                        if (joyHor.x > 0.25f)
                    {
                        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + speedRotation * joyHor.x * joyHor.x * 2, 0);
                        animator.SetFloat("Speed_f", 0.7f);
                    }

                }
                else // ровно
                {

                    // Walking speed without the run doubling: joy.y 0.5 gives 50 * 0.25 = 12.5
                    // units per second.
                    Vector3 dir = transform.forward * speedMove * joy.y * joy.y;
                    vSpeed -= gravity * Time.deltaTime;
                    dir.y = vSpeed;
                    controller.Move(dir * Time.deltaTime);
                    animator.SetFloat("Speed_f", 0.2f);
                    if (joy.x < -0.25f)
                    {
                        dir = transform.right * speedMove * -1 * joy.x * joy.x * 0.5f;
                        vSpeed -= gravity * Time.deltaTime;
                        dir.y = vSpeed;
                        controller.Move(dir * Time.deltaTime);
                        animator.SetFloat("Speed_f", 0.2f);
                    }
                    else
                        if (joy.x > 0.25f)
                    {
                        dir = transform.right * speedMove * joy.x * joy.x * 0.5f;
                        vSpeed -= gravity * Time.deltaTime;
                        dir.y = vSpeed;
                        controller.Move(dir * Time.deltaTime);
                        animator.SetFloat("Speed_f", 0.2f);
                    }
                }
            }// назад
            else
                if (joy.y < -0.5f)
            {
                // Backing up moves at half the walk scale along -forward, so joy.y -0.8 gives 50 *
                // 0.64 * 0.5 = 16 units per second.
                Vector3 dir = transform.forward * speedMove * -1 * joy.y * joy.y * 0.5f;
                vSpeed -= gravity * Time.deltaTime;
                dir.y = vSpeed;
                controller.Move(dir * Time.deltaTime);
                animator.SetFloat("Speed_f", 0.2f);
            }
            // Turning for backward, idle and walking stick positions; the run range above 0.8
            // turns in the block above.
            if (joy.y < -0.25f)
            {
                if (joyHor.x < -0.25f)
                {
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + speedRotation * joyHor.x * joyHor.x * -2, 0);
                    animator.SetFloat("Speed_f", 0.2f);
                }
                else
                    if (joyHor.x > 0.25f)
                {
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + speedRotation * joyHor.x * joyHor.x * 2, 0);
                }
            }
            else
                if (joy.y < 0.8f)
            {
                if (joyHor.x < -0.25f)
                {
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + speedRotation * joyHor.x * joyHor.x * -2, 0);
                    animator.SetFloat("Speed_f", 0.2f);
                }
                else
                    if (joyHor.x > 0.25f)
                {
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + speedRotation * joyHor.x * joyHor.x * 2, 0);
                    animator.SetFloat("Speed_f", 0.2f);
                }
            }
            // Stick positions that neither walk forward nor back up (between -0.5 and 0.3) strafe
            // at half the walk scale.
            if (joy.y > -0.5f && joy.y < 0.3) // строфе
            {
                if (joy.x < -0.25f)
                {
                    Vector3 dir = transform.right * speedMove * -1 * joy.x * joy.x * 0.5f;
                    vSpeed -= gravity * Time.deltaTime;
                    dir.y = vSpeed;
                    controller.Move(dir * Time.deltaTime);
                    animator.SetFloat("Speed_f", 0.2f);
                }
                else
                    if (joy.x > 0.25f)
                {
                    Vector3 dir = transform.right * speedMove * joy.x * joy.x * 0.5f;
                    vSpeed -= gravity * Time.deltaTime;
                    dir.y = vSpeed;
                    controller.Move(dir * Time.deltaTime);
                    animator.SetFloat("Speed_f", 0.2f);
                }
            }
        } 
    }



}
