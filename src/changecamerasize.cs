/*
 * Sizes this camera's viewport from the primary display's aspect ratio once, in Start. Every frame
 * it sets the orthographic size to size or size1, depending on whether the by_auto_btn object is
 * active.
 */
using UnityEngine;

public class changecamerasize : MonoBehaviour {

	Camera cam;

	public float width;
	public float height;
	public float size;
	public float size1;
	
	Resolution res;
	
	// Use this for initialization
	void Start () {
		cam = gameObject.GetComponent<Camera>();



		
		width = Display.displays[0].systemWidth;
		height = Display.displays[0].systemHeight;
		

		Rect r = cam.rect;

		// Matches 4:3, 16:9 and 16:10 within 0.01. For example, 1920x1080 gives 1.7778 and the
		// 0.12 by 0.22 rect; any other ratio keeps the rect set in the scene.
		if(Mathf.Abs(width/height - 1.3333334f)<0.01)
			{
			r.width = 0.18f;
			r.height = 0.24f;
		}

		else if(Mathf.Abs(width/height - 1.7777778f)<0.01)
			{
					r.width = 0.12f;
					r.height = 0.22f;
		}
		
		else if(Mathf.Abs(width/height - 1.6f)<0.01)
				{
					r.width = 0.12f;
					r.height = 0.192f;
				}


		cam.rect = r;

	}
	
	// Update is called once per frame
	void Update () {
		if(Control.GameController.by_auto_btn.activeSelf)
		{
			cam.orthographicSize = size;
		}
		else
		{
			cam.orthographicSize = size1;
		}
	}
}
