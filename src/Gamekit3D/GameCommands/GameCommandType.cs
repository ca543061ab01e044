/*
 * Kinds of command a game command can carry; None is the zero default.
 */
using UnityEngine;

namespace Gamekit3D.GameCommands
{
    public enum GameCommandType
    {
        None,
        Activate,
        Deactivate,
        Open,
        Close,
        Spawn,
        Destroy,
        Start,
        Stop,
    }
}
