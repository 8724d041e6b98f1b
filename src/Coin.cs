/*
 * A pickup that bobs and spins. When FPSController touches it, it adds addMoney to the
 * PlayerController, refreshes the score, plays sndCoin and removes itself.
 */
using UnityEngine;


public class Coin : MonoBehaviour {
    private float _phase;
    private float _y;
    public int addMoney;

    // Use this for initialization
    void Start() {
        _y = transform.position.y;
        // The 90-degree tilt about X turns local Z into a vertical axis, so the Z rotation in
        // Update spins the coin about the vertical.
        transform.Rotate(90, 0, 0);
    }

    void OnTriggerEnter(Collider coll) {
        if (coll.name == "FPSController") {
            coll.gameObject.GetComponent<PlayerController>().money += addMoney;
            coll.GetComponent<PlayerController>().UpdateScore();
            GameObject.Find("sndCoin").GetComponent<AudioSource>().Play();
            Destroy(gameObject);
        }
    }

    void Update() {
        _phase += Time.deltaTime * 2;
        // The phase grows by 2 per second, so the coin bobs 0.125 above and below its start height
        // about every 3.14 seconds.
        transform.position = new Vector3(transform.position.x, _y + Mathf.Sin(_phase) * 0.125f, transform.position.z);
        transform.Rotate(new Vector3(0, 0, 150 * Time.deltaTime));
    }
}
