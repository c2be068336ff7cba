using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host's part, as Unity would do it: builds the scene named on the command line, steps frames
/// in real time, turns keys typed on standard input into Input and prints each TextMesh text as it
/// changes and each Debug.Log line. It ends when standard input ends.
/// </summary>
public static class Program
{
    private const float Frame = 1f / 60f;

    public static int Main(string[] args)
    {
        string start = args.Length > 0 ? Scenes.StartScene(args[0]) : null;
        if (start == null)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- waves|skate|beat|voxel");
            return 2;
        }
        Host.Logged += line => Console.WriteLine(line);
        Host.TextChanged += (mesh, text) => Console.WriteLine("[" + mesh.name + "] " + text);
        Scenes.Register();
        Host.LoadScene(start);

        var typed = new ConcurrentQueue<int>();
        bool ended = false;
        new Thread(() =>
        {
            int c;
            while ((c = Console.In.Read()) >= 0) typed.Enqueue(c);
            ended = true;
        }) { IsBackground = true }.Start();

        var releases = new List<KeyValuePair<KeyCode, int>>();
        var clock = Stopwatch.StartNew();
        int frame = 0, lastTyped = -9;
        // A key typed again while it is held stays held 9 frames longer.
        Action<KeyCode> hold = key =>
        {
            int until = frame + 9;
            foreach (var r in releases) if (r.Key == key) until = Math.Max(until, r.Value + 9);
            releases.RemoveAll(r => r.Key == key);
            Host.PressKey(key);
            releases.Add(new KeyValuePair<KeyCode, int>(key, until));
        };
        while (!(ended && typed.IsEmpty) && !Application.quitRequested)
        {
            int c;
            while (typed.TryDequeue(out c))
            {
                KeyCode key = KeyFor(c, typed);
                if (key == KeyCode.None) continue;
                // The Enter that sends a terminal line of keys is not pressed itself.
                if (key != KeyCode.Return) lastTyped = frame;
                else if (frame - lastTyped <= 1) continue;
                if (c >= 32 && c < 127) Host.TypeText(((char)c).ToString());
                hold(key);
                if (c >= 'A' && c <= 'Z') hold(KeyCode.LeftShift);
            }
            foreach (var r in releases.FindAll(r => r.Value <= frame)) { Host.ReleaseKey(r.Key); releases.Remove(r); }
            Host.Step(Frame);
            frame++;
            int wait = (int)(frame * Frame * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
        return 0;
    }

    /// <summary>Space, letters, digits, Escape, Backspace, Enter and the arrows (ESC [ A..D).</summary>
    public static KeyCode KeyFor(int c, ConcurrentQueue<int> rest)
    {
        if (c >= 'a' && c <= 'z') return KeyCode.A + (c - 'a');
        if (c >= 'A' && c <= 'Z') return KeyCode.A + (c - 'A');
        if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
        switch (c)
        {
            case ' ': return KeyCode.Space;
            case '\n': case '\r': return KeyCode.Return;
            case 8: case 127: return KeyCode.Backspace;
            case 27:
                int b, d;
                if (rest.TryPeek(out b) && b == '[' && rest.TryDequeue(out b) && rest.TryDequeue(out d))
                    return d == 'A' ? KeyCode.UpArrow : d == 'B' ? KeyCode.DownArrow : d == 'C' ? KeyCode.RightArrow : d == 'D' ? KeyCode.LeftArrow : KeyCode.None;
                return KeyCode.Escape;
            default: return KeyCode.None;
        }
    }
}
