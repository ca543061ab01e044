using System;

namespace ralriro.belterio.DTOs
{
    /// <summary>
    /// Body of POST /exercises/start, /exercises/finish and /exercises/reload; the static helpers send
    /// it with the access token, as the data endpoint takes it. Only a finish carries a rating: the
    /// mistakes of the run, stored by VictoryPanel or ExerciseDataManager before the exercise is left.
    /// </summary>
    [Serializable]
    public class ExerciseDTO : IDTO
    {
        public string exerciseID;
        public int rating;

        public static void Start(string exerciseID) => Send("start", exerciseID, 0);

        public static void Finish(string exerciseID) =>
            Send("finish", exerciseID, SaveLoadManager.data.currentGameSessionData.consoleData.currentExerciseRating);

        public static void Reload(string exerciseID) => Send("reload", exerciseID, 0);

        private static void Send(string exerciseEvent, string exerciseID, int rating)
        {
            var handler = ServerControl.handler;
            handler.POST(handler.URL($"/exercises/{exerciseEvent}?access-token={ServerControl.AccessToken}"),
                new ExerciseDTO { exerciseID = exerciseID, rating = rating }.ToBytes());
        }
    }
}
