// Stand-in for the Unity engine (a whole engine, not rebuilt here): render, light, sound and
// canvas components keep their values and draw or play nothing.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;

        /// <summary>One world unit a pixel, from the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + position; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        /// <summary>How often Play or PlayDelayed was called.</summary>
        public int timesPlayed;

        /// <summary>
        /// Plays no sound, unlike Unity; both methods only count the call, and PlayDelayed ignores
        /// its delay.
        /// </summary>
        public void Play() { timesPlayed++; }
        public void PlayDelayed(float delay) { timesPlayed++; }
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f);
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color fogColor;
        public static float fogDensity;
        public static Color ambientSkyColor;
    }

    public class ReflectionProbe : Behaviour
    {
        /// <summary>How often the probe was rendered.</summary>
        public int timesRendered;

        /// <summary>
        /// Renders nothing, unlike Unity; the returned number is only the count of calls.
        /// </summary>
        public int RenderProbe() { return ++timesRendered; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class TerrainData
    {
        public Vector3 size;

        public override string ToString() { return "size " + size; }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData = new TerrainData();
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event System.Action listeners;

        public void AddListener(System.Action call) { listeners += call; }
        public void Invoke() { if (listeners != null) listeners(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = new Color(0f, 0f, 0f);
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f);
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
