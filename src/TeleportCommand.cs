/*
 * Starts the cursor's Teleport toward this object's transform, with both wait times, then
 * nextCommand.
 */
using UnityEngine;

public class TeleportCommand : CursorCommand
{
    [SerializeField] private float waitBeforeTimer;
    [SerializeField] private float waitAfterTimer;

    public override void StartBehaviour()
    {
        cursor.Teleport(transform,waitBeforeTimer,waitAfterTimer,nextCommand);
    }
}
