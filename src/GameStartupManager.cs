/*
 * On Awake, initializes the location helpers and subscribes the first mission's completion
 * cutscene.
 */
using UnityEngine;

public class GameStartupManager : MonoBehaviour
{
    void Awake()
    {
        LocationsHelper.Initialize();
        MissionEndingCutsceneHelper.SubscribeToFirstMissionCompletionCutscene();
    }
}
