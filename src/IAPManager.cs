/*
 * Links in-app purchases to game rewards. It registers as the purchase delegate in Awake and
 * forwards buy and restore requests. On completion it enables premium for the no-ads product, or
 * looks up the shop item and applies its no-ads flag and diamond reward. Players who are already
 * premium have the no-ads button hidden at start.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IPurchaseDelegate
{
    public static IAPManager instance;
    
    void Awake()
    {
        // Registered in Awake, before any Start.
        VoodooSauce.RegisterPurchaseDelegate(this);
        instance = this;

    }

    private void Start()
    {
        if(VoodooSauce.IsPremium())
        {
            UIManager.instance.noAds.SetActive(false);
        }
    }

    public void BuyProductID(string productId)
    {
        VoodooSauce.Purchase(productId);
    }

    public void RestorePurchases()
    {
        VoodooSauce.RestorePurchases();
    }

    public void OnPurchaseComplete(string productId)
    {
        if (productId == "com.pridato.flyingarrow.iap.noads")
        {
            VoodooSauce.EnablePremium();
            UIManager.instance.noAds.SetActive(false);
        }
        else
        {
            // When no item comes back, nothing is granted.
            ShopItem item = ShopManager.instance.GetItemBuyIapId(productId);
            if(item != null)
            {
                if (item.NoAds)
                {
                    VoodooSauce.EnablePremium();
                    UIManager.instance.noAds.SetActive(false);
                }

                if(item.RewardType == ShopItem.REWARD.DIAMONDS)
                {
                    // The item value is floored, so 99.9 grants 99 diamonds.
                    GameManager.instance.AddDiamonds(Mathf.FloorToInt(item.Value));
                }
            }
        }
    }

    public void OnInitializeFailure(InitializationFailureReason reason)
    {

    }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
    {
        
    }

    public void OnInitializeSuccess()
    {
        // Refreshes the shop once the store reports it is ready.
        ShopManager.instance.RefreshList();
    }
}
