/*
 * Fills one shop slot from its ShopItem once, at Start. The price comes from the store's localized
 * product price for in-app purchases, or from Item.Price otherwise. The reward type picks which
 * icon or title shows, how the count is formatted and the background colour. Buy hands the item to
 * ShopManager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Lean.Localization;

public class ShopSlotUI : MonoBehaviour
{
    public ShopItem Item;
    public Image ImageDiamonds;
	public GameObject DiamondsNoAds;
	public Text Title;
    public Text Nb;
    public Text Price;
    public Image PriceDiamond;
    public Image Background;

    public Color ColorDiamonds;
    public Color ColorMultipliers;
    public Color ColorTimeWarps;

    // Start is called before the first frame update
    void Start()
    {
        if (Item.PurchaseType == ShopItem.PURCHASE.IAP)
        {
            // In-app items show the store price text without the diamond price icon.
            PriceDiamond.gameObject.SetActive(false);
            Price.text = VoodooSauce.GetLocalizedProductPrice(Item.IAPId);
        } else
        {
            Price.text = Item.Price.ToString();
        }

        Nb.text = "x" + Item.Value.ToString();

        if (Item.RewardType == ShopItem.REWARD.DIAMONDS)
        {
            Title.gameObject.SetActive(false);
            // NoAds diamond packs use the DiamondsNoAds object in place of the plain diamond
            // image, so exactly one of the two is active.
            if (Item.NoAds)
            {
                DiamondsNoAds.SetActive(true);
                ImageDiamonds.gameObject.SetActive(false);
            } else
            {
                DiamondsNoAds.SetActive(false);
				ImageDiamonds.gameObject.SetActive(true);
            }
            Background.color = ColorDiamonds;
        } else
        {

			ImageDiamonds.gameObject.SetActive(false);
            DiamondsNoAds.SetActive(false);
			if (Item.RewardType == ShopItem.REWARD.MULTIPLIER)
            {
                string translation = LeanLocalization.GetTranslationText("_SHOP_REWARDS");

                // Falls back to fixed English text when the localization key has no translation.
                if (translation != null) {
                    Title.text = translation;
                } else
                {
                    Title.text = "Rewards";
                }

                Background.color = ColorMultipliers;
            } else
            {

				string translation = LeanLocalization.GetTranslationText("_SHOP_TIME_WARP");

                if (translation != null) {
                    Title.text = translation;
                } else
                {
                    Title.text = "Time warp";
                }
                // Time warp values are hours. Below 24 they show as hours; otherwise they show as
                // days rounded up, so 36 gives 1.5 and shows "2d".
                if (Item.Value < 24f)
                {

                    Nb.text = Item.Value.ToString() + "h";
                } else
                {
                    Nb.text = Mathf.Ceil(Item.Value / 24f).ToString() + "d";
				}
                Background.color = ColorTimeWarps;
            }
        }
        
    }

    public void Buy(){
        ShopManager.instance.Buy(Item);
    }
}
