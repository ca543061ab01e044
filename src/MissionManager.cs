/*
 * Runs the mission chain of the current game session: missions hold assignments, assignments hold
 * tasks, and MissionProgressData counts how far the player has got in each. Once locations are
 * initialized, ResumeMissionProgress picks up the saved position, and SetAndProcessNode arms the
 * trigger that each task waits for. The completion events move the counters on: a finished task
 * starts the next task or completes its assignment, a finished assignment starts the next one or
 * completes the mission, and a finished mission resumes at the next mission. The static
 * nextTargetInteractionInfo is shared state telling interaction code which target the current task
 * waits on.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ralriro.belterio.main;
using ralriro.belterio.managers;
using ralriro.belterio.ui;

public class MissionManager : MonoBehaviour
{
    public List<MissionID> missions;

    public Action<MissionID> OnMissionCompleted;
    public Action<MissionID, AssignmentGraph> OnAssignmentCompleted;
    public Action<MissionID, AssignmentGraph, TaskBase> OnTaskCompleted;

    /// <summary>
    /// currentMission is null once the mission index is past the end of the list. currentAssignment
    /// indexes assignments directly and throws if its ID is out of range.
    /// </summary>
    public MissionID currentMission => data.currentMissionID < missions.Count ? missions[data.currentMissionID] : null;
    public AssignmentGraph currentAssignment => currentMission?.assignments[data.currentAssignmentID];
    public TaskBase currentTask => currentAssignment?.currentTask;

    public MissionProgressData data => SaveLoadManager.data.currentGameSessionData.missionData;

    /// <summary>
    /// The target the current task points at and the action to run when the player interacts with
    /// it; (null, null) means there is nothing to interact with.
    /// </summary>
    public static (ILocationContainer location, Action onInteract) nextTargetInteractionInfo = (null, null);

    #region Singleton
    public static MissionManager instance { get; private set; }

    private void Awake()
    {
        instance = this;

        // Progress is resumed before the mission tree is built, so currentAssignment and
        // currentTask are already set when the tree is built.
        LocationManager.OnInitialized += () =>
        {
            ResumeMissionProgress();
            MissionUI.instance.missionTree.BuildTree();
            MissionUI.instance.missionTree.Initialize();
        };

        OnMissionCompleted += (mission) =>
        {
            // Each handler ignores events for anything other than the current mission, assignment
            // or task, so an event for an earlier item does not move the counters.
            if (mission != currentMission) return;

            data.currentMissionID++;
            data.currentAssignmentID = 0;
            data.currentTaskID = 0;
            ResumeMissionProgress();
        };

        OnAssignmentCompleted += (mission, assignment) =>
        {
            if (mission != currentMission || assignment != currentAssignment) return;

            data.currentAssignmentID++;
            data.currentTaskID = 0;
            // Past the last assignment the mission completes instead: with three assignments, the
            // ID reaching 3 raises OnMissionCompleted.
            if(data.currentAssignmentID >= mission.assignments.Count)
            {
                OnMissionCompleted?.Invoke(mission);
                return;
            }

            mission.currentAssignment = mission.assignments[data.currentAssignmentID];
            mission.currentAssignment.currentTask = mission.currentAssignment.entry;
            GameManager.instance.mainUI.SpawnNewFromPopupInfo(mission.currentAssignment.popupInfo, () => 
            {
                SetAndProcessNode(mission, mission.currentAssignment, mission.currentAssignment.currentTask);
            });
        };

        OnTaskCompleted += (mission, assignment, task) =>
        {
            if (mission != currentMission || assignment != currentAssignment || task != currentTask) return;

            // currentTaskID counts finished tasks and is used on resume as an index into
            // GetOrderedTasks.
            data.currentTaskID++;

            nextTargetInteractionInfo = (null, null);

            if(!String.IsNullOrWhiteSpace(task.OnComplete))
            {
                SignalControl.GameSignal.Dispatch(task.OnComplete);
            }

            var next = assignment.GetNextTask(assignment.currentTask);

            if(next != null)
            {
                SetAndProcessNode(mission, assignment, next);
                return;
            }

            OnAssignmentCompleted?.Invoke(mission, assignment);
        };
    }
    #endregion

    #region ResumeProgress

    public void ResumeMissionProgress()
    {
        if (data.currentMissionID >= missions.Count)
            return;
            
        var currentMission = missions[data.currentMissionID];
        currentMission.currentAssignment = currentMission.assignments[data.currentAssignmentID];
        currentMission.currentAssignment.currentTask = currentMission.currentAssignment.GetOrderedTasks().ToList()[data.currentTaskID];

        // A session is tied to the mission given by its missionIndex. Once the counter passes it,
        // for example missionIndex 0 with currentMissionID 1, only the congratulations popup is
        // shown and no task is armed.
        if(data.currentMissionID > 0 && data.currentMissionID > SaveLoadManager.data.currentGameSessionData.missionIndex)
        {
            GameManager.instance.mainUI.SpawnNew("Congratulations!", "You have completed all the tasks in this Level! You can continue to the next level by visiting the main menu.", PopupType.Message, () => { });
            return;
        }

        //If we are at the start of this saved progress, display mission and first assignment popup
        if (data.currentTaskID == 0)
        {
            GameManager.instance.mainUI.SpawnNewFromPopupInfo(currentMission.popupInfo, () =>
            {
                GameManager.instance.mainUI.SpawnNewFromPopupInfo(currentMission.currentAssignment.popupInfo, () =>
                {
                    SetAndProcessNode(currentMission, currentMission.currentAssignment, currentMission.currentAssignment.currentTask);
                });
            });
            return;
        }

        SetAndProcessNode(currentMission, currentMission.currentAssignment, currentMission.currentAssignment.currentTask);
    }

    #endregion

    #region Process Task Methods

    public void SetAndProcessNode(MissionID mission, AssignmentGraph assignment, TaskBase task)
    {
        // The task is recorded as current first, so the completion guards in Awake accept its
        // completion.
        assignment.currentTask = task;
        // The task's popup is shown without waiting for it to close; onComplete raises
        // OnTaskCompleted for this exact task.
        GameManager.instance.mainUI.SpawnNewFromPopupInfo(task.popupInfo, null);
        Action onComplete = () => { OnTaskCompleted?.Invoke(mission, assignment, task); };

        switch (task)
        {
            case DialogueNode dialogueNode:

                // The dialogue starts only when the player interacts with the target, and the
                // end-of-dialogue handler unsubscribes itself so it fires once.
                nextTargetInteractionInfo = (dialogueNode.InteractTarget, () =>
                {
                    nextTargetInteractionInfo = (null, null);
                    GameManager.instance.mainUI.dialogueUi.InitiateDialogue(dialogueNode);
                    GameManager.instance.mainUI.dialogueUi.OnEndDialogue += onDialogueFinished;
                });

                void onDialogueFinished()
                {
                    onComplete();
                    GameManager.instance.mainUI.dialogueUi.OnEndDialogue -= onDialogueFinished;
                }

                break;

            case InteractNode interactNode:

                nextTargetInteractionInfo = (interactNode.InteractTarget, onInteract);

                void onInteract()
                {
                    nextTargetInteractionInfo = (null, null);
                    onComplete();
                }

                break;

            case WaitForEventNode waitForEventNode:

                SignalControl.GameSignal.AddListener(WaitListener);
                // The wait is announced using only the text after the last colon: EventID
                // "door:open" sends "waiting-event:open". The listener still matches the full
                // EventID and removes itself after completing.
                SignalControl.GameSignal.Dispatch("waiting-event:" + waitForEventNode.EventID.Split(':').Last());

                void WaitListener(string eventID)
                {
                    if (eventID != waitForEventNode.EventID) return;
                    onComplete();
                    SignalControl.GameSignal.RemoveListener(WaitListener);
                }

                nextTargetInteractionInfo = (waitForEventNode.customTarget, null);

                break;

            case EnterLocationNode enterLocationNode:

                // Checks after each scene change, and completes and then unsubscribes only when
                // the new location is the node's location.
                LocationManager.onSceneChangeComplete += EnterLocation;

                void EnterLocation()
                {
                    if (LocationManager.currentLocation != enterLocationNode.location) return;
                    onComplete();
                    LocationManager.onSceneChangeComplete -= EnterLocation;
                }

                nextTargetInteractionInfo = (new CustomLocationTarget(enterLocationNode.location), null);

                break;

            case SessionNode sessionNode:

                nextTargetInteractionInfo = (sessionNode.customTarget, null);

                var session = sessionNode.TargetSession;
                var index = ExerciseManager.instance.GetIndex(session);

                // ValueTuple compares part by part, so the position only ever moves forward here:
                // current (0,0,0,2) and session (0,1,0,-1) give (0,1,0,0), because SetIndex clamps
                // the -1.
                if (ExerciseManager.instance.CurrentIndex.CompareTo(index) < 0)
                    ExerciseManager.instance.SetIndex(index);

                SignalControl.GameSignal.AddListener(SessionNodeListener);
                
                void SessionNodeListener(string s)
                {
                    // The listener removes itself once the exercises are used up or the player's
                    // unit or session no longer match this node; the level part is not compared.
                    if (session.exercises.Count <= ExerciseManager.instance.data.currentExerciseID)
                    {
                        SignalControl.GameSignal.RemoveListener(SessionNodeListener);
                        return;
                    }
                    
                    if (index.Item2 != ExerciseManager.instance.CurrentIndex.Item2 || index.Item3 != ExerciseManager.instance.CurrentIndex.Item3)
                    {
                        SignalControl.GameSignal.RemoveListener(SessionNodeListener);
                        return;
                    }

                    // Only the completion signal of the exercise at the current exercise ID
                    // counts, so the exercises must finish in list order.
                    var completionSignal = $"exercise_completed:{session.exercises[ExerciseManager.instance.data.currentExerciseID].exerciseID}";

                    if (s != completionSignal) return;

                    // Each match advances the exercise ID. With three exercises, the third match
                    // takes it from 2 to 3 and completes the task.
                    if (++ExerciseManager.instance.data.currentExerciseID >= session.exercises.Count)
                    {
                        onComplete();
                        SignalControl.GameSignal.RemoveListener(SessionNodeListener);
                    }
                }

                break;

            case FillerNode _:
                // Completes at once, so OnTaskCompleted runs inside this call and may arm the next
                // task before this call returns.
                onComplete();
                break;

            default:
                throw new UnityException("Unimplemented node type.");

        }
    }

    #endregion
}
