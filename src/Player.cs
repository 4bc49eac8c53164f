/*
 * Drives one arrow's flight. Launch turns the pull vector into a run distance, speed and heading.
 * FixedUpdate then moves the arrow forward each step while the game has started and it has not
 * planted. Speed falls with the fraction of distance covered, and height is set from curves
 * through GetHeight rather than by physics. A collision plants the arrow once; it then ends the
 * game or, for a miss by the main arrow, hands control to the next arrow in the swarm. Clones copy
 * the current player's run and follow it at CloneOffset until that player plants.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour
{
    public float Speed;             // Speed of the player
    public float SelfRotationSpeed; // Speed of the speed of the player
    public GameObject MoveTarget;   // This object can use position
    public GameObject Arrow;        // Rotate this item

    public AnimationCurve distanceRatio;    // Distance travelled
    public AnimationCurve Parabole;         // Use to calculate height projectile formula
    public AnimationCurve Angle;            // Act on SelfRotationSpeed

    public ParticleSystem HitAnim;          // Triggered on Hit

    private Rigidbody _rigidBody;           // Rigidbody of Player
    private BoxCollider _boxCollider;       // BoxCollider of Player
    public bool _planted;                   // True if the player stop
    private float _currentSpeed;            // Calc the speed

    private float _maxHeight;               // Max height of the projectile

    private Vector3 _lastMovementVector;

    private float _distanceTravelled;
    private float _baseDistance = 250;
    /// <summary>
    /// Set by Launch; with _distanceTravelled it gives the ratio that drives speed and height.
    /// </summary>
    private float _distanceToRun = 250;     // Distance calculate on the Power of the Skins and levels + power of pullback

    private Vector3 _lastPosition;          //Use to detect if the player move. False detection if too low

    private float _invulnerableSpeed = 300;

    public GameObject Fire;                 // Game object of the mecganim fire effect

    public GameObject BowString;            // GameObject of the visual object of the bowstring
    public BowString String1;               // visual BowString from skin
    public BowString String2;               // visual BowString from skin
    public bool BlockSpin;

    public bool IsClone;
    public Vector3 CloneOffset;
    public GameObject SkinContainer;
    public float _speed;
    public bool IsGolden;
    
    /// <summary>
    /// Set in Start when the game's creation date is after a fixed cutoff; it lowers the steering
    /// multiplier from 1.75 to 1.
    /// </summary>
    private bool _useSmooth;

  

    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        _currentSpeed = Speed;
        _rigidBody = GetComponent<Rigidbody>();
        _boxCollider = GetComponent<BoxCollider>();


        if (IsClone)
        {
            BowString.SetActive(false);

            // A clone takes over the current player's run length, speeds, progress and z, so its
            // curves line up with the main arrow.
            _distanceToRun = GameManager.instance.CurrentPlayer._distanceToRun;
            this.Speed = GameManager.instance.CurrentPlayer.Speed;
            this._speed = GameManager.instance.CurrentPlayer._speed;
            _distanceTravelled = GameManager.instance.CurrentPlayer.transform.position.z;

            _rigidBody.position = new Vector3(_rigidBody.position.x, _rigidBody.position.y, GameManager.instance.CurrentPlayer._rigidBody.position.z);
            // The collider is off for half a second, so a newly placed clone cannot register a
            // collision straight away.
            _boxCollider.enabled = false;
            transform.rotation = GameManager.instance.CurrentPlayer.transform.rotation;

            Invoke("EnableBoxCollider", 0.5f);

        }


        DateTime useSmooth;
        DateTime.TryParse("05/07/2018", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out useSmooth);
        if (GameManager.instance.CreationDate.CompareTo(useSmooth) > 0)
        {
            _useSmooth = true;
        }

    }

    private void EnableBoxCollider()
    {
        _boxCollider.enabled = true;
    }

    // GameLoop
    void FixedUpdate()
    {


        if (GameManager.instance.Started && !_planted)
        {
            UIManager.instance.SetScoreGauge();

            // The fraction of the run covered so far; speed and height are both read from it.
            float currentRatio = _distanceTravelled / _distanceToRun;
            Vector3 movementVector = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"), 0);


            // LERP - START
            if (currentRatio < 0.3f)
            {
                // Before 30% of the run, the base speed moves from _speed toward 250 and is capped
                // at 500. The result is then lerped toward 30 by the ratio. Example: with _speed
                // 400 and a ratio of 0.15, the base is 325 and the speed is 280.75.
                _currentSpeed = Mathf.Lerp(Mathf.Min(Mathf.Lerp(_speed, 250f, currentRatio / 0.3f), 500f), 30f, currentRatio);
            }
            else
            {
                // From 30% on, the base is 250 or less. Example: with _speed 400 and a ratio of
                // 0.3, the speed is 184.
                _currentSpeed = Mathf.Lerp(Mathf.Min(250f, _speed), 30.0f, currentRatio);
            }


            // From level 100 this replaces the speed above. Early in the run the base is _speed
            // capped at 500. Later the base blends from 250 to _speed as the height rises from 15
            // to 30.
            if (UpgradeManager.instance.Level >= 100)
            {
            if (currentRatio < 0.3f)
                _currentSpeed = Mathf.Lerp(Mathf.Min(_speed, 500.0f), 30.0f, currentRatio);
                else
                _currentSpeed = Mathf.Lerp(Mathf.Min(Mathf.Lerp(250f, _speed, Mathf.Min(1.0f, Mathf.Max(0.0f, transform.position.y - 15.0f) / 15.0f)), 500.0f), 30.0f, currentRatio);
        }



        // Steering applies only in the control game mode and only when the stick is off centre.
        // The target yaw is 20 degrees times the horizontal axis, approached gradually.
        if (movementVector.magnitude > 0.01f && PlayerPrefs.GetInt("GameMode", 0) == DebugManager.GAME_MODE_CONTROLE)
            {
                float cYRot = 20f * movementVector.x;
                float multiplier = 1.75f;
                if (_useSmooth)
                {
                    multiplier = 1f;
                }
                _rigidBody.rotation = Quaternion.Lerp(_rigidBody.rotation, Quaternion.Euler(new Vector3(_rigidBody.rotation.eulerAngles.x, cYRot, _rigidBody.rotation.eulerAngles.z)), multiplier * Time.deltaTime);
            }

            Vector3 cMovementVector = transform.forward;
            // Movement follows the rigidbody's facing, so steering changes the path.
            _rigidBody.position = _rigidBody.position + (cMovementVector * _currentSpeed * Time.deltaTime);

            // The spin scales with the speed relative to Speed but never drops below 500 degrees
            // per second.
            float cSelfRotationSpeed = Mathf.Max(500.0f, SelfRotationSpeed / Speed * _currentSpeed);
            float selfRotZ = Arrow.transform.rotation.eulerAngles.z + cSelfRotationSpeed * Time.deltaTime;

            if (!BlockSpin)
            {
                Arrow.transform.rotation = Quaternion.Euler(new Vector3(_rigidBody.rotation.eulerAngles.x, _rigidBody.rotation.eulerAngles.y, selfRotZ));
            }

            float cHeight = GetHeight(_distanceTravelled, _distanceToRun);

            // Height is overwritten every step from the curves, so vertical physics has no lasting
            // effect on the arrow.
            _rigidBody.position = new Vector3(_rigidBody.position.x, cHeight, _rigidBody.position.z);
            // The nose pitches down by 15 degrees at ground level and levels out by a height of 5,
            // since Lerp clamps its factor.
            _rigidBody.rotation = Quaternion.Euler(new Vector3(Mathf.Lerp(15.0f, 0.0f, _rigidBody.position.y / 5.0f), _rigidBody.rotation.eulerAngles.y, _rigidBody.rotation.eulerAngles.z));

            _distanceTravelled += Vector3.Distance(_rigidBody.position, _lastPosition);
            _lastPosition = _rigidBody.position;

            // While the main arrow is still flying, a clone snaps to it plus CloneOffset. After
            // the main arrow plants, the clone keeps flying on its own.
            if (IsClone && !GameManager.instance.CurrentPlayer._planted)
            {
                _distanceTravelled = GameManager.instance.CurrentPlayer.transform.position.z;
                _rigidBody.position = new Vector3(GameManager.instance.CurrentPlayer._rigidBody.position.x + CloneOffset.x,
                    GameManager.instance.CurrentPlayer._rigidBody.position.y + CloneOffset.y,
                    GameManager.instance.CurrentPlayer._rigidBody.position.z + CloneOffset.z);
                this._speed = GameManager.instance.CurrentPlayer._speed;
            }

        }
    }
    public void Launch(Vector3 movementVector)
    {
        BowString.SetActive(false);
        VibrationUtils.Vibrate(VibrationUtils.VibrationType.ExtraSmall);

        _distanceTravelled = 0.0f;
        _lastPosition = Vector3.zero;

        _distanceToRun = UpgradeManager.instance.GetDistanceToRun(UpgradeManager.instance.Level);
        // The pull's vertical component scales the level distance. Example: with a level distance
        // of 500 and y of -0.6, the run is 300.
        _distanceToRun = Mathf.Abs(_distanceToRun * (movementVector.y * -1.0f));

        Vector3 p2 = new Vector3(-10, 0, _distanceToRun);
        Vector3 p3 = new Vector3(10, 0, _distanceToRun);

        // Formula for h = y3 - y (h = LETTER "H")
        Vector3 PminusP2 = p2 - p3;
        Vector3 PminusP3 = p2 - transform.position;
        float angle = Vector3.Angle(PminusP2, PminusP3);
        // This equals 90 minus the angle: the yaw that aims at x = ±10 at the landing distance.
        // For an arrow at the origin and a run of 300, it is about 1.9 degrees.
        float angleDegree = (180f - angle * 2f) / 2f;

        _maxHeight = _distanceToRun / 100.0f;
        // Speed scales with the run length against the 250 base distance. Example: Speed 100 and a
        // run of 500 give 200.
        this._speed = (Speed / _baseDistance) * _distanceToRun;

        if (PlayerPrefs.GetInt("GameMode", 0) != DebugManager.GAME_MODE_GUIDE)
        {
            angleDegree = 15f;
        }

        // The yaw is opposite in sign to the horizontal pull; outside guide mode its magnitude is
        // 15 degrees at full pull.
        float cYRot = movementVector.x * -1.0f * angleDegree;
        transform.rotation = Quaternion.Euler(new Vector3(0.0f, cYRot, 0.0f));
    }

    public void ForceCollision(RaycastHit hitInfo)
    {
        // Sets the arrow 0.75 units short of the hit point in z before handling the hit as a
        // collision.
        _rigidBody.position = new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z - 0.75f);
        transform.position = _rigidBody.position;
        this.CollisionHandle(hitInfo.collider, hitInfo.point);
    }

    public void CollisionHandle(Collider collider, Vector3 hitPoint)
    {
        // The first collision is the only one handled; later contacts return here.
        if (_planted) { return; }
        VibrationUtils.Vibrate(VibrationUtils.VibrationType.Medium);
        _planted = true;
        _rigidBody.isKinematic = true;
        GetComponent<Collider>().enabled = false;

        transform.DOShakeRotation(0.25f, 10.0f, 50, 0f, true);

        bool inTarget = false;
        bool inCenter = false;
        bool golden = false;

        if (collider.CompareTag("Target") || collider.CompareTag("TargetCenter"))
        {

            inTarget = true;
            HitAnim.gameObject.SetActive(true);
            HitAnim.Play();

            // The Target component sits on the collider's grandparent, so target colliders must
            // keep that hierarchy.
            if (collider.transform.parent.parent.GetComponent<Target>().IsInCenter(hitPoint))
            {
                inCenter = true;
            }

            if (collider.gameObject.transform.parent.parent.gameObject.GetComponent<Target>().IsGold)
            {
                golden = true;
            }
        }


        if (!IsClone)
        {

            //check if it's THE end
            if (!inTarget)
            {
                // A miss by the main arrow ends the game only when no other swarm arrow can take
                // over as current player.
                if (!GameManager.instance.SetNextInSwarmAsCurrent())
                {
                    GameOver(inTarget, inCenter, golden);
                }
            }
            else
            {
                GameOver(inTarget, inCenter, golden);
            }

        }
        else if (inTarget)
        {
            // A clone ends the game only by hitting a target; a clone that misses simply stays
            // planted.
            GameOver(inTarget, inCenter, golden);
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        this.CollisionHandle(collision.collider, collision.contacts[0].point);
    }

    private void OnTriggerEnter(Collider collider)
    {
        // hasBeenTaken lets each bonus trigger once until LevelManager.ReinitBonus clears it.
        if (collider.CompareTag("Bonus") && !collider.GetComponent<Bonus>().hasBeenTaken)
        {
            collider.GetComponent<Bonus>().hasBeenTaken = true;
            GameManager.instance.SpawnBonusPlayer();
        }
    }

    private void ReturnToNormalSpeed()
    {
        Time.timeScale = 1f;
    }

    public void GameOver(bool inTarget, bool inCenter, bool golden)
    {
        GameManager.instance.EndGame(inTarget, inCenter, golden);
    }

    public float GetHeight(float distance, float distanceToRun)
    {
        float distanceRatio = distance / distanceToRun;

        // The base-height curve is read from the current player, so every arrow and bonus
        // placement shares it.
        float currentDistanceRatio = GameManager.instance.CurrentPlayer.distanceRatio.Evaluate(distanceRatio);

        _maxHeight = distanceToRun / 100.0f;

        // The base term drops from 5 to 0 along the curve, and the arc adds up to a run of 100 per
        // unit of Parabole. Example: a run of 1000 gives a peak scale of 10. This call also
        // overwrites _maxHeight.
        return Mathf.Lerp(5.0f, 0.0f, currentDistanceRatio) + _maxHeight * Parabole.Evaluate(distanceRatio);
    }

}
