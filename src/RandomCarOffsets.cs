/*
 * Offsets the lanes of a car group at random when it wakes. Every child named "LANE" has a coin
 * flip that decides whether it is raised by yOffset, which is reported to it with TellUpStairs.
 * Each lane also moves left by a random whole multiple of xOffset.
 */
using UnityEngine;

public class RandomCarOffsets : MonoBehaviour
{
	public float xOffset;
	public float yOffset;
	private int yChange;
	private GameObject go;
	public bool execute=true;
	public int xMultiplier=1;
	public bool alwaysOffset=true;
	public float offsetProbability=1; 
	private int noOffsetBeforeWave=8;
	
	void Awake()
	{
		if(execute)
		{
			DoOffsets();
		}
	}
	
	
	void DoOffsets()
	{
		if(!alwaysOffset)
		{
			// When offsets are not forced, a draw at or above offsetProbability skips them. At
			// 0.5, about half of the groups are left alone.
			if(Random.Range(0f,1.01f)>=offsetProbability){return;}
		}
		
		// Before wave 8 the lanes always stay in place.
		if(Control.wave<noOffsetBeforeWave){return;}
		
		if(xOffset ==0 && yOffset==0) return;
		
		for (int i=0;i<transform.childCount;i++)
		{
			go=transform.GetChild(i).gameObject;
			if(go.name=="LANE")
			{
				
				// Gives 0 or 1, and the same value both chooses the message and multiplies
				// yOffset.
				yChange=Random.Range(0,2);
				
				if(yChange==1)go.BroadcastMessage("TellUpStairs",true,SendMessageOptions.DontRequireReceiver);
				
				if(yChange==0) go.BroadcastMessage("TellUpStairs",false,SendMessageOptions.DontRequireReceiver);
				
				// Example: with xOffset 2 and xMultiplier 1, the lane moves 0 or 2 units left. It
				// moves up by yOffset only when yChange is 1.
				go.transform.Translate(new Vector3(-xOffset*Random.Range(0,xMultiplier+1),yOffset*yChange,0), Space.Self);
			}
		}
	}
}
