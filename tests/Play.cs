using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Test helper: a fresh engine with the example's scenes, prefs in a temporary folder, and the log and texts heard.</summary>
public static class Play
{
    private static bool registered;
    public static readonly List<string> Log = new List<string>();
    public static readonly List<string> Texts = new List<string>();

    /// <summary>Clears the engine and the saved prefs, registers the example's scenes and loads the named one.</summary>
    public static void Fresh(string scene = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", dir);
        PlayerPrefs.Reload();
        PlayerPrefs.DeleteAll();
        Host.Reset();
        if (!registered)
        {
            Scenes.Register();
            Host.Logged += Log.Add;
            Host.TextChanged += (mesh, text) => Texts.Add(mesh.name + ": " + text);
            registered = true;
        }
        Log.Clear();
        Texts.Clear();
        if (scene != null) { Host.LoadScene(scene); Host.Step(1f / 60f); }
    }

    /// <summary>Presses and releases a key over two frames.</summary>
    public static void Key(KeyCode key)
    {
        Host.PressKey(key);
        Host.Step(1f / 60f);
        Host.ReleaseKey(key);
        Host.Step(1f / 60f);
    }

    public static void Seconds(float seconds) { Host.Run(seconds); }

    public static string Text(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        return go != null ? go.GetComponent<TextMesh>().text : null;
    }

    public static bool Logged(string part) { return Log.Any(l => l.Contains(part)); }
}
