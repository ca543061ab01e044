using System;
using System.Collections.Generic;
using UnityEngine;

namespace ralriro.belterio.exercises
{
    /// <summary>
    /// A session of a unit. The asset name is its title, e.g. "U1-Session3 (review)".
    /// </summary>
    [CreateAssetMenu(fileName = "U1-Session1", menuName = "ScriptableObjects/Exercises/Session")]
    public class ExerciseSession : ScriptableObject
    {
        public List<ExerciseLink> exercises = new List<ExerciseLink>();

        /// <summary>
        /// One tile of the session. Entries named "Video" or "Chant" open exerciseID in the video
        /// player; the others load the exercise scene with that key.
        /// </summary>
        [Serializable]
        public class ExerciseLink
        {
            public string Name;
            public string exerciseID;
            public Exercise exercise;
        }
    }
}
