/*
 * Exercises the game scene the way a player would: it starts the scene with saved values, drags to
 * pull and release the bow, waits for the flight, taps buttons, then checks saved values, UI texts
 * and scene objects. GameTest holds the shared moves, and its StartWith and LastAction let a test
 * seed PlayerPrefs before the scene's own start code reads them. Each test begins from a fresh
 * engine through SceneTest, and the player cohort is read from an environment variable that a test
 * sets before Start. Tests that set cohort or translations rely on them being cleared afterwards,
 * since tests run one at a time.
 */
using System;
using System.Globalization;
using System.Linq;
using Lean.Localization;
using UnityEngine;
using Xunit;

/// <summary>Shared moves of the game scene's tests.</summary>
public abstract class GameTest : SceneTest
{
    protected static void Shoot(float seconds = 15f)
    {
        // A drag of 150 down is the full pull. Fifteen seconds is enough for such a flight to land
        // and show GameOver, as the first test checks.
        Commands.Drag(0, -150);
        Commands.Wait(seconds);
    }

    /// <summary>A target across the arrow's flat stretch (height 5 up to z 125), x off its path.</summary>
    protected static void PlaceTarget(float x)
    {
        Target t = UnityEngine.Object.Instantiate(LevelManager.instance.TargetPrefab);
        t.transform.position = new Vector3(x, 5f, 100f);
    }

    /// <summary>
    /// The ints are written before setup runs, so a setup action can read or overwrite them.
    /// </summary>
    protected static void StartWith(Action setup, params (string key, int value)[] prefs) =>
        Commands.Start("game", null, () =>
        {
            foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
            setup();
        });

    /// <summary>
    /// Writes the last-action time as a UTC moment that many seconds back, in the invariant
    /// culture. For example, 7200 is two hours, which the offline-income tests expect to pay 24
    /// gold at idle level 1.
    /// </summary>
    protected static Action LastAction(double secondsAgo) =>
        () => PlayerPrefs.SetString(PassiveGeneration.PLAYER_PREFS_LAST_ACTION, DateTime.UtcNow.AddSeconds(-secondsAgo).ToString(CultureInfo.InvariantCulture));

    /// <summary>
    /// Throws if the named text is missing or not a whole number, which fails the test at that
    /// point.
    /// </summary>
    protected static int Int(string text) => int.Parse(Text(text));

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);

    protected static bool Shows(string part) => Commands.Print().Contains(part);

    protected static void Open(string button)
    {
        Assert.True(Commands.Tap(button));
        // The 0.6 second wait lets the tapped panel finish opening or closing before the next
        // check reads the scene.
        Commands.Wait(0.6f);
    }

    /// <summary>
    /// Instantiated skins carry Unity's "(Clone)" suffix; it is removed so the result can be
    /// compared with a skin id such as "ARROW".
    /// </summary>
    protected static string Skin() => GameManager.instance.CurrentPlayer.GetComponentInChildren<Skin>().name.Replace("(Clone)", "");
}

public class GameTests : GameTest
{
    [Fact]
    public void PullDownShootsLandsAndEndsTheRun()
    {
        Start("game");
        Assert.Equal("0", Text("Gold"));
        Commands.Drag(0, -150);
        Commands.Wait(15);
        // After 15 seconds the arrow must be stuck in the ground (planted) and the run must be
        // over.
        Assert.True(GameManager.instance.CurrentPlayer._planted);
        Assert.True(Visible("GameOver"));
        Assert.True(Commands.Tap("Collect"));
        // The shown gold must match the saved Golds after collecting, and the run must have earned
        // something.
        Assert.Equal(PlayerPrefsGolds(), int.Parse(Text("Gold")));
        Assert.True(PlayerPrefsGolds() > 0);
    }

    static int PlayerPrefsGolds() => UnityEngine.PlayerPrefs.GetInt("Golds");

    [Fact]
    public void HomeShowsGoldUpgradeCostsAndTargetBar()
    {
        // With first_launch set, the launch count is expected to end at 2 and the first_launch key
        // to be removed.
        Start("game", ("first_launch", 1));
        Assert.True(Visible("Home") && !Visible("GameOver") && !Visible("OfflineIncome") && !Shows("UpgradeBonus"));
        Assert.Equal((2, false), (Pref("VoodooSauce_AppLaunchCount"), PlayerPrefs.HasKey("first_launch")));
        Assert.Equal("0", Text("Gold"));
        // At level 1 both upgrades cost 12. The strength upgrade button still shows as off,
        // because 0 gold can't pay for it.
        Assert.Equal(("12", "1", "12"), (Text("StrengthCost"), Text("StrengthLevel"), Text("IdleCost")));
        Assert.True(Shows("[UpgradeStrength (off)]"));
        Assert.Equal(("1", "35", "reach 35 to level up"), (Text("Level"), Text("BarGoal"), Text("NextLevel")));
        Assert.Equal("1 / 6", Text("SkinProgressText"));
        Assert.Equal("ARROW", Skin());
    }

    [Fact]
    public void HalfPullAimsFliesHalfAsFarAndSavesTheBest()
    {
        Start("game");
        // A 75 pull is half the full 150, so the bow's gauge reads 0.5 and the aim line points
        // straight ahead (x 0.0) while the drag is held.
        string held = Commands.Drag(0, -75);
        Assert.Contains("Gauje 0.5", held);
        Assert.Contains("aim to (0.0,", held);
        Assert.False(GameManager.instance.Visee.enabled);
        Commands.Wait(1);
        int early = Int("Score");
        Assert.True(early > 0 && !Visible("Home"));
        Commands.Wait(10);
        Assert.True(Int("Score") > early);
        float z = GameManager.instance.CurrentPlayer.transform.position.z;
        // A half pull lands between z 110 and 125, against about 250 for the full pull in the
        // leaderboard test. Best stores the distance in tens: z 118 gives 12.
        Assert.InRange(z, 110f, 125f);
        Assert.Equal(Mathf.RoundToInt(z / 10f), Pref("Best"));
        // With no target hit, the multiplier is 1, so gold won equals the score.
        Assert.Equal(Text("Score"), Text("GoldWon"));
    }

    /// <summary>A placed target at z 100, or with none the scene's golden target at (0, 1, 150).</summary>
    [Theory]
    [InlineData(1f, -150f, 2, "X2")]
    [InlineData(0f, -150f, 4, "X4 PERFECT")]
    [InlineData(null, -120f, 5, "X5")]
    [InlineData(null, -100f, 10, "X10 PERFECT")]
    public void TargetCentreAndGoldenTargetMultiplyTheGold(float? x, float pull, int multiplier, string panel)
    {
        Start("game");
        // The scene always has a golden target at z 150. A pull of 120 or 100 reaches it, and the
        // other rows place a normal target at z 100 instead.
        Assert.Contains("targets ahead (0.0, 1.0, 150.0) gold", Commands.Print());
        if (x.HasValue) PlaceTarget(x.Value);
        Commands.Drag(0, pull);
        Commands.Wait(15);
        int score = Int("Score");
        Assert.Equal(score * multiplier, Int("GoldWon"));
        // The panel line is the score followed by the multiplier label. For example, score 12 with
        // the target hit at its centre prints "ScorePanel 12 X4 PERFECT at".
        Assert.Contains(("ScorePanel " + score + " " + panel).Trim() + " at", Commands.Print());
    }

    [Theory]
    [InlineData("Collect", 1)]
    [InlineData("DoubleVideo", 2)]
    public void GoldWonIsCollectedOrDoubledByAVideo(string button, int factor)
    {
        Start("game", ("Golds", 5));
        Shoot();
        int won = Int("GoldWon");
        Assert.True(Commands.Tap(button));
        // Worked example: starting from 5 gold and winning 12, Collect saves 17 and DoubleVideo
        // saves 29.
        Assert.Equal(5 + won * factor, Pref("Golds"));
        Assert.Equal(Pref("Golds").ToString(), Text("Gold"));
        Assert.True(Visible("Home") && !Visible("GameOver"));
        Commands.Drag(0, -150);
        // Once the reward is taken, Home is back and a new pull starts the next run at once.
        Assert.True(GameManager.instance.Started);
    }

    [Fact]
    public void StrengthAndIdleUpgradesSpendGoldAndRaiseTheirEffect()
    {
        StartWith(LastAction(7200), ("Golds", 100));
        // Two hours at idle level 1 pays 24, so the upgrades start from 124 gold.
        Commands.Tap("CollectIncome");
        Assert.True(Commands.Tap("UpgradeStrength"));
        // Strength costs 12 at level 1, so 124 drops to 112 and the level becomes 2. The next
        // strength level costs 30.
        Assert.Equal((2, 100 + 24 - 12), (Pref("Level"), Pref("Golds")));
        Assert.Equal(("2", "30", "112"), (Text("StrengthLevel"), Text("StrengthCost"), Text("Gold")));
        Assert.True(Commands.Tap("UpgradeIdle"));
        // Idle also costs 12, which brings gold back to 100.
        Assert.Equal((2, 100), (Pref("LevelIdle"), Pref("Golds")));
        Assert.Equal(("2", "30"), (Text("IdleLevel"), Text("IdleCost")));
        // The last-action time is moved back two hours while the game is paused. After the resume,
        // the offer shows 60, which is two hours at idle level 2, up from 24 at level 1.
        Commands.Pause();
        PlayerPrefs.SetString(PassiveGeneration.PLAYER_PREFS_LAST_ACTION, DateTime.UtcNow.AddHours(-2).ToString());
        Commands.Resume();
        Assert.Equal("60", Text("OfflineAmount"));
        Commands.Tap("CollectIncome");
        Shoot();
        // A full pull at strength 2 lands between z 290 and 300.
        Assert.InRange(GameManager.instance.CurrentPlayer.transform.position.z, 290f, 300f);
    }

    [Theory]
    [InlineData("CollectIncome", 24)]
    [InlineData("DoubleIncome", 48)]
    public void OfflineIncomeIsOfferedAtStartThenCollectedOrDoubled(string button, int gold)
    {
        StartWith(LastAction(7200));
        Assert.Equal("24", Text("OfflineAmount"));
        Commands.Drag(0, -150);
        // The income popup blocks play, so a pull while it is open starts no run.
        Assert.False(GameManager.instance.Started);
        Assert.True(Commands.Tap(button));
        Assert.False(Visible("OfflineIncome"));
        Assert.Equal(gold, Pref("Golds"));
        Assert.Equal(gold.ToString(), Text("Gold"));
    }

    [Fact]
    public void TimeWarpBoughtWithDiamondsPaysItsHoursOfIdleIncome()
    {
        Start("game", ("Diamonds", 20));
        Open("Shop");
        Open("ShopTabTimeWarp");
        Assert.True(Shows("Amount: 2h") && Shows("Amount: 1d") && Shows("Title: Time warp"));
        Assert.True(Commands.Tap("Buy"));
        // The first time-warp item costs 5 of the 20 diamonds and offers two hours of idle income,
        // 24 gold at idle level 1.
        Assert.Equal(("24", "15"), (Text("OfflineAmount"), Text("Diamonds")));
        Commands.Tap("CollectIncome");
        Assert.Equal(24, Pref("Golds"));
    }

    [Fact]
    public void ShopTabsListItemsAndDiamondsBuyAMultiplier()
    {
        Start("game", ("Diamonds", 10));
        Assert.False(Shows("[Buy]"));
        Open("Shop");
        // The default tab lists exactly three buyable items. The diamonds count and the multiplier
        // line are also shown.
        Assert.True(Shows("Amount: x10") && Shows("Amount: x50") && Shows("[Buy#3]") && !Shows("[Buy#4]"));
        Assert.Equal(("10", "Current multiplier bonus : x1"), (Text("Diamonds"), Text("CurrentMultiplier")));
        Open("ShopTabMultipliers");
        Assert.True(Shows("Title: Rewards") && Shows("Amount: x3") && Shows("Price: 25") && !Shows("[Buy#3]"));
        // The multipliers tab's first Buy takes all 10 diamonds and raises the bonus from x1 to
        // x2, which then doubles a run's gold.
        Assert.True(Commands.Tap("Buy"));
        Assert.Equal(("0", "Current multiplier bonus : x2"), (Text("Diamonds"), Text("CurrentMultiplier")));
        Assert.Equal(0, Pref("Diamonds"));
        Open("ShopClose");
        // Closing the shop removes every Buy button from the scene.
        Assert.False(Shows("[Buy]"));
        Shoot();
        Assert.Equal(Int("Score") * 2, Int("GoldWon"));
    }

    [Theory]
    [InlineData("diamonds50", 50, true)]
    [InlineData("com.pridato.flyingarrow.iap.noads", 0, false)]
    [InlineData("unknown", 0, true)]
    public void StoreDeclinesAndRestoresNothingUntilItReportsASale(string product, int diamonds, bool adsShown)
    {
        Start("game");
        Open("Shop");
        // The three buy buttons and Restore all respond, yet none of them adds diamonds or removes
        // ads until a purchase completes.
        foreach (string b in new[] { "Buy", "Buy#2", "Buy#3", "Restore" }) Assert.True(Commands.Tap(b));
        Open("NoAds");
        Assert.Equal("0", Text("Diamonds"));
        Assert.True(Visible("NoAds"));
        // A completed purchase of the diamonds product adds 50 diamonds. The no-ads product id
        // hides NoAds and makes the player premium, and an unknown id changes nothing.
        IAPManager.instance.OnPurchaseComplete(product);
        Commands.Wait(0.1f);
        Assert.Equal(diamonds.ToString(), Text("Diamonds"));
        Assert.Equal(diamonds, Pref("Diamonds"));
        Assert.Equal(adsShown, Visible("NoAds"));
        Assert.Equal(!adsShown, VoodooSauce.IsPremium());
    }

    [Fact]
    public void SkinListEquipsUnlockedSkinsAndHelpsWithLockedOnes()
    {
        Start("game", ("UNLOCKED_SKIN_PENCIL", 1));
        Open("Skins");
        // Having ARROW and PENCIL unlocked out of six skins gives "2/6". The next skin is promised
        // at level 2.
        Assert.Equal(("-", "2/6", "reach level 2 to unlock the next arrow"), (Text("SkinsSign"), Text("SkinCounter"), Text("SkinCounterDescription")));
        Assert.True(Shows("[Skin#6]") && Shows("SkinLevel: Level 2") && !Shows("SkinLevel: Level 3"));
        Commands.Drag(0, -150);
        // While the skin list is open, a pull doesn't start a run.
        Assert.False(GameManager.instance.Started);
        Open("Skin#3");
        // Tapping an unlocked skin saves it as current at once. The model swap is checked after a
        // short wait.
        Assert.Equal("PENCIL", PlayerPrefs.GetString(InventoryManager.CURRENT_SKIN));
        Commands.Wait(0.1f);
        Assert.Equal("PENCIL", Skin());
        Assert.False(Shows("HelpText"));
        // Skin#2 is BAMBOO, which is still locked. Tapping it opens a help popup with its icon and
        // leaves the equipped skin unchanged.
        Open("Skin#2");
        Assert.True(Shows("HelpText: Level up to unlock this arrow"));
        Assert.Equal("BAMBOO", Find<UnityEngine.UI.Image>("HelpIcon").sprite.name);
        Assert.Equal("PENCIL", Skin());
        Open("HelpClose");
        Assert.False(Shows("HelpText"));
        Open("Skins");
        // Tapping Skins a second time closes the list.
        Assert.False(Shows("[Skin]"));
    }

    [Fact]
    public void ReachingTheGoalUnlocksTheNextSkinWithADiamondAndPopUps()
    {
        Start("game", ("Level", 5));
        Shoot();
        // At strength level 5, a full shot scores at least the 35 needed at player level 1, so
        // collecting levels up.
        Assert.True(Int("Score") >= 35);
        Commands.Tap("Collect");
        Assert.Equal("Level 2", Text("LevelUpText"));
        Assert.Equal("BAMBOO", Find<UnityEngine.UI.Image>("LevelUpIcon").sprite.name);
        Assert.True(Visible("UnlockPopup"));
        Assert.Equal("BAMBOO", Find<UnityEngine.UI.Image>("UnlockIcon").sprite.name);
        // The level-up unlocks BAMBOO, grants one diamond and moves the skin progress to level 2.
        // The next goal becomes 50.
        Assert.Equal((1, 1, 2), (Pref("Diamonds"), Pref("UNLOCKED_SKIN_BAMBOO"), Pref("SkinProgressLevel")));
        Assert.Equal(("2", "50"), (Text("Level"), Text("BarGoal")));
        // Equip puts on the new skin and closes the level-up popup. The unlock popup stays open
        // until UnlockClose is tapped.
        Assert.True(Commands.Tap("Equip"));
        Assert.False(Visible("LevelUp"));
        Commands.Wait(0.1f);
        Assert.Equal("BAMBOO", Skin());
        Assert.True(Commands.Tap("UnlockClose"));
        Assert.False(Visible("UnlockPopup"));
    }

    [Fact]
    public void GoldenVideoGivesAFullCounterOfGoldenRuns()
    {
        Start("game");
        // The rewarded golden button is switched on by hand so the test can tap it.
        UIManager.instance.RewardedGoldenButton.SetActive(true);
        Assert.True(Commands.Tap("GoldenVideo"));
        Assert.False(Visible("GoldenVideo"));
        // The video turns golden mode on with a counter of 5 runs, shows "X5" and gives the bow
        // its golden texture.
        Assert.Equal((1, 5, "X5", "BowGolden"), (Pref("Golden"), Pref("GoldenCount"), Text("GoldenCount"), GameManager.instance.Bow.material.mainTexture.name));
        Shoot();
        Assert.Equal(Int("Score") * 2, Int("GoldWon"));
    }

    [Theory]
    [InlineData(3)]
    [InlineData(1)]
    public void GoldenArrowDoublesGoldAndCountsDownItsRuns(int count)
    {
        // The setup runs after the ints are saved, so ROCKET becomes the current skin alongside
        // the golden prefs.
        StartWith(() => PlayerPrefs.SetString(InventoryManager.CURRENT_SKIN, "ROCKET"), ("Golden", 1), ("GoldenCount", count), ("UNLOCKED_SKIN_ROCKET", 1));
        Assert.Equal("X" + count, Text("GoldenCount"));
        // Counter icons up to the remaining count are white and the next one is not. With count 3,
        // GoldenArrow3 is white and GoldenArrow4 is dimmed.
        Assert.Equal(Color.white, Find<UnityEngine.UI.Image>("GoldenArrow" + count).color);
        Assert.NotEqual(Color.white, Find<UnityEngine.UI.Image>("GoldenArrow" + (count + 1)).color);
        Assert.Equal("BowGolden", GameManager.instance.Bow.material.mainTexture.name);
        Shoot();
        Assert.Equal(Int("Score") * 2, Int("GoldWon"));
        // A golden run doubles gold and shows "X2" on the score panel.
        Assert.Contains("X2 at", Commands.Print());
        Commands.Tap("Collect");
        Commands.Wait(0.1f);
        // Collecting uses up one golden run.
        Assert.Equal(count - 1, Pref("GoldenCount"));
        if (count > 1)
        {
            // With 3 runs, 2 remain, so the counter reads "X2" and the third icon is dimmed.
            Assert.Equal("X2", Text("GoldenCount"));
            Assert.NotEqual(Color.white, Find<UnityEngine.UI.Image>("GoldenArrow3").color);
            return;
        }
        // With 1 run, the last one is spent: the counter hides, golden mode is switched off, the
        // bow goes back to its classic texture and the skin resets to ARROW.
        Assert.False(Visible("GoldenCounter"));
        Assert.Equal((0, "BowClassic", "ARROW"), (Pref("Golden"), GameManager.instance.Bow.material.mainTexture.name, Skin()));
    }

    [Fact]
    public void ArrowBonusCohortBuysBonusesWhoseClonesTakeOverAMiss()
    {
        Environment.SetEnvironmentVariable("PLAYER_COHORT", "ArrowBonus");
        Start("game", ("Golds", 400));
        // No bonus exists before the first bonus upgrade is bought.
        Assert.Null(Find<Bonus>());
        Assert.True(Commands.Tap("UpgradeBonus"));
        // The first bonus level costs 350 of the 400 gold. The next level's cost is shown in short
        // form as "1.2K".
        Assert.Equal((1, 50, "1.2K"), (Pref("LevelBonus"), Pref("Golds"), Text("BonusCost")));
        Bonus bonus = Find<Bonus>();
        // The bonus is moved onto the full shot's flat path, where the arrow passes at height 5,
        // so the arrow picks it up within the first second.
        bonus.transform.position = new Vector3(0f, 5f, 50f);
        Player first = GameManager.instance.CurrentPlayer;
        // Seeding the engine's random generator fixes where the clones fly, so the printed clone
        // position starts with 0.3.
        UnityEngine.Random.InitState(4);
        Commands.Drag(0, -150);
        Commands.Wait(1);
        Assert.True(bonus.hasBeenTaken);
        Assert.Contains("clones (0.3,", Commands.Print());
        Commands.Wait(10);
        Player clone = GameManager.instance.CurrentPlayer;
        Assert.NotEqual(first, clone);
        // After landing, a different player, no longer marked as a clone, is the current one. Both
        // the first arrow and that player are planted. The multiplier stays 1.
        Assert.True(first._planted && clone._planted && !clone.IsClone);
        Assert.Equal(Int("Score"), Int("GoldWon"));
    }

    [Fact]
    public void GroundAndTargetsStreamAheadOfALongFlight()
    {
        Start("game", ("Level", 20));
        // At level 20, the ground is laid to z 1800 at the start. The flight then extends it to z
        // 2100.
        Assert.Contains("ground to z 1800", Commands.Print());
        Shoot(12);
        Assert.InRange(Int("Score"), 110, 125);
        Assert.Contains("ground to z 2100 |", Commands.Print());
        float[] starts = EngineHost.GameObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Pattern>())
            .Where(p => p != null).Select(p => p.transform.position.z).OrderBy(z => z).ToArray();
        // Ground patterns are 300 apart. The seven active ones start at z 0 through 1800, so the
        // one at 1800 reaches the new 2100 edge.
        Assert.Equal(new[] { 0f, 300f, 600f, 900f, 1200f, 1500f, 1800f }, starts);
        Assert.True(EngineHost.GameObjects.Count(g => g.GetComponent<Target>() != null && g.transform.position.z > 1650f) >= 9);
    }

    [Fact]
    public void MapWorldCohortLaysTheBestScoresWorldAndFillsTheMap()
    {
        Environment.SetEnvironmentVariable("PLAYER_COHORT", "MapWorld");
        Start("game", ("Best", 350));
        // A best of 350 makes the run start in world 2, and every active pattern is a World2 copy.
        Assert.Contains("ground to z 900, world 2", Commands.Print());
        Assert.All(EngineHost.GameObjects.Where(g => g.activeInHierarchy && g.GetComponent<Pattern>() != null), g => Assert.Equal("World2(Clone)", g.name));
        Assert.Contains("World1Line 1 | World2Line 1 | World3Line 0.17 | World4Line 0 |", Commands.Print());
        // The map fills worlds 1 and 2, fills part of world 3 and marks its point in yellow. World
        // 4 stays unmarked.
        Assert.Equal(Color.yellow, Find<UnityEngine.UI.Image>("World3Point").color);
        Assert.NotEqual(Color.yellow, Find<UnityEngine.UI.Image>("World4Point").color);
    }

    [Fact]
    public void SettingsOpenTheLeaderboardWhichSignsInReportsAndShowsTheBoard()
    {
        Start("game", ("Best", 7));
        Assert.False(Shows("[Leaderboard]"));
        Open("Settings");
        Assert.True(Shows("[Leaderboard]"));
        Assert.True(Commands.Tap("Leaderboard"));
        // The first tap signs in, reports the best of 7 and shows the board. The log lines are
        // compared in order.
        Assert.Equal(new[] { "Authenticated", "Score reported : True", "Leaderboards:", "  com.pridato.flyingarrow.leaderboard: 1. Player 7" }, Log);
        Open("Settings");
        Assert.False(Shows("[Leaderboard]"));
        Shoot();
        Log.Clear();
        Open("Settings");
        Commands.Tap("Leaderboard");
        // Once signed in, a later tap only shows the board, now with the full shot's best of 25.
        Assert.Equal(new[] { "Leaderboards:", "  com.pridato.flyingarrow.leaderboard: 1. Player 25" }, Log);
    }

    [Theory]
    [InlineData(0f, true)]
    [InlineData(5f, false)]
    public void TenTapsWithinFiveSecondsOpenTheDebugWindowWhoseModesAimSteerAndHideHome(float pause, bool opens)
    {
        Start("game");
        // A pause of 0 spreads the ten taps over 1.6 seconds, which opens the window. A 5 second
        // pause after the fifth tap stretches them to 6.6 seconds, which does not.
        Assert.Equal(opens, DebugWindow(pause));
        if (!opens) return;
        DebugWindow(0, "ModeGuide");
        Assert.False(Visible("DebugPopup"));
        // In guide mode, the aim line points against the drag: a drag of 60 to the right aims to x
        // -1.6.
        Assert.Contains("aim to (-1.6,", Commands.Drag(60, -150));
        Commands.Wait(15);
        Commands.Tap("Collect");
        DebugWindow(0, "ModeControle", "HideUIOn");
        // In control mode, no aim line is shown. A sideways drag after release steers the arrow,
        // which lands between x 3 and 6.
        Assert.DoesNotContain("aim to", Commands.Drag(0, -150));
        Commands.Wait(0.5f);
        Commands.Drag(150, 0);
        Commands.Wait(15);
        Assert.InRange(GameManager.instance.CurrentPlayer.transform.position.x, 3f, 6f);
        Commands.Tap("Collect");
        // With HideUIOn, Home stays hidden after collecting.
        Assert.False(Visible("Home"));
        DebugWindow(0, "ModePlain", "HideUIOff");
        Commands.Drag(0, -150);
        Commands.Wait(0.5f);
        Commands.Drag(150, 0);
        Commands.Wait(15);
        // Plain mode ignores the sideways drag, so the arrow lands at x 0. With HideUIOff, Home
        // comes back.
        Assert.Equal(0f, GameManager.instance.CurrentPlayer.transform.position.x);
        Commands.Tap("Collect");
        Assert.True(Visible("Home"));
    }

    /// <summary>Ten taps on DebugTaps (a pause after the fifth), then the window's buttons and DebugClose.</summary>
    static bool DebugWindow(float pause, params string[] buttons)
    {
        for (int i = 0; i < 10; i++)
        {
            Commands.Tap("DebugTaps");
            // The wait after the fifth tap is the pause. Every other gap is 0.2 seconds.
            Commands.Wait(i == 4 ? pause : 0.2f);
        }
        bool opened = Visible("DebugPopup");
        foreach (string button in buttons.Append("DebugClose")) Commands.Tap(button);
        // True only if the window opened and DebugClose then shut it. The mode buttons are tapped
        // before the close.
        return opened && !Visible("DebugPopup");
    }

    [Fact]
    public void TextsUseTheLanguagesPhrasesWhenItHasThem()
    {
        string[] phrases = { "_NEXT_LEVEL_PHRASE", "_PULL_TO_SHOOT", "_NEXT_SKIN_PHRASE", "_SHOP_CURRENT_MULTIPLIER", "_SHOP_REWARDS" };
        string[] texts = { "atteins {X}", "Tire", "niveau {X}", "bonus x{X}", "Gains" };
        try
        {
            // Translations are set before Start so the scene's texts pick them up, with {X}
            // replaced by the value. For example, "atteins {X}" becomes "atteins 35".
            for (int i = 0; i < phrases.Length; i++) LeanLocalization.SetTranslation(phrases[i], texts[i]);
            Start("game");
            Assert.Equal(("atteins 35", "Tire"), (Text("NextLevel"), Text("PullToShoot")));
            Open("Skins");
            Assert.Equal("niveau 2", Text("SkinCounterDescription"));
            Open("Skins");
            Open("Shop");
            Assert.Equal("bonus x1", Text("CurrentMultiplier"));
            Open("ShopTabMultipliers");
            Assert.Equal("Gains", Text("Title"));
        }
        finally
        {
            // Clearing the phrases in finally keeps them from leaking into later tests, even when
            // an assertion fails.
            foreach (string phrase in phrases) LeanLocalization.SetTranslation(phrase, null);
        }
    }
}
