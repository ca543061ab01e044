/*
 * Base step of a tutorial cursor sequence; subclasses override StartBehaviour and link to the
 * following step through nextCommand.
 */
using System.Security.AccessControl;
using UnityEngine;

public class CursorCommand : MonoBehaviour
{
    public TutorialCursor cursor => TutorialCursor.instance;
    public CursorCommand nextCommand;

    public virtual void StartBehaviour()
    {
        
    }

    /// <summary>
    /// In the editor, renames the object after its sibling position and type; index 2 with type
    /// name XCommand gives "[2] X".
    /// </summary>
    private void OnValidate()
    {
        int index = gameObject.transform.GetSiblingIndex();
        string name = this.GetType().ToString().Replace("Command", "");
        gameObject.name = $"[{index}] {name}";
    }
}
