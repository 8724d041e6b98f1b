/*
 * Shows a rewarded ad soon after it is created. Awake fetches an ad and starts a 3.5 s countdown,
 * and Update polls for the ad during the last 2 s. Either way it calls EndLoading on btn's
 * GBNHZbtnReward and destroys itself. When the ad hides, the game is unpaused and rewardType picks
 * the reward.
 */
using UnityEngine;

public class GBNHZshowReward : MonoBehaviour
{
	public GameObject btn;
	
	public int rewardType; // 0.get money // 1.restore
	
	private bool showOnEnable = true;

    private float loadtime = 3.5f;
    private float updatetime = 10000;
	
    private float t = 0;
	
	private bool isPause = false;
	
	void Awake()
	{
		loadtime = 3.5f;
		updatetime = 10000;
		ShowReward();
	}
	
	void Start()
	{
		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show")) PauseOn();
			if (adState.Equals("hide")) 
			{
                PauseOff(); 
				// The reward is granted on hide: 0 calls GimmeMoney, 1 calls Restore, and any
				// other value gives nothing.
				if (rewardType == 0) UAZMenuManager.Instance.GimmeMoney(); else if (rewardType == 1) UAZModeController.Instance.Restore();
			}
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
		Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
	}
	
	void PauseOn()
	{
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
    
	public void ShowReward()
    	{
		t = loadtime;
		Heyzap.HZIncentivizedAd.Fetch();
    	}
	
	void Update ()
	{
		t -= Time.unscaledDeltaTime;
		// Polling begins 1.5 s in, once t drops below 2. If t reaches below 0 with no ad, the
		// component gives up.
		if (t < 2)
		{
			if (t < 0) 
			{
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}

			if (Heyzap.HZIncentivizedAd.IsAvailable())
			{
				t = updatetime;
				Heyzap.HZIncentivizedAd.Show();
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
		}
	}
}
