// The player's commands: input, frames of 1/30 s, and what a player sees and hears.
using System;
using TMPro;
using UnityEngine;

public static class Commands
{
    public const float FrameTime = 1.0f / 30.0f;

    /// <summary>
    /// Splits on spaces, ignoring repeated ones; an empty or malformed line, such as "wait x" or
    /// "key W 1", falls to the default case and prints the usage text without running a frame.
    /// </summary>
    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float a, b;
        switch (w.Length == 0 ? "" : w[0])
        {
            case "wait" when w.Length == 2 && float.TryParse(w[1], out a):
                Frames(a);
                break;
            case "mouse" when w.Length == 3 && float.TryParse(w[1], out a) && float.TryParse(w[2], out b):
                Input.mousePosition = new Vector3(a, b, 0.0f);
                // One frame runs at once so scripts see the new input; after a "down" that follows
                // an up, this frame is the one where GetMouseButtonDown reads true.
                Frames(0.0f);
                break;
            case "down" or "up" when w.Length == 1:
                Input.MouseHeld = w[0] == "down";
                Frames(0.0f);
                break;
            case "key" when w.Length == 3 && (w[1] == "A" || w[1] == "D") && float.TryParse(w[2], out a):
                // Parsing cannot fail: the guard above only admits A or D, the two KeyCode names.
                KeyCode key = Enum.Parse<KeyCode>(w[1]);
                Input.HeldKeys.Add(key);
                Frames(a);
                // The key stays held only for this command's frames.
                Input.HeldKeys.Remove(key);
                break;
            case "look" when w.Length == 1:
                Look();
                break;
            default:
                Console.WriteLine("usage: wait S | mouse X Y | down | up | key A|D S | look");
                break;
        }
    }

    public static void Frames(float seconds)
    {
        // Rounds the time to whole frames, at least one: 0 s runs 1 frame, 0.1 s runs 3 and 1 s
        // runs 30; a quit request stops the loop between frames.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)) && !Engine.QuitRequested; i++)
            Engine.Frame(FrameTime);
    }

    static void Look()
    {
        Camera cam = Camera.main;
        Console.WriteLine("camera at " + cam.transform.position);
        foreach (SpriteRenderer s in Engine.Live<SpriteRenderer>())
        {
            Vector3 min = cam.WorldToScreenPoint(s.bounds.min), max = cam.WorldToScreenPoint(s.bounds.max), at = cam.WorldToScreenPoint(s.transform.position);
            // Lists only sprites that have a sprite set, a nonzero alpha and screen bounds
            // overlapping the 800 by 600 view.
            if (s.sprite && max.x >= 0 && min.x <= 800 && max.y >= 0 && min.y <= 600 && s.color.a > 0)
                Console.WriteLine($"sprite {s.name}: {s.sprite.name} at ({at.x:F0}, {at.y:F0}), alpha {s.color.a:F2}");
        }
        foreach (TextMeshProUGUI t in Engine.Live<TextMeshProUGUI>())
            Console.WriteLine($"text {t.name}: {t.text}");
        foreach (AudioSource s in Engine.Live<AudioSource>())
        {
            if (s.Heard)
                Console.WriteLine($"sound {s.name}: {s.Heard.name} at {s.HeardTime:F2} s, volume {s.volume:F2}");
        }
    }
}
