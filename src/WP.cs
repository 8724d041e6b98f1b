using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Traffic waypoint: a car that reaches it drives on to one of next_wps at random.
/// </summary>
public class WP : MonoBehaviour
{
    public List<GameObject> next_wps = new List<GameObject>();
}
