/*
 * When the Player enters, it tells its Runner to switch gravity to gravDir. If removeAfterTrigger
 * is set, it then destroys the trigger.
 */
using UnityEngine;


public class SwitchGravity : MonoBehaviour
{

	public bool removeAfterTrigger;
	public int gravDir=1;

    // Use this for initialization
    void Start()
    {
    }
    void OnTriggerEnter(Collider col)
    {
    	if(!col.gameObject.CompareTag("Player"))return;
    	
		Runner player=col.gameObject.GetComponent<Runner>();
		player.SwitchGravity(gravDir);
		if(removeAfterTrigger)Destroy (gameObject);
		
    }
}
