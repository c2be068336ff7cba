/*
 * Keeps Control.MODE_LASTMANSTANDING and the saved "GAMEMODE" preference (0 for last man standing,
 * 1 otherwise) in step. Awake loads the flag, while ToggleMode messages the "MAIN" object and then
 * SetMode shows the mode's banner, sets the sprite and saves.
 */
using UnityEngine;

public class ToggleGameMode : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		//Just in case...
		if (PlayerPrefs.HasKey("GAMEMODE")) {
			// Any stored value other than 0 selects the other mode and is rewritten as 1.
			if (PlayerPrefs.GetInt("GAMEMODE") == 0) {
				Control.MODE_LASTMANSTANDING = true;
				SendMessage("SetSprite", 0, SendMessageOptions.DontRequireReceiver);
			}
			else {
				Control.MODE_LASTMANSTANDING = false;
				SendMessage("SetSprite", 1, SendMessageOptions.DontRequireReceiver);
			}
			SetModePrefs();
		}
		else {
			// With no saved key, nothing is saved and no sprite message is sent.
			Control.MODE_LASTMANSTANDING = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ToggleMode () {
		GameObject.Find("MAIN").SendMessage("ToggleGameMode");
		// SendMessage runs synchronously, so SetMode reads the flag as MAIN left it.
		SetMode();
	}

	private void SetMode () {
		if(Control.MODE_LASTMANSTANDING) {
			// Every child of "Waves" gets the text, the HideText function name and a 3-second
			// wait.
			GameObject.Find("Waves").BroadcastMessage("SetText","EVERYBODY DIES FOR HIMSELF");
			GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
			GameObject.Find("Waves").BroadcastMessage("SetWait",3.0f);
			SendMessage("SetSprite", 0, SendMessageOptions.DontRequireReceiver);

		}
		else {
			GameObject.Find("Waves").BroadcastMessage("SetText","GAME OVER IF ANYONE DIES");
			GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
			GameObject.Find("Waves").BroadcastMessage("SetWait",3.0f);
			SendMessage("SetSprite", 1, SendMessageOptions.DontRequireReceiver);
		}
		SetModePrefs();
	}

	private void SetModePrefs () {
		if (Control.MODE_LASTMANSTANDING) {
			PlayerPrefs.SetInt("GAMEMODE", 0);
		}
		else {
			PlayerPrefs.SetInt("GAMEMODE", 1);
		}
	}
}
