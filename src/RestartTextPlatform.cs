/*
 * Sets the restart hint on the TextMesh once, at Start. Touch devices get the two-finger
 * double-tap text and other devices the space key text, based on PlayerHandler.TOUCHDEVICE.
 */
using UnityEngine;
 
public class RestartTextPlatform : MonoBehaviour 
{
    TextMesh tm;
	
	void Start ()
	{
		
		tm = GetComponent<TextMesh>();
		
        if (PlayerHandler.TOUCHDEVICE)
        {
			tm.text = "TWO FINGERS DOUBLE TAP TO RESTART";            
        }
        else 
		{
            tm.text = "HIT SPACE TO RESTART";
        }
	}
	
	void Update ()
	{
		
		
	}
}
