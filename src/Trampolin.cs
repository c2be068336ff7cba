/*
 * When the Player enters, it sets groundcastOverride and turns the Runner's velocity straight up
 * at the same speed, e.g. (3,-4,0) becomes (0,5,0).
 */
using UnityEngine;

public class Trampolin : MonoBehaviour 
{
	public float force=17.5f;
	public int xDirection=-1;
	void OnTriggerEnter(Collider col)
	{	
		if(!col.gameObject.CompareTag("Player"))return;

		Runner player=col.gameObject.GetComponent<Runner>();
		player.groundcastOverride=true;		
		player.myRB.velocity=player.myRB.velocity.magnitude*new Vector3(0,1,0);
		}
}
