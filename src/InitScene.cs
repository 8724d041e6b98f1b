/*
 * In Awake, instantiates the saved location's level prefab and applies its skybox if one is set.
 */
using UnityEngine;

public class InitScene : MonoBehaviour
{
    public int location;

    public LocationData[] locationData;

    private void Awake()
    {
        if (PlayerPrefs.HasKey("Location"))
        {
            location = PlayerPrefs.GetInt("Location");
        }

        if (locationData.Length > 0)
        {
            // An index past the end falls back to the last entry; for example, 5 with three
            // entries becomes 2.
            if (location >= locationData.Length)
            {
                location = locationData.Length - 1;
            }

            Instantiate(locationData[location].levelPrefab);
            if (locationData[location].skybox != null)
            {
                RenderSettings.skybox = locationData[location].skybox;
            }
        }
    }
}
