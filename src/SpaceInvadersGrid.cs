/*
 * Spawns a block of invaders, rows by columns, as children of this transform. While the game runs,
 * it slides the whole block sideways each frame, and at the playfield edges drops it and reverses
 * direction. After a random delay it makes one live invader attack. The speed is a curve sampled
 * at the fraction of invaders killed. Kills are counted from the shared invader-death event, and
 * reaching the total raises the all-invaders-dead event. ResetGrid restores the position and
 * revives the invaders, then either restores the starting speed curve or raises it for the next
 * round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpaceInvadersGrid : MonoBehaviour
{
    [SerializeField]
    private float offset = 0.8f;
    [SerializeField]
    private float padding = 0.9f;

    private List<SpaceInvader> invaders = new List<SpaceInvader>(); // Contains invaders that are alive
    /// <summary>
    /// Holds a copy of the starting curve keys, taken in Start. A new game uses it to undo the
    /// per-round increases that UpdateSpeed makes.
    /// </summary>
    private AnimationCurve initSpeed = new AnimationCurve();
    private Vector3 direction = Vector3.right;

    [SerializeField]
    private Vector2 attackTimerRange;

    [SerializeField]
    private Vector2 grid; // first is rows second is columns

    [SerializeField]
    private AnimationCurve speed;

    [SerializeField]
    private SpaceInvader invader;

    [SerializeField]
    private Transform background;

    [SerializeField]
    private List<Sprite> invaderSprites;

    private Vector3 initPos;
    private float nextAttackT; // Timer for attacks
    private float attackT;

    public float totalAmount
    {
        get { return grid.x * grid.y; }
    }

    public int killedAmount { get; private set; }
    public float killedPercentage
    {
        // Float division, because totalAmount is a float. For example, 11 kills out of 55 gives
        // 0.2, which is the point where the speed curve is sampled.
        get { return killedAmount / totalAmount; }
    }

    void Start()
    {
        SpawnInvadersGrid();
        initPos = this.transform.position;
        initSpeed.keys = speed.keys;
        nextAttackT = UnityEngine.Random.Range(attackTimerRange.x, attackTimerRange.y); // calculate next attack on start

        // The invader argument is ignored, so every death reported through the event counts as one
        // kill.
        MinigamesEventManager.OnInvaderDeath += (invader) => OnInvaderKilled();
    }

    void Update()
    {
        MoveGrid();
        Attack();
    }

    private int GetAliveAmount()
    {
        return invaders.Count(inv => inv.isActive);
    }

    private void SpawnInvadersGrid()
    {
        // Shifts the block left by half its width and down by half its height. For example, an
        // offset of 0.8 with 11 columns gives a horizontal shift of -4.
        Vector3 CalculateCenter()
        {
            float hOffset = offset * (grid.y - 1); // we apply an offset factor based on grid size
            float vOffset = offset * (grid.x - 1);

            return new Vector3(-hOffset / 2, -vOffset / 2 + transform.localPosition.y, transform.position.z);
        }

        for (int i = 0; i < grid.x; i++)
        {
            // Row i sits offset times i above the first row, and column j below adds offset times
            // j to x.
            Vector3 currPos = offset * i * Vector3.up; 

            for (int j = 0; j < grid.y; j++)
            {
                Vector3 pos = currPos;
                pos.x += j * offset;

                var newInvader = Instantiate(invader, pos + CalculateCenter(), Quaternion.identity, this.transform);
                // The row index picks the sprite, so invaderSprites needs at least as many entries
                // as there are rows.
                newInvader.Init(invaderSprites[i]);
                invaders.Add(newInvader);
            }
        }
    }

    private void MoveGrid()
    {
        if (!MinigamesEventManager.isGameRunning) return;

        // The edge is computed from this grid's own scale, not from each invader's scale.
        Vector3 rightBound = SpaceInvadersExtensions.CalculateRigthBound(background, transform.localScale);
        foreach (var invader in invaders)
        {
            if (invader.isActive)
            {
                // Any live invader at the edge in the current direction calls AdvanceRow. Because
                // that flips direction, invaders later in the same loop are tested against the new
                // direction.
                if (direction == Vector3.right && invader.transform.position.x >= rightBound.x - padding)
                {
                    AdvanceRow();
                }
                else if (direction == Vector3.left && invader.transform.position.x <= -rightBound.x + padding)
                {
                    AdvanceRow();
                }
            }
        }

        // Moves the parent, so all child invaders move together.
        transform.position += speed.Evaluate(killedPercentage) * Time.deltaTime * direction;
    }

    private void Attack()
    {
        if (!MinigamesEventManager.isGameRunning) return;

        // Do an attack every timer
        if (attackT > nextAttackT && GetAliveAmount() > 0)
        {
            foreach (var invader in invaders)
            {
                // Walks the list in order and gives each live invader a one-in-alive chance; the
                // first to pass fires. For example, with 4 alive, each has a 0.25 chance, and if
                // none passes, no attack happens this cycle.
                if (invader.isActive && UnityEngine.Random.value < 1f / GetAliveAmount())
                {
                    invader.GetComponent<SpaceInvader>().Attack();
                    break;
                }
            }

            // A new random delay is drawn and the timer is reset whether or not an invader fired.
            nextAttackT = UnityEngine.Random.Range(attackTimerRange.x, attackTimerRange.y);
            attackT = 0;
        }
        attackT += Time.deltaTime;
    }

    private void AdvanceRow() // move down and change direction
    {
        Vector3 pos = transform.position;
        // Each edge hit drops the block 0.4 units.
        pos.y -= 0.4f;
        transform.position = pos;

        direction = -direction;
    }

    private void UpdateSpeed(float currentOffset)
    {
        // The keys property returns a copy, so the first two key values are changed and then
        // written back. The curve needs at least two keys.
        var speeds = speed.keys;
        speeds[0].value += currentOffset;
        speeds[1].value += currentOffset;

        speed.keys = speeds;
    }

    private void OnInvaderKilled()
    {
        killedAmount++;

        // Uses >= so the all-dead event fires as soon as the kill count reaches rows times
        // columns.
        if (killedAmount >= totalAmount)
        {
            MinigamesEventManager.TriggerInvadersDeath();
        }
    }

    public void ResetGrid(bool isNewGame)
    {
        transform.position = initPos;
        killedAmount = 0;

        foreach (var invader in invaders)
        {
            // Reactivates every invader in the list, including those that were killed.
            invader.ToggleInvader(true);
        }

        if (isNewGame)
        {
            speed.keys = initSpeed.keys; // Just clone back the init speed
        }
        else
        {
            // A new round keeps the already-raised curve and adds 0.05 to its first two keys, so
            // each cleared wave starts faster.
            UpdateSpeed(.05f);
        }
    }
}
