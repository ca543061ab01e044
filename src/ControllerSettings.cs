using UnityEngine;

/*
 Purpose: Global container/helper class to store commonly used references and game state settings.
 */

[System.Serializable]
public class ControllerSettings
{
    public Transform PlayerOneBatPrefab;
    public Transform PlayerTwoBatPrefab;

    /// <summary>
    /// Score a side needs to win the match.
    /// </summary>
    public int GoalsToWin;

    /// <summary>
    /// When false, that side is AI-controlled using its matching AISetting.
    /// </summary>
    public bool PlayerOneHuman;
    public bool PlayerTwoHuman;

    public DifficultyLevel Player1AISetting;
    public DifficultyLevel Player2AISetting;
}
