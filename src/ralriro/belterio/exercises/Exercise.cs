using UnityEngine;

namespace ralriro.belterio.exercises
{
    /// <summary>
    /// How an exercise shows on its tile; a challenging exercise puts tokens at stake.
    /// </summary>
    [CreateAssetMenu(fileName = "Exercise", menuName = "ScriptableObjects/Exercises/Exercise")]
    public class Exercise : ScriptableObject
    {
        public string DisplayName;
        public Sprite sprite;
        public bool isChallengingExercise;
    }
}
