using UnityEngine;

public class RemoveIfTouch : MonoBehaviour
{
	void Start ()
	{
		// Keeps the object only on touch devices. It reads Control.TOUCHDEVICE, not PlayerHandler.
		if(!Control.TOUCHDEVICE)
		{
			Destroy(gameObject);
		}
	}
}
