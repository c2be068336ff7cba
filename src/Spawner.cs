/*
 * Spawns one obstacle per SpawnNow call at a random x offset behind the spawner. From a set wave
 * on, it now and then puts the cars into a slow or mixed slow-and-fast mode. The first call spawns
 * obstacles[0]. Later calls take the front entry of UnlockManager.UNLOCKQUEUE and give it a
 * highlight child, or else pick a random obstacle up to the UNLOCK index. Static fields share
 * speed, the slow flag and the CARS root with other scripts.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
	public GameObject[] obstacles;
	public static int obstacleCount;
	public static Vector3 SPEED;
	public static Vector3 STARTSPEED;

	public GameObject newHighlight;
	public GameObject slowHighlight;

	GameObject go;
	GameObject newGo;
    bool slowMode;
	public static bool SLOW;
	/// <summary>
	/// Spawns since the last slow event; after an event it restarts at 1, so the next one can come
	/// five spawns later.
	/// </summary>
	int slowWaitCounter;
	public int slowSpawnStartWave=15;
	public static int VEHIC_ID;
	public static GameObject CARSROOT;
	public static int SLOWSPAWNSTART;
	GameObject slowWave;
	bool firstGo=true;
	bool forceSlowSpawn;
    // Use this for initialization
    void Awake()
    {
    	CARSROOT=GameObject.Find("CARS").gameObject;
    	slowWave=GameObject.Find("SLOWWAVE");
    }
    void Start()
    {
		CARSROOT=GameObject.Find("CARS").gameObject;
		SLOW=false;
		obstacleCount=obstacles.Length;
		SPEED=new Vector3(20,0,0);
		STARTSPEED=SPEED;
    }
    void DoSlowMode(GameObject go)
    {
		// One chance in three of a mixed wave when the car allows it; rand is 1 or 2 because the
		// integer upper bound is exclusive.
		if(go.GetComponent<CarTest>().speedMixPossible && Random.Range(0,3)==0)
		{
			slowWave.BroadcastMessage("SetText","WARNING \n SLOW AND FAST");
			slowWave.BroadcastMessage("SetFunction","HideText");
			slowWave.BroadcastMessage("SetWait",2f);
			int rand=Random.Range(1,3);
			CARSROOT.BroadcastMessage("SetMixedSlowMode",(int)rand,SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			GameObject.Find("!SOUND").SendMessage("SetPitch",1);
			slowWave.BroadcastMessage("SetText","SLOW WARNING");
			slowWave.BroadcastMessage("SetFunction","HideText");
			slowWave.BroadcastMessage("SetWait",2f);
			CARSROOT.BroadcastMessage("SetSlowMode");
		}
    }
    // Update is called once per frame
    void Update()
    {
		SLOWSPAWNSTART=slowSpawnStartWave;
    }
    public void StartSlowSpawns()
    {
    	SLOW=true;
    	slowMode=true;
    }
    public void SpawnNow()
    {
    	// Slow spawns begin at the call made while Control.wave is one below slowSpawnStartWave,
    	// e.g. wave 14 for the default 15.
    	if(Control.wave==slowSpawnStartWave-1)
    	{
			StartSlowSpawns();
    	}
		VEHIC_ID=0;
		if(firstGo)
		{
			firstGo=false;
			go=Instantiate(obstacles[0]) as GameObject;
			go.transform.position=transform.position-new Vector3(Random.Range(0,15),0,0);
			go.SendMessage("InitCall");
		}
		else
		if(UnlockManager.UNLOCKQUEUE.Count==0)
		{
			// The +1 makes index UNLOCK itself reachable: with UNLOCK 3 the pick is 0 to 3.
			go=Instantiate(obstacles[UnityEngine.Random.Range(0,UnlockManager.UNLOCK+1)]) as GameObject;
			go.transform.position=transform.position-new Vector3(Random.Range(0,15),0,0);
			
			go.SendMessage("InitCall");
			
			if(slowMode || forceSlowSpawn)
			{
				// Random.Range(0,7)==1 is a one in seven chance; forceSlowSpawn skips both the
				// chance and the wait.
				if((Random.Range(0,7)==1 && slowWaitCounter>=5)||forceSlowSpawn)
				{
					DoSlowMode(go);	
					slowWaitCounter=0;
				}
				slowWaitCounter++;
			}
		}
		else 
		{
			go=Instantiate(obstacles[UnlockManager.UNLOCKQUEUE[0]]) as GameObject;
			UnlockManager.UNLOCKQUEUE.RemoveAt(0);
			go.transform.position=transform.position-new Vector3(Random.Range(0,15),0,0);
			go.SendMessage("InitCall");
			newGo=Instantiate(newHighlight) as GameObject;
			newGo.transform.parent=go.transform;
			newGo.transform.localPosition=Vector3.zero;
			
			if(slowMode || forceSlowSpawn)
			{
				if((Random.Range(0,7)==1 && slowWaitCounter>=5)||forceSlowSpawn)
				{
					DoSlowMode(go);	
					slowWaitCounter=0;
				}
				slowWaitCounter++;
			}

		}
		// Replaces the branch's position with a fresh offset of 0 to 14 whole units along -x.
		go.transform.position=transform.position-new Vector3(Random.Range(0,15),0,0);
    }
}
