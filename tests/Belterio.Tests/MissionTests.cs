/*
 * Runs the mission system end to end inside a built scene and checks save resume, task triggers,
 * mission hand-over, cutscenes, the map tutorial, the mission log, the progress panel and
 * trophies. Each test first builds mission assets with Task, Assignment and Mission, then calls
 * Scene to seed save data and wire the UI, then calls Begin to start the game. It then drives the
 * game through signals, clicks or engine time. Every signal dispatched after Scene is collected in
 * signals, and the tests read saved progress through Progress.
 */
using System.Collections.Generic;
using System.Linq;
using ralriro.belterio.db;
using ralriro.belterio.DTOs;
using ralriro.belterio.exercises;
using ralriro.belterio.interactions;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using ralriro.belterio.ui;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MissionTests : World
{
    /// <summary>
    /// Set by Scene and read by Begin and the tests. Begin only works after Scene has run.
    /// </summary>
    GameManager game;
    /// <summary>
    /// Column parents given to MissionUI in Scene. Column and Row read the log's rows from them.
    /// </summary>
    Transform missionsColumn, assignmentsColumn, tasksColumn, directionsColumn;
    /// <summary>
    /// Receives every game signal once Scene subscribes signals.Add. The tests assert on the order
    /// and content of this list.
    /// </summary>
    readonly List<string> signals = new();

    MissionProgressData Progress => SaveLoadManager.data.currentGameSessionData.missionData;

    /// <summary>
    /// A popup's message is its title with a period added. That is why log task rows and the
    /// directions box show "Get up." while assignment rows show "Wake up".
    /// </summary>
    static PopupInfo Info(string title) => new() { Title = title, Message = title + "." };

    /// <summary>
    /// Builds a task asset of any node type with its name, popup and log entry type set. Tasks
    /// default to QuestLogEntryType.Task; subtasks must be asked for.
    /// </summary>
    static T Task<T>(string title, QuestLogEntryType type = QuestLogEntryType.Task) where T : TaskBase
    {
        var task = ScriptableObject.CreateInstance<T>();
        task.name = title;
        task.popupInfo = Info(title);
        task.taskType = type;
        return task;
    }

    /// <summary>
    /// The first task becomes the assignment's entry, and each task's next points to the one after
    /// it. For tasks A, B, C the loop sets A.next = B and B.next = C. C.next is left as it is.
    /// Calling with no tasks throws on tasks[0].
    /// </summary>
    static AssignmentGraph Assignment(string title, params TaskBase[] tasks)
    {
        var a = ScriptableObject.CreateInstance<AssignmentGraph>();
        a.popupInfo = Info(title);
        a.entry = tasks[0];
        for (int i = 1; i < tasks.Length; i++) tasks[i - 1].next = tasks[i];
        return a;
    }

    static MissionID Mission(string title, params AssignmentGraph[] assignments)
    {
        var m = ScriptableObject.CreateInstance<MissionID>();
        m.popupInfo = Info(title);
        m.assignments = assignments.ToList();
        return m;
    }

    static TextMeshProUGUI Text(Component parent, string name) => Make<TextMeshProUGUI>(name, parent);
    static GameObject Child(Component parent, string name, bool active = true) => Make<RectTransform>(name, parent, active).gameObject;

    /// <summary>
    /// Resets the save and adds a session whose missionIndex and saved (mission, assignment, task)
    /// position come from the arguments. It then builds the game hierarchy while it is inactive.
    /// For example, saved (0, 1, 1) resumes the second task of the second assignment of the first
    /// mission.
    /// </summary>
    MainUI Scene(int missionIndex, (int m, int a, int t) saved, params MissionID[] missions)
    {
        // A new GameData is loaded first so that no progress from an earlier test carries over.
        SaveLoadManager.LoadGame(new GameData());
        // The session is both added to the list and made current. Code that reads either one sees
        // the same saved mission position.
        var session = new GameSessionData { missionIndex = missionIndex, missionData = { currentMissionID = saved.m, currentAssignmentID = saved.a, currentTaskID = saved.t } };
        SaveLoadManager.data.gameSessionDatas.Add(session);
        SaveLoadManager.data.currentGameSessionData = session;
        SignalControl.GameSignal.AddListener(signals.Add);

        Sounds();

        // The GameManager stays inactive until Begin, so every reference set below is in place
        // before its components run.
        game = Make<GameManager>("GameManager", active: false);
        Make<EventSystem>("EventSystem", game);
        // The inactive Prefabs parent holds the popup and slot templates so that they are not
        // active themselves.
        var prefabs = Child(game, "Prefabs", false).transform;
        var popup = Make<FloatingPopup>("Popup", prefabs);
        // Title is created before Text, so the first TMP_Text in the popup is the title. Popups
        // depends on that order.
        popup.Set("Title", Text(popup, "Title")).Set("Text", Text(popup, "Text")).Set("Background", popup.gameObject.AddComponent<Image>())
            .Set("fadeTime", 0.1f).Set("stayTime", 0.5f).Set("sound", SoundType.None);
        var ui = game.mainUI = Make<MainUI>("MainUI", game).Set("popupPrefabs", Rows<MainUI>("popupPrefabs", new { prefab = popup }));
        var dialogue = Make<ralriro.belterio.main.DialogueUI>("Dialogue", ui);
        ui.dialogueUi = dialogue.Set("dialoguePanel", Child(dialogue, "Panel")).Set("choicesPanel", Child(dialogue, "Choices"))
            .Set("speakerName", Text(dialogue, "Speaker")).Set("dialogueText", Text(dialogue, "Line")).Set("playerChoices", new List<Button>());
        game.player = Make<PlayerController>("Player", game);
        // The player component is disabled so that it does not act during the test. Its
        // disableInput flag is still checked by the panel tests.
        game.player.enabled = false;

        // One slot template is used for all four log columns. Column and Row read every row
        // through the same TaskSlotUI fields.
        var slot = Make<TaskSlotUI>("Slot", prefabs);
        slot.gameObject.AddComponent<Button>();
        slot.Title = Text(slot, "Title");
        slot.completedCheckmark = Child(slot, "Check");
        var log = Make<MissionUI>("MissionLog", ui);
        // The log panel starts inactive. MissionUI.Open is expected to show it.
        var panel = Child(log, "Panel", false);
        log.Set("missionSlotPrefab", slot).Set("assignmentSlotPrefab", slot).Set("taskSlotPrefab", slot).Set("subTaskSlotPrefab", slot).Set("basePanel", panel)
            .Set("missionsParent", missionsColumn = Child(panel.transform, "Missions").transform).Set("assignmentsParent", assignmentsColumn = Child(panel.transform, "Assignments").transform)
            .Set("tasksParent", tasksColumn = Child(panel.transform, "Tasks").transform).Set("directionsParent", directionsColumn = Child(panel.transform, "Directions").transform)
            .Set("MissionTitle", Text(panel.transform, "MissionTitle")).Set("directions", Text(panel.transform, "DirectionsBox"));
        Make<MissionManager>("MissionManager", game).missions = missions.ToList();
        return ui;
    }

    /// <summary>
    /// Activates the game, lets one frame pass, and only then raises the location initialization
    /// event. If nothing subscribes, the null-conditional call does nothing.
    /// </summary>
    void Begin()
    {
        game.gameObject.SetActive(true);
        Engine.Frame();
        LocationManager.OnInitialized?.Invoke();
    }

    /// <summary>
    /// Polls every engine step for the full time, because the predicate always returns false. It
    /// records the title of each new FloatingPopup.current. A popup that stays current over many
    /// steps is recorded only once.
    /// </summary>
    static List<string> Popups(float seconds = 5)
    {
        var titles = new List<string>();
        FloatingPopup last = null;
        Engine.RunUntil(() =>
        {
            if (FloatingPopup.current && FloatingPopup.current != last) titles.Add((last = FloatingPopup.current).GetComponentInChildren<TMP_Text>().text);
            return false;
        }, seconds);
        return titles;
    }

    static void Click(GameObject target)
    {
        // Calls each click handler on the object directly instead of raycasting. Settle then lets
        // the results play out before the test asserts.
        foreach (var handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData(EventSystem.current));
        Engine.Settle();
    }

    /// <summary>
    /// Joins the titles of the active rows, adding " ✓" to completed ones, for example "Wake up ✓,
    /// Explore". Inactive rows are left out, and an empty column gives "".
    /// </summary>
    static string Column(Transform column) => string.Join(", ", column.Cast<Transform>().Where(c => c.gameObject.activeSelf)
        .Select(c => c.GetComponent<TaskSlotUI>()).Select(s => s.Title.text + (s.completedCheckmark.activeSelf ? " ✓" : "")));

    /// <summary>
    /// Returns the first row whose title matches exactly. If there is none, First throws.
    /// </summary>
    static GameObject Row(Transform column, string title) => column.Cast<Transform>().First(c => c.GetComponent<TaskSlotUI>().Title.text == title).gameObject;

    /// <summary>
    /// Builds a unit with a single session that holds one exercise for each name. Each name is used
    /// as both the exercise ID and its display name, so "exercise_completed:" signals can match it.
    /// </summary>
    static ExerciseUnit Unit(params string[] exercises)
    {
        var session = ScriptableObject.CreateInstance<ExerciseSession>();
        foreach (var name in exercises)
        {
            var exercise = ScriptableObject.CreateInstance<Exercise>();
            exercise.DisplayName = name;
            session.exercises.Add(new() { exerciseID = name, exercise = exercise });
        }
        var unit = ScriptableObject.CreateInstance<ExerciseUnit>();
        unit.sessions.Add(session);
        return unit;
    }

    static ExerciseLevel Level(params ExerciseUnit[] units)
    {
        var level = ScriptableObject.CreateInstance<ExerciseLevel>();
        level.units.AddRange(units);
        return level;
    }

    [Fact] // J32
    public void SignInResumesTheSavedTaskAndBuildsTheLog()
    {
        // The saved position (0, 1, 1) points at this second task of "Explore". The test expects
        // only its popup to appear, not the mission or assignment popups.
        var map = Task<WaitForEventNode>("Find the map").Set("EventID", "clicked:Map");
        Scene(0, (0, 1, 1), Mission("Welcome", Assignment("Wake up", Task<FillerNode>("Get up")), Assignment("Explore", Task<FillerNode>("Look around"), map)));
        Begin();
        Assert.Equal(new[] { "Find the map" }, Popups());
        Assert.Same(map, MissionManager.instance.currentTask);
        Assert.Contains("waiting-event:Map", signals);
        Assert.Equal(8, missionsColumn.childCount);
    }

    [Fact] // J33
    public void EachKindOfTaskCompletesOnItsOwnTrigger()
    {
        var npc = ScriptableObject.CreateInstance<NPCID>();
        npc.DisplayName = "Ms. Vega";
        var desk = ScriptableObject.CreateInstance<ObjectID>();
        var unit = Unit("e1", "e2");
        // One assignment holds one task of each node type. The asserts below step
        // Progress.currentTaskID from 0 to 4 as each trigger fires.
        var ui = Scene(0, (0, 0, 0), Mission("Day one", Assignment("Settle in",
            Task<InteractNode>("Use the desk").Set("TargetID", desk),
            Task<DialogueNode>("Greet").Set("TargetID", npc).Set("dialogueLines", new List<DLGLine> { new() { text = "Hi!" } }),
            Task<WaitForEventNode>("Open the map").Set("EventID", "clicked:Map"),
            Task<SessionNode>("Study").Set("TargetSession", unit.sessions[0]),
            Task<EnterLocationNode>("Go to bed").Set("location", Location.Dormitory),
            Task<FillerNode>("Done").Set("OnComplete", "unlock:Jetpack"))));
        // The unit gets a second session after the Study task was built. Only the first session is
        // that task's target.
        unit.sessions.Add(Unit("e3").sessions[0]);
        Make<ExerciseManager>("Exercises", game).levels = new() { Level(unit, Unit("e4")) };
        var prompt = Make<InteractPanelUI>("Prompt", ui);
        prompt.Set("text", Text(prompt, "Text")).Set("panel", Child(prompt, "Panel"));
        Make<InteractionManager>("Interaction", game);
        var deskObject = Make<InteractibleObject>("Desk", game).Set("OnInteract", new UnityEngine.Events.UnityEvent());
        deskObject.itemID = desk;
        Make<MeshRenderer>("Mesh", deskObject);
        Begin();
        Assert.Equal(new[] { "Day one", "Settle in", "Use the desk" }, Popups(3));
        Do("key E");
        Assert.Equal(1, Progress.currentTaskID);
        // After the desk task, the next interaction target is expected to be the dialogue NPC.
        // Calling its onInteract starts the dialogue directly.
        Assert.Same(npc, MissionManager.nextTargetInteractionInfo.location);
        MissionManager.nextTargetInteractionInfo.onInteract();
        Assert.Equal("Ms. Vega", TextOf("Speaker"));
        Engine.Settle();
        Assert.Equal(2, Progress.currentTaskID);
        Assert.Contains("waiting-event:Map", signals);
        SignalControl.GameSignal.Dispatch("clicked:Map");
        Assert.Equal(3, Progress.currentTaskID);
        // e1 alone leaves the task at 3. Only after e2 does it reach 4, so every exercise of the
        // target session must be completed.
        SignalControl.GameSignal.Dispatch("exercise_completed:e1");
        Assert.Equal(3, Progress.currentTaskID);
        SignalControl.GameSignal.Dispatch("exercise_completed:e2");
        Assert.Equal(4, Progress.currentTaskID);
        LocationManager.ChangeLocations(Location.Dormitory, Vector3.zero, Quaternion.identity);
        Engine.Settle();
        Assert.Contains("unlock:Jetpack", signals);
        // Finishing the last task of the only assignment moves progress to mission 1, assignment
        // 0, task 0.
        Assert.Equal((1, 0, 0), (Progress.currentMissionID, Progress.currentAssignmentID, Progress.currentTaskID));
        ExerciseManager.instance.SetIndex((0, 1, 0, 0));
        // Each session of the unit is run as a Review task, with a null first argument. The
        // exercise index set just before is expected to stay (0, 1, 0, 0) after e1 completes.
        foreach (var session in unit.sessions)
        {
            var review = Task<SessionNode>("Review").Set("TargetSession", session);
            MissionManager.instance.SetAndProcessNode(null, Assignment("Review", review), review);
        }
        SignalControl.GameSignal.Dispatch("exercise_completed:e1");
        Assert.Equal((0, 1, 0, 0), ExerciseManager.instance.CurrentIndex);
    }

    [Fact] // J34
    public void FinishedAssignmentsOpenTheNextAndTheLastMissionCongratulates()
    {
        // All tasks are FillerNodes, so they complete without input. The popups should run through
        // both assignments of the first mission and end with "Congratulations!".
        Scene(0, (0, 0, 0), Mission("Tutorial", Assignment("Wake up", Task<FillerNode>("Get up")), Assignment("Go out", Task<FillerNode>("Open the door"))),
            Mission("Level 1", Assignment("Study", Task<FillerNode>("Read"))));
        Begin();
        Assert.Equal(new[] { "Tutorial", "Wake up", "Get up", "Go out", "Open the door", "Congratulations!" }, Popups(8));
        Assert.Equal((1, 0, 0), (Progress.currentMissionID, Progress.currentAssignmentID, Progress.currentTaskID));
    }

    [Fact] // J35
    public void SecondMissionsEndPlaysItsCutsceneAndComesBack()
    {
        // Holds the ending cutscene template. DontDestroyOnLoad keeps it when the cutscene changes
        // location.
        var prefabs = Make<RectTransform>("Cutscenes", active: false);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
        var m1 = Mission("Farm", Assignment("Harvest", Task<FillerNode>("Pick")));
        m1.endingCutscene = Child(prefabs, "Ending");
        var next = Assignment("Next", Task<FillerNode>("Go"));
        // missionIndex 1 with saved mission 1 starts the "Farm" mission. The one shared "Next"
        // assignment fills the other missions.
        Scene(1, (1, 0, 0), Mission("Tutorial", next), m1, Mission("Ocean", next), Mission("Space", next));
        Make<GameStartupManager>();
        // The player's starting position is recorded. The last assert expects it back unchanged
        // after the cutscene.
        game.player.transform.position = new Vector3(3, 0, 3);
        Begin();
        Engine.RunSeconds(8);
        Assert.Equal(Location.AnimalShelter, LocationManager.currentLocation);
        Assert.True(GameObject.Find("Ending(Clone)"));
        // While the cutscene clone is shown, the game object is expected to be inactive, and the
        // location is expected to be AnimalShelter.
        Assert.False(game.gameObject.activeSelf);
        // Waits up to 32 seconds for the popup that follows the cutscene.
        Assert.True(Engine.RunUntil(() => FloatingPopup.current, 32));
        Assert.Equal(("A true champion!", "You’ve completed all the assignments of Mission 1!"), (TextOf("Title"), TextOf("Text")));
        Assert.Equal((Location.OutsideCampus, new Vector3(3, 0, 3)), (LocationManager.currentLocation, game.player.transform.position));
    }

    [Fact] // J36
    public void MapTutorialLeadsFromTheMapButtonToTheDormitory()
    {
        var ui = Scene(0, (0, 0, 0), Mission("Tutorial", Assignment("Explore",
            Task<FillerNode>("Map time").Set("OnComplete", "StartMapTutorial"), Task<EnterLocationNode>("Go to your room").Set("location", Location.Dormitory))));
        Make<MapTutorial>("MapTutorial", game);
        var map = Make<WorldMapUI>("Map", ui);
        map.gameObject.AddComponent<Canvas>();
        map.gameObject.AddComponent<GraphicRaycaster>();
        // Builds a clickable UI element: an Image with a Button and a UIInteractable whose ID is
        // the given name. The waiting-event and clicked signals asserted below carry that ID.
        UIInteractable Clickable(Component parent, string id)
        {
            var button = Make<Image>(id, parent).gameObject.AddComponent<Button>();
            var target = button.gameObject.AddComponent<UIInteractable>().Set("button", button);
            target.ID = id;
            return target;
        }
        var mapButton = Clickable(ui, "MapUI");
        var dorm = Clickable(map, "MapUI_Dormitory");
        var inner = Clickable(dorm, "MapUI_Dormitory_Inner");
        dorm.gameObject.AddComponent<Toggle>();
        // The Dormitory outer button gets its toggle, line, label and inner button. Clicking the
        // inner button is expected to take the player to the Dormitory.
        dorm.gameObject.AddComponent<MapLocation_OuterButtonUI>().Set("targetLocation", Location.Dormitory)
            .Set("line", Make<Image>("Line", dorm)).Set("innerButton", inner.GetComponent<Button>()).Set("text", Child(dorm, "Label"));
        var cursor = Child(dorm, "Cursor");
        // The helper cursor points at the Dormitory button. It is expected to show once the map
        // opens and to hide after the button is clicked.
        Make<HelperCursorUI>("Helper", ui).Set("target", dorm).Set("cursor", cursor);
        mapButton.GetComponent<Button>().onClick.AddListener(map.Open);
        Begin();
        Popups();
        Click(mapButton.gameObject);
        Assert.True(map.isOpen && cursor.activeSelf);
        Click(dorm.gameObject);
        Assert.False(cursor.activeSelf);
        Click(inner.gameObject);
        // Only signals containing ':' are compared. Each step shows a waiting-event for a target
        // before its click, and the last step is entering the Dormitory.
        Assert.Equal(new[] { "waiting-event:MapUI", "clicked:MapUI", "waiting-event:MapUI_Dormitory", "clicked:MapUI_Dormitory",
            "waiting-event:MapUI_Dormitory_Inner", "clicked:MapUI_Dormitory_Inner", "entered:Dormitory" }, signals.Where(s => s.Contains(':')));
        Assert.False(map.isOpen);
        // Entering the Dormitory finishes the only assignment, so progress moves to mission 1.
        Assert.Equal(1, Progress.currentMissionID);
    }

    [Fact] // J37
    public void MissionLogShowsProgressColumnsAndFollowsSelection()
    {
        // The saved position (0, 1, 1) is "Open the map", a subtask of "Explore". Subtask entries
        // go to the directions column, and task entries go to the tasks column.
        Scene(0, (0, 1, 1), Mission("Help the academy", Assignment("Wake up", Task<FillerNode>("Get up"), Task<FillerNode>("Stretch", QuestLogEntryType.Subtask)),
            Assignment("Explore", Task<FillerNode>("Look around"), Task<WaitForEventNode>("Open the map", QuestLogEntryType.Subtask).Set("EventID", "clicked:Map"),
                Task<WaitForEventNode>("Find the dorm", QuestLogEntryType.Subtask).Set("EventID", "clicked:Dorm"))));
        Begin();
        Popups();
        MissionUI.instance.Open();
        Assert.True(PlayerController.instance.disableInput);
        // With only one mission defined, exactly one mission button is expected to be
        // interactable.
        Assert.Equal(1, missionsColumn.GetComponentsInChildren<Button>().Count(b => b.interactable));
        Assert.Equal(("Help the academy.", "Open the map."), (TextOf("MissionTitle"), TextOf("DirectionsBox")));
        Assert.Equal(("Wake up ✓, Explore", "Look around.", "Open the map, Find the dorm"), (Column(assignmentsColumn), Column(tasksColumn), Column(directionsColumn)));
        // Selecting "Wake up" shows its task as completed. Its subtask only appears after the task
        // row itself is clicked.
        Click(Row(assignmentsColumn, "Wake up"));
        Assert.Equal(("Get up. ✓", ""), (Column(tasksColumn), Column(directionsColumn)));
        Click(Row(tasksColumn, "Get up."));
        Assert.Equal("Stretch ✓", Column(directionsColumn));
        // Completing "Open the map" ticks it, and the directions box moves on to "Find the dorm.".
        SignalControl.GameSignal.Dispatch("clicked:Map");
        Assert.Equal(("Look around.", "Open the map ✓, Find the dorm", "Find the dorm."), (Column(tasksColumn), Column(directionsColumn), TextOf("DirectionsBox")));
        MissionUI.instance.Close();
        Assert.False(PlayerController.instance.disableInput || MissionUI.instance.isOpen);
    }

    [Fact] // J38
    public void ProgressPanelCountsExercisesOfThePickedMission()
    {
        var more = Assignment("Next", Task<FillerNode>("Go"));
        var ui = Scene(2, (2, 0, 0), Mission("Tutorial", more), Mission("Farm", more), Mission("Ocean", more));
        SaveLoadManager.data.currentGameSessionData.consoleData.currentLevelID = 2;
        SaveLoadManager.data.gameSessionDatas.Add(new GameSessionData { missionIndex = 1, consoleData = { currentLevelID = 1, currentSessionID = 0, currentExerciseID = 1 } });
        SaveLoadManager.data.characterData.TokenAmount = 5;
        // Level index 1 holds the units b, c, Video and d. The panel's counts for the picked
        // mission are read from these.
        Make<ExerciseManager>("Exercises", game).levels = new() { Level(Unit("a")), Level(Unit("b", "c", "Video"), Unit("d")), Level(Unit("e")) };
        var panel = Make<PlayerProgressUI>("Progress", ui);
        var buttons = Enumerable.Range(1, 3).Select(i =>
        {
            var button = Make<Image>("Mission" + i, panel).gameObject.AddComponent<Button>();
            Text(button, "Number");
            Child(button, "lock");
            return button;
        }).ToList();
        panel.Set("basePanel", Child(panel, "Panel", false)).Set("missionButtons", buttons).Set("missionText", Text(panel, "Mission"))
            .Set("starsText", Text(panel, "Stars")).Set("tokensText", Text(panel, "Tokens")).Set("assignmentBar", Make<Image>("Bar", panel));
        Begin();
        panel.Open();
        Assert.True(PlayerController.instance.disableInput);
        // The panel first shows the current mission "Ocean" with 0/1, and shows the 5 tokens set
        // above.
        Assert.Equal(("5", "Ocean: Ocean.", "0/1"), (TextOf("Tokens"), TextOf("Mission"), TextOf("Stars")));
        // Only the buttons for missions 1 and 2 are expected to be unlocked. The third is locked
        // or not interactable.
        Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.interactable && !b.transform.Find("lock").gameObject.activeSelf));
        Click(buttons[0].gameObject);
        Assert.Equal(("Farm: Farm.", "1/3", 1.1f * 0.25f), (TextOf("Mission"), TextOf("Stars"), panel.transform.Find("Bar").GetComponent<Image>().fillAmount));
        panel.Close();
        Assert.False(PlayerController.instance.disableInput || panel.isOpen);
        // Adding a "Video" unit and an empty unit to level 1 is expected to leave the bar's fill
        // amount unchanged.
        ExerciseManager.instance.levels[1].units.AddRange(new[] { Unit("Video"), ScriptableObject.CreateInstance<ExerciseUnit>() });
        Click(buttons[0].gameObject);
        Assert.Equal(1.1f * 0.25f, panel.transform.Find("Bar").GetComponent<Image>().fillAmount);
    }

    [Fact] // J39
    public void TrophiesShowFinishedMissionsAndPassedAssignments()
    {
        var ui = Scene(2, (2, 1, 0), Mission("Tutorial"));
        SaveLoadManager.data.gameSessionDatas.Add(new GameSessionData { missionIndex = 1, missionData = { currentMissionID = 2 } });
        var trophies = Make<TrophiesUI>("Trophies", ui);
        var slots = Enumerable.Range(1, 2).Select(i =>
        {
            var slot = Make<TrophiesSlotUI>("Slot" + i, trophies);
            slot.Set("mission", Text(slot, "Label")).Set("badgeSprites", new List<Sprite>());
            slot.trophy = new() { empty = Make<Image>("Empty", slot), icon = Make<Image>("Trophy", slot), missionText = Text(slot, "Name") };
            // Each trophy slot gets two badges, each with an icon, an empty image and a number
            // text.
            slot.badges = Enumerable.Range(1, 2).Select(j => Make<BadgeUI>("Badge", slot)).ToList();
            foreach (var badge in slot.badges) badge.Set("icon", Make<Image>("Icon", badge)).Set("empty", Make<Image>("Empty", badge)).Set("numberText", Text(badge, "Number"));
            return slot;
        }).ToList();
        trophies.Set("basePanel", Child(trophies, "Panel", false)).Set("missionSlots", slots);
        Begin();
        trophies.Open();
        Assert.True(PlayerController.instance.disableInput);
        // Each slot is summarized as its label, " trophy" if the trophy icon is shown, then the
        // numbers of the badges whose icons are shown. Only mission 1 is expected to show a
        // trophy.
        Assert.Equal(new[] { "Mission 1 trophy 1 2", "Mission 2 1" }, slots.Select(s => s.trophy.missionText.text + (s.trophy.icon.gameObject.activeSelf ? " trophy" : "")
            + string.Concat(s.badges.Where(b => b.transform.Find("Icon").gameObject.activeSelf).Select(b => " " + b.GetComponentInChildren<TMP_Text>().text))));
    }
}
