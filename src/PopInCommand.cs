/*
 * Moves the cursor to this command's local position and pops it in with both waits, handing on
 * nextCommand.
 */
using UnityEngine;

public class PopInCommand : CursorCommand
{
    [SerializeField] private float waitBeforeTimer = 0.1f;
    [SerializeField] private float waitAfterTimer = 0.8f;

    public override void StartBehaviour()
    {
        cursor.transform.localPosition = transform.localPosition;
        cursor.PopIn(waitBeforeTimer, waitAfterTimer, nextCommand); 
    }
}
