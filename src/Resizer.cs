using UnityEngine;

public class Resizer : MonoBehaviour {

	public GameObject[] btn;
	
	private Vector3[] startPositions;
	
	private float screenWidth;
	private float screenHeight;
	private float layoutAspect = 1f;
    private float screenAspect;
	
	public float w = 4;
	public float h = 3;
	
	
	public void ResizeGUI()
	{
		layoutAspect = w / h;

		screenWidth = Screen.width;
		screenHeight = Screen.height;
        
        screenAspect = screenWidth / screenHeight;

		for (int i = 0; i < btn.Length; i++) {
			// Only x is scaled, by the screen aspect relative to w:h. For example, a 4:3 layout
			// (layoutAspect 1.33) on 16:9 (1.78) moves x by about 1.33 times.
			btn [i].transform.position = new Vector3 (startPositions [i].x * screenAspect / layoutAspect, startPositions [i].y, startPositions [i].z);
		}
	}
	
	public void Awake()
	{
		// Positions are captured once, so each resize starts from the original layout instead of
		// compounding.
		startPositions = new Vector3[btn.Length];
		for (int i = 0; i < btn.Length; i++)
		{
		startPositions[i] = btn[i].transform.position;
		}
		ResizeGUI();
	}
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.U)) ResizeGUI();
	}
}
