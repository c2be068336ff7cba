/*
 * In every FixedUpdate after Start, finds the x and y bounds of all player positions from
 * PlayerHandler and trims the box to maxDistFromLeadingPlayer behind the rightmost player. It then
 * moves the _leftBottom and _rightTop markers to the corners and this object to the centre, and
 * exposes the span as distanceVector for FollowCamera. At least one player must be listed, since
 * entry 0 seeds both corners.
 */
using UnityEngine;

public class FindMiddle : MonoBehaviour 
{
	PlayerHandler playerHandler;
	int NumPlayers;
	GameObject _leftBottom;
	GameObject _rightTop;
	
	Vector3 middlePos = new Vector3();
	Vector3 res;
	Vector3 leftBottom;
	Vector3 rightTop;
	
	
	public float distanceBetween = 30f;
	public float maxDistFromLeadingPlayer = 20f;
	float distanceStore;
	bool initialized;
	public Vector3 distanceVector;
	
	private void Start () 
	{
		playerHandler = GameObject.Find("Main").gameObject.GetComponent<PlayerHandler>();
		distanceStore = maxDistFromLeadingPlayer;
		
		_leftBottom = GameObject.Find("_leftBottom").gameObject;
		_rightTop = GameObject.Find("_rightTop").gameObject;
		initialized = true;
	}
	
	public void SetPlayers(int players)
	{
		// A lone player gets a 4-unit window; otherwise the inspector value saved in Start comes
		// back.
		if(players<2)	
		{
			maxDistFromLeadingPlayer = 4f;
		}
		else
		{
			maxDistFromLeadingPlayer = distanceStore;
		}

	}

	private void FixedUpdate () 
	{
		if(initialized)
		{
			CalcRect();
		}
	}

	private void CalcRect () 
	{
		NumPlayers = playerHandler.playerTransform.Count;
		
		distanceBetween = 0;
		leftBottom = playerHandler.playerTransform[0].position;		//store 1st player
		rightTop = playerHandler.playerTransform[0].position;		//store 1st player
		
		for (int i = 0; i <= NumPlayers-1; i++) 
		{
			if (playerHandler.playerTransform[i].position.x < leftBottom.x)
			{
				leftBottom.x = playerHandler.playerTransform[i].position.x;
			}
			else if (playerHandler.playerTransform[i].position.x > rightTop.x)
			{
				rightTop.x = playerHandler.playerTransform[i].position.x;
			}	
			
			if (playerHandler.playerTransform[i].position.y < leftBottom.y)
			{
				leftBottom.y = playerHandler.playerTransform[i].position.y;
			}
			else if (playerHandler.playerTransform[i].position.y > rightTop.y)
			{
				rightTop.y = playerHandler.playerTransform[i].position.y;
			}	
			
		}
       

		// For example, an x range of 20..50 with a limit of 20 moves the left edge to 30, so
		// trailing players can fall outside the box.
		if (rightTop.x - leftBottom.x > maxDistFromLeadingPlayer)
		{
			leftBottom.x = rightTop.x - maxDistFromLeadingPlayer;
		}

		_leftBottom.transform.position = leftBottom;
		_rightTop.transform.position = rightTop;
        // This equals the average of the two corners: (30,0) and (50,10) give (40,5), and z stays
        // at player 0's z.
        middlePos = leftBottom - ((leftBottom - rightTop)*0.5f);
		distanceVector = leftBottom - rightTop;
		distanceBetween = distanceVector.magnitude;
		transform.position = middlePos;
	}
}
