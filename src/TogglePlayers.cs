/*
 * Disables each touch zone of the TouchController on CONTROL-FREAK at Start. SetPlayersButton
 * picks this object's sprite from Control.PLAYERS: 2 uses sprite 2, 4 uses 1 and 8 uses 0.
 */
using UnityEngine;

public class TogglePlayers : MonoBehaviour
{
	TouchController touchCtrl;
	TouchZone zone;
    // Use this for initialization
    void Start()
    {
    		DisableZones();
    }
    void DisableZones()
    {
    	touchCtrl = GameObject.Find("CONTROL-FREAK").GetComponent<TouchController>();
        for (int i = 0; i < touchCtrl.ZoneCount; i++)
        {
        	zone=touchCtrl.GetZone(i);
            zone.Disable();
        }
    
    }
    public void SetPlayersButton()
    {
    	if(Control.PLAYERS==2)SendMessage("SetSprite",2,SendMessageOptions.DontRequireReceiver);
    	if(Control.PLAYERS==4)SendMessage("SetSprite",1,SendMessageOptions.DontRequireReceiver);
    	if(Control.PLAYERS==8)SendMessage("SetSprite",0,SendMessageOptions.DontRequireReceiver);
    	
    }
}
