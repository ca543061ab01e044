/*
 * A profile HUD showing progress through a mission. Awake numbers the mission buttons from 1,
 * makes each one show its own mission, and locks it unless the saved data has a session for that
 * mission index. Open plays a sound, blocks player input, shows the token count and loads the
 * saved current mission. UpdatePlayerProgress fills in the mission text, the completed and total
 * exercise counts (videos excluded) and a bar averaged across units. While the panel is open,
 * LateUpdate reruns it for the mission of the cached index whenever that index is not active.
 */
using System.Collections.Generic;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PlayerProgressUI : BaseHUDElement
{
    [SerializeField] private GameObject basePanel;
    [SerializeField] private List<Button> missionButtons;
    [Space]
    [SerializeField] TextMeshProUGUI missionText; 
    [SerializeField] private TextMeshProUGUI starsText, tokensText;
    [SerializeField] private Image assignmentBar;
    
    public override bool isOpen => basePanel.activeInHierarchy;

    public static PlayerProgressUI instance { get; set; }

    (int, int, int, int) cachedID;

    private void Awake()
    {
        instance = this;

        for (int i = 0; i < missionButtons.Count; i++)
        {
            // Buttons count from 1, so button i shows and loads mission i+1. This copy is made per
            // iteration so that each click handler captures its own number.
            var missionIndex = i + 1;

            missionButtons[i].GetComponentInChildren<TextMeshProUGUI>().text = missionIndex.ToString();

            missionButtons[i].onClick.AddListener(() => { UpdatePlayerProgress(missionIndex); });

            missionButtons[i].interactable =
                SaveLoadManager.data.gameSessionDatas.Find(x => missionIndex == x.missionIndex) != null;

            // Expects a child named "lock", which is shown while the button cannot be clicked.
            missionButtons[i].transform.Find("lock").gameObject.SetActive(!missionButtons[i].interactable);
        }
    }

    private void LateUpdate()
    {
        if (!basePanel.activeInHierarchy || Singleton<ExerciseManager>.instance.isActive(cachedID))
        {
            return;
        }
        
        UpdatePlayerProgress(cachedID.Item1);
    }

    public override void Open()
    {
        SoundManager.instance.PlaySound(SoundType.ButtonProfile);
        PlayerController.instance.disableInput = true;

        this.tokensText.text = ServerSimulator.tokenAmount.ToString();
        this.basePanel.SetActive(true);
        UpdatePlayerProgress(SaveLoadManager.data.currentGameSessionData.missionIndex);
    }

    public override void Close()
    {
        PlayerController.instance.disableInput = false;
        this.basePanel.SetActive(false);
    }

    void UpdatePlayerProgress(int missionIndex)
    {
        // missionIndex indexes both MissionManager's missions and ExerciseManager's levels
        // directly.
        var info = MissionManager.instance.missions[missionIndex];
        
        this.missionText.SetText($"{info.popupInfo.Title}: {info.popupInfo.Message}");

        // Caches the manager's current index, not the displayed mission's; LateUpdate uses its
        // first part.
        cachedID = Singleton<ExerciseManager>.instance.CurrentIndex;
        var totalExerciseCount = 0;
        var completedExerciseCount = 0;
        
        var units = Singleton<ExerciseManager>.instance.levels[missionIndex].units;
        var totalUnitAssignmentPercent = 0f;
        var countedUnits = 0;

        for (int i = 0; i < units.Count; i++)
        {
            var unit = units[i];

            var unitCompleted = 0;
            var unitExercises = 0;
            for (int j = 0; j < unit.sessions.Count; j++)
            {
                var session = unit.sessions[j];
                for (int k = 0; k < session.exercises.Count; k++)
                {
                    // An exercise whose display name is "Video" is skipped in both the completed
                    // and the total counts.
                    if (session.exercises[k].exercise.DisplayName == "Video")
                    {
                        continue;
                    }
                    
                    // Completion is keyed by the tuple (mission, unit, session, exercise).
                    if (Singleton<ExerciseManager>.instance.isCompleted((missionIndex, i, j, k)))
                        unitCompleted++;
                    unitExercises++;
                }
            }

            totalExerciseCount += unitExercises;
            completedExerciseCount += unitCompleted;
            
            // A unit with no counted exercises (only videos, or no sessions) is left out, like the videos.
            if (unitExercises == 0) continue;
            countedUnits++;
            var summaryAssignmentPercent = (float)unitCompleted / unitExercises;
            
            // Each counted unit has equal weight; for example, two units at 50% and 100% give 0.75.
            totalUnitAssignmentPercent += summaryAssignmentPercent;
        }

        starsText.SetText($"{completedExerciseCount}/{totalExerciseCount}");
        // The average of the unit fractions is scaled by 1.1. An average of 0.75 gives 0.825, and
        // the bar is full from an average of about 0.91. Max(1, ...) avoids division by zero when
        // no unit is counted.
        this.assignmentBar.fillAmount = 1.1f * totalUnitAssignmentPercent / Mathf.Max(1, countedUnits);
    }
}
