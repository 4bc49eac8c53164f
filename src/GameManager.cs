/*
 * Runs the launch loop. On the home screen, Update turns a downward drag into an aim: it pulls the
 * player back, rotates it sideways, fills the gauge and draws the preview. Releasing the drag
 * calls StartGame, which launches CurrentPlayer. EndGame runs once per run and totals the score,
 * including swarm clones. It applies the global multiplier, golden mode and target bonuses, then
 * holds the result in _goldWon. That reward is paid later by Interstitial or a rewarded-video
 * callback, and both end in ReturnToHome, which resets the score, spawns a new player and counts
 * down golden runs. Gold, diamonds, best score, golden state and multipliers are loaded from
 * PlayerPrefs in Awake and saved on every change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Singleton set in Awake; the other managers reach gold, score and player state through it.
    /// </summary>
    public static GameManager instance;

    public Player PlayerPrefab;

    public LineRenderer Visee;

    /// <summary>
    /// The player being aimed or followed. ReturnToHome sets it to null so SpawnPlayer creates a
    /// fresh one, and SetNextInSwarmAsCurrent swaps it for a clone.
    /// </summary>
    public Player CurrentPlayer;

    [HideInInspector]
    public bool Started;

    int _golds;
    int _diamonds;
    int _score;
    int _best;
    Vector3 _startPosition;

    /// <summary>
    /// Drag offset from _touchStart, with each axis clamped to [-1, 1] at 150 pixels per unit. A
    /// negative y is a downward pull, and this vector is what StartGame passes to Launch.
    /// </summary>
    Vector3 _lastMovementVector;
    Vector3 _touchStart;

    public ScorePanel ScorePanelPrefab;
    public ScorePanel ScorePanelBestPrefab;
    ScorePanel _bestPanel;
    ScorePanel _scorePanel;

    /// <summary>
    /// Guards EndGame so a second call in the same run returns at once.
    /// </summary>
    bool _gameEnded;
    /// <summary>
    /// Reward computed by EndGame and held until Interstitial or OnRewardedVideoShown credits it
    /// and sets it back to zero.
    /// </summary>
    int _goldWon;

    /// <summary>
    /// Set by ReturnToHome. The release of the touch that left the game-over screen then only
    /// clears it, instead of aiming or starting a run.
    /// </summary>
    bool _waitForNextTouch;

    public ParticleSystem PerfectAnimPrefab;

    /// <summary>
    /// Games finished since the rating prompt was last scheduled, persisted under NbGameForRater.
    /// </summary>
    int nbGameForRater;

    public MeshRenderer Bow;
    public Texture BowClassic;
    public Texture BowGolden;

    /// <summary>
    /// Summed by GetGlobalMultiplier and persisted as a float array.
    /// </summary>
    List<float> _globalMultipliers = new List<float>();
    void Awake()
    {
        instance = this;

        Application.targetFrameRate = 60;
        _golds = PlayerPrefs.GetInt("Golds", 0);
        _best = PlayerPrefs.GetInt("Best", 0);

        // Golden mode is stored as 1 or 0.
        _golden = PlayerPrefs.GetInt("Golden", 0) == 1 ? true : false;
        _goldenCount = PlayerPrefs.GetInt("GoldenCount", 0);

        _diamonds = PlayerPrefs.GetInt("Diamonds", 0);

        _globalMultipliers.AddRange(PlayerPrefsX.GetFloatArray("GlobalMultipliers", 0, 0));

        // Both keys are reset to 0 on every launch, so the GameMode checks in Update start from
        // mode 0 each session.
        PlayerPrefs.SetInt("GameMode", 0);
        PlayerPrefs.SetInt("HideUI", 0);

        // First-run creation date. Saves at Level 0 or 1 get the current time, older saves a fixed
        // fallback date; both are stored as DateTime binary text.
        if (!PlayerPrefs.HasKey("CreationDate"))
        {
            if(PlayerPrefs.GetInt("Level", 0) <= 1)
            {
                PlayerPrefs.SetString("CreationDate", System.DateTime.Now.ToBinary().ToString());
            }
            else
            {
                System.DateTime.TryParse("05/02/2018", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out System.DateTime time);
                PlayerPrefs.SetString("CreationDate", time.ToBinary().ToString());

            }
        }

        // The key is always written above, so this read never falls back to the empty default.
        CreationDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("CreationDate", string.Empty)));
    }

    void Start()
    {

        nbGameForRater = PlayerPrefs.GetInt("NbGameForRater", 0);

        UIManager.instance.SetGold(_golds);
        UIManager.instance.ShowHome();

        PassiveGeneration.instance.DisplayReward();
        // Both panels are created once here; PositionScorePanel later replaces _scorePanel with a
        // new instance each time it shows a score.
        _bestPanel = Instantiate(ScorePanelBestPrefab);
        _scorePanel = Instantiate(ScorePanelPrefab);

        PositionBestPanel();
        PositionScorePanel();

        UIManager.instance.SetScore(0);

        // Copies where the scene's player starts; SpawnPlayer places every new player here.
        _startPosition = new Vector3(CurrentPlayer.transform.position.x, CurrentPlayer.transform.position.y, CurrentPlayer.transform.position.z);

        VoodooSauce.ShowBanner(OnBannerDisplayed);

        // Only players in this cohort get different interstitial display conditions.
        if(VoodooSauce.GetPlayerCohort() == "30SecAds")
        {
            VoodooSauce.SetInterstitialAdsDisplayConditions(60, 30, 6);
        }

        // Restores the golden bow texture when golden mode was saved as active.
        if (_golden)
        {
            Bow.material.mainTexture = BowGolden;
        }
        UIManager.instance.SetScoreGauge();
    }

    void OnBannerDisplayed()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // On definit le score
        if (Started)
        {
            // Score is forward distance in tens of units, rounded. z = 123 gives 12, and z = 125
            // also gives 12 because Mathf.RoundToInt rounds halves to even.
            _score = Mathf.RoundToInt(CurrentPlayer.transform.position.z / 10f);
            UIManager.instance.SetScore(_score);

            // Hides the best marker once the live score passes it.
            if(_score > _best)
            {
                _bestPanel.gameObject.SetActive(false);
            }
            
        }
        if (!Started)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButton(0))
            {
                if (UIManager.instance.CanStartGame())
                {
                    if (!Started && Input.GetMouseButtonDown(0))
                    {
                        // Detaches the camera while aiming and records where the drag began.
                        Camera.main.GetComponent<FollowTarget>().Target = null;
                        _touchStart = Input.mousePosition;
                    }

                    // The first release after returning home only clears _waitForNextTouch; the
                    // else keeps that same release from also launching.
                    if (!Started && Input.GetMouseButtonUp(0) && _waitForNextTouch)
                    {
                        _waitForNextTouch = false;
                    }
                    else
                    if (!Started && Input.GetMouseButtonUp(0) && _lastMovementVector.magnitude > 0.1f && _lastMovementVector.y <= 0f)
                    {
                        Camera.main.GetComponent<FollowTarget>().Target = CurrentPlayer.transform;
                        StartGame();
                        UIManager.instance.SetGauje(0f);
                        HideAim();
                    }

                    // The aim only updates while the last vector is not upward and no wait is
                    // pending.
                    if (!Started && Input.GetMouseButton(0) && _lastMovementVector.y <= 0f && !_waitForNextTouch)
                    {
                        // A 75 px drag down gives y = -0.5; a 300 px drag right clamps to x = 1.
                        float x = Mathf.Clamp((Input.mousePosition.x - _touchStart.x) / 150f, -1f, 1f);
                        float y = Mathf.Clamp((Input.mousePosition.y - _touchStart.y) / 150f, -1f, 1f);

                        _lastMovementVector = new Vector3(x, y, 0f);
                        UIManager.instance.SetGauje(0f);
                        if (_lastMovementVector.y <= 0f)
                        {
                            float zDistance = 250f;
                            // Pulls the player back along z in proportion to the drag: y = -0.5
                            // puts z at -0.625 and the gauge at 0.5.
                            float zMovement = 1.25f * y;
                            CurrentPlayer.transform.position = new Vector3(CurrentPlayer.transform.position.x, CurrentPlayer.transform.position.y, zMovement);
                            UIManager.instance.SetGauje(Mathf.Abs(y));

                            Vector3 point1 = new Vector3(-10f, 0f, zDistance);
                            Vector3 point2 = new Vector3(10f, 0f, zDistance);

                            Vector3 zeVector = point1 - point2;
                            // Angle between the line through the two far points and the line from
                            // point1 to this manager's position; angleToSet is 90 minus that
                            // angle.
                            Vector3 zeVector2 = point1 - transform.position;
                            float angle = Vector3.Angle(zeVector, zeVector2);

                            float angleToSet = ((180f - (angle * 2f)) / 2f);

                            // Outside guide mode the side rotation is capped at a fixed 15
                            // degrees.
                            if(PlayerPrefs.GetInt("GameMode", 0) != DebugManager.GAME_MODE_GUIDE)
                            {
                                angleToSet = 15f;
                            }

                            // Rotation is opposite in sign to x: x = 1 with the 15 degree cap
                            // turns the player to -15 degrees about y.
                            float sideRotation = x * -1f;
                            sideRotation *= angleToSet;
                            CurrentPlayer.transform.rotation = Quaternion.Euler(new Vector3(0f, sideRotation, 0f));

                            // The trajectory preview is skipped in control mode.
                            if (PlayerPrefs.GetInt("GameMode", 0) != DebugManager.GAME_MODE_CONTROLE)
                            {
                                ShowAim();
                            }
                        }
                        else
                        {
                            HideAim();
                        }
                    }
                }
            }
        }

        // An upward drag resets the vector, so the drag branch, which needs y <= 0, can run again
        // on the next frame.
        if (!Started && _lastMovementVector.y > 0f)
        {
            _lastMovementVector = Vector3.zero;
        }
    }

    void UpdateOLD()
    {
        // On definit le score
        if (Started)
        {
            _score = Mathf.RoundToInt(CurrentPlayer.transform.position.z / 10f);
            UIManager.instance.SetScore(_score);

            if (_score > _best)
            {
                _bestPanel.gameObject.SetActive(false);
            }

        }
        if (!Started && Input.GetMouseButtonDown(0))
        {
            Camera.main.GetComponent<FollowTarget>().Target = null;
            _touchStart = Input.mousePosition;
        }

        if (!Started && Input.GetMouseButtonUp(0) && _lastMovementVector.magnitude > 0.01f && _lastMovementVector.y <= 0f && CurrentPlayer != null)
        {
            Camera.main.GetComponent<FollowTarget>().Target = CurrentPlayer.transform;
            StartGame();
            UIManager.instance.SetGauje(0f);
            HideAim();
        }

        if (!Started && Input.GetMouseButton(0) && _lastMovementVector.y <= 0f)
        {
            float x = Mathf.Clamp((Input.mousePosition.x - _touchStart.x) / 150f, -1f, 1f);
            float y = Mathf.Clamp((Input.mousePosition.y - _touchStart.y) / 150f, -1f, 1f);

            _lastMovementVector = new Vector3(x, y, 0f);
            UIManager.instance.SetGauje(0f);
            if (_lastMovementVector.y <= 0f)
            {
                float zDistance = 250f;
                float zMovement = 1.25f * y;
                CurrentPlayer.transform.position = new Vector3(CurrentPlayer.transform.position.x, CurrentPlayer.transform.position.y, zMovement);
                UIManager.instance.SetGauje(Mathf.Abs(y));

                Vector3 point1 = new Vector3(-10f, 0f, zDistance);
                Vector3 point2 = new Vector3(10f, 0f, zDistance);

                Vector3 zeVector = point1 - point2;
                Vector3 zeVector2 = point1 - transform.position;
                float angle = Vector3.Angle(zeVector, zeVector2);

                float angleToSet = ((180f - (angle * 2f)) / 2f);

                if(PlayerPrefs.GetInt("GameMode", 0) != DebugManager.GAME_MODE_GUIDE)
                {
                    angleToSet = 15f;
                }

                float sideRotation = x * -1f;
                sideRotation *= angleToSet;
                CurrentPlayer.transform.rotation = Quaternion.Euler(new Vector3(0f, sideRotation, 0f));

                if (PlayerPrefs.GetInt("GameMode", 0) != DebugManager.GAME_MODE_CONTROLE)
                {
                    ShowAim();
                }
            }
            else
            {
                HideAim();
            }
        }

        if (!Started && _lastMovementVector.y > 0f)
        {
            _lastMovementVector = Vector3.zero;
        }
    }

    /// <summary>
    /// Sets the run state before Launch so that Update tracks the score from the next frame;
    /// _goldWon and _gameEnded are cleared for the new run.
    /// </summary>
    public void StartGame()
    {
        Started = true;
        _goldWon = 0;
        _gameEnded = false;
        VoodooSauce.OnGameStarted();
        CurrentPlayer.Launch(_lastMovementVector);
        UIManager.instance.HideHome();
    }


    /// <summary>
    /// Creates a player only when none exists. It reattaches the camera without lerping, resets
    /// bonuses and destroys last run's clones that did not plant, then forgets every clone.
    /// </summary>
    void SpawnPlayer()
    {
        if (CurrentPlayer == null)
        {
            Player newPlayer = Instantiate(PlayerPrefab);
            newPlayer.transform.position = _startPosition;
            CurrentPlayer = newPlayer;

            Camera.main.GetComponent<FollowTarget>().lerping = false;
            Camera.main.GetComponent<FollowTarget>().enabled = true;
            Camera.main.GetComponent<FollowTarget>().Target = newPlayer.transform;

            LevelManager.instance.ReinitBonus();

            foreach (Player p in _swarm)
            {
                if (!p._planted)
                {
                    Destroy(p.gameObject);
                }
            }
            // Planted clones stay in the scene but are no longer tracked.
            _swarm.Clear();
        }
    }

    public void EndGame(bool inTarget, bool inCenter, bool goldenTarget)
    {
        if (_gameEnded)
            return;

        _gameEnded = true;

        nbGameForRater++;
        PlayerPrefs.SetInt("NbGameForRater", nbGameForRater);

        // Each clone still in _swarm adds its own distance score.
        int extraScore = 0;
        if (_swarm.Count > 0)
        {
            foreach (Player player in _swarm)
            {
                // A clone that took over is already counted in _score.
                if (player == CurrentPlayer) continue;
                extraScore += Mathf.RoundToInt(player.transform.position.z / 10f);
            }
        }

        int finalScore = _score + extraScore;
        // Example: _score 12 with a multiplier of 1.5 gives ceil(18) = 18. Golden mode doubles it
        // to 36, and the center of a golden target multiplies by 10 for 360. A center hit takes
        // precedence over a plain target hit.
        finalScore = Mathf.CeilToInt(finalScore * GetGlobalMultiplier());

        if (_golden)
        {
            finalScore *= 2;
        }

        if (goldenTarget)
        {
            if (inCenter)
                finalScore *= 10;
            else if (inTarget)
                finalScore *= 5;
        }
        else
        {
            if (inCenter)
                finalScore *= 4;
            else if (inTarget)
                finalScore *= 2;
        }

        _goldWon = finalScore;

        SocialPlatformManager.instance.RegisterScore(_score);

        // Coin burst size is 10 by default, 20 in the target and 30 in the center; the center
        // check runs last, so it wins.
        int goldToSpawn = 10;

        if (inTarget)
            goldToSpawn = 20;

        if (inCenter)
            goldToSpawn = 30;

        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "StrengthLevel", UpgradeManager.instance.Level },
            { "IdleLevel", UpgradeManager.instance.LevelIdle },
            { "BonusLevel", UpgradeManager.instance.LevelBonus },
            { "inTarget", inTarget },
            { "inCenter", inCenter },
            { "inGoldenTarget", goldenTarget }
        };

        VoodooSauce.OnGameFinished(true, _score, parameters);

        SpawnCoins(goldToSpawn);
        PositionBestPanel();
        // Runs before the best check, so the panel compares this run with the previous best.
        PositionScorePanel(inTarget, inCenter, goldenTarget, _golden);

        // A new best is saved. The rating prompt is scheduled when both the upgrade level and the
        // games since the last prompt reach 15, and the game count then resets.
        if (_score > _best)
        {
            _best = _score;
            PlayerPrefs.SetInt("Best", _best);

            if(UpgradeManager.instance.Level >= 15 && nbGameForRater >= 15)
            {
                nbGameForRater = 0;
                Invoke("ShowRater", 1f);
            }
        }

        // Invoke looks methods up by name, so renaming ShowGameOver or ShowRater silently stops
        // these delayed calls.
        Invoke("ShowGameOver", 1.5f);
    }

    public void ShowRater()
    {
    }

    void ShowGameOver()
    {
        UIManager.instance.ShowGameOver(_goldWon);
    }

    /// <summary>
    /// Credits the held reward at its base value, then returns home: at once in the editor,
    /// otherwise from the interstitial callback.
    /// </summary>
    public void Interstitial()
    {
        AddGolds(_goldWon);
        _goldWon = 0;

        UIManager.instance.ShowHome();

        if (Application.isEditor)
        {
            ReturnToHome();
        }
        else
        {
            VoodooSauce.ShowInterstitial(ReturnToHome);
        }
    }

    public void ShowRewardedVideo()
    {
        if (Application.isEditor)
        {
            OnRewardedVideoShown(true);
        }
        VoodooSauce.ShowRewardedVideo(OnRewardedVideoShown);
    }

    /// <summary>
    /// A completed video pays double: _goldWon 360 credits 720; otherwise only 360.
    /// </summary>
    private void OnRewardedVideoShown(bool complete)
    {
        if (complete)
        {
            AddGolds(_goldWon * 2);
        }
        else
        {
            AddGolds(_goldWon);
        }

        _goldWon = 0;
        ReturnToHome();
    }

    /// <summary>
    /// Order matters here. CurrentPlayer must be null before SpawnPlayer, and the score goes to the
    /// skin goal check before it is zeroed.
    /// </summary>
    public void ReturnToHome()
    {
        _waitForNextTouch = true;
        Started = false;
        CurrentPlayer = null;

        SkinProgressManager.instance.CheckGoalReached(_score);

        _score = 0;
        PositionBestPanel();
        // With _score at 0 this hides the score panel.
        PositionScorePanel();
        UIManager.instance.SetScore(_score);

        SpawnPlayer();

        if(VoodooSauce.GetPlayerCohort() == "ArrowBonus" || VoodooSauce.GetPlayerCohort() == "ArrowBonusSkins")
        {
            LevelManager.instance.SpawnBonus();
        }

        UIManager.instance.ShowHome();
        
        LevelManager.instance.ReinitLevel();
        UIManager.instance.SetScoreGauge();

        // Each finished golden run uses one charge; at 0 golden mode turns off, otherwise the
        // counter is redrawn.
        if (_golden)
        {
            _goldenCount--;
            PlayerPrefs.SetInt("GoldenCount", _goldenCount);

            if (_goldenCount <= 0)
            {
                SetGoldenMode(false);
            }
            else
            {
                UIManager.instance.ShowGoldenCounter(_goldenCount);
            }
        }
    }

    /// <summary>
    /// Every gold change is saved and shown at once.
    /// </summary>
    public void AddGolds(int nb)
    {
        _golds += nb;
        PlayerPrefs.SetInt("Golds", _golds);
        UIManager.instance.SetGold(_golds);
    }

    /// <summary>
    /// Returns false and changes nothing when the balance is too low.
    /// </summary>
    public bool SpendCoins(int nb)
    {
        if(nb <= _golds)
        {
            _golds -= nb;
            PlayerPrefs.SetInt("Golds", _golds);
            UIManager.instance.SetGold(_golds);
            return true;
        }
        return false;
    }

    public int GetGolds()
    {
        return _golds;
    }

    /// <summary>
    /// Builds 101 line points. The first sits 2 units ahead of the player, then come 100 steps of
    /// one unit along the player's flattened forward, each with a height from the player's curves.
    /// </summary>
    public void ShowAim()
    {
        // A weak or upward pull hides the preview instead.
        if (_lastMovementVector.magnitude < 0.1f || _lastMovementVector.y >= 0f)
        {
            HideAim();
            return;
        }

        Visee.enabled = true;

        float maxDistance = UpgradeManager.instance.GetDistanceToRun(UpgradeManager.instance.Level);
        // Range scales with pull strength: a run distance of 400 at y = -0.5 gives 200.
        maxDistance = Mathf.Abs(maxDistance * (_lastMovementVector.y * -1f));

        AnimationCurve distanceRatio = CurrentPlayer.distanceRatio;

        List<Vector3> Positions = new List<Vector3>();

        Vector3 aimPoint = new Vector3(CurrentPlayer.transform.position.x, CurrentPlayer.transform.position.y, CurrentPlayer.transform.position.z + 2f);
        Positions.Add(aimPoint);

        // Arc height factor grows with range and caps at 10: a range of 200 gives 4, and 500 or
        // more gives 10.
        float reachingTargetValue = Mathf.Min(10f, (maxDistance/ 500f) * 10f);

        for (int i = 0; i < 100; i++)
        {
            // Progress ratio is the point's world z divided by the range.
            float ratio = aimPoint.z / maxDistance;

            float distanceModifier = distanceRatio.Evaluate(ratio);

            Vector3 mvtV = new Vector3(CurrentPlayer.transform.forward.x, 0, CurrentPlayer.transform.forward.z);

            aimPoint += mvtV;

            // Height falls from 5 to 0 as distanceRatio rises, plus the parabola scaled by
            // reachingTargetValue.
            float yDeltaPos = (Mathf.Lerp(5f, 0f, distanceModifier) + reachingTargetValue * CurrentPlayer.Parabole.Evaluate(ratio));
            aimPoint = new Vector3(aimPoint.x, yDeltaPos, aimPoint.z);
            Positions.Add(aimPoint);
        }

        Visee.positionCount = Positions.Count;
        Visee.SetPositions(Positions.ToArray());
    }
    public void HideAim()
    {
        Visee.enabled = false;
    }

    /// <summary>
    /// Coins spawn 0.01 s apart, so 20 coins span 0 to 0.19 s. All of them use the player position
    /// taken at call time.
    /// </summary>
    public void SpawnCoins(int nb)
    {
        float duration = 0f;
        for (int i = 0; i<nb; i++)
        {
            StartCoroutine(SpawnCoin(duration, CurrentPlayer.transform.position));
            duration += 0.01f;
        }
    }

    IEnumerator SpawnCoin(float duration, Vector3 position)
    {
        yield return new WaitForSeconds(duration);
        // A pooled coin gets a random impulse: -3..3 sideways, 2..5 up and -1..1 along z.
        var coin = PoolingCoins.instance.GetCoin().GetComponent<Rigidbody>();
        coin.transform.position = position;
        coin.AddForce(new Vector3(UnityEngine.Random.Range(-3f, 3f),
                                  UnityEngine.Random.Range(2f, 5f), 
                                  UnityEngine.Random.Range(-1f, 1f)), 
                                  ForceMode.Impulse);
    }

    public void PositionBestPanel()
    {
        _bestPanel.SetScore(_best);

        // Hidden while there is no best score yet.
        if (_best <= 0)
        {
            _bestPanel.gameObject.SetActive(false);
        }
        else
        {
            _bestPanel.gameObject.SetActive(true);
            _bestPanel.SetAsBest();
        }

    }

    /// <summary>
    /// Destroys and re-creates the panel on each call, using the best-style prefab only when a
    /// positive best has been beaten. CurrentPlayer must exist whenever _score is positive.
    /// </summary>
    public void PositionScorePanel(bool inTarget = false, bool perfect = false, bool goldenTarget = false, bool goldenArrow = false)
    {
        if (_score <= 0)
        {
            _scorePanel.gameObject.SetActive(false);
        }
        else
        {
            if(_best > 0 && _score > _best)
            {
                Destroy(_scorePanel.gameObject);
                _scorePanel = Instantiate(ScorePanelBestPrefab);
            }
            else
            {
                Destroy(_scorePanel.gameObject);
                _scorePanel = Instantiate(ScorePanelPrefab);
            }

            _scorePanel.gameObject.SetActive(true);
            _scorePanel.SetScore(_score, inTarget, perfect, goldenTarget, goldenArrow);

            Vector3 playerPosition = CurrentPlayer.transform.position;
            playerPosition.y += 0.7f;
            playerPosition.z -= 0.6f;

            _scorePanel.transform.position = playerPosition;
            _scorePanel.transform.localScale = Vector3.zero;
            // Pops from 0 up to 0.15 in 0.25 s, then settles to 0.1 over 0.15 s.
            _scorePanel.transform.DOScale(0.15f, 0.25f).OnComplete(() =>
            {
                _scorePanel.transform.DOScale(0.1f, 0.15f);
            });
        }
    }

    public int GetBest()
    {
        return _best;
    }

    /// <summary>
    /// Bonus clones spawned during the current run.
    /// </summary>
    List<Player> _swarm = new List<Player>();

    /// <summary>
    /// Works only during a run. The clone's random offset in [-0.5, 0.5] on x and y is kept in
    /// CloneOffset.
    /// </summary>
    public void SpawnBonusPlayer()
    {
        if(Started)
        {
            Player newPlayer = Instantiate(PlayerPrefab);
            newPlayer.IsClone = true;
            float x = UnityEngine.Random.Range(-0.5f, 0.5f);
            float y = UnityEngine.Random.Range(-0.5f, 0.5f);
            newPlayer.transform.position = new Vector3(CurrentPlayer.transform.position.x + x, CurrentPlayer.transform.position.y + y, CurrentPlayer.transform.position.z);
            _swarm.Add(newPlayer);

            newPlayer.CloneOffset = new Vector3(x, y, 0f);
        }
    }

    /// <summary>
    /// Promotes the first clone that has not planted and lerps the camera to it. Returns false when
    /// camera follow is off or no such clone exists. The promoted clone stays in _swarm, which is
    /// why EndGame skips CurrentPlayer.
    /// </summary>
    public bool SetNextInSwarmAsCurrent()
    {
        if (Camera.main.GetComponent<FollowTarget>().enabled == false)
        {
            return false;
        }
        
        if(_swarm.Count > 0)
        {
            bool rightPlayer = false;
            Player nextPlayer = null;
            foreach (Player player in _swarm)
            {
                if (player._planted)
                    continue;

                rightPlayer = true;
                nextPlayer = player;
                break;
            }

            if(rightPlayer)
            {
                CurrentPlayer = nextPlayer;

                Camera.main.GetComponent<FollowTarget>().lerping = true;
                Camera.main.GetComponent<FollowTarget>().lerpSpeed = 10f;
                Camera.main.GetComponent<FollowTarget>().Target = nextPlayer.transform;
                nextPlayer.IsClone = false;
                return true;
            }

        }
        return false;
    }

    private bool _golden;

    /// <summary>
    /// Enabling fills the counter with one run per arrow image. Disabling zeroes it, switches the
    /// inventory skin back to ARROW and restores the classic bow. Both paths save Golden and
    /// GoldenCount.
    /// </summary>
    public void SetGoldenMode(bool golden)
    {
        if (golden)
        {
            // A full counter of golden runs, one per arrow it shows.
            _goldenCount = UIManager.instance.GoldenCounter.Arrows.Length;
            PlayerPrefs.SetInt("GoldenCount", _goldenCount);
            PlayerPrefs.SetInt("Golden", 1);
            UIManager.instance.ShowGoldenCounter(_goldenCount);
            Bow.material.mainTexture = BowGolden;
            _golden = golden;
            return;
        }

        _goldenCount = 0;
        InventoryManager.instance.UseSkin("ARROW");
        PlayerPrefs.SetInt("GoldenCount", 0);
        PlayerPrefs.SetInt("Golden", 0);
        UIManager.instance.HideGoldenCounter();
        Bow.material.mainTexture = BowClassic;

        _golden = golden;
    }

    /// <summary>
    /// Forces a fresh player even when one already exists.
    /// </summary>
    public void ReSpawnPlayer()
    {
        if(CurrentPlayer != null)
        {
            Destroy(CurrentPlayer.gameObject);
            CurrentPlayer = null;
        }

        SpawnPlayer();
    }

    public void RewardedVideoGoldenMode()
    {
        if (Application.isEditor)
        {
            OnRewardedGoldenMode(true);
        }
        VoodooSauce.ShowRewardedVideo(OnRewardedGoldenMode);
    }

    private void OnRewardedGoldenMode(bool complete)
    {
        // In the editor the reward is always treated as completed.
        if (Application.isEditor)
            complete = true;

        if (complete)
        {
            UIManager.instance.RewardedGoldenButton.SetActive(false);
            SetGoldenMode(true);
        }
    }

    public bool IsInGoldenMode()
    {
        return _golden;
    }

    public int GetScore()
    {
        return _score;
    }

    public int GetBestScore()
    {
        return _best;
    }

    public DateTime CreationDate;
    private int _goldenCount;

    public void ShowGDPR()
    {
    }

    /// <summary>
    /// Saves the new balance and refreshes the shop list.
    /// </summary>
    public void AddDiamonds(int nb)
    {
        _diamonds += nb;
        PlayerPrefs.SetInt("Diamonds", _diamonds);

        ShopManager.instance.RefreshList();
    }

    public bool CanSpendDiamonds(int nb)
    {
        return nb <= _diamonds;
    }

    /// <summary>
    /// Does nothing when the balance is too low; CanSpendDiamonds tells callers beforehand.
    /// </summary>
    public void SpendDiamonds(int nb)
    {
        if(CanSpendDiamonds(nb))
        {
            _diamonds -= nb;
            PlayerPrefs.SetInt("Diamonds", _diamonds);
        }
    }

    /// <summary>
    /// Sums all multipliers; an empty list or a non-positive sum gives 1. For example, 0.5 and 0.25
    /// give 0.75, which lowers the final score.
    /// </summary>
    public float GetGlobalMultiplier()
    {
        float globalMultiplier = 0;
        foreach (float multiplier in _globalMultipliers)
        {
            globalMultiplier += multiplier;
        }

        if (globalMultiplier <= 0f)
        {
            globalMultiplier = 1f;
        }

        return globalMultiplier;
    }

    public void AddGlobalMultiplier(float multiplier)
    {
        _globalMultipliers.Add(multiplier);
        // The whole list is rewritten on every addition.
        PlayerPrefsX.SetFloatArray("GlobalMultipliers", _globalMultipliers.ToArray());
    }

    public int GetDiamonds()
    {
        return _diamonds;
    }
}
