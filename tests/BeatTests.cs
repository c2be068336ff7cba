/*
 * Drives the "beat" scene through Play and Host and checks the step sequencer, the scene's
 * entities and SoundManager's channels. Each test starts with Play.Fresh, which loads the scene
 * and runs one 1/60 s frame. It then advances time with Play.Seconds or Host.Step and reads
 * results back from found objects, AudioSource fields and the lines gathered in Play.Log. A cycle
 * is 16 steps over 2 s, so one step lasts 0.125 s, and the step counts below follow from the
 * seconds run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BeatTests
{
    /// <summary>
    /// Beats adds each offset to the start of the current frame (Time.time minus deltaTime), so the
    /// recorded value is the time the step falls on, not the time of the call.
    /// </summary>
    private class Recorder : iEntity
    {
        public readonly List<int> Steps = new List<int>();
        public readonly List<float> Offsets = new List<float>();
        public readonly List<float> Beats = new List<float>();
        public void StepUpdate(float offset, int step)
        {
            Steps.Add(step);
            Offsets.Add(offset);
            Beats.Add(Time.time - Time.deltaTime + offset);
        }
    }

    /// <summary>
    /// The leader's step-2 line must end with one of these after "step 2: HH ".
    /// </summary>
    private static readonly string[] BossSamples =
    {
        "1X_drums", "2X_drums", "3X_drums", "4X_drums", "1_jazzpiano", "2_jazzpiano", "3_jazzpiano", "4_jazzpiano",
        "1_808kick4_cnv", "2_bd_si2_4", "2_hihat mpc short4_cnv", "4_premier kick 2_cnv", "5_hihat mpc full1_cnv", "3_bd_si2_3",
    };

    private static StepSequencer Sequencer(string name) { return GameObject.Find(name).GetComponent<StepSequencer>(); }
    private static AudioSource[] Sources() { return SoundManager.Instance.GetComponents<AudioSource>(); }
    /// <summary>
    /// Counts every space-separated word equal to the clip name across all lines, so a clip named
    /// twice in one line counts twice.
    /// </summary>
    private static int Count(string clip) { return Play.Log.Sum(l => l.Split(' ').Count(w => w == clip)); }
    /// <summary>
    /// The colon keeps "step 1" from matching the lines for steps 10 to 15.
    /// </summary>
    private static string StepLine(int step) { return Play.Log.First(l => l.StartsWith("step " + step + ":")); }

    [Fact]
    public void SequencerStepsSixteenTimesInATwoSecondCycleHalfAStepEarly()
    {
        Play.Fresh("beat");
        var rec = new Recorder();
        Sequencer("!SOUND").RegisterStepUpdate(rec);
        Play.Seconds(2f);

        // From the frame Fresh ran, 2 s later the steps have gone 1 to 15 and back to 0: sixteen
        // calls, one per 0.125 s.
        Assert.Equal(Enumerable.Range(1, 15).Concat(new[] { 0 }), rec.Steps);
        // Call i falls at (i+1)·0.125 s to three decimals, e.g. the sixth at 0.75 s.
        for (int i = 0; i < 16; i++) Assert.Equal((i + 1) * 0.125f, rec.Beats[i], 3);
        // Each call comes between 0.045 s and half a step (0.0625 s) before its beat.
        Assert.All(rec.Offsets, o => Assert.InRange(o, 0.045f, 0.0625f));
    }

    [Fact]
    public void RegisteringTwiceStepsOnceAndRemovingStops()
    {
        Play.Fresh("beat");
        var rec = new Recorder();
        StepSequencer seq = Sequencer("Main");
        seq.RegisterStepUpdate(rec);
        // The second registration adds nothing: 0.5 s gives four steps (0.5 / 0.125), not eight.
        seq.RegisterStepUpdate(rec);
        Play.Seconds(0.5f);
        Assert.Equal(new[] { 1, 2, 3, 4 }, rec.Steps);

        seq.RemoveFromStepUpdate(rec);
        Play.Seconds(0.5f);
        Assert.Equal(4, rec.Steps.Count);
    }

    [Fact]
    public void EntitiesPlayOnTheBeatThrustHerdLeaveDieAndTakeHits()
    {
        Play.Fresh("beat");
        var leader = GameObject.Find("Leader").GetComponent<_g_EntityBoss>();
        // Sets the step of the cycle on which each boss acts.
        leader.myStep = 2;
        GameObject.Find("Raider").GetComponent<_g_EntityBoss>().myStep = 15;
        GameObject target = GameObject.Find("Target");
        Play.Seconds(0.33f);

        Assert.Equal(4.2f, leader.rigidbody.velocity.x, 3);
        Assert.Contains(StepLine(2).Substring("step 2: HH ".Length), BossSamples);
        Assert.Equal(1f, target.transform.Find("weakness0").localScale.x, 3);
        Assert.Equal(4, Count("Beem"));

        Play.Seconds(0.4f);
        Assert.True(GameObject.Find("Sheep").rigidbody.velocity.x > 4f);

        // About 3 s in, the three entities are destroyed and an explosion clone remains; kill is
        // private, so it is read by reflection.
        Play.Seconds(2.3f);
        Assert.Null(GameObject.Find("Leader"));
        Assert.Null(GameObject.Find("Sheep"));
        Assert.Null(GameObject.Find("Raider"));
        Assert.NotNull(GameObject.Find("Explo(Clone)"));
        Assert.Equal(2, Count("exit1"));
        Assert.Equal(3, Count("bass"));
        Assert.Equal(2, Count("crash"));
        Assert.Null(GameObject.Find("Projectile"));
        Assert.Null(GameObject.Find("Torpedo"));
        Assert.Equal(1, target.transform.childCount);
        Assert.True((bool)typeof(_g_EntityBoss).GetField("kill", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target.GetComponent<_g_EntityBoss>()));

        Play.Log.Clear();
        // With the entities gone, a plain 2 s cycle logs sixteen lines: the hi-hat on every step
        // and the bass drum added on steps 1, 5, 9 and 13.
        Play.Seconds(2f);
        Assert.Equal(16, Play.Log.Count);
        Assert.All(Play.Log, l => Assert.EndsWith(new[] { "step 1:", "step 5:", "step 9:", "step 13:" }.Any(l.StartsWith) ? ": HH BD" : ": HH", l));
    }

    [Fact]
    public void SoundManagerLoadsPlaysMutesPausesLoopsAndStops()
    {
        Play.Fresh("beat");
        SoundManager sm = SoundManager.Instance;
        AudioSource[] src = Sources();
        int n = Resources.LoadAll("Audio").Length;
        // n is the number of .wav clips; channels below n are the ones StopAllSounds and
        // SetSFXVolume reach, n plays music and n − 1 carries player movement.
        Assert.Equal(n + 2, src.Length);
        // 2205 samples at 22050 Hz make HH 0.1 s long.
        Assert.Equal(2205, sm.GetClip("HH").samples);
        Assert.Equal(22050, sm.GetClip("HH").frequency);
        Assert.Null(sm.GetClip("nothing"));

        sm.BeatPlay("BD", 0.05f, 1.5f);
        Assert.Same(sm.GetClip("BD"), src[0].clip);
        Assert.Equal(1.5f, src[0].pitch);
        // One 1/60 s frame is shorter than the 0.05 passed to BeatPlay; the source already reports
        // playing but is still at sample 0.
        Host.Step(1f / 60f);
        Assert.True(src[0].isPlaying);
        Assert.Equal(0, src[0].timeSamples);

        sm.PlayMusicClip(sm.GetClip("sfx_atmo"), true);
        Assert.True(src[n].isPlaying);
        Assert.Equal(0.7f, src[n].volume);

        sm.PlayerMove(0.5f);
        Assert.Same(sm.GetClip("sfx_playermove1"), src[n - 1].clip);
        Assert.True(src[n - 1].isPlaying && src[n - 1].loop);
        Assert.Equal(0.5f, src[n - 1].volume);
        // While muted, channel volumes are 0 and movement sound does not start; unmuted it starts
        // again, and speed 0 stops it.
        sm.Mute = true;
        Assert.Equal(0f, src[0].volume);
        sm.PlayerMove(0.8f);
        Assert.False(src[n - 1].isPlaying);
        sm.Mute = false;
        sm.PlayerMove(0.6f);
        Assert.True(src[n - 1].isPlaying);
        sm.PlayerMove(0f);
        Assert.False(src[n - 1].isPlaying);

        sm.PlayerMelt(true);
        Assert.Same(sm.GetClip("sfx_player_melting2"), src[1].clip);
        Assert.True(src[1].loop);
        Host.Step(0.01f);
        float at = src[1].time;
        // Pausing keeps the loop's place: the time read before the pause is the one found after
        // it.
        sm.Pause(true);
        Host.Step(0.01f);
        Assert.False(src[1].isPlaying);
        sm.Pause(false);
        Assert.True(src[1].isPlaying);
        Assert.Equal(at, src[1].time);
        sm.PlayerMelt(false);
        Assert.False(src[1].isPlaying);

        sm.BeatPlay("HH");
        // Stops the effect channels, including the HH just started, but leaves music on channel n
        // playing.
        sm.StopAllSounds();
        Assert.DoesNotContain(src.Take(n), s => s.isPlaying);
        Assert.True(src[n].isPlaying);
    }

    [Fact]
    public void PlayClipTakesTheFirstIdleSourceOrTheMaskedOne()
    {
        Play.Fresh("beat");
        SoundManager sm = SoundManager.Instance;
        AudioSource[] src = Sources();
        AudioClip bass = sm.GetClip("bass");
        // Each call takes the lowest idle channel, so three plays land on 0, 1 and 2; the
        // overloads take a loop flag, one float, or a float and a pitch.
        Assert.Equal(0, sm.PlayClip(bass, true));
        Assert.Equal(1, sm.PlayClip(bass, 0.02f));
        Assert.Equal(2, sm.PlayClip(bass, 0f, 0.5f));
        Assert.True(src[0].loop);
        Assert.False(src[1].loop);
        Assert.Equal(0.5f, src[2].pitch);
        // Mask 0b11100 allows only channels 2, 3 and 4; channel 2 is busy, so 3 is chosen.
        Assert.Equal(3, sm.PlayClip(bass, 0b11100, false));

        sm.StopChannel(1);
        Assert.False(src[1].isPlaying);
        // Stopping channel 1 makes it the lowest idle channel again.
        Assert.Equal(1, sm.PlayClip(sm.GetClip("HH"), false));

        sm.StopClip(bass);
        // StopClip stops each source playing bass (0, 2, 3) but not channel 1, which now plays HH.
        Assert.Equal(new[] { false, true, false, false, false }, src.Take(5).Select(s => s.isPlaying));
    }

    [Fact]
    public void VolumesAreSetAtOnceWhileFadesOnlyRecord()
    {
        Play.Fresh("beat");
        SoundManager sm = SoundManager.Instance;
        AudioSource[] src = Sources();
        int n = Resources.LoadAll("Audio").Length;
        AudioClip bass = sm.GetClip("bass");
        sm.PlayClip(bass, true);
        sm.PlayClip(bass, true);

        sm.SetVolume(0, 0.3f);
        Assert.Equal(0.3f, src[0].volume);
        // With a fade time the volume stays as it was; only the immediate overloads change it.
        sm.SetVolume(0, 0.9f, 1f);
        sm.SetVolume(bass, 0.1f, 1f);
        Assert.Equal(0.3f, src[0].volume);
        // By clip, every source holding bass changes (channels 0 and 1); channel 2 stays at 1.
        sm.SetVolume(bass, 0.6f);
        Assert.Equal(new[] { 0.6f, 0.6f, 1f }, src.Take(3).Select(s => s.volume));
        sm.SetSFXVolume(0.2f);
        Assert.All(src.Take(n), s => Assert.Equal(0.2f, s.volume));

        sm.PlayMusicClip(bass, false);
        sm.SetMusicVolume(0.4f);
        Assert.Equal(0.4f, src[n].volume);
        // BlendOutMusic only changes musicState; the volume stays 0.4 until PlayMusicClip sets 0.7
        // again.
        sm.BlendOutMusic();
        Assert.Equal(SoundManager.MusicStates.BlendingOut, sm.musicState);
        Assert.Equal(0.4f, src[n].volume);
        sm.PlayMusicClip(bass, false);
        Assert.Equal(0.7f, src[n].volume);
    }

    [Fact]
    public void SoundEventsAndBumpsMapNamesToClips()
    {
        Play.Fresh("beat");
        SoundManager sm = SoundManager.Instance;
        AudioSource[] src = Sources();

        // The clips land on channels 0, 1 and 2 in call order; the unknown event plays nothing, so
        // channel 3 stays idle.
        sm.EventCall("win");
        sm.EventCall("bump", 0f, "fork");
        sm.SoundEvent("atmo", 0.5f, "");
        sm.SoundEvent("unknown", 0f, "");
        Assert.Equal(new[] { "game_levelCleared", "sfx_player_hit_metal", "sfx_atmo" }, src.Take(3).Select(s => s.clip.name));
        Assert.True(src[2].loop);
        Assert.Equal(0.5f, src[2].volume);
        Assert.False(src[3].isPlaying);

        // A name not listed gives an empty string, including "table cup" and "Fork" with a
        // capital.
        Assert.Equal("sfx_player_hit_plastic", sm.BumpEvent("honney"));
        Assert.Equal("sfx_playerStuckHoney", sm.BumpEvent("honey"));
        Assert.Equal("", sm.BumpEvent("table cup"));
        Assert.Equal("sfx_player_hit_ceramics", sm.BumpEvent("cup"));
        Assert.Equal("", sm.BumpEvent("Fork"));
    }
}
