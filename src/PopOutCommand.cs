/*
 * Pops the cursor out and passes it the next command.
 */
using UnityEngine;

public class PopOutCommand : CursorCommand
{
   

    public override void StartBehaviour()
    {
        cursor.PopOut(nextCommand);
    }
}
