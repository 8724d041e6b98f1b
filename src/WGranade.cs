using UnityEngine;

/// <summary>
/// Thrown grenade: the barrel's explosion (Wbarrel), set off by the first impact instead of by
/// damage. Like a barrel it carries a Player component whose health Wbarrel watches.
/// </summary>
public class WGranade : Wbarrel
{
    void OnCollisionEnter(Collision coll)
    {
        GetComponent<Player>().health = 0;
    }
}
