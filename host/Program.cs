/*
 * The example host: builds the scene (SceneBuilder) and does Unity's part, reading one command a line
 * from standard input. Each command runs at least one frame. See Usage.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "usage: wait SECONDS | down X Y | move X Y | up | key A|K | show | quit   (X Y: screen pixels, origin bottom left, 1280 x 720)";

    public static void Main()
    {
        // The scene is built once, before the first line is read, so every command acts on the
        // already activated roots.
        SceneBuilder.Build();
        string line;
        // End of input ends the loop just as quit does.
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so "down  640 360" gives three tokens; a tab is not a
            // separator.
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first token starts with # are skipped without running a
            // frame.
            if (a.Length == 0 || a[0].StartsWith("#"))
            {
                continue;
            }
            // quit returns at once, with no further frame.
            if (a[0] == "quit")
            {
                return;
            }
            try
            {
                // False means an unknown verb or bad arguments: the usage line is printed and one
                // frame still runs.
                if (!Command(a))
                {
                    Console.WriteLine(Usage);
                    UnityStub.Frame();
                }
            }
            catch (Exception e)
            {
                // The exception is printed with its stack trace and reading goes on; no frame is
                // forced after a failed command.
                Console.WriteLine("Exception: " + e);
            }
        }
    }

    /// <summary>
    /// Returns true once a command has run, and false, before anything runs, for an unknown verb, a
    /// wrong token count or an unparsable number or key.
    /// </summary>
    static bool Command(string[] a)
    {
        float x, y;
        switch (a[0])
        {
            case "wait":
                if (a.Length != 2 || !Num(a[1], out x))
                    return false;
                UnityStub.Run(x);
                return true;
            case "down":
            case "move":
                // down and move share one check: exactly two numbers after the verb.
                if (a.Length != 3 || !Num(a[1], out x) || !Num(a[2], out y))
                    return false;
                if (a[0] == "down")
                    UnityStub.PointerDown(x, y);
                else
                    UnityStub.PointerMove(x, y);
                UnityStub.Frame();
                return true;
            case "up":
                UnityStub.PointerUp();
                UnityStub.Frame();
                return true;
            case "key":
                // Case is ignored, so "key a" gives KeyCode.A; Enum.TryParse also accepts a number
                // for a KeyCode value.
                if (a.Length != 2 || !Enum.TryParse(a[1], true, out KeyCode key))
                    return false;
                UnityStub.PressKey(key);
                UnityStub.Frame();
                return true;
            case "show":
                // The frame runs before anything is printed, so the listing shows the state after
                // it.
                UnityStub.Frame();
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "-- time {0:0.00} timeScale {1}", Time.time, Time.timeScale));
                foreach (GameObject root in UnityStub.Roots())
                {
                    Show(root.transform, 0);
                }
                return true;
        }
        return false;
    }

    static bool Num(string s, out float f)
    {
        // With the invariant culture, "1.5" and "-2e1" parse whatever the machine's locale is, and
        // "1,5" fails.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
    }

    /// <summary>One line an active object: name, screen rectangle (UI: x y w h, bottom left) or world position, and its state.</summary>
    static void Show(Transform t, int depth)
    {
        // An inactive object is skipped together with all its children, because the recursion
        // below is never reached.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        var sb = new StringBuilder();
        sb.Append(' ', depth * 2).Append(t.name);
        // For a plain Transform the cast gives null. The centre c becomes the bottom-left corner:
        // centre (640, 360) with size (1280, 720) prints [0 0 1280 720].
        if (UnityStub.ScreenRect(t as RectTransform, out Vector2 c, out Vector2 size))
        {
            sb.Append(F(" [{0:0} {1:0} {2:0} {3:0}]", c.x - size.x / 2, c.y - size.y / 2, size.x, size.y));
        }
        else
        {
            sb.Append(F(" ({0:0.##}, {1:0.##})", t.position.x, t.position.y));
            var sr = t.GetComponent<SpriteRenderer>();
            if (sr != null && Camera.main != null)
            {
                Vector3 s = Camera.main.WorldToScreenPoint(t.position);
                sb.Append(F(" screen ({0:0}, {1:0})", s.x, s.y));
                // The colour is printed only when it differs from plain white.
                if (!sr.color.Equals(Color.white))
                    sb.Append(F(" color ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", sr.color.r, sr.color.g, sr.color.b, sr.color.a));
            }
        }
        var text = t.GetComponent<Text>();
        if (text != null)
            sb.Append(" text \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
        var image = t.GetComponent<Image>();
        if (image != null && image.sprite != null)
            sb.Append(" sprite ").Append(image.sprite.name);
        var slider = t.GetComponent<Slider>();
        if (slider != null)
            sb.Append(F(" value {0:0.##}", slider.value));
        var toggle = t.GetComponent<Toggle>();
        if (toggle != null)
            sb.Append(" isOn ").Append(toggle.isOn);
        var button = t.GetComponent<Button>();
        if (button != null)
            sb.Append(" interactable ").Append(button.interactable);
        var enemy = t.GetComponent<Enemy>();
        if (enemy != null)
            sb.Append(" HP ").Append(enemy.HP);
        var audio = t.GetComponent<AudioSource>();
        if (audio != null)
            sb.Append(F(" volume {0:0.##}", audio.volume)).Append(" last ").Append(audio.LastPlayed != null ? audio.LastPlayed.name : "-");
        Console.WriteLine(sb);
        // Children follow in sibling order, each level indented two more spaces.
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1);
        }
    }

    static string F(string format, params object[] args)
    {
        // The invariant culture keeps '.' as the decimal separator in every printed number.
        return string.Format(CultureInfo.InvariantCulture, format, args);
    }
}
