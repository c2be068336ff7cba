/*
 * Debug and cheat toggles that flip shared static flags on Control and announce each change by
 * broadcasting SetText, SetFunction and SetWait to the Waves object. Update runs the key checks
 * only while Control.CHEATER is set. FixedUpdate collects typed characters and switches that flag
 * whenever the typed sequence contains g0d. Start must run first, because it finds the cheat key
 * object, GUI camera and Pitcher that the toggles use.
 */
using UnityEngine;

public class CHEATER : MonoBehaviour {
	//STATIC SAVES
	public static bool DUMB;
	private bool slowMo;
	bool keyDown;
	//GUI
	public string userString = string.Empty;
	string copyString = string.Empty;
	string lastCopyString = string.Empty;
	bool hideGUI = true;
	bool music = true;
	//OBJS
	Camera guiCam;
	Pitcher pitcher;
	GameObject cheatKeys;
	
	void Start () {
		cheatKeys = GameObject.Find("CHEATKEYS");
		guiCam = GameObject.Find("GUICamera").GetComponent<Camera>();
		pitcher = GameObject.Find("!SOUND").GetComponent<Pitcher>();
		
		DUMB = false;
		
		// The cheat key object is shown only while cheats are enabled.
		cheatKeys.SetActive(Control.CHEATER);
		
		
	}
	
	
	void CheckForCheats(){
		if(Input.GetKeyDown(KeyCode.Backspace)){//ERASE PREFS
			PlayerPrefs.DeleteAll();
		}
		// The D toggle only responds while autopilot is on.
		if(Input.GetKeyDown(KeyCode.D) && Control.AUTOPILOT){//DUMB
			if(DUMB){
				GameObject.Find("Waves").BroadcastMessage("SetText","LESS DUMB A.I.");
				GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
				GameObject.Find("Waves").BroadcastMessage("SetWait",1f);
				DUMB=false;
			}else{
					GameObject.Find("Waves").BroadcastMessage("SetText","DUMB A.I.");
					GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
					GameObject.Find("Waves").BroadcastMessage("SetWait",1f);
					DUMB=true;
			}
		}
		if(Input.GetKeyDown(KeyCode.P)){//SLOWMO
			if(slowMo){
					slowMo=false;
					Time.timeScale=1.0f;
				}else{
						slowMo=true;
						Time.timeScale = 0.1f;
					}
		}
		if(Input.GetKeyDown(KeyCode.G)){//GUI
			if(hideGUI){
					hideGUI=false;
					// A culling mask of 0 makes the GUI camera render no layers, which hides the
					// GUI.
					guiCam.cullingMask=0;
				}else{
						hideGUI=true;
						guiCam.cullingMask=1048576;
					}
		}
		
		if(Input.GetKeyDown(KeyCode.LeftShift)){	//GODMODE
			if(!Control.GODMODE){
				GameObject.Find("Waves").BroadcastMessage("SetText","YOU ARE A GOD");
				GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
				GameObject.Find("Waves").BroadcastMessage("SetWait",1f);
				 Control.GODMODE=true;
			}
			else{
				GameObject.Find("Waves").BroadcastMessage("SetText","YOU ARE MORTAL");
				GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
				GameObject.Find("Waves").BroadcastMessage("SetWait",1f);
				Control.GODMODE=false;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.M)){//MUSIC
			if(Control.MUSIC){
				Control.MUSIC=false;
				pitcher.SetMusic(Control.MUSIC);
			}else{
				Control.MUSIC=true;
				pitcher.SetMusic(Control.MUSIC);
			}
		}
		if(Input.GetKeyDown(KeyCode.A)){//AUTOPILOT
			if(Control.AUTOPILOT){
				 Control.AUTOPILOT=false;
				 GameObject.Find("Waves").BroadcastMessage("SetText","AUTOPILOT OFF");
				GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
				GameObject.Find("Waves").BroadcastMessage("SetWait",1f);
				// Every object under PLAYERS gets SetAutopilot after the flag changes, so it can
				// read the new value.
				GameObject.Find("PLAYERS").BroadcastMessage("SetAutopilot");
			}
			else{
				 Control.AUTOPILOT=true;
				GameObject.Find("Waves").BroadcastMessage("SetText","AUTOPILOT ON");
				GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
				GameObject.Find("Waves").BroadcastMessage("SetWait",1f);
				GameObject.Find("PLAYERS").BroadcastMessage("SetAutopilot");
			}
		}
		// The wave skip works only outside the Windows editor.
		if(Application.platform != RuntimePlatform.WindowsEditor){
			if(Input.GetKeyDown (KeyCode.W)){//WAVE++
				Control.wave+=5;
			}
		}
	}
	
	void Update () {
		
		if(Control.CHEATER){
			CheckForCheats();
		}
	}
	
	public void KillCheater(){
		Destroy(this);
	}
	
	/// <summary>
	/// After a key is recorded, reading pauses until a frame with no new key press, so one held key
	/// is not counted again.
	/// </summary>
	void FixedUpdate () {
		//CHEAT CODE
		if(!keyDown){
			copyString = Input.inputString;
			keyDown = copyString != string.Empty;
			// A chunk equal to the last one appended is dropped, so typing g then g adds only one
			// g.
			if(lastCopyString != copyString && copyString != string.Empty){
				userString += copyString;
				lastCopyString = copyString;
			}
			// A match toggles the cheat state and clears the typed text, so the same code is not
			// matched again on the next step.
			if(userString.Contains("g0d")){
				if(Control.CHEATER){
					GameObject.Find("Waves").BroadcastMessage("SetText","CHEATS ARE OFF");
					GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
					GameObject.Find("Waves").BroadcastMessage("SetWait",1f);
					Control.CHEATER=false;
					cheatKeys.SetActive(Control.CHEATER);
				}else{
					GameObject.Find("Waves").BroadcastMessage("SetText","CHEATS ARE ON");
					GameObject.Find("Waves").BroadcastMessage("SetFunction","HideText");
					GameObject.Find("Waves").BroadcastMessage("SetWait",1f);
					Control.CHEATER=true;
					cheatKeys.SetActive(Control.CHEATER);
				}
				userString = string.Empty;
			}
			
		}else if(!Input.anyKeyDown && keyDown){
			keyDown = false;
		}
	}
}
