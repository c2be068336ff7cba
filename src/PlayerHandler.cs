/*
 * Coordinates a race level's riders and decides the winning team. Start spawns riders from
 * playerPrefab with player and team numbers. RegisterPlayer records each runner beside its Timer
 * in index-aligned lists, and Update's first frame starts a 5-second countdown for the runners
 * registered by then. Deaths, end-zone entries and checkpoints come in through public methods.
 * CheckZone declares a team the winner once every living member stands in the zone and tells all
 * runners; resultsDelay seconds later, Update loads level 666.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerHandler : MonoBehaviour
{
    /// <summary>
    /// Evaluated once when the class is first initialized: true on Android, iPhone or Windows Phone
    /// 8 players.
    /// </summary>
    public static bool TOUCHDEVICE = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player;
    public static int WINNER;
    public static float WINNINGTIME;

    public List<Transform> playerTransform = new List<Transform>();
    public int currentPlayers;
    public bool gameOver;
    public bool deatchMatch;
    public GameObject cleaner;
    public GameObject playerPrefab;
    public float resultsDelay = 3f;

    /// <summary>
    /// players and timers stay index-aligned: RegisterPlayer adds a null timer when no object named
    /// TimerN exists, so timers[i] always belongs to players[i].
    /// </summary>
    private List<Runner> players = new List<Runner>();
    private List<Timer> timers = new List<Timer>();
    private List<int> inZone = new List<int>();
    private Dictionary<int, int> checkpoints = new Dictionary<int, int>();
    private Dictionary<int, Vector3> checkpointPositions = new Dictionary<int, Vector3>();
    private Dictionary<int, int> checkpointGravDirs = new Dictionary<int, int>();
    private bool teamWon;
    private bool countDownStarted;
    private float countDown = -1;
    private float resultsWait = -1;

    private static PlayerHandler _instance;

    public static PlayerHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PlayerHandler)) as PlayerHandler;
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Overwrites any value set on cleaner, leaving null when no active object named "cleaner"
        // exists.
        cleaner = GameObject.Find("cleaner");
    }

    /// <summary>
    /// Makes the riders of this level, numbered 1 to STARTPLAYERS: one team for one rider, two
    /// teams of two riders for four, and a team each for two or three.
    /// </summary>
    void Start()
    {
        for (int p = 1; p <= Progress.STARTPLAYERS; p++)
        {
            GameObject rider = Instantiate(playerPrefab) as GameObject;
            rider.name = "player" + p;
            Runner runner = rider.GetComponent<Runner>();
            runner.player = p;
            // With 4 riders, (p - 1) / 2 + 1 gives teams 1, 1, 2, 2. With 3, the divisor 3 / 2 is
            // 1, so each rider gets its own team. The < 2 check keeps a single rider away from
            // dividing by 1 / 2 = 0.
            runner.team = Progress.STARTPLAYERS < 2 ? 1 : (p - 1) / (Progress.STARTPLAYERS / 2) + 1;
        }
    }

    void Update()
    {
        if (!countDownStarted)
        {
            // Runs on the first Update only; runners registered after that never get
            // StartCountDown.
            StartCountDown();
        }
        if (countDown > 0)
        {
            countDown -= Time.deltaTime;
            // Timer shows GO 5 s after ActivateCountDown.
            if (countDown <= 0)
            {
                foreach (Runner runner in players)
                    runner.SendMessage("EndCountDown");
            }
        }
        // After a win the results level follows.
        if (resultsWait > 0)
        {
            resultsWait -= Time.deltaTime;
            // resultsWait starts at -1, so this load happens only after CheckZone sets resultsWait
            // to resultsDelay.
            if (resultsWait <= 0)
                Progress.LoadMyLevel(666);
        }
    }

    void StartCountDown()
    {
        countDownStarted = true;
        countDown = 5;
        for (int i = 0; i < players.Count; i++)
        {
            players[i].SendMessage("StartCountDown");
            if (timers[i] != null)
            {
                timers[i].SendMessage("SetPlaySuffix", players[i].player);
                timers[i].SendMessage("ActivateCountDown");
            }
        }
    }

    public void RegisterPlayer(Runner runner)
    {
        players.Add(runner);
        playerTransform.Add(runner.transform);
        GameObject timer = GameObject.Find("Timer" + runner.player);
        if (timer)
            timers.Add(timer.GetComponent<Timer>());
        else
            timers.Add(null);
    }

    public void AddPlayer()
    {
        currentPlayers++;
        // Once a team has won, a new player does not clear gameOver.
        if (!teamWon)
            gameOver = false;
    }

    public void PlayerKilled()
    {
        currentPlayers--;
        if (currentPlayers < 1)
            gameOver = true;
        for (int i = 0; i < players.Count; i++)
        {
            if (!players[i].isDead)
                continue;
            // Every dead runner leaves the zone list; its timer hears YouDied once, because the
            // slot is then set to null.
            inZone.Remove(players[i].player);
            if (timers[i] != null)
            {
                timers[i].SendMessage("YouDied");
                timers[i] = null;
            }
        }
        // A death can leave a team whose remaining living riders are all in the zone: with one of
        // two riders inside and the other dead, CheckZone counts one living rider, all in the
        // zone, and that team wins.
        foreach (Runner runner in players)
        {
            if (!runner.isDead)
                CheckZone(runner.team);
        }
    }

    public void TellJump(Runner runner)
    {
        // Every runner gets ForceJump, the jumper included, with {player, team} as the argument.
        int[] props = { runner.player, runner.team };
        foreach (Runner other in players)
            other.SendMessage("ForceJump", props);
    }

    public bool AllowToJump(Runner runner)
    {
        return !gameOver && !runner.isDead;
    }

    public bool CheckJoyControl(int player)
    {
        string[] joysticks = Input.GetJoystickNames();
        // player is 1-based: for player 2 and names {"pad", ""}, there are enough entries, but
        // entry 1 is empty, so the result is false.
        return joysticks.Length >= player && joysticks[player - 1] != string.Empty;
    }

    /// <summary>
    /// Keeps only the highest checkpoint number reached by each team.
    /// </summary>
    public void RegisterCheckpoint(int checkpoint, int team, Vector3 position, int gravDir)
    {
        // An equal or lower number is ignored, so a team keeps the position and gravity of its
        // highest checkpoint.
        if (checkpoints.ContainsKey(team) && checkpoints[team] >= checkpoint)
            return;
        checkpoints[team] = checkpoint;
        checkpointPositions[team] = position;
        checkpointGravDirs[team] = gravDir;
    }

    public bool CheckpointAvailable(int team)
    {
        return checkpoints.ContainsKey(team);
    }

    public Vector3 RequestCheckpoint(int team)
    {
        // The dictionary indexer throws KeyNotFoundException for a team without a checkpoint, so
        // CheckpointAvailable must be true first; the same holds for RequestCheckpointGravDir.
        return checkpointPositions[team];
    }

    public int RequestCheckpointGravDir(int team)
    {
        return checkpointGravDirs[team];
    }

    public void InTheZone(int player, int team)
    {
        if (!inZone.Contains(player))
            inZone.Add(player);
        CheckZone(team);
    }

    public void OffTheZone(int player, int team)
    {
        inZone.Remove(player);
    }

    /// <summary>
    /// The team wins once all of its living riders are in the end zone.
    /// </summary>
    void CheckZone(int team)
    {
        if (teamWon)
            return;
        int living = 0;
        foreach (Runner runner in players)
        {
            if (runner.team != team || runner.isDead)
                continue;
            if (!inZone.Contains(runner.player))
                return;
            living++;
        }
        // A team with no living riders, or no riders at all, never wins.
        if (living == 0)
            return;
        teamWon = true;
        gameOver = true;
        WINNER = team;
        resultsWait = resultsDelay;
        // Two passes, so every runner has WinTeam before any gets KillLoserTeams.
        foreach (Runner runner in players)
            runner.SendMessage("WinTeam", team);
        foreach (Runner runner in players)
            runner.SendMessage("KillLoserTeams");
    }
}
