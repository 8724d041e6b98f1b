/*
 * Runs the level-select menu. On start it sizes the per-location progress arrays in playerInfo
 * from the number of location buttons and fills them from PlayerPrefs. It then shows the main
 * menu, or the level list when a "levels" flag of 1 was left in PlayerPrefs. Picking a location
 * either starts survival or shows the level buttons, whose sprites reflect saved progress.
 * LoadLevel and LoadSurvival write all progress back to PlayerPrefs before loading the scene for
 * the chosen location.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
	//gui selectors
	public const int mainMenuSelector = 0;
	public const int locationsSelector = 1;
	public const int levelsSelector = 2;

	/// <summary>
	/// Set through SwitchSurvival. It decides whether SelectLocation loads survival at once or
	/// opens the level list.
	/// </summary>
	bool isSurvival = false;

	public RectTransform MainMenu;
	public RectTransform LocationsMenu;
	public RectTransform LevelMenu;

	public Sprite blocked;
	public Sprite unlocked;
	/// <summary>
	/// Indices 0 to 3 are the star counts read from PlayerPrefs, and index 4 is the icon for locked
	/// or missing levels.
	/// </summary>
	public Sprite[] star;

	public GameObject[] lvlButtons;
	/// <summary>
	/// Its length is the number of locations, and it sizes both progress arrays and the save and
	/// load loops.
	/// </summary>
	public GameObject[] locationButtons;

	public GameObject textLoading;
	public PlayerData playerInfo;

	void Start() {
		// Allocated before LoadPlayerData, which writes into these arrays by location index.
		playerInfo.LevelsCurrent = 
			new int[locationButtons.Length];
		
		playerInfo.LevelsEnded = 
			new int[locationButtons.Length];
		LoadPlayerData();

		// When the key is absent, no panel is chosen here. A stored 1 opens the level list once,
		// and resetting it to 0 makes later starts show the main menu.
		if (PlayerPrefs.HasKey("levels")  ) {
			if(PlayerPrefs.GetInt("levels",0)==1)
			{SelectMenu(levelsSelector);
			UpdateStars(lvlButtons.Length);
			PlayerPrefs.SetInt("levels",0);}
			else
			SelectMenu(mainMenuSelector);
		
				}
	}
	//Set active menu gui
	void SelectMenu(int menu) {
		// Exactly one panel is active for a known selector, and any other value hides all three.
		LevelMenu.gameObject.SetActive(
				menu == levelsSelector ? true : false);
		LocationsMenu.gameObject.SetActive(
				menu == locationsSelector ? true : false);
		MainMenu.gameObject.SetActive(
				menu == mainMenuSelector ? true : false);
	}

	void LoadPlayerData()
	{
		for (int j = 0; j < locationButtons.Length; j++) {
			// Keys carry the location index, so location 2 reads "LevelCurrent2" and
			// "LevelEnded2".
			if(PlayerPrefs.HasKey("LevelCurrent"+j))
				playerInfo.LevelsCurrent[j]= 
					PlayerPrefs.GetInt("LevelCurrent"+j);

			if(PlayerPrefs.HasKey("LevelEnded"+j))
			{
				playerInfo.LevelsEnded[j]=
					PlayerPrefs.GetInt("LevelEnded"+j);
			}
			//if don't have a level&mission data
			else{
				// A missing LevelEnded entry is forced to 0, while a missing LevelCurrent entry
				// keeps the array's default.
				playerInfo.LevelsEnded[j]=0;
			}
		}
		if(PlayerPrefs.HasKey ("Score"))
			playerInfo.Score=PlayerPrefs.GetInt("Score");
		if(PlayerPrefs.HasKey ("GAMEMODE"))
			playerInfo.GAMEMODE=PlayerPrefs.GetInt("GAMEMODE");
		if (PlayerPrefs.HasKey ("Location")) {
			playerInfo.Location=PlayerPrefs.GetInt("Location");
				}
	}

	public void SetGameMode(int mode){
		playerInfo.GAMEMODE = mode; 
	}

	public void SelectLocation(int locNum) {
		playerInfo.Location = locNum;
		if (isSurvival)
			LoadSurvival ();
		else {
			SelectMenu (levelsSelector);
			UpdateStars (lvlButtons.Length);
		}
	}
	//Save player data
	void SavePlayerData()
	{
		for (int i = 0; i < locationButtons.Length; i++) {
			// Writes the same keys LoadPlayerData reads, one pair per location.
			PlayerPrefs.SetInt("LevelCurrent"+i, 
				playerInfo.LevelsCurrent[i]);
			PlayerPrefs.SetInt("LevelEnded"+i,
				playerInfo.LevelsEnded[i]);
		}
		PlayerPrefs.SetInt("Score",playerInfo.Score);
		PlayerPrefs.SetInt("GAMEMODE",playerInfo.GAMEMODE);
		PlayerPrefs.SetInt("Location",playerInfo.Location);
	}
	//Load Level (scene)
	public void LoadLevel(int levelID)
	{
		int locId = playerInfo.Location;
		// A level opens only if it is at most one past the last finished level and within the
		// location's maximum. With LevelsEnded 3 and LevelsMax 10, levels up to 4 load, and 5 is
		// ignored without feedback.
		if (levelID <= playerInfo.LevelsEnded[locId]+1 && levelID <= playerInfo.LevelsMax[locId]) {
						
						playerInfo.LevelsCurrent [locId] = levelID; 
						
						//Save player options
						SavePlayerData ();
						//Show text loading panel
						textLoading.SetActive (true);
						Debug.Log ("Loading level " + levelID + " in location " + locId);
						// The scene name comes from the location alone, so location 0 loads
						// "game1". The chosen level reaches it only through the saved LevelCurrent
						// value.
						Application.LoadLevel ("game" + (playerInfo.Location + 1));
				}
		}

	public void SwitchSurvival(bool on){isSurvival = on;}

	public void LoadSurvival()
	{
				int locId = playerInfo.Location;
						Debug.Log("SURVIVAL MODE ACTIVATED");
						// Stores 10 as this location's current level before saving, which sets it
						// apart from the levels that LoadLevel picks.
						playerInfo.LevelsCurrent [locId] = 10;
						//Save player options
						SavePlayerData ();
						//Show text loading panel
						textLoading.SetActive (true);
						//Load current selected level
						Application.LoadLevel ("game" + (playerInfo.Location + 1));
		}

	//Update stars
	void UpdateStars(int n) {
		int locId = playerInfo.Location;
		for (int i = 0; i < n; i++) {
						// Button i stands for level i + 1. With LevelsEnded 3, buttons 0 to 3 are
						// open, button 3 is the next unplayed level, and buttons 4 and up are
						// locked.
						if (i > playerInfo.LevelsEnded [locId] || i >= playerInfo.LevelsMax [locId]) {
				// Если уровня не существует или он заблокирован
								lvlButtons [i].transform.FindChild ("Image").GetComponent<Image> ().sprite = star [4];
								lvlButtons [i].transform.FindChild ("Text").gameObject.SetActive (false);
								lvlButtons [i].GetComponent<Image> ().sprite = blocked;
						} else if (i == playerInfo.LevelsEnded [locId]) {
								lvlButtons [i].transform.FindChild ("Image") .GetComponent<Image> ().sprite = star [0];
								lvlButtons [i].transform.FindChild ("Text").gameObject.SetActive (true);
								lvlButtons [i].GetComponent<Image> ().sprite = unlocked;
						} else {
								int starID = 0;
				
								// Key of a finished level's stars, for example "lvl0_2" for the
								// second level of location 0.
								string stringID = "lvl" + locId + "_" + (i + 1);
								if (PlayerPrefs.HasKey (stringID)) {
										starID = PlayerPrefs.GetInt (stringID);
								}
				
								// Выводим звезды, если > и < существует
								if (starID >= 0 && starID < 4) {
										lvlButtons [i].transform.FindChild ("Image").GetComponent<Image> ().sprite = star [starID];
								}
				
				
								lvlButtons [i].transform.FindChild ("Text").gameObject.SetActive (true);
								lvlButtons [i].GetComponent<Image> ().sprite = unlocked;
						}
				}
		}
	
	public void OpenGameURL(string sURL)
	{
		// Passes the string to Unity unchanged.
		Application.OpenURL (sURL);
	}

	
}
