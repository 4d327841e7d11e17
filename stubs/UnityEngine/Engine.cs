// Stands in for the Unity engine: time, input, logging, cameras, assets, sound, rendering and
// animation, plainly; the host feeds time and input and reads what would be drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A fixed 1/60 s frame.
    public static class Time
    {
        public static float timeScale = 1;
        public static float unscaledDeltaTime => 1f / 60;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        private static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static float GetAxisRaw(string axisName) => s_axes.TryGetValue(axisName, out float value) ? value : 0;

        // Stand-in: the host holds these keys from now on; they are down on the next frame only.
        public static void SetKeys(params KeyCode[] keys)
        {
            s_held = new HashSet<KeyCode>(keys);
            s_down = new HashSet<KeyCode>(keys);
        }

        // Stand-in: the host moves the gamepad's axes ("LeftStickX", "LeftStickY").
        public static void SetAxis(string axisName, float value) => s_axes[axisName] = value;

        internal static void EndFrame() => s_down.Clear();
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    // The host plays the role of the editor's play mode.
    public static class Application
    {
        public static bool isEditor => true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Camera : Behaviour
    {
        public static Camera main => EngineLoop.s_objects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go._components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
    }

    public class Canvas : Behaviour
    {
    }

    // Missing art and sound: a blank placeholder asset with the asked name.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public class AudioClip : Object
    {
    }

    // The sound device: prints the clip's name.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Console.WriteLine("sound: " + clip.name);
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.TryGetValue(name, out Color value) ? value : Color.clear;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties._colors = new Dictionary<string, Color>(_colors);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => _colors = new Dictionary<string, Color>(properties._colors);
    }

    // Keeps the last trigger, for the screen.
    public class Animator : Behaviour
    {
        public string LastTrigger { get; private set; }

        public void SetTrigger(string name) => LastTrigger = name;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
