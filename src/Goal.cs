/*
 * Trigger zone for one player's net. Once OnEnable has validated BelongsTo, a Puck entering the
 * zone is destroyed and GoalScoredEvent reports the owning player, leaving scoring to subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider2D))]
public class Goal : MonoBehaviour
{
    #region EDITOR VARIABLES
    public Player BelongsTo;
    #endregion
    #region CACHE
    #endregion

    #region VALUES
    bool isInit = false;
    #endregion

    #region CUSTOM EVENTS
    public delegate void GoalScored(Player _p);

    public event GoalScored GoalScoredEvent;
    #endregion

    #region UNITY EVENTS
    private void OnTriggerEnter2D(Collider2D _collider)
    {
        if(!isInit)
        {
            return;
        }

        Puck p = _collider.GetComponent<Puck>();

        if(p != null)
        {
            Destroy(p.gameObject);

            if (GoalScoredEvent != null)
            {
                GoalScoredEvent(BelongsTo);
            }
        }    
    }

    void OnEnable()
    {
        // A value of Player.None or lower leaves isInit false, so this goal ignores every puck.
        if (BelongsTo <= Player.None)
        {
            Debug.LogError("Goal not set, Set player in editor");
            return; 
        }

        isInit = true;
    }
    #endregion
}
