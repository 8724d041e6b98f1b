using UnityEngine;

/// <summary>
/// Holds the blood prefabs that bots, pedestrians and bullets spawn on a hit.
/// </summary>
public class prefabmaster : MonoBehaviour
{
    public GameObject bloodman;
    public GameObject bloodwoman;
}
