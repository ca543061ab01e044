using UnityEngine;

namespace ralriro.belterio.managers
{
    /// <summary>
    /// Statistics of one run of a classroom mini-game (MainControl). At the end the wrong answers
    /// become the session's exercise rating, which ExerciseDTO.Finish reports when the exercise is
    /// left, and the run is logged.
    /// </summary>
    public static class ExerciseDataManager
    {
        private static int questions, rightAnswers, wrongAnswers;
        private static float startTime;

        /// <summary>
        /// Also called on replay, so each run starts from zero.
        /// </summary>
        public static void OnExerciseStarted()
        {
            questions = rightAnswers = wrongAnswers = 0;
            startTime = Time.time;
        }

        public static void OnAnswer(bool correct)
        {
            if (correct) rightAnswers++;
            else wrongAnswers++;
        }

        /// <summary>
        /// Called after each correct answer, so it counts the questions answered.
        /// </summary>
        public static void OnNewQuestion() => questions++;

        public static void OnExerciseFinished()
        {
            SaveLoadManager.data.currentGameSessionData.consoleData.currentExerciseRating = wrongAnswers;
            Debug.Log($"Exercise run: {questions} questions, {rightAnswers} right, {wrongAnswers} wrong, {Time.time - startTime:0.#} s.");
        }
    }
}
