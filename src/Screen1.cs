using UnityEngine;

public class Screen1 : MonoBehaviour {
	public AudioClip Butt;
	public ScreenFader screenFader;
	public Camera GUICam;
	public GameObject loading;
	bool play = false;

	// Use this for initialization
	void Start () {
	}


	// Update is called once per frame
	void LateUpdate () {
			// The pass index 1 here and 0 in Update splits button picking around the frame; UI is
			// not shown, so keep both calls.
			UI.ButtonPick (GUICam, 1);
	}
	
	// Update is called once per frame
	void Update () {
		UI.ButtonPick (GUICam, 0);	
		// Button and state are cleared before loading so the press is handled once.
		if (UI.button=="play" && UI.butt==1)  {
			loading.SetActive(true);
				GetComponent<AudioSource>().PlayOneShot(Butt);
			UI.button = null;
			UI.butt=0;
			play = true;
			Application.LoadLevel ("Level1");
			}

	}
	

}
