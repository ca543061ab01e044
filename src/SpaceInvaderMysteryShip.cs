/*
 * Drives the bonus ship with a three-state machine run from Update. Idle waits a random time,
 * Moving crosses from one marker to the other, and Hit resets the ship and raises the ship-death
 * event. Any trigger contact enters Hit. Each reset picks a new wait and a random starting side.
 */
using UnityEngine;

public class SpaceInvaderMysteryShip : MonoBehaviour
{
    [SerializeField] Transform posLeft;
    [SerializeField] Transform posRight;
    [SerializeField] Vector2 spawnTimerRange;
    [SerializeField] float speed;

    private float t;
    private float idleT;
    private Vector3 initPos;
    private MysteryShipState currentState;

    public enum MysteryShipState
    {
        Idle,
        Moving,
        Hit
    }

    void Start()
    {
        ResetShip();
    }

    void Update()
    {
        switch (currentState)
        {
            case MysteryShipState.Idle:

                t += Time.deltaTime;
                if (t >= idleT)
                {
                    currentState = MysteryShipState.Moving;
                    t = 0;
                }

                break;
            case MysteryShipState.Moving:

                Move();

                break;

            case MysteryShipState.Hit:

                ResetShip();
                MinigamesEventManager.TriggerShipDeath();
                currentState = MysteryShipState.Idle;

                break;
        }
    }

    void Move()
    {
        // Heads for whichever marker the ship did not start at.
        Vector3 endPos = initPos == posLeft.position ? posRight.position : posLeft.position;
        transform.position = Vector3.MoveTowards(transform.position, endPos, speed * Time.deltaTime);
        // MoveTowards stops exactly on the target, so this comparison ends the pass.
        if(transform.position == endPos)
        {
            ResetShip();
            currentState = MysteryShipState.Idle;
        }
    }

    void ResetShip()
    {
        idleT = Random.Range(spawnTimerRange.x, spawnTimerRange.y);

        // Range(0,100) yields 0 to 99, and only 51 to 99 pick the left side, so the left is chosen
        // 49% of the time.
        initPos = Random.Range(0,100) > 50 ? posLeft.position : posRight.position;
        transform.position = initPos;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any trigger contact sets this state; the next Update performs the reset and raises the
        // event.
        currentState = MysteryShipState.Hit;
    }
}
