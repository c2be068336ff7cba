/*
 * While Space is held, each frame broadcasts ChangeAvatar down this object's hierarchy.
 */
using UnityEngine;

public class AvatarRandomizer : MonoBehaviour {	
	
	void Start () {
		
	}
	
	void Update () {
		if(Input.GetKey(KeyCode.Space)){
			BroadcastMessage("ChangeAvatar");
		}
	}
}
