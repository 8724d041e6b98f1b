/*
 * Spawns car AI prefabs from the Resources folder Car on a circle of the given radius around this
 * object and sends each one toward its nearest waypoint. Update counts _t down and, when it runs
 * out, makes count2resp spawn attempts. MakeBot asks CanMakeBot, instantiates a random prefab, and
 * hands its Car component this spawner and its target waypoint.
 */
using UnityEngine;

public class Res_Car : MonoBehaviour
{

	public int[] man;
	private int timer;
	public int botcount;
	public int botNum;
	public int botMax;

	/// <summary>
	/// Loaded once on first access and kept in a static field, so every Res_Car shares the same
	/// array.
	/// </summary>
	public static Object[] _carAIs;
	public static Object[] carAIs
	{
		get
		{
			if (_carAIs == null)
			{
				_carAIs = Resources.LoadAll("Car/");
			}

			return _carAIs;
		}
	}

	public GameObject[] bot;
	public GameObject[] WP;
	public Transform currWP;

	float lifeDistance = 10;
	public int count2resp;
	public int radius = 60;
	void Start()
	{
		this.WP = GameObject.FindGameObjectsWithTag("WP");
		lifeDistance = 10;
		timer = 0;
		for (int i = 0; i < man.Length; i++)
		{
			man[i] = 0;

		}
	}
	public float _t;
	public bool MakeBotArroundPlayer;
	public float botAddDelay;
	void Update()
	{
		if (MakeBotArroundPlayer)
		{
			_t -= Time.deltaTime;
			if (_t <= 0)
			{
				_t = botAddDelay;
				for (int i = 0; i < count2resp; i++)
				{
					// botNum rises before each attempt, so with botNum 0 and botMax 5, cars appear
					// at counts 1 to 4 and the fifth attempt is refused.
					botNum++;
					MakeBot();
				}
			}
		}
	}

	/// <summary>
	/// Same nearest-object search as in Move_player: a random start, a squared-distance threshold
	/// of 10000, and null for an empty array.
	/// </summary>
	private GameObject closestObj(GameObject[] obj, GameObject target)
	{
		float dist = 10000;

		if (obj.Length > 0)
		{
			GameObject closest = obj[Random.Range(0, obj.Length)];
			for (int i = 0; i < obj.Length; i++)
			{
				if ((target.transform.position - obj[i].transform.position).sqrMagnitude < dist)
				{
					dist = (target.transform.position - obj[i].transform.position).sqrMagnitude;
					closest = obj[i];
				}
			}
			return closest;
		}
		else
			return null;
	}

	public void MakeBot()
	{
		if (CanMakeBot())
		{

			int num = Random.Range(0 , carAIs.Length);
			if (num > carAIs.Length)
			{
				num = carAIs.Length;
			}
			int angle = Random.Range(0, 360);
			Vector3 direction = new Vector3(radius * Mathf.Sin(angle), 0, radius * Mathf.Cos(angle));


			GameObject newCar = Instantiate(carAIs[num], transform.position + direction, Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0))) as GameObject;
			// With no tagged waypoints closestObj returns null, and this line throws.
			currWP = closestObj(WP, newCar).transform;
			newCar.name = "Car_player1";
			Car car = newCar.GetComponent<Car>(); // где скрипт менеджера
			car.res_Car = this;

			car.current_wp = currWP.transform;
			car.agent.SetDestination(currWP.transform.position);
		}
	}

	public bool CanMakeBot()
	{
		if (botNum >= botMax)
		{
			return false;
		}
		return true;
	}

}
