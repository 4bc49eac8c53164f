// Stand-in for the publisher's SDK (ads, analytics, A/B cohorts, store): ads show nothing and report at once, analytics do nothing, the cohort comes from PLAYER_COHORT, the store declines every purchase.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public interface IPurchaseDelegate
{
    void OnInitializeSuccess();
    void OnInitializeFailure(InitializationFailureReason reason);
    void OnPurchaseComplete(string productId);
    void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}

public static class VoodooSauce
{
    const string PremiumKey = "VoodooSauce_Premium";
    static IPurchaseDelegate purchaseDelegate;

    public static string GetPlayerCohort()
    {
        return Environment.GetEnvironmentVariable("PLAYER_COHORT") ?? string.Empty;
    }

    public static bool IsRewardedVideoAvailable()
    {
        // Always true in this stub, so rewarded offers are always available; a real ad SDK reports
        // true only once an ad has loaded.
        return true;
    }

    public static void ShowRewardedVideo(Action<bool> onComplete)
    {
        onComplete(true);
    }

    public static void ShowInterstitial(Action onComplete)
    {
        onComplete();
    }

    public static void ShowBanner(Action onDisplayed)
    {
        onDisplayed();
    }

    public static void SetInterstitialAdsDisplayConditions(int delayBeforeFirst, int delayBetween, int maxGamesBetween)
    {
    }

    public static void ShowCrossPromo(Action onShown, Action onFailed)
    {
    }

    public static void HideCrossPromo()
    {
    }

    public static void OnGameStarted()
    {
    }

    public static void OnGameFinished(bool levelComplete, float score, Dictionary<string, object> properties)
    {
    }

    public static void RegisterPurchaseDelegate(IPurchaseDelegate d)
    {
        purchaseDelegate = d;
    }

    public static void Purchase(string productId)
    {
        if (purchaseDelegate != null)
        {
            purchaseDelegate.OnPurchaseFailure(productId, PurchaseFailureReason.ProductUnavailable);
        }
    }

    public static void RestorePurchases()
    {
    }

    public static bool IsPremium()
    {
        return PlayerPrefs.GetInt(PremiumKey, 0) == 1;
    }

    public static void EnablePremium()
    {
        PlayerPrefs.SetInt(PremiumKey, 1);
    }

    public static string GetLocalizedProductPrice(string productId)
    {
        return string.Empty;
    }
}
