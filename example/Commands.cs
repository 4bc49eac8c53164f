using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's side of the example: starts a scene, feeds drags and taps, runs time, and prints the
/// screen. The program and the tests both go through it.
/// </summary>
public static class Commands
{
    /// <summary>Scene-specific lines added at the end of the print; a scene builder may set it.</summary>
    public static Func<string> Extra;

    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Images built or seen partly filled: gauges, printed from then on even when full.</summary>
    static readonly HashSet<Image> seenGauges = new HashSet<Image>();

    /// <summary>Resets the engine, runs setup (PlayerPrefs or the seed of Random) and loads the scene.</summary>
    public static void Start(string scene, string prefsPath = null, Action setup = null)
    {
        Extra = null;
        seenGauges.Clear();
        EngineHost.Reset(prefsPath);
        setup?.Invoke();
        EngineHost.RegisterScene("game", GameScene.Build);
        EngineHost.RegisterScene("grid", GridScene.Build);
        EngineHost.RegisterScene("demo", DemoScene.Build);
        EngineHost.LoadScene(scene);
        seenGauges.UnionWith(EngineHost.GameObjects.SelectMany(g => g.GetComponents<Image>()).Where(i => i.fillAmount < 1f));
        EngineHost.RunFrames(3);
    }

    /// <summary>
    /// Presses at the screen's centre, moves by dx, dy over ten frames and lifts. Returns the gauges
    /// and the world line seen just before the lift.
    /// </summary>
    public static string Drag(float dx, float dy)
    {
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        EngineHost.SetPointer(centre);
        EngineHost.RunFrame();
        for (int i = 1; i <= 10; i++)
        {
            EngineHost.SetPointer(centre + new Vector2(dx, dy) * (i / 10f));
            EngineHost.RunFrame();
        }
        string held = string.Join("\n", new[] { Gauges(Items()), World() }.Where(s => s != null));
        EngineHost.SetPointer(null);
        EngineHost.RunFrame();
        return held;
    }

    /// <summary>
    /// Taps the visible button of that name (NAME#2 for the second of the same name), or else the
    /// OnGUI button with that text. False when there is none.
    /// </summary>
    public static bool Tap(string name)
    {
        Item item = Items().FirstOrDefault(i => i.Button != null && string.Equals(i.Label, name, StringComparison.OrdinalIgnoreCase));
        if (item == null)
        {
            if (!EngineHost.GUIButtons.Contains(name))
            {
                return false;
            }
            EngineHost.ClickGUI(name);
            EngineHost.RunFrame();
            return true;
        }
        EngineHost.SetPointer(EngineHost.ScreenPosition((RectTransform)item.Button.transform));
        EngineHost.RunFrame();
        EngineHost.Click(item.Button);
        EngineHost.SetPointer(null);
        EngineHost.RunFrame();
        return true;
    }

    public static void Wait(float seconds) => EngineHost.RunSeconds(seconds);

    public static void Pause() => EngineHost.Pause(true);

    public static void Resume() => EngineHost.Pause(false);

    /// <summary>Runs one command line; returns what it has to say (empty for most), or an error.</summary>
    public static string Execute(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return "";
        }
        float a = 0, b = 0;
        bool numbers = w.Length >= 2 && float.TryParse(w[1], NumberStyles.Float, Inv, out a)
            && (w.Length < 3 || float.TryParse(w[2], NumberStyles.Float, Inv, out b));
        switch (w[0].ToLowerInvariant())
        {
            case "drag" when w.Length == 3 && numbers:
                return "while held:\n" + Drag(a, b);
            case "tap" when w.Length >= 2:
                string name = string.Join(" ", w.Skip(1));
                return Tap(name) ? "" : "no button '" + name + "' on screen";
            case "wait" when w.Length == 2 && numbers && a >= 0:
                Wait(a);
                return "";
            case "pause" when w.Length == 1:
                Pause();
                return "";
            case "resume" when w.Length == 1:
                Resume();
                return "";
        }
        return "unknown command '" + line.Trim() + "' (drag DX DY, tap NAME, wait SECONDS, pause, resume, quit)";
    }

    /// <summary>The screen: visible texts, buttons and gauges by panel, the OnGUI output and the world.</summary>
    public static string Print()
    {
        List<Item> items = Items();
        StringBuilder sb = new StringBuilder();
        foreach (IGrouping<string, Item> group in items.Where(i => i.Text != null).GroupBy(i => i.Group))
        {
            sb.Append(group.All(i => i.Self) ? "" : group.Key + ": ").AppendLine(string.Join(" | ", group.Select(i => i.Text)));
        }
        string gauges = Gauges(items);
        if (gauges != null)
        {
            sb.AppendLine(gauges);
        }
        if (EngineHost.GUILabels.Count > 0 || EngineHost.GUIButtons.Count > 0)
        {
            sb.AppendLine("gui: " + string.Join(" | ", EngineHost.GUILabels.Concat(EngineHost.GUIButtons.Select(t => "[" + t + "]"))));
        }
        string world = World();
        if (world != null)
        {
            sb.AppendLine(world);
        }
        if (Extra != null)
        {
            sb.AppendLine(Extra());
        }
        return sb.ToString().TrimEnd();
    }

    class Item
    {
        public string Group;
        public bool Self;
        public string Label;
        public string Text;
        public Button Button;
        public string Gauge;
    }

    static string Gauges(List<Item> items)
    {
        List<string> gauges = items.Where(i => i.Gauge != null).Select(i => i.Gauge).ToList();
        return gauges.Count == 0 ? null : "gauges: " + string.Join(" | ", gauges);
    }

    /// <summary>What is visible, in hierarchy order: each item grouped under its top-level panel.</summary>
    static List<Item> Items()
    {
        List<Item> items = new List<Item>();
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (GameObject root in EngineHost.GameObjects.Where(g => g.transform.parent == null).ToList())
        {
            Walk(root.transform, root.name, 0, items, seen);
        }
        return items;
    }

    static void Walk(Transform t, string group, int depth, List<Item> items, Dictionary<string, int> seen)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf || go.GetComponent<ScorePanel>() != null || (t is RectTransform rt && !OnScreen(rt)))
        {
            return;
        }
        if (depth <= 1)
        {
            group = go.name;
        }
        bool self = depth <= 1;
        foreach (Component c in go.GetComponents<Component>())
        {
            string text = c is Text x ? x.text : c is TMP_Text m ? m.text : null;
            if (!string.IsNullOrEmpty(text) && ((Graphic)c).enabled && ((Graphic)c).color.a > 0f)
            {
                items.Add(new Item { Group = group, Self = self, Text = go.name + ": " + text.Replace("\n", " ") });
            }
            if (c is Image img && img.enabled && (img.fillAmount < 1f || seenGauges.Contains(img)))
            {
                seenGauges.Add(img);
                items.Add(new Item { Group = group, Gauge = go.name + " " + img.fillAmount.ToString("0.##", Inv) });
            }
            if (c is Button b && b.enabled)
            {
                seen.TryGetValue(go.name, out int n);
                seen[go.name] = ++n;
                string label = n == 1 ? go.name : go.name + "#" + n;
                items.Add(new Item { Group = group, Self = self, Label = label, Button = b, Text = "[" + label + (b.interactable ? "]" : " (off)]") });
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Walk(t.GetChild(i), group, depth + 1, items, seen);
        }
    }

    /// <summary>
    /// A UI element is on screen when its centre lies inside the screen. The stand-in keeps a UI
    /// element's anchoredPosition and localPosition apart, and scripts move one or the other, so both count.
    /// </summary>
    static bool OnScreen(RectTransform rt)
    {
        Vector2 p = EngineHost.ScreenPosition(rt);
        for (Transform t = rt; t is RectTransform; t = t.parent)
        {
            p += (Vector2)t.localPosition;
        }
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }

    static string V(Vector3 v) => string.Format(Inv, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z);

    /// <summary>The game's world line: arrows, aim, pickups, targets ahead, ground, score panels.</summary>
    static string World()
    {
        GameManager gm = GameManager.instance;
        if (gm == null)
        {
            return null;
        }
        List<GameObject> live = EngineHost.GameObjects.Where(g => g.activeInHierarchy).ToList();
        List<string> parts = new List<string>();
        float z = 0;
        if (gm.CurrentPlayer != null)
        {
            z = gm.CurrentPlayer.transform.position.z;
            Skin skin = gm.CurrentPlayer.GetComponentInChildren<Skin>();
            parts.Add("arrow " + V(gm.CurrentPlayer.transform.position) + (gm.CurrentPlayer._planted ? " planted" : "")
                + (skin != null ? " skin " + skin.name.Replace("(Clone)", "") : ""));
        }
        List<Player> clones = live.Select(g => g.GetComponent<Player>()).Where(p => p != null && p != gm.CurrentPlayer && !p._planted).ToList();
        if (clones.Count > 0)
        {
            parts.Add("clones " + string.Join(" ", clones.Select(p => V(p.transform.position))));
        }
        if (gm.Visee != null && gm.Visee.enabled && gm.Visee.positionCount > 0)
        {
            parts.Add("aim to " + V(gm.Visee.GetPosition(gm.Visee.positionCount - 1)));
        }
        List<Bonus> bonuses = live.Select(g => g.GetComponent<Bonus>()).Where(b => b != null && !b.hasBeenTaken).ToList();
        if (bonuses.Count > 0)
        {
            parts.Add("bonuses " + string.Join(" ", bonuses.Select(b => V(b.transform.position))));
        }
        List<Target> targets = live.Select(g => g.GetComponent<Target>()).Where(t => t != null && t.transform.position.z > z)
            .OrderBy(t => t.transform.position.z).Take(3).ToList();
        if (targets.Count > 0)
        {
            parts.Add("targets ahead " + string.Join(" ", targets.Select(t => V(t.transform.position) + (t.IsGold ? " gold" : ""))));
        }
        List<Pattern> ground = live.Select(g => g.GetComponent<Pattern>()).Where(p => p != null).ToList();
        if (ground.Count > 0)
        {
            parts.Add("ground to z " + ground.Max(p => p.transform.position.z + p.Offset + p.Size).ToString("0", Inv)
                + (VoodooSauce.GetPlayerCohort() == "MapWorld" ? ", world " + LevelManager.instance.GetWorldId() : ""));
        }
        foreach (ScorePanel panel in live.Select(g => g.GetComponent<ScorePanel>()).Where(p => p != null))
        {
            IEnumerable<string> texts = panel.GetComponentsInChildren<TextMeshPro>().Where(t => t.gameObject.activeInHierarchy && !t.name.EndsWith("Shadow"))
                .Select(t => t.text).Where(t => !string.IsNullOrEmpty(t));
            parts.Add(panel.name.Replace("(Clone)", "") + " " + string.Join(" ", texts) + " at " + V(panel.transform.position));
        }
        return "world: " + string.Join(" | ", parts);
    }
}
