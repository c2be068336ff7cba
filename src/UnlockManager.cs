/*
 * Keeps persistent unlock progress in static fields backed by PlayerPrefs and advances it on game
 * events. Awake loads each counter, with UNLOCK defaulting to 1 and the rest to 0, then writes all
 * but GAMEMODEUNLOCKED back through SetAllPrefs. AlienDeath counts smashed aliens and unlocks a
 * game mode once at aliensToSmash. IncreaseUnlock raises UNLOCK while it stays below
 * Spawner.obstacleCount and queues each new value. Instance finds an UnlockManager in the scene on
 * first access and caches it.
 */
using UnityEngine;
using System.Collections.Generic;


public class UnlockManager : MonoBehaviour {

	public static UnlockManager Instance {
		
		get {
			if( _instance == null) {
				_instance = FindObjectOfType(typeof(UnlockManager)) as UnlockManager;
			}
			return _instance;
		}
	}

	public static int UNLOCK;
	/// <summary>
	/// IncreaseUnlock fills this list, and each Awake replaces it with an empty one.
	/// </summary>
	public static List<int>UNLOCKQUEUE;
	public static int CURRENTWAVEUNLOCK;
	public static int TOTALWAVES;
	public static int CURRENTTOTALUNLOCK;
	/// <summary>
	/// This many kills unlocks the extra game mode.
	/// </summary>
	private int aliensToSmash = 25;
	public static int TOTALSMASHEDALIENS;
	public static int GAMEMODEUNLOCKED;
	/// <summary>
	/// Set to false when the mode unlocks, so SetAlienCount stops sending anything to AliensTotal.
	/// </summary>
	public bool autoReload = true;
	private GameObject aliensTotal;
	
	private static UnlockManager _instance;
	private void Awake () {
		aliensTotal = GameObject.Find ("AliensTotal");
		UNLOCKQUEUE = new List<int>();
		
		if(PlayerPrefs.HasKey("UNLOCK")) {
			UNLOCK = PlayerPrefs.GetInt("UNLOCK");
		} else {
			UNLOCK = 1; 
		}
		
		if(PlayerPrefs.HasKey("CURRENTWAVEUNLOCK")) {
			CURRENTWAVEUNLOCK = PlayerPrefs.GetInt("CURRENTWAVEUNLOCK");
		} else {
			CURRENTWAVEUNLOCK = 0; 
		}
		
		if(PlayerPrefs.HasKey("TOTALWAVES")) {
			TOTALWAVES = PlayerPrefs.GetInt("TOTALWAVES");
		} else {
			TOTALWAVES = 0; 
		}
		
		if(PlayerPrefs.HasKey("CURRENTTOTALUNLOCK")) {
			CURRENTTOTALUNLOCK = PlayerPrefs.GetInt("CURRENTTOTALUNLOCK");
		} else {
			CURRENTTOTALUNLOCK = 0; 
		}
		
		if(PlayerPrefs.HasKey("TOTALSMASHEDALIENS")) {
			TOTALSMASHEDALIENS = PlayerPrefs.GetInt("TOTALSMASHEDALIENS");
		} else {
			TOTALSMASHEDALIENS = 0; 
		}
		if(PlayerPrefs.HasKey("GAMEMODEUNLOCKED")) {
			GAMEMODEUNLOCKED = PlayerPrefs.GetInt("GAMEMODEUNLOCKED");
			Debug.Log("######LOADING GAMEMODEUNLOCKED #####");
		} else {
			GAMEMODEUNLOCKED = 0; 

		}
		SetAllPrefs();
	}

	public void AlienDeath() {
		TOTALSMASHEDALIENS ++;
		SetAlienCount();
		// The GAMEMODEUNLOCKED check makes this fire once: with TOTALSMASHEDALIENS at 25 it
		// triggers, and later kills skip it.
		if(TOTALSMASHEDALIENS >= aliensToSmash && GAMEMODEUNLOCKED == 0) {
			aliensTotal.SendMessage("SetText","NEW GAME MODE UNLOCKED");
			GAMEMODEUNLOCKED = 1;
			SetGameModeUnlocked();
			SetSmashedAliens();
			GameObject.Find("NEWMODEUNLOCKED").BroadcastMessage("SetText", "NEW MODE UNLOCKED");
			autoReload = false;
			SoundManager.Instance.BeatPlay("endBig01",0.0f);
			Debug.Log("################");
			Debug.Log("######MODE UNLOCKED #####");
		}
	}
	
	/// <summary>
	/// Returns at once when autoReload is false. Clears the counter when the kill count is past the
	/// target or the mode is unlocked; otherwise sends aliensToSmash to AliensTotal.
	/// </summary>
	public void SetAlienCount() {
		if(!autoReload) return;
		if(TOTALSMASHEDALIENS > aliensToSmash || GAMEMODEUNLOCKED == 1) {
			aliensTotal.SendMessage("Clear");
		} else {
			aliensTotal.SendMessage("UpdateAliensSmashed",aliensToSmash);
		}
	}
	
	private void Update () {
		// Editor-only debug keys: W adds five to Control.wave, and Left Ctrl toggles
		// Control.GODMODE.
		if(Application.platform == RuntimePlatform.WindowsEditor) {
			if(Input.GetKeyDown(KeyCode.W)) {
				Control.wave += 5;
			}
			if(Input.GetKeyDown(KeyCode.LeftControl)) {
				if(!Control.GODMODE) {
					Control.GODMODE = true;
				} else {
					Control.GODMODE = false;
				}
				Debug.Log ("++++++++++++++++++++++++++  Control.GODMODE  "+Control.GODMODE);
			}
		}
		// With cheats on, clears every PlayerPrefs key, not only the keys used here.
		if(Control.CHEATER && Input.GetKeyDown(KeyCode.Backspace)) {
			PlayerPrefs.DeleteAll ();
			Debug.Log("#########################");
			Debug.Log("##### PREF  DELETED #####");
			Debug.Log("#########################");
			Control.Instance.CheckForInitUnlock();
		}
	}
	

	
	public void IncreaseUnlock () {
		// With obstacleCount 10, UNLOCK climbs to at most 9. From 8, the test 9 < 10 passes, then
		// 9+1 >= 10 sends EndOfUnlock at once, and any later call only sends EndOfUnlock again.
		if( UNLOCK+1 < Spawner.obstacleCount) {
			UNLOCK ++;
			GA.API.Design.NewEvent("Unlocks:"+UNLOCK);
			SoundManager.Instance.BeatPlay("_gameOver",0.0f);
			UNLOCKQUEUE.Add(UNLOCK);
			if(UNLOCK+1 >= Spawner.obstacleCount) {
				GameObject.Find("NextWaves").SendMessage("EndOfUnlock");
			}
		} else {
			GameObject.Find("NextWaves").SendMessage("EndOfUnlock");
		}
	}
	

	
	/// <summary>
	/// Leaves out GAMEMODEUNLOCKED, which SetGameModeUnlocked writes on its own.
	/// </summary>
	public void SetAllPrefs () {
		SetUnlockPrefs();
		SetWaveUnlockPrefs();
		SetTotalWaveUnlockPrefs();
		SetSmashedAliens();
	}

	private void SetGameModeUnlocked () {
		PlayerPrefs.SetInt("GAMEMODEUNLOCKED",GAMEMODEUNLOCKED);
	}
	private void SetSmashedAliens () {
		PlayerPrefs.SetInt("TOTALSMASHEDALIENS",TOTALSMASHEDALIENS);
	}
	
	private void SetUnlockPrefs () {
		PlayerPrefs.SetInt("UNLOCK",UNLOCK);
	}
	
	private void SetWaveUnlockPrefs () {
		PlayerPrefs.SetInt("CURRENTWAVEUNLOCK",CURRENTWAVEUNLOCK);
	}
	
	public void SetTotalWaveUnlockPrefs () {
		PlayerPrefs.SetInt("TOTALWAVES",TOTALWAVES);
		PlayerPrefs.SetInt("CURRENTTOTALUNLOCK",CURRENTTOTALUNLOCK);
	}
}
