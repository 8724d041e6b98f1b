/*
 * Runs one play session, using whether by_auto_btn is active as the flag for driving versus
 * walking. Button handlers switch between the car and the player on foot, point my_camera at View
 * targets, pause by setting Time.timeScale to 0, and start a screen fade for quitting or
 * replaying, which Update finishes once the fade reaches InEnd. Update also keeps a pursuit level
 * in status, raised by aggression and lowered over time when no bots remain. While the player is
 * on foot, it uses that level to set cc.botAddDelay and cc.botMax and calls cc.MakeBot each time
 * the timer _t passes the delay.
 */
using UnityEngine;

using UnityEngine.UI;

public class Control : MonoBehaviour {

	/// <summary>
	/// Filled lazily by the Instance getter, which searches the scene only while this is null.
	/// </summary>
	static Control _instance;
	public AudioClip Butt;
	
	public Camera GUICam;
	/// <summary>
	/// Set in Awake, so scripts that read it in their own Start, such as Death_man, find this
	/// object.
	/// </summary>
	public static Control GameController = null;

	public string name_car;
	/// <summary>
	/// Index into View for the camera target. button_cam cycles 0 and 1 while driving and 5 and 6
	/// on foot; button_ugon sets 6 on leaving the car and 0 on entering it.
	/// </summary>
	public int cam=0;
	public GameObject Explosion;
	public GameObject camera;
	public RCCCarCamera CarCamera;
	public GameObject[] View;

	public GameObject Player;
	public GameObject player_detected;
	public Transform car_transform;
	public GameObject car_body;
	public GameObject car_salon;
	public GameObject player_mesh;

	public GameObject end_menu;
	public GameObject pause_menu;
	public GameObject setting;

	public bool Pause=false;
	public bool Quit=false;

	public bool Replay=false;
	public ScreenFader screenFader;

	bool move=false;

	Vector2 xy_move_gui= new Vector2();

	public GameObject joystick;
	public Vector2 xy_move= new Vector2();

	public float Add_accel=0.1f;
	public float accel=0;
	public bool brake=false;

	public GameObject by_auto_btn;
	public GameObject by_shoot_btn;

	public GameObject move_btn;
	public GameObject kppD_btn;
	public GameObject kppR_btn;

	public GameObject ugon;
	public GameObject life_bar;

	/// <summary>
	/// Must be below 1, together with cc.botNum, before the level can fall in Update.
	/// </summary>
	public int botnum;
	/// <summary>
	/// While true, Update never lowers status over time and never resets aggression.
	/// </summary>
	public bool mission;
	bool wasDriving;
	public static Control Instance
	{
		get
		{
			if (_instance == null) _instance = FindObjectOfType<Control>();
			return _instance;
		}
	}

	public RCCCarControllerV2 carcontroll;
	/// <summary>
	/// Static, so the chosen steering mode outlives this object; the Button_*Control handlers set
	/// these and copy them to carcontroll.
	/// </summary>
	public static bool arrowcontrol = false;
	public static bool rulecontrol = false;
	public static bool girocontrol = false;
	public GameController cc;

	public AudioClip[] radio;
	public int i_radio=0;
	public AudioSource radio_source;

	bool start=false;
	/// <summary>
	/// Seconds of unpaused play since the last spawn or level drop; one timer serves both, so
	/// either event restarts the other's wait.
	/// </summary>
	float _t = 0;
	/// <summary>
	/// Pursuit level, kept between 0 and 5 here and raised by at most one step per frame; at 0
	/// nothing is spawned.
	/// </summary>
	public int status=0;
	/// <summary>
	/// Raised by Death_man when a driven car kills a pedestrian, and compared with multiple*status
	/// to raise the level.
	/// </summary>
	public int aggression=0;
	public int multiple;
	void Awake(){GameController = this;}
	/// <summary>
	/// Resets to the on-foot state: camera on View[5] with Switch on, menus and drive button
	/// hidden, D gear shown. An object named Music_intro is destroyed if the scene has one.
	/// </summary>
	void Start(){		
		start = true;
		cc = FindObjectOfType<GameController>();
		i_radio = 0;
		ugon.SetActive(false);
		cam = 0;
		my_camera.target = View[5].transform;
		my_camera.Switch = true;
		camera.transform.localPosition =Vector3.zero;
		camera.transform.localEulerAngles = Vector3.zero;
		Quit = false;
		Replay = false;
		Pause = false;
		end_menu.SetActive(false);
		pause_menu.SetActive(false);
		by_auto_btn.SetActive(false);
		kppD_btn.SetActive(true); 
		kppR_btn.SetActive(false);

		GameObject music = GameObject.Find("Music_intro");
		if (music != null){
			Destroy(music);
		}
		Explosion = Resources.Load("Explosion") as GameObject;
	}


	void Update () 
	{
		// Once the fade started by exit or replay has ended, the menu or the level is loaded.
		if (screenFader.fadeState == ScreenFader.FadeState.InEnd) {
			if (Quit) cc.LoadMenu ();
			else if (Replay) cc.Replay (false);
		}
		// While driving, the car controller is switched back on every frame and the joystick is
		// hidden; this check runs before the pause branch below hides the button.
		if (by_auto_btn.activeSelf) {

			if (!carcontroll.enabled){
				carcontroll.enabled = true;
			}
			cc.HideJOY();
		}
		// While time is frozen, the car controller is disabled once and the drive button hidden.
		// wasDriving remembers that the player was driving so the first unpaused frame can restore
		// both.
		if (Time.timeScale == 0) {
			if (!pauseHandled) {
				if (by_auto_btn.activeSelf) {
					wasDriving = true;
					by_auto_btn.SetActive (false);
					by_auto_btn.SetActive (false);
					car_transform.GetComponent<RCCCarControllerV2> ().enabled = false;
				} 
				if (by_auto_btn.activeSelf) {
					car_transform.GetComponent<RCCCarControllerV2> ().enabled = false;
				}
				pauseHandled = true;
			}
		} else {
			if (pauseHandled) {
				if (wasDriving) {
					wasDriving = false;
					by_auto_btn.SetActive(true);
					if(!car_transform.GetComponent<RCCCarControllerV2>().enabled){
						car_transform.GetComponent<RCCCarControllerV2>().enabled=true;
					}
				}
				if(by_auto_btn.activeSelf && !car_transform.GetComponent<RCCCarControllerV2>().enabled){
					car_transform.GetComponent<RCCCarControllerV2>().enabled=true;
				}
				pauseHandled = false;
			}
		}

		// Time.deltaTime is 0 while time is frozen, so _t does not advance during a freeze started
		// elsewhere either.
		if(!Pause){
			if (cc.SHOP.activeSelf) {
				cc.SetPause(false);
			}
			_t += Time.deltaTime;
			if(!mission){
				// With no pursuers alive and no mission, the level drops one step each time half
				// the spawn delay passes, and aggression resets.
				if(cc.botNum<1 && botnum<1 && status!=0){
					// Example: at status 2 the delay is 10, so after 5 seconds without bots the
					// level drops to 1. The delay then becomes 15, so it drops to 0 after 7.5 more
					// seconds. While driving, the delay keeps its last value.
					if(_t>cc.botAddDelay/2){
						status--;
						_t = 0;
					}
					aggression = 0;
				}
			}
			// Example: with multiple 3 and status 2, aggression 7 lifts the level to 3. At status
			// 0, any aggression above 0 lifts it to 1.
			if(aggression>multiple*status && status<5){
				status++;
			}
			// Levels 1 to 5 use delays of 15, 10, 6, 5 and 4 seconds; the timer is zeroed on each
			// spawn, so spawns come one delay apart.
			if(!by_auto_btn.activeSelf){
				if (status == 1) {
					cc.botAddDelay = 15;
					cc.botMax = 2;
					
					if (_t > cc.botAddDelay) {
						_t = 0;
						cc.MakeBot ();
					}
				} else if (status == 2) {
					cc.botAddDelay = 10;
					cc.botMax = 5;
					
					if (_t > cc.botAddDelay) {
						_t = 0;
						cc.MakeBot ();
					}
				} else if (status == 3) {
					cc.botAddDelay = 6;
					cc.botMax = 10;
					
					if (_t > cc.botAddDelay) {
						_t = 0;
						cc.MakeBot ();
					}
				} else if (status == 4) {
					cc.botAddDelay = 5;
					cc.botMax = 8;
					
					if (_t > cc.botAddDelay) {
						_t = 0;
						cc.MakeBot ();
					}
				}else if (status == 5) {
					cc.botAddDelay = 4;
					cc.botMax = 10;
					
					if (_t > cc.botAddDelay) {
						_t = 0;
						cc.MakeBot ();
					}
				}
			}
		}

	
	}
	
	/// <summary>
	/// Pause mirrors the Update pause handling: if driving, it remembers that in wasDriving and
	/// disables the car controller before freezing time.
	/// </summary>
	public void button_pause()
	{
		GetComponent<AudioSource>().PlayOneShot(Butt);
		if(by_auto_btn.activeSelf){
			 wasDriving = true;
			by_auto_btn.SetActive (false);
			by_auto_btn.SetActive (false);
			car_transform.GetComponent<RCCCarControllerV2> ().enabled = false;
		} 
		UI.button = null;
		UI.butt = 0;
		Pause = true;
		// Because by_auto_btn is already hidden here, Update's pause branch will not touch
		// wasDriving again. It only sets pauseHandled, and the resume branch then restores driving
		// after button_play.
		Time.timeScale = 0;
		pause_menu.SetActive (true);
		cc.HideJOY ();
	}
	bool radioOn=false;
	/// <summary>
	/// Each press toggles the radio and always advances i_radio, wrapping to 0 past the end.
	/// Example with 3 clips: first press plays radio[0], the second stops it, the third plays
	/// radio[2].
	/// </summary>
	public void button_radio()
	{
		GetComponent<AudioSource>().PlayOneShot(Butt);
		radioOn = !radioOn;
		if (radioOn==false) {
			radio_source.Stop ();
		}else{
			radio_source.PlayOneShot (radio[i_radio]);
		}
		i_radio++;
		if (i_radio > radio.Length-1) {
			i_radio = 0;
		}
	}
	public void button_cam()
	{
		if (by_auto_btn.activeSelf){
			GetComponent<AudioSource>().PlayOneShot(Butt);
			UI.button = null;
			UI.butt = 0;
			cam++;
			
			if (cam >= 2){
				cam = 0;}
			// cam is 0 or 1 here. Case 0 sets the close chase camera (height 3, distance 6 for
			// typecar 0, otherwise 4 and 8); case 1 only raises height to 30.
			switch (cam) {
			case 0: 
				if(typecar==0){
					CarCamera.height = 3f;
					CarCamera.distance = 6f;
				}else{
					CarCamera.height = 4f;
					CarCamera.distance = 8f;
				};
				break;
				
			case 1: 
				CarCamera.height = 30f;
				break;				
			}
			
			if(cam==3){
				my_camera.Switch=true;
			}else{
				my_camera.Switch=false;
			}
			my_camera.target = View [cam].transform;
			Debug.Log ("VIEW" + cam);
		}else{
			GetComponent<AudioSource>().PlayOneShot(Butt);
			UI.button = null;
			UI.butt = 0;
			cam ++;
			// From 0 or 1, left over from driving, the next press lands on 5; from 6 it steps to 7
			// and wraps back to 5.
			if (cam >= 7 || cam <= 4){
				cam = 5;
			}
			my_camera.target = View [cam].transform;
			if(cam==5){
				my_camera.Switch=true;
			}else{
				my_camera.Switch=false;
			}
			
			camera.transform.localPosition =Vector3.zero;
			camera.transform.localEulerAngles = Vector3.zero;
		}
	}
/// <summary>
/// Receives the target and Switch flag on every view change in this class.
/// </summary>
public Cam my_camera;
	public void button_ugon()
	{
		// Leaving the car: camera control passes from CarCamera to the Cam component, the player's
		// collider, controller and mesh come back, and the drive button gives way to the shoot
		// button.
		if (by_auto_btn.activeSelf) {
			camera.GetComponent<Cam>().enabled = true;
			Debug.LogError("Нажали");
			CarCamera.enabled = false;
			Player.GetComponent<Move_player>().sanar.gameObject.SetActive(true);
			Player.GetComponent<BoxCollider>().enabled = true;
			Player.GetComponent<CharacterController>().enabled = true;
			GetComponent<AudioSource> ().PlayOneShot (Butt);
			cc.ShowJOY();
			move_btn.SetActive (true);
				Player.SetActive (true);
				Player.GetComponent<CharacterController> ().enabled = true;
				Player.GetComponent<Move_player> ().enabled = true;
				Player.transform.parent = null;
				player_mesh.SetActive (true);
				my_camera.target = View [5].transform;
				my_camera.Switch = true;
				camera.transform.localPosition =Vector3.zero;
				camera.transform.localEulerAngles = Vector3.zero;
				// Parenting to the car first lets the exit spot (2, -0.1, 0) be given in the car's
				// own frame; unparenting afterwards keeps that world position beside the car.
				Player.transform.parent = car_transform;
				Player.transform.localPosition = new Vector3 (2, -0.1f, 0);
				car_transform.GetComponent<RCCCarControllerV2> ().enabled = false;
				Player.transform.parent = null;
				player_detected.transform.parent = Player.transform;
				player_detected.transform.localPosition = Vector3.zero;
				player_detected.transform.localEulerAngles = Vector3.zero;
				by_auto_btn.SetActive (false);
				by_shoot_btn.SetActive (true);
				radio_source.Stop ();
				cam = 6;
		} else {
			radio_source.PlayOneShot(radio[i_radio]);
			i_radio++;
			if (i_radio > radio.Length-1) {
				i_radio = 0;
			}
			FindObjectOfType<aim>().gameObject.SetActive(false);
			car_transform.GetComponent<Rigidbody>().isKinematic = false;
			Player.GetComponent<BoxCollider>().enabled = false;
			Player.GetComponent<CharacterController>().enabled = false;
			if (status < 1) {
				status = 1;
			}
			Debug.Log("Нажали");
			GetComponent<AudioSource> ().PlayOneShot (Butt);
			cc.ShowJOY();
			cc.HideJOY();
			move_btn.SetActive (false);
			player_detected.transform.parent = car_transform;
			car_transform.GetComponent<RCCCarControllerV2> ().enabled = true;
			// Only the height is kept, so player_detected sits at the car's centre and moves with
			// it while driving.
			player_detected.transform.localPosition = new Vector3(0, player_detected.transform.localPosition.y, 0);
			player_detected.transform.localEulerAngles = Vector3.zero;
			Player.transform.parent = car_transform;
			Player.GetComponent<CharacterController> ().enabled = false;
			Player.GetComponent<Move_player> ().enabled = false;
			player_mesh.SetActive (false);
			by_auto_btn.SetActive (true);
			by_shoot_btn.SetActive (false);
			my_camera.Switch = true;
			camera.transform.localPosition =Vector3.zero;
			camera.transform.localEulerAngles = Vector3.zero;
			cam = 0;
			CarCamera.playerCar = car_transform;
			CarCamera.transform.position = car_transform.position;
			CarCamera.enabled = true;
			camera.GetComponent<Cam>().enabled = false;
			if (!carcontroll.engineRunning) {
				carcontroll.KillOrStartEngine ();
			}
			carcontroll.engineRunning = true;
			carcontroll.enabled = true;
			// cam was just set to 0, so only the case-0 camera distances take effect here.
			switch (cam) {
			case 0: 
				if(typecar==0){
					CarCamera.height = 3f;
					CarCamera.distance = 6f;
				}else{
					CarCamera.height = 4f;
					CarCamera.distance = 8f;
				};
				break;
				
			case 1: 
				CarCamera.height = 30f;
				break;				
			}
		}
	}
	/// <summary>
	/// Restores Time.timeScale to 1 and starts the fade; Update sees Quit and calls cc.LoadMenu
	/// when the fade reaches InEnd. A scene object named loading with a Text component must exist.
	/// </summary>
	public void button_exit()
	{
		GetComponent<AudioSource>().PlayOneShot(Butt);
		UI.button = null;
		UI.butt = 0;
		Quit=true;
		Time.timeScale=1;
		GameObject.Find ("loading").GetComponent<Text> ().enabled = true;
		screenFader.fadeState = ScreenFader.FadeState.In;
	}
	/// <summary>
	/// Same steps as button_exit, but Update calls cc.Replay(false) instead.
	/// </summary>
	public void button_replay()
	{
		GetComponent<AudioSource>().PlayOneShot(Butt);
		UI.button = null;
		UI.butt = 0;
		Replay=true;
		Time.timeScale=1;
		GameObject.Find ("loading").GetComponent<Text> ().enabled = true;
		screenFader.fadeState = ScreenFader.FadeState.In;
	}
	/// <summary>
	/// Shows R in place of D; button_Kprf swaps them back. Only the button visibility changes here.
	/// </summary>
	public void button_kprD()
	{
		GetComponent<AudioSource>().PlayOneShot(Butt);
		UI.button = null;
		UI.butt = 0;
		kppD_btn.SetActive(false); 
		kppR_btn.SetActive(true);
	}
	public void button_Kprf()
	{
		GetComponent<AudioSource>().PlayOneShot(Butt);
		UI.button = null;
		UI.butt = 0;
		kppD_btn.SetActive(true); 
		kppR_btn.SetActive(false);
	}
	public void Button_Settings()
	{
		setting.SetActive (!setting.activeSelf);
	}
	/// <summary>
	/// Each of the three control handlers leaves at most one of accelerometer or steering wheel on
	/// (neither for arrows) and applies the choice to carcontroll when car_transform is set.
	/// </summary>
	public void Button_RuleControl()
	{
		
		girocontrol = false;
		rulecontrol = true;
		if (car_transform != null) {
			carcontroll.useAccelerometerForSteer = girocontrol;	
			carcontroll.steeringWheelControl = rulecontrol;
		}
	}
	public void Button_GiroControl()
	{
		girocontrol = true;
		rulecontrol = false;
		if (car_transform != null) {
			carcontroll.useAccelerometerForSteer = girocontrol;	
			carcontroll.steeringWheelControl = rulecontrol;
		}
	}
	public void Button_ArrowControl()
	{
		girocontrol = false;
		rulecontrol = false;
		if (car_transform != null) {
			carcontroll.useAccelerometerForSteer = girocontrol;	
			carcontroll.steeringWheelControl = rulecontrol;
		}
	}
	/// <summary>
	/// Unfreezing time lets Update's resume branch bring back the drive button and car controller
	/// if wasDriving was set.
	/// </summary>
	public void button_play()
	{
		GetComponent<AudioSource>().PlayOneShot(Butt);
		UI.button = null;
		UI.butt = 0;
		Pause = false;
		Time.timeScale=1;
		pause_menu.SetActive(false);
		end_menu.SetActive(false);
	}
/// <summary>
/// True from the first frozen frame until the first unfrozen one, so Update handles each pause and
/// resume once.
/// </summary>
bool pauseHandled;
public int typecar;
}
