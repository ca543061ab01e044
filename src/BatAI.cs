/*
 * Steers a computer-controlled bat every physics step by writing the sibling Bat component's
 * TargetPoint. Init must run first: it caches the Bat and its owner, finds the owner's goal, and
 * takes the bounds of the bat's area sprite. FixedUpdate then finds the other bat and the puck if
 * they are not yet known. It computes a target from the puck, blends that target with a drifting
 * random wander point by difficulty weight, and moves a smoothed current position toward it at a
 * capped speed. When the puck is close, it adds a short charge offset.
 */
#region

using UnityEngine;

#endregion

[RequireComponent(typeof(Bat))]
public class BatAI : MonoBehaviour
{
    [SerializeField]
    private Player mPlayer;

    public Vector3 WanderVelocity = Vector3.zero;

    /// <summary>
    /// Range for the random per-step change in wander velocity; Binomial turns 1 into a value
    /// between -1 and 1.
    /// </summary>
    private float WanderAcceleration = 1f;

    /// <summary>
    /// The target sits 1/PuckDistMultiplier of the way from the puck toward the goal. The value
    /// resets to 3 when the puck leaves the area and grows by 2 per second while the puck is
    /// inside, so the bat closes in over time (after 1 s: 5, so 20%).
    /// </summary>
    private float PuckDistMultiplier = 3f;

    /// <summary>
    /// Seconds that must pass after a completed charge before another one can build.
    /// </summary>
    private float ChargeCooldown = 0.16f;

    /// <summary>
    /// Offset added to CurrentPosition that grows toward the puck while charging and decays
    /// otherwise.
    /// </summary>
    private Vector3 Charge = Vector3.zero;

    public AirHockeyController mController;

    public DifficultySetting CurrentDifficulty;

    public Vector3 GoalPos;

    public Vector3 TargetPosition;
    public Vector3 CurrentPosition;

    public Vector3 Wander;


    public Bounds Bounds;

    private Puck mPuck;
    private Bat mEnemy;
    private Bat mSelf;

    private bool bAIEnabled;
    public bool AIEnabled
    {
        get { return bAIEnabled; }
        set { bAIEnabled = value; }
    }

    private System.Collections.Generic.List<Goal> Goals;

    private float LastChargeTime = 0f;

    private void GetEnemy()
    {
        Bat[] bats = mController.Bats;

        // Whichever of the first two controller bats is not this one becomes the enemy.
        if (bats[0] == mSelf)
            mEnemy = bats[1];
        else
            mEnemy = bats[0];

        if (mEnemy == null)
            Debug.LogError("Enemy not found");
    }


    public void Init()
    {
        mSelf = gameObject.GetComponent<Bat>();

        TargetPosition = transform.position;
        CurrentPosition = transform.position;
        mPlayer = mSelf.OwnedBy;
        Wander = CurrentPosition;
        FindGoals();
        CalculateAIBounds();
    }

    private void FindGoals()
    {
        GameObject[] _gs = GameObject.FindGameObjectsWithTag("Goal");
        Goals = new System.Collections.Generic.List<Goal>();

        for (int i = 0; i < _gs.Length; i++)
        {
            Goal _g = _gs[i].GetComponent<Goal>();
            if (_g.BelongsTo == mPlayer)
            {
                Goals.Add(_g);
            }
        }

        // With no goal for this player, GoalPos falls back to the start position so targeting can
        // still run.
        if (Goals.Count < 1)
        {
            Debug.LogError("No goal for " + mPlayer.ToString() + " present, add one to the level");
            GoalPos = CurrentPosition;
        }
        else
        {
            GoalPos = Goals[0].transform.position;
        }
    }

    private void UpdateWander()
    {
        // Random walk: the velocity changes by a small random amount each step, scaled by the
        // fixed timestep.
        WanderVelocity.x += Binomial(WanderAcceleration) * Time.fixedDeltaTime;
        WanderVelocity.y += Binomial(WanderAcceleration) * Time.fixedDeltaTime;

        Wander += WanderVelocity;

        // Only x and y are clamped to the area, so the wander point never drifts outside it.
        if (!Bounds.Contains(Wander))
        {
            Wander.x = Mathf.Clamp(Wander.x, Bounds.min.x, Bounds.max.x);
            Wander.y = Mathf.Clamp(Wander.y, Bounds.min.y, Bounds.max.y);
        }

        //Decelerate the random movement
        WanderVelocity *= 0.9f;
    }

    /// <summary>
    /// The difference of two uniform samples lies between -_range and _range and is most likely
    /// near zero.
    /// </summary>
    private float Binomial(float _range)
    {
        return Random.Range(0f, _range) - Random.Range(0f, _range);
    }

    private void DebugLines()
    {
        Debug.DrawLine(transform.position, TargetPosition, Color.red);
        // Undoes the wander blend from UpdateTargetPosition to show the target before wander was
        // mixed in.
        Vector3 _pos = (TargetPosition - (Wander * CurrentDifficulty.WonderWeight)) / (1f - CurrentDifficulty.WonderWeight);
        Debug.DrawLine(transform.position, _pos, Color.cyan);
        Debug.DrawLine(transform.position, CurrentPosition, Color.black);
        Debug.DrawLine(Vector3.zero, Wander, Color.yellow);
        Debug.DrawLine(Vector3.zero, WanderVelocity, Color.magenta);
        Debug.DrawLine(TargetPosition, Charge, Color.blue);
    }

    private void FixedUpdate()
    {
        DebugLines();

        if (mEnemy == null)
            GetEnemy();

        if (mPuck == null)
        {
            mPuck = mController.Puck;
        }

        // Nothing moves until both the puck and the enemy are known.
        if (mPuck == null || mEnemy == null)
            return;

        // The target is updated first because UpdateCurrentPosition moves toward it.
        UpdateTargetPosition();
        UpdateCurrentPosition();
    }

    private void CalculateAIBounds()
    {
        SpriteRenderer _sr = mSelf.Area.gameObject.GetComponent<SpriteRenderer>();
        Bounds = _sr.bounds;
    }

    private void UpdateTargetPosition()
    {
        Vector3 _puckPos = mPuck.transform.position;
        bool _bKeepHorizontal = false;

        // The bat attacks only while the puck is inside its own area.
        if (Bounds.Contains(_puckPos))
        {
            _bKeepHorizontal = true;
        }

        TargetPosition.y = _puckPos.y;

        if (_bKeepHorizontal)
        {
            //Maintain a % behind the puck on the vector between the puck and the goal
            Vector3 _attackVec = (GoalPos - mPuck.transform.position) / PuckDistMultiplier;
            // Example: puck at (0,0), goal at (6,0), multiplier 3 gives a target of (2,0).
            TargetPosition = mPuck.transform.position + _attackVec;

            //Give the bat an incentive to get to the puck
            PuckDistMultiplier += Time.fixedDeltaTime * 2f;
        }
        else
        {
            PuckDistMultiplier = 3f;
            // Outside the area, y follows the puck while x comes from the bat's width and the
            // puck's speed.
            TargetPosition.x = mSelf.Bounds.width + 2.5f - Utils.Utilities.LerpPart(2f, 60f, 0.9f, mSelf.Bounds.width, mPuck.rb2d.velocity.magnitude);
        }

        UpdateWander();

        // Example: with WonderWeight 0.25, the target is 75% computed position and 25% wander
        // point.
        TargetPosition = (TargetPosition * (1f - CurrentDifficulty.WonderWeight)) + (Wander * CurrentDifficulty.WonderWeight);
    }

    private void UpdateCurrentPosition()
    {

        Vector3 _dist = TargetPosition - CurrentPosition;

        // The step is capped at MovementSpeed and then scaled by MovementAcceleration: for
        // distance 10, speed 2 and acceleration 0.5, the bat moves 1 unit.
        if (_dist.magnitude > CurrentDifficulty.MovementSpeed)
        {
            _dist.Normalize();
            _dist *= CurrentDifficulty.MovementSpeed;
        }

        CurrentPosition += (_dist * CurrentDifficulty.MovementAcceleration);
        // Keeps the bat at its own depth.
        CurrentPosition.z = transform.position.z;


        // Measured from the actual transform, not from the smoothed position.
        _dist = mPuck.transform.position - transform.position;
        LastChargeTime += Time.fixedDeltaTime;

        //Bat will charge towards puck when close
        if (_dist.magnitude < CurrentDifficulty.ChargeDistance && LastChargeTime > ChargeCooldown)
        {
            // The charge grows by ChargeSpeed each step. Once it exceeds ChargeDistance, it is
            // clamped to that length and the cooldown restarts.
            Charge += _dist.normalized * CurrentDifficulty.ChargeSpeed;

            if (Charge.magnitude > CurrentDifficulty.ChargeDistance)
            {
                Charge = Charge.normalized * CurrentDifficulty.ChargeDistance;
                LastChargeTime = 0f;
            }
        }
        else
        {
            // The charge eases back toward zero by a fixedDeltaTime fraction per step.
            Charge = Vector3.Lerp(Charge, Vector3.zero, Time.fixedDeltaTime);
        }

        mSelf.TargetPoint = CurrentPosition + Charge;
    }

}
