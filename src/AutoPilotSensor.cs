using UnityEngine;
/// <summary>
/// AutoPilot
/// sensors tell their player to jump when an enemy enters the trigger
/// </summary>

public class AutoPilotSensor : MonoBehaviour {
	
	JumpPlayers myPlayer;
	Transform colliderRootTrans;
	
	public void SetMyPlayer(JumpPlayers myPl){
		myPlayer = myPl;
		colliderRootTrans = transform.parent;
		// Cumulative: each call adds between -1 and 8 to the parent's Y scale.
		colliderRootTrans.localScale+=new Vector3(0,Random.Range(-1f,8f),0);//RANDOM SENSOR
	}
	
	void OnTriggerEnter(Collider col){
		if(col.gameObject.CompareTag("Enemy")){
			myPlayer.AutoJump();
		}
	}
	
}
