using UnityEngine;

/// <summary>
/// Traffic light that turns red and back every switchTime seconds.
/// </summary>
public class TrafficLight : MonoBehaviour
{
    public bool redLight;
    public float switchTime = 10f;
    float _t;

    void Update()
    {
        _t += Time.deltaTime;
        if (_t > switchTime)
        {
            _t = 0f;
            redLight = !redLight;
        }
    }
}
