/*
 * Central hub for achievement events and counters. Awake sets the static instance, creates the
 * event table and instantiates each achievement prefab as a child, so each Achievement's Awake and
 * OnEnable register listeners by key name. Game code records counters through the Set and
 * Increment methods, either in a session-only dictionary or in PlayerPrefs. Every such write fires
 * TriggerEvent for that key, so listening achievements re-check themselves. GetData reads the
 * session value first and falls back to the saved one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

/// <summary>
/// Member names serve as both event keys and PlayerPrefs keys through ToString, so renaming a
/// member changes the stored key.
/// </summary>
public enum AchievementKeys
{
    hideBonus,
    upsideBonus,
    catapultAroundBonus,

    jump,
    reverseSpike,
    catapultUsed,
    needleStickSurvived,
    bubbleCollected,
    compasCollected,
    altPathOpened,
    lastChanceUsed,
    monsterKilled,
    Example
}

public class AchievementManager : MonoBehaviour
{
    public static AchievementManager instance;

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    [System.Serializable]
    public class EditorReferences
    {
        public List<Achievement> achievementPrefabs;
    }

    private List<Achievement> achievements = new List<Achievement>();

    /// <summary>
    /// Maps a key name to one UnityEvent shared by every listener on that key.
    /// </summary>
    Dictionary<string, UnityEvent> eventDictionary;
    Dictionary<string, int> temporaryDataStore = new Dictionary<string, int>();

    public Dictionary<string, int> TemporaryDataStore
    {
        get
        {
            return temporaryDataStore;
        }
    }


    void Awake()
    {
        // instance is set before the prefabs are instantiated because their OnEnable calls the
        // static StartListening, which reads instance.eventDictionary.
        instance = this;
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
        for (int i = 0; i < references.achievementPrefabs.Count; i++)
        {
            Achievement achievement = Instantiate(references.achievementPrefabs[i], transform);
            achievements.Add(achievement);
        }
    }

    public Achievement GetAchievementForSkin(string skinId)
    {
        // Returns the first achievement whose skin id matches, or null when none does.
        return achievements.Find(a => a.unlockableSkinId == skinId);
    }

    public static void StartListening(string key, UnityAction listener)
    {

        UnityEvent thisEvent = null;
        // The first listener for a key creates its event; later listeners join that same event.
        if (instance.eventDictionary.TryGetValue(key, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(key, thisEvent);
        }
    }

    public static void StopListening(string key, UnityAction listener)
    {
        // Returns early on a null key because Dictionary.TryGetValue throws on null.
        if (key == null)
        {
            return;
        }
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(key, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string key)
    {
        UnityEvent thisEvent = null;
        // Keys with no listener are ignored, so a write fired before any achievement subscribes
        // has no effect.
        if (instance.eventDictionary.TryGetValue(key, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }

    public int GetData(AchievementKeys key)
    {
        int outVal = 0;
        // Example: if jump holds 3 for this session and 10 in PlayerPrefs, this returns 3; without
        // a session entry it returns 10, and it returns 0 when neither exists.
        if (instance.temporaryDataStore.TryGetValue(key.ToString(), out outVal))
        {
            return outVal;
        }
        else return PlayerPrefs.GetInt(key.ToString(), 0);
    }
    
    public void SetTemporaryData(AchievementKeys key, int newData)
    {
        instance.temporaryDataStore[key.ToString()] = newData;
        TriggerEvent(key.ToString());
    }

    public void IncrementTemporaryData(AchievementKeys key, int increment)
    {
        int outVal = 0;
        // A missing key starts from the increment, so incrementing an absent key by 2 stores 2.
        if (instance.temporaryDataStore.TryGetValue(key.ToString(), out outVal))
        {
            outVal += increment;
        }
        else
        {
            outVal = increment;
        }
        temporaryDataStore[key.ToString()] = outVal;
        TriggerEvent(key.ToString());
    }


    /// <summary>
    /// Deleting or clearing session data fires no event, so listeners do not re-check.
    /// </summary>
    public void DeleteTemporaryData(AchievementKeys key)
    {
        int outVal = 0;
        if (instance.temporaryDataStore.TryGetValue(key.ToString(), out outVal))
        {
            instance.temporaryDataStore.Remove(key.ToString());
        }
    }

    public void ResetTemporaryData()
    {
        instance.temporaryDataStore.Clear();
    }

    public void SetPersistentData(AchievementKeys key, int newData)
    {
        PlayerPrefs.SetInt(key.ToString(), newData);
        TriggerEvent(key.ToString());
    }

    public void IncrementPersistentData(AchievementKeys key, int increment)
    {
        // Example: a stored 4 with increment 1 writes 5 before the event fires; GetData still
        // returns any session value that shadows it.
        int currentData = PlayerPrefs.GetInt(key.ToString(), 0);

        PlayerPrefs.SetInt(key.ToString(), currentData + increment);
        TriggerEvent(key.ToString());
    }

    public void DeletePersistentData(AchievementKeys key)
    {
        // Fires no event, unlike the setters.
        PlayerPrefs.DeleteKey(key.ToString());
    }
}
