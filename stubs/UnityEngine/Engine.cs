// Stand-in for the rest of the Unity engine API that the scripts call: time, input, log, application,
// saved prefs, camera, audio, sprites, attributes, the games-service Social API and scene loading.
// Plain: no renderer, no sound output, no editor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public enum KeyCode { K }

    /// <summary>A press made through Host lasts for the one frame that follows it.</summary>
    public static class Input
    {
        internal static readonly HashSet<string> pending = new HashSet<string>();
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static HashSet<string> down = new HashSet<string>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void NextFrame()
        {
            down = new HashSet<string>(pending);
            keysDown = new HashSet<KeyCode>(pendingKeys);
            pending.Clear();
            pendingKeys.Clear();
        }
    }

    /// <summary>The player log goes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>A player build, never the editor.</summary>
        public static bool isEditor { get { return false; } }

        /// <summary>No browser here: the URL is handed on by writing it out.</summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    /// <summary>Kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Mathf
    {
        public static float Sin(float f) { return (float)Math.Sin(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public struct LayerMask
    {
        public int value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                    if (go.activeInHierarchy && go.CompareTag("MainCamera") && go.GetComponent<Camera>() != null)
                        return go.GetComponent<Camera>();
                return null;
            }
        }
    }

    public class AudioClip : Object { }

    /// <summary>Keeps its settings and whether it plays; makes no sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public sealed class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }

    /// <summary>Games-service stand-in: sign-in succeeds and every report is kept in reports.</summary>
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly List<string> reports = new List<string>();

        public sealed class LocalUser
        {
            public bool authenticated { get; internal set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        public static void ReportScore(long score, string board, Action<bool> callback) { Report("score " + board + " " + score, callback); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Report("progress " + achievementID + " " + progress, callback); }

        static void Report(string report, Action<bool> callback)
        {
            if (localUser.authenticated)
                reports.Add(report);
            callback(localUser.authenticated);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Progress reaches 0.9 on the next frame; the switch happens at the end of the frame in which activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.sceneLoad = new AsyncOperation { sceneName = sceneName };
            return Host.sceneLoad;
        }
    }
}

namespace UnityEngine.Analytics
{
    // PurchaseManager names this namespace and uses nothing from it.
    internal static class AnalyticsNamespace { }
}
