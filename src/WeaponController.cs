/*
 * Holds a character's weapons and routes firing to the current one. For the player, Awake loads
 * each weapon's spare magazines from PlayerPrefs by weapon and location and then refills its
 * loaded rounds. Start gives the first weapon 8 rounds and links weapon 4 to the flare object.
 * Update calls Fire every frame while isFire is set, and ChangeWeaponTo activates one weapon and
 * deactivates the rest.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {

    public bool isBot;
    public Weapon[] weapons;

    public int defaultWeaponId;

    public Transform arm;
    public Transform armRotator;
    public int currentWeaponId;

    public bool isFire;

    public GameObject fireFlare;


    void Awake()
    {
        if(!isBot)
        {   
            // Keys are "w1" to "w7" followed by the location number, with location 1 as the
            // default; for example "w32" is the third weapon at location 2. A missing key reads as
            // 0 spare magazines.
            int location = PlayerPrefs.GetInt("Location",1);

            weapons[0].bulletsMag = PlayerPrefs.GetInt("w1"+location);
            weapons[1].bulletsMag = PlayerPrefs.GetInt("w2"+location);
            weapons[2].bulletsMag = PlayerPrefs.GetInt("w3"+location);
            weapons[3].bulletsMag = PlayerPrefs.GetInt("w4"+location);
            weapons[4].bulletsMag = PlayerPrefs.GetInt("w5"+location);
            weapons[5].bulletsMag = PlayerPrefs.GetInt("w6"+location);
            weapons[6].bulletsMag = PlayerPrefs.GetInt("w7"+location);
            // WeaponFix refills only weapons that have at least one spare magazine.
            weapons[0].WeaponFix();
            weapons[1].WeaponFix();
            weapons[2].WeaponFix();
            weapons[3].WeaponFix();
            weapons[4].WeaponFix();
            weapons[5].WeaponFix();
            weapons[6].WeaponFix();


        }
    }

    // Use this for initialization
    void Start () {

        if (!isBot)
        {
            // Start runs after Awake, so this fixed 8 overrides the refill done there for the
            // first weapon.
            weapons[0].bulletsInMag = 8;
            fireFlare = GameObject.Find("GlobalFire");

            fireFlare.SetActive(false);
            weapons[4].wp = this;
            // Weapon 4 gets the flare role plus a back-reference, so its hits can move the shared
            // fireFlare object.
            weapons[4].isFlare = true;
        }

    }

    void Update()
    {
        if (isFire)
        {

            // Fire is called every frame; each Weapon's canFire lock limits the actual rate.
            Fire();
        }

        if (!isBot)
        {
            arm.rotation = armRotator.transform.rotation;

        }

    }

    public void SetFire(bool on)
    {
        isFire = on;
    }

    public void Fire()
    {



        weapons[currentWeaponId].Fire();


    }


    public void ArtTo(Vector3 point) {
            arm.LookAt(point);
            // Keeps the pitch and yaw of the look rotation and zeroes the roll.
            float pitch = arm.rotation.eulerAngles.x;
            float yaw = arm.rotation.eulerAngles.y;
            arm.rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0));
    }

    /// <summary>
    /// An id outside the array leaves every weapon inactive and currentWeaponId unchanged.
    /// </summary>
    public void ChangeWeaponTo(int id)
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            if (i == id)
            {
                weapons[i].SetActive(true);
                currentWeaponId = id;
            }
            else
            {
                weapons[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// currentWeaponId is not changed, so Fire still goes to the last weapon, which ignores it
    /// while inactive.
    /// </summary>
    public void ChangeWeaponToZERO()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].SetActive(false);
        }
    }
}
