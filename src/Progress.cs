using UnityEngine;

/// <summary>
/// Sits on PROGRESS. Its statics outlast level loads: the wave game's restart flag and player
/// count, and the skate menu's roots, player counts and levels.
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
	/// Removes the loaded level and loads the scene with index level additively. Unity adds it at
	/// the end of the frame, so MAIN stays null until Update finds its root "Level".
	/// </summary>
	public static void LoadMyLevel (int level) {
		if (MAIN != null)
		{
			MAIN.SetActive(false);
			Destroy(MAIN);
		}
		MAIN = null;
		LEVEL = level;
		Application.LoadLevelAdditive(level);
	}

	/// <summary>
	/// Once the level is in, its root becomes MAIN and the GUI hears LevelLoaded.
	/// </summary>
	void Update () {
		if (MAIN == null && LEVEL != 0)
		{
			MAIN = GameObject.Find("Level");
			if (MAIN != null) GUI.SendMessage("LevelLoaded");
		}
	}

	/// <summary>
	/// True when the level after the selected one exists and is unlocked. SELECTEDLEVEL still
	/// names the played level while the results (LEVEL 666) show.
	/// </summary>
	public bool CheckForNextLevel () {
		return SELECTEDLEVEL < MAXLEVEL && SELECTEDLEVEL < UNLOCKED;
	}

	public void Reload () {
		LoadMyLevel(LEVEL);
	}
}
