/*
 * Registers an "Explo" particle resource and a "beat" scene that Build lays out in code. Build
 * first makes three StepSequencers on the same "syncLoop" clip. The first of them shares its
 * object with the SoundManager. It then places three rows of bosses, each facing blocks or falling
 * shots. Every boss gets two trigger weaknesses, a left one tied to step 3 and a right one tied to
 * step 11. A BeatLog holds the first sequencer and reports each non-loop clip that a source on
 * SoundManager.Instance's object starts, along with that sequencer's current step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The beat game's scene: three step sequencers (!SOUND, !MAIN, Main) on one loop clip, the SoundManager,
/// a drum entity, bosses with weaknesses, resting sheep, an exit, an enemy, projectiles and a torpedo.
/// </summary>
public static class BeatScene
{
    public static void Register()
    {
        // The resource's object carries a particle system with a one-second duration and an
        // AutoDestroyParticleSystem.
        Host.RegisterResource("Explo", Host.Prefab(() =>
        {
            var go = new GameObject("Explo");
            ParticleSystem p = go.AddComponent<ParticleSystem>();
            p.duration = 1f;
            go.AddComponent<AutoDestroyParticleSystem>();
            return go;
        }));
        Host.RegisterScene("beat", Build);
    }

    private static void Build()
    {
        // First throws if the Audio folder holds no clip named syncLoop, so the scene cannot be
        // built without it.
        AudioClip loop = Resources.LoadAll("Audio").OfType<AudioClip>().First(c => c.name == "syncLoop");

        GameObject sound = new GameObject("!SOUND");
        // The object stays inactive until Sequencer activates it, so the SoundManager's Awake and
        // OnEnable wait until the StepSequencer and its clip are on it too.
        sound.SetActive(false);
        sound.AddComponent<SoundManager>();
        Sequencer(sound, loop);
        Sequencer(new GameObject("!MAIN"), loop);
        Sequencer(new GameObject("Main"), loop);

        new GameObject("Drums").AddComponent<_g_Entity>();

        // Row y=0: the leader sets the resting sheep going and both leave through the exit.
        Boss("Leader", new Vector3(-6, 0, 0), new Vector3(4, 0, 0), "Untagged");
        Boss("Sheep", new Vector3(-2, 0, 0), Vector3.zero, "sheep");
        Block("Exit", new Vector3(5, 0, 0), "exit", true);

        // Row y=-6: the raider flies into the enemy and explodes.
        Boss("Raider", new Vector3(-6, -6, 0), new Vector3(4, 0, 0), "Untagged");
        Block("Enemy", new Vector3(3, -6, 0), "enemy", false);

        // Row y=10: a resting target; four projectiles wear down its left weakness, a torpedo its right.
        Boss("Target", new Vector3(0, 10, 0), Vector3.zero, "sheep");
        // Projectiles start at y 14, 15.5, 17 and 18.5 and fall at 6 a second. At x -0.5 they line
        // up with the target's left weakness, which sits at local x -0.5 under a boss at x 0.
        for (int i = 0; i < 4; i++) Shot("Projectile", new Vector3(-0.5f, 14 + i * 1.5f, 0), "projectile");
        // At x 0.5 the torpedo lines up with the right weakness, and starting at y 20 it arrives
        // after all four projectiles.
        Shot("Torpedo", new Vector3(0.5f, 20, 0), "torpedo");

        new GameObject("BeatLog").AddComponent<BeatLog>().sequencer = sound.GetComponent<StepSequencer>();
    }

    private static void Sequencer(GameObject go, AudioClip loop)
    {
        // Adding the StepSequencer while the object is inactive defers its Awake and OnEnable, so
        // syncLoop is already set when activation runs them.
        go.SetActive(false);
        go.AddComponent<StepSequencer>().syncLoop = loop;
        go.SetActive(true);
    }

    private static void Boss(string name, Vector3 position, Vector3 speed, string tag)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        go.AddComponent<Rigidbody>().useGravity = false;
        _g_EntityBoss boss = go.AddComponent<_g_EntityBoss>();
        boss.turnStep = 7;
        boss.thrust = 10f;
        boss.startSpeed = speed;

        var ship = new GameObject("ship");
        ship.transform.parent = go.transform;
        ship.transform.localPosition = Vector3.zero;
        ship.AddComponent<MeshRenderer>();

        for (int i = 0; i < 2; i++)
        {
            var w = new GameObject("weakness" + i);
            w.transform.parent = go.transform;
            // Index 0 sits half a unit left of the boss's centre with step 3, and index 1 half a
            // unit right with step 11.
            w.transform.localPosition = new Vector3(i == 0 ? -0.5f : 0.5f, 0, 0);
            w.transform.localScale = Vector3.one * 0.5f;
            w.AddComponent<BoxCollider>().isTrigger = true;
            w.AddComponent<_g_EntityWeakness>().myStep = i == 0 ? 3 : 11;
        }
    }

    private static void Block(string name, Vector3 position, string tag, bool trigger)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(2, 2, 2);
        // The exit is passed trigger true and the enemy false, so only the enemy is a solid
        // collider.
        box.isTrigger = trigger;
    }

    private static void Shot(string name, Vector3 position, string tag)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.transform.localScale = Vector3.one * 0.2f;
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(0, -6, 0);
    }
}

/// <summary>Host-side listener: logs the clips that the SoundManager's sources start, with the step.</summary>
public class BeatLog : MonoBehaviour
{
    public StepSequencer sequencer;
    private readonly HashSet<AudioSource> playing = new HashSet<AudioSource>();

    void LateUpdate()
    {
        if (SoundManager.Instance == null) return;
        var started = new List<string>();
        foreach (AudioSource s in SoundManager.Instance.GetComponents<AudioSource>())
        {
            // A stopped source is dropped from the set, so its next start is logged again.
            // playing.Add returns false for a source already counted, so each start is logged
            // once, on the first LateUpdate that sees it. The loop clip is never logged.
            if (!s.isPlaying) playing.Remove(s);
            else if (s.clip != sequencer.syncLoop && playing.Add(s)) started.Add(s.clip.name);
        }
        if (started.Count > 0) Debug.Log("step " + sequencer.currentStep + ": " + string.Join(" ", started));
    }
}
