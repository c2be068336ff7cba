/*
 * Recycles prefab instances instead of creating new ones each time. Fabricate looks up a parked
 * instance by prefab index, removes it from both lists and reactivates it, or instantiates
 * poolObjects[index] when none is parked. ReturnToPool deactivates an object, moves it far away
 * and inserts it at the front of both lists. Because IndexOf finds the first match, the most
 * recently returned instance of a type is reused first.
 */
using UnityEngine;
using System.Collections.Generic;
public class Pooling : MonoBehaviour 
{
	List<GameObject> objectPool;
	/// <summary>
	/// Kept parallel to objectPool: objectLookup[i] is the poolObjects index of objectPool[i], so
	/// both lists must be changed together.
	/// </summary>
	List<int> objectLookup;
	
	public GameObject[] poolObjects=new GameObject[0];
	public static int MISSILE;
	GameObject go;
	public static Dictionary<GameObject,MyPhysics>myRBDict;
	public static int PUREGAMEOBJECT=1;
	public static int ENEMYEXPLOSION=2;
	public static int PLAYEREXPLOSION=3;
	public static int MODELHELPER=4;
	public static int MODELDIR=5;
	public static int MODELVEL=6;
	public static int ENEMYVELOCITY=7;
	public static int MODELENEMYA=8;
	public static int MODELENEMYB=9;
	public static int MODELENEMYC=10;
	public static int ENEMYTURN=11;
	public static int ENEMYFORCE=12;
	public static int ENEMYTURNROUND=13;
	
	// Use this for initialization
	void Start()
	{
		ResetPool();
		myRBDict=new Dictionary<GameObject,MyPhysics>();
	}
	void CreateOnce()
	{
		for(int i=0;i<poolObjects.Length;i++)
		{
			go=Instantiate(poolObjects[i])as GameObject;
		}
	}
	public void ResetPool()
	{
		objectPool=new List<GameObject>();
		objectLookup=new List<int>();
		
	}
	public GameObject Fabricate(int spawnObjectIndex)
	{
		int _index=objectLookup.IndexOf(spawnObjectIndex);
		if(_index==-1)
		{
			go=Instantiate(poolObjects[spawnObjectIndex]) as GameObject;
		}
		else
		{
			go=objectPool[_index];
			objectPool.RemoveAt(_index);
			objectLookup.RemoveAt(_index);
			go.active=true;
		}
		return go;
	}
	
	public void ReturnToPool(int type,GameObject go)
	{
		go.active=false;
		go.transform.position=new Vector3(-1000,10000,-20000);
		objectLookup.Insert(0,type);
		objectPool.Insert(0,go);
	}
	
}
