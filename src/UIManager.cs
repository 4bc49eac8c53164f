/*
 * Central UI controller, reached through the static instance set in Awake. It switches between the
 * home, tutorial and game-over screens and slides the skin list and shop panels with DOTween. It
 * also refreshes the rewarded-video buttons from the availability check and blocks game start
 * while panels are open. Gold changes refresh the upgrade buttons, and score gauge calls go to
 * TargetBar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Lean.Localization;
using TMPro;

public class UIManager : UIManagerBase
{
    public static UIManager instance;

    // Common UI
    public GameObject Home;
    public Text Gold;
    public Text Score;
    public GameObject PassiveGenerationPopup;
    public Text PassiveGenerationAmount;


    // Debug popup
    public GameObject DebugPopup;

    // Perfect Shot
    public GameObject HoleInOne;
    public Text HoleInOneTxt;
    public Text HoleInOnePerfect;
    public Image Gauje;
    private Color _perfectColor;

    // Debug 
    private int _debugTapCount = 0;
    private float _debugTapStart = 0;


    // Tuto home
    public GameObject TutoGame;
    public Text TutoText;
    public Image[] TutoImages;

    // Rewarded Video
    public GameObject RewardedVideoButton;
    public GameObject noAds;

    public GameObject RewardedPassiveButton;
    public Image ButtonReward;
    public Image ButtonRewardBorder;
    public Image ButtonRewardGO;
    public Image ButtonRewardGOBorder;
    public Button PassiveRewardedButton;
    public Button GameOverRewardedButton;
    private Color _buttonRewardColor;
    private Color _buttonRewardBorderColor;
    

    private bool _skinOpened = false;

    public GameObject RewardedGoldenButton;
    public GoldenArrowCounter GoldenCounter;

    // UI arrows reference points
    public RectTransform MenuContainer;
    public RectTransform GoldContainer;

    public TargetBar TargetBar;

    public GameObject SkinList;
    public SkinList SkinListScript;
    public Text SkinCounter;
    public Text SkinCounterDescription;
    public TextMeshProUGUI SkinButtonSign;

    public LevelUpPopup LevelUp;

    public GameObject ShopPopup;
    private bool _shopOpened = false;

    private void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Original colours are cached before anything changes them, so the rewarded buttons and
        // the hole-in-one text can be restored after being set to fixed colours.
        _perfectColor = HoleInOneTxt.color;
        _buttonRewardColor = ButtonReward.color;
        _buttonRewardBorderColor = ButtonRewardBorder.color;

        RewardedGoldenButton.SetActive(false);
        HideGoldenCounter();
        // A Golden setting of 1 shows the counter with the saved GoldenCount, default 0; otherwise
        // the counter stays hidden.
        if (PlayerPrefs.GetInt("Golden",0) == 1)
        {
            ShowGoldenCounter(PlayerPrefs.GetInt("GoldenCount", 0));
        }
    }

    // Coming back from GameOverScene
    public void ShowHome() {
        VoodooSauce.HideCrossPromo();

        // gameOver is inherited from UIManagerBase.
        gameOver.SetActive(false);

        // With the HideUI setting at 1, the game-over screen is still hidden, but the home screen
        // and tutorial are left as they were.
        if (PlayerPrefs.GetInt("HideUI") == 1) {
            return;
        }

        Home.SetActive(true);
        TutoGame.SetActive(false);
    }

    public void HideHome() {
        Home.SetActive(false);
        TutoGame.SetActive(true);
        // Resets the tutorial text and both images to opaque white, undoing the previous fade.
        // FadeTuto then runs 2 seconds later by name through Invoke, so renaming it breaks this
        // call. TutoImages needs at least two entries.
        TutoText.color = TutoImages[1].color = TutoImages[0].color = Color.white;
        Invoke("FadeTuto", 2);
    }

    public void ShowGameOver(int golds) {
        VoodooSauce.ShowCrossPromo(null, null);

        gameOver.SetActive(true);
        Home.SetActive(false);

        // With no rewarded video available, the button is disabled and drawn in fixed colours;
        // otherwise the cached colours come back.
        if (!VoodooSauce.IsRewardedVideoAvailable())
        {
            GameOverRewardedButton.interactable = false;

            ButtonRewardGO.color = new Color(0xb2 / 255f, 0xb2 / 255f, 0xb2 / 255f);
            ButtonRewardGOBorder.color = new Color(0x7c / 255f, 0x7c / 255f, 0x7c / 255f);
        }
        else
        {
            GameOverRewardedButton.interactable = true;

            ButtonRewardGO.color = _buttonRewardColor;
            ButtonRewardGOBorder.color = _buttonRewardBorderColor;
        }


        // The game-over score text shows the gold amount passed in.
        textScoreGameOver.text = golds.ToString();
    }

    private void FadeTuto() {
        TutoText.DOFade(0f, 1f);
        TutoImages[0].DOFade(0f, 1f);
        TutoImages[1].DOFade(0f, 1f);
    }

    public void SetScore(int score) {
        Score.text = score.ToString();
    }

    public void SetGold(int nb) {
        // Setting gold also refreshes every upgrade button's cost and level.
        Gold.text = nb.ToShortString();
        UpgradeManager.instance.MaJButtons();
    }

    public void ShowPassiveReward(int reward) {
        if (!VoodooSauce.IsRewardedVideoAvailable())
        {
            PassiveRewardedButton.interactable = false;

            ButtonReward.color = new Color(0xb2 / 255f, 0xb2 / 255f, 0xb2 / 255f);
            ButtonRewardBorder.color = new Color(0x7c / 255f, 0x7c / 255f, 0x7c / 255f);
        }
        else
        {
            PassiveRewardedButton.interactable = true;

            ButtonReward.color = _buttonRewardColor;
            ButtonRewardBorder.color = _buttonRewardBorderColor;
        }

        PassiveGenerationPopup.SetActive(true);

        StartCoroutine(CheckForRewarded());
        PassiveGenerationAmount.text = reward.ToShortString();
    }

    /// <summary>
    /// Rechecks rewarded availability after 0.5 s, using the same rules as ShowPassiveReward. It
    /// then starts a new copy of itself while the popup is active, forming a chain that ends once
    /// the popup is inactive or HidePassiveReward stops it.
    /// </summary>
    IEnumerator CheckForRewarded() {
        yield return new WaitForSeconds(0.5f);
        if (!VoodooSauce.IsRewardedVideoAvailable())
        {
            PassiveRewardedButton.interactable = false;

            ButtonReward.color = new Color(0xb2 / 255f, 0xb2 / 255f, 0xb2 / 255f);
            ButtonRewardBorder.color = new Color(0x7c / 255f, 0x7c / 255f, 0x7c / 255f);
        }
        else
        {
            PassiveRewardedButton.interactable = true;

            ButtonReward.color = _buttonRewardColor;
            ButtonRewardBorder.color = _buttonRewardBorderColor;
        }

        if (PassiveGenerationPopup.activeInHierarchy)
        {
            StartCoroutine(CheckForRewarded());
        }
    }
    

    public void HidePassiveReward() {
        // Stops the check chain, and any other coroutine on this component, before hiding the
        // popup.
        StopAllCoroutines();
        PassiveGenerationPopup.SetActive(false);
    }

    public void OpenDebugWindow() {
        // Taps are counted in windows. A tap more than 5 seconds after the window started opens a
        // new window at count 0, so ten taps within 5 seconds open the debug popup. Later taps
        // keep calling ShowDebug.
        if (_debugTapStart + 5f < Time.time) {
            _debugTapStart = Time.time;
            _debugTapCount = 0;

        }

        _debugTapCount++;

        if (_debugTapCount >= 10) {
            ShowDebug();
        }
    }

    public void ShowDebug() {
        DebugPopup.SetActive(true);
    }

    public void HideDebug() {
        DebugPopup.SetActive(false);
    }

    public void ShowHoleInOne(bool perfect, bool golden) {
        if (golden) {
            // Golden shots recolour both texts with a fixed colour; other shots restore the colour
            // cached in Start.
            HoleInOneTxt.color = HoleInOnePerfect.color = new Color(0xff/255f, 0xc2/255f, 0x1f/255f);
        } else {
            HoleInOneTxt.color = HoleInOnePerfect.color = _perfectColor;
        }
    }

    public void SetGauje(float ratio) {
        Gauje.fillAmount = ratio;
    }

    public void ShowGoldenCounter(int nb) {
        GoldenCounter.gameObject.SetActive(true);
        GoldenCounter.SetCounter(nb);
    }

    public void HideGoldenCounter() {
        GoldenCounter.gameObject.SetActive(false);
    }

    public void SetScoreGauge() {
        TargetBar.SetScoreGauge();
    }

    public void HideTargetBar() {
        TargetBar.gameObject.SetActive(false);

        // Move menu + gold to inedex 28 (same level as score)
        Score.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Score.gameObject.GetComponent<RectTransform>().anchoredPosition.x, -28f);
        MenuContainer.anchoredPosition = new Vector2(MenuContainer.anchoredPosition.x, -28f);
        // The gold container also moves to x = -75, while the others keep their x.
        GoldContainer.anchoredPosition = new Vector2(-75f, -28f);

        SkinList.SetActive(false);
    }

    public void ShowSkinList() {
        _skinOpened = true;
        // Hide shop
        ShopPopup.SetActive(false);

        // Bring target list in
        RectTransform rect = SkinList.GetComponent<RectTransform>();

        // Slides the list to y = -153 over 0.5 s; hiding slides it back to y = 117.1.
        rect.DOAnchorPos(new Vector2(0f, -153f) , 0.5f);
        // The counter reads owned over total, for example 3/12.
        SkinCounter.text = InventoryManager.instance.GetPlayerSkinList().Count + "/" + InventoryManager.instance.GetSkinList().Count;
        string translation = LeanLocalization.GetTranslationText("_NEXT_SKIN_PHRASE");

        if (translation != null) {
            // The next skin is promised at the current level plus one, so at level 4 the text asks
            // for level 5.
            SkinCounterDescription.text = translation.Replace("{X}", (SkinProgressManager.instance.GetLevel() + 1).ToString());
        } else
        {
            SkinCounterDescription.text = "reach level {X} to unlock the next arrow".Replace("{X}", (SkinProgressManager.instance.GetLevel() + 1).ToString());
        }
    }

    public void HideSkinList () {
        _skinOpened = false;
        // Bring in target list
        RectTransform rect = SkinList.GetComponent<RectTransform>();

        // The shop popup, which was deactivated when the skin list opened, only comes back once
        // the slide-out tween finishes.
        rect.DOAnchorPos(new Vector2(0f, +117.1f), 0.5f).OnComplete(() => {
            ShopPopup.SetActive(true);
        });
    }

    public void ToggleSkinList () {
        // _skinOpened is set inside ShowSkinList and HideSkinList, so toggling flips the flag and
        // the sign together.
        if (_skinOpened) {
            HideSkinList();
            SkinButtonSign.text = "+";
        } else {
            ShowSkinList();
            SkinButtonSign.text = "-";
        }
    }

    public void ToggleShopList () {
        if (_shopOpened) {
            HideShopList();
        } else {
            ShowShopList();
        }
    }

    public void ShowShopList () {
        _shopOpened = true;

		// Bring target list in
		RectTransform rect = ShopPopup.GetComponent<RectTransform>();

		// Uses the same slide positions as the skin list: -153 open, 117.1 closed.
		rect.DOAnchorPos(new Vector2(0f, -153f), 0.5f);
	}

    public void HideShopList () {
        _shopOpened = false;
        // Bring in target list
        RectTransform rect = ShopPopup.GetComponent<RectTransform>();

		rect.DOAnchorPos(new Vector2(0f, +117.1f), 0.5f).OnComplete(() => {
			
		});
	}

    /// <summary>
    /// A game can start only with both panels closed and the passive reward popup inactive.
    /// </summary>
    public bool CanStartGame() {
        if (_skinOpened || _shopOpened)
        {
            return false;
        }

        if (PassiveGenerationPopup.activeInHierarchy) {
            return false;
        }

        return true;
    }

    public void ShowLevelUp() {
        LevelUp.gameObject.SetActive(true);
        LevelUp.SetDatas();
    }
}
