using UnityEngine;

/// <summary>
/// Parent of the mission objects: a mission that is taken hides the others until it ends.
/// </summary>
public class missioncontroller : MonoBehaviour
{
    public void HideOther(GameObject mission)
    {
        foreach (Transform m in transform)
        {
            if (m.gameObject != mission)
            {
                m.gameObject.SetActive(false);
            }
        }
    }

    public void ShowAll()
    {
        foreach (Transform m in transform)
        {
            m.gameObject.SetActive(true);
        }
    }
}
