/*
 * Hides the next-level button when Progress reports no next level. It does this by broadcasting
 * SetButton(false) to this object and its children. Pressing M runs the same check again and logs
 * the level state.
 */
using UnityEngine;

public class DeactivateOnLastLevel : MonoBehaviour {

	public void InitNextLevelButton()
	{
		Debug.Log("Progress.LEVEL " + Progress.LEVEL);
		Debug.Log("Progress.MAXLEVEL " + Progress.MAXLEVEL);
		Debug.Log("Progress.UNLOCKED " + Progress.UNLOCKED);
	
	if (!Progress.Instance.CheckForNextLevel())
		{
			// With DontRequireReceiver, children that have no SetButton are skipped without an
			// error.
			BroadcastMessage("SetButton", false, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.M))
		{
		
		Debug.Log("Progress.LEVEL " + Progress.LEVEL);
		Debug.Log("Progress.MAXLEVEL " + Progress.MAXLEVEL);
		Debug.Log("Progress.UNLOCKED " + Progress.UNLOCKED);
	
		if (!Progress.Instance.CheckForNextLevel())
			{
				BroadcastMessage("SetButton", false, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
