/*
 * Tracks the player's position for the current game session in an exercise hierarchy of levels,
 * units, sessions and exercises. Awake numbers every level, unit, session and exercise link by its
 * list positions, so mission code can turn an object into an index. Awake also forwards exercise
 * start, finish and reload signals to ExerciseDTO. The current position is kept in the save data's
 * console data, so reading or writing it needs SaveLoadManager.data.currentGameSessionData to be
 * set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ralriro.belterio.managers;
using ralriro.belterio.exercises;
using ralriro.belterio.DTOs;

public class ExerciseManager : Singleton<ExerciseManager>
{
    public System.ValueTuple<int, int, int, int> CurrentIndex
    {
        get => (data.currentLevelID, data.currentUnitID, data.currentSessionID, data.currentExerciseID);
        private set => (data.currentLevelID, data.currentUnitID, data.currentSessionID, data.currentExerciseID) = value;
    }

    public GameConsoleData data { get => SaveLoadManager.data.currentGameSessionData.consoleData; }

    public List<ExerciseLevel> levels;

    /// <summary>
    /// Levels map to (i,-1,-1,-1), units to (i,j,-1,-1), sessions to (i,j,k,-1) and links to
    /// (i,j,k,l), with -1 marking the depths below the object. Add throws if the same object
    /// appears twice in the hierarchy.
    /// </summary>
    private Dictionary<object, (int, int, int, int)> objectToIndexMap;
    private Dictionary<(int, int, int, int), object> indexToObjectMap;

    protected override void Awake()
    {
        base.Awake();

        objectToIndexMap = new Dictionary<object, (int, int, int, int)>();

        for (int i = 0; i < levels.Count; i++)
        {
            ExerciseLevel level = levels[i];

            objectToIndexMap.Add(level, (i, -1, -1, -1));

            for (int j = 0; j < level.units.Count; j++)
            {
                ExerciseUnit unit = level.units[j];

                objectToIndexMap.Add(unit, (i, j, -1, -1));

                for (int k = 0; k < unit.sessions.Count; k++)
                {
                    ExerciseSession session = unit.sessions[k];

                    objectToIndexMap.Add(session, (i, j, k, -1));

                    for (int l = 0; l < session.exercises.Count; l++)
                    {
                        ExerciseSession.ExerciseLink link = session.exercises[l];

                        objectToIndexMap.Add(link, (i, j, k, l));
                    }
                }
            }
        }

        indexToObjectMap = objectToIndexMap.ToDictionary(x => x.Value, x => x.Key);

        SignalControl.GameSignal.AddListener((s) =>
        {
            // The part before the first colon picks the case and the next part is the exercise ID,
            // so "exercise_completed:a:b" passes "a". A matching prefix with no colon throws on
            // substrings[1].
            var substrings = s.Split(':');

            switch (substrings[0])
            {
                case "exercise_started":
                    ExerciseDTO.Start(substrings[1]);
                    break;
                case "exercise_completed":
                    ExerciseDTO.Finish(substrings[1]);
                    break;
                case "exercise_reloaded":
                    ExerciseDTO.Reload(substrings[1]);
                    break;
            }
        });
    }

    /// <summary>
    /// Throws KeyNotFoundException for an object that is not in the hierarchy built in Awake.
    /// </summary>
    public (int, int, int, int) GetIndex(System.Object obj)
    {
        return objectToIndexMap[obj];
    }

    public void SetIndex((int, int, int, int) ID)
    {
        (int, int, int, int) sanatized = (Mathf.Max(0, ID.Item1), Mathf.Max(0, ID.Item2), Mathf.Max(0, ID.Item3), Mathf.Max(0, ID.Item4));

        // Negative parts have already been clamped to 0. Each part is compared on its own, so
        // moving from (1,2,0,3) to (1,3,0,0) logs an exercise warning even though it is a step
        // forward. The new value is stored either way.
        if(CurrentIndex.Item1 > sanatized.Item1)
            Debug.LogError("CAREFUL: SETTING NEW LEVEL ID TO SMALLER ID.");

        if (CurrentIndex.Item2 > sanatized.Item2)
            Debug.LogError("CAREFUL: SETTING NEW UNIT ID TO SMALLER ID.");
        
        if (CurrentIndex.Item3 > sanatized.Item3)
            Debug.LogError("CAREFUL: SETTING NEW SESSION ID TO SMALLER ID.");

        if (CurrentIndex.Item4 > sanatized.Item4)
            Debug.LogError("CAREFUL: SETTING NEW EXERCISE ID TO SMALLER ID.");

        CurrentIndex = sanatized;
    }

    /// <summary>
    /// Finds the saved session whose missionIndex equals ID.Item1 and compares its position with ID
    /// part by part. ID counts as completed only when the stored position is strictly past it:
    /// stored (0,1,2,3) makes (0,1,2,2) true and (0,1,2,3) false.
    /// </summary>
    public bool isCompleted((int, int, int, int) ID)
    {
        var missionProgress = SaveLoadManager.data.gameSessionDatas.Find(x => x.missionIndex == ID.Item1)?.consoleData;
        if (missionProgress == null) return false;

        if (missionProgress.currentLevelID < ID.Item1)
            return false;
        if (missionProgress.currentLevelID > ID.Item1)
            return true;

        if (missionProgress.currentUnitID < ID.Item2)
            return false;
        if (missionProgress.currentUnitID > ID.Item2)
            return true;

        if (missionProgress.currentSessionID < ID.Item3)
            return false;
        if (missionProgress.currentSessionID > ID.Item3)
            return true;

        return missionProgress.currentExerciseID > ID.Item4;
    }

    public bool isActive((int, int, int, int) ID) => ID == CurrentIndex;
}
