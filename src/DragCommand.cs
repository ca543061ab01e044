/*
 * Cursor command that begins or releases a drag, depending on isReleased, then hands on to the
 * next command.
 */
using UnityEngine;

public class DragCommand : CursorCommand
{
    [SerializeField] private float waitWhileDragging = 0.3f;
    [SerializeField] private float waitWhileNotDragging = 0.5f;

    public bool isReleased;
    public override void StartBehaviour()
    {
        // The two waits are passed in opposite order to the two calls.
        if (!isReleased)
            cursor.BeginDrag(waitWhileNotDragging, waitWhileDragging, nextCommand);
        else
            cursor.ReleaseDrag(waitWhileDragging, waitWhileNotDragging, nextCommand);
    }
}
