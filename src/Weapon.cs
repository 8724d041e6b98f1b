/*
 * Drives one weapon's firing cycle. Fire starts the FireAction coroutine only while the weapon is
 * active and canFire is set. FireAction spends a round through FireType and, after shootDelay,
 * either re-enables firing or starts WeaponRecharge when the magazine is empty. FireType either
 * raycasts and subtracts health from the hit object by its tag (weaponType 1) or throws a physics
 * projectile (weaponType 2). bulletsInMag counts loaded rounds, bulletsMag counts spare magazines,
 * and canFire is the lock these coroutines share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Weapon : MonoBehaviour {
    public bool isBot;

    public bool hasSound;
    public bool isActive;

    public string weaponName;
    public int energy;
    public int bulletsInMag;
    /// <summary>
    /// Spare magazines: each reload consumes one and refills bulletsInMag to bulletsMagSize.
    /// </summary>
    public int bulletsMag;
    public int bulletsMagSize;

    public float shootDelay;
    public float rechargeDelay;

    /// <summary>
    /// Cleared while a shot or reload is in progress so that Fire ignores further calls; it is set
    /// again when the shot delay ends or a reload completes.
    /// </summary>
    public bool canFire = true;


    public GameObject weaponObject;

    private AudioSource sound;
    public AudioClip soundFire;
    public AudioClip soundRecharge;

    public int weaponType;

    public float weaponGranade_force;
    public float weaponGranade_forceH;
    public float weaponGranade_rotation;

    public GameObject bulletPrefab; //бомба из которой удлаят

    public bool isFlare;
    public WeaponController wp;
    /// <summary>
    /// Counted in frames, not seconds: each Update decrements it, and the shared flare object is
    /// hidden once it reaches zero.
    /// </summary>
    int flareTime;
    public float OFFSET;

    public bool recharging;

    public bool isMiniGun;
    public Transform MiniGun_gun;
    public float MiniGun_speed;
    /// <summary>
    /// Current spin in degrees per frame; each shot raises it, each Update decays it, and it is
    /// capped at MiniGun_speed.
    /// </summary>
    float _minigunSpin;

    public bool fireBall;
    public GameObject fireP;
    float _fireBallTime;
    /// <summary>
    /// Seconds that fireP stays visible after each shot.
    /// </summary>
    float _fireBallTimeMax = 0.1f;

    aim sanar;

    public Transform target;


    // Use this for initialization
    void Start()
    {
        sound = GetComponent<AudioSource>();

        sanar = FindObjectOfType<aim>();
    }

    public void SetActive(bool on)
    {
        if (on) { isActive = true; }
        else { isActive = false; }
        weaponObject.SetActive(on);
    }

    public void Fire()
    {
        if (isActive && canFire)
        {
            // StartCoroutine runs FireAction up to its first yield before returning, so with
            // rounds loaded canFire is already cleared and a second call in the same frame does
            // nothing.
            StartCoroutine("FireAction");
        }
    }

    IEnumerator FireAction()
    {
        if (bulletsInMag > 0)
        {
            canFire = false;

            if (fireBall)
            {
                _fireBallTime = _fireBallTimeMax;
                // The int overload of Random.Range excludes its maximum, so the flash is rolled 0
                // to 179 degrees about Z.
                fireP.transform.Rotate(0f, 0f, Random.Range(0, 180));
                fireP.SetActive(true);
            }

            if (hasSound)
            {
                // The clip is reassigned only when the names differ, which restores the fire sound
                // after a reload sound has played.
                if (sound.clip.name != soundFire.name)
                {
                    sound.clip = soundFire;
                }
                sound.Play();
            }

            FireType();

            // The round is deducted only after the delay, so the count drops one shootDelay after
            // the shot.
            yield return new WaitForSeconds(shootDelay);

            bulletsInMag = bulletsInMag - 1;

            // With bulletsMagSize 8 the weapon fires eight shots, and the eighth starts the reload
            // instead of re-enabling fire.
            if (bulletsInMag == 0)
            {
                StartCoroutine("WeaponRecharge");
                Debug.Log("recharging...");
            }
            else
            {
                canFire = true;
            }
        }

        else
        {
            // With an empty magazine this plays the reload clip without checking hasSound, and
            // canFire is left as it was.
            sound.clip = soundRecharge;
            sound.Play();
        }
    }

    /// <summary>
    /// Refills the loaded rounds without spending a spare magazine, provided at least one spare
    /// remains. It is called after saved ammo is loaded and when a hitscan shot throws.
    /// </summary>
    public void WeaponFix()
    {
        if (bulletsMag > 0)
        {
            bulletsInMag = bulletsMagSize;
         
            if(gameObject.name=="w4"){

                Debug.LogError("bulletsInMag");
            }

         
        }
    }

    /// <summary>
    /// An immediate reload: unlike WeaponRecharge, it skips the animation and the recharging flag.
    /// </summary>
    public void WeaponRechargeNow()
    {
        if (bulletsMag > 0)
        {
            bulletsMag--;
            canFire = true;
            bulletsInMag = bulletsMagSize;
            Debug.LogError("Recharged!!!");
        }
    }

    IEnumerator WeaponRecharge()
    {
        canFire = false;
        recharging = true;
        if (hasSound && sound.clip.name != soundRecharge.name)
        {
            sound.clip = soundRecharge;

        }
        if (hasSound)
        {
            sound.Play();
        }

        // The saved position makes the dip-and-rise animation end exactly where it started,
        // regardless of float accumulation.
        Vector3 pos = transform.localPosition;

        // With rechargeDelay 2 the loop steps i by 0.4 up to 1, giving about five waits of 0.1 s,
        // each moving the weapon 0.05 units. The dip and the rise together therefore take about
        // half of rechargeDelay.
        for (float i = 0; i < rechargeDelay / 2; i += rechargeDelay / 10)
        {
            transform.localPosition += new Vector3(0, -0.05f * rechargeDelay / 2, 0);
            yield return new WaitForSeconds(rechargeDelay / 20);
        }
        for (float i = 0; i < rechargeDelay / 2; i += rechargeDelay / 10)
        {
            transform.localPosition += new Vector3(0, 0.05f * rechargeDelay / 2, 0);
            yield return new WaitForSeconds(rechargeDelay / 20);
        }


        transform.localPosition = pos;

        // With no spare magazine left, canFire stays false and recharging stays true. The weapon
        // is then locked until WeaponRechargeNow runs with ammo available.
        if (bulletsMag > 0)
        {
            bulletsMag = bulletsMag - 1;
            canFire = true;
            bulletsInMag = bulletsMagSize;
            recharging = false;
        }
    }

    void Update()
    {
        if (isActive)
        {
            if (isMiniGun)
            {
                // Decays by 1.5% per frame, not per second, so how fast the barrel slows depends
                // on frame rate.
                _minigunSpin *= 0.985f;
                if (_minigunSpin > MiniGun_speed) { _minigunSpin = MiniGun_speed; }

                MiniGun_gun.Rotate(0, _minigunSpin, 0);
            }
            if (fireBall && _fireBallTime > 0f)
            {
                _fireBallTime -= Time.deltaTime;
                if (_fireBallTime <= 0f) { fireP.SetActive(false); }
            }
        }
        // Runs even when the weapon is inactive, so a flare shown by this weapon still times out
        // after switching away.
        if (isFlare)
        {
            if (flareTime > 0)
            {
                flareTime--;
            }
            else if (wp.fireFlare.activeSelf)
            {
                wp.fireFlare.SetActive(false);
            }
        }
    }

    void FireType()
    {
        // weaponType 1 is a hitscan shot and weaponType 2 launches bulletPrefab; any other value
        // fires nothing.
        if (weaponType == 1)
        {
            if (isMiniGun)
            {
                _minigunSpin += 1.75f;
            }
            try
            {
                Vector3 direction;
                // The player's weapon aims at target when aim has set one; bots always shoot along
                // transform.forward.
                if (!isBot)
                {
                    if (target != null)
                    {
                        direction = -gameObject.transform.position + target.position;
                        direction.Normalize();
                    }
                    else
                    {
                        direction = transform.forward;
                    }
                }
                else
                {
                    direction = transform.forward;
                }

                float rrr1 = Random.Range(-1f, 1f) * OFFSET;
                float rrr2 = Random.Range(-1f, 1f) * OFFSET;
                float rrr3 = Random.Range(-1f, 1f) * OFFSET;
                Ray ray = new Ray(transform.position, direction);
                RaycastHit hit;
                // Range is 1000 units; a miss costs only the round.
                if (Physics.Raycast(ray, out hit, 1000f))
                {
                    Debug.DrawLine(ray.origin, hit.point, Color.red, 0.1f);

                    if (isBot)
                    {
						if (hit.collider.tag == "Player")
						{
							// Bots damage the player only while the by_auto_btn object is
							// inactive. With energy 20 the roll is Random.Range(10, 45), giving 10
							// to 44. The screen flash runs either way.
							if(!FindObjectOfType<Control>().by_auto_btn.activeSelf)
							{
								hit.transform.GetComponent<Player>().health -= Random.Range(energy / 2, energy + energy + energy / 4);
								
							}
							FindObjectOfType<fader>().StartFade();
						}
								else if (hit.collider.tag == "car") {
										// With energy 32 the roll is Random.Range(32, 34), giving
										// 32 or 33.
										hit.transform.GetComponent<Damage_car> ().health -= Random.Range (energy, energy + (energy / 16));
                                } else
                                if (isFlare)
                                {
                                    flareTime = 10;
                                    if (!wp.fireFlare.activeSelf) { wp.fireFlare.SetActive(true); }

                                    wp.fireFlare.transform.position = hit.point;
                                    }

                            } else
				        {
                            if (hit.collider.tag == "bot")
                        { 
                            // With energy 20 the roll is Random.Range(20, 25), giving 20 to 24.
                            // Each hit also raises the shared aggression counter.
                            hit.transform.GetComponent<Player>().health -= Random.Range(energy, energy + (energy / 4));
							Control.GameController.aggression++;

							
							// The blood effect is spawned only for targets without a Car
							// component, 0.8 units above the target's origin.
							if(hit.transform.GetComponent<Car>() == null){
							
							GameObject go = Instantiate(GameObject.Find("prefabmaster").GetComponent<prefabmaster>().bloodman);
							go.transform.position = new Vector3(hit.transform.position.x, hit.transform.position.y+0.8f, hit.transform.position.z);
							
							}
                        }
					else if (hit.collider.tag == "barrel") {
						hit.transform.GetComponent<Player>().health -= Random.Range(energy, energy + (energy / 4));
					}
						else if (hit.collider.tag == "tagcar") {
							hit.transform.GetComponent<Player>().health -= Random.Range(energy, energy + (energy / 4));
							// Each hit multiplies the car's agent speed by 1.5, so hits compound:
							// two hits give 2.25 times the speed.
							hit.transform.GetComponent<Car>().agent.speed *= 1.5f;
							Control.GameController.aggression++;
						} else 
						if (isFlare)
                        {
                            flareTime = 10;
                            if(!wp.fireFlare.activeSelf) { wp.fireFlare.SetActive(true);  }

                            wp.fireFlare.transform.position = hit.point;
                        }
                    }
                }
            }
            catch
            {
                // Any exception while handling the hit, such as a tagged object lacking the
                // expected component, refills the magazine through WeaponFix and re-allows firing.
                WeaponFix();
                canFire = true;
            }

        }
        else if (weaponType == 2)
        {
            Debug.Log("granade");


            GameObject _bullet;
            if (!isBot)
            {
                // The player's projectile spawns one unit ahead and one unit along world -X; a
                // bot's projectile spawns three units ahead.
                _bullet = (GameObject)Instantiate(bulletPrefab, transform.position + transform.forward * 1f + new Vector3(-1f, 0f, 0f), transform.rotation);
            }
            else
            {
                _bullet = (GameObject)Instantiate(bulletPrefab, transform.position + transform.forward * 3f, transform.rotation);
            }

            // Forward force plus an upward component of half weaponGranade_forceH gives the throw
            // an arc.
            _bullet.GetComponent<Rigidbody>().AddForce(transform.forward * weaponGranade_force + new Vector3(0, 0.5f, 0) * weaponGranade_forceH);
            // Both player and bot throws get the "PlayerBullet" tag.
            _bullet.tag = "PlayerBullet";


            if (weaponGranade_rotation != 0)
            {
                float torqueX = Random.Range(-1f, 1f) * weaponGranade_rotation;
                float torqueY = Random.Range(-1f, 1f) * weaponGranade_rotation;
                float torqueZ = Random.Range(-1f, 1f) * weaponGranade_rotation;
                _bullet.GetComponent<Rigidbody>().AddTorque(new Vector3(torqueX, torqueY, torqueZ));
            }

            _bullet.transform.LookAt(transform.forward * 5f + transform.position);

            // Only player throws set byPlayer on the projectile's WGranade component.
            if (!isBot) { _bullet.GetComponent<WGranade>().byPlayer = true; }
        }

    }
    /// <summary>
    /// Picks the candidate whose line of sight to target hits "Player" with the largest dot against
    /// world forward; a blocked or missing ray resets the choice to null, a missing entry is skipped.
    /// </summary>
    public GameObject close2center(List<GameObject> obj, GameObject target)
    {
        float bestDot = 0.0f;
        Vector3 directionToTarget = new Vector3();
        if (obj.Count > 0)
        {
            float dotProduct;
            // The random starting pick survives only if no candidate both reaches "Player" and
            // scores above zero. Because bestDot starts at 0, directions pointing away from world
            // +Z never win.
            GameObject best = obj[Random.Range(0, obj.Count)];
            for (int i = 0; i < obj.Count; i++)
            {
                if (obj[i] == null) continue;
                directionToTarget = target.transform.position - obj[i].transform.position;

                directionToTarget.Normalize();

                Ray ray = new Ray(obj[i].transform.position, directionToTarget);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000f))
                {
                    Debug.DrawLine(ray.origin, hit.point, Color.red, 0.1f);
                }
                if (hit.collider != null && hit.collider.tag == "Player")
                {

                    // The dot is taken against world forward rather than this weapon's facing; a
                    // direction straight along +Z scores 1.
                    dotProduct = Vector3.Dot(Vector3.forward, directionToTarget);


                    if (dotProduct > bestDot)
                    {
                        bestDot = dotProduct;
                        best = obj[i];
                    }
                }
                else
                {
                    best = null;
                }

            }
            return best;
        }


        return null;
    }
    /// <summary>
    /// Returns the non-null entry nearest to target by squared distance. Only entries closer than
    /// 100 units (squared 10000) replace obj[0], and obj[0] is returned when none qualifies.
    /// </summary>
    public GameObject closestObj(List<GameObject> obj, GameObject target)
    {
        float bestDistance = 10000f;

        if (obj.Count >= 1)
        {
            GameObject closest = obj[0];
            for (int i = 0; i < obj.Count; i++)
            {
                if (obj[i] != null)
                {
                    if ((target.transform.position - obj[i].transform.position).sqrMagnitude < bestDistance)
                    {
                        bestDistance = (target.transform.position - obj[i].transform.position).sqrMagnitude;

                        closest = obj[i];

                    }
                }


            }
            return closest;
        }
        return null;
    }
}
