/*
 * Update counts _t down and calls MakeBot when it reaches zero; because _t starts at 0, the first
 * attempt happens on the first Update. MakeBot checks CanMakeBot before placing a prefab and
 * giving its Ai_Man component this spawner.
 */
using UnityEngine;

/// <summary>
/// Spawns random pedestrian prefabs on a circle around this object, one every botAddDelay seconds.
/// </summary>
public class Res_Man : MonoBehaviour {
  
    public int[] man;
    private int timer;

    public int botcount;
    public int botNum;
    public int botMax;
    public int radius;

	public GameObject[] bot;
   
    float lifeDistance = 10;

    void Start()
    {
        lifeDistance = 10;
        timer = 0;
        for (int i = 0; i < man.Length; i++)
        {
            man[i] = 0;
            
        }
    }

	private float _t;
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
				MakeBot();

			}
		}
    }

	public void MakeBot()
	{
		if (CanMakeBot())
		{
            int angle = Random.Range(0, 360);
            Vector3 direction = new Vector3(radius * Mathf.Sin(angle), 0, radius * Mathf.Cos(angle));
            GameObject pedestrian = Instantiate(bot[Random.Range(0, bot.Length)], transform.position + direction, Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0))) as GameObject;
            // Every prefab in bot needs an Ai_Man component, or this assignment throws.
            pedestrian.GetComponent<Ai_Man>().res_Man = this;
		}
	}

    

	public bool CanMakeBot()
	{
		// MakeBot in this class never changes botNum, so this limit depends only on its current
		// value.
		if (botNum >= botMax)
		{
			return false;
		}
		return true;
	}

}
