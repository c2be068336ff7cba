using UnityEngine;

public class SpawnBarrels : MonoBehaviour
{
	public GameObject spawnBarrel;
	public float spawnDelay=0.5f;
	float spawnCounter=0;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    	// Resets to zero rather than subtracting, so leftover time is dropped; at most one barrel
    	// per frame.
    	spawnCounter+=Time.deltaTime;
    	if(spawnCounter>=spawnDelay)
    	{
    	spawnCounter=0;
    	GameObject go=Instantiate(spawnBarrel) as GameObject;
    	go.transform.position=transform.position;
    	}
    	
    }
}
