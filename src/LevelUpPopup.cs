/*
 * Level-up popup that fills its text and icon from the current level and lets the player dismiss
 * the popup or equip the skin for that level.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class LevelUpPopup : MonoBehaviour
{
    public Text Level; 
    public Image Icon;
    string _skinId;

    public void SetDatas()
    {
        Level.text = Level.text.Replace("{X}", SkinProgressManager.instance.GetLevel().ToString());
        // Level n maps to the nth skin in asset order, so level 3 uses skinList[2]; GetSkin only
        // finds unlocked skins.
        _skinId = InventoryManager.instance.GetSkinList()[SkinProgressManager.instance.GetLevel()-1].id;
        Icon.sprite = InventoryManager.instance.GetSkin(_skinId).icon;
    }

    public void Dismiss()
    {
        gameObject.SetActive(false);
        // Dismiss restores the {X} template, from localization or from the fallback, so the next
        // SetDatas can replace it again.
        string levelText = LeanLocalization.GetTranslationText("_LEVLE_UP_LVL_TXT");
        if(levelText != null)
        {
            Level.text = levelText;
        }
        else
        {
            Level.text = "Level {X}";
        }
        SkinProgressManager.instance.CheckGoalReached(0);
        UIManager.instance.SkinListScript.UpdateList();
    }

    public void Equip()
    {
        InventoryManager.instance.UseSkin(_skinId);
        Dismiss();
    }
}
