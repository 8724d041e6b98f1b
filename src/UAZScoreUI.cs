using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the last change of score, e.g. "-5", on this object's Text.
/// </summary>
public class UAZScoreUI : MonoBehaviour
{
    public void PlusScore(int n)
    {
        GetComponent<Text>().text = (n > 0 ? "+" : "") + n;
    }
}
