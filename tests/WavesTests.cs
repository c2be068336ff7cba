/*
 * Tests for the "waves" scene, run by stepping the game from outside through the Play and Host
 * helpers. Start resets static Control and Progress flags, fixes the random seed and loads the
 * scene fresh. Each test calls it first because Control keeps its state in static fields. Until,
 * GameOver and Peak build on Host.Step at 60 frames a second. Until waits for a condition,
 * GameOver plays until the game-over state and Peak measures one jump.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The wave game in its scene "waves": start screen, waves, jumping, game over and high scores.</summary>
public class WavesTests
{
    static void Start(bool lastManStanding = true)
    {
        Progress.RESTART = false;
        Progress.LASTELECTEDPLAYERNUMBER = 0;
        Control.CHEATER = false;
        Control.MUSIC = false;
        Control.CONTROLMODEADVANCED = 0;
        // A fixed seed gives the same sequence of random values, and so the same waves, on every
        // run.
        UnityEngine.Random.seed = 7;
        Play.Fresh("waves");
        Control.MODE_LASTMANSTANDING = lastManStanding;
    }

    static Transform[] Figures()
    {
        // Children of PLAYERS in hierarchy order; the start-screen test expects this order to
        // match the keys A to K.
        return GameObject.Find("PLAYERS").transform.Cast<Transform>().ToArray();
    }

    static void Until(Func<bool> done, float seconds)
    {
        // The condition is checked before each 1/60 s step, so stepping stops on the first frame
        // it holds. With 10 seconds that is about 600 frames at most.
        for (float t = 0; t < seconds && !done(); t += 1f / 60f) Host.Step(1f / 60f);
        // A timeout falls through to this assert and fails the test.
        Assert.True(done());
    }

    static void GameOver(bool surviveWaveOne)
    {
        // GODMODE carries the figures through wave one. It is cleared once wave two starts, so an
        // obstacle can then end the game.
        Control.GODMODE = surviveWaveOne;
        Play.Key(KeyCode.Space);
        if (surviveWaveOne) { Until(() => Control.wave == 2, 10); Control.GODMODE = false; }
        Until(() => Control.Instance.mode == Control.State.gameover, 10);
    }

    [Fact]
    public void StartScreenShowsTitleSublineAndFiguresWithTheirKeys()
    {
        Start();
        Assert.Equal("CHICKENJUMP", Play.Text("Winner"));
        Assert.NotEqual("", Play.Text("SUBLINE"));
        Assert.Equal("HIT SPACE TO START", Play.Text("START"));
        Transform[] figures = Figures();
        Assert.Equal(Control.PLAYERS, figures.Length);
        Assert.Equal("ASDFGHJK", string.Concat(figures.Select(f => f.GetComponentInChildren<TextMesh>().text)));
        // Zip pairs each figure with the next one, giving the gaps along z. Every gap must be 1.25
        // within 0.01.
        Assert.True(figures.Zip(figures.Skip(1), (a, b) => b.position.z - a.position.z).All(d => Math.Abs(d - 1.25f) < 0.01f));
        Assert.NotNull(GameObject.Find("PROGRESS"));
    }

    [Fact]
    public void SpaceStartsWavesThatDrivePastAndComeFasterWithHigherPitch()
    {
        Start();
        Control.GODMODE = true;
        Play.Key(KeyCode.Space);
        Assert.Equal("WAVE 1", Play.Text("Winner"));
        Assert.Equal("40KM/H", Play.Text("START"));
        Assert.Equal("NEXT UNLOCK: BEAT 3 WAVES IN ONE TRY", Play.Text("NextWaves"));
        // Only the objects named LANE are counted among the Enemy-tagged objects: two, one per
        // lane of wave 1's car.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Count(e => e.name == "LANE"));
        // The key labels above the figures are emptied once play starts.
        Assert.Equal("", Figures()[0].GetComponentInChildren<TextMesh>().text);
        Play.Seconds(1.5f);
        Assert.Equal("", Play.Text("Winner"));
        // Wave 1 shows 40KM/H with a speed x of 23. Wave 2 shows 43KM/H with 26, so both rise by 3
        // per wave.
        Assert.Equal(23, Control.WAVESPEED.x);
        AudioSource music = GameObject.Find("!SOUND").GetComponent<AudioSource>();
        Assert.Equal(1f, music.pitch);

        Until(() => Control.wave == 2, 10);
        Assert.Equal("WAVE 2", Play.Text("Winner"));
        Assert.Equal("43KM/H", Play.Text("START"));
        // Speed and pitch are checked only after one more frame has passed in wave 2.
        Host.Step(1f / 60f);
        Assert.Equal(26, Control.WAVESPEED.x);
        Assert.True(music.pitch > 1.01f);
        // TOTALWAVES is 1 here, after one finished wave.
        Assert.Equal(1, UnlockManager.TOTALWAVES);
    }

    static float Peak(Transform figure, KeyCode key, int framesHeld)
    {
        // The height before the press is the ground level that the loop waits to return to.
        float ground = figure.position.y, peak = ground;
        Host.PressKey(key);
        // The loop keeps stepping while the key is still held (i <= framesHeld) or the figure is
        // above ground. It stops after 180 frames, three seconds.
        for (int i = 0; i < 180 && (i <= framesHeld || figure.position.y > ground + 0.01f); i++)
        {
            if (i == framesHeld) Host.ReleaseKey(key);
            Host.Step(1f / 60f);
            peak = Math.Max(peak, figure.position.y);
        }
        // The figure must be back on the ground, to two decimals.
        Assert.Equal(ground, figure.position.y, 2);
        Host.Step(1f / 60f);
        return peak - ground;
    }

    [Fact]
    public void EachFigureJumpsOnItsOwnKeyAndTheControlModeChangesTheJump()
    {
        Start();
        Transform[] figures = Figures();
        // In the default mode, holding for 1 frame or 30 frames gives the same height, between 3
        // and 3.5.
        float steady = Peak(figures[1], KeyCode.S, 1);
        Assert.InRange(steady, 3f, 3.5f);
        // Figure A stays at 0.5 while S makes only figure B jump.
        Assert.Equal(0.5f, figures[0].position.y, 2);
        Assert.Equal(steady, Peak(figures[1], KeyCode.S, 30), 2);

        // In mode 1 the hold time matters: a 1-frame tap jumps lower and a 30-frame hold jumps
        // higher than the default.
        Control.CONTROLMODEADVANCED = 1;
        float tap = Peak(figures[0], KeyCode.A, 1), hold = Peak(figures[0], KeyCode.A, 30);
        Assert.True(tap < steady && steady < hold, tap + " " + steady + " " + hold);

        // No second jump in the air.
        Play.Key(KeyCode.D);
        Play.Seconds(0.2f);
        float rising = figures[2].rigidbody.velocity.y;
        Play.Key(KeyCode.D);
        // A second press in the air does not renew the upward speed, so the velocity keeps
        // dropping.
        Assert.True(figures[2].rigidbody.velocity.y < rising);
    }

    [Fact]
    public void AnObstacleKillsAFigureEndingTheCoopGameWithARecord()
    {
        Start(lastManStanding: false);
        Transform cam = GameObject.Find("MainCamera").transform;
        Vector3 still = cam.position;
        // Surviving wave one makes the score 1 wave, which beats the empty record.
        GameOver(true);
        Assert.Equal("NEW RECORD", Play.Text("Winner"));
        Assert.Equal("1 WAVES", Play.Text("Waves"));
        Assert.Equal("HIT SPACE TO START", Play.Text("START"));
        Host.Step(1f / 60f);
        // The camera moves once the game is over.
        Assert.NotEqual(still, cam.position);
        Play.Seconds(0.6f);
        Assert.False(GameObject.Find("START").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(0, Control.WAVESPEED.x);
        // The co-op record is stored under the key for the default 8 players.
        Assert.Equal(1, PlayerPrefs.GetInt("COOPHIGHSCORE8"));
    }

    [Fact]
    public void AfterGameOverSpaceRestartsEscapeGoesBackAndEightSecondsReload()
    {
        Start();
        GameOver(false);
        Play.Key(KeyCode.Space);
        Assert.Equal(Control.State.waveshow, Control.Instance.mode);
        Assert.Equal("WAVE 1", Play.Text("Winner"));
        // A restart leaves a single Progress object.
        Assert.Equal(1, GameObject.FindObjectsOfType<Progress>().Length);

        Play.Key(KeyCode.Escape);
        Assert.Equal(Control.State.startscreen, Control.Instance.mode);
        Assert.Equal("HIT SPACE TO START", Play.Text("START"));

        GameOver(false);
        // With no key pressed, the game-over screen lasts 8 seconds. At 7.9 s it is still shown,
        // and by 8.1 s wave 1 has started again.
        Play.Seconds(7.9f);
        Assert.Equal(Control.State.gameover, Control.Instance.mode);
        Play.Seconds(0.2f);
        Assert.Equal(Control.State.waveshow, Control.Instance.mode);
        Assert.Equal("WAVE 1", Play.Text("Winner"));
    }

    [Fact]
    public void EndWaveStartsTheNextWaveOnlyWhenEveryRegisteredElementHasEnded()
    {
        Start();
        Control control = Control.Instance;
        // An EndWave with nothing registered starts no wave. Two registrations need two ends
        // before wave 1 begins.
        control.EndWave(0);
        Assert.Equal(0, Control.wave);
        control.RegisterWave();
        control.RegisterWave();
        control.EndWave(0);
        Assert.Equal(0, Control.wave);
        control.EndWave(0);
        Assert.Equal(1, Control.wave);

        // Wave 1's car registered its two lanes; after a game over their ends start nothing.
        control.EndWave(1);
        control.mode = Control.State.gameover;
        control.EndWave(1);
        Assert.Equal(1, Control.wave);
    }

    [Theory]
    [InlineData(true, 8, 8, "HIGHSCORE", 0, true)]
    [InlineData(true, 8, 8, "HIGHSCORE", 9, false)]
    [InlineData(false, 2, 1, "COOPHIGHSCORE2", 0, true)]
    [InlineData(false, 4, 1, "COOPHIGHSCORE4", 0, true)]
    [InlineData(false, 8, 1, "COOPHIGHSCORE8", 9, false)]
    [InlineData(false, 3, 1, null, 0, false)]
    public void GameOverSavesARecordPerModeAndPlayerCount(bool lastManStanding, int players, int removalsToEnd, string key, int stored, bool record)
    {
        Start(lastManStanding);
        Control.PLAYERS = players;
        // The stored value seeds both the last-man-standing record and the 8-player co-op record.
        // A stored 9 beats the score of 6.
        Control.HIGHESTSCORE = Control.COOPHIGHESTSCORE8 = stored;
        Control control = Control.Instance;
        control.mode = Control.State.gameplay;
        // Reaching wave 7 scores 6, the waves finished.
        Control.wave = 7;
        // Last man standing with 8 players ends only when all 8 are removed. Co-op ends on the
        // first removal.
        for (int i = 0; i < removalsToEnd; i++)
        {
            Assert.Equal(Control.State.gameplay, control.mode);
            control.RemovePlayer();
        }
        Assert.Equal(Control.State.gameover, control.mode);
        Assert.Equal(record ? "NEW RECORD" : "GAMEOVER", Play.Text("Winner"));
        // Only the expected key holds 6 on a record. With 3 players no key matches, so nothing is
        // saved.
        foreach (string k in new[] { "HIGHSCORE", "COOPHIGHSCORE2", "COOPHIGHSCORE4", "COOPHIGHSCORE8" })
            Assert.Equal(k == key && record ? 6 : 0, PlayerPrefs.GetInt(k));
    }

    [Fact]
    public void TrollAddsSnowAndFogUpToTheirCapsAndTheyDecay()
    {
        Start();
        Control control = Control.Instance;
        // 15 snow calls and 40 fog calls each go past the caps of 20 and 60.
        for (int i = 0; i < 15; i++) control.Troll(0);
        for (int i = 0; i < 40; i++) control.Troll(1);
        Assert.Equal(20, control.mySnow);
        Assert.Equal(60, control.myFog);
        Play.Seconds(0.5f);
        // Snow falls from 20 to 15 in half a second, about 10 per second, so it reaches 0 well
        // within the next 1.6 s.
        Assert.Equal(15, control.mySnow, 1);
        ParticleEmitter snow = GameObject.Find("LightSnow").GetComponent<ParticleEmitter>();
        // Emission is 235 at snow 15 and 40 at snow 0.
        Assert.Equal(235, snow.minEmission, 0);
        // Fog density is the fog value mapped from 0 to 60 onto 0.01 to 0.05.
        Assert.Equal(MathHelp.Remap(control.myFog, 0, 60, 0.01f, 0.05f), RenderSettings.fogDensity, 4);
        Play.Seconds(1.6f);
        Assert.Equal(0, control.mySnow);
        Assert.Equal(40, snow.minEmission);
        control.mode = Control.State.gameover;
        control.Troll(0);
        // Troll has no effect once the game is over.
        Assert.Equal(0, control.mySnow);
    }
}
