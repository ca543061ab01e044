using System.Linq;
using ralriro.belterio.exercises;

/// <summary>
/// Menu of an exercise scene. The running exercise is the curriculum's current one; without an
/// ExerciseManager (the stand-alone exercise browser) no exercise is challenging.
/// </summary>
public class MainMenuFunctions : Singleton<MainMenuFunctions>
{
    /// <summary>
    /// Shows the token bar for a challenging exercise, else hides it.
    /// </summary>
    public void InitializeTokensPanel()
    {
        ChallengingExercisePanel.instance.gameObject.SetActive(CurrentExercise()?.isChallengingExercise == true);
    }

    private static Exercise CurrentExercise()
    {
        var manager = ExerciseManager.instance;
        if (manager == null) return null;

        var (level, unit, session, exercise) = manager.CurrentIndex;
        return manager.levels.ElementAtOrDefault(level)?.units.ElementAtOrDefault(unit)?.sessions
            .ElementAtOrDefault(session)?.exercises.ElementAtOrDefault(exercise)?.exercise;
    }
}
