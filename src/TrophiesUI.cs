/*
 * Shows mission trophies and badges from saved game sessions. Opening numbers each slot from 1,
 * blocks player input, and sets every trophy and badge state. A trophy is earned once the session
 * saved for that mission index has a current mission ID beyond it. A badge counts when its trophy
 * does, or when that session is on the mission and past the badge's assignment index.
 */
using System.Collections.Generic;
using ralriro.belterio.player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrophiesUI : BaseHUDElement
{
    [SerializeField] private GameObject      basePanel;
    [SerializeField] private RectTransform trophiesParent;


    [SerializeField] private List<TrophiesSlotUI> missionSlots;

    public static TrophiesUI instance { get; private set; }

    public override bool isOpen => basePanel.activeInHierarchy;

    void Awake() => instance = this;
    
    public override void Open()
    {
        basePanel.SetActive(true);
        for (int i = 0; i < missionSlots.Count; i++)
            missionSlots[i].Initialize(i + 1);
        
        PlayerController.instance.disableInput = true;

        UpdateTrophiesUI();
    }

    public override void Close()
    {
        basePanel.SetActive(false); 
        PlayerController.instance.disableInput = false;
    }

    void UpdateTrophiesUI()
    {
        for (int i = 0; i < missionSlots.Count; i++)
        {
            TrophiesSlotUI slot = missionSlots[i];
            
            // Check if mission is completed
            bool   trophyAchieved = isTrophyEarned(i + 1);
            slot.trophy.SetState(trophyAchieved);

            // Check if assignment is completed, or mission complete
            for (var j = 0; j < slot.badges.Count; j++)
            {
                bool badgeAchieved = isBadgeEarned(i + 1, j);

                slot.badges[j].SetState(trophyAchieved || badgeAchieved);
            }
        }
    }

    public bool isTrophyEarned(int missionID)
    {
        // Find returns the first session with this mission index, or null when there is none.
        var info = SaveLoadManager.data.gameSessionDatas.Find((GameSessionData x) => x.missionIndex == missionID);
        if (info == null) return false;
        return info.missionData.currentMissionID > missionID;
    }

    /// <summary>
    /// Example: for mission 2 with currentMissionID 2 and currentAssignmentID 1, badge 0 is earned,
    /// and badges 1 and up are not.
    /// </summary>
    public bool isBadgeEarned(int missionID, int assignmentID)
    {
        var info = SaveLoadManager.data.gameSessionDatas.Find((GameSessionData x) => x.missionIndex == missionID);
        if (info == null) return false;

        // Mission not started yet
        if (info.missionData.currentMissionID < missionID) return false;

        // Mission completed
        if (info.missionData.currentMissionID > missionID) return true;
        
        // If the player has passed this assignment
        return info.missionData.currentAssignmentID > assignmentID;
    }
}
