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
            // Magazine counts are stored per location, e.g. key "w32" holds weapon 3 at location
            // 2.
            int p = PlayerPrefs.GetInt("Location",1);

            // Assumes at least seven weapons are assigned.
            weapons[0].bulletsMag = PlayerPrefs.GetInt("w1"+p);
            weapons[1].bulletsMag = PlayerPrefs.GetInt("w2"+p);
            weapons[2].bulletsMag = PlayerPrefs.GetInt("w3"+p);
            weapons[3].bulletsMag = PlayerPrefs.GetInt("w4"+p);
            weapons[4].bulletsMag = PlayerPrefs.GetInt("w5"+p);
            weapons[5].bulletsMag = PlayerPrefs.GetInt("w6"+p);
            weapons[6].bulletsMag = PlayerPrefs.GetInt("w7"+p);
            // WeaponFix fills each magazine only where at least one magazine was loaded.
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
            // Sets the first weapon's magazine to eight rounds, which replaces the fill made in
            // Awake.
            weapons[0].bulletsInMag = 8;
            fireFlare = GameObject.Find("GlobalFire");

            // GlobalFire must be active at Start for GameObject.Find to return it.
            fireFlare.SetActive(false);
            weapons[4].wp = this;
            weapons[4].isFlare = true;
        }

    }

    void Update()
    {
        if (isFire)
        {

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


    public void ArtTo(Vector3 _v) {
            arm.LookAt(_v);
            float X = arm.rotation.eulerAngles.x;
            float Y = arm.rotation.eulerAngles.y;
            // Zeroing roll keeps the arm level after LookAt.
            arm.rotation = Quaternion.Euler(new Vector3(X, Y, 0));
    }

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

    public void ChangeWeaponToZERO()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].SetActive(false);
        }
    }
}
