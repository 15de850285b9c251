// The engine's part: builds the scene, then runs frames and feeds input from commands read one a
// line from standard input, until it ends.
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Each simulated frame advances game time by this many seconds, so one second of waiting takes
    /// 50 frames.
    /// </summary>
    const float FrameTime = 0.02f;

    static void Main()
    {
        Scene.Build();
        // One frame runs before any command is read, so the scene's Awake and Start calls are done
        // first.
        Host.Frame(FrameTime);
        for (string line; (line = System.Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A failing command, such as a bad key name or number, prints its first word and the
            // error, and reading goes on.
            try { Command(words, line); }
            catch (System.Exception e) { System.Console.WriteLine($"{words[0]}: {e.Message}"); }
        }
    }

    static void Command(string[] words, string line)
    {
        // The second word names the target, and the commands that need one stop when nothing by
        // that name is found.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        if (words[0] is "send" or "set" or "show" && target == null)
        {
            System.Console.WriteLine($"no object named {(words.Length > 1 ? words[1] : "")}");
            return;
        }
        switch (words[0])
        {
            case "press":
                // Key names must match KeyCode exactly. The keys count as down only during the one
                // frame run here.
                Input.Press(words.Skip(1).Select(System.Enum.Parse<KeyCode>).ToArray());
                Host.Frame(FrameTime);
                break;
            case "axis":
                // Every word between the command and the last one is the axis name, so "axis Mouse
                // X 0.5" sets "Mouse X" to 0.5.
                Input.SetAxis(string.Join(' ', words[1..^1]), Number(words[^1]));
                break;
            case "wait":
                // Seconds are rounded to whole frames: "wait 0.5" runs 25 frames and "wait 0.005"
                // runs none.
                for (int i = 0; i < System.Math.Round(Number(words[1]) / FrameTime); i++) Host.Frame(FrameTime);
                break;
            case "send":
                // The raw line is split into at most four parts so the argument keeps its spaces:
                // "send Player Heal 25" passes "25", and with no fourth word the argument is null.
                string[] parts = line.Trim().Split(' ', 4, System.StringSplitOptions.RemoveEmptyEntries);
                target.SendMessage(parts[2], parts.Length > 3 ? parts[3] : null);
                break;
            case "set":
                if (target.GetComponent<Slider>() is Slider slider) slider.value = Number(words[2]);
                else if (target.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = int.Parse(words[2]);
                else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(words[2]);
                else System.Console.WriteLine($"{words[1]} has no slider, dropdown or toggle");
                break;
            case "show":
                Show(target);
                break;
            default:
                System.Console.WriteLine($"unknown command: {words[0]}");
                break;
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Show(GameObject target)
    {
        System.Console.WriteLine($"{target.name}: {(target.activeSelf ? "active" : "inactive")} at {target.transform.position}");
        foreach (Component c in target.GetComponents<Component>())
        {
            // Fields named name are left out, and properties count only when writable and declared
            // on the component's own class, not inherited.
            var values = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.Name != "name")
                .Select(f => $"{f.Name}={Format(f.GetValue(c))}")
                .Concat(c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.CanWrite)
                    .Select(p => $"{p.Name}={Format(p.GetValue(c))}"));
            System.Console.WriteLine($"  {c.GetType().Name}: {string.Join(", ", values)}");
        }
    }

    /// <summary>
    /// Strings are matched before IEnumerable, so they don't print character by character. A float
    /// array prints as "[1.5, 2]".
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        string text => text,
        UnityEngine.Object o => o.name,
        System.Collections.IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
        System.IFormattable number => number.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString(),
    };
}
