using System.Collections.Generic;
using UnityEngine;

namespace ralriro.belterio.exercises
{
    /// <summary>
    /// A unit of a level; the game console opens one unit at a time.
    /// </summary>
    [CreateAssetMenu(fileName = "ExerciseUnit", menuName = "ScriptableObjects/Exercises/Unit")]
    public class ExerciseUnit : ScriptableObject
    {
        public List<ExerciseSession> sessions = new List<ExerciseSession>();
    }
}
