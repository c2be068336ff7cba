/*
 * While a collider stays in this trigger, it sets the parent Runner's groundStay to 1. If the
 * Runner is moving toward the side given by myDir's sign, its x velocity is set to 2 in the
 * opposite direction.
 */
using UnityEngine;

public class WallColliderSide : MonoBehaviour
{
	Runner playerScript;
	public int myDir;
	
    // Use this for initialization
    void Start()
    {
    	playerScript=transform.parent.gameObject.GetComponent<Runner>();
    }
	void OnTriggerStay(Collider col)
	{
		if(myDir>0)
		{
			playerScript.groundStay=1;
			if(playerScript.myRB.velocity.x>0)
			{
				playerScript.myRB.velocity.x=-2f;
			}
		}
		else
		{
			playerScript.groundStay=1;
			if(playerScript.myRB.velocity.x<0)
			{
				playerScript.myRB.velocity.x=2f;
			}
		}
	}
   
}
