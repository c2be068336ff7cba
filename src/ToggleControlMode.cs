/*
 * Keeps the jump control mode in Control.CONTROLMODEADVANCED as 0 or 1 and stores it under the
 * CONTROLMODEADVANCED PlayerPrefs key. Start loads the stored value; any nonzero value counts as 1
 * and a missing key as 0. ToggleMode flips the mode and shows a three-second explanation through
 * the Waves object. SetMode passes the mode to SetSprite on this object and writes it back to
 * prefs.
 */
using UnityEngine;

public class ToggleControlMode : MonoBehaviour
{
	
    // Use this for initialization
    void Start()
    {
    	if(PlayerPrefs.HasKey("CONTROLMODEADVANCED"))
    	{
    		if(PlayerPrefs.GetInt("CONTROLMODEADVANCED")==0)Control.CONTROLMODEADVANCED=0;
    		else Control.CONTROLMODEADVANCED=1;
    		SetMode();
    	}
    	else
    	{
    		Control.CONTROLMODEADVANCED=0;
    		SetMode();
    	}
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void ToggleMode()
    {
    	if(Control.CONTROLMODEADVANCED==0)
    	{
    		GameObject.Find("Waves").BroadcastMessage("SetText","PRESS DURATION  \n AFFECTS JUMP HEIGHT");
    		GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
            GameObject.Find("Waves").BroadcastMessage("SetWait",3f);
    		
    		Control.CONTROLMODEADVANCED=1;
    	}
    	else
    	{
    		GameObject.Find("Waves").BroadcastMessage("SetText","JUMP HEIGHT STEADY");
			GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
            GameObject.Find("Waves").BroadcastMessage("SetWait",3f);
    		
    		Control.CONTROLMODEADVANCED=0;
    	}
    			SetMode();
    }
    void SetMode()
    {
		SendMessage("SetSprite",Control.CONTROLMODEADVANCED,SendMessageOptions.DontRequireReceiver);	
		SetModePrefs();
    }
    void SetModePrefs()
    {
    	PlayerPrefs.SetInt("CONTROLMODEADVANCED",Control.CONTROLMODEADVANCED);
    }
}
