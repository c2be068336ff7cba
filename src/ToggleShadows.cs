/*
 * Switches hard shadows for each Light found in the scene and stores the choice in SHADOWSENABLED
 * and the SHADOWS key as 1 or 0. Start loads the stored value and defaults to off. DoToggleShadows
 * flips it. SetShadows sets the SHADOWSBUTTON sprite, 0 for on and 1 for off, and searches for
 * lights on each call.
 */
using UnityEngine;

public class ToggleShadows : MonoBehaviour 
{
	public static bool SHADOWSENABLED;
	Light[] allLights;
	void Start () 
	{
		SHADOWSENABLED=false;
		if(PlayerPrefs.HasKey("SHADOWS"))
		{
			if(PlayerPrefs.GetInt("SHADOWS")==1)SHADOWSENABLED=true;
			else SHADOWSENABLED=false;
			SetShadows();
		}
		else
		{
		SetShadowPrefs();
		SetShadows();
		}
		
	}
	void SetShadows()
	{
		if(SHADOWSENABLED==false)
		{
			GameObject.Find("SHADOWSBUTTON").BroadcastMessage("SetSprite",1,SendMessageOptions.DontRequireReceiver);
			allLights=(Light[])FindObjectsOfType(typeof(Light));
			foreach(Light li in allLights)li.shadows=LightShadows.None;
		}
		else
		{
			GameObject.Find("SHADOWSBUTTON").BroadcastMessage("SetSprite",0,SendMessageOptions.DontRequireReceiver);
			allLights=(Light[])FindObjectsOfType(typeof(Light));
			foreach(Light li in allLights)li.shadows=LightShadows.Hard;			
		}
		SetShadowPrefs();
	}
	public void DoToggleShadows()
	{
			if(SHADOWSENABLED==true)SHADOWSENABLED=false;
			else SHADOWSENABLED=true;
			
			SetShadows();
	}
	void SetShadowPrefs()
	{
		if(SHADOWSENABLED)PlayerPrefs.SetInt("SHADOWS",1);
		else PlayerPrefs.SetInt("SHADOWS",0);
		
	}
}
