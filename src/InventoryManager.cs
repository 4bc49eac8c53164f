/*
 * Persistent singleton that owns the player's skins. On its first Awake it copies each skin from
 * the SkinParameter asset and marks a copy unlocked if PlayerPrefs, the asset's unlocked flag or
 * its default flag says so. Unlocked copies are kept in playerSkinList, and duplicate managers
 * destroy themselves. UnlockSkin saves the unlock and hands the skin to an optional
 * InventoryUnlock, whose default routes it back to SkinUnlocked. There the skin is either shown at
 * once or queued: as a DOTween popup in the menu, or as a sliding notification elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InventoryManager : MonoBehaviour
{
    public static string UNLOCKED_SKIN = "UNLOCKED_SKIN_";
    public static string CURRENT_SKIN = "CURRENT_SKIN";

    public static InventoryManager instance;
    public SkinParameter SkinParameter;
    /// <summary>
    /// Setting the flag, to either value, first shows the next queued unlock popup if one is
    /// waiting and none is open.
    /// </summary>
    public bool IsOnMenu
    {
        set
        {
            CheckUnlock();
            isOnMenu = value;
        }
        get
        {
            return isOnMenu;
        }
    }
    /// <summary>
    /// skinList holds every skin copy in asset order; playerSkinList holds only the unlocked ones.
    /// Both share the same objects, so an unlocked change shows in both.
    /// </summary>
    private List<SkinParameter.Skin> skinList;
    private List<SkinParameter.Skin> playerSkinList;
    private string defaultSkin;

    public InventoryUnlock Unlocker;

    public bool UseDefaultSkinUnlockHandler;
    public Vector3 SkinUnlockStartPosition;
    public Vector3 SkinUnlockEndPosition;
    public BasicPopUp SkinUnlockPopUp;
    public BasicUnlockNotification SkinUnlockNotification;
    public Vector3 NotificationStartPosition;
    public Vector3 NotificationEndPosition;

    public bool UseDefaultSkinHelpHandler;
    public BasicPopUp SkinHelpPopUp;
    public Vector3 SkinHelpStartPosition;
    public Vector3 SkinHelpEndPosition;
    /// <summary>
    /// showingSkinUnlock covers the notification sequence; showingUnlockPopUp stays set until the
    /// popup is hidden.
    /// </summary>
    bool showingSkinUnlock;
    bool showingUnlockPopUp;

    /// <summary>
    /// unlockedSkinList queues skins awaiting the menu popup; toShowSkinList queues notifications
    /// waiting behind the one on screen.
    /// </summary>
    List<SkinParameter.Skin> unlockedSkinList = new List<SkinParameter.Skin>();
    List<SkinParameter.Skin> toShowSkinList = new List<SkinParameter.Skin>();
    private bool isOnMenu = true;

    void Awake()
    {
        if (instance == null)
        {
            // Only the first instance loads data, and it does so before becoming instance, so
            // GetSkinList is ready for other scripts' Start.
            InitializePlayerDatas();
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        if (UseDefaultSkinUnlockHandler)
        {
            SkinUnlockPopUp.transform.position = SkinUnlockStartPosition;
            SkinUnlockNotification.transform.position = NotificationStartPosition;
        }
        if (UseDefaultSkinHelpHandler)
        {
            SkinHelpPopUp.transform.position = SkinHelpStartPosition;
        }
    }

    void InitializePlayerDatas()
    {

        skinList = new List<SkinParameter.Skin>();
        playerSkinList = new List<SkinParameter.Skin>();
        foreach (SkinParameter.Skin skin in SkinParameter.skins)
        {
            // Copies are changed instead of the shared ScriptableObject entries, so the asset's
            // unlocked flags stay untouched.
            SkinParameter.Skin newSkin = new SkinParameter.Skin(skin);
            skinList.Add(newSkin);
            if (PlayerPrefs.HasKey(UNLOCKED_SKIN + newSkin.id) || newSkin.unlocked || newSkin.defaultSkin)
            {
                if (newSkin.defaultSkin)
                {
                    defaultSkin = newSkin.id;
                }
                newSkin.unlocked = true;
                playerSkinList.Add(newSkin);
                // Default and asset-unlocked skins are also saved, so they stay unlocked if the
                // asset flag is later cleared.
                PlayerPrefs.SetInt(UNLOCKED_SKIN + skin.id, 1);

            }
            else
            {
                newSkin.unlocked = false;
            }
        }

        if (defaultSkin == null || defaultSkin == string.Empty)
        {
            // With no default-flagged skin, the first skin in asset order becomes the default.
            defaultSkin = skinList[0].id;
        }

    }

    public List<SkinParameter.Skin> GetSkinList()
    {
        return skinList;
    }

    public List<SkinParameter.Skin> GetPlayerSkinList()
    {
        return playerSkinList;
    }

    public void UnlockSkin(string id)
    {
        SkinParameter.Skin skinToUnlock = null;

        // The loop has no break, so with duplicate ids the last match is unlocked.
        foreach (SkinParameter.Skin skin in skinList)
        {
            if (skin.id == id)
            {
                skinToUnlock = skin;
            }
        }
        // An unknown id does nothing; unlocking an already unlocked skin still re-saves it and
        // notifies Unlocker again.
        if (skinToUnlock != null)
        {
            skinToUnlock.unlocked = true;
            if (!playerSkinList.Contains(skinToUnlock))
            {
                playerSkinList.Add(skinToUnlock);
            }

            PlayerPrefs.SetInt(UNLOCKED_SKIN + skinToUnlock.id, 1);

            // Unity's Object bool check: with no Unlocker assigned, the unlock is saved but
            // nothing is shown.
            if (Unlocker)
            {
                Unlocker.SkinUnlocked(skinToUnlock);
            }
        }
    }

    public void UseSkin(string id)
    {

        // Only playerSkinList is searched, so a locked or unknown id changes nothing.
        foreach (SkinParameter.Skin skin in playerSkinList)
        {
            if (skin.id == id)
            {
                PlayerPrefs.SetString(CURRENT_SKIN, skin.id);

                //here apply skin
                GameManager.instance.ReSpawnPlayer();
                //after apply skin
                UIManager.instance.SkinListScript.UpdateList();
            }
        }
    }

    public SkinParameter.Skin GetCurrentSkin()
    {
        // Falls back to the default id when nothing is saved; returns null if the saved id is not
        // an unlocked skin.
        return GetSkin( PlayerPrefs.GetString(CURRENT_SKIN, defaultSkin));
    }

    public SkinParameter.Skin GetSkin(string id)
    {
        foreach (SkinParameter.Skin skin in playerSkinList)
        {
            if (skin.id == id)
            {
                return skin;
            }
        }
        return null;
    }

    public void SkinUnlocked(SkinParameter.Skin skin)
    {

       
        // Example: in the menu with no popup open, skin A shows at once; skin B arriving while A
        // is open joins unlockedSkinList and shows after A is hidden. Outside the menu the skin is
        // queued for a later menu popup and also gets a notification.
        if (IsOnMenu)
        {
            // Pending notifications are dropped because each one was also queued in
            // unlockedSkinList and will get a popup.
            toShowSkinList.Clear();
            if(!showingUnlockPopUp)
            {
                ShowUnlockPopup(skin);
            }else
            {
                unlockedSkinList.Add(skin);
            }          
        }
        else
        {
            unlockedSkinList.Add(skin);
            if (!showingSkinUnlock)
            {
                ShowNotification(skin);
            }
            else
            {
                toShowSkinList.Add(skin);
            }
        }

    }

    public void SkinHelp(SkinParameter.Skin skin)
    {
        SkinHelpPopUp.Set(skin, false);
        SkinHelpPopUp.transform.position = SkinHelpStartPosition;
        // Starts from the configured start position and eases to the parent's origin with an
        // overshoot.
        SkinHelpPopUp.transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.OutBack);
    }

    public void HideHelpPopUp()
    {
        SkinHelpPopUp.transform.DOLocalMove(SkinHelpEndPosition, 0.3f);
    }

    void CheckUnlock()
    {
        // Shows one queued skin at a time; the next one comes from HideUnlockPopUp's completion
        // callback.
        if(unlockedSkinList.Count > 0 && !showingUnlockPopUp)
        {
            ShowUnlockPopup(unlockedSkinList[0]);
            unlockedSkinList.RemoveAt(0);
        }
    }

    void ShowNotification(SkinParameter.Skin skin)
    {
        SkinUnlockNotification.transform.position = NotificationStartPosition;

        if (!showingSkinUnlock)
        {
            showingSkinUnlock = true;
            SkinUnlockNotification.Set(skin);
            Sequence seq = DOTween.Sequence();
            // Slides in for 0.3 s, holds for 0.3 s and slides back out for 0.3 s; on completion it
            // clears the busy flag.
            seq.Append(SkinUnlockNotification.transform.DOLocalMove(NotificationEndPosition, 0.3f)).AppendInterval(0.3f)
                .Append(SkinUnlockNotification.transform.DOLocalMove(NotificationStartPosition, 0.3f)).OnComplete(() =>
                {
                    showingSkinUnlock = false;
                    // The next queued notification plays only while still outside the menu;
                    // otherwise it stays queued.
                    if (toShowSkinList.Count > 0 && !isOnMenu)
                    {
                        ShowNotification(toShowSkinList[0]);
                        toShowSkinList.RemoveAt(0);
                    }
                });
        }

    }

    void ShowUnlockPopup(SkinParameter.Skin skin)
    {
        showingUnlockPopUp = true;
        SkinUnlockPopUp.Set(skin, true);
        SkinUnlockPopUp.gameObject.SetActive(true);
        SkinUnlockPopUp.transform.position = SkinUnlockStartPosition;
        SkinUnlockPopUp.transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.OutBack);
    }

    public void HideUnlockPopUp()
    {
        // The popup is hidden at once, and the 0.3 s tween then delays the next queued popup.
        SkinUnlockPopUp.gameObject.SetActive(false);
        SkinUnlockPopUp.transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            showingUnlockPopUp = false;
            if(isOnMenu)
            {
                CheckUnlock();
            }
        });
    }
}
