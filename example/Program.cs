// The host: builds the scene, runs the player loop and feeds it touches from a script.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// dotnet run --project example -- [--prefs FILE] [--seed N] [SCRIPT]; one command a line:
/// wait S, tap NAME, tap X Y, swipe X1 Y1 X2 Y2 [XM YM], hold X Y S, back, background,
/// foreground, show, quit. Points are screen pixels (1280 x 720, origin bottom left).
/// </summary>
public static class Program
{
    const int SwipeFrames = 10;
    static bool ended;

    public static int Main(string[] args)
    {
        string prefs = "playerprefs.txt", script = null;
        int? seed = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
            else script = args[i];
        }
        PlayerPrefs.Load(Path.GetFullPath(prefs));
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Scene.Build();
        using (TextReader input = script == null ? Console.In : new StreamReader(script))
        {
            string line;
            while (!ended && !Player.QuitRequested && (line = input.ReadLine()) != null) Execute(line);
        }
        Player.SendApplicationQuit();
        return 0;
    }

    /// Runs one command; a line that is no command is reported and gives false.
    public static bool Execute(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        float[] n = Numbers(w);
        int count = n == null ? -1 : n.Length;
        switch (w[0])
        {
            case "wait" when count == 1:
                Player.Run(n[0]);
                return true;
            case "tap" when count == 2:
                return Stroke(P(n, 0), P(n, 0), null, 2);
            case "tap" when w.Length == 2:
                foreach (BoxCollider2D c in Touchables())
                    if (c.name == w[1]) return Stroke(Pixel(c), Pixel(c), null, 2);
                Player.Out.WriteLine("no touchable " + w[1]);
                return false;
            case "swipe" when count == 4 || count == 6:
                return Stroke(P(n, 0), P(n, 2), count == 6 ? P(n, 4) : (Vector2?)null, SwipeFrames);
            case "hold" when count == 3:
                Input.QueueTouch(P(n, 0), TouchPhase.Began);
                for (int i = (int)Math.Round(n[2] / Player.FrameTime); i > 0; i--) Input.QueueTouch(P(n, 0), TouchPhase.Stationary);
                Input.QueueTouch(P(n, 0), TouchPhase.Ended);
                return Flush();
            case "back" when count == 0:
                Input.QueueKey(KeyCode.Escape);
                Player.Frame();
                return true;
            case "background" when count == 0:
                Player.SendApplicationPause(true);
                return true;
            case "foreground" when count == 0:
                Player.SendApplicationPause(false);
                return true;
            case "show" when count == 0:
                Show();
                return true;
            case "quit" when count == 0:
                ended = true;
                return true;
        }
        Player.Out.WriteLine("unknown command: " + line);
        return false;
    }

    /// The arguments as numbers, or null when one is not a number.
    static float[] Numbers(string[] w)
    {
        var n = new float[w.Length - 1];
        for (int i = 1; i < w.Length; i++)
            if (!float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1])) return null;
        return n;
    }

    static Vector2 P(float[] n, int i) { return new Vector2(n[i], n[i + 1]); }

    /// Began at from, Moved along the line (the first half to mid when given), Ended at to.
    static bool Stroke(Vector2 from, Vector2 to, Vector2? mid, int frames)
    {
        int half = frames / 2;
        for (int i = 0; i < frames; i++)
        {
            Vector2 p = mid == null ? Vector2.Lerp(from, to, i / (frames - 1f))
                : i <= half ? Vector2.Lerp(from, mid.Value, i / (float)half)
                : Vector2.Lerp(mid.Value, to, (i - half) / (frames - 1f - half));
            Input.QueueTouch(p, i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Moved);
        }
        return Flush();
    }

    /// Runs frames until the queued touches are consumed.
    static bool Flush()
    {
        while (Input.queuedTouches > 0 && !Player.QuitRequested) Player.Frame();
        return true;
    }

    static Vector2 Pixel(Component c) { return GetScreen.WorldToScreenPoint(c.transform.position); }

    /// Active touchables that the screen shows: not collapsed to zero size, centre on the screen.
    static List<BoxCollider2D> Touchables()
    {
        var list = new List<BoxCollider2D>();
        foreach (BoxCollider2D c in UnityEngine.Object.FindObjectsOfType<BoxCollider2D>())
        {
            Vector3 s = c.transform.lossyScale;
            Vector2 p = Pixel(c);
            if (c.gameObject.layer == Scene.TouchLayer && s.x != 0 && s.y != 0
                && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height) list.Add(c);
        }
        return list;
    }

    static void Show()
    {
        Player.Out.WriteLine("scene: " + GameManager.Instance.gSceneName);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) Player.Out.WriteLine(t.name + ": " + t.text);
        foreach (BoxCollider2D c in Touchables())
        {
            Vector2 p = Pixel(c);
            Player.Out.WriteLine(c.name + " (" + (int)Math.Round(p.x) + ", " + (int)Math.Round(p.y) + ")");
        }
    }
}
