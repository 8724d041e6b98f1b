/*
 * Runs interstitial ads on a countdown of unscaled time. Enabling the component arms a show
 * attempt, which fires once an ad is available and then repeats every updatetime seconds. While an
 * ad is on screen, the game is paused and muted.
 */
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    public bool showOnEnable = true;
    public float loadtime = 1f;
    public float updatetime = 120;
    public float t = 0;

	private bool isPause = false;

	void Awake()
	{
        // Only the show and hide states act: show pauses the game, and hide unpauses it and
        // fetches the next ad.
        Heyzap.HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
            if (adState.Equals("show")) PauseOn();
			if (adState.Equals("hide")) {PauseOff(); Heyzap.HZInterstitialAd.Fetch();}
            if (adState.Equals("click"))
            {
            }

            if (adState.Equals("failed"))
            {
            }

            if (adState.Equals("available"))
            {
            }

            if (adState.Equals("fetch_failed"))
            {
            }

            if (adState.Equals("audio_starting"))
            {
            }

            if (adState.Equals("audio_finished"))
            {
            }
        };
        Heyzap.HZInterstitialAd.SetDisplayListener(listener);
	}
	
	void OnEnable ()
	{
	    t = updatetime;

        if (showOnEnable) Show();
		Heyzap.HZInterstitialAd.Fetch();
	}

	void PauseOn()
	{
		// Remembers a pause that was already in effect, so PauseOff puts it back instead of
		// resuming play.
		if (Time.timeScale == 0) isPause = true;
		Time.timeScale = 0;
		AudioListener.volume = 0;
	}

	void PauseOff()
	{
		Time.timeScale = 1;
		if (isPause) 
		{
			Time.timeScale = 0;
			isPause = false;
		}
		AudioListener.volume = 1;
	}

	public void Show()
	{
		print("Show ADS");
        t = loadtime;
	}

    public void ShowNow()
    {
        print("Show ADS");
        
		if (Heyzap.HZInterstitialAd.IsAvailable()) 
		{
			t = updatetime;
            Heyzap.HZInterstitialAd.Show();
		}
    }
	
	 void Update ()
	{
	    // Unscaled time keeps the countdown running while timeScale is 0.
	    t -= Time.unscaledDeltaTime;
	    if (t < 0)
	    {
			if (Heyzap.HZInterstitialAd.IsAvailable()) 
            {
	            t = updatetime;
                Heyzap.HZInterstitialAd.Show();
            }

            // If no ad arrives, the attempt is dropped at 1.2 × loadtime past zero. With loadtime
            // 1, that is about 2.2 s after Show, and then it waits updatetime again.
            if (t < - 1.2f * loadtime)
                t = updatetime;
	    }
	}
}
