using UnityEngine;

/// <summary>
/// Sits on PROGRESS in the scene "Progress". Its statics outlast level loads: the wave game's
/// restart flag and player count, and the skate menu's roots, player counts and levels.
/// </summary>
public class Progress : MonoBehaviour {

	public static bool RESTART;
	public static int LASTELECTEDPLAYERNUMBER;

	public static GameObject GUI;
	public static GameObject MENU;
	public static GameObject MAIN;

	public static int SELECTEDPLAYERS = 1;
	public static int STARTPLAYERS = 1;
	public static int SELECTEDLEVEL = 1;
	public static int LEVEL;
	public static int MAXLEVEL = 1;
	public static int UNLOCKED = 1;
	public static bool shadowsEnabled = true;

	private static Progress _instance;

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	public static Progress Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(Progress)) as Progress;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Removes the loaded level, loads the scene with index level additively and makes its root
	/// "Level" the new MAIN. The old root is switched off first, so Find only sees the new one.
	/// </summary>
	public static void LoadMyLevel (int level) {
		if (MAIN != null)
		{
			MAIN.SetActive(false);
			Destroy(MAIN);
		}
		LEVEL = level;
		Application.LoadLevelAdditive(level);
		MAIN = GameObject.Find("Level");
	}

	/// <summary>
	/// True when the level after LEVEL exists and is unlocked.
	/// </summary>
	public bool CheckForNextLevel () {
		return LEVEL < MAXLEVEL && LEVEL < UNLOCKED;
	}

	public void Reload () {
		LoadMyLevel(LEVEL);
	}
}
