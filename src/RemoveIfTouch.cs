using UnityEngine;

public class RemoveIfTouch : MonoBehaviour
{
	void Start ()
	{
		// Removes the object on touch devices. It reads Control.TOUCHDEVICE, not PlayerHandler.
		if(Control.TOUCHDEVICE)
		{
			Destroy(gameObject);
		}
	}
}
