using System.Collections.Generic;
using UnityEngine;

namespace ralriro.belterio.exercises
{
    /// <summary>
    /// One level of the curriculum; ExerciseManager.levels is indexed by the mission index.
    /// </summary>
    [CreateAssetMenu(fileName = "ExerciseLevel", menuName = "ScriptableObjects/Exercises/Level")]
    public class ExerciseLevel : ScriptableObject
    {
        public List<ExerciseUnit> units = new List<ExerciseUnit>();
    }
}
