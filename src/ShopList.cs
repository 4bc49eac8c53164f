/*
 * Shows the shop entries of one reward type. ChangeList sets the type and DisplayList rebuilds the
 * slots from ShopManager's items. Refresh rebuilds the list and updates the diamond count and the
 * multiplier label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopList : MonoBehaviour
{

    public ShopSlotUI SlotPrefab;
    /// <summary>
    /// Defaults to DIAMONDS, the first enum value, until ChangeList runs.
    /// </summary>
    private ShopItem.REWARD _currentType;

    public Text NbDiamonds;
    public Text CurrentMultiplier;

    public TextMeshPro ShopTitle;

    private List<ShopSlotUI> slotList = new List<ShopSlotUI>();

    // Use this for initialization
    void Start ()
    {
        Refresh();
    }
	
    public void DisplayList()
    {
        List<ShopItem> items = ShopManager.instance.GetItems();

        //empty all list
        foreach (ShopSlotUI slot in slotList)
        {
            // Old slots are destroyed before the rebuild, so switching tabs never stacks entries.
            Destroy(slot.gameObject);
        }
        slotList.Clear();


        //add new list
        foreach (ShopItem item in items)
        {
            if (item.RewardType == this._currentType)
            {
                ShopSlotUI newSlot = Instantiate<ShopSlotUI>(SlotPrefab);
                newSlot.transform.SetParent(transform);
                newSlot.transform.position = Vector3.zero;
                // Resetting the scale keeps each slot at its prefab size under the list's
                // transform.
                newSlot.transform.localScale = Vector3.one;

                newSlot.Item = item;

                slotList.Add(newSlot);
            }
        }
    }
    public void ChangeList(int type)
    {
        // UI buttons pass the enum's position: 0 for DIAMONDS, 1 for MULTIPLIER and 2 for
        // TIMEWARP.
        this._currentType = (ShopItem.REWARD)type;
        this.DisplayList();
    }

    public void Refresh()
    {
        this.DisplayList();

        NbDiamonds.text = GameManager.instance.GetDiamonds().ToString();

        string str = Lean.Localization.LeanLocalization.GetTranslationText("_SHOP_CURRENT_MULTIPLIER");
        if(str != null)
        {
            // The localized text carries an {X} placeholder for the multiplier; a null lookup
            // falls back to fixed English text.
            CurrentMultiplier.text = str.Replace("{X}", GameManager.instance.GetGlobalMultiplier().ToString());
        }
        else
        {
            CurrentMultiplier.text = "Current multiplier bonus : x" + GameManager.instance.GetGlobalMultiplier().ToString();
        }
        
    }

    public void CloseShop()
    {
        UIManager.instance.HideShopList();
    }
}
