// Stand-in for the Unity engine (a whole engine, not rebuilt here): input set by the program that
// plays the engine's part, saved settings kept in memory for a run, and the player's surroundings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only some keys are defined here, and their numeric values differ from Unity's, where a
    /// letter key's value is its character code.
    /// </summary>
    public enum KeyCode
    {
        C, I, L, O, P, R, S, T, U, V, W, Z, F1, F2, F12, Alpha1, Alpha2, Alpha3
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly List<Touch> fingers = new List<Touch>();

        public static Vector3 mousePosition;

        /// <summary>An axis never set reads 0.</summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(Name(key.ToString())) || GetKeyDown(key); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        public static bool GetKeyDown(string name) { return pressed.Contains(Name(name)); }

        /// <summary>Button 0 is the key "Mouse0".</summary>
        public static bool GetMouseButtonDown(int button) { return GetKeyDown("Mouse" + button); }

        public static Touch[] touches { get { return fingers.ToArray(); } }

        static string Name(string key) { return key.ToLowerInvariant(); }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>Down for the next frame only.</summary>
        public static void PressKey(string name) { pressed.Add(Name(name)); }
        public static void HoldKey(string name) { held.Add(Name(name)); }
        public static void ReleaseKey(string name) { held.Remove(Name(name)); }

        /// <summary>Puts a finger down, or moves one that is down.</summary>
        public static void SetTouch(int fingerId, Vector2 position)
        {
            int index = fingers.FindIndex(t => t.fingerId == fingerId);
            Touch touch = new Touch { fingerId = fingerId, position = position, phase = index < 0 ? TouchPhase.Began : TouchPhase.Moved };
            if (index < 0)
                fingers.Add(touch);
            else
                fingers[index] = touch;
        }

        /// <summary>The finger shows as ended for the next frame, then is gone.</summary>
        public static void LiftTouch(int fingerId)
        {
            int index = fingers.FindIndex(t => t.fingerId == fingerId);
            if (index >= 0)
                fingers[index] = new Touch { fingerId = fingerId, position = fingers[index].position, phase = TouchPhase.Ended };
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            fingers.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < fingers.Count; i++)
                fingers[i] = new Touch { fingerId = fingers[i].fingerId, position = fingers[i].position, phase = TouchPhase.Stationary };
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            pressed.Clear();
            fingers.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Kept in memory for one run of the program.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// This stub saves nothing, unlike Unity, which writes the preferences to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class Application
    {
        /// <summary>The last address asked for; nothing is opened.</summary>
        public static string openedURL;

        /// <summary>
        /// Quitting here only sets the flag that stops the frame loop, unlike Unity, which closes
        /// the player.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.HasQuit = true;
        }

        /// <summary>
        /// This stub opens nothing, unlike Unity, which opens the address in the default browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("open " + url);
        }
    }
}
