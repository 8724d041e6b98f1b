/*
 * Each frame, shows both buttons while any listed menu is active and hides them when none is.
 * SetActive is called only when the state changes.
 */
using UnityEngine;

public class ShowHide: MonoBehaviour {

public GameObject[] menu;
	
public GameObject btn1;
public GameObject btn2;
	
	private bool anyOpen;
	private int i;
	
	void Update () {
	
		// An empty menu array leaves anyOpen false, so the buttons stay hidden.
		anyOpen = false;

		foreach (GameObject m in menu)
		{
			if (m.activeSelf) anyOpen = true;
		}
		
		if (anyOpen) 
		{
			if (!btn1.activeSelf) btn1.SetActive(true);
			if (!btn2.activeSelf) btn2.SetActive(true);
		}
		else
		{
			if (btn1.activeSelf) btn1.SetActive(false);
			if (btn2.activeSelf) btn2.SetActive(false);
		}
	}
}
