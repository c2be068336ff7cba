/*
 * Sets a TextMesh once, at Start, to touchText or NonTouchText depending on
 * PlayerHandler.TOUCHDEVICE. Later changes to the flag do not update the text.
 */
using UnityEngine;
 
public class PlatformDependantText : MonoBehaviour 
{
    TextMesh tm;
    [Multiline]
    public string touchText = string.Empty;
    [Multiline]    
    public string NonTouchText = string.Empty;
	
	void Start ()
	{
		
		tm = GetComponent<TextMesh>();
		
        if (PlayerHandler.TOUCHDEVICE)
        {
			tm.text = touchText;            
        }
        else 
		{
            tm.text = NonTouchText;        
        }
	}
	
}
