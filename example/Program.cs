// The example program: plays the engine's part for the scripts in src/. It loads the title scene
// as a player starts, then reads the typed commands of the README, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LE_LevelEditor.Events;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Commands run one line at a time until a script sets HasQuit or standard input ends; each
    /// command, with any scene load it causes, is finished before the next line is read.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
            Commands.Run(line);
    }

    /// <summary>A player's start: the scenes registered, a new run, the title scene loaded.</summary>
    public static void Start()
    {
        // Registering must come first, since LoadScene looks up builders; Scenes.Register gives
        // index 0 no builder, so this title scene loads with no objects.
        Scenes.Register();
        // Reset comes before the load so that Awake in the loaded scene already sees reset time,
        // input, prefs and quality.
        Engine.Reset();
        Engine.LoadScene(0);
    }
}

public static class Commands
{
    /// <summary>The metadata of the level open in the editor.</summary>
    public static readonly Dictionary<string, string> LevelMetaData = new Dictionary<string, string>();

    public static void Run(string line)
    {
        // Runs of spaces split like one, and a blank line does nothing; rest rejoins the words
        // after the command with single spaces, so "key  left   shift" gives the key name "left
        // shift".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string rest = string.Join(" ", words.Skip(1));
        // A missing word gives IndexOutOfRangeException and a bad number FormatException; the
        // catch prints either and the loop reads on, but FinishCommand is then skipped, so a scene
        // load a script asked for waits for the next command that succeeds.
        try
        {
            switch (words[0])
            {
                // Loads at once, whereas a script's SceneManager.LoadScene only records the index
                // for FinishCommand or the end of a frame.
                case "scene": Engine.LoadScene(int.Parse(words[1])); break;
                case "pref":
                    // With a value, as "pref laps 3", the int is stored; with the key alone its
                    // stored int is printed.
                    if (words.Length > 2)
                        PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                    else
                        Console.WriteLine(words[1] + " = " + PlayerPrefs.GetInt(words[1]));
                    break;
                case "axis": Input.SetAxis(words[1], Number(words[2])); break;
                case "key": Input.PressKey(rest); break;
                case "hold": Input.HoldKey(rest); break;
                case "release": Input.ReleaseKey(rest); break;
                case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f); break;
                case "touch": Input.SetTouch(int.Parse(words[1]), new Vector2(Number(words[2]), Number(words[3]))); break;
                case "lift": Input.LiftTouch(int.Parse(words[1])); break;
                case "click": Click(rest); break;
                case "slider":
                    // Start runs first on scripts that have not started, as a frame would before
                    // the UI takes input, so the new value comes after their Start. An unknown
                    // name makes Find return null and the next call throw, which the catch
                    // reports.
                    Engine.StartNew();
                    Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                    break;
                // The words go unjoined because object names may contain spaces; Contact works out
                // where one name ends.
                case "trigger": Contact(words.Skip(1).ToArray(), false); break;
                case "collide": Contact(words.Skip(1).ToArray(), true); break;
                case "frames": Engine.Frames(int.Parse(words[1])); break;
                case "show": Show(rest); break;
                case "render":
                    foreach (FieldInfo field in typeof(RenderSettings).GetFields())
                        Console.WriteLine(field.Name + " = " + Format(field.GetValue(null)));
                    break;
                case "quality": QualitySettings.SetQualityLevel(int.Parse(words[1])); break;
                case "save":
                    // The same LevelMetaData dictionary is passed on each save and never cleared,
                    // so entries that handlers added stay for later saves.
                    foreach (KeyValuePair<string, string> entry in LE_EventInterface.SaveLevel(LevelMetaData))
                        Console.WriteLine(entry.Key + " = " + entry.Value);
                    break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
            // Applies a scene load that a script requested during this command, such as a click
            // handler calling SceneManager.LoadScene.
            Engine.FinishCommand();
        }
        catch (Exception e)
        {
            // as the engine's console would log it; the run goes on
            Console.WriteLine("error in \"" + line + "\": " + e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" means a half whatever the machine's number format.
    /// </summary>
    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>
    /// First object in creation order with exactly this name, active or not; null if none.
    /// </summary>
    static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name); }

    /// <summary>The Button named so, hidden or not, if it can be clicked; else ClickButton on every script.</summary>
    static void Click(string id)
    {
        GameObject named = Find(id);
        Button button = named ? named.GetComponent<Button>() : null;
        if (button)
        {
            // A disabled or inactive button is reported and its handler not called; nothing is
            // broadcast either.
            if (button.interactable && named.activeInHierarchy)
                button.onClick.Invoke();
            else
                Console.WriteLine(id + " can't be clicked now");
            return;
        }
        // With no Button of that name the id goes to ClickButton on every script of every active
        // object. The list is copied first, so objects made during the sends don't change it
        // mid-walk and get no message.
        foreach (GameObject target in Engine.Objects.Where(o => o.activeInHierarchy).ToList())
            Engine.Send(target, "ClickButton", id);
    }

    /// <summary>OBJECT OTHER for a trigger entered, OBJECT OTHER NX NY NZ for a collision.</summary>
    static void Contact(string[] words, bool collision)
    {
        // How many words name the two objects; a collision's last three are the normal. For
        // "collide qav250 Gate 1 0 0 -1" names is 3, the normal is (0, 0, -1), and the first split
        // gives target "qav250" and other "Gate 1".
        int names = collision ? words.Length - 3 : words.Length;
        // Each split point is tried in turn and the first that names two existing objects wins;
        // with fewer than two name words the loop never runs.
        for (int split = 1; split < names; split++)
        {
            GameObject target = Find(string.Join(" ", words.Take(split)));
            GameObject other = Find(string.Join(" ", words.Skip(split).Take(names - split)));
            if (!target || !other)
                continue;
            // The other object gets a Collider if it has none, so the script receives one even for
            // objects built without it; the added Collider stays on the object.
            Collider collider = other.GetComponent<Collider>() ?? other.AddComponent<Collider>();
            if (!collision)
            {
                Engine.Send(target, "OnTriggerEnter", collider);
                return;
            }
            Rigidbody body = target.GetComponent<Rigidbody>();
            Vector3 normal = new Vector3(Number(words[names]), Number(words[names + 1]), Number(words[names + 2]));
            // The collision carries the target's own Rigidbody velocity, or zero when it has none.
            Engine.Send(target, "OnCollisionEnter", new Collision(collider, normal, body ? body.velocity : Vector3.zero));
            return;
        }
        Console.WriteLine("unknown objects: " + string.Join(" ", words.Take(names)));
    }

    static void Show(string name)
    {
        GameObject shown = Find(name);
        if (!shown)
        {
            Console.WriteLine("unknown object: " + name);
            return;
        }
        Console.WriteLine(name + ": active " + shown.activeInHierarchy + ", position " + shown.transform.position + ", rotation " + shown.transform.eulerAngles);
        foreach (Component component in shown.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Type type = component.GetType();
            IEnumerable<string> fields = type.GetFields().Select(f => f.Name + " " + Format(f.GetValue(component)));
            // Members declared on Component and Object are skipped, and so are indexers, which
            // GetValue can't read without arguments.
            IEnumerable<string> properties = type.GetProperties()
                .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + " " + Format(p.GetValue(component)));
            Console.WriteLine("  " + type.Name + ": " + string.Join(", ", fields.Concat(properties)));
        }
        foreach (Transform child in Enumerable.Range(0, shown.transform.childCount).Select(shown.transform.GetChild))
        {
            Text text = child.GetComponent<Text>();
            if (text)
                Console.WriteLine("  child " + child.name + ": \"" + text.text + "\" " + text.color);
        }
    }

    static string Format(object value)
    {
        // Floats get at most three decimals with trailing zeros dropped: 0.33333 gives "0.333", 2
        // gives "2".
        if (value is float)
            return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
        // Collections other than strings print as bracketed lists, each element formatted the same
        // way; a float array of 1.5 and 2 gives "[1.5, 2]".
        if (value is System.Collections.IEnumerable && !(value is string))
            return "[" + string.Join(", ", ((System.Collections.IEnumerable)value).Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : value.ToString();
    }
}
