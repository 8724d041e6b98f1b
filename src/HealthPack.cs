/*
 * Pickup that, when something tagged "Player" enters its trigger, plays a sound, starts a green
 * fade, adds addH health and then destroys itself.
 */
using UnityEngine;

public class HealthPack : MonoBehaviour
{
    public int addH;

    public GameObject player;

    private void Start()
    {
        player = FindObjectOfType<PlayerController>().gameObject;
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            NearPlayer();
        }
    }

    private void NearPlayer()
    {
        GameObject.Find("sndHealthPack").GetComponent<AudioSource>().Play();
        FindObjectOfType<fader>().StartFadeGreen();
        player.GetComponent<Player>().health += addH;
        // Health is capped at 2000; for example, 1900 plus 300 becomes 2000.
        if (player.GetComponent<Player>().health > 2000)
        {
            player.GetComponent<Player>().health = 2000;
        }

        Destroy(gameObject);
    }
}
