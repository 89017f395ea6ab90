// Stand-in for the Unity engine (a whole engine, not rebuilt here): the scene loads and the frame
// loop that call the scripts' messages, time, and scene management. A frame is 1/60 s.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>What the program that plays the engine's part drives: scenes and frames.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int activeScene;
        static int pendingScene = -1;

        public static bool HasQuit { get; internal set; }

        /// <summary>The objects of the loaded scene, active or not, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects; } }

        /// <summary>The builder makes a scene's objects; an index with none gives an empty scene.</summary>
        public static void RegisterScene(int buildIndex, Action builder) { builders[buildIndex] = builder; }

        /// <summary>A new run: time, input, saved settings and quality back to a player's start.</summary>
        public static void Reset()
        {
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            QualitySettings.SetQualityLevel(0);
            Random.generator = new System.Random(0);
            Cursor.visible = true;
            AudioListener.volume = 1f;
            Application.openedURL = null;
            HasQuit = false;
            pendingScene = -1;
        }

        internal static void RequestLoad(int buildIndex) { pendingScene = buildIndex; }

        /// <summary>Loads a scene now: builds its objects and wakes their scripts.</summary>
        public static void LoadScene(int buildIndex)
        {
            pendingScene = -1;
            objects = new List<GameObject>();
            activeScene = buildIndex;
            Action builder;
            if (builders.TryGetValue(buildIndex, out builder))
                builder();
            Console.WriteLine("scene " + buildIndex + " loaded");
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, "Awake", null);
        }

        /// <summary>Applies a scene load that a script asked for outside the frames.</summary>
        public static void FinishCommand()
        {
            if (pendingScene >= 0 && !HasQuit)
                LoadScene(pendingScene);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !HasQuit; i++)
                Frame();
        }

        /// <summary>Start, the fixed steps with physics, Update, then a requested scene load.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            StartNew();
            while (Time.NextFixedStep())
            {
                SendToRunning("FixedUpdate");
                foreach (Rigidbody body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()).ToList())
                    body.Step(Time.fixedDeltaTime);
            }
            Time.EndFixedSteps();
            StartNew();
            SendToRunning("Update");
            Input.EndFrame();
            FinishCommand();
        }

        /// <summary>Start on the scripts not yet started, as a frame calls it before the UI takes a player's input.</summary>
        public static void StartNew()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (Running(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
        }

        static void SendToRunning(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (Running(behaviour))
                    Send(behaviour, message, null);
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours() { return objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList(); }

        /// <summary>Calls a message on every script of the object, as the engine reports a contact.</summary>
        public static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
                Send(behaviour, message, argument);
        }

        /// <summary>Calls the script's own method of that name, private or inherited, if it has one.</summary>
        public static void Send(MonoBehaviour behaviour, string message, object argument)
        {
            Type type = behaviour.GetType();
            Tuple<Type, string> key = Tuple.Create(type, message);
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(flags).FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        static float frameDeltaTime;
        static double scaledTime;
        static double fixedTime;
        static double realTime;
        static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float time { get { return (float)(inFixedStep ? fixedTime : scaledTime); } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; } }
        public static float unscaledTime { get { return (float)realTime; } }

        internal static void Reset()
        {
            scaledTime = fixedTime = realTime = 0;
            frameDeltaTime = 0f;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void BeginFrame()
        {
            realTime += Engine.FrameTime;
            frameDeltaTime = Engine.FrameTime * timeScale;
            scaledTime += frameDeltaTime;
        }

        internal static bool NextFixedStep()
        {
            if (fixedTime + fixedDeltaTime > scaledTime + 1E-06)
                return false;
            fixedTime += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }

        internal static void EndFixedSteps() { inFixedStep = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
    }
}
