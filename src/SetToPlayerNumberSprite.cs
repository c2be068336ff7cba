/*
 * Broadcasts SetNewCamera downwards, then shows the sprite for a 1-based player number or clears
 * it for -1.
 */
using UnityEngine;

public class SetToPlayerNumberSprite : MonoBehaviour
{

	public Sprite[] sprites;
	
	void SetToNum(int playerNum)
	{
		BroadcastMessage("SetNewCamera","MainCamera");
		if(playerNum==-1)
		{
			(gameObject.GetComponent<SpriteRenderer>()as SpriteRenderer).sprite=null;
			return;
		}
		(gameObject.GetComponent<SpriteRenderer>()as SpriteRenderer).sprite=sprites[playerNum-1];
	}
}
