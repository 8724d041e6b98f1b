/*
 * Runs a shop screen that sells four upgrade stats and vehicle skins, keeping money, stat levels
 * and skin ownership in PlayerPrefs. OnEnable fills the skin price table and calls UpdateMarket,
 * which redraws every value from the saved data; each purchase and each page change calls it
 * again, so the screen follows what is stored. NextPage and PrevPage cycle currentPage over the
 * materials array and show that material through ShowPage. A skin's price depends on how many
 * skins are already owned, not on which skin is bought.
 */
using UnityEngine.UI;
using UnityEngine;

public class UAZShopController : MonoBehaviour {
	public Text moneyValue, skinPrice, moneyModeText;

	public GameObject buyButton;
	public GameObject skinPriceHolder;

	public UAZMaterialController material;

	public Material[] materials;

	public int numberOfSkins;

	public UAZFillBar[] bars;

	private int[] skinPrices;
	public int currentPage, pageCount;

	// Use this for initialization
	void OnEnable () {
		// Indexed by the count of owned skins among slots 0 to 5, so seven entries cover counts 0
		// to 6; for example, two owned skins make the next one cost 750.
		skinPrices = new int[]{500, 500, 750, 1200, 1800, 2700, 0};
		UpdateMarket ();
	}

	public void UpdateMarket(){
		moneyValue.text = PlayerPrefs.GetInt ("money", 0).ToString ();
		moneyModeText.text = PlayerPrefs.GetInt ("money", 0).ToString ();

		// NextPage and PrevPage wrap with this value, so it must be set here before any paging
		// happens.
		pageCount = materials.Length;
	
		buyButton.SetActive (false);

		// Each level from 0 to 5 fills its bar by level times 0.2, so level 5 shows a full bar.
		bars [0].SetValue (PlayerPrefs.GetInt ("UAZSpeedLevel", 0) * 0.2f);
		bars [1].SetValue (PlayerPrefs.GetInt ("UAZFrictionLevel", 0) * 0.2f);
		bars [2].SetValue (PlayerPrefs.GetInt ("UAZWheelLevel", 0) * 0.2f);
		bars [3].SetValue (PlayerPrefs.GetInt ("UAZHealthLevel", 0) * 0.2f);

		// The label shows the next level's price with the same formula BuyStat charges; at speed
		// level 2 that is 2*400+400 = 1200.
		if (PlayerPrefs.GetInt ("UAZSpeedLevel", 0) < 5)
			bars [0].valueText.text = (PlayerPrefs.GetInt ("UAZSpeedLevel", 0) * 400 + 400).ToString ();
		else
			bars [0].valueText.text = "SOLD";
		if (PlayerPrefs.GetInt ("UAZFrictionLevel", 0) < 5)
			bars [1].valueText.text = (PlayerPrefs.GetInt ("UAZFrictionLevel", 0) * 500 + 500).ToString ();
		else
			bars [1].valueText.text = "SOLD";
		if (PlayerPrefs.GetInt ("UAZWheelLevel", 0) < 5)
			bars [2].valueText.text = (PlayerPrefs.GetInt ("UAZWheelLevel", 0) * 300 + 300).ToString ();
		else
			bars [2].valueText.text = "SOLD";
		if (PlayerPrefs.GetInt ("UAZHealthLevel", 0) < 5)
			bars [3].valueText.text = (PlayerPrefs.GetInt ("UAZHealthLevel", 0) * 300 + 300).ToString ();
		else
			bars [3].valueText.text = "SOLD";

		// When the skin on the current page is already owned, its buy button and price are hidden.
		if (PlayerPrefs.GetInt("UAZSkin_sold_" + currentPage, 0) == 1) {
			buyButton.SetActive (false);
			skinPriceHolder.SetActive (false);
		} else {
			buyButton.SetActive (true);
			skinPriceHolder.SetActive (true);
		}

		numberOfSkins = 0;
		// Only slots 0 to 5 are counted, matching the six paid entries in skinPrices.
		for (int i = 0; i < 6; i++) {
			if (PlayerPrefs.GetInt ("UAZSkin_sold_" + i, 0) == 1)
				numberOfSkins++;
		}

		skinPrice.text = skinPrices [numberOfSkins].ToString ();
	}

	void ShowPage(int p){
		material.ChangeMaterial (materials [p]);
		UpdateMarket ();
	}

	public void ChooseSkin(){
		PlayerPrefs.SetInt ("UAZCurrentSkin", currentPage);
	}

	public void BuyStat(int num){
		string key = string.Empty;
		// Any other num leaves key empty, so the purchase reads and writes a key with an empty
		// name.
		int price = 99999;
		switch(num){
		case 0:
			key = "UAZSpeedLevel";
			price = PlayerPrefs.GetInt (key, 0) * 400 + 400;
			break;
		case 1:
			key = "UAZFrictionLevel";
			price = PlayerPrefs.GetInt (key, 0) * 500 + 500;
			break;
		case 2:
			key = "UAZWheelLevel";
			price = PlayerPrefs.GetInt (key, 0) * 300 + 300;
			break;
		case 3:
			key = "UAZHealthLevel";
			price = PlayerPrefs.GetInt (key, 0) * 300 + 300;
			break;
		}

		// This is the level being bought; for health at level 4 it is 5 at price 1500, while at
		// level 5 it becomes 6 and the purchase is refused.
		int level = PlayerPrefs.GetInt (key, 0) + 1;

		int money = PlayerPrefs.GetInt ("money", 0);

		print (money + "  " + price);

		if (level < 6) {
			if (money >= price) {
				money -= price;
				PlayerPrefs.SetInt ("money", money);
				PlayerPrefs.SetInt (key, level);
			}
		} else {
			//SOLD
		}

		// The screen is refreshed whether or not anything was bought.
		UpdateMarket ();
	}

	public void BuyItem(){
		// The price comes from numberOfSkins as counted by the last UpdateMarket call; the
		// deduction uses the same old count, and UpdateMarket then recounts.
		if (PlayerPrefs.GetInt ("UAZSkin_sold_" + currentPage, 0) == 0 && PlayerPrefs.GetInt ("money", 0) >= skinPrices[numberOfSkins]) {
			PlayerPrefs.SetInt ("UAZSkin_sold_" + currentPage, 1);
			PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money", 0) - skinPrices[numberOfSkins]);
			UpdateMarket ();
		}
	}
		
	public void NextPage(){
		currentPage = (currentPage + 1) % pageCount;
		ShowPage (currentPage);	
	}
	public void PrevPage(){
		// Adding pageCount before the modulo keeps the result non-negative, because C# % keeps the
		// sign; with 4 pages, page 0 goes to (0-1+4)%4 = 3.
		currentPage = (currentPage - 1 + pageCount) % pageCount;
		ShowPage (currentPage);
	}
}
