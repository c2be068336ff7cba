/*
 * Builds the skate game's menu scene and its results level from code, and defines KeyButton, which
 * lets the keyboard press the scene's buttons. Menu first makes a PROGRESS object carrying the
 * shared managers, then the menu scenes with their cameras and GUI groups. After that it makes
 * GUICamera with the in-game HUD and result buttons. Last, it wires buttons that send messages to
 * GUICamera or to the player-selection scene. Results lays a floor between two walls on
 * SkateScene's rig and places the result panel and the unlock display on it.
 */
using UnityEngine;

/// <summary>
/// A menu button, the host's part: a typed key clicks it while it is shown, and it sends its
/// message (with its argument, if any) to its target, as the scene's buttons do.
/// </summary>
public class KeyButton : MonoBehaviour
{
    /// <summary>
    /// Several buttons share a key (Escape, R), and only those whose renderer is enabled at that
    /// moment react.
    /// </summary>
    public KeyCode key;
    public GameObject target;
    public string message, argument;

    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding a key presses the
        // button once. argument stays null for buttons made without one.
        if (Input.GetKeyDown(key) && renderer.enabled) target.SendMessage(message, argument);
    }
}

/// <summary>
/// The skate game's menu scene and its results level (666). The menu's buttons send their
/// messages (EndIntro, SetPlayers, FirstLevelLoad, ToggleMenuScene, ResultMenuScene...) to
/// GUICamera or to their menu scene; KeyButton clicks them from the keyboard.
/// </summary>
public static class SkateMenu
{
    public static void Register()
    {
        Host.RegisterScene("menu", Menu);
        Host.RegisterScene("results", Results, 666);
    }

    static GameObject Obj(string name, GameObject parent, Vector3 at)
    {
        var go = new GameObject(name);
        // With no parent, the local position is a world position, as for MENUBUTTON below.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = at;
        return go;
    }

    /// <summary>A GUI element: drawn only while SetRenderers says so.</summary>
    static GameObject Element(string name, GameObject parent, Vector3 at)
    {
        GameObject go = Obj(name, parent, at);
        go.AddComponent<SpriteRenderer>();
        // Every element gets a SpriteRenderer, which is the renderer KeyButton checks before
        // pressing.
        go.AddComponent<SetSpriteRenderers>();
        return go;
    }

    static GameObject Group(string group, string name, GameObject parent)
    {
        GameObject go = Obj(name, parent, Vector3.zero);
        // The group name ties the object to one of the named groups used in this file: intro,
        // credits, levelSelection, playerSelection, game and gameResult.
        go.AddComponent<GuiGroup>().group = group;
        return go;
    }

    static GameObject SceneCamera(string name, GameObject parent)
    {
        GameObject cam = Obj(name, parent, new Vector3(0, 0, -10));
        // Scene cameras start disabled, ten units back on z from their scene.
        cam.AddComponent<Camera>().enabled = false;
        return cam;
    }

    /// <summary>A menu scene with its camera (moving in with a CreditsCamera, if movesIn) and its GUI group, which it returns.</summary>
    static GameObject MenuScreen(GameObject scene, string camName, string group, bool movesIn = true)
    {
        MenuSceneSimple simple = scene.AddComponent<MenuSceneSimple>();
        simple.myCam = SceneCamera(camName, scene).GetComponent<Camera>();
        simple.group = group;
        // Only the intro passes movesIn false, so it alone gets no CreditsCamera with a
        // half-second duration and a 5-unit y amount.
        if (movesIn)
        {
            CreditsCamera cam = simple.myCam.gameObject.AddComponent<CreditsCamera>();
            cam.duration = 0.5f;
            cam.positionAmount = new Vector3(0, 5, 0);
        }
        // The returned group is named after the group, so "credits" gives "creditsGui", which the
        // loop over screens turns into "creditsText".
        return Group(group, group + "Gui", scene);
    }

    static void Button(GameObject element, KeyCode key, GameObject target, string message, string argument = null)
    {
        KeyButton button = element.AddComponent<KeyButton>();
        button.key = key;
        button.target = target;
        button.message = message;
        button.argument = argument;
    }

    static void Menu()
    {
        var progress = new GameObject("PROGRESS");
        // PROGRESS holds Progress and a SoundManager. If it still exists when a level's
        // SkateScene.Rig runs, this SoundManager keeps Rig from making a second one.
        progress.AddComponent<Progress>();
        progress.AddComponent<SoundManager>();
        // MaterialProvider.Instance finds this one first while the menu stands, so it holds the level's notice too.
        var assets = progress.AddComponent<MaterialProvider>();
        assets.avatars.Add(Host.Prefab(() => new GameObject("dude", typeof(SpriteRenderer))));
        assets.speedUpNotice = SkateScene.speedUpNotice;

        var light = new GameObject("DirectionalLight").AddComponent<Light>();
        // Shadows follow the static Progress.shadowsEnabled as it stands when the menu is built.
        light.shadows = Progress.shadowsEnabled ? LightShadows.Hard : LightShadows.None;

        // The menu scenes are made before GUICamera, so their Start has found their cameras when
        // MenuSceneManager.Start broadcasts SetScene.
        var menuScene = new GameObject("MenuScene");
        GameObject introScene = Obj("MenuSceneIntro", menuScene, Vector3.zero);
        introScene.AddComponent<CameraFadeOnStart>();
        GameObject introGui = MenuScreen(introScene, "IntroCam", "intro", false);

        GameObject selection = Obj("MenuScenePlayerSelection", menuScene, Vector3.zero);
        selection.AddComponent<MenuScenePlayerSelection>();
        // The player-selection camera gets a PlayerSelectCamera with a 30-degree y rotation amount
        // instead of a CreditsCamera. Its scene gets MenuScenePlayerSelection rather than
        // MenuSceneSimple.
        PlayerSelectCamera selectCam = SceneCamera("PlayerSelectCam", selection).AddComponent<PlayerSelectCamera>();
        selectCam.duration = 0.5f;
        selectCam.rotationAmount = new Vector3(0, 30, 0);
        GameObject icons = Group("playerSelection", "playerIcons", selection);
        icons.AddComponent<PlayerIcons>();
        icons.AddComponent<AnchorCamera>();
        for (int i = 1; i <= 4; i++)
        {
            // Icons sit at x -3, -1, 1 and 3 (i*2-5). Each holds a dude with a placeholder and a
            // RandomAvatarViz.
            GameObject icon = Element("icon" + i, icons, new Vector3(i * 2 - 5, 0, 0));
            GameObject dude = Obj("dude", icon, Vector3.zero);
            Obj("placeholder", dude, Vector3.zero);
            dude.AddComponent<RandomAvatarViz>();
        }

        // Both screens go through MenuScreen with movesIn true. The array keeps their GUI groups
        // for the text and BACK elements added below.
        GameObject[] screens = { MenuScreen(Obj("MenuSceneCredits", menuScene, Vector3.zero), "CreditsCam", "credits"),
            MenuScreen(Obj("MenuSceneLevelSelection", menuScene, Vector3.zero), "LevelSelectCam", "levelSelection") };

        // GUICamera and its elements stand far above the levels, clear of their colliders.
        var gui = new GameObject("GUICamera");
        gui.transform.position = new Vector3(0, 500, -10);
        Camera guiCam = gui.AddComponent<Camera>();
        guiCam.orthographic = true;
        Obj("transition", gui, new Vector3(0, 200, 10)).AddComponent<SpriteRenderer>();
        menuScene.transform.parent = gui.transform;
        // The menu scenes hang ten units in front of GUICamera on z, matching the GUI elements
        // placed at z 10.
        menuScene.transform.localPosition = new Vector3(0, 0, 10);
        Element("gameHud", Group("game", "gameGui", gui), new Vector3(0, 4, 10));
        GameObject results = Group("gameResult", "resultButtons", gui);
        // Escape opens the result menu and R retries from the first level. These keys are shared
        // with MENUBUTTON and RELOAD, so which button fires depends on which renderer is enabled.
        Button(Element("RESULTMENU", results, new Vector3(-2, -3, 10)), KeyCode.Escape, gui, "ResultMenuScene");
        Button(Element("RETRY", results, new Vector3(0, -3, 10)), KeyCode.R, gui, "FirstLevelLoad");
        // NEXTLEVEL gets no KeyButton, only its show/hide and last-level components, so no key
        // presses it.
        GameObject next = Element("NEXTLEVEL", results, new Vector3(2, -3, 10));
        next.AddComponent<ShowHideButton>();
        next.AddComponent<DeactivateOnLastLevel>();
        gui.AddComponent<MenuSceneManager>();
        gui.AddComponent<TransitionManager>();
        gui.AddComponent<ReloadLevel>();

        // MENUBUTTON has no parent, so its coordinates are world space: 6 to the right of and 4
        // above GUICamera's x 0, y 500.
        GameObject menuButton = Element("MENUBUTTON", null, new Vector3(6, 504, 0));
        menuButton.AddComponent<ShowHideButton>();

        GameObject intro = Element("introButton", introGui, Vector3.zero);
        Button(intro, KeyCode.Return, gui, "EndIntro");
        foreach (GameObject screen in screens)
        {
            Element(screen.name.Replace("Gui", "Text"), screen, Vector3.zero);
            Button(Element("BACK", screen, new Vector3(0, -3, 0)), KeyCode.B, gui, "StartTransitionPlayerSelection");
        }
        Obj("VERSION", intro, Vector3.zero).AddComponent<Version>();
        GameObject version = Obj("version", intro, new Vector3(0, -4, 0));
        version.AddComponent<TextMesh>();
        version.AddComponent<ShowVersion>();
        GameObject buttons = Group("playerSelection", "selectionButtons", selection);
        // KeyCode.Alpha0 + i gives keys 1 to 4. Each sends SetPlayers with the same number as a
        // string, for example "2", to the selection scene rather than to GUICamera.
        for (int i = 1; i <= 4; i++) Button(Element("players" + i, buttons, Vector3.zero), KeyCode.Alpha0 + i, selection, "SetPlayers", i.ToString());
        // G starts the first level. R here sends ReloadAfterPlayerSelection, not FirstLevelLoad as
        // RETRY does.
        Button(Element("PLAY", buttons, Vector3.zero), KeyCode.G, gui, "FirstLevelLoad");
        Button(Element("RELOAD", buttons, Vector3.zero), KeyCode.R, gui, "ReloadAfterPlayerSelection");
        Button(Element("CREDITS", buttons, Vector3.zero), KeyCode.C, gui, "ToCredits");
        Button(Element("LEVELS", buttons, Vector3.zero), KeyCode.L, gui, "ToLevelSelection");
        Button(menuButton, KeyCode.Escape, gui, "ToggleMenuScene");

        var shadows = new GameObject("SHADOWSBUTTON");
        // Placed at y 496, below MENUBUTTON. Its TOGGLE child carries a collider on layer 20, and
        // it has no KeyButton, so no key presses it.
        shadows.transform.position = new Vector3(6, 496, 0);
        GameObject toggle = Obj("TOGGLE", shadows, Vector3.zero);
        toggle.layer = 20;
        toggle.AddComponent<BoxCollider>();
        toggle.AddComponent<SpriteRenderer>();
        shadows.AddComponent<ShadowButton>();
    }

    /// <summary>Level 666: a level's rig on a floor between two walls, the team elevators, the result panel and the unlocked dude.</summary>
    static void Results()
    {
        Transform rig = SkateScene.Rig();
        GameObject level = rig.gameObject;
        // The ground's top is at y 0 and it spans x -20 to 20. The walls are 1 wide and centred at
        // ±20.5, so their inner faces sit at ±20, and they rise from y 0 to 20.
        SkateScene.Box("ground", rig, new Vector3(0, -0.5f, 0), new Vector3(40, 1, 6), SkateScene.GroundLayer, "Untagged", false);
        for (int side = -1; side <= 1; side += 2)
            SkateScene.Box(side < 0 ? "leftWall" : "rightWall", rig, new Vector3(20.5f * side, 10, 0), new Vector3(1, 20, 6), SkateScene.WallLayer, "Untagged", false);
        // Team elevators are empty markers at x -6, -2, 2 and 6.
        for (int team = 1; team <= 4; team++) Obj("elevatorTeam" + team, level, new Vector3(team * 4 - 10, 0, 0));

        GameObject panel = Obj("result", level, new Vector3(0, 3, 0));
        panel.AddComponent<TweenResult>();
        GameObject winner = Obj("winner", panel, Vector3.zero);
        for (int i = 1; i <= 4; i++)
        {
            // The winner's four children are named "1" to "4", each with its own sprite and number
            // tween.
            GameObject number = Obj(i.ToString(), winner, Vector3.zero);
            number.AddComponent<SpriteRenderer>();
            number.AddComponent<TweenResultNumber>();
        }
        winner.AddComponent<SetWinnerType>();
        GameObject time = Obj("winningTime", panel, new Vector3(0, -1, 0));
        time.AddComponent<TextMesh>();
        time.AddComponent<SetWinningTime>();
        time.AddComponent<TweenResultTime>();

        GameObject unlock = Obj("RESULTUNLOCK", level, new Vector3(0, 1, 0));
        unlock.AddComponent<SpriteRenderer>();
        unlock.AddComponent<NewDudeResultBounce>();
        GameObject type = Obj("dudeType", unlock, new Vector3(0, -1, 0));
        type.AddComponent<SpriteRenderer>();
        type.AddComponent<NewDudeTypeResultBounce>();
    }
}
