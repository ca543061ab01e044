using ralriro.belterio.exercises;
using UnityEngine;

/// <summary>
/// Done when the last exercise of <see cref="TargetSession"/> is completed.
/// </summary>
[CreateAssetMenu(fileName = "SessionNode", menuName = "ScriptableObjects/Missions/SessionNode")]
public class SessionNode : TaskBase
{
    public ExerciseSession TargetSession;
    /// <summary>
    /// Where the trail leads meanwhile (e.g. the exercise console); may be null.
    /// </summary>
    public InteractableTargetID customTarget;
}
