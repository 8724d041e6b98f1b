using UnityEngine;

/// <summary>
/// Rewarded-video button: a click makes a GBNHZshowReward for this button's reward and shows the
/// loading sign until that ad is shown or given up.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour
{
    public int rewardType;
    public GameObject loading;

    public void ShowReward()
    {
        loading.SetActive(true);
        var reward = new GameObject("GBNHZshowReward").AddComponent<GBNHZshowReward>();
        reward.btn = gameObject;
        reward.rewardType = rewardType;
    }

    public void EndLoading()
    {
        loading.SetActive(false);
    }
}
