/*
 * Flashes a UI Image. StartFade or StartFadeGreen sets its alpha to intensity, and Update then
 * lowers it by speed per second. Once alpha falls below zero, Update hides the image and stops.
 */
using UnityEngine;

public class fader : MonoBehaviour {

	public bool on;
	public float intensity;
	public float speed;
	public Color coloroffade;
	float t;
	Color cimg;
	// Use this for initialization
	void Awake () {
		t = 0f;
		cimg = GetComponent<UnityEngine.UI.Image>().color;

		// The image stays transparent until a fade is requested.
		GetComponent<UnityEngine.UI.Image>().color = new Color(1f,1f,1f,0f);
	}
	
	public void StartFade () {
		GetComponent<UnityEngine.UI.Image>().color = new Color(1f,1f,1f,intensity);
		t = intensity;

		coloroffade =  new Color(1f,1f,1f,t);
		on = true;
	
	}

	public void StartFadeGreen () {
		GetComponent<UnityEngine.UI.Image>().color = new Color(1f,1f,1f,intensity);
		t = intensity;
		
		// Only the tint differs from StartFade, and the first frame still shows white until Update
		// applies green. With intensity 0.5 and speed 1 the flash lasts about half a second.
		coloroffade =  new Color(0f,0.85f,0f,t);
		on = true;
		
	}
	
	// Update is called once per frame
	void Update () {

		if(on)
		{
			t -= Time.deltaTime * speed;

			coloroffade.a = t;
			GetComponent<UnityEngine.UI.Image>().color = coloroffade;

			if (t < 0f)
			{
				t = 0f;
				GetComponent<UnityEngine.UI.Image>().color = new Color(1f,1f,1f,0f);
				on = false;
			}
		}

	
	}
}
