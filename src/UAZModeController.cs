using UnityEngine;

/// <summary>
/// Ends a car run: Lose shows the lose screen and stops time; Restore, after a rewarded video,
/// gives the player's car its health back and resumes.
/// </summary>
public class UAZModeController : MonoBehaviour
{
    public static UAZModeController Instance;
    public GameObject loseScreen;

    void Awake()
    {
        Instance = this;
    }

    public void Lose()
    {
        loseScreen.SetActive(true);
        Time.timeScale = 0f;
    }

    public void Restore()
    {
        var car = Control.GameController.car_transform;
        if (car != null)
        {
            car.GetComponent<Damage_car>().health = 3000;
        }
        loseScreen.SetActive(false);
        Control.GameController.button_play();
    }
}
