/*
 * Car-selection screen. Start swaps the background music, removing "Music_play" and keeping a
 * single "Music_intro" loaded from Resources. Each frame Update polls button picks through GUICam,
 * shows or hides the back, next, play and lock controls for the car index, and acts on clicks.
 * Play starts the screen fade, and Level1 loads once the fader reports InEnd. FixedUpdate keeps
 * only the selected car model active.
 */
using UnityEngine;

public class Screen2 : MonoBehaviour {
	public AudioClip Butt;
	public ScreenFader screenFader;
	public Camera GUICam;
	public GameObject[] car;
	public int i_car;
	public GameObject next;

	public GameObject back;
	float rot=90;
	public GameObject play;
	public GameObject car_lock;
	
	// Use this for initialization
	void Start () {
		rot=90;
	
		GameObject music = GameObject.Find("Music_play");
		if(music != null)
		{
			// Stops the in-game music that may remain from an earlier scene.
			Destroy(music);
		}
		
		music = GameObject.Find("Music_intro");
		if (music == null) {
			music = (GameObject)Instantiate(Resources.Load("Music_intro",typeof(GameObject)));
			music.transform.position = Vector3.zero;
			// Instantiate adds "(Clone)" to the name, so it is reset here for the Find above to
			// detect the object on later visits.
			music.name = "Music_intro";
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// The pick runs with 1 in LateUpdate and with 0 at the start of Update.
		UI.ButtonPick (GUICam, 1);
	}

	void FixedUpdate(){

		// Only car[i_car] stays active; every other entry is switched off each physics step.
		for (int i=0; i<car.Length; i++) {
			if (i==i_car) {
				if (!car[i].activeSelf) {
					car[i].SetActive(true);
				}
			} else {
				car[i].SetActive(false);
			}
		}
		
	}
	void Update () {
		UI.ButtonPick (GUICam, 0);	

		// Back hides on the first car and next hides on the last, so clicks keep i_car within the
		// array.
		if (i_car == 0) {
			if (back.activeSelf) {
				back.SetActive(false);
			}
		} else {
			if (!back.activeSelf) {
				back.SetActive(true);
			}
		}
		if (i_car == (car.Length-1)) {
			if (next.activeSelf) {
				next.SetActive(false);
			}
		} else {
			if (!next.activeSelf) {
				next.SetActive(true);
			}
		}
		// Only the first car can be played; every other car shows the lock instead of the play
		// button.
		if (i_car >0) {
			if (play.activeSelf) {
				play.SetActive(false);
			}
			if (!car_lock.activeSelf) {
				car_lock.SetActive(true);
			}
		} else {
			if (!play.activeSelf) {
				play.SetActive(true);
			}
			if (car_lock.activeSelf) {
				car_lock.SetActive(false);
			}
		}

		if (UI.button == "Play" && UI.butt == 1) {
			GetComponent<AudioSource>().PlayOneShot(Butt);
			// The stored button is cleared so a click is handled in one frame only.
			UI.button = null;
			UI.butt=0;
			screenFader.fadeState = ScreenFader.FadeState.In;
				}
		if (UI.button == "next" && UI.butt == 1) {
			GetComponent<AudioSource>().PlayOneShot(Butt);
			UI.button = null;
			UI.butt=0;
			i_car++;
				}
		
		if (UI.button == "back" && UI.butt == 1) {
			GetComponent<AudioSource>().PlayOneShot(Butt);
			UI.button = null;
			UI.butt=0;
			i_car--;
				}
		// The scene loads only after the fader reaches its end state, not on the click itself.
		if (screenFader.fadeState == ScreenFader.FadeState.InEnd)
		{
				Application.LoadLevel("Level1");
			}
	}
	
}
