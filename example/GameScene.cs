/*
 * Builds the game scene in code. It creates inactive prefab templates (arrow, targets, coin,
 * bonus, six ground patterns, skins, score panels, shop and skin slots) and assets such as skin
 * parameters, shop items, sprites, curves and gradients. Managers are created inactive through
 * Manager<T>, wired to those templates and to the UI, and activated together near the end. The
 * arrow is then instantiated and handed to the GameManager and the camera, and the canvas, also
 * built inactive, is activated last. The UI, Txt, Tmp, Img and Btn helpers place RectTransforms at
 * offsets from the parent's centre with fixed sizes. Nothing is kept between builds: each call
 * creates fresh objects and assets.
 */
using System;
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game scene as the engine would load it: managers, camera, arrow, prefabs, assets and the canvas,
/// wired as the scripts' fields and handlers imply.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The order here sets the order of the skins array. Only index 0 gets true as its first
    /// constructor flag.
    /// </summary>
    static readonly string[] SkinIds = { "ARROW", "BAMBOO", "PENCIL", "CARROT", "SWORD", "ROCKET" };

    public static void Build()
    {
        // An inactive root, so every template parented here stays dormant. Copies made with
        // Instantiate are unparented and run.
        Transform prefabs = Inactive("Prefabs").transform;

        Player arrowPrefab = Arrow(prefabs);
        Target target = NewTarget("Target", prefabs);

        // No collider on the coin: the stand-in resolves no contacts, so it would only cost sweeps.
        GameObject coin = Obj("Coin", prefabs);
        coin.AddComponent<Coin>();
        coin.AddComponent<Rigidbody>();

        // Tagged Bonus. Its 1.5-unit cube collider is a trigger.
        GameObject bonus = Obj("Bonus", prefabs, "Bonus");
        bonus.AddComponent<Bonus>();
        Box(bonus, Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f)).isTrigger = true;

        ParticleSystem perfectAnim = Obj("PerfectAnim", prefabs).AddComponent<ParticleSystem>();
        // This is the template GameManager receives as PerfectAnimPrefab.
        perfectAnim.gameObject.AddComponent<DisableParticlesOnComplete>();
        List<Pattern> patterns = new List<Pattern>();
        // Six ground sections of length 300. Each one's collider spans local z 0 to 300 and x -500
        // to 500, with its top face at y 0 (centre -0.5, height 1).
        for (int i = 0; i < 6; i++)
        {
            Pattern p = Obj("World" + i, prefabs).AddComponent<Pattern>();
            p.Size = 300f;
            p.Content = Obj("Content" + i, p.transform);
            // Patterns 0, 2 and 4 get a golden target; 1, 3 and 5 do not.
            if (i % 2 == 0)
            {
                // Every other pattern holds a golden target halfway along it, copied with the pattern.
                Target gold = NewTarget("GoldenTarget", p.Content.transform);
                gold.IsGold = true;
                gold.transform.localPosition = new Vector3(0f, 1f, 150f);
            }
            Box(p.gameObject, new Vector3(0f, -0.5f, 150f), new Vector3(1000f, 1f, 300f));
            patterns.Add(p);
        }

        SkinParameter skins = ScriptableObject.CreateInstance<SkinParameter>();
        skins.name = "Skins";
        skins.skins = new SkinParameter.Skin[SkinIds.Length];
        for (int i = 0; i < SkinIds.Length; i++)
        {
            Skin skin = Obj(SkinIds[i], prefabs).AddComponent<Skin>();
            // The attach point sits 0.5 behind the skin's origin.
            skin.stingAttach = Obj("StringAttach", skin.transform).transform;
            skin.stingAttach.localPosition = new Vector3(0f, 0f, -0.5f);
            // The first flag is true only for ARROW, and the second is false for all. Each skin
            // gets a sprite and a matching _locked sprite.
            skins.skins[i] = new SkinParameter.Skin(i == 0, false, SkinIds[i], skin.gameObject, Sprite(SkinIds[i]), Sprite(SkinIds[i] + "_locked"));
        }

        ShopScriptableObject shop = ScriptableObject.CreateInstance<ShopScriptableObject>();
        shop.name = "ShopSettings";
        // Two diamond IAPs, the no-ads IAP worth 0 diamonds, then two multipliers and two time
        // warps bought with diamonds.
        shop.Items = new List<ShopItem>
        {
            Iap("diamonds10", 10f, false),
            Iap("diamonds50", 50f, false),
            Iap("com.pridato.flyingarrow.iap.noads", 0f, true),
            ForDiamonds(ShopItem.REWARD.MULTIPLIER, 2f, 10),
            ForDiamonds(ShopItem.REWARD.MULTIPLIER, 3f, 25),
            ForDiamonds(ShopItem.REWARD.TIMEWARP, 2f, 5),
            ForDiamonds(ShopItem.REWARD.TIMEWARP, 24f, 20),
        };

        // The best panel differs only by its extra BEST label, and both are kept as templates
        // under Prefabs.
        ScorePanel scorePanel = Panel("ScorePanel", prefabs, false);
        ScorePanel bestPanel = Panel("ScorePanelBest", prefabs, true);
        ShopSlotUI shopSlot = ShopSlot(prefabs);
        SkinSlot skinSlot = SkinSlotPrefab(prefabs);

        // Managers, awake later in an order in which each Awake finds what it uses.
        GameManager gm = Manager<GameManager>("GameManager");
        ShopManager shopManager = Manager<ShopManager>("ShopManager");
        IAPManager iap = Manager<IAPManager>("IAPManager");
        InventoryManager inventory = Manager<InventoryManager>("InventoryManager");
        UpgradeManager upgrades = Manager<UpgradeManager>("UpgradeManager");
        UIManager ui = Manager<UIManager>("UIManager");
        SkinProgressManager progress = Manager<SkinProgressManager>("SkinProgressManager");
        PassiveGeneration passive = Manager<PassiveGeneration>("PassiveGeneration");
        LevelPooling pooling = Manager<LevelPooling>("LevelPooling");
        LevelManager level = Manager<LevelManager>("LevelManager");
        PoolingCoins coins = Manager<PoolingCoins>("PoolingCoins");
        SocialPlatformManager social = Manager<SocialPlatformManager>("SocialPlatformManager");
        FlagManager flags = Manager<FlagManager>("FlagManager");
        // Each manager stays inactive until the activation loop near the end of Build, so every
        // field assigned between here and there is set before its Awake.
        Migration migration = Manager<Migration>("Migration");

        gm.PlayerPrefab = arrowPrefab;
        gm.ScorePanelPrefab = scorePanel;
        gm.ScorePanelBestPrefab = bestPanel;
        gm.PerfectAnimPrefab = perfectAnim;
        // The aim line starts disabled. Commands prints its end point only while it is enabled and
        // holds points.
        gm.Visee = Obj("Aim", null).AddComponent<LineRenderer>();
        gm.Visee.enabled = false;
        gm.Bow = Obj("Bow", null).AddComponent<MeshRenderer>();
        // The bow sits 0.3 ahead of the arrow's start, which is (0, 1.5, 0).
        gm.Bow.transform.position = new Vector3(0f, 1.5f, 0.3f);
        gm.BowClassic = new Texture2D(4, 4) { name = "BowClassic" };
        gm.BowGolden = new Texture2D(4, 4) { name = "BowGolden" };
        // The classic texture is applied at start, and the golden one is kept for GameManager to
        // swap in.
        gm.Bow.material.mainTexture = gm.BowClassic;

        shopManager.Settings = shop;
        inventory.SkinParameter = skins;
        inventory.Unlocker = inventory.gameObject.AddComponent<InventoryUnlock>();
        level.TargetPrefab = target;
        level.BonusPrefab = bonus;
        level.Patterns = patterns;
        // Six thresholds, matching the six patterns and the six map lines built below. The last is
        // int.MaxValue.
        level.WorldDistances = new[] { 100, 300, 600, 1000, 1500, int.MaxValue };
        for (int i = 0; i < patterns.Count; i++)
        {
            // One pool per pattern, each created with an empty array and a reallocation size of 3.
            pooling.Pools.Add(Pool("Pool" + i, pooling.transform, patterns[i].gameObject, 3));
        }
        // The coin pool grows 30 at a time.
        coins.CoinPool = Pool("CoinPool", coins.transform, coin, 30);
        flags.Flags = new[] { Sprite("FlagRed"), Sprite("FlagBlue"), Sprite("FlagGreen") };

        GameObject cam = Obj("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        // The camera starts 1.5 above and 6 behind the arrow's start of (0, 1.5, 0); FollowTarget
        // gets the arrow at the end of Build.
        cam.transform.position = new Vector3(0f, 3f, -6f);
        FollowTarget follow = cam.AddComponent<FollowTarget>();

        GameObject canvas = Inactive("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080f, 1920f);
        Transform c = canvas.transform;

        // Top of the screen (children placed from the top edge): settings menu, target bar, score,
        // gold, golden counter, debug taps.
        Transform top = UI("Top", c, 0f, 960f, 1080f, 0f);
        Menu menu = UI("MenuContainer", top, -440f, -100f, 160f, 160f).gameObject.AddComponent<Menu>();
        ui.MenuContainer = (RectTransform)menu.transform;
        Button settings = Btn("Settings", menu.transform, 0f, 0f, null);
        // The listener is added here because TriggerMenu belongs to the Menu, which is created
        // after Btn would otherwise need it.
        settings.onClick.AddListener(menu.TriggerMenu);
        menu.SettingIcon = Img("SettingIcon", settings.transform, 0f, 0f).gameObject;
        menu.SettingContent = UI("SettingContent", menu.transform, 0f, -150f, 160f, 160f).gameObject;
        Image menuBack = Img("SettingBackground", menu.SettingContent.transform, 0f, 0f);
        Button leaderboard = Btn("Leaderboard", menu.SettingContent.transform, 0f, 0f, social.OpenLeaderBoard);
        menu.Icons = new[] { Img("LeaderboardIcon", leaderboard.transform, 0f, 0f) };
        menu.Backgrounds = new[] { menuBack };

        TargetBar bar = UI("TargetBar", top, 0f, -100f, 600f, 120f).gameObject.AddComponent<TargetBar>();
        ui.TargetBar = bar;
        bar.Level = Txt("Level", bar.transform, -350f, 0f);
        // Starts empty at fill 0. Commands treats any image that started below full as a gauge and
        // keeps printing it.
        bar.ScoreGauge = Img("BarGauge", bar.transform, 0f, 0f, 0f);
        bar.ScoreCounter = UI("ScoreCounter", bar.transform, 0f, 40f, 80f, 60f);
        bar.Score = Tmp("BarScore", bar.ScoreCounter, 0f, 0f);
        bar.BestCounter = UI("BestCounter", bar.transform, 0f, -40f, 80f, 60f);
        bar.BestCounterTxt = Tmp("BarBest", bar.BestCounter, 0f, 0f);
        bar.GoalCounter = Tmp("BarGoal", bar.transform, 350f, 0f);
        bar.NextLevelTxt = Txt("NextLevel", bar.transform, 0f, -90f);

        ui.Score = Txt("Score", top, 0f, -330f);
        // TopRight has zero size at x 540, the right edge, so the gold container sits 75 left of
        // it and 100 down from the top.
        ui.GoldContainer = UI("GoldContainer", UI("TopRight", top, 540f, 0f, 0f, 0f), -75f, -100f, 150f, 100f);
        ui.Gold = Txt("Gold", ui.GoldContainer, 0f, 0f);
        GoldenArrowCounter golden = UI("GoldenCounter", top, 0f, -450f, 400f, 100f).gameObject.AddComponent<GoldenArrowCounter>();
        ui.GoldenCounter = golden;
        golden.counterTxt = Txt("GoldenCount", golden.transform, -150f, 0f);
        golden.Arrows = new Image[5];
        for (int i = 0; i < golden.Arrows.Length; i++)
        {
            // Five arrows at x -50, 0, 50, 100 and 150 (i * 50 - 50).
            golden.Arrows[i] = Img("GoldenArrow" + (i + 1), golden.transform, i * 50f - 50f, 0f);
        }
        Btn("DebugTaps", top, 440f, -330f, ui.OpenDebugWindow);

        // Home: upgrades, skins, shop, no-ads, golden video, skin progress, map.
        GameObject home = UI("Home", c, 0f, 0f, 1080f, 1920f).gameObject;
        // Both fields hold the same Home object.
        ui.Home = ui.home = home;
        Transform h = home.transform;
        // Shows the English text until localization applies the _PULL_TO_SHOOT phrase.
        LeanLocalizedTextMeshPro pull = Tmp("PullToShoot", h, 0f, 150f, "Pull down and release to shoot").gameObject.AddComponent<LeanLocalizedTextMeshPro>();
        pull.PhraseName = "_PULL_TO_SHOOT";
        ui.textBestScoreHome = Txt("BestHome", h, 0f, 250f);
        upgrades.ClassicButtons = UI("ClassicButtons", h, 0f, -750f, 1080f, 200f).gameObject;
        // The classic group holds Strength and Idle. The group built next repeats them at the same
        // height and adds Bonus, with the same upgrade handlers.
        upgrades.ButtonStrength = Upgrade("UpgradeStrength", "Strength", upgrades.ClassicButtons.transform, -250f, upgrades.UpgradeStrength);
        upgrades.ButtonIdle = Upgrade("UpgradeIdle", "Idle", upgrades.ClassicButtons.transform, 250f, upgrades.UpgradeIdle);
        upgrades.ArrowBonusButtons = UI("ArrowBonusButtons", h, 0f, -750f, 1080f, 200f).gameObject;
        // While both groups are visible, Commands names this second UpgradeStrength button
        // UpgradeStrength#2.
        upgrades.ButtonStrengthArrowBonus = Upgrade("UpgradeStrength", "Strength", upgrades.ArrowBonusButtons.transform, -350f, upgrades.UpgradeStrength);
        upgrades.ButtonIdleArrowBonus = Upgrade("UpgradeIdle", "Idle", upgrades.ArrowBonusButtons.transform, 0f, upgrades.UpgradeIdle);
        upgrades.ButtonBonus = Upgrade("UpgradeBonus", "Bonus", upgrades.ArrowBonusButtons.transform, 350f, upgrades.UpgradeBonus);
        Button skinsButton = Btn("Skins", h, -400f, -500f, ui.ToggleSkinList);
        ui.SkinButtonSign = Tmp("SkinsSign", skinsButton.transform, 0f, 0f, "+");
        Btn("Shop", h, 400f, -500f, ui.ToggleShopList);
        // Buys the same product id used by the no-ads shop item above.
        ui.noAds = Btn("NoAds", h, 400f, -350f, () => iap.BuyProductID("com.pridato.flyingarrow.iap.noads")).gameObject;
        ui.RewardedGoldenButton = Btn("GoldenVideo", h, 0f, -500f, gm.RewardedVideoGoldenMode).gameObject;
        SkinUI skinUI = UI("SkinProgress", h, 0f, -350f, 400f, 80f).gameObject.AddComponent<SkinUI>();
        skinUI.skinProgressText = Txt("SkinProgressText", skinUI.transform, 0f, 0f);
        // The skin progress bar starts at fill 0, so it is printed as a gauge.
        skinUI.skinProgressBar = Img("SkinProgressBar", skinUI.transform, 0f, -40f, 0f);
        Map map = UI("Map", h, 0f, 450f, 1000f, 120f).gameObject.AddComponent<Map>();
        // One point and one line per world distance, six in all. Points run from x -400 in steps
        // of 160, each line sits 80 to the right of its point and starts at fill 0. For example,
        // World1Point is at -400 and World1Line at -320.
        map.Lines = new MapLine[level.WorldDistances.Length];
        for (int i = 0; i < map.Lines.Length; i++)
        {
            map.Lines[i] = new MapLine
            {
                Point = Img("World" + (i + 1) + "Point", map.transform, i * 160f - 400f, 0f),
                Line = Img("World" + (i + 1) + "Line", map.transform, i * 160f - 320f, 0f, 0f),
            };
        }

        // In game: the pull gauge and the hint shown after the launch.
        GameObject game = UI("Game", c, 0f, 0f, 1080f, 1920f).gameObject;
        ui.game = game;
        ui.textBestScore = Txt("BestScore", game.transform, 0f, 250f);
        Gauge gauge = Img("Gauje", game.transform, 0f, -600f, 0f).gameObject.AddComponent<Gauge>();
        // The same Image serves as UIManager's Gauje and as the Gauge's bar, and it starts at fill
        // 0.
        ui.Gauje = gauge.GaugeBar = gauge.GetComponent<Image>();
        gauge.GaugeBarBorder = Img("GaugeBorder", gauge.transform, 0f, 0f);
        // The bar's colours run from green to red, and the border's from white to yellow.
        gauge.Colors = Gradient(Color.green, Color.red);
        gauge.BorderColors = Gradient(Color.white, Color.yellow);
        ui.TutoGame = UI("Tuto", game.transform, 0f, 300f, 800f, 200f).gameObject;
        ui.TutoText = Txt("TutoText", ui.TutoGame.transform, 0f, 0f, "Aim for the targets");
        ui.TutoImages = new[] { Img("TutoImage1", ui.TutoGame.transform, -300f, 0f), Img("TutoImage2", ui.TutoGame.transform, 300f, 0f) };
        // The tutorial is hidden at build, as are HoleInOne and the pop-ups that follow.
        ui.TutoGame.SetActive(false);
        ui.HoleInOne = UI("HoleInOne", game.transform, 0f, 500f, 800f, 200f).gameObject;
        ui.HoleInOneTxt = Txt("HoleInOneText", ui.HoleInOne.transform, 0f, 0f, "HOLE IN ONE");
        ui.HoleInOnePerfect = Txt("HoleInOnePerfect", ui.HoleInOne.transform, 0f, -80f, "PERFECT");
        ui.HoleInOne.SetActive(false);

        // Game over: gold won, collect, double with a video.
        GameObject gameOver = UI("GameOver", c, 0f, 0f, 1080f, 1920f).gameObject;
        ui.gameOver = gameOver;
        ui.textScoreGameOver = Txt("GoldWon", gameOver.transform, 0f, 200f);
        ui.textBestScoreGameOver = Txt("BestGameOver", gameOver.transform, 0f, 350f);
        Button doubleVideo = Btn("DoubleVideo", gameOver.transform, 0f, -200f, gm.ShowRewardedVideo);
        ui.GameOverRewardedButton = doubleVideo;
        ui.RewardedVideoButton = doubleVideo.gameObject;
        // The button's own Image is the reward image, with a separate border image as its child.
        ui.ButtonRewardGO = doubleVideo.GetComponent<Image>();
        ui.ButtonRewardGOBorder = Img("DoubleVideoBorder", doubleVideo.transform, 0f, 0f);
        Btn("Collect", gameOver.transform, 0f, -400f, gm.Interstitial);
        gameOver.SetActive(false);

        // Offline income pop-up.
        GameObject income = UI("OfflineIncome", c, 0f, 0f, 900f, 900f).gameObject;
        ui.PassiveGenerationPopup = income;
        ui.PassiveGenerationAmount = Txt("OfflineAmount", income.transform, 0f, 150f);
        // The double-income button runs the rewarded video, and CollectIncome takes the plain
        // reward.
        Button doubleIncome = Btn("DoubleIncome", income.transform, 0f, -100f, passive.RewardedVideo);
        ui.PassiveRewardedButton = doubleIncome;
        ui.RewardedPassiveButton = doubleIncome.gameObject;
        ui.ButtonReward = doubleIncome.GetComponent<Image>();
        ui.ButtonRewardBorder = Img("DoubleIncomeBorder", doubleIncome.transform, 0f, 0f);
        Btn("CollectIncome", income.transform, 0f, -300f, passive.GiveReward);
        income.SetActive(false);

        ui.DebugPopup = UI("DebugPopup", c, 0f, 0f, 900f, 900f).gameObject;
        Txt("DebugTitle", ui.DebugPopup.transform, 0f, 300f, "Debug");
        DebugManager debug = ui.DebugPopup.AddComponent<DebugManager>();
        // Plain mode passes 0 directly; the other two use DebugManager's constants.
        Btn("ModePlain", ui.DebugPopup.transform, -300f, 150f, () => debug.SetGameMode(0));
        Btn("ModeGuide", ui.DebugPopup.transform, 0f, 150f, () => debug.SetGameMode(DebugManager.GAME_MODE_GUIDE));
        Btn("ModeControle", ui.DebugPopup.transform, 300f, 150f, () => debug.SetGameMode(DebugManager.GAME_MODE_CONTROLE));
        Btn("HideUIOn", ui.DebugPopup.transform, -150f, 0f, () => debug.SetHideUI(true));
        Btn("HideUIOff", ui.DebugPopup.transform, 150f, 0f, () => debug.SetHideUI(false));
        Btn("DebugClose", ui.DebugPopup.transform, 0f, -300f, ui.HideDebug);
        ui.DebugPopup.SetActive(false);

        LevelUpPopup levelUp = UI("LevelUp", c, 0f, 0f, 900f, 900f).gameObject.AddComponent<LevelUpPopup>();
        ui.LevelUp = levelUp;
        // The text "Level {X}" is the initial placeholder.
        levelUp.Level = Txt("LevelUpText", levelUp.transform, 0f, 300f, "Level {X}");
        levelUp.Icon = Img("LevelUpIcon", levelUp.transform, 0f, 100f);
        Btn("Equip", levelUp.transform, -200f, -300f, levelUp.Equip);
        Btn("Dismiss", levelUp.transform, 200f, -300f, levelUp.Dismiss);
        levelUp.gameObject.SetActive(false);

        // Shop and skin list slide in from above the top edge.
        ShopList shopList = UI("ShopPopup", UI("ShopPanel", c, 0f, 960f, 1080f, 0f), 0f, 117.1f, 1000f, 230f).gameObject.AddComponent<ShopList>();
        ui.ShopPopup = shopList.gameObject;
        shopManager.ShopPopup = shopList;
        shopList.SlotPrefab = shopSlot;
        // The title uses the 3D TextMeshPro component rather than the UI variant, on a
        // RectTransform object.
        shopList.ShopTitle = UI("ShopTitle", shopList.transform, 0f, 90f, 400f, 50f).gameObject.AddComponent<TextMeshPro>();
        shopList.ShopTitle.text = "SHOP";
        shopList.NbDiamonds = Txt("Diamonds", shopList.transform, -400f, 90f);
        shopList.CurrentMultiplier = Txt("CurrentMultiplier", shopList.transform, 300f, 90f);
        Btn("ShopTabDiamonds", shopList.transform, -300f, 40f, () => shopList.ChangeList(0));
        Btn("ShopTabMultipliers", shopList.transform, -100f, 40f, () => shopList.ChangeList(1));
        Btn("ShopTabTimeWarp", shopList.transform, 100f, 40f, () => shopList.ChangeList(2));
        Btn("Restore", shopList.transform, 300f, 40f, iap.RestorePurchases);
        Btn("ShopClose", shopList.transform, 450f, 90f, shopList.CloseShop);

        // Same geometry as the shop, starting above the top edge.
        SkinList skinList = UI("SkinList", UI("SkinPanel", c, 0f, 960f, 1080f, 0f), 0f, 117.1f, 1000f, 230f).gameObject.AddComponent<SkinList>();
        ui.SkinList = skinList.gameObject;
        ui.SkinListScript = skinList;
        skinList.skinSlotPrefab = skinSlot;
        ui.SkinCounter = Txt("SkinCounter", skinList.transform, -400f, 90f);
        ui.SkinCounterDescription = Txt("SkinCounterDescription", skinList.transform, 100f, 90f);

        // Inventory pop-ups: unlock (shown when a skin unlocks) and help (for a locked skin's slot).
        BasicPopUp unlock = UI("UnlockPopup", c, 0f, 0f, 800f, 800f).gameObject.AddComponent<BasicPopUp>();
        // The unlock pop-up holds two icons: a SpriteRenderer child for BasicUnlockPopUp and an
        // Image for BasicPopUp.
        unlock.gameObject.AddComponent<BasicUnlockPopUp>().IconRenderer = Obj("UnlockSprite", unlock.transform).AddComponent<SpriteRenderer>();
        Txt("UnlockTitle", unlock.transform, 0f, 250f, "New arrow unlocked!");
        unlock.iconRenderer = Img("UnlockIcon", unlock.transform, 0f, 50f);
        // The close button gets no listener here and is only stored in closeButton.
        unlock.closeButton = Btn("UnlockClose", unlock.transform, 0f, -250f, null);
        unlock.gameObject.SetActive(false);
        BasicPopUp help = UI("HelpPopup", c, 0f, 0f, 800f, 800f).gameObject.AddComponent<BasicPopUp>();
        BasicHelpPopUp helpText = help.gameObject.AddComponent<BasicHelpPopUp>();
        helpText.IconRenderer = Obj("HelpSprite", help.transform).AddComponent<SpriteRenderer>();
        helpText.Description = Txt("HelpText", help.transform, 0f, 250f, "Level up to unlock this arrow");
        help.iconRenderer = Img("HelpIcon", help.transform, 0f, 50f);
        help.closeButton = Btn("HelpClose", help.transform, 0f, -250f, null);
        // A top-level object outside the canvas, with a SpriteRenderer icon.
        BasicUnlockNotification notification = Obj("UnlockNotification", null).AddComponent<BasicUnlockNotification>();
        notification.IconRenderer = Obj("NotificationIcon", notification.transform).AddComponent<SpriteRenderer>();

        inventory.UseDefaultSkinUnlockHandler = inventory.UseDefaultSkinHelpHandler = true;
        inventory.SkinUnlockPopUp = unlock;
        inventory.SkinHelpPopUp = help;
        inventory.SkinUnlockNotification = notification;
        // The pop-ups start 2000 below the centre. The notification moves from y 12 to y 8.
        inventory.SkinUnlockStartPosition = inventory.SkinHelpStartPosition = inventory.SkinHelpEndPosition = new Vector3(0f, -2000f, 0f);
        inventory.NotificationStartPosition = new Vector3(0f, 12f, 0f);
        inventory.NotificationEndPosition = new Vector3(0f, 8f, 0f);

        // Activated in the same order as they were created. Changing this order changes which
        // Awake runs first.
        foreach (MonoBehaviour m in new MonoBehaviour[] { gm, shopManager, iap, inventory, upgrades, ui, progress, passive, pooling, level, coins, social, flags, migration })
        {
            m.gameObject.SetActive(true);
        }
        // The template lies under the inactive Prefabs root. The clone has no parent and is
        // active, then is placed at (0, 1.5, 0).
        Player player = UnityEngine.Object.Instantiate(arrowPrefab);
        player.transform.position = new Vector3(0f, 1.5f, 0f);
        gm.CurrentPlayer = player;
        follow.Target = player.transform;
        // The canvas comes last, so its components wake after the managers and the current player
        // are set.
        canvas.SetActive(true);
    }

    static GameObject Inactive(string name, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Adding the component to an inactive object defers its Awake until the object is activated.
    /// </summary>
    static T Manager<T>(string name) where T : MonoBehaviour => Inactive(name).AddComponent<T>();

    static GameObject Obj(string name, Transform parent, string tag = null)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local transform values. A null parent makes a root object.
        go.transform.SetParent(parent, false);
        if (tag != null)
        {
            go.tag = tag;
        }
        return go;
    }

    /// <summary>A target: its ring and centre colliders two levels down, as Player looks them up.</summary>
    static Target NewTarget(string name, Transform parent)
    {
        Target target = Obj(name, parent).AddComponent<Target>();
        target.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
        Transform model = Obj("Model", target.transform).transform;
        // The ring and centre sit under Model, two levels below the Target, tagged Target and
        // TargetCenter. The centre box is 1 by 1, set 0.05 in front of the 3 by 3 ring.
        Box(Obj("Ring", model, "Target"), Vector3.zero, new Vector3(3f, 3f, 0.2f));
        Box(Obj("Center", model, "TargetCenter"), new Vector3(0f, 0f, -0.05f), new Vector3(1f, 1f, 0.2f));
        target.Flag = Obj("Flag", target.transform).AddComponent<SpriteRenderer>();
        return target;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    static Sprite Sprite(string name)
    {
        // A blank 4 by 4 texture, using its full rect with a centred pivot.
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static AnimationCurve Curve(params float[] timeValues)
    {
        // The values are read as time/value pairs, and an odd trailing value is dropped by the
        // integer division. For example, Curve(0, 0, 0.5, 1, 1, 0) gives the keys (0,0), (0.5,1)
        // and (1,0).
        Keyframe[] keys = new Keyframe[timeValues.Length / 2];
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = new Keyframe(timeValues[2 * i], timeValues[2 * i + 1]);
        }
        return new AnimationCurve(keys);
    }

    static Gradient Gradient(Color from, Color to)
    {
        Gradient g = new Gradient();
        // Fully opaque at both ends; only the colour changes.
        g.SetKeys(new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) }, new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
        return g;
    }

    static ObjectPool Pool(string name, Transform parent, GameObject prefab, int size)
    {
        ObjectPool pool = Obj(name, parent).AddComponent<ObjectPool>();
        pool.m_prefab = prefab;
        // The pool starts empty, and reallocationSize is its growth step.
        pool.m_pool = new GameObject[0];
        pool.reallocationSize = size;
        return pool;
    }

    static ShopItem Iap(string id, float diamonds, bool noAds) =>
        new ShopItem { RewardType = ShopItem.REWARD.DIAMONDS, PurchaseType = ShopItem.PURCHASE.IAP, IAPId = id, Value = diamonds, NoAds = noAds };

    static ShopItem ForDiamonds(ShopItem.REWARD reward, float value, int price) =>
        new ShopItem { RewardType = reward, PurchaseType = ShopItem.PURCHASE.DIAMONDS, Value = value, Price = price };

    /// <summary>
    /// The arrow: its height comes from the curves (5 down to 0 over the run, plus the parabola), so
    /// a full pull at level 1 runs 250 along Z and lands on the ground.
    /// </summary>
    static Player Arrow(Transform parent)
    {
        GameObject go = Obj("Player", parent);
        Player p = go.AddComponent<Player>();
        // Gravity is off, and the collider is a thin box 1 long along z.
        go.AddComponent<Rigidbody>().useGravity = false;
        Box(go, Vector3.zero, new Vector3(0.05f, 0.05f, 1f));
        UseSkin useSkin = go.AddComponent<UseSkin>();
        p.Speed = 150f;
        p.SelfRotationSpeed = 720f;
        // The distance ratio is linear from 0 to 1.
        p.distanceRatio = Curve(0f, 0f, 1f, 1f);
        // The arc rises from 0 to 1 at the midpoint and falls back to 0.
        p.Parabole = Curve(0f, 0f, 0.5f, 1f, 1f, 0f);
        // The angle curve stays at 1 throughout.
        p.Angle = Curve(0f, 1f, 1f, 1f);
        p.MoveTarget = Obj("MoveTarget", go.transform);
        p.Arrow = Obj("Arrow", go.transform);
        // UseSkin and Player share the same container under the Arrow child.
        p.SkinContainer = useSkin.SkinContainer = Obj("SkinContainer", p.Arrow.transform);
        p.BowString = Obj("BowString", go.transform);
        p.String1 = BowStringEnd("String1", p.BowString.transform, -0.5f);
        p.String2 = BowStringEnd("String2", p.BowString.transform, 0.5f);
        p.HitAnim = Obj("HitAnim", go.transform).AddComponent<ParticleSystem>();
        p.HitAnim.gameObject.AddComponent<DisableParticlesOnComplete>();
        // The hit effect and the fire start hidden.
        p.HitAnim.gameObject.SetActive(false);
        p.Fire = Obj("Fire", go.transform);
        p.Fire.SetActive(false);
        return p;
    }

    static BowString BowStringEnd(string name, Transform parent, float x)
    {
        GameObject go = Obj(name, parent);
        // The string ends sit 0.5 to each side and 0.3 behind the arrow's origin.
        go.transform.localPosition = new Vector3(x, 0f, -0.3f);
        go.AddComponent<LineRenderer>();
        return go.AddComponent<BowString>();
    }

    static ScorePanel Panel(string name, Transform parent, bool best)
    {
        ScorePanel p = Obj(name, parent).AddComponent<ScorePanel>();
        // Creates a world-space text child at height y with the given value.
        Func<string, float, string, TextMeshPro> text = (n, y, value) =>
        {
            TextMeshPro t = Obj(n, p.transform).AddComponent<TextMeshPro>();
            t.transform.localPosition = new Vector3(0f, y, 0f);
            t.text = value;
            return t;
        };
        if (best)
        {
            text("BestLabel", 2f, "BEST");
        }
        p.Score = text("Score", 0f, "");
        p.Multiplier = text("Multiplier", -1f, "");
        // Shadow texts end in "Shadow", which Commands skips when printing a score panel.
        p.MultiplierShadow = text("MultiplierShadow", -1f, "");
        p.MultiplierPerfect = text("MultiplierPerfect", -1f, "");
        p.MultiplierPerfectShadow = text("MultiplierPerfectShadow", -1f, "");
        p.GoldenMultiplier = text("GoldenMultiplier", -2f, "");
        p.GoldenMultiplierShadow = text("GoldenMultiplierShadow", -2f, "");
        // The PERFECT text is built hidden.
        p.Perfect = text("Perfect", 1f, "PERFECT").gameObject;
        p.Perfect.SetActive(false);
        return p;
    }

    static ShopSlotUI ShopSlot(Transform parent)
    {
        ShopSlotUI s = UI("ShopSlot", parent, 0f, 0f, 180f, 120f).gameObject.AddComponent<ShopSlotUI>();
        s.Background = s.gameObject.AddComponent<Image>();
        // Buy is a child button wired to the slot's Buy handler, while the slot's own Image is its
        // background.
        Btn("Buy", s.transform, 0f, -30f, s.Buy);
        s.ImageDiamonds = Img("DiamondsIcon", s.transform, -50f, 20f);
        s.DiamondsNoAds = Img("NoAdsIcon", s.transform, -50f, 20f).gameObject;
        s.Title = Txt("Title", s.transform, 0f, 40f);
        s.Nb = Txt("Amount", s.transform, 30f, 20f);
        s.Price = Txt("Price", s.transform, 0f, -30f);
        s.PriceDiamond = Img("PriceDiamond", s.transform, 60f, -30f);
        s.ColorDiamonds = new Color(0.3f, 0.6f, 1f);
        s.ColorMultipliers = new Color(1f, 0.6f, 0.2f);
        s.ColorTimeWarps = new Color(0.6f, 0.3f, 1f);
        return s;
    }

    static SkinSlot SkinSlotPrefab(Transform parent)
    {
        SkinSlot s = UI("SkinSlot", parent, 0f, 0f, 150f, 150f).gameObject.AddComponent<SkinSlot>();
        s.BackgroundIcon = s.gameObject.AddComponent<Image>();
        // The slot background is white at 20% opacity.
        s.BackgroundIcon.color = new Color(1f, 1f, 1f, 0.2f);
        Btn("Skin", s.transform, 0f, 0f, s.UseSkin);
        s.icon = Img("Icon", s.transform, 0f, 10f);
        s.Level = Txt("SkinLevel", s.transform, 0f, -50f, "Level {X}");
        s.LockedIconColor = new Color(0.5f, 0.5f, 0.5f);
        return s;
    }

    static ButtonUpgrade Upgrade(string name, string title, Transform parent, float x, UnityAction onClick)
    {
        ButtonUpgrade u = Btn(name, parent, x, 0f, onClick).gameObject.AddComponent<ButtonUpgrade>();
        u.Button = u.GetComponent<Button>();
        // Texts are named after the title, so the classic and bonus groups produce same-named
        // texts.
        u.CostText = Txt(title + "Cost", u.transform, 0f, -40f);
        u.LevelText = Txt(title + "Level", u.transform, 0f, 40f);
        return u;
    }

    /// <summary>A UI element at x, y from its parent's centre.</summary>
    static RectTransform UI(string name, Transform parent, float x, float y, float w = 200f, float h = 100f)
    {
        RectTransform rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rt.SetParent(parent, false);
        // Anchored position is measured from the parent's centre under the default anchors. Width
        // and height default to 200 by 100.
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    static Text Txt(string name, Transform parent, float x, float y, string text = "")
    {
        // Every text is 400 by 80, whatever its content.
        Text t = UI(name, parent, x, y, 400f, 80f).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent, float x, float y, string text = "")
    {
        TextMeshProUGUI t = UI(name, parent, x, y, 400f, 80f).gameObject.AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, float x, float y, float fill = 1f)
    {
        Image i = UI(name, parent, x, y, 80f, 80f).gameObject.AddComponent<Image>();
        // The default fill is 1. Passing a smaller fill makes Commands list the image as a gauge
        // from the start.
        i.fillAmount = fill;
        return i;
    }

    static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        RectTransform rt = UI(name, parent, x, y, 180f, 90f);
        // The Image gives the button a graphic. Handlers are added only when one is given.
        rt.gameObject.AddComponent<Image>();
        Button b = rt.gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }
}
