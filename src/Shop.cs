using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Weapon shop: shows the player's money and each weapon's spare magazines. An item button buys a
/// magazine for its weapon (loading an empty gun); ammo and money are saved per location.
/// </summary>
public class Shop : MonoBehaviour
{
    public Text money;
    public Text[] ammo;
    public int[] price;

    PlayerController pc;
    WeaponController wc;

    void Start()
    {
        pc = FindObjectOfType<PlayerController>();
        wc = pc.GetComponent<WeaponController>();
    }

    public void Open()
    {
        money.text = pc.money.ToString();
        for (int i = 0; i < ammo.Length; i++)
        {
            ammo[i].text = wc.weapons[i].bulletsMag.ToString();
        }
    }

    public void Buy(int id)
    {
        if (pc.money >= price[id])
        {
            pc.money -= price[id];
            wc.weapons[id].bulletsMag++;
            if (wc.weapons[id].bulletsInMag <= 0)
            {
                wc.weapons[id].WeaponRechargeNow();
            }
            pc.UpdateScore();
            Open();
        }
    }

    /// <summary>
    /// Same keys as GameController.LoadMenu: "w1".."w7" and "Score", suffixed with the location.
    /// </summary>
    public void SaveShopPrefs()
    {
        var loc = PlayerPrefs.GetInt("Location", 1);
        for (int i = 0; i < 7; i++)
        {
            PlayerPrefs.SetInt("w" + (i + 1) + loc, wc.weapons[i].bulletsMag);
        }
        PlayerPrefs.SetInt("Score" + loc, pc.money);
    }
}
