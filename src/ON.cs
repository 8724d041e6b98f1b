using UnityEngine;

public class ON : MonoBehaviour {



    // Use this for initialization
    void Start() {
        // Keeps the screen awake; the object also survives scene loads.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(gameObject);
    }

}
