// Not Unity API: the host's side of the engine stand-in. The example and the tests run frames, feed input,
// pause, focus, quit and reset everything through this one class.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Every Debug.Log line (default: printed to the console).</summary>
        public static Action<string> Log = Console.WriteLine;
        internal static string pendingScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<UI.Button> clicks = new List<UI.Button>();

        public static IReadOnlyList<string> GUILabels => GUI.Labels;
        public static IReadOnlyList<string> GUIButtons => GUI.Buttons;
        public static IEnumerable<GameObject> GameObjects => Engine.Objects.Where(g => g.Alive).ToList();

        /// <summary>
        /// Destroys every object (old objects then compare equal to null) and resets time, input, GUI,
        /// resources, scenes, physics, the Social service and Random. PlayerPrefs are kept in memory when
        /// prefsPath is null, else loaded from that file.
        /// </summary>
        public static void Reset(string prefsPath = null, int seed = 12345)
        {
            Engine.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Social.Reset();
            GUI.Labels = new List<string>(); GUI.Buttons = new List<string>(); GUI.Clicked = null;
            Resources.Assets.Clear();
            scenes.Clear();
            clicks.Clear();
            pendingScene = null;
            SceneManagement.SceneManager.Active = string.Empty;
            Screen.width = 1080; Screen.height = 1920;
            Application.platform = RuntimePlatform.Android;
            Random.InitState(seed);
            PlayerPrefs.Load(prefsPath);
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Object asset) => Resources.Assets[path] = asset;

        /// <summary>Destroys all objects but those kept by DontDestroyOnLoad, then builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                if (go.Alive && go.transform.parent == null && !go._keepOnLoad) Engine.DestroyNow(go);
            }
            Time._sinceLevel = 0f;
            SceneManagement.SceneManager.Active = name;
            scenes[name]();
        }

        /// <summary>Seen from the next frame: the finger (and mouse button 0) down at that point, or lifted (null).</summary>
        public static void SetPointer(Vector2? screenPosition) => Input.SetPointer(screenPosition);

        /// <summary>In the next frame, after the physics steps and before Update: the button's onClick, if it is active, enabled and interactable.</summary>
        public static void Click(UI.Button button) => clicks.Add(button);
        /// <summary>In the next frame's OnGUI, GUI.Button with this text returns true once.</summary>
        public static void ClickGUI(string text) => GUI.Clicked = text;

        /// <summary>The screen point (pixels) of a UI element's centre.</summary>
        public static Vector2 ScreenPosition(RectTransform rt) => rt.ScreenPoint;

        public static void RunFrame()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            Engine.RunStarts();
            while (Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-5f)
            {
                Time._fixedTime += Time.fixedDeltaTime;
                Time.InFixedStep = true;
                Physics.BeginStep();
                Engine.RunPhase("FixedUpdate");
                Physics.Step();
                Time.InFixedStep = false;
            }
            foreach (UI.Button b in clicks.ToArray())
            {
                if (!b || !b.gameObject.activeInHierarchy || !b.enabled || !b.interactable) continue;
                try { b.onClick.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            clicks.Clear();
            Engine.RunPhase("Update");
            Engine.RunInvokes();
            Engine.RunCoroutines();
            Engine.RunPhase("LateUpdate");
            GUI.BeginFrame();
            Engine.RunPhase("OnGUI");
            GUI.EndFrame();
            Engine.RunDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }
        public static void RunSeconds(float seconds) => RunFrames(Mathf.CeilToInt(seconds / FrameTime - 1e-3f));

        public static void Pause(bool paused)
        {
            Engine.SendToAll("OnApplicationPause", paused);
            if (paused) PlayerPrefs.Save();
        }

        public static void Focus(bool focused) => Engine.SendToAll("OnApplicationFocus", focused);

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
