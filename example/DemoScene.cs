/*
 * Builds a demo scene that exercises toolkit components: inventory, an achievement, sound,
 * overlays, a camera, rotating and following transforms, particles, an icon exporter and a canvas
 * of button panels. It then sets Commands.Extra to a closure that reports their state. The skin
 * and sound assets are made on the first Build and kept in static fields, so later builds reuse
 * them. Several objects are created inactive, have their fields set and are only then activated,
 * so their Awake runs with the fields in place. The layout helpers share the static slot counter:
 * Panel resets it, and Label and Button each take the next slot within the current panel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;

public static class DemoScene
{
    /// <summary>
    /// Created on every build. Extra lists only the PNG files here whose last write time is at or
    /// after this build's start, so icons from earlier runs are left out.
    /// </summary>
    const string IconFolder = "Assets/Sprites/SkinIcons/Generated";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Inactive holder kept across loads. A non-null value means MakeAssets already ran, so skins
    /// and sounds are reused rather than made again.
    /// </summary>
    static GameObject assets;
    static SkinParameter skins;
    static GameSoundParameters sounds;
    /// <summary>
    /// Index of the next element in the current panel. Panel sets it to 0, and Label and Button
    /// post-increment it, so both kinds of element share one sequence.
    /// </summary>
    static int slot;

    public static void Build()
    {
        // Captured by the Extra closure and compared with each icon file's last write time.
        DateTime built = DateTime.Now;
        Directory.CreateDirectory(IconFolder);
        if (assets == null)
        {
            MakeAssets();
        }
        // Registered on every build, including builds that reuse the existing assets, and before
        // the SoundManager below is set up.
        EngineHost.RegisterResource("SoundParameters", sounds);
        GameObject prefabs = new GameObject("Prefabs");
        // Kept inactive so the templates parented here stay dormant. A copy made with Instantiate
        // has no parent and keeps the template's own active flag, so it runs.
        prefabs.SetActive(false);

        GameObject inventory = new GameObject("InventoryManager");
        // Built inactive so InventoryManager wakes only after SkinParameter and Unlocker are
        // assigned.
        inventory.SetActive(false);
        InventoryManager im = inventory.AddComponent<InventoryManager>();
        im.SkinParameter = skins;
        im.Unlocker = inventory.AddComponent<ExampleUnlocker>();
        inventory.SetActive(true);

        GameObject achievement = new GameObject("ExampleAchievement");
        achievement.transform.SetParent(prefabs.transform);
        ExampleAchievement ea = achievement.AddComponent<ExampleAchievement>();
        ea.keysToUse.Add(AchievementKeys.Example);
        // The objective is three triggers. Extra looks this achievement up by the GOLD id and
        // prints it as state/objective, for example 2/3, adding "validated" once IsValidated is
        // true.
        ea.objective = 3;
        ea.unlockableSkinId = "GOLD";
        ea.description = "Trigger {X} times";
        GameObject achievements = new GameObject("AchievementManager");
        // The manager is activated only after its prefab list holds the example achievement.
        achievements.SetActive(false);
        AchievementManager am = achievements.AddComponent<AchievementManager>();
        am.references.achievementPrefabs = new List<Achievement> { ea };
        achievements.SetActive(true);

        GameObject soundObject = new GameObject("SoundManager");
        soundObject.SetActive(false);
        SoundManager sm = soundObject.AddComponent<SoundManager>();
        // Assigned while the object is inactive, so the parameters are in place when the manager
        // wakes on the next line.
        sm.m_parameters = SoundParameters.Get();
        soundObject.SetActive(true);
        // Read after activation. Extra prints the sources in this order and puts the "| forced"
        // marker before index Length / 2; with four sources, that is before the third.
        AudioSource[] sources = soundObject.GetComponents<AudioSource>();

        GameObject overlays = new GameObject("Overlays");
        overlays.AddComponent<FPSDisplay>();
        overlays.AddComponent<TapPerSecDisplay>();
        overlays.AddComponent<iOSHapticFeedbackExample>();
        new GameObject("Test").AddComponent<Test>();
        BloomWrapper bloom = new GameObject("Bloom").AddComponent<BloomWrapper>();
        // Init is called directly here, not left to the component's own lifecycle.
        bloom.Init();

        GameObject camObject = new GameObject("Main Camera");
        camObject.tag = "MainCamera";
        camObject.transform.position = new Vector3(0, 0, -10);
        Camera cam = camObject.AddComponent<Camera>();
        cam.orthographicSize = 5;
        // The viewport spans x 0.1 to 0.9, the middle 80% of the width, at full height.
        cam.rect = new Rect(0.1f, 0, 0.8f, 1);
        IPhoneXScript iphone = camObject.AddComponent<IPhoneXScript>();

        Transform spinner = new GameObject("Spinner").transform;
        Rotate rotate = spinner.gameObject.AddComponent<Rotate>();
        rotate.speed = 1;
        // Extra reports the spinner's z angle rounded to whole degrees.
        rotate.eulerAngles = new Vector3(0, 0, 90);
        Transform orbiter = new GameObject("Orbiter").transform;
        // The orbiter starts 4 units to the right of the spinner, which it orbits. The follower
        // chases the orbiter, and Extra prints all three positions.
        orbiter.position = new Vector3(4, 0, 0);
        RotateAround around = orbiter.gameObject.AddComponent<RotateAround>();
        around.target = spinner;
        Transform follower = new GameObject("Follower").transform;
        follower.gameObject.AddComponent<SmoothFollow2>().target = orbiter;

        GameObject burst = Particles("Burst", prefabs.transform);
        // This template sits under the inactive Prefabs root, so it is never active in the
        // hierarchy. Extra's particle count therefore includes only copies spawned by
        // SpawnParticles.
        burst.AddComponent<DestroyParticlesOnComplete>();
        GameObject sparkle = Particles("Sparkle", null);
        // The sparkle is a top-level object, off until ShowSparkle. Extra reports its activeSelf
        // as on or off.
        sparkle.SetActive(false);
        sparkle.AddComponent<DisableParticlesOnComplete>();

        Transform skinContainer = new GameObject("SkinContainer").transform;
        skinContainer.position = new Vector3(0, 0, -5);
        SaveToPng png = new GameObject("IconExporter").AddComponent<SaveToPng>();
        png.SkinContainer = skinContainer;

        GameObject canvasObject = new GameObject("Canvas", typeof(RectTransform));
        // The canvas stays inactive until every panel is built, and is switched on at the end of
        // Build.
        canvasObject.SetActive(false);
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = cam;
        CameraCanvasScaler scaler = canvasObject.AddComponent<CameraCanvasScaler>();
        scaler.referenceResolution = new Vector2(720, 1280);
        // The reference is 720 by 1280, and a match of 0.5 weighs width and height equally.
        scaler.matchWidthOrHeight = 0.5f;
        Transform ui = canvasObject.transform;

        RectTransform header = Panel("Header", ui, 800);
        Text title = Label("Title", header, "Toolkit demo");
        // This label's text is empty, so Commands.Print, which skips empty texts, shows nothing
        // for it.
        Label("TitleThick", header, "").gameObject.AddComponent<UITextThickness>().target = title;
        Label("HiddenOnIOS", header, "not on iOS").gameObject.AddComponent<HideForPlatform>().HideOnIOS = true;
        Label("HiddenOnAndroid", header, "not on Android").gameObject.AddComponent<HideForPlatform>().HideOnAndroid = true;

        DemoManager demo = new GameObject("DemoManager").AddComponent<DemoManager>();
        RectTransform menu = Panel("Menu", ui, 550);
        demo.menuContainer = menu.gameObject;
        Button("ShowLandscapeUI", menu, () => demo.ShowLandscapeUI(true));
        Button("ShowPortraitUI", menu, () => demo.ShowPortraitUI(true));
        Button("TriggerAchievement", menu, demo.TriggerAchievement);
        Button press = Button("CustomButton", menu, null);
        CustomButton custom = press.gameObject.AddComponent<CustomButton>();
        custom.references.button = press;
        // The face is placed at the CustomButton's upPosition as read at this moment. Extra prints
        // the face's anchored y.
        custom.references.buttonTransform = Ui("Face", press.transform, custom.references.upPosition, new Vector2(300, 50));
        // The press handler is added only after the button and its face are assigned to the
        // CustomButton's references.
        press.onClick.AddListener(custom.CALLBACK_BUTTON_Press);
        demo.landscapeUI = Panel("Landscape", ui, 550).gameObject;
        Label("LandscapeText", demo.landscapeUI.transform, "landscape layout");
        Button("HideLandscapeUI", demo.landscapeUI.transform, () => demo.ShowLandscapeUI(false));
        // Hidden panels are skipped by Commands, so their buttons cannot be tapped until
        // ShowLandscapeUI(true) runs.
        demo.landscapeUI.SetActive(false);
        demo.portraitUI = Panel("Portrait", ui, 550).gameObject;
        Label("PortraitText", demo.portraitUI.transform, "portrait layout");
        Button("HidePortraitUI", demo.portraitUI.transform, () => demo.ShowPortraitUI(false));
        demo.portraitUI.SetActive(false);

        RectTransform sound = Panel("Sound", ui, 250);
        Button("PlaySound", sound, () => sm.Play(0));
        // Clip indices 0, 1 and 2 are the Theme, Click and Coin clips, in the order MakeAssets
        // creates them.
        Button("PlayForced", sound, () => sm.Play(1, new SoundManager.Parameters { force = true }));
        Button("PlayUnique", sound, () => sm.Play(2, new SoundManager.Parameters { unique = true }));
        Button("PlayFaded", sound, () => sm.Play(0, new SoundManager.Parameters { fadeIn = true }));
        Button("StopSound", sound, () => sm.Stop(0));
        Button("SoundsOff", sound, () => sm.SoundsEnabled = false);
        Button("SoundsOn", sound, () => sm.SoundsEnabled = true);

        RectTransform tools = Panel("Tools", ui, -150);
        Button("RotateAround", tools, () => around.RotateDuring(2));
        Image flipImage = Ui("Flippable", tools, new Vector2(0, -300), new Vector2(200, 100)).gameObject.AddComponent<Image>();
        UIFlippable flip = flipImage.gameObject.AddComponent<UIFlippable>();
        // Each flip toggles its flag and marks the vertices dirty so the mesh is rebuilt. Extra
        // prints the resulting vertex positions.
        Button("FlipHorizontal", tools, () => { flip.horizontal = !flip.horizontal; flipImage.SetVerticesDirty(); });
        Button("FlipVertical", tools, () => { flip.vertical = !flip.vertical; flipImage.SetVerticesDirty(); });
        Button("SpawnParticles", tools, () => Object.Instantiate(burst));
        Button("ShowSparkle", tools, () => sparkle.SetActive(true));
        Button("ProcessAllIcons", tools, png.ProcessAllIcons);
        Button("FlashBloom", tools, () => bloom.FlashBloom(0.5f));
        Button("RestartGame", tools, new Snippets().CALLBACK_BUTTON_RestartGame);
        // Only these four panels are handed over. The landscape and portrait panels are not
        // included, and Extra prints the header's scale as the content scale.
        iphone.canvasContent = new[] { header, menu, sound, tools };
        canvasObject.SetActive(true);
        // Called after the canvas is activated, so the vertices Extra prints are rebuilt with the
        // canvas active.
        flipImage.SetVerticesDirty();

        Commands.Extra = () =>
        {
            Achievement a = am.GetAchievementForSkin("GOLD");
            string playing = string.Join(" ", sources.Select((s, i) => (i == sources.Length / 2 ? "| forced " : "")
                + (s.isPlaying ? s.clip.name + "@" + s.volume.ToString("0.00", Inv) + (s.mute ? " muted" : "") : "-")));
            // The file names are sorted and have no extension. An empty result prints as "-".
            string icons = string.Join(" ", Directory.GetFiles(IconFolder, "*.png").Where(f => File.GetLastWriteTime(f) >= built)
                .Select(Path.GetFileNameWithoutExtension).OrderBy(f => f));
            // Counts active objects carrying DestroyParticlesOnComplete, meaning spawned bursts
            // still alive.
            int bursts = EngineHost.GameObjects.Count(g => g.activeInHierarchy && g.GetComponent<DestroyParticlesOnComplete>() != null);
            return "achievement " + a.GetCurrentState() + "/" + a.GetObjective() + (a.IsValidated() ? " validated" : "")
                + "  unlocked skins " + string.Join(" ", InventoryManager.instance.GetPlayerSkinList().Select(s => s.id))
                + "\nsound " + (sm.SoundsEnabled ? "on" : "off") + "  sources " + playing
                + "\nspinner z " + spinner.eulerAngles.z.ToString("0", Inv) + "  orbiter " + V(orbiter.position) + "  follower " + V(follower.position)
                + "\nflippable " + string.Join(" ", flipImage.vertices.Select(v => string.Format(Inv, "({0:0},{1:0})", v.x, v.y)))
                + "  custom button face y " + custom.references.buttonTransform.anchoredPosition.y.ToString(Inv)
                + "\ncamera size " + cam.orthographicSize.ToString("0.00", Inv) + "  content scale " + header.localScale.x.ToString("0.00", Inv)
                + "  canvas scale " + canvas.scaleFactor.ToString("0.00", Inv)
                + "\nparticles " + bursts + "  sparkle " + (sparkle.activeSelf ? "on" : "off") + "  icons written " + (icons == "" ? "-" : icons);
        };
    }

    /// <summary>
    /// Runs only while assets is null. It creates ARROW as the default skin and GOLD, which the
    /// achievement references, plus three mono 44100 Hz clips: Theme of 3 seconds (132300 samples),
    /// Click of half a second and Coin of one second.
    /// </summary>
    static void MakeAssets()
    {
        assets = new GameObject("Assets");
        assets.SetActive(false);
        // Inactive and kept across scene loads, so the skin objects parented here never run yet
        // stay referenced by the static fields.
        Object.DontDestroyOnLoad(assets);
        skins = ScriptableObject.CreateInstance<SkinParameter>();
        skins.skins = new[] { Skin("ARROW", true), Skin("GOLD", false) };
        sounds = ScriptableObject.CreateInstance<GameSoundParameters>();
        sounds.Clips = new[] { AudioClip.Create("Theme", 44100 * 3, 1, 44100, false),
            AudioClip.Create("Click", 22050, 1, 44100, false), AudioClip.Create("Coin", 44100, 1, 44100, false) };
    }

    static SkinParameter.Skin Skin(string id, bool isDefault)
    {
        GameObject go = new GameObject(id);
        go.transform.SetParent(assets.transform);
        go.AddComponent<Skin>();
        // The isDefault flag is passed as both of the first two constructor arguments, and no
        // sprites are given.
        return new SkinParameter.Skin(isDefault, isDefault, id, go, null, null);
    }

    static GameObject Particles(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
        // The main module is a struct view over the particle system, so setting duration on this
        // copy changes the system itself.
        main.duration = 1;
        return go;
    }

    static RectTransform Ui(string name, Transform parent, Vector2 position, Vector2 size)
    {
        RectTransform rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        // Passing false keeps the local layout values, so anchoredPosition and sizeDelta are
        // relative to the parent.
        rt.SetParent(parent, false);
        rt.anchoredPosition = position;
        rt.sizeDelta = size;
        return rt;
    }

    static RectTransform Panel(string name, Transform parent, float y)
    {
        // Starts a new layout sequence, so the next Label or Button in this panel takes slot 0.
        slot = 0;
        return Ui(name, parent, new Vector2(0, y), new Vector2(1040, 240));
    }

    static Text Label(string name, Transform parent, string text)
    {
        // Labels stack downward 40 apart from y 90. In the header, Title sits at 90, TitleThick at
        // 50, HiddenOnIOS at 10 and HiddenOnAndroid at -30.
        Text t = Ui(name, parent, new Vector2(0, 90 - 40 * slot++), new Vector2(1000, 36)).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Button(string name, Transform parent, UnityAction action)
    {
        // Three columns at x -340, 0 and 340, with rows 80 apart from y 60. The fourth button, at
        // slot 3, lands at (-340, -20); a label earlier in the same panel shifts this sequence.
        RectTransform rt = Ui(name, parent, new Vector2(-340 + slot % 3 * 340, 60 - slot++ / 3 * 80), new Vector2(320, 70));
        rt.gameObject.AddComponent<Image>();
        Button b = rt.gameObject.AddComponent<Button>();
        if (action != null)
        {
            b.onClick.AddListener(action);
        }
        return b;
    }

    /// <summary>
    /// Formats with one decimal per axis using the invariant culture, for example (4.0, 0.0, 0.0).
    /// </summary>
    static string V(Vector3 v) => string.Format(Inv, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z);
}
