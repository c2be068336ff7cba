/*
 * Spawns one player per Control.PLAYERS in a row along the z axis, centred on this object's
 * position. Each player gets its index on JumpPlayers and is parented under the PLAYERS child that
 * Awake looks up. Awake must therefore run before InitCreatePlayers. StartDeletePlayers sends
 * DeletePlayers to all spawned players and to this object.
 */
using UnityEngine;

public class CreatePlayers : MonoBehaviour {
	
	public GameObject playerSource; 
	
	GameObject go;
	
	Vector3 startOffset;
		
	float distDiff = 2.5f;


	public static GameObject PLAYERROOT;
	
	void Awake() { 

		PLAYERROOT = transform.Find("PLAYERS").gameObject;
	}
	// Use this for initialization
	void Start () {		
		InitCreatePlayers();
	}
	
	public void InitCreatePlayers()
	{
		// Reset on every call so the halving or doubling below never builds up across repeated
		// calls.
		distDiff = 2.5f;
		
		// 4 players: offset 3.75, spacing 2.5, giving z −3.75, −1.25, 1.25, 3.75. 8 players:
		// offset 4.375, spacing 1.25. 2 players: ±2.5.
		if (Control.PLAYERS == 4)
		{
			startOffset = new Vector3(0, 0, distDiff * 1.5f);			
		}
		if (Control.PLAYERS == 8)
		{
			startOffset = new Vector3(0, 0, distDiff * 1.75f);	
			distDiff *= 0.5f;
		}
		if (Control.PLAYERS == 2)
		{
			startOffset = new Vector3(0, 0, distDiff);
			distDiff *= 2f;
		}

		
		SpawnPlayers();
	}
	
	void SpawnPlayers()
	{
		int controllers = Control.Instance.controllerKeys.Count;

		
		for (int i = 0; i < Control.PLAYERS; i++)
		{
			go = Instantiate(playerSource) as GameObject;
			
			go.transform.position = transform.position - startOffset + new Vector3(0, 0, i * distDiff);	
			
			go.GetComponent<JumpPlayers>().myPlayerNum = i;
			
			go.transform.parent = PLAYERROOT.transform;



		}
	}
	
	public void StartDeletePlayers()
	{
		PLAYERROOT.BroadcastMessage("DeletePlayers", SendMessageOptions.DontRequireReceiver);
		SendMessage("DeletePlayers");
	}
	
}
