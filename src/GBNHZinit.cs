/*
 * Starts the Heyzap SDK when the scene starts, opens its mediation test suite if testAds is set,
 * then prefetches an interstitial.
 */
using UnityEngine;

public class GBNHZinit : MonoBehaviour
{
	public bool testAds;
	
	// Use this for initialization
	void Start ()
	{
		Heyzap.HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", 1);
		Debug.Log("HEYZAP IS LOADED");
		
		if (testAds) {
			Heyzap.HeyzapAds.ShowMediationTestSuite();
		}
		
		Heyzap.HZInterstitialAd.Fetch();
	}
}
