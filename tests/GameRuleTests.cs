/*
 * Checks the game's rules end to end through the GameTest helpers. Each test seeds saved values as
 * name-value pairs, and at times the PLAYER_COHORT variable that the cohort stub reads. It then
 * starts the game scene and acts by dragging, tapping, waiting or calling a manager. Last, it
 * asserts on saved values, shown texts and object positions. Theories run one flow over several
 * cases, such as a refused and an accepted buy.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameRuleTests : GameTest
{
    [Theory]
    [InlineData(null, 150f)]
    [InlineData(null, 0f)]
    [InlineData("Shop", -150f)]
    [InlineData("Skins", -150f)]
    public void PushUpTapOrPullOverAnOpenListDoesNotShootButTheNextPullDoes(string open, float dy)
    {
        // The cases are a push 150 up, a plain tap, and a pull 150 down while the Shop or Skins
        // list is open. Each must leave the game unstarted on the home screen.
        Start("game");
        if (open != null) Open(open);
        Commands.Drag(0, dy);
        Commands.Wait(1);
        Assert.False(GameManager.instance.Started);
        Assert.True(Visible("Home"));
        if (open != null) Open(open);
        Commands.Drag(0, -150);
        Assert.True(GameManager.instance.Started);
    }

    [Fact]
    public void PullingToOneSideAimsAndShootsToTheOther()
    {
        Start("game");
        // A pull 75 to the right aims to a negative x. Ten seconds later the player stands near x
        // -30.
        Assert.Contains("aim to (-", Commands.Drag(75, -150));
        Commands.Wait(10);
        Assert.InRange(GameManager.instance.CurrentPlayer.transform.position.x, -35f, -25f);
    }

    [Theory]
    [InlineData(new[] { 1.5f, 0.25f }, false, 30f, 44)]
    [InlineData(new[] { 1.5f }, true, 30f, 76)]
    [InlineData(new float[0], true, 0f, 80)]
    public void GoldIsScoreTimesGlobalMultiplierRoundedUpThenGoldenArrowThenTarget(float[] multipliers, bool golden, float targetX, int gold)
    {
        StartWith(() => PlayerPrefsX.SetFloatArray("GlobalMultipliers", multipliers), ("Golden", golden ? 1 : 0), ("GoldenCount", 3));
        PlaceTarget(targetX);
        Shoot();
        Assert.Equal(gold, Int("GoldWon"));
    }

    [Theory]
    [InlineData(1, 11, "12", false)]
    [InlineData(40, 3300, "3.3K", true)]
    public void UpgradeCostGrowsWithLevelCapsItsFactorAndIsRefusedWhenGoldIsShort(int level, int golds, string cost, bool buys)
    {
        // At level 1 the cost shows 12 against 11 gold, so the button is off and nothing changes.
        // At level 40 it shows 3.3K, and 3300 gold buys it exactly: gold drops to 0 and the level
        // to 41.
        Start("game", ("Level", level), ("Golds", golds));
        Assert.Equal(cost, Text("StrengthCost"));
        Assert.Equal(!buys, Shows("[UpgradeStrength (off)]"));
        UpgradeManager.instance.UpgradeStrength();
        Assert.Equal((buys ? level + 1 : level, buys ? 0 : golds), (Pref("Level"), Pref("Golds")));
        Assert.Equal(buys ? "0" : golds.ToString(), Text("Gold"));
    }

    [Theory]
    [InlineData(50d, null)]
    [InlineData(3 * 86400d, "187.2K")]
    public void OfflineIncomeNeedsOverAMinuteAwayAndIsCappedAtOneDay(double secondsAgo, string amount)
    {
        // The away time comes from LastAction(secondsAgo). Fifty seconds gives no pop-up and a
        // null amount, while three days with LevelIdle 100 give 187.2K.
        StartWith(LastAction(secondsAgo), ("LevelIdle", 100));
        Assert.Equal(amount != null, Visible("OfflineIncome"));
        Assert.Equal(amount, Text("OfflineAmount"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LeavingSavesTheTimeOnceAndComingBackOffersTheIncome(bool focus)
    {
        Start("game");
        Assert.False(PlayerPrefs.HasKey(PassiveGeneration.PLAYER_PREFS_LAST_ACTION));
        // focus picks the way out: losing focus (Focus gets the negation) or pausing. A true
        // argument means leaving.
        Action<bool> away = b => { if (focus) EngineHost.Focus(!b); else EngineHost.Pause(b); };
        away(true);
        Assert.InRange((DateTime.UtcNow - DateTime.Parse(PlayerPrefs.GetString(PassiveGeneration.PLAYER_PREFS_LAST_ACTION), CultureInfo.InvariantCulture)).TotalSeconds, 0, 2);
        // Backdated two hours and written in the invariant culture's month-first form, the form
        // the check above parses.
        string earlier = DateTime.UtcNow.AddHours(-2).ToString(CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(PassiveGeneration.PLAYER_PREFS_LAST_ACTION, earlier);
        // Meanwhile the device was set to Thai: day first, Buddhist years.
        CultureInfo device = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        // Coming back under th-TH must still read that month-first time and offer 24. The finally
        // restores the culture even if coming back throws, so later tests keep the device culture.
        try { away(false); } finally { CultureInfo.CurrentCulture = device; }
        Assert.Equal("24", Text("OfflineAmount"));
        away(true);
        // Leaving a second time keeps the backdated value rather than writing a new time.
        Assert.Equal(earlier, PlayerPrefs.GetString(PassiveGeneration.PLAYER_PREFS_LAST_ACTION));
    }

    [Fact]
    public void DiamondPurchaseIsRefusedWhenDiamondsAreShort()
    {
        Start("game", ("Diamonds", 9));
        Open("Shop");
        Open("ShopTabMultipliers");
        // The tap lands on Buy, yet with 9 diamonds the shown counts, the saved diamonds and the
        // multipliers all stay unchanged.
        Assert.True(Commands.Tap("Buy"));
        Assert.Equal(("9", "Current multiplier bonus : x1"), (Text("Diamonds"), Text("CurrentMultiplier")));
        Assert.Equal(9, Pref("Diamonds"));
        Assert.False(PlayerPrefs.HasKey("GlobalMultipliers"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CloneDoesNotTakeOverWhenItLandsFirstOrTheArrowHitsATarget(bool hit)
    {
        Environment.SetEnvironmentVariable("PLAYER_COHORT", "ArrowBonus");
        Start("game", ("LevelBonus", 1));
        Find<Bonus>().transform.position = new Vector3(0f, 5f, 50f);
        Player first = GameManager.instance.CurrentPlayer;
        if (hit) PlaceTarget(0f);
        // A fixed seed, 4 with a target and 1 without, makes the shot's random outcome the same on
        // every run.
        UnityEngine.Random.InitState(hit ? 4 : 1);
        Shoot();
        Assert.Equal(first, GameManager.instance.CurrentPlayer);
        Assert.True(Int("GoldWon") > Int("Score") * (hit ? 4 : 1) + 10);
    }

    [Fact]
    public void UnlockPopUpsQueueOnTheMenuOnePerClose()
    {
        Start("game", ("SkinProgressLevel", 5), ("StartDiamondsGiven", 1));
        // Each skin comes in turn: 0.4 s on, the pop-up shows it and it is saved as unlocked.
        // Closing the pop-up hides it before the next one.
        foreach (string skin in new[] { "BAMBOO", "PENCIL", "CARROT", "SWORD" })
        {
            Commands.Wait(0.4f);
            Assert.Equal((1, skin), (Pref("UNLOCKED_SKIN_" + skin), Icon("UnlockIcon")));
            Assert.True(Commands.Tap("UnlockClose"));
            Assert.False(Visible("UnlockPopup"));
        }
        Commands.Wait(0.4f);
        Assert.False(Visible("UnlockPopup"));
        Assert.Equal(12f, Find<BasicUnlockNotification>().transform.position.y);
    }

    [Fact]
    public void UnlockNotificationsQueueOffTheMenuAndTheirPopUpsFollowOnIt()
    {
        Start("game", ("Level", 20));
        // Off the menu, the unlocks come as notifications, the first at y 8, and no pop-up shows.
        // Once IsOnMenu is set back, the held pop-ups appear in order, one per close.
        InventoryManager.instance.IsOnMenu = false;
        Shoot(14);
        Commands.Tap("Collect");
        Commands.Wait(0.3f);
        Assert.Equal(8f, Find<BasicUnlockNotification>().transform.position.y);
        Assert.Equal("BAMBOO", Find<BasicUnlockNotification>().IconRenderer.sprite.name);
        Assert.True(Commands.Tap("Dismiss"));
        Assert.Equal("Level 3", Text("LevelUpText"));
        Commands.Wait(0.8f);
        Assert.Equal("PENCIL", Find<BasicUnlockNotification>().IconRenderer.sprite.name);
        Assert.False(Visible("UnlockPopup"));
        InventoryManager.instance.IsOnMenu = true;
        Commands.Wait(0.4f);
        Assert.Equal("BAMBOO", Icon("UnlockIcon"));
        Assert.True(Commands.Tap("UnlockClose"));
        Commands.Wait(0.4f);
        Assert.Equal("PENCIL", Icon("UnlockIcon"));
    }

    [Fact]
    public void LevelsPastTheLastSkinStillPayADiamondWithoutAPopUp()
    {
        Start("game", ("Level", 20), ("SkinProgressLevel", 6), ("StartDiamondsGiven", 1));
        // With SkinProgressLevel 6 the goal reads 110. After the level, progress is 7 and a
        // diamond is paid, no level-up pop-up shows, and the goal reads 125.
        Assert.Equal("110", Text("BarGoal"));
        Shoot(14);
        Commands.Tap("Collect");
        Assert.Equal((7, 1), (Pref("SkinProgressLevel"), Pref("Diamonds")));
        Assert.False(Visible("LevelUp"));
        Assert.Equal(("7", "125"), (Text("Level"), Text("BarGoal")));
    }

    [Theory]
    [InlineData(0, 0, "World1Line 0 |")]
    [InlineData(2000, 5, "World5Line 1 | World6Line 0 |")]
    public void WorldIsTheCountOfWorldDistancesBelowTheBest(int best, int world, string map)
    {
        Environment.SetEnvironmentVariable("PLAYER_COHORT", "MapWorld");
        Start("game", ("Best", best));
        // Best 0 gives world 0 and one line in World1. Best 2000 gives world 5, with lines in
        // World5 and World6. World1Point turns yellow once best is above 0.
        Assert.Contains("world " + world, Commands.Print());
        Assert.Contains(map, Commands.Print());
        Assert.Equal(best > 0 ? Color.yellow : Color.white, Find<Image>("World1Point").color);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    /// <summary>
    /// Gives null while UnlockPopup is hidden, so a check against a skin name then fails on the
    /// value.
    /// </summary>
    static string Icon(string name) => Visible("UnlockPopup") ? Find<Image>(name).sprite.name : null;
}
