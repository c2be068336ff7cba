/*
 * Exercises the waves scene. It covers unlock progress saved in PlayerPrefs, the smashed-alien
 * mode unlock, the players button, settings and their texts, and the g0d cheat keys. It also
 * covers the autopilot, snow and fog from a dead figure's keys, obstacle choices, the
 * touch-platform layout, the unlock table, and which waves bring slow, mixed, offset and long
 * cars. Load clears static flags, seeds Random, and runs an optional PlayerPrefs setup after
 * Play.Fresh and before the scene loads, then sets the platform and advances one frame. RunUntil
 * steps frames until a text is heard or a time limit passes, and Spawn places a spawner obstacle
 * by index at x -200 unless another x is given.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Takes the buttons' SetSprite, which no game script receives.</summary>
public class SpriteProbe : MonoBehaviour
{
    /// <summary>
    /// Starts at -1, so a test can tell whether any SetSprite has arrived.
    /// </summary>
    public int last = -1;
    void SetSprite(int index) { last = index; }
}

public class WavesExtrasTests
{
    const float Frame = 1f / 60f;

    static void Load(Action prefs = null, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        Progress.LASTELECTEDPLAYERNUMBER = 0;
        Progress.RESTART = Control.CHEATER = Control.MUSIC = false;
        Play.Fresh();
        UnityEngine.Random.seed = 1;
        if (prefs != null) prefs();
        Host.SetPlatform(platform);
        Host.LoadScene("waves");
        Host.Step(Frame);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static void Send(string name, string message) => Find(name).SendMessage(message);
    static bool Heard(string text) => Play.Texts.Contains(text);
    /// <summary>
    /// The number of figures under the player root.
    /// </summary>
    static int Figures => CreatePlayers.PLAYERROOT.transform.childCount;
    static Spawner Spawner => Object.FindObjectOfType<Spawner>();
    /// <summary>
    /// The horizontal velocity of every rigidbody under CARS, used to tell slow cars from fast
    /// ones.
    /// </summary>
    static float[] CarSpeeds => Find("CARS").GetComponentsInChildren<Rigidbody>().Select(c => c.velocity.x).ToArray();

    static GameObject Spawn(int index, float x = -200)
    {
        var go = (GameObject)Object.Instantiate(Spawner.obstacles[index]);
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    static void Type(string text, KeyCode key) { Host.TypeText(text); Play.Key(key); }

    static void RunUntil(string text, float seconds)
    {
        // Stops at the first frame after the text is heard, or once Time.time reaches the limit.
        // For example, a limit of 7 s allows about 420 frames at 60 per second.
        for (float end = Time.time + seconds; !Heard(text) && Time.time < end;) Host.Step(Frame);
    }

    [Fact]
    public void BeatingThreeWavesUnlocksAHighlightedObstacleAndSavesIt()
    {
        Load();
        // With GODMODE on, the run reaches wave 4. That must leave UNLOCK 2, CURRENTWAVEUNLOCK 3
        // and TOTALWAVES 3, and put the new highlight under an object whose name starts with HILO.
        Control.GODMODE = true;
        Play.Key(KeyCode.Space);
        RunUntil("Winner: WAVE 4", 40);
        Func<int[]> unlocks = () => new[] { UnlockManager.UNLOCK, UnlockManager.CURRENTWAVEUNLOCK, UnlockManager.TOTALWAVES };
        Assert.Equal(new[] { 2, 3, 3 }, unlocks());
        Assert.Equal("NEXT UNLOCK: BEAT 5 WAVES IN ONE TRY", Play.Text("NextWaves"));
        Assert.StartsWith("HILO", Find("NEWHIGHLIGHT(Clone)").transform.parent.name);

        // With GODMODE off, the run ends on NEW RECORD, and by then the three values are saved in
        // PlayerPrefs.
        Control.GODMODE = false;
        RunUntil("Winner: NEW RECORD", 20);
        Assert.Equal(new[] { 2, 3, 3 }, new[] { "UNLOCK", "CURRENTWAVEUNLOCK", "TOTALWAVES" }.Select(PlayerPrefs.GetInt));
        // The statics are zeroed before Escape, so reading 2, 3, 3 afterward shows they were read
        // back from the saved values.
        UnlockManager.UNLOCK = UnlockManager.CURRENTWAVEUNLOCK = UnlockManager.TOTALWAVES = 0;
        Play.Key(KeyCode.Escape);
        Assert.Equal(new[] { 2, 3, 3 }, unlocks());
    }

    [Fact]
    public void The25thSmashedAlienUnlocksTheNewModeAndPropsFly()
    {
        // Starting from 23 stored smashed aliens, the people obstacle at x 0 with avatar 90 fixed
        // must take the counter past 24 / 25 within two frames. That unlocks the mode, saves
        // GAMEMODEUNLOCKED, emits green particles and plays a yell.
        Load(() => PlayerPrefs.SetInt("TOTALSMASHEDALIENS", 23));
        Play.Key(KeyCode.Space);
        Control.GODMODE = true;
        foreach (RandomAvatarViz viz in Spawn(3, 0).GetComponentsInChildren<RandomAvatarViz>())
        {
            viz.randomAvatar = false;
            viz.avatarNumber = 90;
        }
        // A props obstacle is also placed at x 0. By the game over its prop must be left of x -1.
        Transform prop = Spawn(5, 0).GetComponentInChildren<Props>().transform;
        Host.Run(2 * Frame);
        Assert.True(Heard("AliensTotal: NEW MODE: SMASH ALIENS 24 / 25"));
        Assert.Equal("NEW GAME MODE UNLOCKED", Play.Text("AliensTotal"));
        Assert.Equal("NEW MODE UNLOCKED", Play.Text("NEWMODEUNLOCKED"));
        Assert.Equal(1, PlayerPrefs.GetInt("GAMEMODEUNLOCKED"));
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.startColor.Equals(Color.green));
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name.StartsWith("yell"));

        Control.GODMODE = false;
        RunUntil("Winner: GAMEOVER", 10);
        Assert.True(prop.position.x < -1);
        Assert.NotNull(Find("NEWMODE"));
        // After 8.2 more seconds, Winner must still read GAMEOVER.
        Host.Run(8.2f, 0.1f);
        Assert.Equal("GAMEOVER", Play.Text("Winner"));
    }

    [Fact]
    public void PlayersButtonCyclesTheFigureCountKeptOverAReload()
    {
        Load(() => PlayerPrefs.SetInt("GAMEMODEUNLOCKED", 1));
        var sprite = Find("PLAYERSBUTTON").AddComponent<SpriteProbe>();
        // With the mode unlocked the scene starts with 8 figures. Each toggle moves to 2, 4, 8 and
        // back to 2, sending sprite indexes 2, 1, 0 and 2.
        Assert.Equal(8, Figures);
        foreach (var step in new[] { new[] { 2, 2 }, new[] { 4, 1 }, new[] { 8, 0 }, new[] { 2, 2 } })
        {
            Send("MAIN", "ControlTogglePlayers");
            Host.Step(Frame);
            Assert.Equal(step, new[] { Figures, sprite.last });
        }
        // Load set this to 0, so finding 2 figures after the Escape reload means the last choice
        // was kept here.
        Assert.Equal(2, Progress.LASTELECTEDPLAYERNUMBER);
        Play.Key(KeyCode.Escape);
        Assert.Equal(2, Figures);
    }

    [Fact]
    public void SettingsShowTheirTextAndAreReadBackOnStart()
    {
        Load(() => PlayerPrefs.SetInt("GAMEMODEUNLOCKED", 1));
        var music = Find("!SOUND").audio;
        // ToggleMode on NEWMODE turns last-man-standing off and explains it in the Waves text. The
        // control mode button sets CONTROLMODEADVANCED to 1 with its own text.
        Send("NEWMODE", "ToggleMode");
        Assert.False(Control.MODE_LASTMANSTANDING);
        Assert.Equal("GAME OVER IF ANYONE DIES", Play.Text("Waves"));
        Send("CONTROLMODEBUTTON", "ToggleMode");
        Assert.Equal(1, Control.CONTROLMODEADVANCED);
        Assert.Equal("PRESS DURATION  \n AFFECTS JUMP HEIGHT", Play.Text("Waves"));
        // Load sets MUSIC false, and the first toggle is followed by music that later plays. After
        // 3.1 s the Waves text is empty, the second toggle stops the music, and the third resumes
        // it past 3 s, not from the start.
        Send("MUSICBUTTON", "ToggleMusicPlaying");
        Play.Seconds(3.1f);
        Assert.Equal("", Play.Text("Waves"));
        Send("MUSICBUTTON", "ToggleMusicPlaying");
        Assert.False(music.isPlaying);
        Send("MUSICBUTTON", "ToggleMusicPlaying");
        Assert.True(music.isPlaying && music.time > 3);
        Send("SHADOWSBUTTON", "DoToggleShadows");
        Assert.Equal(LightShadows.Hard, Find("DirectionalLight").light.shadows);

        // The statics are overwritten before Escape, so finding last-man-standing off,
        // CONTROLMODEADVANCED 1, music playing and Hard shadows afterward shows they were read
        // back on start.
        Control.MODE_LASTMANSTANDING = true;
        Control.CONTROLMODEADVANCED = 0;
        Play.Key(KeyCode.Escape);
        Assert.True(!Control.MODE_LASTMANSTANDING && Control.CONTROLMODEADVANCED == 1 && Find("!SOUND").audio.isPlaying);
        Assert.Equal(LightShadows.Hard, Find("DirectionalLight").light.shadows);
    }

    [Fact]
    public void G0dTogglesCheatsAndEachCheatKeyActs()
    {
        Load();
        // Backspace before cheats are on leaves PROBE in place. Typing g0d switches cheats on and
        // shows CHEATKEYS.
        PlayerPrefs.SetInt("PROBE", 1);
        Play.Key(KeyCode.Backspace);
        Assert.True(PlayerPrefs.HasKey("PROBE"));
        Host.TypeText("g0d");
        Host.Step(0.05f);
        Assert.True(Play.Text("Waves") == "CHEATS ARE ON" && Find("CHEATKEYS") != null);
        // The first P sets timeScale to 0.1 and the second undoes it. G sets the GUI camera's
        // culling mask to 0, so it renders no layers.
        Type("p", KeyCode.P);
        Assert.Equal(0.1f, Time.timeScale);
        Type("p", KeyCode.P);
        Type("g", KeyCode.G);
        Assert.Equal(0, Find("GUICamera").camera.cullingMask);
        // LeftShift is sent as a key alone. The other cheats go through Type, as typed text plus a
        // key press.
        Play.Key(KeyCode.LeftShift);
        Assert.True(Control.GODMODE && Heard("Waves: YOU ARE A GOD"));
        Type("m", KeyCode.M);
        Assert.True(Find("!SOUND").audio.mute);
        Type("a", KeyCode.A);
        Assert.True(Control.AUTOPILOT && Heard("Waves: AUTOPILOT ON"));
        Type("d", KeyCode.D);
        Assert.True(CHEATER.DUMB && Heard("Waves: DUMB A.I."));
        Type("w", KeyCode.W);
        // W moves Control.wave to 5.
        Assert.Equal(5, Control.wave);
        // With cheats on, Backspace deletes the stored preferences, PROBE among them, and logs
        // PREF  DELETED. Typing g0d again turns cheats off and removes CHEATKEYS.
        PlayerPrefs.SetInt("PROBE", 1);
        Play.Key(KeyCode.Backspace);
        Assert.True(!PlayerPrefs.HasKey("PROBE") && Play.Logged("PREF  DELETED"));
        Host.TypeText("g0d");
        Host.Step(0.05f);
        Assert.True(Play.Text("Waves") == "CHEATS ARE OFF" && Find("CHEATKEYS") == null);
    }

    [Fact]
    public void TheAutopilotJumpsTheFiguresOverTheFirstWave()
    {
        Load();
        // CHEATER is set directly, and g0d is never typed here. With the autopilot on, the figures
        // must reach wave 2 within 7 s without a game over.
        Control.CHEATER = true;
        Type("a", KeyCode.A);
        Play.Key(KeyCode.Space);
        RunUntil("Winner: GAMEOVER", 7);
        Assert.True(Heard("Winner: WAVE 2") && !Heard("Winner: GAMEOVER"));
    }

    [Fact]
    public void ADeadFiguresKeysAddSnowAndFogThatDecay()
    {
        Load();
        var snow = Find("LightSnow").GetComponent<ParticleEmitter>();
        // After every figure is killed by broadcast, five presses each of A and S raise snow
        // emission above 100 and fog density above 0.011. Two seconds later they are back to at
        // most about 40 and 0.0101.
        CreatePlayers.PLAYERROOT.BroadcastMessage("KillPlayer");
        for (int i = 0; i < 5; i++) { Play.Key(KeyCode.A); Play.Key(KeyCode.S); }
        Assert.True(snow.minEmission > 100 && RenderSettings.fogDensity > 0.011f);
        Play.Seconds(2);
        Assert.True(snow.minEmission < 40.01f && RenderSettings.fogDensity < 0.0101f);
    }

    [Fact]
    public void ObstaclesPickCarsEnginesAndAvatars()
    {
        Load();
        // Obstacles 4, 2, 0 and 3 are placed at x -200 and given one frame to set themselves up.
        GameObject choose = Spawn(4), hilo = Spawn(2), car = Spawn(0), people = Spawn(3);
        Host.Step(Frame);
        foreach (Transform lane in choose.transform)
            Assert.Equal(new[] { "KEEPLIGHTS" }, lane.Cast<Transform>().Where(c => c.gameObject.activeSelf).Skip(1).Select(c => c.name));
        // Each lane of obstacle 2 keeps a single child.
        foreach (Transform lane in hilo.transform) Assert.Equal(1, lane.childCount);
        foreach (AudioSource e in car.GetComponentsInChildren<AudioSource>()) Assert.True(e.isPlaying && e.clip.name.StartsWith("engine"));
        foreach (People one in people.GetComponentsInChildren<People>())
        {
            // Each person's avatar clone is named after its myNumber, and its blood colour is the
            // provider's entry at that index.
            Assert.Equal("avatar" + one.myNumber + "(Clone)", one.transform.Find("AVATAR").GetChild(0).name);
            Assert.Equal(MaterialProvider.Instance.bloodColors[one.myNumber], one.bloodColor);
        }

        // Once Space starts the game, every figure's model is scaled above 1.29 on x and holds an
        // avatar clone.
        Play.Key(KeyCode.Space);
        foreach (Transform figure in CreatePlayers.PLAYERROOT.transform)
            Assert.True(figure.Find("MODEL").localScale.x > 1.29f && figure.Find("MODEL/AVATAR").GetChild(0).name.StartsWith("avatar"));
    }

    [Fact]
    public void TouchPlatformsHaveFourFiguresAStartButtonAndPlacedSpots()
    {
        Load(platform: RuntimePlatform.Android);
        // On Android there are four figures, a start button and touch spots, and no key hint.
        Assert.Equal(4, Figures);
        Assert.All(new[] { "STARTBUTTON", "TOUCHSPOTS" }, n => Assert.NotNull(Find(n)));
        Assert.Null(Find("KEYHINT"));
        for (int i = 1; i <= 4; i++)
            Assert.Equal(Find("GUICamera").camera.ScreenToWorldPoint(new Vector3(Screen.width * (i * 0.25f - 0.125f), 0, 0)).x, Find("SPOT" + i).transform.position.x, 2);
        Send("MAIN", "ButtonStartGame");
        // ButtonStartGame must announce WAVE 1 and remove the start button.
        Assert.True(Play.Text("Winner") == "WAVE 1" && Find("STARTBUTTON") == null);
    }

    [Theory]
    [InlineData(0, 1, 4, 1, "NEXT UNLOCK: BEAT 3 WAVES IN ONE TRY")]
    [InlineData(3, 2, 3, 2, "NEXT UNLOCK: BEAT 5 WAVES IN ONE TRY")]
    [InlineData(45, 5, 50, 6, "NO MORE WAVES IN ONE UNLOCKS LEFT")]
    [InlineData(5, 6, 10, 7, "EVERYTHING UNLOCKED. NOW GO FOR A HIGHSCORE")]
    public void BeatingATableWaveUnlocksOnceAndNamesTheNext(int stored, int unlock, int beaten, int unlocked, string next)
    {
        // Each row sets stored wave progress and UNLOCK before the load, then starts with the
        // given wave already beaten. A highlight must exist exactly when UNLOCK rose. For example,
        // row two has stored 3 and unlock 2 and beats wave 3, so UNLOCK stays 2, no highlight
        // appears, and 5 waves are named next.
        Load(() => { PlayerPrefs.SetInt("CURRENTWAVEUNLOCK", stored); PlayerPrefs.SetInt("UNLOCK", unlock); });
        Play.Key(KeyCode.Space);
        Control.wave = beaten;
        // Stops once the next wave's Winner text is heard, or after ten EndWave broadcasts.
        for (int i = 0; i < 10 && !Heard("Winner: WAVE " + (beaten + 1)); i++) Find("MAIN").BroadcastMessage("EndWave", 1);
        Assert.Equal(unlocked, UnlockManager.UNLOCK);
        Assert.Equal(unlocked > unlock, Find("NEWHIGHLIGHT(Clone)") != null);
        Assert.Equal(next, Play.Text("NextWaves"));
    }

    [Theory]
    [InlineData(7, false, false, false, false)]
    [InlineData(8, true, false, false, false)]
    [InlineData(13, true, false, false, false)]
    [InlineData(14, true, true, true, false)]
    [InlineData(20, true, false, true, true)]
    public void SlowMixedOffsetAndLongCarsComeFromTheirWaves(int wave, bool offsets, bool slow, bool mixed, bool longCars)
    {
        Load();
        // Seeded again after Load so the spawns here repeat. In the rows, offsets appear from wave
        // 8, slow cars only at 14, mixed speeds at 14 and 20, and long cars at 20.
        UnityEngine.Random.seed = 5;
        Control.wave = wave;
        GameObject offset = Spawn(6), truck = Spawn(1);
        Assert.Equal(offsets, offset.transform.Cast<Transform>().Any(lane => lane.localPosition.x != 0));
        // SpawnNow is sent up to 30 times until the slow warning appears. In a slow wave, every
        // car must then move at Spawner.SPEED.x.
        for (int i = 0; i < 30 && !Heard("SLOWWAVE: SLOW WARNING"); i++) Send("SPAWNER", "SpawnNow");
        Host.Step(Frame);
        Assert.Equal(slow, Heard("SLOWWAVE: SLOW WARNING") && CarSpeeds.All(v => v == Spawner.SPEED.x));
        // Obstacle 7 is spawned to look for the mixed warning. In mixed waves the cars then
        // include both Spawner.SPEED.x and Control.WAVESPEED.x.
        Spawn(7);
        Play.Seconds(0.1f);
        Assert.Equal(mixed, Heard("SLOWWAVE: WARNING \n SLOW AND FAST"));
        Assert.Equal(mixed, CarSpeeds.Contains(Spawner.SPEED.x) && CarSpeeds.Contains(Control.WAVESPEED.x));
        // The LONG object under the truck's first child must be active only in the long-car row.
        Assert.Equal(longCars, truck.transform.GetChild(0).Find("LONG").gameObject.activeSelf);
    }
}
