/*
 * Sends a single delayed message. SetNextFunction sets a name and a delay, and Update adds frame
 * time until the delay passes, then broadcasts the name to this object and its children and goes
 * idle.
 */
using UnityEngine;

public class UpdateTimer : MonoBehaviour {

	private string nextFunction;
	private float waitCounter = -1;
	private float waitTime = -1;
	string fnct = string.Empty;
	public void SetNextFunction(string callFunction, float wait) {
		waitTime = wait;
		nextFunction = callFunction;
		waitCounter = 0.0f;
	}
	public void SetWait(float wait) {
		waitTime = wait;
		waitCounter = 0;
	}
	public void SetFunction(string callFunction){
		nextFunction = callFunction;
	}
	
	private void GameTimer() {
		// A waitTime of -1 means idle; firing resets it and empties the stored name.
		if(waitTime == -1) return;
		waitCounter += Time.deltaTime;
		if(waitCounter >= waitTime) {
			waitCounter = -1;
			waitTime = -1;
			fnct = nextFunction;
			nextFunction = string.Empty;
			gameObject.BroadcastMessage(fnct, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void Update () {
		GameTimer();
	}
}
