/*
 * A turret that fires when an object tagged "Player" enters its trigger while canFire is set. It
 * turns the firepoint's parent toward that object, launches bulletPrefab along -firepoint.forward,
 * and then waits 40 frames. The reload counts down only while isActive is set and the parent's
 * Rigidbody is kinematic. While that body is non-kinematic, firing stays off.
 */
using UnityEngine;

public class fireturrel : MonoBehaviour {

	public GameObject bulletPrefab; //бомба из которой удлаят

	public float weaponGranade_force;
	public float weaponGranade_forceH;
	public float weaponGranade_rotation;
	
	
	public bool canFire;
	public Transform firepoint;
	int reloadFrames;

	public bool isActive;

	// Use this for initialization
	void Start () {
		canFire = true;
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && canFire)
        {
            firepoint.parent.LookAt(col.gameObject.transform);
            Debug.Log("Fire");

            GameObject _bullet;
            // The spawn offset and the force both use -firepoint.forward, placing the projectile
            // 10 units behind the firepoint's facing.
            _bullet = (GameObject)Instantiate(bulletPrefab, firepoint.position + firepoint.forward * -10f, transform.rotation);

            _bullet.GetComponent<Rigidbody>().AddForce(firepoint.forward * weaponGranade_force * -1f + new Vector3(0, 0.5f, 0) * weaponGranade_forceH);


            if (weaponGranade_rotation != 0)
            {
                float torqueX = Random.Range(-1f, 1f) * weaponGranade_rotation;
                float torqueY = Random.Range(-1f, 1f) * weaponGranade_rotation;
                float torqueZ = Random.Range(-1f, 1f) * weaponGranade_rotation;
                _bullet.GetComponent<Rigidbody>().AddTorque(new Vector3(torqueX, torqueY, torqueZ));
            }

            _bullet.transform.LookAt(firepoint.forward * 5f + firepoint.position);
            canFire = false;
            // The reload is counted in Update frames, so its real duration depends on frame rate.
            reloadFrames = 40;
        }
	}

    void Update()
    {
        if (isActive)
        {
            if (transform.parent.GetComponent<Rigidbody>().isKinematic)
            {

                
                reloadFrames--;
			if(reloadFrames<=0 && !canFire)
                {
                    canFire = true;
                }

            }
            else
            {
                // The Rigidbody removed here is the one on this object, not on the parent.
                canFire = false;
                Destroy(transform.GetComponent<Rigidbody>());
		}
	}
}

}
