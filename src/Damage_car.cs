/*
 * Keeps a car's health and reacts when it runs out. For the car whose name_car matches Control's,
 * while driving, it scales the life bar and, at zero, spawns an explosion, freezes time and opens
 * the end menu. Any other car at zero while the player walks explodes, calls Lose and destroys
 * itself. Water and bot contacts cut health.
 */
using UnityEngine;

public class Damage_car : MonoBehaviour {
	public Control control;
	/// <summary>
	/// Full health for the life bar: at 1500 the bar's x scale is 0.5.
	/// </summary>
	public int health = 3000;
	public bool use_damage =true; 
	public Cameras cameras;
	public AudioClip hit;
	public AudioSource damage_audio;
	bool oneshot;
	void Start () {
		oneshot = false;
		cameras = GetComponent<Cameras>();
		control = FindObjectOfType<Control>();
	}
	void Update () {
		if (use_damage) {
			// Lose fires once when health reaches zero. oneshot re-arms only if health later
			// rises above 0.
			if (health <= 0 && !oneshot) {
				oneshot = true;
				UAZModeController.Instance.Lose();
			}
			if (oneshot && health > 0) {
				oneshot = false;
			} 
			if (control.name_car == cameras.name_car) {
				if (Control.GameController.by_auto_btn.activeSelf) {
					control.life_bar.transform.localScale = new Vector3 (health / 3000.0f, 0.5f, 1.0f);
					// Checking Replay, Quit and the open end menu keeps this from repeating on
					// later frames.
					if (health <= 0 && !control.Replay && !control.Quit && !control.end_menu.activeSelf) {
						GameObject explosion = (GameObject)Instantiate (Resources.Load ("Explosion", typeof(GameObject)));
						explosion.transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
						control.Pause = true;
						Time.timeScale = 0f;
						control.end_menu.SetActive (true);
						control.by_auto_btn.SetActive (false);
						control.cc.HideJOY ();
					}
				}
			} else {
				if (health <= 0 && !Control.GameController.by_auto_btn.activeSelf) {
					GameObject explosion = (GameObject)Instantiate (Resources.Load ("Explosion", typeof(GameObject)));
					explosion.transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
					UAZModeController.Instance.Lose();
					Destroy (gameObject);
					
				}
			}
		}
	}
	void OnTriggerEnter(Collider other){
		if (use_damage) {
			if (other.name == "Water") {
				health = 0;
			}
			if (other.tag == "bot") {
				// The stored score floors at 0 (3 becomes 0), while the UI score is always sent
				// -5.
				Control.GameController.cc.playerController.score = Mathf.Max(0, Control.GameController.cc.playerController.score-5);
				Control.GameController.cc.playerController.score2.GetComponent<UAZScoreUI>().PlusScore(-5);
				Control.GameController.cc.playerController.UpdateScore();
				health -= 10;
				damage_audio.PlayOneShot(hit);
			}
		}
	}
}
