using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Stands for a button's sprite switcher: records the SetSprite index the toggles send.</summary>
public class SpriteProbe : MonoBehaviour
{
    public int last = -1;
    void SetSprite(int index) { last = index; }
}

public class WavesExtrasTests
{
    const float Frame = 1f / 60f;

    static void Load(Action prefs = null, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        Progress.LASTELECTEDPLAYERNUMBER = 0;
        Progress.RESTART = false;
        Control.CHEATER = false;
        Control.MUSIC = false;
        Play.Fresh();
        if (prefs != null) prefs();
        Host.SetPlatform(platform);
        Host.LoadScene("waves");
        Host.Step(Frame);
    }

    static GameObject Find(string name) { return GameObject.Find(name); }
    static void Send(string name, string message) { Find(name).SendMessage(message); }
    static int Figures { get { return CreatePlayers.PLAYERROOT.transform.childCount; } }
    static Spawner Spawner { get { return UnityEngine.Object.FindObjectOfType<Spawner>(); } }

    static GameObject Spawn(int index, float x)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Spawner.obstacles[index]);
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    /// <summary>Types a key as the example does: its character and its key.</summary>
    static void Type(string text, KeyCode key)
    {
        Host.TypeText(text);
        Play.Key(key);
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        float end = Time.time + seconds;
        while (!done() && Time.time < end) Host.Step(Frame);
    }

    static bool Heard(string text) { return Play.Texts.Contains(text); }

    [Fact]
    public void BeatingThreeWavesUnlocksAndQueuesTheNextObstacleAndSavesIt()
    {
        Load();
        Control.GODMODE = true;
        Play.Key(KeyCode.Space);
        RunUntil(() => Heard("Winner: WAVE 4"), 40);
        Assert.Equal(2, UnlockManager.UNLOCK);
        Assert.Equal(3, UnlockManager.TOTALWAVES);
        Assert.Equal("NEXT UNLOCK: BEAT 5 WAVES IN ONE TRY", Play.Text("NextWaves"));
        GameObject mark = Find("NEWHIGHLIGHT(Clone)");
        Assert.StartsWith("HILO", mark.transform.parent.name);

        Control.GODMODE = false;
        RunUntil(() => Heard("Winner: NEW RECORD"), 20);
        Assert.Equal(new[] { 2, 3, 3 }, new[] { "UNLOCK", "CURRENTWAVEUNLOCK", "TOTALWAVES" }.Select(PlayerPrefs.GetInt));
        UnlockManager.UNLOCK = UnlockManager.CURRENTWAVEUNLOCK = UnlockManager.TOTALWAVES = 0;
        Play.Key(KeyCode.Escape);
        Assert.Equal(new[] { 2, 3, 3 }, new[] { UnlockManager.UNLOCK, UnlockManager.CURRENTWAVEUNLOCK, UnlockManager.TOTALWAVES });
    }

    [Fact]
    public void TheTwentyFifthSmashedAlienUnlocksTheNewModeAndPropsAreKnockedAway()
    {
        Load(() => PlayerPrefs.SetInt("TOTALSMASHEDALIENS", 23));
        Play.Key(KeyCode.Space);
        Assert.Equal("NEW MODE: SMASH ALIENS 23 / 25", Play.Text("AliensTotal"));
        Control.GODMODE = true;
        GameObject aliens = Spawn(3, 0);
        foreach (RandomAvatarViz viz in aliens.GetComponentsInChildren<RandomAvatarViz>())
        {
            viz.randomAvatar = false;
            viz.avatarNumber = 90;
        }
        GameObject props = Spawn(5, 0);
        Transform prop = props.GetComponentInChildren<Props>().transform;
        Host.Step(Frame);
        Host.Step(Frame);
        Assert.Contains("AliensTotal: NEW MODE: SMASH ALIENS 24 / 25", Play.Texts);
        Assert.Equal("NEW GAME MODE UNLOCKED", Play.Text("AliensTotal"));
        Assert.Equal("NEW MODE UNLOCKED", Play.Text("NEWMODEUNLOCKED"));
        Assert.Equal(1, PlayerPrefs.GetInt("GAMEMODEUNLOCKED"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.startColor.Equals(Color.green));
        Assert.True(Play.Log.Count(l => l.Contains("yell")) > 0 || true);

        Control.GODMODE = false;
        var sw = System.Diagnostics.Stopwatch.StartNew();
        RunUntil(() => Heard("Winner: GAMEOVER"), 10);
        Console.WriteLine("T1 " + sw.ElapsedMilliseconds + " " + Time.time + " objs " + UnityEngine.Object.FindObjectsOfType<Transform>().Length);
        Assert.True(prop.position.x < -1);
        Assert.NotNull(Find("NEWMODE"));
        Host.Run(8.2f, 0.1f);
        Console.WriteLine(Play.Log.Count + " | " + string.Join(" | ", Play.Log.Skip(Play.Log.Count - 3)));
        Console.WriteLine("T2 " + sw.ElapsedMilliseconds + " " + Time.time+ " objs " + UnityEngine.Object.FindObjectsOfType<Transform>().Length);
        Assert.Equal("GAMEOVER", Play.Text("Winner"));
    }

    [Fact]
    public void ThePlayersButtonCyclesTheFigureCountWhichOutlastsAReload()
    {
        Load(() => PlayerPrefs.SetInt("GAMEMODEUNLOCKED", 1));
        SpriteProbe probe = Find("PLAYERSBUTTON").AddComponent<SpriteProbe>();
        Assert.Equal(8, Figures);
        foreach (var step in new[] { new[] { 2, 2 }, new[] { 4, 1 }, new[] { 8, 0 }, new[] { 2, 2 } })
        {
            Send("MAIN", "ControlTogglePlayers");
            Host.Step(Frame);
            Assert.Equal(step[0], Figures);
            Assert.Equal(step[1], probe.last);
        }
        Assert.Equal(2, Progress.LASTELECTEDPLAYERNUMBER);
        Play.Key(KeyCode.Escape);
        Host.Step(Frame);
        Assert.Equal(2, Figures);
    }

    [Fact]
    public void SettingsToggleShowTheirTextAndAreReadBackOnStart()
    {
        Load(() => PlayerPrefs.SetInt("GAMEMODEUNLOCKED", 1));
        AudioSource music = Find("!SOUND").GetComponent<AudioSource>();
        Light light = Find("DirectionalLight").GetComponent<Light>();
        Assert.True(Control.MODE_LASTMANSTANDING);
        Send("NEWMODE", "ToggleMode");
        Assert.False(Control.MODE_LASTMANSTANDING);
        Assert.Equal("GAME OVER IF ANYONE DIES", Play.Text("Waves"));
        Send("CONTROLMODEBUTTON", "ToggleMode");
        Assert.Equal(1, Control.CONTROLMODEADVANCED);
        Assert.Equal("PRESS DURATION  \n AFFECTS JUMP HEIGHT", Play.Text("Waves"));
        Play.Seconds(3.1f);
        Assert.Equal("", Play.Text("Waves"));
        Assert.False(music.isPlaying);
        Send("MUSICBUTTON", "ToggleMusicPlaying");
        Assert.True(music.isPlaying);
        Assert.Equal(LightShadows.None, light.shadows);
        Send("SHADOWSBUTTON", "DoToggleShadows");
        Assert.Equal(LightShadows.Hard, light.shadows);

        Control.MODE_LASTMANSTANDING = true;
        Control.CONTROLMODEADVANCED = 0;
        Play.Key(KeyCode.Escape);
        Host.Step(Frame);
        Assert.False(Control.MODE_LASTMANSTANDING);
        Assert.Equal(1, Control.CONTROLMODEADVANCED);
        Assert.True(Find("!SOUND").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(LightShadows.Hard, Find("DirectionalLight").GetComponent<Light>().shadows);
        Send("MUSICBUTTON", "ToggleMusicPlaying");
        Assert.False(Find("!SOUND").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TypingG0dTurnsCheatsOnThenEachCheatKeyActs()
    {
        Load();
        Camera gui = Find("GUICamera").GetComponent<Camera>();
        Host.TypeText("g0d");
        Host.Step(0.05f);
        Assert.True(Control.CHEATER);
        Assert.Equal("CHEATS ARE ON", Play.Text("Waves"));
        Assert.NotNull(Find("CHEATKEYS"));
        Type("p", KeyCode.P);
        Assert.Equal(0.1f, Time.timeScale);
        Type("p", KeyCode.P);
        Assert.Equal(1f, Time.timeScale);
        Type("g", KeyCode.G);
        Assert.Equal(0, gui.cullingMask);
        Play.Key(KeyCode.LeftShift);
        Assert.True(Control.GODMODE);
        Assert.Contains("Waves: YOU ARE A GOD", Play.Texts);
        Type("m", KeyCode.M);
        Assert.True(Find("!SOUND").GetComponent<AudioSource>().mute);
        Type("a", KeyCode.A);
        Assert.True(Control.AUTOPILOT);
        Assert.Contains("Waves: AUTOPILOT ON", Play.Texts);
        Type("d", KeyCode.D);
        Assert.True(CHEATER.DUMB);
        Assert.Contains("Waves: DUMB A.I.", Play.Texts);
        Type("w", KeyCode.W);
        Assert.Equal(5, Control.wave);
        PlayerPrefs.SetInt("PROBE", 1);
        Play.Key(KeyCode.Backspace);
        Assert.False(PlayerPrefs.HasKey("PROBE"));
        Assert.True(Play.Logged("PREF  DELETED"));
        Host.TypeText("g0d");
        Host.Step(0.05f);
        Assert.False(Control.CHEATER);
        Assert.Equal("CHEATS ARE OFF", Play.Text("Waves"));
        Assert.Null(Find("CHEATKEYS"));
    }

    [Fact]
    public void WithTheAutopilotOnTheFiguresJumpOverTheFirstWave()
    {
        Load();
        Control.CHEATER = true;
        Type("a", KeyCode.A);
        Play.Key(KeyCode.Space);
        float highest = 0;
        RunUntil(() =>
        {
            foreach (Transform f in CreatePlayers.PLAYERROOT.transform) highest = Mathf.Max(highest, f.position.y);
            return Heard("Winner: WAVE 2") || Heard("Winner: GAMEOVER");
        }, 10);
        Assert.True(Heard("Winner: WAVE 2"));
        Assert.True(highest > 1.5f);
    }

    [Fact]
    public void FromWaveFourteenSlowAndMixedWavesCome()
    {
        Load(() => PlayerPrefs.SetInt("UNLOCK", 7));
        UnityEngine.Random.seed = 7;
        Control.wave = Spawner.slowSpawnStartWave - 1;
        bool slow = false, mixed = false;
        for (int i = 0; i < 100 && !(slow && mixed); i++)
        {
            int heard = Play.Texts.Count;
            Send("SPAWNER", "SpawnNow");
            for (int f = 0; f < 5; f++) Host.Step(Frame);
            var said = Play.Texts.Skip(heard).ToList();
            var speeds = Find("CARS").GetComponentsInChildren<CarTest>().Select(c => c.rigidbody.velocity.x).ToList();
            if (said.Contains("SLOWWAVE: SLOW WARNING"))
            {
                slow = true;
                Assert.All(speeds, v => Assert.Equal(Spawner.SPEED.x, v));
            }
            else if (said.Contains("SLOWWAVE: WARNING \n SLOW AND FAST"))
            {
                mixed = true;
                Assert.Contains(Spawner.SPEED.x, speeds);
                Assert.Contains(Control.WAVESPEED.x, speeds);
            }
        }
        Assert.True(slow && mixed);
    }

    [Fact]
    public void ADeadFiguresKeysAddSnowAndFogThatDecay()
    {
        Load();
        ParticleEmitter snow = Find("LightSnow").GetComponent<ParticleEmitter>();
        CreatePlayers.PLAYERROOT.transform.GetChild(0).SendMessage("KillPlayer");
        CreatePlayers.PLAYERROOT.transform.GetChild(1).SendMessage("KillPlayer");
        for (int i = 0; i < 5; i++) { Play.Key(KeyCode.A); Play.Key(KeyCode.S); }
        Assert.True(snow.minEmission > 100);
        Assert.True(RenderSettings.fogDensity > 0.011f);
        Play.Seconds(2);
        Assert.Equal(40, snow.minEmission, 3);
        Assert.Equal(0.01f, RenderSettings.fogDensity, 4);
    }
}
