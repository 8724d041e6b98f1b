using UnityEngine;

/// <summary>
/// Garage menu: GimmeMoney adds a rewarded video's money to the saved "money" the garage spends
/// and shows the new sum on the garage.
/// </summary>
public class UAZMenuManager : MonoBehaviour
{
    public static UAZMenuManager Instance;
    public int rewardMoney = 500;

    void Awake()
    {
        Instance = this;
    }

    public void GimmeMoney()
    {
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money", 0) + rewardMoney);
        var shop = FindObjectOfType<UAZShopController>();
        if (shop != null)
        {
            shop.UpdateMarket();
        }
    }
}
