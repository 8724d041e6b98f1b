/*
 * Scales a red and a white bar to show the parent Player's health as a fraction of its health at
 * Start, and turns the bar to match the main camera's rotation.
 */
using UnityEngine;

public class BotHPBar : MonoBehaviour
{
	public Player bot;
	public Transform camTrf;
	public Renderer rend;
	public Transform redBar;
	public Transform whiteBar;
	public float percentage;
	public int starthealth;

	// Use this for initialization
	void Start()
	{
		if (bot == null)
		{
			bot = GetComponentInParent<Player>();
		}
		if (camTrf == null)
		{
			camTrf = Camera.main.transform;
		}
		if (rend == null)
		{
			rend = GetComponentInChildren<Renderer>();
		}
		starthealth = bot.health;
	}

	// Update is called once per frame
	void Update()
	{

		if (rend.isVisible)
		{
			// With 30 of 120 health, red scales to 0.25 and white to 0.75. A starthealth of zero
			// gives an infinite or NaN fraction.
			percentage = (float)bot.health / starthealth;
			redBar.localScale = new Vector3(percentage, redBar.localScale.y, redBar.localScale.z);
			whiteBar.localScale = new Vector3(1f - percentage, redBar.localScale.y, redBar.localScale.z);

			transform.rotation = camTrf.rotation;
		}
	}
}
