using UnityEngine;

/// <summary>
/// Puts the chosen skin on the garage car's skinned mesh, as MaterialChanger does.
/// </summary>
public class UAZMaterialController : MaterialChanger
{
    public void ChangeMaterial(Material material)
    {
        ChandeMaterial(material);
    }
}
