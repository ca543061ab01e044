/*
 * Builds and drives the mission log panel as a tree of missions, their assignments, tasks and
 * subtasks, where each node owns a slot instantiated from a prefab. MissionUITree.BuildTree walks
 * MissionManager's missions to create the nodes, and Initialize then wires three chained click
 * handlers that narrow the selection from mission to assignment to task, hiding deeper slots and
 * showing the chosen node's children. Completion and activity of each node are computed on each
 * read by comparing its (mission, assignment, task) index with saved progress. Node constructors
 * read prefabs and parents through the static instance, so Awake must run before any node is
 * built. Start hooks MissionManager completion events to Refresh.
 */
using System.Collections.Generic;
using System.Linq;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using ralriro.belterio.db;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ralriro.belterio.ui
{
    /// <summary>
    /// HUD panel whose open state follows the base panel's visibility; Awake publishes it through
    /// the static instance property.
    /// </summary>
    public class MissionUI : BaseHUDElement
    {
        /// <summary>
        /// Slot prefabs, one per tree depth; each node instantiates its own copy, and the mission
        /// prefab also fills the unused rows.
        /// </summary>
        [Header("Prefabs")]
        [SerializeField] TaskSlotUI missionSlotPrefab;
        [SerializeField] TaskSlotUI assignmentSlotPrefab;
        [SerializeField] TaskSlotUI taskSlotPrefab;
        [SerializeField] TaskSlotUI subTaskSlotPrefab;
        
        /// <summary>
        /// Containers the slots are instantiated under; subtask slots go under directionsParent,
        /// and Refresh shifts the assignment and task containers upward.
        /// </summary>
        [Header("Layout Parents")]
        [SerializeField] Transform missionsParent;
        [SerializeField] Transform assignmentsParent;
        [SerializeField] Transform tasksParent;
        [SerializeField] Transform directionsParent;

        [Header("Misc")]
        [SerializeField] GameObject basePanel;
        [SerializeField] TextMeshProUGUI MissionTitle;
        /// <summary>
        /// Receives the active subtask's message; HideContent shows it only while the selected task
        /// is active.
        /// </summary>
        [SerializeField] TextMeshProUGUI directions;
        [Space]
        [SerializeField] ScrollRect assignmentsScrollRect;
        [SerializeField] ScrollRect tasksScrollRect;

        
        /// <summary>
        /// Holds the node tree and the current mission, assignment and task selection; selecting a
        /// mission also runs the assignment and task handlers, forming a chain.
        /// </summary>
        public class MissionUITree
        {
            /// <summary>
            /// Initialize subscribes the selection handlers; the mission handler calls the other
            /// two without a null check, so Initialize's subscriptions must exist before any
            /// mission click.
            /// </summary>
            public System.Action<MissionID> OnMissionButtonClicked;
            public System.Action<AssignmentGraph> OnAssignmentButtonClicked;
            public System.Action<TaskBase> OnTaskButtonClicked;

            /// <summary>
            /// Current selection; each handler dims the previous slot to nonClickedButtonAlpha
            /// before replacing it.
            /// </summary>
            MissionUIData selectedMission;
            AssignmentUIData selectedAssignment;
            TaskUIData selectedTask;

            const float nonClickedButtonAlpha = 0.7f;    // for how transparent the buttons are when unselected
            /// <summary>
            /// Mission nodes in mission index order, at most eight; filler rows are not stored
            /// here.
            /// </summary>
            List<MissionUIData> treeData = new();
            /// <summary>
            /// Clears the treeData and rebuilds it with <see cref="MissionManager.instance.missions"/> with needed data index. <br/>
            /// Also instantiates the <see cref="BaseMissionUIData.SlotUI"/> from a prefab.
            /// </summary>
            public void BuildTree()
            {
                // Always lays out eight mission rows; with three missions, for example, rows 3 to
                // 7 become non-interactive fillers titled with their index, and missions past the
                // eighth get no node.
                for (int missionIndex = 0; missionIndex < 8; missionIndex++)
                {
                    if(missionIndex >= MissionManager.instance.missions.Count)
                    {
                        // empty missions, filler
                        var slot = Instantiate(MissionUI.instance.missionSlotPrefab, MissionUI.instance.missionsParent);
                        slot.Title.text = missionIndex.ToString();
                        slot.GetComponent<Button>().interactable = false;
                        continue;
                    }
                    var mission = MissionManager.instance.missions[missionIndex];
                    // The null assignment and task indexes make isActive match this mission
                    // whatever the saved assignment and task are.
                    var missionData = new MissionUIData(mission){ Index = (missionIndex, null, null) };
                    // The mission slot is shown at once, while deeper slots stay hidden until
                    // their Show runs.
                    missionData.SlotUI.gameObject.SetActive(true);

                    for (int assignmentIndex = 0; assignmentIndex < mission.assignments.Count; assignmentIndex++)
                    {
                        AssignmentGraph assignment = mission.assignments[assignmentIndex];
                        var assignmentData = new AssignmentUIData(assignment){ Index = (missionIndex, assignmentIndex, null) };
                        
                        TaskUIData lastTaskData = null;                     // null if not applicable, used for Tasks that have Subtasks as childrens

                        // taskIndex counts positions in this ordered list, subtasks included, and
                        // is later compared with the saved currentTaskID.
                        List<TaskBase> tasks = assignment.GetOrderedTasks().ToList();
                        for (int taskIndex = 0; taskIndex < tasks.Count; taskIndex++)
                        {
                            TaskBase task = tasks[taskIndex];
                            // Tasks become children of the assignment and subtasks attach to the
                            // latest Task seen; with [Task, Subtask, Subtask, Task] at indexes 0
                            // to 3, task 0 holds subtasks 1 and 2, and task 3 holds none. Entries
                            // of type None are skipped.
                            if(task.taskType == QuestLogEntryType.Task)
                            {
                                lastTaskData = new TaskUIData(task){ Index = (missionIndex, assignmentIndex, taskIndex) };
                                assignmentData.Children.Add(lastTaskData);
                            }
                            if(task.taskType == QuestLogEntryType.Subtask)
                            {
                                var subTaskData = new SubTaskUIData(task){ Index = (missionIndex, assignmentIndex, taskIndex) };
                                // A subtask with no earlier Task has no parent, so it is logged
                                // and left out of the tree.
                                if(lastTaskData == null)
                                {
                                    Debug.LogError($"({mission.name}-{assignment.name}) Task at index {taskIndex} is Subtask but it is not preceeded by a task. {task.popupInfo.Title}");
                                    continue;
                                }
                                lastTaskData.Children.Add(subTaskData);
                            }
                        }

                        missionData.Children.Add(assignmentData);
                    }
                    treeData.Add(missionData);
                }
            }
            /// <summary>
            /// Subscribes the three selection handlers, then selects the first mission, so
            /// MissionManager must hold at least one mission.
            /// </summary>
            public void Initialize()
            {
                OnMissionButtonClicked += mission =>
                {
                    // A null mission ends the chain, leaving the current selection as it was.
                    if(mission == null) return;
                    selectedMission?.SlotUI.SetOpacity(nonClickedButtonAlpha);
                    // Matched by reference against each node's Data; the mission must have a node,
                    // since the next line reads from the result.
                    selectedMission = treeData.Find(x => x.Data == mission);

                    // Picks the assignment and task that match saved progress; both come out null
                    // for a mission that is not current, and the downstream handlers then return
                    // at their null checks.
                    selectedAssignment = selectedMission.Children.Find(x => x.isActive) as AssignmentUIData;
                    selectedTask = selectedAssignment?.Children.Find(x => x.isActive) as TaskUIData;

                    // Hides every assignment, task and subtask slot in all missions, then shows
                    // only this mission's assignments whose shouldShow holds.
                    HideContent(hideSubtasks: true, hideTasks: true, hideAssignments: true);
                    selectedMission.Show(showChildren: true);
                    selectedMission.SlotUI.SetOpacity(1);   // at this point selectedMission will be active so apply opacity

                    // Reuses the assignment and task handlers so their slots and highlights follow
                    // the mission choice.
                    OnAssignmentButtonClicked(selectedAssignment?.Data);
                    OnTaskButtonClicked(selectedTask?.Data);
                };

                OnAssignmentButtonClicked += assignment =>
                {
                    if(assignment == null) return;
                    selectedAssignment?.SlotUI.SetOpacity(nonClickedButtonAlpha);
                    // Searches only the selected mission, so a mission must already be chosen; the
                    // object cast makes the comparison by reference.
                    selectedAssignment = selectedMission.Children.Find(x => x.Data == (object) assignment) as AssignmentUIData;
                    // Defaults to the first task not yet complete, unlike the mission handler,
                    // which picks the active one.
                    selectedTask = selectedAssignment.Children.Find(x => !x.isComplete) as TaskUIData;
                    
                    // Assignment slots are kept, so only the task column and the subtask column
                    // are rebuilt.
                    HideContent(hideSubtasks: true, hideTasks: true, hideAssignments: false);
                    selectedAssignment.Show(showChildren: true);
                    selectedAssignment.SlotUI.SetOpacity(1);

                    OnTaskButtonClicked(selectedTask?.Data);
                };

                OnTaskButtonClicked += task =>
                {
                    if(task == null) return;
                    selectedTask?.SlotUI.SetOpacity(nonClickedButtonAlpha);
                    // Only tasks of the selected assignment can match here, because subtasks are
                    // not direct children of an assignment.
                    selectedTask = (TaskUIData) selectedAssignment.Children.Find(x => x.Data == (object) task);

                    // Only subtask slots and the directions box are reset; the assignment and task
                    // columns stay.
                    HideContent(hideSubtasks: true, hideTasks: false, hideAssignments: false);
                    // Showing the task lists its subtasks in the directions column, and an active
                    // subtask writes its message into the directions text.
                    selectedTask.Show(showChildren: true);
                    selectedTask.SlotUI.SetOpacity(1);
                };

                // show root item 
                OnMissionButtonClicked?.Invoke(MissionManager.instance.missions[0]);
            }
            /// <summary>
            /// Re-renders the UI based on current Progress.
            /// </summary>
            public void Refresh()
            {
                // Skips all work while the panel is hidden; Open activates the panel before
                // calling Refresh, so that call passes this check.
                if(!MissionUI.instance.basePanel.activeInHierarchy) return;
                // Makes every mission slot visible and updates its checkmark and button state,
                // without showing children.
                foreach (var mission in treeData)
                {
                    mission.Show(showChildren: false);
                }
                // Falls back to the last mission when currentMission is null.
                var currentMission = MissionManager.instance.currentMission ?? MissionManager.instance.missions.Last();
                OnMissionButtonClicked?.Invoke(currentMission);
                // Repeats the selections the mission handler just made; with null data each
                // handler returns at once.
                OnAssignmentButtonClicked?.Invoke(selectedAssignment?.Data);
                OnTaskButtonClicked?.Invoke(selectedTask?.Data);
                
                // hacky, scroll to show latest assignment and latest task which is at the bottom
                MissionUI.instance.assignmentsParent.localPosition += Vector3.up * 10000;
                // Applied to both lists alike; each Refresh adds another 10000 units to the
                // current offset.
                MissionUI.instance.tasksParent.localPosition += Vector3.up * 10000;
            }

            /// <summary>
            /// Hides nested children content from current version of the tree.
            /// </summary>
            /// <param name="hideSubtasks">Will hide subtask directions box</param>
            /// <param name="hideTasks">Will hide listed tasks</param>
            /// <param name="hideAssignments">Will hide listed assignments</param>
            void HideContent(bool hideSubtasks, bool hideTasks, bool hideAssignments)
            {
                // Walks every mission, not only the selected one, deactivating and dimming slots
                // at the requested depths.
                foreach (MissionUIData mission in treeData)
                {
                    foreach (BaseMissionUIData assignment in mission.Children)
                    {
                        if(hideAssignments) assignment.SlotUI.DisableAndReset(nonClickedButtonAlpha);
                        
                        foreach (BaseMissionUIData task in assignment.Children)
                        {
                            if(hideTasks) task.SlotUI.DisableAndReset(nonClickedButtonAlpha);
                            
                            foreach (BaseMissionUIData subTask in task.Children)
                            {
                                if(hideSubtasks) subTask.SlotUI.DisableAndReset(nonClickedButtonAlpha);
                            }
                        }
                    }
                }
                // The box shows only when the selected task has an active subtask, because
                // TaskUIData.isActive depends on its subtasks; a null selection hides it.
                MissionUI.instance.directions.gameObject.SetActive(selectedTask?.isActive ?? false);
            }
        }

        /// <summary>
        /// Open means the base panel is active in the hierarchy, so an inactive parent also makes
        /// it count as closed.
        /// </summary>
        public override bool isOpen => basePanel.activeInHierarchy;
        public static MissionUI instance { get; private set; }
        /// <summary>
        /// Publishes the instance; node constructors read prefabs and parents through it.
        /// </summary>
        private void Awake()
        {
            instance = this;
        }
        void Start()
        {
            // so I don't have to unsubscribe from these actions, set this up in Start and set as auto refresh
            MissionManager.instance.OnMissionCompleted += _ => missionTree.Refresh();
            // A completion at any level triggers a full Refresh, which does nothing while the
            // panel is hidden.
            MissionManager.instance.OnAssignmentCompleted += (_, __) => missionTree.Refresh();
            MissionManager.instance.OnTaskCompleted += (_, __, ___) => missionTree.Refresh();

            // Runs on every mission selection, including the one Refresh triggers, and shows the
            // mission's popupInfo.Message rather than its title.
            missionTree.OnMissionButtonClicked += x => MissionTitle.SetText(x?.popupInfo.Message);
        }
        // mission tree data, with the actual behaviour is defined here instead of in the data
        public MissionUITree missionTree = new MissionUITree();

        /// <summary>
        /// The panel is activated before Refresh because Refresh skips hidden panels; player input
        /// stays disabled while the panel is open.
        /// </summary>
        public override void Open()
        {
            basePanel.SetActive(true);
            PlayerController.instance.disableInput = true;
            SoundManager.instance.PlaySound(db.SoundType.ButtonMission);
            missionTree.Refresh();
        }

        /// <summary>
        /// Only hides the panel and restores input; the tree and selection remain for the next
        /// Open.
        /// </summary>
        public override void Close()
        {
            basePanel.SetActive(false);
            PlayerController.instance.disableInput = false;
        }

        /// <summary>
        /// Tree node wrapping a mission, assignment or task object together with its slot and its
        /// (mission, assignment, task) index; completion and activity are recomputed from saved
        /// progress on each read.
        /// </summary>
        abstract class BaseMissionUIData
        {
            public object Data { get; protected set; }
            public TaskSlotUI SlotUI { get; protected set; }

            /// <summary>
            /// Null levels mark depths below this node, for example (2, null, null) for a mission
            /// node.
            /// </summary>
            public (int missionIndex, int? assignmentIndex, int? taskIndex) Index { get; set; }
            public List<BaseMissionUIData> Children { get; } = new();

            #region Show
            /// <summary>
            /// Hidden by default unless complete or currently active.
            /// </summary>
            public virtual bool shouldShow => isComplete || isActive;
            /// <summary>
            /// Compares level by level with the saved IDs and stops at the first level that
            /// differs; node (2,1,3) against saved (2,1,5) is complete, and against (2,1,3) it is
            /// current, so false. A null level makes both lifted comparisons false, so a mission
            /// node on the current mission reads not complete.
            /// </summary>
            public virtual bool isComplete
            {
                get
                {
                    // Progress is found by this node's mission index; no matching session means
                    // not complete.
                    var progress = SaveLoadManager.data.gameSessionDatas.Find(x => x.missionIndex == Index.missionIndex)?.missionData;
                    if(progress == null) return false;
                    if(progress.currentMissionID > Index.missionIndex) return true;
                    if(progress.currentMissionID < Index.missionIndex) return false; // this means this mission was not encountered yet

                    if(progress.currentAssignmentID > Index.assignmentIndex) return true;
                    if(progress.currentAssignmentID < Index.assignmentIndex) return false; // this means this was completed or not encountered

                    if(progress.currentTaskID > Index.taskIndex) return true;
                    if(progress.currentTaskID < Index.taskIndex) return false;

                    return false; // this means this is current active assignment
                }
            }

            public virtual bool isActive
            {
                get
                {
                    var progress = SaveLoadManager.data.gameSessionDatas.Find(x => x.missionIndex == Index.missionIndex)?.missionData;
                    if(progress == null) return false;

                    // Null index levels act as wildcards, so a mission node (2,null,null) is
                    // active whenever the saved currentMissionID is 2.
                    if(progress.currentMissionID == Index.missionIndex &&
                        (Index.assignmentIndex == null || progress.currentAssignmentID == Index.assignmentIndex) &&
                        (Index.taskIndex == null || progress.currentTaskID == Index.taskIndex)) return true;

                    return false; // any lower index wise mission is completed anything higher is not yet available
                }
            }
            /// <summary>
            /// Activates the slot and updates the optional checkmark; children are shown one level
            /// deep only, and only those whose shouldShow holds, because the nested call passes
            /// false.
            /// </summary>
            public virtual void Show(bool showChildren)
            {
                SlotUI.gameObject.SetActive(true);
                if(SlotUI.completedCheckmark) SlotUI.completedCheckmark.SetActive(isComplete);
                if(showChildren) foreach (var child in Children) if(child.shouldShow) child.Show(showChildren: false);
            }
            #endregion
        }
        /// <summary>
        /// Typed wrapper that stores Data in the base as object and re-exposes it as T through a
        /// cast; the new property hides the base one rather than overriding it.
        /// </summary>
        abstract class BaseMissionUIData<T> : BaseMissionUIData
        {
            public new T Data => (T) base.Data;
            /// <summary>
            /// Instantiates the slot under the given parent with the title, routes button clicks to
            /// the callback with this node's Data, and leaves the slot inactive until Show runs.
            /// </summary>
            public BaseMissionUIData(T Data, TaskSlotUI prefab, Transform parent, string title, System.Action<T> OnButtonClicked = null)
            {
                base.Data = Data;
                this.SlotUI = GameObject.Instantiate(prefab, parent);
                this.SlotUI.Title.text = title;
                // Clicking forwards this node's Data to the callback; subtask nodes are built
                // without one.
                this.SlotUI.GetComponent<Button>()?.onClick.AddListener(() => OnButtonClicked(Data));
                this.SlotUI.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Mission nodes always show, whether or not they are reached.
        /// </summary>
        class MissionUIData : BaseMissionUIData<MissionID>
        {
            public override bool shouldShow => true;
            /// <summary>
            /// The title is the mission's position in the list, for example "0" for the first, in
            /// the same style as the filler titles.
            /// </summary>
            public MissionUIData(MissionID mission)
                : base(mission, MissionUI.instance.missionSlotPrefab, MissionUI.instance.missionsParent, MissionManager.instance.missions.IndexOf(mission).ToString(), a => MissionUI.instance.missionTree.OnMissionButtonClicked?.Invoke(a))
                {}
            public override void Show(bool showChildren)
            {
                base.Show(showChildren);
                // Locks the button for missions that are neither complete nor active, so unreached
                // missions cannot be selected.
                SlotUI.GetComponent<Button>().interactable = isComplete || isActive;
            }
        }
        /// <summary>
        /// Assignment nodes are titled by popupInfo.Title, and their clicks feed
        /// OnAssignmentButtonClicked.
        /// </summary>
        class AssignmentUIData : BaseMissionUIData<AssignmentGraph>
        {
            public AssignmentUIData(AssignmentGraph assignment)
                : base(assignment, MissionUI.instance.assignmentSlotPrefab, MissionUI.instance.assignmentsParent, assignment.popupInfo.Title, a => MissionUI.instance.missionTree.OnAssignmentButtonClicked?.Invoke(a))
                {}
        }
        class TaskUIData : BaseMissionUIData<TaskBase>
        {
            /// <summary>
            /// A task with subtasks is complete only when every subtask is; without subtasks it
            /// uses the index comparison.
            /// </summary>
            public override bool isComplete
            {
                get
                {
                    // return true only if SubTasks are present
                    if(Children.Count > 0) return Children.TrueForAll(x => x.isComplete);
                    else return base.isComplete;
                }
            }
            /// <summary>
            /// A task is active only through a subtask, so a task with no subtasks is never active:
            /// the mission handler never picks it and it never opens the directions box.
            /// </summary>
            public override bool isActive => Children.Any(x => x.isActive);
            /// <summary>
            /// Task nodes are titled by popupInfo.Message rather than popupInfo.Title.
            /// </summary>
            public TaskUIData(TaskBase task)
                : base(task, MissionUI.instance.taskSlotPrefab, MissionUI.instance.tasksParent, task.popupInfo.Message, a => MissionUI.instance.missionTree.OnTaskButtonClicked?.Invoke(a))
                {}
        }
        /// <summary>
        /// Subtask nodes sit in the directions column, have no click callback, and are titled by
        /// popupInfo.Title.
        /// </summary>
        class SubTaskUIData : BaseMissionUIData<TaskBase>
        {
            // this one sucks a little but probably the only good approach for this directions box on ui stuffs...
            public System.Func<bool> CustomShow;
            /// <summary>
            /// With CustomShow unset, every subtask shows, including ones not yet reached.
            /// </summary>
            public override bool shouldShow => CustomShow?.Invoke() ?? true;
            public SubTaskUIData(TaskBase task)
                : base(task, MissionUI.instance.subTaskSlotPrefab, MissionUI.instance.directionsParent, task.popupInfo.Title)
                { }
            public override void Show(bool showChildren)
            {
                // Full opacity for the active subtask and 0.5 for the others, so a finished
                // subtask is dimmed but still listed.
                SlotUI.SetOpacity(isActive ? 1 : 0.5f);
                if(isActive) MissionUI.instance.directions.text = Data.popupInfo.Message; // this is terrible but needed for directions box
                base.Show(showChildren: false);
            }
        }
    }
}
