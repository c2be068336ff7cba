/*
 * On trigger entry, sets the parent Runner's y velocity to 1 when myDir differs from its
 * gravityDir, and to -1 otherwise.
 */
using UnityEngine;

public class WallColliderVertical : MonoBehaviour
{
	Runner playerScript;
	public int myDir;
	void OnTriggerEnter(Collider col)
	{
		if(myDir!=playerScript.gravityDir)
		{
			playerScript.myRB.velocity.y=1f;
		}
		else playerScript.myRB.velocity.y=-1f;
		
	}
    // Use this for initialization
    void Start()
    {
    	playerScript=transform.parent.gameObject.GetComponent<Runner>();
    }
}
