/*
 * Keeps one random child active and disables the rest, sparing children named KEEP.
 */
using UnityEngine;
using System.Collections.Generic;


public class ChooseACar : MonoBehaviour 
{
	public bool execute = true;
	private List<Transform> theChildren;
	
	private void Awake () 
	{
		if(!execute)
			return;
		
		theChildren = new  List<Transform>();
		
		int keepCount = 0;
		
		for(int i = 0; i<transform.childCount; i++)
		{
			
			if(transform.GetChild(i).gameObject.name.Contains("KEEP"))
			{
				theChildren.Add(transform.GetChild(i));
				keepCount++;
			}
			else
			{
            		// Plain children go to the front and KEEP ones to the back, so every index
            		// below Count - keepCount is a plain child.
            		theChildren.Insert(0,transform.GetChild(i));
			}
		}
        	
        // The int upper bound of Range is exclusive, so 3 plain children and 1 KEEP child give rnd
        // 0..2.
        int rnd = Random.Range(0, theChildren.Count-keepCount);
     
        for (int i = 0; i<theChildren.Count - keepCount; i++)
		{
			if(i != rnd)
				theChildren[i].gameObject.SetActive(false);
		}
       
	}
}
