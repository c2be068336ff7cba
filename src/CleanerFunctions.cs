/*
 * Holds the object at screen point screenPos of the MainCamera and matches the camera's rotation.
 * Restart begins a spawn scan that parks it 100 units left of spawn1 instead. SetColliders(true)
 * ends the scan and turns the child box colliders back on. Deactivate stops all of this and hides
 * holder.
 */
using UnityEngine;

public class CleanerFunctions : MonoBehaviour 
{
	public Transform trans;
	
	FollowCamera followCam;
	GameObject cleaner;
	public Vector3 offset;
	public Vector3 screenPos;
	
	GameObject spawn;
	GameObject holder;
	GameObject rightThing;
	bool deactivated;
	
	float wait; 
	bool SpawnScan;
	private Vector3 pos;
	
	private void Awake()
	{
		followCam = GameObject.Find("MainCamera").gameObject.GetComponent<FollowCamera>();
		rightThing= GameObject.Find("_rightTop").gameObject;
		
		cleaner = gameObject;
		trans = transform;
		spawn = GameObject.Find("spawn1");
		holder =  transform.Find("holder").gameObject;
	}
	
	private void Update () 
	{
		if(deactivated)
			return;
		
		if(SpawnScan)
		{
			pos = followCam.camera.ScreenToWorldPoint(screenPos);
			
			trans.position = new Vector3(spawn.transform.position.x - 100,trans.position.y,trans.position.z);
			wait+=Time.deltaTime;
			
			// The scan ends once _rightTop lies right of the parked cleaner and the screen point
			// maps more than 5 units left of spawn1. For example, spawn1 at x 200 parks it at 100
			// and needs pos.x below 195.
			if(rightThing.transform.position.x > trans.position.x)
			{
				if(pos.x<spawn.transform.position.x-5)
				{
					SpawnScan = false;
					SetColliders(true);
				}
			}
		}
		else
		{
			pos = followCam.camera.ScreenToWorldPoint(screenPos);
		
			cleaner.transform.position = pos;
			cleaner.transform.eulerAngles = followCam.gameObject.transform.eulerAngles;
			
			if(cleaner.transform.position.z>0)
				screenPos.z--;
			else
				screenPos.z++;
		}
	}
	
	public void Deactivate()
	{
		deactivated = true;
		holder.SetActive(false);
	}
	
	public void Restart()
	{
		SpawnScan = true;
		wait = 0 ;
	}
	
	public void SetColliders(bool mode)
	{
		if(deactivated)
			return;
		
		if(mode)
			SpawnScan = false;
		
		Collider col;
		foreach(Transform child in trans)
		{
			col = child.gameObject.GetComponent<BoxCollider>();
			if(col)
				col.enabled = mode;

		}
	}
}
