using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage stat bar: fill is scaled along x from 0 (empty) to 1 (full); valueText shows the price.
/// </summary>
public class UAZFillBar : MonoBehaviour
{
    public Transform fill;
    public Text valueText;

    public void SetValue(float value)
    {
        fill.localScale = new Vector3(value, fill.localScale.y, fill.localScale.z);
    }
}
