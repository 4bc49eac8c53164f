/*
 * Tracks one achievement. On enable it subscribes CheckValidation to each event key in keysToUse
 * through AchievementManager, and on disable it unsubscribes. When an event fires, the current
 * state is compared with the objective. Once the objective is reached, a PlayerPrefs key marks the
 * achievement as validated across sessions, and OnValidation unlocks the linked skin. Subclasses
 * override GetRealCurrentState or GetObjective to supply progress.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Achievement : MonoBehaviour
{


    /// <summary>
    /// Format for the PlayerPrefs key that marks validation; {0} is replaced by achievementId.
    /// </summary>
    const string KEY_ACHIEVEMENT_VALIDATED = "{0}_v";
    private string achievementId;

    public string unlockableSkinId;
    public string description;
    public int objective;
    public bool hasProgression;

    [HideInInspector]
    public List<string> keysString = new List<string>();
    public List<AchievementKeys> keysToUse = new List<AchievementKeys>();

    void Awake()
    {
        // The id joins the runtime type name and the objective, so different subclasses, or one
        // subclass with different objectives, get separate validation keys.
        achievementId = string.Format("{0}{1}", GetType(), GetObjective());
        // Keys become strings in Awake, which runs before OnEnable subscribes them; calling this
        // again would append duplicates to keysString.
        SetKeysToUse();
    }
    void OnEnable()
    {
        SetListener();
    }
    void OnDisable()
    {
        DeleteListener();
    }

    void SetKeysToUse(){
        foreach(AchievementKeys key in keysToUse)
        {
            keysString.Add(key.ToString());
        }
    }
    
    public void SetListener()
    {
        foreach (string key in keysString)
        {
            AchievementManager.StartListening(key, CheckValidation);
        }
    }
    public void DeleteListener()
    {
        foreach (string key in keysString)
        {
            AchievementManager.StopListening(key, CheckValidation);
        }
    }

    public virtual int GetCurrentState()
    {
        // Once validated, progress reports the full objective even if the underlying data later
        // drops.
        if (IsValidated())
        {
            return GetObjective();
        }
        return GetRealCurrentState();
    }
    public virtual int GetRealCurrentState()
    { 
        // With this base value, an achievement whose objective is 1 becomes valid on its first
        // triggering event.
        return 1;
    }

    public virtual int GetObjective()
    {
        return objective;
    }

    public virtual string GetDescription()
    {
        // Uses the objective field directly; for example 12000 with "# ###" gives "12 000" in
        // place of {X}.
        return description.Replace("{X}", objective.ToString("# ###"));
    }

    public virtual bool IsValid()
    {
        return GetCurrentState() >= GetObjective();
    }

    public bool IsValidated()
    {
        // Only the key's presence matters; the stored value is the UTC short date that Validate
        // writes.
        return PlayerPrefs.HasKey(string.Format(KEY_ACHIEVEMENT_VALIDATED, achievementId));
    }

    public void Validate()
    {
        if (!IsValidated())
        {
            string date = System.DateTime.UtcNow.ToShortDateString();
            PlayerPrefs.SetString(string.Format(KEY_ACHIEVEMENT_VALIDATED, achievementId), date);

            OnValidation();
        }

    }

    /// <summary>
    /// Invoked by AchievementManager.TriggerEvent; the IsValidated guards here and in Validate keep
    /// OnValidation to one run per saved key.
    /// </summary>
    public void CheckValidation()
    {
        if (IsValid() && !IsValidated())
        {
            Validate();
        }
    }

    public virtual void OnValidation()
    {
        if (InventoryManager.instance != null)
        {
            InventoryManager.instance.UnlockSkin(unlockableSkinId);
        }
    }

}
