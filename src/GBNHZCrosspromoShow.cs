using UnityEngine;

/// <summary>
/// Shows one cross-promo interstitial after loadTimer seconds, then removes itself.
/// </summary>
public class GBNHZCrosspromoShow : MonoBehaviour
{
	public float loadTimer = 1f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Unscaled time so the countdown still runs while the game is paused.
		loadTimer -= Time.unscaledDeltaTime;		
		if (loadTimer < 0f)
		{
			Heyzap.HZInterstitialAd.ShowWithOptions(new Heyzap.HZShowOptions { Tag = "crosspromo" });
			// Fetch right after showing so the next crosspromo request has an ad ready.
			Heyzap.HZInterstitialAd.Fetch("crosspromo");
			Destroy(gameObject);
		}
	}
}
