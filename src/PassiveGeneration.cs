using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Offline income: the last UTC time is stored on pause, focus loss or quit, and income for the
/// elapsed time is offered on return.
/// </summary>
public class PassiveGeneration : MonoBehaviour
{

    public static PassiveGeneration instance;

    public static string PLAYER_PREFS_LAST_ACTION = "PLAYER_PREFS_LAST_ACTION";
    private double _lastScore;

    private float _currentReward;
    private bool isReady;

    private float _currentTimeWarp;

    private bool rewardedInProgess;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void DisplayReward()
    {//Called at init game and resume game
        this.isReady = true;
        this.rewardedInProgess = true;
        int cTotalSeconds = (int)GetElapsedTime().TotalSeconds;

        // Capped at one day. At 1 per second, three days away pays 86400.
        _currentReward = Mathf.Min(Mathf.FloorToInt(GetIncomePerSecond() * 86400), Mathf.FloorToInt(GetIncomePerSecond() * cTotalSeconds));

        // Nothing is shown for an absence of 60 s or less.
        if (_currentReward > 0 && cTotalSeconds > 60)
        {
            UIManager.instance.ShowPassiveReward(Mathf.RoundToInt(_currentReward));
        }
        else
        {
            rewardedInProgess = false;
        }
    }

    public void TimeWarp(int hours)
    {
        this.isReady = true;
        this.rewardedInProgess = true;

        // For example, 2 hours at 0.5 per second gives 3600.
        _currentTimeWarp = Mathf.FloorToInt(GetIncomePerSecond() * (hours * 60 * 60));

        UIManager.instance.ShowPassiveReward(Mathf.RoundToInt(_currentTimeWarp));
    }

    public void GiveReward()
    {//Called on clicked button
        GameManager.instance.AddGolds(Mathf.RoundToInt(_currentReward + _currentTimeWarp));
        _currentReward = 0;
        _currentTimeWarp = 0;
        rewardedInProgess = false;
        UIManager.instance.HidePassiveReward();
    }

    public void RewardedVideo()
    {
        VoodooSauce.ShowRewardedVideo(OnRewardedComplete);
    }

    private void OnRewardedComplete(bool complete)
    {
        // A skipped or failed video pays nothing and leaves the popup open.
        if (!complete) return;
        // Pays double the pending offline and time-warp reward.
        GameManager.instance.AddGolds(Mathf.RoundToInt(_currentReward + _currentTimeWarp) * 2);
        _currentReward = 0;
        _currentTimeWarp = 0;
        rewardedInProgess = false;
        UIManager.instance.HidePassiveReward();
    }

    void OnApplicationFocus(bool isFocus)
    {
        // Ignored until DisplayReward has run once.
        if (!isReady) return;//Don't do nothing

        if (isFocus)
        {
            DisplayReward();
        }
        else
        {
            ExitProcess();
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (!isReady) return;//Don't do nothing

        if (paused)
        {
            ExitProcess();
        }
        else
        {
            DisplayReward();
        }
    }

    void OnApplicationQuit()
    {
        ExitProcess();
    }

    private void ExitProcess()
    {
        SetLastTimeAsNow();
    }

    public float GetIncomePerSecond()
    {
        float cost = UpgradeManager.instance.GetUpgradeCost(UpgradeManager.instance.LevelIdle);
        // The upgrade cost is treated as income per hour, so a cost of 3600 gives 1 per second.
        return cost / 60.0f / 60.0f;
    }

    public TimeSpan GetElapsedTime()
    {
        return DateTime.UtcNow - GetLastTime();
    }

    private void SetLastTimeAsNow()
    {
        // Skipped while rewardedInProgess is set. The time is written once per absence and never
        // while a reward popup is pending.
        if (rewardedInProgess) return;
        rewardedInProgess = true;
        PlayerPrefs.SetString(PLAYER_PREFS_LAST_ACTION, DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
    }

    private DateTime GetLastTime()
    {//Load last time or return the current moment is the key don't exist
        // Written with ToString and read with Parse, both in the invariant culture. A missing key
        // yields now, so elapsed time is zero.
        return DateTime.Parse(PlayerPrefs.GetString(PLAYER_PREFS_LAST_ACTION, DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
    }

}
