/*
 * Builds the wave game's scene in code. Register gives Host two builders: one for "waves" and one
 * for "Progress". Build makes every root object inactive, adds and wires its components, fields
 * and key bindings, and then activates all of them together. The first Build also calls Prefabs,
 * which fills the static fields with generated clips, avatar, highlight, blood and player prefabs,
 * and eight obstacle layouts; Build hands these to MaterialProvider, Spawner and CreatePlayers.
 * Obstacles come from small helpers: Lane makes a CarTest body, Part adds a solid Enemy box, and
 * Choice and Crowd fill lanes with alternative cars or figures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wave game's scenes: "waves", every object its code finds by name with its components and
/// prefabs, and "Progress" with the PROGRESS object. Prefabs are assets, made once.
/// </summary>
public static class WavesScene
{
    /// <summary>
    /// Set once by Prefabs on the first Build and reused by every later Build, since static fields
    /// outlive each built scene.
    /// </summary>
    static GameObject figure, highlight, slowHighlight, blood;
    /// <summary>
    /// Eight obstacle prefabs in the order CAR, TRUCK, HILO, PEOPLE, CHOOSE, PROPS, OFFSETS, MIXED;
    /// Prefabs assigns this last, so non-null also means every other field here is set.
    /// </summary>
    static GameObject[] obstacles;
    /// <summary>
    /// MaterialProvider.avatars receives this same list object, so both refer to one list of 100
    /// prefabs.
    /// </summary>
    static List<GameObject> avatars;
    static AudioClip music;
    static AudioClip[] engines;

    public static void Register()
    {
        Host.RegisterScene("waves", Build, 100);
        // The Progress scene is just the PROGRESS object; its Progress component's Awake calls
        // DontDestroyOnLoad, so it survives later level loads.
        Host.RegisterScene("Progress", () => Make("PROGRESS").AddComponent<Progress>(), 101);
    }

    static void Build()
    {
        // Runs Prefabs only when obstacles is still null, which is only before the first Build
        // finishes it.
        if (obstacles == null) Prefabs();
        var roots = new List<GameObject>();
        // Every root starts inactive and is collected here, so no Awake or OnEnable runs while
        // Build is still adding components and setting fields. Children made with Make under a
        // root are not listed; they activate with their root.
        Func<string, GameObject> root = name => { GameObject go = Make(name); go.SetActive(false); roots.Add(go); return go; };

        root("DirectionalLight").AddComponent<Light>().shadows = LightShadows.Hard;
        GameObject cam = root("MainCamera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(12, 10, -18);
        cam.AddComponent<Camera>();
        cam.AddComponent<_c_Shake>();
        GameObject gui = root("GUICamera");
        gui.transform.position = new Vector3(0, 0, -100);
        Camera guiCam = gui.AddComponent<Camera>();
        guiCam.orthographic = true;
        guiCam.cullingMask = 1048576;
        // A box 1 high centered at y -0.5 puts the ground's top face at y 0, with 200 units on
        // either side along x and 20 along z.
        Box(root("GROUND"), new Vector3(400, 1, 40), new Vector3(0, -0.5f, 0));

        foreach (string name in new[] { "Winner", "SUBLINE", "Waves", "SLOWWAVE" })
        {
            GameObject t = root(name);
            t.AddComponent<TextMesh>();
            t.AddComponent<ReceiveText>();
            t.AddComponent<UpdateTimer>();
        }
        foreach (string name in new[] { "NextWaves", "AliensTotal", "NEWMODEUNLOCKED" })
        {
            GameObject t = root(name);
            t.AddComponent<TextMesh>();
            t.AddComponent<AnnounceUnlock>();
        }
        GameObject start = root("START");
        start.AddComponent<TextMesh>();
        start.AddComponent<MeshRenderer>();
        // Added disabled, so START does not blink until something enables Flickr; the MeshRenderer
        // added just before is what Flickr's Awake reads once the root activates.
        start.AddComponent<Flickr>().enabled = false;
        Label(root("BETA"), "BETA");
        Label(root("XMAS"), "BLOODY WINTER EDITION");
        root("CHEATKEYS").AddComponent<TextMesh>();
        root("CHEATER").AddComponent<CHEATER>();

        GameObject sound = root("!SOUND");
        AudioSource source = sound.AddComponent<AudioSource>();
        source.clip = music;
        source.loop = true;
        // The looping music does not start on activation; it plays only when something calls Play
        // on this source.
        source.playOnAwake = false;
        sound.AddComponent<Pitcher>();
        root("SOUNDMANAGER").AddComponent<SoundManager>();
        root("LightSnow").AddComponent<ParticleEmitter>();
        MaterialProvider provider = root("MATERIALPROVIDER").AddComponent<MaterialProvider>();
        // Built in code with bounciness 0.8; friction and combine modes keep PhysicMaterial
        // defaults.
        provider.rubberMaterial = new PhysicMaterial { name = "Rubber", bounciness = 0.8f };
        provider.bloodColors = new Color[100];
        // Indices 90, 95 and 99 are green and the other 97 red, so 3 of the 100 entries are green.
        for (int i = 0; i < 100; i++) provider.bloodColors[i] = i == 90 || i == 95 || i == 99 ? Color.green : Color.red;
        provider.avatars = avatars;
        provider.engineSounds = engines;
        // The same NEWHIGHLIGHT prefab also goes to spawner.newHighlight below.
        provider.speedUpNotice = highlight;

        // The settings buttons; keys 1 to 5 click them (KeyButton, the host's part), sending their
        // handlers' messages as the buttons would.
        GameObject players = root("PLAYERSBUTTON");
        // This button gets its KeyButton only at the end of Build, because key 1's target is MAIN,
        // which does not exist yet here.
        players.AddComponent<TogglePlayers>();
        // Keys 2 and 5 both send ToggleMode, but with no target given each sends it to its own
        // button object.
        Click(root("NEWMODE"), KeyCode.Alpha2, "ToggleMode").AddComponent<ToggleGameMode>();
        Click(root("MUSICBUTTON"), KeyCode.Alpha3, "ToggleMusicPlaying").AddComponent<ToggleMusic>();
        Click(root("SHADOWSBUTTON"), KeyCode.Alpha4, "DoToggleShadows").AddComponent<ToggleShadows>();
        Click(root("CONTROLMODEBUTTON"), KeyCode.Alpha5, "ToggleMode").AddComponent<ToggleControlMode>();
        GameObject freak = root("CONTROL-FREAK");
        freak.AddComponent<TouchController>();
        GameObject spots = root("TOUCHSPOTS");
        for (int i = 1; i <= 8; i++)
        {
            TouchZone zone = Make("ZONE" + i, freak.transform).AddComponent<TouchZone>();
            // The 8f keeps this in floating point (integer division would give 0 for every zone):
            // ZONE1 starts at 0, ZONE3 at 0.25, ZONE8 at 0.875, each 0.125 wide, tiling 0 to 1
            // without gaps.
            zone.x = (i - 1) / 8f;
            zone.w = 1 / 8f;
            // SPOTi under TOUCHSPOTS is made in the same pass as ZONEi under CONTROL-FREAK, so the
            // two sets share their numbering 1 to 8.
            GameObject spot = Make("SPOT" + i, spots.transform);
            spot.AddComponent<ButtonPositioning>();
            spot.AddComponent<TouchReposChild>();
        }
        // STARTBUTTON and CARS get no components here; they exist as named, empty roots.
        root("STARTBUTTON");
        root("KEYHINT").AddComponent<RemoveIfTouch>();

        root("CARS");
        GameObject spawnerGo = root("SPAWNER");
        // SPAWNER sits 40 units toward negative x, the side the player's sensor reaches toward.
        spawnerGo.transform.position = new Vector3(-40, 0, 0);
        Spawner spawner = spawnerGo.AddComponent<Spawner>();
        // Gets the shared obstacles array itself, holding the eight prefabs made by Prefabs.
        spawner.obstacles = obstacles;
        spawner.newHighlight = highlight;
        spawner.slowHighlight = slowHighlight;

        // MAIN comes last: Control's Awake finds and hides the objects above.
        GameObject main = root("MAIN");
        main.transform.position = new Vector3(0, 0.5f, 0);
        Make("PLAYERS", main.transform);
        main.AddComponent<Control>();
        main.AddComponent<UnlockManager>();
        // The player prefab carries JumpPlayers, the autopilot sensor, the key label and the
        // avatar holders.
        main.AddComponent<CreatePlayers>().playerSource = figure;
        // Unlike keys 2 to 5, key 1's message goes to MAIN rather than to the button that holds
        // the KeyButton.
        Click(players, KeyCode.Alpha1, "ControlTogglePlayers", main);

        // Roots activate in list order, and GameObject.Find sees only active objects, so an Awake
        // on an earlier root cannot find roots listed after it.
        foreach (GameObject go in roots) go.SetActive(true);
    }

    /// <summary>
    /// localPosition is set after parenting, so x, y, z are relative to the parent; with no parent
    /// they are world coordinates.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Adds a MeshRenderer and a KeyButton and returns the button itself so callers can chain
    /// AddComponent; a null target makes the button its own target.
    /// </summary>
    static GameObject Click(GameObject button, KeyCode key, string message, GameObject target = null)
    {
        button.AddComponent<MeshRenderer>();
        KeyButton click = button.AddComponent<KeyButton>();
        click.key = key;
        click.target = target ?? button;
        click.message = message;
        return button;
    }

    /// <summary>
    /// Returns the collider rather than the object, so callers can set isTrigger on it.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        return box;
    }

    static GameObject Label(GameObject go, string text)
    {
        go.AddComponent<TextMesh>().text = text;
        return go;
    }

    /// <summary>
    /// Gravity is always off; kinematic picks whether physics or code moves the body.
    /// </summary>
    static Rigidbody Body(GameObject go, bool kinematic)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.isKinematic = kinematic;
        return body;
    }

    /// <summary>A solid car part, tagged Enemy, on the ground at y 0.</summary>
    static GameObject Part(string name, Transform parent, float length, float height, float depth)
    {
        GameObject go = Make(name, parent);
        go.tag = "Enemy";
        // Centering at height / 2 + 0.05 lifts the bottom 0.05 above the parent's origin: height
        // 1.2 gives center 0.65 and a box from 0.05 to 1.25.
        Box(go, new Vector3(length, height, depth), new Vector3(0, height / 2 + 0.05f, 0));
        return go;
    }

    /// <summary>A lane: a CarTest on its own body that the root's InitCall sends off to CARS.</summary>
    static GameObject Lane(Transform parent, float z, float depth, float length = 4, float height = 1.2f)
    {
        GameObject lane = Make("LANE", parent, 0, 0, z);
        lane.AddComponent<CarTest>();
        // Each lane has its own non-kinematic, gravity-free Rigidbody, nested under the obstacle
        // root's body.
        Body(lane, false);
        // A length of 0 skips the default BODY, which is how Choice, Crowd and CHOOSE lay out
        // their own parts; the defaults give a box 4 long and 1.2 high.
        if (length > 0) Part("BODY", lane.transform, length, height, depth);
        return lane;
    }

    static GameObject Obstacle(string name, Action<Transform> build, bool mix = false)
    {
        // The root carries CarTest and a non-kinematic, gravity-free body before build adds its
        // lanes under it; only MIXED passes mix as true.
        return Host.Prefab(() =>
        {
            GameObject go = Make(name);
            go.AddComponent<CarTest>().speedMixPossible = mix;
            Body(go, false);
            build(go.transform);
            return go;
        });
    }

    /// <summary>Two lanes of car parts, each with the component that picks which of them drives.</summary>
    static void Choice<T>(Transform parent, params (string name, float length, float height)[] parts) where T : MonoBehaviour
    {
        // Both lanes, at z -2.5 and 2.5 and 4.8 deep, get every listed part; T is added after the
        // parts exist on the lane.
        foreach (float z in new[] { -2.5f, 2.5f })
        {
            GameObject lane = Lane(parent, z, 4.8f, 0);
            foreach (var part in parts) Part(part.name, lane.transform, part.length, part.height, 4.8f);
            lane.AddComponent<T>();
        }
    }

    /// <summary>A lane of figures (People or Props) that a jumping figure knocks away.</summary>
    static void Crowd<T>(Transform parent, float z) where T : MonoBehaviour
    {
        GameObject lane = Lane(parent, z, 0, 0);
        for (int i = 0; i < 4; i++)
        {
            // Four figures 1.25 apart at z -1.875, -0.625, 0.625 and 1.875, centered on the lane
            // and 0.8 above it.
            GameObject one = Make(typeof(T).Name, lane.transform, 0, 0.8f, -1.875f + i * 1.25f);
            one.AddComponent<Rigidbody>().isKinematic = true;
            T part = one.AddComponent<T>();
            // The trigger box sits on a child named Collider, so it attaches to the figure's own
            // kinematic Rigidbody.
            Box(Make("Collider", one.transform), new Vector3(0.8f, 1.6f, 1.2f), Vector3.zero).isTrigger = true;
            // Props stop here; only People get the blood prefab and an AVATAR holder with a dummy
            // child.
            if (!(part is People)) continue;
            ((People)(object)part).blood = blood;
            GameObject avatar = Make("AVATAR", one.transform);
            Make("dummy", avatar.transform);
            avatar.AddComponent<RandomAvatarViz>();
        }
    }

    static void Prefabs()
    {
        // 44100 × 120 samples, one channel, at 44100 Hz makes a 120-second clip; each engine clip
        // below is 44100 samples, one second.
        music = AudioClip.Create("music", 44100 * 120, 1, 44100, false);
        engines = new[] { AudioClip.Create("engine1", 44100, 1, 44100, false), AudioClip.Create("engine2", 44100, 1, 44100, false) };
        avatars = new List<GameObject>();
        for (int i = 0; i < 100; i++) avatars.Add(Host.Prefab(() => Make("avatar" + avatars.Count)));
        highlight = Host.Prefab(() => Make("NEWHIGHLIGHT"));
        slowHighlight = Host.Prefab(() => Make("SLOWHIGHLIGHT"));
        // Crowd hands this prefab to every People figure as its blood.
        blood = Host.Prefab(() =>
        {
            GameObject go = Make("BLOOD");
            go.AddComponent<ParticleSystem>();
            go.AddComponent<AutoDestroyParticleSystem>();
            Make("SPLATTER", go.transform).AddComponent<ParticleSystem>();
            return go;
        });
        figure = Host.Prefab(() =>
        {
            GameObject go = Make("PLAYER");
            go.tag = "Player";
            // Freezing rotation and x and z position leaves only vertical motion, the one axis
            // JumpPlayers.DoJump sets.
            go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            Box(go, new Vector3(0.8f, 1, 0.8f), Vector3.zero);
            go.AddComponent<JumpPlayers>();
            // KEY is the prefab's only TextMesh, so JumpPlayers' GetComponentInChildren finds it
            // and writes the jump key into it.
            Make("KEY", go.transform, 0, 1.2f, 0).AddComponent<TextMesh>();
            // The sensors' root points its y axis at the coming cars; AutoPilotSensor stretches it.
            GameObject sensors = Make("SENSORS", go.transform);
            // Euler(0, 0, 90) turns local +y into world -x, so SENSOR at local y 3.5 sits 3.5
            // units toward negative x.
            sensors.transform.localRotation = Quaternion.Euler(0, 0, 90);
            GameObject sensor = Make("SENSOR", sensors.transform, 0, 3.5f, 0);
            // A trigger, so the sensor detects cars without being pushed by them.
            Box(sensor, new Vector3(1, 3, 0.6f), Vector3.zero).isTrigger = true;
            sensor.AddComponent<AutoPilotSensor>();
            // Held Space swaps the avatar; its holder MODEL takes the avatar scale.
            GameObject avatar = Make("AVATAR", Make("MODEL", go.transform).transform);
            Make("dummy", avatar.transform);
            avatar.AddComponent<RandomAvatar>();
            go.AddComponent<AvatarRandomizer>();
            return go;
        });

        obstacles = new[]
        {
            Obstacle("CAR", t =>
            {
                // Two lanes at z -2.5 and 2.5, each with the default 4-long BODY plus an
                // AudioSource and RandomCarEngine.
                foreach (float z in new[] { -2.5f, 2.5f })
                {
                    GameObject lane = Lane(t, z, 4.8f);
                    lane.AddComponent<AudioSource>();
                    lane.AddComponent<RandomCarEngine>();
                }
            }),
            Obstacle("TRUCK", t => Choice<PickLongShort>(t, ("SHORT", 4, 1.2f), ("LONG", 9, 1.2f))),
            Obstacle("HILO", t => Choice<RandomHiLoCar>(t, ("lowcar", 4, 1f), ("highcar", 4, 2f))),
            Obstacle("PEOPLE", t => { Lane(t, -2.5f, 4.8f); Crowd<People>(t, 2.5f); }),
            Obstacle("CHOOSE", t =>
            {
                foreach (float z in new[] { -2.5f, 2.5f })
                {
                    GameObject lane = Lane(t, z, 4.8f, 0);
                    // Each CHOOSE lane holds all three vehicles: van 5 × 1.4, bike 2 × 1, bus 10 ×
                    // 1.8.
                    Part("van", lane.transform, 5, 1.4f, 4.8f);
                    Part("bike", lane.transform, 2, 1f, 4.8f);
                    Part("bus", lane.transform, 10, 1.8f, 4.8f);
                    Make("KEEPLIGHTS", lane.transform);
                    lane.AddComponent<ChooseACar>();
                }
            }),
            Obstacle("PROPS", t => { Crowd<Props>(t, -2.5f); Lane(t, 2.5f, 4.8f); }),
            Obstacle("OFFSETS", t =>
            {
                // Four lanes 2.4 deep at z -3.75, -1.25, 1.25 and 3.75 cover about the same width
                // as the two 4.8-deep lanes elsewhere.
                for (int i = 0; i < 4; i++) Lane(t, -3.75f + i * 2.5f, 2.4f);
                RandomCarOffsets offsets = t.gameObject.AddComponent<RandomCarOffsets>();
                offsets.xOffset = 3;
                offsets.xMultiplier = 2;
            }),
            Obstacle("MIXED", t =>
            {
                for (int i = 0; i < 4; i++) Lane(t, -3.75f + i * 2.5f, 2.4f);
                // MixedSlowFast goes on a MIXER child, while the root's CarTest has
                // speedMixPossible set by the true passed below.
                Make("MIXER", t).AddComponent<MixedSlowFast>();
            }, true),
        };
    }
}
