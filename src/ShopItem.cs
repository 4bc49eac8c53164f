/*
 * Holds one shop entry: what it grants, how much, and whether it is paid in diamonds or through an
 * in-app purchase.
 */
using UnityEngine;

[System.Serializable]
public class ShopItem
{
    public enum PURCHASE
    {
        IAP,
        DIAMONDS
    }

    [SerializeField]
    public enum REWARD
    {
        DIAMONDS,
        MULTIPLIER,
        TIMEWARP
    }

    public REWARD RewardType;

    //VALUE AND PRICE
    public float Value;
    public int Price;

    //IAP
    public string IAPId;
    public PURCHASE PurchaseType;
    public bool NoAds;
}
