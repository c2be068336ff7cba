/*
 * Drives the menu scene through messages to GUICamera, simulated keys and mouse clicks, and waits
 * of simulated time, then checks static Progress, MenuSceneManager and TransitionManager state and
 * which cameras and sprite renderers are enabled. Each test starts with Menu, which resets the
 * static progress fields and then loads the scene fresh, so a test does not inherit another's
 * selection. Press and InGame chain the intro and first-level messages so a test can begin inside
 * a running level. Most tests end by asserting that no "Error: " line was logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkateMenuTests
{
    /// <summary>
    /// GameObject.Find runs on every access, so after a scene reload the lookup finds the new
    /// GUICamera and not an object from the earlier load.
    /// </summary>
    static GameObject Gui { get { return GameObject.Find("GUICamera"); } }

    /// <summary>
    /// Sets one player selected and started, level selection 1, level 0, no current level object,
    /// one maximum and unlocked level, and shadows on. Statics outlive a scene load, so without
    /// this reset a test would see the previous test's values.
    /// </summary>
    static void Menu()
    {
        Progress.SELECTEDPLAYERS = Progress.STARTPLAYERS = Progress.SELECTEDLEVEL = 1;
        Progress.LEVEL = 0;
        Progress.MAIN = null;
        Progress.MAXLEVEL = Progress.UNLOCKED = 1;
        Progress.shadowsEnabled = true;
        Play.Fresh("menu");
    }

    /// <summary>A button's message to GUICamera, then the frames of its transition.</summary>
    static void Press(string handler, float seconds = 0.4f)
    {
        Gui.SendMessage(handler);
        Play.Seconds(seconds);
        // Every press fails the test if an error line has been logged by the end of the wait.
        Assert.False(Play.Logged("Error: "));
    }

    /// <summary>
    /// Calls Menu itself, so it reloads the scene even when a test has already called Menu. It
    /// returns Progress.MAIN, which the tests compare to the object named Level.
    /// </summary>
    static GameObject InGame()
    {
        Menu();
        Press("EndIntro");
        Press("FirstLevelLoad");
        return Progress.MAIN;
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so an inactive name throws a null reference here
    /// instead of returning false. A disabled SpriteRenderer counts as hidden.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name).GetComponent<SpriteRenderer>().enabled; }

    static Camera Cam(string name) { return GameObject.Find(name).GetComponent<Camera>(); }

    [Fact]
    public void EndIntroSlidesToThePlayerSelection()
    {
        // The overlay is between x -149 and -1 after 0.15 s. The fade object is gone and the
        // selection camera is turned between 1 and 30 degrees by 0.35 s, and by 0.95 s the camera
        // is back at 0 degrees with the overlay resting at x 150.
        Menu();
        Transform overlay = Gui.transform.Find("transition");
        Assert.NotNull(GameObject.Find("CameraFade"));
        Gui.SendMessage("EndIntro");
        Play.Seconds(0.15f);
        Assert.InRange(overlay.localPosition.x, -149f, -1f);
        Play.Seconds(0.2f);
        Assert.Null(GameObject.Find("CameraFade"));
        Assert.True(Cam("PlayerSelectCam").enabled);
        Assert.InRange(Cam("PlayerSelectCam").transform.localEulerAngles.y, 1f, 30f);
        Play.Seconds(0.6f);
        Assert.Equal(0f, Cam("PlayerSelectCam").transform.localEulerAngles.y, 2);
        Assert.Equal(150f, overlay.localPosition.x, 2);

        // After two players are chosen, icon3 is inactive or absent, because GameObject.Find
        // returns null for it.
        GameObject.Find("MenuScenePlayerSelection").SendMessage("SetPlayers", "2");
        Assert.Equal(2, Progress.SELECTEDPLAYERS);
        Assert.True(Shown("icon2"));
        Assert.Null(GameObject.Find("icon3"));
    }

    [Fact]
    public void PlayStartsTheLevelWithTheSelectedPlayersInTheirTeams()
    {
        Menu();
        // Return leaves the intro. For each of 1, 2 and 4 players, the digit key chooses the count
        // and G starts the level, and Escape goes back to the menu before the next count.
        Play.Key(KeyCode.Return);
        Play.Seconds(0.4f);
        foreach (int players in new[] { 1, 2, 4 })
        {
            Play.Key(KeyCode.Alpha0 + players);
            Play.Key(KeyCode.G);
            Play.Seconds(0.4f);
            Assert.Equal(players, Progress.STARTPLAYERS);
            Assert.True(Progress.MAIN == GameObject.Find("Level"));
            // Riders sorted by player number must be in teams 1 for one player; 1, 2 for two; and
            // 1, 1, 2, 2 for four, so with four players riders 1 and 2 share team 1.
            Assert.Equal(players == 1 ? new[] { 1 } : players == 2 ? new[] { 1, 2 } : new[] { 1, 1, 2, 2 },
                Object.FindObjectsOfType<Runner>().OrderBy(r => r.player).Select(r => r.team));
            Assert.False(Progress.MENU.activeSelf);
            Assert.Equal(MenuSceneManager.MODES.GAME, MenuSceneManager.mode);
            Assert.True(Shown("gameHud") && Shown("MENUBUTTON"));
            Play.Key(KeyCode.Escape);
            Play.Seconds(0.4f);
        }
        Assert.True(Play.Logged("LEVELLOADED"));
        Assert.False(Play.Logged("Error: "));
    }

    [Fact]
    public void ToggleMenuSceneGoesToTheMenuAndBackAndTheSelectionReloads()
    {
        Menu();
        Press("EndIntro");
        // This first pair of toggles runs before any level exists, and the menu must still be
        // active afterward.
        Press("ToggleMenuScene");
        Press("ToggleMenuScene");
        Assert.True(Progress.MENU.activeSelf);

        // Because InGame reloads the menu, this is a fresh level object.
        GameObject level = InGame();
        Press("ToggleMenuScene");
        Assert.True(Progress.MENU.activeSelf);
        Assert.False(level.activeSelf);
        Assert.Equal(MenuSceneManager.MODES.MENU, MenuSceneManager.mode);
        Assert.True(Cam("PlayerSelectCam").enabled);
        Assert.True(Shown("MENUBUTTON"));
        Press("ToggleMenuScene");
        Assert.False(Progress.MENU.activeSelf);
        Assert.True(level.activeSelf);

        // Back in the menu, choosing four players and reloading destroys the old level. The
        // comparison with null uses Unity's overloaded equality, which is true for a destroyed
        // object.
        Press("ToggleMenuScene");
        GameObject.Find("MenuScenePlayerSelection").SendMessage("SetPlayers", "4");
        Press("ReloadAfterPlayerSelection");
        Assert.True(level == null);
        Assert.True(Progress.MAIN == GameObject.Find("Level"));
        Assert.False(Progress.MENU.activeSelf);
        Assert.Equal(TransitionManager.GameState.game, TransitionManager.state);
        Assert.Equal(4, Object.FindObjectsOfType<Runner>().Length);
    }

    [Fact]
    public void CreditsAndLevelSelectionShowOnlyTheirScreenAndBackReturnsToThePlayerSelection()
    {
        Menu();
        // Return hides the intro button and camera. Then C and L each open their own screen, and B
        // goes back to the player selection.
        Assert.True(Shown("introButton") && Cam("IntroCam").enabled);
        Play.Key(KeyCode.Return);
        Play.Seconds(0.4f);
        Assert.False(Shown("introButton") || Cam("IntroCam").enabled);
        // Each tuple holds the key, the screen camera's name and the path prefix of that screen's
        // BACK sprite.
        foreach (var screen in new[] { (KeyCode.C, "CreditsCam", "GUICamera/MenuScene/MenuSceneCredits/creditsGui/"),
            (KeyCode.L, "LevelSelectCam", "GUICamera/MenuScene/MenuSceneLevelSelection/levelSelectionGui/") })
        {
            Transform cam = GameObject.Find(screen.Item2).transform;
            // This is read before the key is pressed, so rest is the camera's height before it
            // slides in. After 0.35 s it must be more than 2 units above rest, and 0.5 s later it
            // must be back at rest.
            float rest = cam.position.y;
            Play.Key(screen.Item1);
            Play.Seconds(0.35f);
            Assert.True(Cam(screen.Item2).enabled && Shown(screen.Item3 + "BACK"));
            Assert.False(Cam("PlayerSelectCam").enabled || Shown("PLAY") || Shown("players4"));
            Assert.True(cam.position.y > rest + 2);
            Play.Seconds(0.5f);
            Assert.Equal(rest, cam.position.y, 2);
            Play.Key(KeyCode.B);
            Play.Seconds(0.4f);
            Assert.True(Cam("PlayerSelectCam").enabled && Shown("PLAY"));
            Assert.False(Cam(screen.Item2).enabled || Shown(screen.Item3 + "BACK"));
        }
        Assert.False(Play.Logged("Error: "));
    }

    [Fact]
    public void AWinLeadsToTheResultsWhereRidersRespawnAboveTheirElevatorAndTheMenuKeyReturns()
    {
        Menu();
        Press("EndIntro");
        // The 2 key selects before the level loads, and two riders are expected on the results
        // screen.
        Play.Key(KeyCode.Alpha2);
        Press("FirstLevelLoad");
        Runner winner = GameObject.Find("player2").GetComponent<Runner>();
        // Moving player 2 to x 115 must make it the winner within 0.1 s. WINNINGTIME is saved at
        // that point to compare with the results text.
        winner.transform.position = new Vector3(115, 0.7f, 0);
        Play.Seconds(0.1f);
        Assert.Equal(2, PlayerHandler.WINNER);
        float time = PlayerHandler.WINNINGTIME;
        // After resultsDelay, LEVEL must be 666 and the panel must still be sliding, below y 3.
        // One second later it rests at y 3.
        Play.Seconds(PlayerHandler.Instance.resultsDelay);
        Assert.Equal(666, Progress.LEVEL);
        Assert.Equal(2, Object.FindObjectsOfType<Runner>().Length);
        GameObject panel = GameObject.Find("result");
        Assert.True(Progress.MAIN == GameObject.Find("Level"));
        Assert.True(panel.transform.position.y < 3);
        Assert.Null(GameObject.Find("RESULTUNLOCK"));
        Assert.False(Shown("MENUBUTTON"));
        Assert.True(panel.transform.Find("winner/2").gameObject.activeSelf);
        Assert.False(panel.transform.Find("winner/1").gameObject.activeSelf);
        Assert.Equal("TIME: " + time, Play.Text("winningTime"));
        Play.Seconds(1f);
        Assert.Equal(3f, panel.transform.position.y, 2);

        // On the results screen a killed rider must be alive again after 0.7 s, at its team
        // elevator's x and more than 5 units above it.
        Runner rider = GameObject.Find("player2").GetComponent<Runner>();
        rider.KillPlayer();
        Play.Seconds(0.7f);
        Assert.False(rider.isDead);
        Vector3 elevator = GameObject.Find("elevatorTeam2").transform.position;
        Assert.Equal(elevator.x, rider.transform.position.x, 2);
        Assert.True(rider.transform.position.y > elevator.y + 5);

        // After 2.35 s more the panel is destroyed and RETRY and RESULTMENU show without
        // NEXTLEVEL. RESULTUNLOCK starts above scale 1 and settles at 1 within 0.3 s.
        Play.Seconds(2.35f);
        Assert.True(panel == null);
        Assert.True(Shown("RETRY") && Shown("RESULTMENU"));
        Assert.False(Shown("NEXTLEVEL"));
        Transform unlock = GameObject.Find("RESULTUNLOCK").transform;
        Assert.True(unlock.localScale.x > 1);
        Play.Seconds(0.3f);
        Assert.Equal(1f, unlock.localScale.x, 2);

        Play.Key(KeyCode.Escape);
        Play.Seconds(0.4f);
        Assert.True(Progress.MENU.activeSelf && Cam("PlayerSelectCam").enabled && Shown("PLAY"));
        Assert.False(Progress.MAIN.activeSelf);
        Assert.False(Play.Logged("Error: "));
    }

    [Fact]
    public void ClickOnTheShadowToggleSwitchesTheLightsShadows()
    {
        Menu();
        Light light = GameObject.Find("DirectionalLight").light;
        // The mouse goes to the toggle's screen position as seen by the GUI camera. Each loop pass
        // is one press and one release, a sixtieth of a second apart. Shadows are Hard before the
        // first click, None after it, and Hard again after the second click.
        Host.SetMouse(Gui.GetComponent<Camera>().WorldToScreenPoint(GameObject.Find("SHADOWSBUTTON/TOGGLE").transform.position));
        for (int click = 0; click < 2; click++)
        {
            Assert.Equal(click == 0 ? LightShadows.Hard : LightShadows.None, light.shadows);
            Host.PressMouse(0);
            Host.Step(1f / 60f);
            Host.ReleaseMouse(0);
            Host.Step(1f / 60f);
        }
        Assert.Equal(LightShadows.Hard, light.shadows);
        Assert.True(Progress.shadowsEnabled);
    }

    [Fact]
    public void NextLevelNeedsOneThatExistsAndIsUnlocked()
    {
        Menu();
        // With LEVEL 666 and SELECTEDLEVEL 1, a next level exists when MAXLEVEL and UNLOCKED are
        // both 2, and not when UNLOCKED is 1. The third case differs from the first only in
        // SELECTEDLEVEL being 2, yet it is refused, so the check depends on the selected level as
        // well as on the two limits.
        Progress.LEVEL = 666;
        Progress.MAXLEVEL = Progress.UNLOCKED = 2;
        Assert.True(Progress.Instance.CheckForNextLevel());
        Progress.UNLOCKED = 1;
        Assert.False(Progress.Instance.CheckForNextLevel());
        Progress.SELECTEDLEVEL = Progress.UNLOCKED = 2;
        Assert.False(Progress.Instance.CheckForNextLevel());
    }

    [Fact]
    public void SetGroupShowsOnlyThatGroup()
    {
        Menu();
        // BroadcastMessage reaches every component under GUICamera, so each sprite chooses from
        // the group name. gameResult shows RETRY and hides the HUD and icon1, and game reverses
        // RETRY and the HUD.
        Gui.BroadcastMessage("SetGroup", "gameResult");
        Assert.True(Shown("RETRY"));
        Assert.False(Shown("gameHud"));
        Assert.False(Shown("icon1"));
        Gui.BroadcastMessage("SetGroup", "game");
        Assert.False(Shown("RETRY"));
        Assert.True(Shown("gameHud"));
    }
}
