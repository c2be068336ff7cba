/*
 * Registers level 1 of the skate game along with shared pieces that both it and the results level
 * use. Register sets the sensor layer's collisions and builds the explosion resource. It also
 * builds the speed-up notice, barrel and rider prefabs into static fields. It then registers
 * "level1" as index 1, whose builder calls Rig and hands the returned Level root to BuildCourse.
 * Rig maps the action keys and lays out spawns, the camera rig, the cleaner, Main, touch zones and
 * countdown texts. The course then places tagged colliders for the gameplay scripts along x from
 * -20 to 130.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The skate game's level 1 (build index 1, the level that Progress.LoadMyLevel(1) loads): under
/// Level, the rig that every level holds (Main with the PlayerHandler and its rider prefab, the
/// spawns, the camera rig, the cleaner, the countdown texts) and a course from left to right.
/// </summary>
public static class SkateScene
{
    /// <summary>
    /// Layer numbers used by the Box calls and by the collision setup in Register. Only SensorLayer
    /// and WallLayer are paired there.
    /// </summary>
    public const int GroundLayer = 9, CeilingLayer = 15, SensorLayer = 12, WallLayer = 13;
    /// <summary>
    /// Index i is player i+1's key, so Q is p1_action and N is p4_action. The help text lists them
    /// in the same order.
    /// </summary>
    public static readonly KeyCode[] ActionKeys = { KeyCode.Q, KeyCode.P, KeyCode.Z, KeyCode.N };
    /// <summary>
    /// Register fills these, and Rig, the menu's MaterialProvider and the course's SpawnBarrels
    /// read them, so Register must run before any of those scenes is built.
    /// </summary>
    internal static GameObject speedUpNotice, barrel, rider;

    public static void Register()
    {
        SkateMenu.Register();
        // The project's layer collision matrix: the riders' wall sensors only meet walls.
        for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision(SensorLayer, layer, layer != WallLayer);
        GameObject exploNew = Host.Prefab(() =>
        {
            var go = new GameObject("ExploNew");
            var ps = go.AddComponent<ParticleSystem>();
            ps.duration = 1f;
            ps.startLifetime = 0.5f;
            go.AddComponent<AutoDestroyParticleSystem>();
            return go;
        });
        Host.RegisterResource("ExploNew", exploNew);
        speedUpNotice = Host.Prefab(() =>
        {
            var go = new GameObject("speedUp");
            go.AddComponent<MeshRenderer>();
            go.AddComponent<TweenSpeedUp>();
            return go;
        });
        barrel = Host.Prefab(() =>
        {
            // The barrel is a solid box on layer 0 tagged kill, with a rigidbody that keeps
            // Unity's default gravity and starts moving left at 3 a second.
            var go = Box("barrel", null, Vector3.zero, Vector3.one, 0, "kill", false);
            go.AddComponent<Rigidbody>().velocity = new Vector3(-3, 0, 0);
            go.AddComponent<ParticleSystem>().duration = 8f;
            go.AddComponent<AutoDestroyParticleSystem>();
            return go;
        });
        rider = Host.Prefab(Rider);
        // Rig runs first, so the course is laid under the Level root that Rig returns.
        Host.RegisterScene("level1", () => BuildCourse(Rig()), 1);
    }

    /// <summary>What Runner and PlayerHandler find in a level, under its root Level, which it returns.</summary>
    internal static Transform Rig()
    {
        // Runs for every level built, so the same four axes are mapped again each time.
        for (int i = 0; i < ActionKeys.Length; i++) Host.MapAxis("p" + (i + 1) + "_action", ActionKeys[i]);
        Transform level = new GameObject("Level").transform;

        for (int p = 1; p <= 4; p++)
            Make("spawn" + p, level, new Vector3(1.5f - 1.5f * p, 1.5f, 0)).AddComponent<GravityDirection>();

        // Camera rig: FindMiddle boxes the riders, FollowCamera chases camPosition and camTarget.
        var middle = Make("camMiddle", level, Vector3.zero).AddComponent<FindMiddle>();
        foreach (string marker in new[] { "_leftBottom", "_rightTop", "camPosition", "camTarget" })
            Make(marker, level, marker == "camPosition" ? new Vector3(0, 2, -20) : Vector3.zero).AddComponent<Gizmo>();
        var cam = Make("MainCamera", level, new Vector3(0, 2, -20));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<_c_Shake>();
        var follow = cam.AddComponent<FollowCamera>();
        follow.middle = middle;
        follow.camPosOffset = new Vector3(0, 2, -20);
        follow.cameraTargetOffset = new Vector3(0, 1, 0);

        // The cleaner rides the screen's left edge; its holder kills what falls behind it.
        var cleaner = Make("cleaner", level, new Vector3(-30, 0, 0));
        // The holder's box is 20 wide and centred 10 units left of its position. With the holder
        // at x -30, it spans x -50 to -30 and y -100 to 100.
        Box("holder", cleaner.transform, new Vector3(-30, 0, 0), new Vector3(20, 200, 20), 0, "kill").GetComponent<BoxCollider>().center = new Vector3(-10, 0, 0);
        // screenPos takes half the screen height as it is at the moment Rig runs.
        cleaner.AddComponent<CleanerFunctions>().screenPos = new Vector3(-20, Screen.height / 2, 20);

        var main = Make("Main", level, Vector3.zero);
        main.AddComponent<AudioSource>().loop = true;
        main.AddComponent<PlayerHandler>().playerPrefab = rider;

        // Made only when none is found, so a TouchController that already exists is not doubled.
        if (Object.FindObjectOfType(typeof(TouchController)) == null)
        {
            var control = Make("CONTROL-FREAK", level, Vector3.zero);
            control.AddComponent<TouchController>();
            // Zone 0 for one player, 1 and 2 for two, 3 to 6 for four.
            Rect[] rects = { new Rect(0, 0, 1, 1), new Rect(0, 0, 0.5f, 1), new Rect(0.5f, 0, 0.5f, 1),
                new Rect(0, 0.5f, 0.5f, 0.5f), new Rect(0.5f, 0.5f, 0.5f, 0.5f), new Rect(0, 0, 0.5f, 0.5f), new Rect(0.5f, 0, 0.5f, 0.5f) };
            // Zone objects are named zone0 to zone6 after their index, and each copies one rect's
            // x, y, width and height.
            for (int i = 0; i < rects.Length; i++)
            {
                var zone = Make("zone" + i, control.transform, Vector3.zero).AddComponent<TouchZone>();
                zone.x = rects[i].x; zone.y = rects[i].y; zone.w = rects[i].width; zone.h = rects[i].height;
            }
        }
        // In the same way, a SoundManager that already exists, such as the menu's one on PROGRESS,
        // stops a second one being made here.
        if (Object.FindObjectOfType(typeof(SoundManager)) == null) Make("SoundManager", level, Vector3.zero).AddComponent<SoundManager>();
        // Unlike the two above, a MaterialProvider is made every time, whether or not one exists.
        Make("MaterialProvider", level, Vector3.zero).AddComponent<MaterialProvider>().speedUpNotice = speedUpNotice;

        // Countdown texts, one per rider, beside a help text that the countdown hides and the end shows.
        var countdown = Make("countdown", level, new Vector3(0, 8, 0));
        // Make sets world positions, so help sits at y 5, three units below its countdown parent
        // rather than five above it.
        var help = Make("help", countdown.transform, new Vector3(0, 5, 0));
        help.AddComponent<MeshRenderer>();
        help.AddComponent<TextMesh>();
        var helpText = help.AddComponent<PlatformDependantText>();
        // With the keys above, this reads "HOLD Q, P, Z, N TO RIDE, LET GO TO JUMP".
        helpText.NonTouchText = "HOLD " + string.Join(", ", System.Array.ConvertAll(ActionKeys, k => k.ToString())) + " TO RIDE, LET GO TO JUMP";
        helpText.touchText = "HOLD YOUR ZONE TO RIDE, LET GO TO JUMP";
        help.AddComponent<ShowHideRenderer>();
        for (int p = 1; p <= 4; p++)
        {
            // Timers sit at world y 8, level with countdown, at x -6, 0, 6 and 12.
            var timer = Make("Timer" + p, countdown.transform, new Vector3(-12 + 6 * p, 8, 0));
            timer.AddComponent<TextMesh>();
            timer.AddComponent<Timer>();
        }

        return level;
    }

    /// <summary>Ground top at y 0 from x -20 to 60 and 72 to 130, a pit between; features left to right.</summary>
    private static void BuildCourse(Transform level)
    {
        // ground spans x -20 to 60 and ground2 spans 72 to 130. Both are 6 deep with tops at y 0.
        Box("ground", level, new Vector3(20, -0.5f, 0), new Vector3(80, 1, 6), GroundLayer, "Untagged", false);
        Box("ground2", level, new Vector3(101, -0.5f, 0), new Vector3(58, 1, 6), GroundLayer, "Untagged", false);
        // The ceiling's underside is at y 8 from x 74 to 96, the stretch where switchUp and
        // switchDown stand.
        Box("ceiling", level, new Vector3(85, 8.5f, 0), new Vector3(22, 1, 6), CeilingLayer, "Untagged", false);

        var safety = Make("safetyRoot", level, Vector3.zero);
        Box("safetyWall", safety.transform, new Vector3(2.2f, 3, 0), new Vector3(0.4f, 6, 6), WallLayer, "Untagged", false);

        // Box's trigger defaults to true, so every box here that does not pass false is a trigger.
        // That covers the checkpoints, pickups, hazards, switches and end. The ground, ramp, carry
        // and walls are solid.
        Box("checkpoint1", level, new Vector3(1.1f, 3, 0), new Vector3(1, 6, 6), 0, "checkpoint").AddComponent<Checkpoint>().checkpoint = 1;
        Box("collectable", level, new Vector3(6, 2.6f, 0), new Vector3(0.8f, 0.8f, 0.8f), 0, "collectable").AddComponent<Collectable>();
        Box("spikes", level, new Vector3(12, 0.3f, 0), new Vector3(1, 0.6f, 6), 0, "kill");
        Box("stuntOnly", level, new Vector3(18.5f, 2.5f, 0), new Vector3(1, 5, 6), 0, "stuntOnly");
        Box("ramp", level, new Vector3(25, 0.25f, 0), new Vector3(6, 0.5f, 6), GroundLayer, "ramp", false);
        Box("stunt", level, new Vector3(31.5f, 2.5f, 0), new Vector3(1, 5, 6), 0, "stunt").AddComponent<CoinAnimation>();
        // The rail is on the ground layer but stays a trigger, and it is only 1 deep.
        Box("rail", level, new Vector3(40, 1.9f, 0), new Vector3(8, 0.2f, 1), GroundLayer, "rail");
        Box("trampolin", level, new Vector3(48.5f, 0.15f, 0), new Vector3(1, 0.3f, 6)).AddComponent<Trampolin>();
        Box("wall", level, new Vector3(54.5f, 0.75f, 0), new Vector3(1, 1.5f, 6), WallLayer, "Untagged", false);

        // The kill box spans x 58 to 74 and y -7 to -5, under the gap between the two grounds.
        Box("pit", level, new Vector3(66, -6, 0), new Vector3(16, 2, 6), 0, "kill");
        // The carry platform starts at x 60 to 63 with its top at y 0, level with the first
        // ground's end, and is given speed (1, 0, 0).
        var carry = Box("carry", level, new Vector3(61.5f, -0.25f, 0), new Vector3(3, 0.5f, 2), GroundLayer, "Untagged", false);
        carry.AddComponent<Carry>();
        carry.AddComponent<SimpleMover>().speed = new Vector3(1, 0, 0);

        Box("switchUp", level, new Vector3(76.5f, 3, 0), new Vector3(1, 6, 6)).AddComponent<SwitchGravity>().gravDir = 1;
        Box("switchDown", level, new Vector3(92.5f, 5, 0), new Vector3(1, 6, 6)).AddComponent<SwitchGravity>().gravDir = -1;

        var stomp = Box("stompAttack", level, new Vector3(98.5f, 2, 0), new Vector3(1, 4, 6));
        // Make takes a world position, so the particles are placed at the stomp box's own
        // position.
        Make("exploParticles", stomp.transform, stomp.transform.position).AddComponent<ParticleSystem>();
        stomp.AddComponent<StompAttackTrigger>();
        Box("checkpoint2", level, new Vector3(102.5f, 3, 0), new Vector3(1, 6, 6), 0, "checkpoint").AddComponent<Checkpoint>().checkpoint = 2;
        // Barrels are spawned at x 125 with spawnDelay 2. That point lies between the end box at x
        // 112 to 118 and endWall's inner face at x 128.
        var barrels = Make("barrels", level, new Vector3(125, 3, 0)).AddComponent<SpawnBarrels>();
        barrels.spawnBarrel = barrel;
        barrels.spawnDelay = 2f;
        Box("end", level, new Vector3(115, 4, 0), new Vector3(6, 8, 6), 0, "end");
        Box("endWall", level, new Vector3(128.5f, 10, 0), new Vector3(1, 20, 6), WallLayer, "Untagged", false);
    }

    /// <summary>The rider prefab: the body with its wall sensors, key help and number, and the sprite character.</summary>
    private static GameObject Rider()
    {
        var rider = Make("player", null, Vector3.zero);
        // The body is tagged Player, sits on the ground layer and has a kinematic rigidbody, which
        // Unity's physics does not move or pull with gravity.
        rider.tag = "Player";
        rider.layer = GroundLayer;
        var box = rider.AddComponent<BoxCollider>();
        box.center = new Vector3(0, -0.3f, 0);
        rider.AddComponent<Rigidbody>().isKinematic = true;
        rider.AddComponent<MyPhysics>();
        var runner = rider.AddComponent<Runner>();
        runner.Xdirection = 1;
        runner.ease = Ease.OutCubic;
        for (int side = -1; side <= 1; side += 2)
        {
            // Sensors sit 0.65 to each side on SensorLayer and are triggers by Box's default.
            // myDir is -1 for wallLeft and 1 for wallRight.
            var sensor = Box(side > 0 ? "wallRight" : "wallLeft", rider.transform, rider.transform.position + new Vector3(0.65f * side, 0, 0), new Vector3(0.3f, 0.8f, 1), SensorLayer);
            sensor.AddComponent<WallColliderSide>().myDir = side;
        }
        var keyHelp = Make("keyHelp", rider.transform, rider.transform.position + Vector3.up);
        keyHelp.AddComponent<MeshRenderer>().enabled = false;
        keyHelp.AddComponent<ShowHideRenderer>();
        var digit = Make("playerDigit", rider.transform, rider.transform.position + Vector3.up * 1.5f);
        digit.AddComponent<SpriteRenderer>();
        // Four empty sprites, one for each of the four player numbers.
        digit.AddComponent<SetToPlayerNumberSprite>().sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        digit.AddComponent<AnchorCamera>();

        var character = Make("character", rider.transform, rider.transform.position);
        character.AddComponent<FollowSpecial>().target = rider.transform;
        var avatar = Make("avatar", character.transform, rider.transform.position);
        // The dude and skateboard are solid colliders on layer 0 with kinematic Debris bodies, so
        // they stay in place while kinematic.
        Debris(Box("dude", avatar.transform, rider.transform.position + new Vector3(0, 0.2f, 0), new Vector3(0.6f, 0.8f, 0.3f), 0, "Untagged", false));
        var board = Debris(Box("skateboard", avatar.transform, rider.transform.position + new Vector3(0, -0.55f, 0), new Vector3(1, 0.15f, 0.3f), 0, "Untagged", false));
        var grind = Make("grind", board.transform, board.transform.position);
        grind.AddComponent<AudioSource>().loop = true;
        grind.AddComponent<ParticleSystem>().loop = true;
        return rider;
    }

    /// <summary>The parts thrown when a rider dies: kinematic until then, heavy enough to land nearby.</summary>
    private static GameObject Debris(GameObject part)
    {
        var body = part.AddComponent<Rigidbody>();
        body.isKinematic = true;
        // Mass 10 and drag 1 are set up front and take effect once isKinematic is cleared.
        body.mass = 10;
        body.drag = 1;
        part.AddComponent<MeshRenderer>();
        // Returns the same part so a call can wrap Box, as the skateboard's does.
        return part;
    }

    internal static GameObject Make(string name, Transform parent, Vector3 position)
    {
        var go = new GameObject(name);
        // Parent is set before position and position is world space, so the object lands at the
        // given point whatever the parent's transform.
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    internal static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, int layer = 0, string tag = "Untagged", bool trigger = true)
    {
        // With the defaults, the result is an Untagged trigger on layer 0.
        var go = Make(name, parent, position);
        go.layer = layer;
        go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }
}
