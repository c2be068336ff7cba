/*
 * Tries the small helper components one or two at a time on objects built in code, with no scene
 * loaded. Objects come from Add and Texted and are driven by SendMessage, BroadcastMessage, key
 * and mouse presses, and time steps. Results are read back from transforms, TextMesh texts,
 * renderers and the lines in Play.Log. The touch flags are static and outlive a test, so the tests
 * that set them put them back to false.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Logs the object's name on InitCall and on enable, so Play.Log shows which objects a message
/// reached and in what order.
/// </summary>
public class InitProbe : MonoBehaviour
{
    void InitCall() { Debug.Log("InitCall " + name); }
    void OnEnable() { Debug.Log("OnEnable " + name); }
}

public class HelpersTests
{
    const float Dt = 1f / 60f;

    static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
    /// <summary>
    /// Adds the TextMesh before T, so T finds a mesh on its object, and Play.Text can read it.
    /// </summary>
    static T Texted<T>(string name) where T : Component { var go = new GameObject(name); go.AddComponent<TextMesh>(); return go.AddComponent<T>(); }
    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

    [Fact]
    public void Md5SumIsLowerHexOfUtf8Bytes()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
        // "ä" checks that the string is hashed as its two UTF-8 bytes.
        Assert.Equal("8419b71c87a225a2c70b50486fbee545", MD5Wrapper.Md5Sum("ä"));
    }

    [Fact]
    public void WatchVarsRegisterAndGiveValues()
    {
        var vars = new WatchVar[] { new WatchFloat("h.f") { Value = 2.5f }, new WatchInt("h.i") { Value = 3 }, new WatchBool("h.b") { Value = true } };
        // Constructing a watch variable registers it in DebugConsole.WatchVars under its name.
        Assert.Equal(vars, new[] { "h.f", "h.i", "h.b" }.Select(n => DebugConsole.WatchVars[n]));
        Assert.Equal(new object[] { 2.5f, 3, true }, vars.Select(v => v.GetValue()));
    }

    [Fact]
    public void PoolingReusesNewestFirstAndParks()
    {
        Play.Fresh();
        var pool = Add<Pooling>("Pool");
        pool.poolObjects = new[] { Host.Prefab(() => new GameObject("Missile")) };
        Host.Step(Dt);
        GameObject a = pool.Fabricate(0), b = pool.Fabricate(0);
        // Returned objects are deactivated and parked at (-1000, 10000, -20000). The last
        // returned, b, comes out first, then a, and with the pool empty a third call makes a new
        // copy, so three objects share the name.
        pool.ReturnToPool(0, a);
        pool.ReturnToPool(0, b);
        Assert.False(a.activeSelf);
        Assert.True(a.transform.position == new Vector3(-1000, 10000, -20000));
        Assert.Same(b, pool.Fabricate(0));
        Assert.True(b.activeSelf);
        Assert.Same(a, pool.Fabricate(0));
        Assert.Equal(3, Count(pool.Fabricate(0).name));
    }

    [Fact]
    public void IsVisibleFromUsesFrustum()
    {
        Play.Fresh();
        var cam = Add<Camera>("Cam");
        cam.transform.position = new Vector3(0, 0, -10);
        Renderer r = GameObject.CreatePrimitive(PrimitiveType.Cube).renderer;
        // From z = -10 the camera sees the cube at the origin; at x = 100 the cube lies outside
        // the frustum.
        Assert.True(r.IsVisibleFrom(cam));
        r.transform.position = new Vector3(100, 0, 0);
        Assert.False(r.IsVisibleFrom(cam));
    }

    [Fact]
    public void ReceivedTextHidesAfterTimer()
    {
        Play.Fresh();
        var waves = new GameObject("Waves");
        waves.AddComponent<TextMesh>();
        waves.AddComponent<ReceiveText>();
        waves.AddComponent<UpdateTimer>();
        Host.Step(Dt);
        // The text must still show at 0.9 s and be gone by 1.1 s, after the 1 s wait has called
        // HideText.
        waves.BroadcastMessage("SetText", "CHEATS ARE ON");
        waves.BroadcastMessage("SetFunction", "HideText");
        waves.BroadcastMessage("SetWait", 1f);
        Play.Seconds(0.9f);
        Assert.Equal("CHEATS ARE ON", Play.Text("Waves"));
        Play.Seconds(0.2f);
        Assert.Equal("", Play.Text("Waves"));

        Texted<SetText>("Label").SendMessage("SetMyText", "HELLO");
        Assert.Equal("HELLO", Play.Text("Label"));
    }

    [Fact]
    public void AnnounceUnlockWritesEachAnnouncement()
    {
        Play.Fresh();
        UnlockManager.TOTALWAVES = 12;
        UnlockManager.TOTALSMASHEDALIENS = 7;
        GameObject n = Texted<AnnounceUnlock>("NextWaves").gameObject;
        // Sends one message, with an optional argument, and returns the resulting text.
        string After(string message, object arg = null) { n.SendMessage(message, arg); return Play.Text("NextWaves"); }
        Assert.Equal("NEXT UNLOCK: BEAT 5 WAVES IN ONE TRY", After("UpdateNextUnlock", 5));
        Assert.Equal("NEXT UNLOCK AT TOTAL WAVES  12 / 20", After("UpdateNextTotalUnlock", 20));
        Assert.Equal("NEW MODE: SMASH ALIENS 7 / 25", After("UpdateAliensSmashed", 25));
        Assert.Equal("NO MORE WAVES IN ONE UNLOCKS LEFT", After("EndOfUnlock"));
        Assert.Equal("NO MORE TOTAL WAVES UNLOCKS LEFT", After("EndOfTotalUnlock"));
        Assert.Equal("EVERYTHING UNLOCKED. NOW GO FOR A HIGHSCORE", After("NoUnlockObjectsLeft"));
        Assert.Equal("NEW MODE UNLOCKED", After("SetText", "NEW MODE UNLOCKED"));
        Assert.Equal("", After("Clear"));
    }

    [Fact]
    public void StartTextsFollowVersionObjectAndTouchFlag()
    {
        Play.Fresh();
        Version.VERSION = 0.1f;
        // This one takes its text in a frame before any object named VERSION exists, so it shows
        // no number.
        Texted<ShowVersion>("NoVersion");
        Host.Step(Dt);
        Add<Version>("VERSION");
        Texted<ShowVersion>("WithVersion");
        foreach (bool touch in new[] { false, true })
        {
            // Each pair reads the flag in the frame stepped right after it is made, and keeps its
            // text when the next pass flips the flag.
            PlayerHandler.TOUCHDEVICE = touch;
            var hint = Texted<PlatformDependantText>("Hint" + touch);
            hint.touchText = "TAP"; hint.NonTouchText = "PRESS";
            Texted<RestartTextPlatform>("Restart" + touch);
            Host.Step(Dt);
        }
        Assert.Equal(new[] { "ALPHA VERSION", "ALPHA VERSION 0.1", "PRESS", "HIT SPACE TO RESTART", "TAP", "TWO FINGERS DOUBLE TAP TO RESTART" },
            new[] { "NoVersion", "WithVersion", "HintFalse", "RestartFalse", "HintTrue", "RestartTrue" }.Select(Play.Text));
        PlayerHandler.TOUCHDEVICE = false;
    }

    [Fact]
    public void MotionComponentsMove()
    {
        Play.Fresh();
        Add<Turn>("Turn").speed = 90;
        Add<_h_Rotate>("Rotate").speed = new Vector3(0, 90, 0);
        var mover = Add<SimpleMover>("Mover");
        mover.speed = new Vector3(2, 0, 0);
        var spin = Add<TweenSpeedUp>("Spin");
        var cam = new GameObject("MainCamera");
        cam.transform.position = new Vector3(0, 5, -10);
        cam.AddComponent<_c_Shake>();
        cam.SendMessage("StartSimpleShake");
        Host.Step(Dt);
        Assert.False(cam.transform.position == new Vector3(0, 5, -10));
        // With the first frame this makes 0.4 s, when Spin has turned to about 270 degrees.
        Play.Seconds(0.4f - Dt);
        Assert.InRange(spin.transform.localEulerAngles.y, 265f, 275f);
        // At 1 s in total, 90 degrees a second gives 90, and 2 units a second gives x = 2.
        Play.Seconds(0.6f);
        Assert.InRange(GameObject.Find("Turn").transform.eulerAngles.z, 89f, 91f);
        Assert.InRange(GameObject.Find("Rotate").transform.eulerAngles.y, 89f, 91f);
        Assert.InRange(mover.transform.position.x, 1.95f, 2.05f);
        // Play.Key takes two frames; Up arrow sets the x speed to 1 and Down arrow back to 2.
        Play.Key(KeyCode.UpArrow);
        Assert.Equal(1f, mover.speed.x);
        Play.Key(KeyCode.DownArrow);
        Assert.Equal(2f, mover.speed.x);
        // By then the shake has returned the camera to its start and Spin has destroyed itself.
        Play.Seconds(1.1f);
        Assert.True(cam.transform.position == new Vector3(0, 5, -10));
        Assert.Null(GameObject.Find("Spin"));

        foreach (string n in new[] { "camMiddle", "camPosition", "camTarget" }) new GameObject(n);
        cam.AddComponent<Camera>();
        var follow = cam.AddComponent<FollowCamera>();
        Add<OverrideGameCamDonkey>("Donkey").SendMessage("OverRideGameCam");
        Assert.True(follow.camPosOffset == new Vector3(1, 11.1f, -40) && follow.cameraTargetOffset == new Vector3(0, 1.7f, 0));
        Assert.Equal(new[] { 10f, 28f }, new[] { follow.minOrtho, follow.maxOrtho });
    }

    [Fact]
    public void SpawnersPlaceObjects()
    {
        Play.Fresh();
        var barrels = Add<SpawnBarrels>("BarrelSpawner");
        barrels.transform.position = new Vector3(3, 4, 0);
        barrels.spawnBarrel = Host.Prefab(() => new GameObject("Barrel"));
        var cam = Add<Camera>("Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        Add<SpawnBlock>("Board").block = Host.Prefab(() => new GameObject("Block"));
        // About 1 s gives two barrels, and the one found sits at the spawner.
        Play.Seconds(1.05f);
        Assert.Equal(2, Count("Barrel(Clone)"));
        Assert.True(GameObject.Find("Barrel(Clone)").transform.position == new Vector3(3, 4, 0));

        Host.SetMouse(new Vector3(768, 384, 0));
        Host.PressMouse(0);
        Play.Seconds(0.1f);
        Host.ReleaseMouse(0);
        Host.Step(Dt);
        Assert.Equal(1, Count("Block(Clone)"));
        Vector3 at = GameObject.Find("Block(Clone)").transform.position;
        // The screen is 1024 × 768, so (768, 384) is half-way from the centre to the right edge,
        // at mid-height. With the 60 degree view used here, half the height at z = 0 is 10·tan 30°
        // ≈ 5.77, and half the width at aspect 4/3 is ≈ 7.70. Half of that puts x ≈ 3.85, y = 0.
        Assert.True(at == new Vector3(10 * Mathf.Tan(30 * Mathf.Deg2Rad) * 0.5f * 4 / 3f, 0, 0), at.ToString());
        // A cube standing on that spot keeps the next press from placing a second block.
        GameObject.CreatePrimitive(PrimitiveType.Cube).transform.position = at;
        Host.PressMouse(0);
        Host.Step(Dt);
        Assert.Equal(1, Count("Block(Clone)"));
    }

    [Fact]
    public void LifeComponents()
    {
        Play.Fresh();
        Add<ParticleSystem>("Puff").gameObject.AddComponent<AutoDestroyParticleSystem>();
        foreach (bool execute in new[] { true, false })
        {
            var panel = new GameObject("Panel" + execute);
            // Each panel gets its components while inactive and is then activated: with execute
            // true it never logs OnEnable, with false it does.
            panel.SetActive(false);
            panel.AddComponent<DeactivateOnStart>().execute = execute;
            panel.AddComponent<InitProbe>();
            panel.SetActive(true);
        }
        Add<InitProbe>("Car").gameObject.AddComponent<TestInitCall>();
        // Row passes InitCall to its children: C and then A log it, and B, which has no receiver,
        // causes no error line.
        var row = Add<TestInitCallChildren>("Row");
        foreach (string n in new[] { "A", "B", "C" })
        {
            var child = new GameObject(n);
            child.transform.parent = row.transform;
            if (n != "B") child.AddComponent<InitProbe>();
        }
        // While the flag is set, RemoveIfTouch removes its object; after it is cleared below, the
        // object stays.
        Control.TOUCHDEVICE = true;
        Add<RemoveIfTouch>("KeysOnly");
        Play.Seconds(1.9f);
        Assert.NotNull(GameObject.Find("Puff"));
        Assert.Null(GameObject.Find("KeysOnly"));
        Assert.False(Play.Logged("OnEnable PanelTrue"));
        Assert.True(Play.Logged("OnEnable PanelFalse"));
        Assert.Equal(new[] { "InitCall Car", "InitCall C", "InitCall A" }, Play.Log.Where(l => l.StartsWith("InitCall")));
        Assert.DoesNotContain(Play.Log, l => l.StartsWith("Error"));
        Play.Seconds(0.2f);
        Assert.Null(GameObject.Find("Puff"));
        Control.TOUCHDEVICE = false;
        Add<RemoveIfTouch>("KeysOnly");
        Host.Step(Dt);
        Assert.NotNull(GameObject.Find("KeysOnly"));
    }

    [Fact]
    public void ToStartScreenReloadsAndOpenUrlLogs()
    {
        Play.Fresh();
        Host.RegisterScene("helpers-home", () => Add<ToStartScreen>("Home"), 99);
        Host.LoadScene("helpers-home");
        Progress.RESTART = true;
        GameObject home = GameObject.Find("Home");
        // GoHome clears RESTART and reloads the scene after a frame, so the old Home compares
        // equal to null and a new Home is found.
        home.SendMessage("GoHome");
        Host.Step(Dt);
        Assert.False(Progress.RESTART);
        Assert.True(home == null && GameObject.Find("Home") != null);

        var url = Add<OpenUrl>("Credits");
        url.myUrl = "example.org/it's";
        url.SendMessage("SetUrl");
        Assert.True(Play.Logged("OpenURL: http://example.org/it's"));
        Host.SetPlatform(RuntimePlatform.WindowsWebPlayer);
        url.SendMessage("SetUrl");
        Assert.True(Play.Logged("ExternalEval: window.open('http://example.org/it\\'s','credits')"));
    }

    [Fact]
    public void LooksBlinkShowSpritesAndFade()
    {
        Play.Fresh();
        var sr = Add<SpriteRenderer>("Timer");
        sr.color = Color.blue;
        var timer = sr.gameObject.AddComponent<_h_RendererBlink>();
        Host.Step(Dt);
        // Each 0.02 s step after StartBlinking changes the colour, red then green; ResetColors
        // restores the blue set before.
        timer.SendMessage("StartBlinking");
        Host.Step(0.02f);
        Assert.Equal(Color.red, sr.color);
        Host.Step(0.02f);
        Assert.Equal(Color.green, sr.color);
        timer.SendMessage("ResetColors");
        Assert.Equal(Color.blue, sr.color);

        var badge = Add<SpriteRenderer>("Badge");
        // The renderer is disabled as soon as the component is added, with no frame stepped; with
        // no renderer, a line naming the object is logged.
        badge.gameObject.AddComponent<SetSpriteRenderers>();
        Assert.False(badge.enabled);
        badge.SendMessage("SetRenderers", true);
        Assert.True(badge.enabled);
        Add<SetSpriteRenderers>("Bare");
        Assert.True(Play.Logged("NO RENDERERS HERE Bare"));

        var rider = new GameObject("Runner");
        var numberSprite = Add<SpriteRenderer>("Number");
        numberSprite.transform.parent = rider.transform;
        numberSprite.gameObject.AddComponent<SetToPlayerNumberSprite>().sprites = new[] { new Sprite { name = "P1" }, new Sprite { name = "P2" } };
        // Numbers count from 1, so 2 picks the second sprite and -1 clears it.
        rider.BroadcastMessage("SetToNum", 2);
        Assert.Equal("P2", numberSprite.sprite.name);
        rider.BroadcastMessage("SetToNum", -1);
        Assert.Null(numberSprite.sprite);

        // Adding it makes an object named CameraFade that is black at once.
        Add<CameraFadeOnStart>("Fader");
        Assert.Equal(Color.black, GameObject.Find("CameraFade").GetComponent<CameraFade>().currentColor);
    }
}
