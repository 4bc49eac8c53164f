// Stand-in for the Unity engine's runtime services: Time, Input (fed by the host), Screen, Application,
// PlayerPrefs (an editable text file or memory), Debug, Handheld, Resources, scenes, the Social sign-in and
// leaderboard service, and the purchasing failure reasons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float _time, _delta, _unscaledTime, _fixedTime, _sinceLevel;
        internal static bool InFixedStep;
        public static float time => InFixedStep ? _fixedTime : _time;
        public static float deltaTime => InFixedStep ? fixedDeltaTime : _delta;
        public static float unscaledTime => _unscaledTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad => _sinceLevel;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            _time = _delta = _unscaledTime = _fixedTime = _sinceLevel = 0f;
            InFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            _unscaledTime += dt;
            _delta = dt * timeScale;
            _time += _delta;
            _sinceLevel += _delta;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        static bool pendingDown, down, downEdge, upEdge;
        static Vector2 pendingPosition, position, lastPosition;
        /// <summary>Where the finger went down, for the joystick stand-in (CnControls).</summary>
        internal static Vector2 pressPosition;

        public static Vector3 mousePosition => position;
        public static bool GetMouseButton(int button) => button == 0 && down;
        public static bool GetMouseButtonDown(int button) => button == 0 && downEdge;
        public static bool GetMouseButtonUp(int button) => button == 0 && upEdge;
        /// <summary>
        /// Here the single pointer is both mouse button 0 and one touch; in Unity a mouse click
        /// makes no touch.
        /// </summary>
        public static int touchCount => down || upEdge ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            TouchPhase phase = downEdge ? TouchPhase.Began : upEdge ? TouchPhase.Ended : position != lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = position, phase = phase };
        }
        // The host plays a phone: no keyboard or game pad, so keys stay up and axes at rest.
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static float GetAxis(string axisName) => 0f;

        internal static void SetPointer(Vector2? screenPosition)
        {
            pendingDown = screenPosition.HasValue;
            if (screenPosition.HasValue) pendingPosition = screenPosition.Value;
        }

        internal static void BeginFrame()
        {
            lastPosition = down ? position : pendingPosition;
            downEdge = pendingDown && !down;
            upEdge = !pendingDown && down;
            down = pendingDown;
            position = pendingPosition;
            if (downEdge) pressPosition = position;
        }

        internal static void Reset()
        {
            pendingDown = down = downEdge = upEdge = false;
            pendingPosition = position = lastPosition = pressPosition = Vector2.zero;
        }
    }

    public static class Screen
    {
        /// <summary>Settable by the host (default 1080 x 1920).</summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Fixed false here; Unity gives true when running inside the Editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>Settable by the host.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? string.Empty;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);

        /// <summary>Writes one "key TAB type TAB value" line a key when the prefs are kept in a file.</summary>
        public static void Save()
        {
            if (path == null) return;
            File.WriteAllLines(path, values.Select(kv => Escape(kv.Key) + "\t" + TypeName(kv.Value) + "\t" + Escape(Format(kv.Value))));
        }

        internal static void Load(string file)
        {
            values.Clear();
            path = file;
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[0]), raw = Unescape(parts[2]);
                if (parts[1] == "int" && int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                else if (parts[1] == "float" && float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
                else if (parts[1] == "string") values[key] = raw;
            }
        }

        static string TypeName(object v) => v is int ? "int" : v is float ? "float" : "string";
        static string Format(object v) => v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log?.Invoke(Convert.ToString(message, CultureInfo.InvariantCulture));
        /// <summary>
        /// Errors and exceptions become plain log lines with an "Error: " or "Exception: " prefix
        /// here, where Unity logs them with their own log types.
        /// </summary>
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception e) => Log("Exception: " + e);
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here; Unity makes a handheld device vibrate.
        /// </summary>
        public static void Vibrate() { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        /// <summary>
        /// Only assets the host put in Assets are found here, keyed by the exact path; Unity loads
        /// from the Resources folders of the build.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Assets.TryGetValue(path, out Object o) ? o as T : null;
    }

    public static class Social
    {
        internal sealed class User : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName => "Player";
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        internal static readonly Dictionary<string, long> Boards = new Dictionary<string, long>();
        static User user = new User();
        public static SocialPlatforms.ILocalUser localUser => user;

        /// <summary>Keeps the local user's best score on each board.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback?.Invoke(false); return; }
            Boards[board] = Boards.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards:" + (Boards.Count == 0 ? " none" : ""));
            foreach (var kv in Boards) Debug.Log("  " + kv.Key + ": 1. " + user.userName + " " + kv.Value);
        }

        internal static void Reset() { user = new User(); Boards.Clear(); }
    }

    namespace SocialPlatforms
    {
        public interface ILocalUser
        {
            bool authenticated { get; }
            void Authenticate(Action<bool> callback);
        }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public string name { get; internal set; }
        }

        public static class SceneManager
        {
            internal static string Active = string.Empty;
            public static Scene GetActiveScene() => new Scene { name = Active };
            /// <summary>Done at the end of the frame.</summary>
            public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;
        }
    }

    namespace Purchasing
    {
        /// <summary>
        /// Has no members here, unlike Unity IAP's enum of initialization failure reasons.
        /// Likewise, PurchaseFailureReason keeps only ProductUnavailable.
        /// </summary>
        public enum InitializationFailureReason { }
        public enum PurchaseFailureReason { ProductUnavailable }
    }
}
