using UnityEngine;

/// <summary>
/// One location of the city level: the prefab InitScene places and its sky.
/// </summary>
[System.Serializable]
public class LocationData
{
    public GameObject levelPrefab;
    public Material skybox;
}
