/*
 * Builds the endless course ahead of the player. InitLevel places the first patterns, and Start
 * also seeds targets. After that, Update keeps both the patterns and the targets about 500 units
 * ahead of the current player. Patterns come from LevelPooling and are laid end to end along z
 * using each Pattern's Offset and Size. _patterns holds them in spawn order, so its last entry is
 * the end of the built track. In the MapWorld cohort every pattern is the world chosen from the
 * best score; otherwise the first six are ids 0 to 5, then random ones follow. Bonuses are placed
 * on the flight arc computed by Player.GetHeight.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public Target TargetPrefab;
    public GameObject BonusPrefab;
    public List<Pattern> Patterns = new List<Pattern>();
    /// <summary>
    /// Patterns in the order they were spawned; Update and SpawnPattern treat the last entry as the
    /// end of the built track.
    /// </summary>
    private List<Pattern> _patterns = new List<Pattern>();
    /// <summary>
    /// The z up to which targets have been placed; starting at 200 makes the first batch begin at z
    /// 200.
    /// </summary>
    private float _lastTargetZ = 200f;
    private List<GameObject> _bonus = new List<GameObject>();
    
    //Count the number of meter for each world
    public int[] WorldDistances;

    //world selected while in playercohort MapWorld
    private int _worldId;

    /// <summary>
    /// While true, Update does nothing and SpawnPattern anchors the next pattern at z 0 instead of
    /// chaining it behind the last one.
    /// </summary>
    private bool _initialisation = true;

    // Use this for initialization
    void Awake ()
    {
        instance = this;

    }

    // Use this for initialization
    void Start()
    {
        InitLevel();
        PlaceRandomTargets();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.CurrentPlayer == null || _initialisation)
        {//Don't have to do anything, player not exist
            return;
        }
        
        if (_patterns.Count > 0)
        {
            // The last pattern starts at its z plus Offset. Example: at z 800 with Offset 100, and
            // the player at z 400, this gives 900 <= 900, so a pattern is added. At most one is
            // added per frame.
            if (_patterns[_patterns.Count-1].transform.position.z + _patterns[_patterns.Count - 1].Offset <= 
                GameManager.instance.CurrentPlayer.transform.position.z + 500)
            {
                SpawnPattern();
            }
        }

        // Example: with _lastTargetZ at 705 and the player at z 210, 705 < 710, so another batch
        // of targets is placed.
        if (_lastTargetZ < GameManager.instance.CurrentPlayer.transform.position.z + 500)
        {
            PlaceRandomTargets();
        }

    }

    public void InitLevel()
    {
        foreach (Pattern pattern in _patterns)
        {
            Destroy(pattern.gameObject);
        }

        if (VoodooSauce.GetPlayerCohort() == "MapWorld")
        {
            // Storing the world id lets SpawnPattern and Map reuse the same world for the whole
            // run.
            _worldId = this.GetWorldFromDistance(GameManager.instance.GetBest());
            SpawnPattern(_worldId);
            // Cleared after the first pattern, so any later spawn chains behind it.
            _initialisation = false;
        }
        else 
        {
            SpawnPattern(0);
            // Cleared after the anchored first pattern, so patterns 1 to 5 each chain behind the
            // one before.
            _initialisation = false;
            SpawnPattern(1);
            SpawnPattern(2);
            SpawnPattern(3);
            SpawnPattern(4);
            SpawnPattern(5);
        }

        if (VoodooSauce.GetPlayerCohort() == "ArrowBonus" || VoodooSauce.GetPlayerCohort() == "ArrowBonusSkins")
        {
            SpawnBonus();
        }
    }

    public void ReinitLevel()
    {
    }

    public void PlaceRandomTargets()
    {
        float lastZ = 0;
        // The bound is read from _lastTargetZ, which changes only after the loop. Starting at 200,
        // z takes the values 200, 250 and so on up to 700, which gives 11 targets, each jittered
        // by up to 10 units in z.
        for (int z = (int)_lastTargetZ; z <= _lastTargetZ+500; z += 50)
        {
            Target newTarget = Instantiate<Target>(TargetPrefab);

            float x = Random.Range(-20.0f,20.0f);
            float y = Random.Range(1.0f, 5.0f);
            float newZ = Random.Range(z - 10.0f, z + 10.0f);

            lastZ = newZ;
            newTarget.transform.position = new Vector3(x, y, newZ);
        }

        // The next batch begins at the last jittered z; from 200 this lands between 690 and 710.
        _lastTargetZ = lastZ;
    }

    public void SpawnPattern(int patternId = -1)
    {
        // In MapWorld the argument is ignored. Otherwise any id of -1 or less picks a random index
        // in [0, Patterns.Count), and that index must also be valid in LevelPooling.Pools.
        if (VoodooSauce.GetPlayerCohort() == "MapWorld")
        {
            patternId = _worldId;
        }else if (patternId <= -1)
        {
            patternId = Random.Range(0, Patterns.Count);
        }

        

        Pattern newPattern = LevelPooling.instance.GetWorld(patternId);
        newPattern.gameObject.SetActive(true);

        float x = 0;
        float y = newPattern.transform.position.y;
        float z = 0;

        if (_initialisation)
        {
            // Puts the first pattern's start, its z plus Offset, exactly at world z 0.
            z = 0.0f - newPattern.Offset;
        }
        else
        {
            // This makes the new start equal the previous start plus its Size. Example: the
            // previous pattern at z -50 with Offset 50 and Size 300, and a new one with Offset 20,
            // gives z 280, so the new pattern starts at 300.
            z = _patterns[_patterns.Count - 1].transform.position.z + _patterns[_patterns.Count - 1].Offset + _patterns[_patterns.Count - 1].Size - newPattern.Offset;
        }

        newPattern.transform.position = new Vector3(x, y, z);

        _patterns.Add(newPattern);
    }

    public void SpawnBonus()
    {
        foreach (GameObject bonus in _bonus)
        {
            Destroy(bonus.gameObject);
        }
        _bonus.Clear();

        float z = 0;
        float y = 0;
        float x = 0;
        
        // The planned flight length for the current level, before the pull strength scales it at
        // launch.
        float distanceToRun = UpgradeManager.instance.GetDistanceToRun(UpgradeManager.instance.Level);
        
        int nbBonus = UpgradeManager.instance.LevelBonus;
        for (int i = 0; i < nbBonus; i++)
        {
            // Example: with distanceToRun 1000, randomZ is drawn from [250, 800].
            int randomZ = Mathf.RoundToInt(Random.Range(Mathf.Max(100, distanceToRun/4), distanceToRun-200));
            y = GameManager.instance.CurrentPlayer.GetHeight(randomZ, distanceToRun);
            // The loop skips draws that would sit too low on the arc or too close to the start, so
            // fewer than LevelBonus bonuses may be placed.
            if (y <= 2.2f || randomZ <= 50)
            {
                continue;
            }
            
            GameObject newBonus = Instantiate(BonusPrefab);
            z = randomZ;
            // Low bonuses near the start stay within ±3 in x and low ones further on within ±5; at
            // a height of 10 or more the spread is ±10.
            if (y < 10)
            {
                if (randomZ < 350)
                {
                    x = Random.Range(-3.0f, 3.0f);
                }
                else
                {
                    x = Random.Range(-5.0f, 5.0f);
                }
            }
            else
            {
                x = Random.Range(-10.0f, 10.0f);
            }
            newBonus.transform.position = new Vector3(x, y, z);

            _bonus.Add(newBonus);
        }
    }

    public void ReinitBonus()
    {
        foreach (GameObject bonus in _bonus)
        {
            // Makes the existing bonuses collectable again without moving them.
            bonus.GetComponent<Bonus>().hasBeenTaken = false;
        }
    }

    public int GetWorldFromDistance(int distance)
    {
        int world = 0;
        // Counts leading thresholds below the distance, giving 0 to WorldDistances.Length.
        // Example: with [500, 1500, 3000] and a distance of 1600 the result is 2. A distance of
        // exactly 500 gives 0.
        for (int i= 0; i < WorldDistances.Length; i++)
        {
            if (WorldDistances[i] < distance)
            {
                world++;
            }
            else
            {
                break;
            }
            
        }
        return world;
    }
    public int GetWorldId()
    {
        return _worldId;
    }
}
