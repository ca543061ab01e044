using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Token bar of a challenging exercise: each wrong answer loses a token, from the last one. The games
/// report every mistake, so the bar must start active (its Awake sets instance) even when
/// MainMenuFunctions then hides it; while hidden the exercise is not challenging and no tokens are
/// at stake. VictoryPanel awards tokenAmount only for a run without mistakes.
/// </summary>
public class ChallengingExercisePanel : Singleton<ChallengingExercisePanel>
{
    [SerializeField] private List<Token> tokens;

    public int tokenAmount => gameObject.activeSelf ? tokens.Count : 0;

    public int mistakesAmount { get; private set; }

    public bool hasMistake => mistakesAmount > 0;

    public void RemoveToken()
    {
        mistakesAmount++;
        if (mistakesAmount <= tokens.Count) tokens[tokens.Count - mistakesAmount].ChangeSprite();
    }
}
