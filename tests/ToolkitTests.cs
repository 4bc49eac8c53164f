/*
 * Checks the toolkit around the game through two scenes and plain calls. The grid scene's match-3
 * grid is filled with a pattern that has no equal neighbours, plus 9s in chosen cells; the buttons
 * remove matches or make cells fall, and the test compares which cells end up empty or where each
 * cell ends up. The demo scene's buttons drive achievements, sound sources, layouts, overlays,
 * motion and icon export, which are read back through printed status lines, the log and scene
 * objects. Each test runs in its own temporary working directory, which is removed afterwards, so
 * written files don't outlive the test. The rest call static helpers directly with worked inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ToolkitTests : SceneTest, IDisposable
{
    /// <summary>
    /// Each entry is a cell written as its x digit then its y digit. They form a horizontal run (00
    /// 10 20), a vertical run (90 91 92), two diagonal runs (03 14 25 and 95 86 77), and an L of
    /// three (48 49 59) that is no straight run.
    /// </summary>
    const string Nines = "00 10 20 90 91 92 03 14 25 95 86 77 48 49 59";
    readonly string home = Environment.CurrentDirectory;
    /// <summary>
    /// A fresh temporary folder for each test instance. It becomes the working directory, so
    /// relative paths such as the generated icons land there.
    /// </summary>
    readonly string temp = Directory.CreateTempSubdirectory().FullName;

    public ToolkitTests() => Environment.CurrentDirectory = temp;

    void IDisposable.Dispose()
    {
        // The working directory is restored before the folder is deleted. The base Dispose then
        // resets the log and cohort.
        Environment.CurrentDirectory = home;
        Directory.Delete(temp, true);
        Dispose();
    }

    /// <summary>
    /// Reads each two-character entry as x and y digits, so "48" is (4, 8).
    /// </summary>
    static IEnumerable<Position> Cells(string s) =>
        s.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => new Position(c[0] - '0', c[1] - '0'));

    /// <summary>The grid scene with no two neighbours alike, but 9 in the given cells.</summary>
    static TestGrid Board(string nines)
    {
        Start("grid");
        TestGrid g = Find<TestGrid>();
        for (int x = 0; x < 10; x++)
            for (int y = 0; y < 10; y++)
                g[x, y].SetValue((x + 2 * y) % 4);
        // Cells set to 9 are the only ones that can match.
        foreach (Position p in Cells(nines)) g[p].SetValue(9);
        return g;
    }

    /// <summary>
    /// Lists removed cells (null) in x-major order as "xy" digits, which is the order the expected
    /// strings use.
    /// </summary>
    static string Empty(TestGrid g) => string.Join(" ", from x in Enumerable.Range(0, 10) from y in Enumerable.Range(0, 10) where g[x, y] == null select $"{x}{y}");

    static void Tap(string taps)
    {
        // "Wait" and "ForcedTheme" are not buttons. ForcedTheme plays sound 0 with force set, and
        // any other token must be a tappable button, named in the failure message.
        foreach (string t in taps.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            if (t == "Wait") Commands.Wait(0.1f);
            else if (t == "ForcedTheme") SoundManager.Instance.Play(0, new SoundManager.Parameters { force = true });
            else Assert.True(Commands.Tap(t), t);
    }

    /// <summary>
    /// Takes the first printed line with that prefix. First throws if there is none.
    /// </summary>
    static string Line(string start) => Commands.Print().Split('\n').First(l => l.StartsWith(start));

    [Theory]
    [InlineData("TestHorizontal", "00 10 20")]
    [InlineData("TestVertical", "90 91 92")]
    [InlineData("TestDiagonal", "03 14 25 77 86 95")]
    [InlineData("TestClusters", "00 10 20 48 49 59 90 91 92")]
    public void MatchButtonsRemoveOnlyTheirRunsOfThree(string button, string removed)
    {
        TestGrid g = Board(Nines);
        Tap(button);
        // Horizontal takes only 00 10 20; the L's 49 59 is just two long. Clusters take the runs
        // and the L, but not the diagonal cells.
        Assert.Equal(removed, Empty(g));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CrossingDiagonalRunsAreBothRemoved(bool byGrid)
    {
        // These cells make two diagonal runs of three that cross at 11. Both are removed, and
        // through the grid call the count is 2.
        TestGrid g = Board("00 11 22 02 20");
        if (byGrid) Assert.Equal(2, g.RemoveDiagonal(false));
        else Tap("TestDiagonal");
        Assert.Equal("00 02 11 20 22", Empty(g));
    }

    [Theory]
    [InlineData(Grid.MatchType.Cluster, 4, "", 0)]
    [InlineData(Grid.MatchType.Horizontal, 3, "10", 1)]
    [InlineData(Grid.MatchType.Horizontal, 3, "55", 0)]
    public void MatchesKeepTheMinimumSizeAndStartFromMovedCells(Grid.MatchType type, int min, string moved, int count)
    {
        TestGrid g = Board(Nines);
        g.movedPositions.AddRange(Cells(moved));
        // No group of 9s reaches 4, so a cluster minimum of 4 finds none. Given moved cells, only
        // runs through them count: 10 finds the 00 10 20 run, while 55 finds nothing.
        Assert.Equal(count, g.GetMatches(type, min, moved != "").Count);
    }

    [Theory]
    [InlineData("FallBottom", true, false)]
    [InlineData("FallTop", true, true)]
    [InlineData("FallLeft", false, false)]
    [InlineData("FallRight", false, true)]
    public void FallPacksEveryLineAgainstTheNamedSideInOrder(string button, bool columns, bool far)
    {
        TestGrid g = Board(Nines);
        Tap("TestClusters");
        // Maps line l and step k from the named side to a cell. For columns, l is x and k counts y
        // from 0, or from 9 when far. For rows, l is y and k counts x the same way.
        Position At(int line, int k) => columns ? new Position(line, far ? 9 - k : k) : new Position(far ? 9 - k : k, line);
        List<List<GridCell>> before = Enumerable.Range(0, 10)
            .Select(l => Enumerable.Range(0, 10).Select(k => g[At(l, k)]).Where(c => c != null).ToList()).ToList();
        Tap(button);
        for (int l = 0; l < 10; l++)
            for (int k = 0; k < 10; k++)
            {
                GridCell c = g[At(l, k)];
                // Each line must be packed with no gaps and its order kept. For example, after
                // FallBottom, column 0 loses (0, 0), so its nine cells move to y 0 to 8 and y 9 is
                // left empty. Moved cells must also sit at their grid world position.
                Assert.Same(k < before[l].Count ? before[l][k] : null, c);
                if (c != null) Assert.Equal(g.GetWorldPosition(At(l, k)), c.transform.position);
            }
    }

    [Fact]
    public void ThirdTriggerValidatesTheAchievementOnceAndUnlocksItsSkin()
    {
        Start("demo");
        Tap("TriggerAchievement TriggerAchievement TriggerAchievement TriggerAchievement");
        // Four triggers save a count of 4, yet the unlock is logged only once, when the third
        // trigger reaches the goal of 3.
        Assert.Equal(4, PlayerPrefs.GetInt("Example"));
        Assert.Single(Log, "GOLD unlocked !");
        Assert.Equal("achievement 3/3 validated  unlocked skins ARROW GOLD", Line("achievement"));
    }

    [Theory]
    [InlineData("", 2, "2/3")]
    [InlineData("set1", 1, "1/3")]
    [InlineData("inc1", 1, "1/3")]
    [InlineData("inc1 inc2", 3, "3/3 validated")]
    [InlineData("inc3 del", 2, "3/3 validated")]
    public void SessionDataWinsOverTheSavedCount(string ops, int data, string state)
    {
        Start("demo", ("Example", 2));
        AchievementManager am = AchievementManager.instance;
        foreach (string op in ops.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // The last character gives the amount, for example "inc2" is 2. For "del" the amount
            // isn't used.
            int n = op[^1] - '0';
            if (op.StartsWith("set")) am.SetTemporaryData(AchievementKeys.Example, n);
            else if (op.StartsWith("inc")) am.IncrementTemporaryData(AchievementKeys.Example, n);
            else am.DeleteTemporaryData(AchievementKeys.Example);
        }
        // Worked cases on a saved 2: no ops reads 2; set1 reads 1; inc1 reads 1, since the
        // increment starts from no session data; inc1 then inc2 reads 3 and validates. After inc3
        // and del the reading falls back to 2, but the achievement stays validated.
        Assert.Equal(data, am.GetData(AchievementKeys.Example));
        Assert.StartsWith("achievement " + state + "  ", Line("achievement"));
    }

    [Theory]
    [InlineData("ShowLandscapeUI", "Landscape", "HideLandscapeUI")]
    [InlineData("ShowPortraitUI", "Portrait", "HidePortraitUI")]
    public void LayoutButtonsSwapTheMenuAndBack(string show, string panel, string hide)
    {
        Start("demo");
        Tap(show);
        Assert.True(Visible(panel));
        Assert.False(Visible("Menu"));
        Tap(hide);
        Assert.False(Visible(panel));
        Assert.True(Visible("Menu"));
    }

    [Fact]
    public void SoundButtonsPlayStopAndSilence()
    {
        Start("demo");
        Tap("PlaySound PlayForced");
        // Each status line shows the four normal sources and, after the bar, the forced sources as
        // clip@volume, with "-" for an idle one.
        Assert.Equal("sound on  sources Theme@1.00 - - - | forced Click@1.00 - - -", Line("sound"));
        Tap("StopSound SoundsOff PlaySound");
        // With sounds off, PlaySound plays nothing, the forced source is shown as muted and every
        // AudioSource on the manager is muted.
        Assert.Equal("sound off  sources - - - - | forced Click@1.00 muted - - -", Line("sound"));
        Assert.All(SoundManager.Instance.GetComponents<AudioSource>(), s => Assert.True(s.mute));
    }

    [Theory]
    [InlineData("PlayUnique PlayUnique", "Coin@1.00 - - - | forced - - - -")]
    [InlineData("PlayForced PlayForced", "- - - - | forced Click@1.00 Click@1.00 - -")]
    [InlineData("PlaySound PlaySound PlaySound PlaySound PlayUnique", "Theme@1.00 Theme@1.00 Theme@1.00 Coin@1.00 | forced - - - -")]
    [InlineData("ForcedTheme PlaySound StopSound", "- - - - | forced Theme@1.00 - - -")]
    [InlineData("PlaySound SoundsOff StopSound SoundsOn", "Theme@1.00 - - - | forced - - - -")]
    [InlineData("PlayFaded Wait", "Theme@0.50 - - - | forced - - - -")]
    public void SourcesFollowUniqueForcedBusyAndFadeRules(string taps, string sources)
    {
        Start("demo");
        // In order: a unique sound plays once however often it is asked. Forced sounds stack. Four
        // PlaySound taps and a unique one leave three Themes and the Coin in the four normal
        // slots. StopSound leaves forced sources alone. Turning sounds off and on doesn't restart
        // a stopped one. A faded Theme is at 0.50 after 0.1 seconds.
        Tap(taps);
        Assert.Equal("sound on  sources " + sources, Line("sound"));
    }

    [Fact]
    public void OverlaysShowFrameRateAndTapsAndHapticButtonsTrigger()
    {
        Start("demo");
        Commands.Wait(1);
        Assert.True(Commands.Tap("Trigger Success"));
        Commands.Drag(0, 0);
        Commands.Drag(0, 0);
        // After a second at 60 frames per second, the frame label reads 16.7 ms. Two drags within
        // that second give 2.0 taps per second.
        Assert.Equal(new[] { "16.7 ms (60 fps)", "TPS 2.0)" }, EngineHost.GUILabels);
        Assert.Contains("Haptic feedback: Success", Log);
        Commands.Wait(1);
        // A second with no taps brings the tap rate to 0.0.
        Assert.Equal("TPS 0.0)", EngineHost.GUILabels[1]);
    }

    [Fact]
    public void UiHelpersCopyFlipPressAndScale()
    {
        Start("demo");
        Find<Text>("Title").text = "Changed";
        // One frame is run so the thick title copies the changed text.
        EngineHost.RunFrame();
        Assert.Equal("Changed", Text("TitleThick"));
        Tap("FlipHorizontal FlipVertical CustomButton");
        // Both flips change the corner signs. The custom button's face sits at y 9 and moves to y
        // 16 in the landscape layout.
        Assert.Equal("flippable (100,50) (100,-50) (-100,-50) (-100,50)  custom button face y 9", Line("flippable"));
        Tap("ShowLandscapeUI");
        Assert.EndsWith("face y 16", Line("flippable"));
        Assert.Equal("camera size 6.07  content scale 0.90  canvas scale 1.34", Line("camera"));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "HiddenOnIOS")]
    [InlineData(RuntimePlatform.IPhonePlayer, "HiddenOnAndroid")]
    [InlineData(RuntimePlatform.WindowsPlayer, "HiddenOnIOS HiddenOnAndroid")]
    public void HideForPlatformHidesOnlyOnItsPlatform(RuntimePlatform platform, string shown)
    {
        // The platform is set in the start action so the hiding components see it when the scene
        // starts. On other platforms both objects stay.
        Commands.Start("demo", null, () => Application.platform = platform);
        Assert.Equal(shown, string.Join(" ", new[] { "HiddenOnIOS", "HiddenOnAndroid" }.Where(Visible)));
    }

    [Theory]
    [InlineData(1080, CanvasScaler.ScreenMatchMode.Expand, "camera size 6.07  content scale 0.90  canvas scale 1.20")]
    [InlineData(1080, CanvasScaler.ScreenMatchMode.Shrink, "camera size 6.07  content scale 0.90  canvas scale 1.50")]
    [InlineData(1440, CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, "camera size 5.00  content scale 1.00  canvas scale 1.55")]
    public void ScreenFitFollowsAspectAndMatchMode(int width, CanvasScaler.ScreenMatchMode mode, string line)
    {
        Commands.Start("demo", null, () => Screen.width = width);
        CameraCanvasScaler scaler = Find<CameraCanvasScaler>();
        scaler.screenMatchMode = mode;
        // Switching the scaler off and on again refits the screen with the new match mode. Only
        // the canvas scale differs between the 1080 wide rows.
        scaler.gameObject.SetActive(false);
        scaler.gameObject.SetActive(true);
        Assert.Equal(line, Line("camera"));
    }

    [Fact]
    public void MotionAndParticleHelpersMoveAndExpire()
    {
        Start("demo");
        Transform spinner = Find<Rotate>().transform, orbiter = Find<RotateAround>().transform, follower = Find<SmoothFollow2>().transform;
        Tap("RotateAround SpawnParticles ShowSparkle");
        // The orbit starts at height 3.
        Assert.Equal(3f, orbiter.position.y);
        Commands.Wait(0.9f);
        Assert.StartsWith("particles 1  sparkle on", Line("particles"));
        Commands.Wait(0.2f);
        // Particles and sparkle are still there at 0.9 seconds and gone by 1.1 seconds.
        Assert.StartsWith("particles 0  sparkle off", Line("particles"));
        Commands.Wait(1);
        Vector3 stop = orbiter.position;
        // The orbit has moved off its start by now and is then expected to stay where it stopped.
        Assert.NotEqual(new Vector3(4, 3, 0), stop);
        float z = spinner.eulerAngles.z;
        Commands.Wait(3);
        // The spinner turns 270 degrees in 3 seconds, which is 90 degrees a second, within two
        // decimals.
        Assert.Equal(270, Mathf.Repeat(spinner.eulerAngles.z - z, 360), 2);
        Assert.Equal(stop, orbiter.position);
        // The follower has settled at 3 above and 3 behind the stopped orbiter.
        Assert.True(Vector3.Distance(stop + new Vector3(0, 3, -3), follower.position) < 0.01f);
    }

    [Fact]
    public void ProcessAllIconsWritesAPngPerSkin()
    {
        Start("demo");
        Tap("ProcessAllIcons");
        foreach (string id in new[] { "ARROW", "GOLD" })
        {
            byte[] png = File.ReadAllBytes("Assets/Sprites/SkinIcons/Generated/" + id + ".png");
            // Only the first 24 bytes of each written file are compared with a fixed expected
            // header.
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 1, 244, 0, 0, 1, 244 }, png.Take(24));
        }
        Assert.Equal("GOLD(Clone)", Find<SaveToPng>().SkinContainer.GetChild(0).name);
        // After the export, the container holds only the last skin processed, GOLD.
        Assert.Equal(1, Find<SaveToPng>().SkinContainer.childCount);
    }

    [Fact]
    public void RestartReloadsTheSceneButKeepsSavedData()
    {
        Start("demo");
        Tap("TriggerAchievement ShowLandscapeUI");
        DemoManager before = Find<DemoManager>();
        Tap("RestartGame");
        // Unity's overloaded == reports the old manager as destroyed after the reload.
        Assert.True(before == null);
        Assert.NotNull(Find<DemoManager>());
        Assert.True(Visible("Menu"));
        Assert.False(Visible("Landscape"));
        // The layout is back to the menu, but the one trigger saved before the restart still
        // counts.
        Assert.StartsWith("achievement 1/3  ", Line("achievement"));
    }

    [Fact]
    public void SoundParametersAreLoadedFromResourcesOnce()
    {
        Start("demo");
        SoundParameters asset = Resources.Load<SoundParameters>("SoundParameters");
        Assert.Same(asset, SoundManager.Instance.m_parameters);
        // Once loaded, the same asset is returned whatever folder is asked for.
        Assert.Same(asset, SoundParameters.Get("Elsewhere"));
        EngineHost.Reset();
        GameSoundParameters other = ScriptableObject.CreateInstance<GameSoundParameters>();
        // After the engine reset, Get with a folder finds the asset registered at that folder's
        // SoundParameters path.
        EngineHost.RegisterResource("Sounds/SoundParameters", other);
        Assert.Same(other, SoundParameters.Get("Sounds"));
    }

    [Fact]
    public void EvaluateComputesArithmetic() => Assert.Equal(14, Maths.Evaluate("2+3*4"));

    [Fact]
    public void MathsConvertsAnglesAndScreenPoints()
    {
        Start("demo");
        Vector2 left = Maths.FloatToVector2(90);
        // An angle of 90 gives the left unit vector, and converting back gives 90. Right converts
        // to 270.
        Assert.True(Vector2.Distance(new Vector2(-1, 0), left) < 1e-5f);
        Assert.Equal(90, Maths.Vector2ToAngle(left), 3);
        Assert.Equal(270, Maths.Vector2ToAngle(Vector2.right), 3);
        // Without a touch, TouchToWorld returns zero.
        Assert.Equal(Vector3.zero, Maths.TouchToWorld(2));
        // 96 pixels right of the pointer position at (540, 960) maps to x 0.607 at depth 2, for
        // mouse and touch alike.
        EngineHost.SetPointer(new Vector2(540 + 96, 960));
        EngineHost.RunFrame();
        Assert.True(Vector3.Distance(new Vector3(0.607f, 0, 2), Maths.MouseToWorld(2)) < 1e-3f);
        Assert.True(Vector3.Distance(new Vector3(0.607f, 0, 2), Maths.TouchToWorld(2)) < 1e-3f);
    }

    [Theory]
    [InlineData("", "")]
    [InlineData("a", "a")]
    [InlineData("a|b", "a/b")]
    [InlineData("a|b|c", "a/b/c")]
    public void CombineJoinsAnyNumberOfParts(string parts, string path) =>
        Assert.Equal(path, PathTools.Combine(parts.Split('|', StringSplitOptions.RemoveEmptyEntries)));

    [Theory]
    [InlineData("a/b/c.png", "a/b/")]
    [InlineData("c.png", "c.png")]
    public void ExtractFolderDropsTheFileName(string path, string folder) => Assert.Equal(folder, PathTools.ExtractFolder(path));

    [Theory]
    [InlineData(0.5f, "")]
    [InlineData(5.5f, "05")]
    [InlineData(42, "42")]
    [InlineData(65, "1 : 05")]
    [InlineData(130, "2 : 10")]
    public void CountDownTextShowsMinutesAndPaddedSeconds(float time, string text) => Assert.Equal(text, UIUtils.GetCountDownText(time));

    [Fact]
    public void PointerOverUiIsTrueOnAButtonOnly()
    {
        Start("demo");
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Vector2 button = EngineHost.ScreenPosition((RectTransform)Find<Button>("PlaySound").transform);
        // The PlaySound button's own screen position counts as over UI, and a point near the
        // corner does not.
        Assert.True(UIUtils.IsPointerOverUIObject(button));
        Assert.False(UIUtils.IsPointerOverUIObject(new Vector3(1, 1)));
    }

    [Theory]
    [InlineData(9, 16, 0.1f, 0, 0.8f, 1)]
    [InlineData(3, 4, 0, 0.125f, 1, 0.75f)]
    public void ForceRatioLetterboxesNarrowerScreens(float w, float h, float x, float y, float width, float height)
    {
        Start("demo");
        Camera cam = Camera.main;
        UIUtils.ForceRatio(new[] { cam }, w, h);
        // The target ratio is fitted and centred on the screen. For 9:16 the width is 0.8, so x is
        // (1 - 0.8) / 2 = 0.1. For 3:4 the height is 0.75, so y is 0.125.
        Assert.Equal(new Rect(x, y, width, height), cam.rect);
    }

    [Fact]
    public void ColorUtilsReadHexAndSetAlpha()
    {
        Color c = ColorUtils.HexToColor(0x336699, 0.5f);
        // Each byte is divided by 255: 0x33 is 51, which gives 0.2, and 0x66 and 0x99 give 0.4 and
        // 0.6.
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.5f), c);
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.25f), ColorUtils.SetAlpha(c, 0.25f));
        // A float alpha is used as given, while the int 51 is read as a byte, 51/255 = 0.2.
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.2f), ColorUtils.SetAlpha(c, 51));
    }

    [Fact]
    public void ShuffleReordersTheSameItems()
    {
        List<int> list = Enumerable.Range(0, 20).ToList();
        // With this seed the engine's inclusive float range draws its top, 1, for the 16th place.
        UnityEngine.Random.InitState(801560);
        Assert.Same(list, list.Fisher_Yates_CardDeck_Shuffle());
        Assert.NotEqual(Enumerable.Range(0, 20), list);
        // The shuffle works in place on the same list and keeps every item.
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
    }

    [Fact]
    public void ObjectPoolGrowsWhenAllAreOutAndReusesReturnedOnes()
    {
        Start("demo");
        GameObject prefab = new GameObject("Pooled");
        prefab.SetActive(false);
        GameObject holder = new GameObject("Pool");
        // Both objects stay inactive while the pool's fields are set, so the pool fills from them
        // only when the holder is activated.
        holder.SetActive(false);
        ObjectPool pool = holder.AddComponent<ObjectPool>();
        pool.m_prefab = prefab;
        pool.m_pool = new GameObject[0];
        pool.reallocationSize = 5;
        holder.SetActive(true);
        GameObject[] first = pool.m_pool;
        GameObject[] taken = Enumerable.Range(0, 6).Select(_ => pool.GetNext()).ToArray();
        // Activation makes the first 5 objects. The sixth request grows the pool by another 5 to
        // 10, and the first five handed out are the original ones in order.
        Assert.Equal(first, taken.Take(5));
        Assert.Equal(10, pool.m_poolSize);
        Assert.All(taken, o => Assert.True(o.activeSelf));
        pool.ResetAll();
        // ResetAll gives every object back, so ten requests hand out all ten in pool order without
        // growing.
        Assert.Equal(pool.m_pool, Enumerable.Range(0, 10).Select(_ => pool.GetNext()).OrderBy(o => Array.IndexOf(pool.m_pool, o)));
        // Each one given back, from the last, is found; so is the one just handed out, given back at once.
        foreach (GameObject returned in pool.m_pool.Reverse())
            for (int twice = 0; twice < 2; twice++)
            {
                returned.SetActive(false);
                // Switching an object off makes it free again, so the next request returns exactly
                // that one.
                Assert.Same(returned, pool.GetNext());
            }
        Assert.Equal(10, pool.m_poolSize);
        // The pool size stays 10, and every pooled object remains a child of the holder.
        Assert.All(pool.m_pool, o => Assert.Same(holder.transform, o.transform.parent));
    }
}
