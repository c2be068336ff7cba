/*
 * Runs one round of the game as a state machine. Awake and Start reset statics and set up the
 * start screen, StartGame launches the first wave, and StartWaves with the one-slot timer in
 * GameTimer moves through startscreen, waveshow and gameplay, until RemovePlayer ends the round in
 * gameover. Other objects drive it through messages: RegisterWave and EndWave count pending wave
 * pieces, AddPlayer and RemovePlayer count live players, and Troll raises the snow and fog levels
 * that TrollUpdate drains each frame. Static fields such as MODE_LASTMANSTANDING keep their values
 * across scene reloads, and reloading is how a round restarts, with Progress.RESTART deciding
 * whether the new scene starts playing at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Control : MonoBehaviour
{
    #region State enum
    /// <summary>
    /// Round flow: startscreen until StartGame, waveshow while a wave banner shows, gameplay after
    /// HideWaveType, back to waveshow at each new wave, and gameover once RemovePlayer finds no
    /// live players.
    /// </summary>
    public enum State
    {
        startscreen,
        waveshow,
        gameplay,
        gameover
    }
    #endregion

    #region State variables
    public static bool GAMEPAUSE;
    public static int  HIGHESTSCORE;
    public static int COOPHIGHESTSCORE2;
    public static int COOPHIGHESTSCORE4;
    public static int COOPHIGHESTSCORE8;

    /// <summary>
    /// Number of the wave in progress; StartWaves increments it when a wave begins, so wave-1 is
    /// the count of waves cleared, which scores and records use.
    /// </summary>
    public static int wave;
    public static bool TOUCHDEVICE;
    public static int PLAYERS;
    public static bool GODMODE;
    public static bool AUTOPILOT;


    public State mode;
    /// <summary>
    /// When true a round lasts until every player is out; when false the first player lost ends it.
    /// Being static, the choice outlives scene reloads.
    /// </summary>
    public static bool MODE_LASTMANSTANDING;
    public static int CONTROLMODEADVANCED;
    //FOR LASTMANSTANDING
    private int currentPlayers;
    public bool winner;
    private int jumpsBeforeStart;
    public List<KeyCode> controllerKeys = new List<KeyCode>();
    private string nextFunction;
    public bool gameOver;
    public static bool CHEATER;
    public static bool MUSIC;

    public float decFactor = 20f;
    /// <summary>
    /// Last values TrollUpdate derived from mySnow and myFog.
    /// </summary>
    public float snowFactor;
    public float fogFactor;
    /// <summary>
    /// Storm levels raised by Troll and drained by TrollUpdate, kept between 0 and the caps below.
    /// </summary>
    public float mySnow;
    public float myFog;
    private float maxGrievSnow = 20f;
    private float maxGrievFog = 60f;

    private ParticleEmitter snowParticle;
    private UnlockManager unlockManager;
    public bool firstLoad = true;
    private GameObject touchStartButton;

    /// <summary>
    /// Base wave speed; WAVESPEED starts as a copy of it, since Vector3 is a struct, so later edits
    /// to WAVESPEED.x leave this untouched.
    /// </summary>
    private Vector3 baseSpeed = new Vector3(20, 0, 0);
    public static Vector3 WAVESPEED;

    /// <summary>
    /// Timer slot used by SetNextFunction and GameTimer; -1 in waitTime means nothing is scheduled,
    /// and only one call can be pending at a time.
    /// </summary>
    private float waitCounter = -1;
    private float waitTime = -1;
    private string fnct = string.Empty;

    private int endedWave = -1;
    private string userString = string.Empty;
    /// <summary>
    /// Ascending, distinct wave counts at which CheckForNextUnlock grants an unlock; the entry at
    /// index+1 is reported as the next goal.
    /// </summary>
    private List<int> nextUnlocks;
    private List<int> nextTotalUnlocks;

    private static Control _instance;
    #endregion

    /// <summary>
    /// Finds the scene's Control on first use and caches it; Unity's null check also treats a
    /// destroyed instance as null, so after a scene reload the new Control is found again.
    /// </summary>
    public static Control Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Control)) as Control;
            }
            return _instance;
        }
    }

    private void Awake()
    {
        AUTOPILOT = false;
        Debug.Log("Control.MUSIC" + MUSIC);

        Time.timeScale = 1;
        // WAVESPEED is static and would otherwise keep the speed reached in the previous round.
        WAVESPEED = baseSpeed;
        //load only splash the very first time the game is starting up
        if (!GameObject.Find("PROGRESS"))
        {
            // Loaded additively only while no object named PROGRESS exists, so reloads of this
            // scene don't add a second copy.
            Application.LoadLevelAdditive("Progress");
        }
        GODMODE = false;
        unlockManager = GetComponent<UnlockManager>();
        #region Waves before new Mode is added
        nextUnlocks = new List<int>
        {
            0,
            3,
            5,
            10,
            15,
            20,
            23,
            27,
            30,
            35,
            38,
            40,
            45,
            50
        };
        #endregion

        nextTotalUnlocks = new List<int>
        {
            0,
            50,
            100,
            200,
            400,
            800,
        };

        Application.targetFrameRate = 60;
        controllerKeys.Add(KeyCode.A);
        controllerKeys.Add(KeyCode.S);
        controllerKeys.Add(KeyCode.D);
        controllerKeys.Add(KeyCode.F);
        controllerKeys.Add(KeyCode.G);
        controllerKeys.Add(KeyCode.H);
        controllerKeys.Add(KeyCode.J);
        controllerKeys.Add(KeyCode.K);
        controllerKeys.Add(KeyCode.L);
        jumpsBeforeStart = controllerKeys.Count;

        GAMEPAUSE = true;
        mode = State.startscreen;
        wave = 0;
        CheckForHighscoreSave();
        snowParticle = GameObject.Find("LightSnow").GetComponent<ParticleEmitter>();
        touchStartButton = GameObject.Find("STARTBUTTON");
        // Touch platforms default to 4 players and keep the touch start button; others default to
        // 8 players and hide it.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player)
        {
            TOUCHDEVICE = true;
            PLAYERS = 4;
        }
        else
        {
            TOUCHDEVICE = false;
            touchStartButton.SetActive(false);
            PLAYERS = 8;
        }
        // A count chosen earlier, kept in the static Progress field across reloads, overrides the
        // platform default.
        if (Progress.LASTELECTEDPLAYERNUMBER > 0)
        {
            PLAYERS = Progress.LASTELECTEDPLAYERNUMBER;
        }

        if (!TOUCHDEVICE)
        {
            GameObject.Find("TOUCHSPOTS").SetActive(false);
        }
    }

    /// <summary>
    /// Cycles the player count 4 → 8 → 2 → 4; any other value stays unchanged. The choice is stored
    /// in Progress so the next scene load keeps it, then players are rebuilt, deleting before
    /// creating.
    /// </summary>
    public void ControlTogglePlayers()
    {
        if (PLAYERS == 4)
        {
            PLAYERS = 8;
        }
        else if (PLAYERS == 8)
        {
            PLAYERS = 2;
        }
        else if (PLAYERS == 2)
        {
            PLAYERS = 4;
        }
        Progress.LASTELECTEDPLAYERNUMBER = PLAYERS;
        //create and destroy playerfigures
        if (UnlockManager.GAMEMODEUNLOCKED == 1)
        {
            GameObject.Find("PLAYERSBUTTON").SendMessage("SetPlayersButton");
            GameObject.Find("PLAYERSBUTTON").SendMessage("DisableZones");
        }
        gameObject.SendMessage("StartDeletePlayers");
        gameObject.SendMessage("InitCreatePlayers");
        if (TOUCHDEVICE)
        {
            GameObject.Find("TOUCHSPOTS").BroadcastMessage("DoReposition", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Start()
    {
        GameObject.Find("!SOUND").SendMessage("SetMusic",MUSIC);
        GameObject.Find("NEWMODEUNLOCKED").BroadcastMessage("Clear");
        GA.API.Design.NewEvent("Platform:" + Application.platform.ToString());
        wave = 0;
        string[] lines = { "GO PLAY THAT", "BLOOD IN THE SNOW",  "A RIDICULOUS GAME",  "BLOODY WINTER EDITION",  "JUMP FOR YOUR LIFE",  "PLAY EVERYDAY TO \n GET NOTHING NEW AT ALL",  "PLAY A WHILE \n PLAY FOREVER" };
        GameObject.Find("Winner").BroadcastMessage("SetText", "CHICKENJUMP");
        // Random.Range with int bounds excludes the upper bound, so any of the seven lines can be
        // picked.
        GameObject.Find("SUBLINE").BroadcastMessage("SetText", lines[Random.Range(0,lines.Length)]);
        if (TOUCHDEVICE)
        {
            GameObject.Find("TOUCHSPOTS").BroadcastMessage("DoReposition", SendMessageOptions.DontRequireReceiver);
            GameObject.Find("START").GetComponent<TextMesh>().text = string.Empty;
            touchStartButton.SetActive(true);
        }
        else
        {
            GameObject.Find("START").GetComponent<TextMesh>().text = "HIT SPACE TO START";
        }
        GameObject.Find("Waves").BroadcastMessage("SetText", string.Empty);
        wave = 0;
        CheckForInitUnlock();
        GameObject.Find("NextWaves").SendMessage("Clear");
        GameObject.Find("AliensTotal").SendMessage("Clear");
        // StartGame and RemovePlayer use newMode, which is first assigned here.
        newMode = GameObject.Find("NEWMODE").gameObject;
        if (UnlockManager.GAMEMODEUNLOCKED == 0)
        {
            newMode.SetActive(false);
        }
        else
        {
            newMode.SetActive(true);
            GameObject.Find("PLAYERSBUTTON").SendMessage("SetPlayersButton");
        }
        // The restart request is cleared before use, so the next reload opens on the start screen
        // unless AutoReload or Space at game over sets it again.
        if (Progress.RESTART)
        {
            Progress.RESTART = false;
            StartGame();
        }
    }

    private void WaveSpeedUpdate()
    {
        // Speed grows by 3 per wave: wave 5 gives 20 + 15 = 35 on x. Runs every frame from Update.
        WAVESPEED.x = baseSpeed.x + (wave * 3);
    }

    public void RegisterWave()
    {
        // Each call adds one piece that EndWave must see finish before the next wave starts.
        waveElements++;
    }

    /// <summary>
    /// Tells NextWaves the next unlock goal from the saved CURRENTWAVEUNLOCK. Checks run in order:
    /// no objects left, at or past the last goal, then an exact match; testing the last goal before
    /// the match keeps index+1 inside the list. E.g. CURRENTWAVEUNLOCK 10 matches index 3 and sends
    /// 15. A value not in the list sends nothing.
    /// </summary>
    public void CheckForInitUnlock()
    {
        for (int index = 0; index < nextUnlocks.Count; index++)
        {
            if (UnlockManager.UNLOCK >= Spawner.obstacleCount - 1)
            {
                GameObject.Find("NextWaves").SendMessage("NoUnlockObjectsLeft");
                break;
            }
            else if (UnlockManager.CURRENTWAVEUNLOCK >= nextUnlocks[nextUnlocks.Count - 1])
            {
                GameObject.Find("NextWaves").SendMessage("EndOfUnlock");
                break;
            }
            else if (UnlockManager.CURRENTWAVEUNLOCK == nextUnlocks[index])
            {
                GameObject.Find("NextWaves").SendMessage("UpdateNextUnlock", nextUnlocks[index + 1]);
                break;
            }
        }
    }

    /// <summary>
    /// Called from StartWaves with the waves cleared so far. When that count is a goal above
    /// CURRENTWAVEUNLOCK, it becomes the new CURRENTWAVEUNLOCK, IncreaseUnlock goes to this
    /// object's components (not for 0), and NextWaves gets the following goal, or EndOfUnlock at
    /// the last goal, which also stops the loop before index+1 could overrun. E.g. clearing 5 waves
    /// with CURRENTWAVEUNLOCK 3 sets it to 5 and sends 10.
    /// </summary>
    private void CheckForNextUnlock(int waveBeaten)
    {
        for (int index = 0; index < nextUnlocks.Count; index++)
        {
            if (UnlockManager.UNLOCK >= Spawner.obstacleCount - 1)
            {
                GameObject.Find("NextWaves").SendMessage("NoUnlockObjectsLeft");
            }
            else if (waveBeaten == nextUnlocks[index] && UnlockManager.CURRENTWAVEUNLOCK < waveBeaten)
            {
                if (UnlockManager.CURRENTWAVEUNLOCK < waveBeaten)
                {
                    UnlockManager.CURRENTWAVEUNLOCK = waveBeaten;
                    if (waveBeaten > 0)
                    {
                        SendMessage("IncreaseUnlock", SendMessageOptions.DontRequireReceiver);
                    }
                }
                if (UnlockManager.UNLOCK > Spawner.obstacleCount)
                {
                    GameObject.Find("NextWaves").SendMessage("NoUnlockObjectsLeft");
                }
                else
                {
                    if (waveBeaten >= nextUnlocks[nextUnlocks.Count - 1])
                    {
                        GameObject.Find("NextWaves").SendMessage("EndOfUnlock");
                        break;
                    }
                    GameObject.Find("NextWaves").SendMessage("UpdateNextUnlock", nextUnlocks[index + 1]);
                }
            }
        }
    }

    /// <summary>
    /// Even player numbers add 2 to snow and odd ones add 2 to fog, but not after game over; both
    /// levels are then capped at 20 and 60.
    /// </summary>
    public void Troll(int plr)
    {
        if (mode != State.gameover)
        {
            if (plr % 2 == 0)
                mySnow += 2;
            else
                myFog += 2;
        }
        if (mySnow > maxGrievSnow)
            mySnow = maxGrievSnow;
        if  (myFog > maxGrievFog)
            myFog = maxGrievFog;
    }

    private void TrollUpdate()
    {
        // Both levels drain 10 per second: full snow (20) clears in 2 s, full fog (60) in 6 s.
        mySnow -= Time.deltaTime * 10;
        myFog -= Time.deltaTime * 10;
        if (mySnow < 0)
            mySnow = 0;
        if (myFog < 0)
            myFog = 0;
        // Each emitter setting and the fog density are remapped from the level's 0-to-cap range
        // onto fixed bounds, e.g. snow 0..20 onto minimum emission 40..300.
        snowFactor = MathHelp.Remap(mySnow, 0, maxGrievSnow, 40, 300);
        snowParticle.minEmission = snowFactor;
        snowFactor = MathHelp.Remap(mySnow, 0, maxGrievSnow, 80, 400);
        snowParticle.maxEmission = snowFactor;
        snowFactor = MathHelp.Remap(mySnow, 0, maxGrievSnow, 0.6f, 1.5f);
        snowParticle.maxSize = snowFactor;
        fogFactor = MathHelp.Remap(myFog, 0, maxGrievFog, 0.01f, 0.05f);
        RenderSettings.fogDensity = fogFactor;
    }

    /// <summary>
    /// Reloads the current scene with RESTART set, so the new scene's Start calls StartGame at
    /// once. Also reached by name through GameTimer.
    /// </summary>
    public void AutoReload()
    {
        Progress.RESTART = true;
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Loads the last-man-standing record and the 2-, 4- and 8-player co-op records; a missing key
    /// is written as 0 so later reads find it.
    /// </summary>
    private void CheckForHighscoreSave()
    {
        if (PlayerPrefs.HasKey("HIGHSCORE"))
        {
            HIGHESTSCORE = PlayerPrefs.GetInt("HIGHSCORE");
        }
        else
        {
            HIGHESTSCORE = 0;
            PlayerPrefs.SetInt("HIGHSCORE", 0);
        }
        
        if (PlayerPrefs.HasKey("COOPHIGHSCORE2"))
        {
            COOPHIGHESTSCORE2 = PlayerPrefs.GetInt("COOPHIGHSCORE2");
        }
        else
        {
            COOPHIGHESTSCORE2 = 0;
            PlayerPrefs.SetInt("COOPHIGHSCORE2", 0);
        }
        if (PlayerPrefs.HasKey("COOPHIGHSCORE4"))
        {
            COOPHIGHESTSCORE4 = PlayerPrefs.GetInt("COOPHIGHSCORE4");
        }
        else
        {
            COOPHIGHESTSCORE4 = 0;
            PlayerPrefs.SetInt("COOPHIGHSCORE4", 0);
        }
        if (PlayerPrefs.HasKey("COOPHIGHSCORE8"))
        {
            COOPHIGHESTSCORE8 = PlayerPrefs.GetInt("COOPHIGHSCORE8");
        }
        else
        {
            COOPHIGHESTSCORE8 = 0;
            PlayerPrefs.SetInt("COOPHIGHSCORE8", 0);
        }
    }

    /// <summary>
    /// Schedules a method on this object and its children by name after wait seconds, replacing
    /// anything already pending.
    /// </summary>
    private void SetNextFunction(string callFunction, float wait)
    {
        waitTime = wait;
        nextFunction = callFunction;
        waitCounter = 0;
    }

    /// <summary>
    /// Runs last in Update. The slot is reset before broadcasting, so the called method can
    /// schedule a new call without it being wiped. BroadcastMessage also reaches private methods,
    /// which is how HideWaveType and AutoReload are invoked.
    /// </summary>
    private void GameTimer()
    {
        if (waitTime == -1)
            return;
        waitCounter += Time.deltaTime;
        if (waitCounter >= waitTime)
        {
            waitCounter = -1;
            waitTime = -1;
            fnct = nextFunction;
            nextFunction = string.Empty;
            gameObject.BroadcastMessage(fnct, SendMessageOptions.DontRequireReceiver);
        }
    }

    private int waveElements;

    /// <summary>
    /// Counts down registered pieces; the last one to finish starts the next wave. Calls with
    /// nothing registered, or after game over, do nothing.
    /// </summary>
    public void EndWave(int waveNum)
    {
        if (mode == State.gameover)
            return;
        if (waveElements > 0)
        {
            waveElements--;
            if (waveElements == 0)
            {
                StartWaves();
            }
        }

    }

    /// <summary>
    /// Advances to the next wave: counts the finished wave in TOTALWAVES (not on the first call,
    /// when wave is 0), checks unlocks against the waves cleared, triggers the spawner, shows the
    /// wave banner and schedules HideWaveType 1.5 s later.
    /// </summary>
    private void StartWaves() 
    {
        if (mode == State.gameover)
            return;
        GameObject.Find("SUBLINE").BroadcastMessage("SetText", string.Empty);
        // Reset before the spawner is triggered, so RegisterWave calls from here on count toward
        // the new wave.
        waveElements = 0;
        if (wave > 0)
        {
            UnlockManager.TOTALWAVES++;
        }
        CheckForNextUnlock(wave);
        GameObject.Find("SPAWNER").BroadcastMessage("SpawnNow");
        mode = State.waveshow;
        wave++;
        // Pitch is 1 plus the wave remapped from 1..40 onto 0..0.7.
        float change = 1 + MathHelp.Remap(wave, 1, 40, 0f, 0.7f);
        GameObject.Find("!SOUND").SendMessage("SetPitch", change);
        GameObject.Find("Winner").BroadcastMessage("SetText", "WAVE " + wave);
        SetNextFunction("HideWaveType", 1.5f);
        Destroy(GameObject.Find("XMAS"));
        GameObject.Find("START").GetComponent<TextMesh>().text = Mathf.CeilToInt(WAVESPEED.x + baseSpeed.x).ToString() + "KM/H"; 
        GameObject.Find("START").GetComponent<Flickr>().enabled = false;
        GameObject.Find("START").GetComponent<MeshRenderer>().enabled = true;
        touchStartButton.SetActive(false);
        SoundManager.Instance.BeatPlay("unlock03");
    }

    private void HideWaveType()
    {
        if (mode == State.gameover)
            return;
        gameObject.BroadcastMessage("HideKeys", SendMessageOptions.DontRequireReceiver);
        // An empty name with zero wait makes the next GameTimer call fire at once and return the
        // slot to idle.
        SetNextFunction(string.Empty, 0);
        mode = State.gameplay;
        GameObject.Find("Winner").BroadcastMessage("SetText", string.Empty);
    }

    /// <summary>
    /// Flips the last-man-standing flag; SetGameMode sets it directly.
    /// </summary>
    public void ToggleGameMode()
    {
        if (MODE_LASTMANSTANDING)
        {
            MODE_LASTMANSTANDING = false;
        }
        else
        {
            MODE_LASTMANSTANDING = true;
        }
        Debug.Log("Control.GAMEMODEINC " + MODE_LASTMANSTANDING);
    }

    public void SetGameMode(bool gMode)
    {
        MODE_LASTMANSTANDING = gMode;
        Debug.Log("Control.GAMEMODEINC " + MODE_LASTMANSTANDING);
    }

    GameObject newMode;
    bool purged = false;
    /// <summary>
    /// Starts a round from the start screen, or reloads into a new one after game over. StartGame
    /// moves mode to waveshow, so the second branch can't follow the first.
    /// </summary>
    public void ButtonStartGame()
    {
        if (mode == State.startscreen)
            StartGame();
        if (mode == State.gameover)
            AutoReload();
    }

    /// <summary>
    /// Needs newMode from Start. Ends in StartWaves, whose call with wave 0 sets up wave 1.
    /// </summary>
    public void StartGame() 
    {
        GameObject.Find("BETA").SetActive(false);
        CheckForInitUnlock();
        GA.API.Design.NewEvent("Startgame");
        if (UnlockManager.GAMEMODEUNLOCKED == 1)
        {
            newMode.SetActive(false);
        }
        CreatePlayers.PLAYERROOT.BroadcastMessage("HideKeys", SendMessageOptions.DontRequireReceiver);
        GameObject.Find("SUBLINE").BroadcastMessage("SetText", string.Empty);
        UnlockManager.Instance.SetAlienCount();
        GameObject.Find("Waves").BroadcastMessage("SetText", string.Empty);
        SoundManager.Instance.BeatPlay("_gameOver");
        StartWaves();
    }

    private void Update()
    {
        // Speed and storm effects update in every state, before the state-specific input below.
        WaveSpeedUpdate();
        TrollUpdate();

        if (mode == State.startscreen)
        {
            if (Input.GetKeyDown(KeyCode.Space) == true)
            {
                StartGame();
                if (Input.GetKeyDown(KeyCode.Escape) == true)
                {
                    Progress.RESTART = false;
                    Application.LoadLevel(Application.loadedLevel);
                }
            }
            // At the start screen, Escape quits on touch devices and reloads to a fresh start
            // screen elsewhere.
            if (TOUCHDEVICE)
            {
                if (Input.GetKeyDown(KeyCode.Escape) == true)
                {
                    Application.Quit();
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Escape) == true)
                {
                    Progress.RESTART = false;
                    Application.LoadLevel(Application.loadedLevel);
                }
            }
        }
        
        if (mode == State.gameover)
        {
            // WaveSpeedUpdate rewrites WAVESPEED.x at the top of each frame, so game over has to
            // zero it again every frame.
            WAVESPEED.x = 0;
            Spawner.SPEED.x = 0;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Progress.RESTART = false;
                Application.LoadLevel(Application.loadedLevel);
            }
            // Space after game over reloads with RESTART set, skipping the start screen; Escape
            // reloads to it.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                    Progress.RESTART = true;
                    Application.LoadLevel(Application.loadedLevel);
            }
        }

        if (mode == State.gameplay || mode == State.waveshow)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Progress.RESTART = false;
                Application.LoadLevel(Application.loadedLevel);
            }
        }

        GameTimer();
    }
    #region Aliens control
    /// <summary>
    /// DeletePlayers and AddPlayer rebuild the live-player count that RemovePlayer counts down.
    /// </summary>
    public void DeletePlayers()
    {
        currentPlayers = 0;
    }

    public void AddPlayer()
    {
        currentPlayers++;
    }

    /// <summary>
    /// Called for each lost player and ignored outside a round. Outside last-man-standing any loss
    /// drops the count to 0; in it, e.g. 4 players end the round on the fourth loss. At 0 all
    /// remaining players are killed, analytics are sent with wave-1 as the score, and the game-over
    /// screen is shown.
    /// </summary>
    public void RemovePlayer()
    {
        if (mode == State.gameover || mode == State.startscreen)
            return;
        currentPlayers--;
        if (!MODE_LASTMANSTANDING && currentPlayers > 0)
        {
            currentPlayers = 0;
        }
        GameObject.Find("MainCamera").SendMessage("StartSimpleShake");
        if (currentPlayers == 0)
        {
            if (mode == State.gameover)
                return;
            CreatePlayers.PLAYERROOT.BroadcastMessage("KillPlayer",SendMessageOptions.DontRequireReceiver);
            GameObject.Find("MainCamera").SendMessage("StartDoubleShake");

            GA.API.Design.NewEvent("Score:" + (wave-1).ToString());
            GA.API.Design.NewEvent("Players:" + Control.PLAYERS);
            GA.API.Design.NewEvent("ModeUnlocked:" + UnlockManager.UNLOCK); 
            GA.API.Design.NewEvent("SHADOWSENABLED:" + ToggleShadows.SHADOWSENABLED);  

            GameObject.Find("START").GetComponent<Flickr>().enabled = true;
            mode = State.gameover;
            GameObject.Find("!SOUND").SendMessage("SetPitch", 1);
            GameObject.Find("Winner").BroadcastMessage("SetText", "GAMEOVER");
            // CHEATER replaces the banner text, here and after any new record.
            if (CHEATER)
            {
                GameObject.Find("Winner").BroadcastMessage("SetText", "CHEATER");
            }
            if (TOUCHDEVICE)
            {
                touchStartButton.SetActive(true);
                GameObject.Find("START").GetComponent<TextMesh>().text = string.Empty;
            }
            else
            {
                GameObject.Find("START").GetComponent<TextMesh>().text = "HIT SPACE TO START";
            }
            
            GameObject.Find("Waves").BroadcastMessage("SetText", wave-1 + " WAVES");

            if (UnlockManager.GAMEMODEUNLOCKED == 1)
            {
                GameObject.Find("NextWaves").SendMessage("Clear");
                GameObject.Find("AliensTotal").SendMessage("Clear");
                newMode.SetActive(true);
            }
            // With autoReload a new round starts by itself after 8 s.
            if (UnlockManager.Instance.autoReload)
            {
                SetNextFunction("AutoReload", 8f);
            }
            else
            {
                GameObject.Find("NEWMODEUNLOCKED").BroadcastMessage("SetText", "NEW MODE UNLOCKED");
            }
            // Runs before the record check, which may return early.
            unlockManager.SetAllPrefs();
              // Last-man-standing records go to HIGHSCORE; co-op records are kept per player count
              // of 2, 4 or 8, so any other count never sets one. A new record plays endBig01 and
              // returns, skipping the _gameOver clip below.
              if (MODE_LASTMANSTANDING)
              {
                  if (wave-1 > HIGHESTSCORE)
                  {
                      HIGHESTSCORE = wave-1;
                      PlayerPrefs.SetInt("HIGHSCORE", HIGHESTSCORE);
                      GameObject.Find("Winner").BroadcastMessage("SetText", "NEW RECORD");
                      SoundManager.Instance.BeatPlay("endBig01");
                      if (CHEATER)
                      {
                          GameObject.Find("Winner").BroadcastMessage("SetText", "CHEATER");
                      }
                      return;
                  }
               }
               else
               {
                   if (PLAYERS == 2 && wave-1 > COOPHIGHESTSCORE2)
                   {
                       COOPHIGHESTSCORE2 = wave-1;
                       PlayerPrefs.SetInt("COOPHIGHSCORE2", COOPHIGHESTSCORE2);
                       GameObject.Find("Winner").BroadcastMessage("SetText", "NEW RECORD");
                       SoundManager.Instance.BeatPlay("endBig01");
                       if (CHEATER)
                       {
                           GameObject.Find("Winner").BroadcastMessage("SetText", "CHEATER");
                       }
                       return;
                   }
                   else if (PLAYERS == 4 && wave-1 > COOPHIGHESTSCORE4)
                   {
                       COOPHIGHESTSCORE4 = wave-1;
                       PlayerPrefs.SetInt("COOPHIGHSCORE4", COOPHIGHESTSCORE4);
                       GameObject.Find("Winner").BroadcastMessage("SetText", "NEW RECORD");
                       SoundManager.Instance.BeatPlay("endBig01");
                       if (CHEATER)
                       {
                           GameObject.Find("Winner").BroadcastMessage("SetText", "CHEATER");
                       }
                       return; 
                   }
                   else if (PLAYERS == 8 && wave-1 > COOPHIGHESTSCORE8)
                   {
                       COOPHIGHESTSCORE8 = wave - 1;
                       PlayerPrefs.SetInt("COOPHIGHSCORE8", COOPHIGHESTSCORE8);
                       GameObject.Find("Winner").BroadcastMessage("SetText", "NEW RECORD");
                       SoundManager.Instance.BeatPlay("endBig01");
                       if (CHEATER)
                       {
                           GameObject.Find("Winner").BroadcastMessage("SetText", "CHEATER");
                       }
                       return; 
                   }
               }
            SoundManager.Instance.BeatPlay("_gameOver");
        }
    }
    #endregion
}
