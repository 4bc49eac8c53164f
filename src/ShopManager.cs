/*
 * Runs the shop. It reads items from a ShopScriptableObject asset and sells them either for
 * diamonds, applying the reward at once and refreshing the popup, or through in-app purchase by
 * product id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour {

    public static ShopManager instance;

    public ShopScriptableObject Settings;

    public ShopList ShopPopup;


    void Awake()
    {
        instance = this;
    }

    public List<ShopItem> GetItems()
    {
        return Settings.Items;
    }

    public void Buy(ShopItem item)
    {
        if(item.PurchaseType == ShopItem.PURCHASE.DIAMONDS)
        {
            // When the balance is too low, nothing is spent or granted.
            if(GameManager.instance.CanSpendDiamonds(item.Price))
            {
                GameManager.instance.SpendDiamonds(item.Price);

                if (item.RewardType == ShopItem.REWARD.MULTIPLIER)
                {
                    GameManager.instance.AddGlobalMultiplier(item.Value);
                }
                else
                {
                    // Any reward other than MULTIPLIER is applied here as a time warp of Value
                    // hours.
                    PassiveGeneration.instance.TimeWarp((int)item.Value);
                }

                ShopManager.instance.RefreshList();
            }
            
        }
        else
        {
            IAPManager.instance.BuyProductID(item.IAPId);
        }
    }

    public ShopItem GetItemBuyIapId(string id)
    {
        // Returns the first item whose IAPId matches, or null when none does.
        foreach (ShopItem item in Settings.Items)
        {
            if(item.IAPId == id)
            {
                return item;
            }
        }
        return null;
    }

    public void RefreshList()
    {
        ShopPopup.Refresh();
    }
}
