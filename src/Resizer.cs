using UnityEngine;

public class Resizer : MonoBehaviour {

	public GameObject[] btn;
	
	private Vector3[] vbtn;
	
	private float cw;
	private float ch;
	private float k = 1f;
    private float ck;
	
	public float w = 4;
	public float h = 3;
	
	
	public void ResizeGUI()
	{
		k = w / h;

		cw = Screen.width;
		ch = Screen.height;
        
        ck = cw / ch;

		for (int i = 0; i < btn.Length; i++) {
			// Only x is scaled, by the screen aspect relative to w:h. For example, a 4:3 layout (k
			// 1.33) on 16:9 (1.78) moves x by about 1.33 times.
			btn [i].transform.position = new Vector3 (vbtn [i].x * ck / k, vbtn [i].y, vbtn [i].z);
		}
	}
	
	public void Awake()
	{
		// Positions are captured once, so each resize starts from the original layout instead of
		// compounding.
		vbtn = new Vector3[btn.Length];
		for (int i = 0; i < btn.Length; i++)
		{
		vbtn[i] = btn[i].transform.position;
		}
		ResizeGUI();
	}
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.U)) ResizeGUI();
	}
}
