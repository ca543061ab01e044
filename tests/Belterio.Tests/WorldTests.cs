/*
 * Drives the world scenes end to end. Each test builds the game objects it needs by hand, often
 * inside a scene-load callback registered with OnLoad, then acts through commands, clicks, key
 * presses, trigger messages and signals. It asserts on scenes, transforms, saved JSON and the
 * ordered log of game signals. Hud builds an inactive persistent root that tests extend with the
 * avatar, travel, loading or popup parts before activating it, so Awake and OnEnable run only once
 * the whole tree exists. Session seeds SaveLoadManager with one current session, and SignInAndName
 * runs the login flow against a local server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Opsive.UltimateCharacterController.Game;
using ralriro.belterio.characters.other;
using ralriro.belterio.classroom;
using ralriro.belterio.db;
using ralriro.belterio.interactions;
using ralriro.belterio.interactions.location;
using ralriro.belterio.main;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using ralriro.belterio.ui;
using ralriro.belterio.ui.panels;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WorldTests : World
{
    /// <summary>
    /// Every game signal dispatched during the test, in order, such as "entered:Lab" then
    /// "waiting-event:go"; assertions compare the whole list, so one extra dispatch fails them.
    /// </summary>
    readonly List<string> signals = new();
    TextMeshProUGUI prompt;

    /// <summary>
    /// The base constructor runs before this body and resets the game's static fields, so the
    /// listener is added after the reset and survives it for the whole test.
    /// </summary>
    public WorldTests() => SignalControl.GameSignal.AddListener(signals.Add);

    /// <summary>
    /// The accounts file that StartServer wrote into this test's data folder; what the game saves
    /// through the server shows up here as JSON text.
    /// </summary>
    string Saved => File.ReadAllText(Path.Combine(dataPath, "accounts.json"));

    /// <summary>
    /// The handler stays subscribed for the rest of the test, so a later load of a scene with the
    /// same name runs build again.
    /// </summary>
    static void OnLoad(string scene, Action build) => SceneManager.sceneLoaded += (s, _) => { if (s.name == scene) build(); };

    /// <summary>
    /// Calls the handler directly with fresh event data, without any raycast, so the target needs
    /// no canvas or graphic in front of it to be hit.
    /// </summary>
    static void Click(IPointerClickHandler target) => target.OnPointerClick(new PointerEventData(EventSystem.current));

    /// <summary>
    /// Holds the key for exactly one engine frame, so Update code that checks the key sees it once,
    /// then releases it before the next frame.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
    }

    /// <summary>
    /// Both keys get the slope to - from as in and out tangent, which makes the curve a straight
    /// line: Line(1, 0) evaluated at 0.25 gives 0.75.
    /// </summary>
    static AnimationCurve Line(float from, float to) => new() { keys = new[] { new Keyframe(0, from, to - from, to - from), new Keyframe(1, to, to - from, to - from) } };

    static GameSessionData Session(int mission = 0)
    {
        // Replaces the whole save with an empty GameData, so sessions added earlier in the test
        // are gone.
        SaveLoadManager.LoadGame(new GameData());
        var session = new GameSessionData { sessionName = "M1", missionData = { currentMissionID = mission } };
        SaveLoadManager.data.gameSessionDatas.Add(session);
        // Returns the stored instance itself, so a test can read back fields the game writes into
        // it, such as PlayerLocation.
        return SaveLoadManager.data.currentGameSessionData = session;
    }

    /// <summary>The persistent game root of the world scenes: player, dialogue, joystick, interaction prompt and HUD; woken by the caller.</summary>
    GameManager Hud()
    {
        // Children made under this inactive root stay inactive in the hierarchy until the caller
        // activates it.
        var gm = Make<GameManager>(active: false);
        Make<DialogueUI>(null, gm);
        Make<MobileUIController>(null, gm);
        Make<InteractionManager>(null, gm);
        // The prompt text is also the panel object, so the panel's visibility is the prompt's own
        // activeSelf, which the door test checks.
        prompt = Make<TextMeshProUGUI>("Prompt", gm);
        Make<InteractPanelUI>(null, gm).Set("text", prompt).Set("panel", prompt.gameObject);
        var player = gm.player = Make<PlayerController>("Player", gm);
        // On the Character layer, which the stuck detector's layer mask in the pads test selects.
        player.gameObject.layer = LayerManager.Character;
        // Jetpack is found by its full name in the player's assembly and added as a component,
        // then handed to the player's jetpack field below.
        var jetpack = player.gameObject.AddComponent(typeof(PlayerController).Assembly.GetType("ralriro.belterio.player.Jetpack"));
        player.Set("animator", player.gameObject.AddComponent<Animator>()).Set("jetpack", jetpack);
        gm.mainUI = Make<MainUI>(null, gm);
        return gm;
    }

    /// <summary>The HUD's avatar screen and a mission whose first task waits for the event "go".</summary>
    AvatarUI AvatarAndMission(GameManager gm)
    {
        // Starts inactive; whether the avatar screen is open is read through isOpen, not through
        // this panel.
        var panel = Make<RectTransform>("AvatarPanel", gm, false);
        var avatar = Make<AvatarUI>(null, gm).Set("basePanel", panel.gameObject).Set("closeButton", Make<Button>("Close", panel))
            .Set("slotPanels", Rows<AvatarUI>("slotPanels"));
        Make<PlayerEquipmentManager>(null, gm).enabled = false;
        // One mission with one assignment whose entry node waits for the event "go"; starting this
        // mission is what dispatches "waiting-event:go" in the tutorial tests.
        var node = ScriptableObject.CreateInstance<WaitForEventNode>();
        node.EventID = "go";
        var assignment = ScriptableObject.CreateInstance<AssignmentGraph>();
        assignment.entry = node;
        var mission = ScriptableObject.CreateInstance<MissionID>();
        mission.assignments.Add(assignment);
        Make<MissionManager>(null, gm).missions = new List<MissionID> { mission };
        // The template sits under an inactive "Prefabs" root, so it never wakes itself; the same
        // slot serves the mission, assignment and task levels.
        var slot = Make<TaskSlotUI>("Slot", Make<RectTransform>("Prefabs", null, false));
        slot.Title = Make<TextMeshProUGUI>(null, slot);
        slot.gameObject.AddComponent<Button>();
        var log = Make<MissionUI>(null, gm).Set("directions", Make<TextMeshProUGUI>(null, gm)).Set("MissionTitle", Make<TextMeshProUGUI>(null, gm));
        // Builds the field names from each level, e.g. "task" gives taskSlotPrefab and
        // tasksParent, all pointing at the one slot and at the log's own transform.
        foreach (var level in new[] { "mission", "assignment", "task" }) log.Set(level + "SlotPrefab", slot).Set(level + "sParent", log.transform);
        return avatar;
    }

    /// <summary>The HUD's rocket travel panel with its three destinations, and the mission progress it reads.</summary>
    TravelUI Travel(GameManager gm)
    {
        // An empty mission list; the rocket test sets progress through Session(mission: 3)
        // instead.
        Make<MissionManager>(null, gm).missions = new List<MissionID>();
        var travel = gm.mainUI.travel = Make<TravelUI>(null, gm);
        var panel = Make<RectTransform>("TravelPanel", travel, false);
        var group = Make<ToggleGroup>(null, panel);
        var buttons = new[] { Location.AnimalShelter, Location.SpaceStationFarm, Location.Astoquarium }.Select(location =>
        {
            var button = Make<TravelLocationButtonUI>(location.ToString(), panel);
            var toggle = button.gameObject.AddComponent<Toggle>();
            toggle.group = group;
            // Only the shelter toggle starts enabled here; the rocket test expects the first two
            // enabled after opening with mission 3, so the enabled states change when the panel
            // opens.
            toggle.enabled = location == Location.AnimalShelter;
            return button.Set("header", Make<TextMeshProUGUI>(null, button)).Set("selectionImage", Make<Image>(null, button))
                .Set("locationImage", Make<Image>(null, button)).Set("location", location).Set("toggle", toggle);
        }).ToArray();
        // Launch is the first Button under the panel, since the location buttons carry Toggles and
        // Close is added after it; the rocket test finds it that way.
        return travel.Set("basePanel", panel.gameObject).Set("locationButtons", buttons)
            .Set("toggleGroup", group).Set("launch", Make<Button>("Launch", panel)).Set("close", Make<Button>(null, panel));
    }

    static LoadingPanel Loading(GameManager gm, params object[] images)
    {
        var panel = Make<LoadingPanel>(null, gm);
        Make<CanvasGroup>(null, panel);
        Make<Image>(null, panel);
        // Shows and hides over 0.5 s each along straight curves; images are rows of a location and
        // its picture, and a location without a row has none.
        return panel.Set("showTime", .5f).Set("hideTime", .5f).Set("showCurve", Line(0, 1)).Set("hideCurve", Line(1, 0))
            .Set("loadingImages", Rows<LoadingPanel>("loadingImages", images));
    }

    static RocketLauncherCutscene Rocket()
    {
        // Built inactive so its fields are set before it wakes; child 0 is the rocket mesh, which
        // tests read as the launch pad.
        var cutscene = Make<RocketLauncherCutscene>(active: false);
        cutscene.Set("rocket", Make<MeshRenderer>("Rocket", cutscene).transform).Set("cutsceneCamera", Make<Camera>(null, cutscene, false))
            .Set("launchTime", 1f).Set("landTime", 1f).gameObject.SetActive(true);
        return cutscene;
    }

    static EntryDoor Door(Location from, Location to, Vector3 at = default, Vector3 spawn = default)
    {
        // Built inactive with a renderer, so the door already has its locations and spawn point
        // when it wakes.
        var door = Make<EntryDoor>("Door", active: false);
        door.gameObject.AddComponent<MeshRenderer>();
        (door.buildingFrom, door.buildingTarget, door.spawnPos) = (from, to, spawn);
        door.transform.position = at;
        door.gameObject.SetActive(true);
        return door;
    }

    /// <summary>
    /// Unlike Door, the pad wakes at once and gets its locations and position afterwards.
    /// </summary>
    static Teleporter Pad(SubLocation from, SubLocation to, Vector3 at)
    {
        var pad = Make<Teleporter>();
        (pad.fromLocation, pad.targetLocation, pad.transform.position) = (from, to, at);
        return pad;
    }

    void SignInAndName()
    {
        // Accounts start unsubscribed, since no subscriptions are passed.
        StartServer();
        LoginScene.Build();
        // Lets the login scene finish loading before the first command types into it.
        Engine.Settle();
        Do("type Email player@example.com");
        Do("type Password password123");
        Do("click SignIn");
        Do("type CharacterName Robin");
        Do("click Confirm");
    }

    [Fact] // J06
    public void FirstTutorialLoginOpensTheAvatarScreenThenSavesTheSessionAndStartsTheMission()
    {
        // Avatar screen and mission are built on each load of OutsideCampus, the tutorial's first
        // location.
        SignInAndName();
        AvatarUI avatar = null;
        OnLoad("OutsideCampus", () =>
        {
            var gm = Hud();
            avatar = AvatarAndMission(gm);
            gm.gameObject.SetActive(true);
        });
        Do("click Tutorial");
        Assert.Equal(Location.OutsideCampus, LocationManager.currentLocation);
        Assert.True(avatar.isOpen && PlayerController.instance.disableInput);
        // No object named "LevelLoader" may exist at this point.
        Assert.False(GameObject.Find("LevelLoader"));
        // Nothing is saved and no signal is sent while the avatar screen is still open.
        Assert.DoesNotContain("sessionName", Saved);
        Assert.Empty(signals);
        Do("click Close");
        Assert.False(avatar.isOpen || PlayerController.instance.disableInput);
        // The pattern allows an optional space after the colon, so either JSON formatting passes.
        Assert.Matches("\"sessionName\": ?\"Tutorial\"", Saved);
        Assert.Equal(new[] { "waiting-event:go" }, signals);
    }

    [Fact] // J06
    public void SavedSessionResumesAtItsLocationAndPose()
    {
        SignInAndName();
        var saved = new GameData { characterData = { PlayerName = "Robin" } };
        // A saved tutorial session in the Lab at (3, 0, 4) facing 90 degrees, so the Tutorial
        // button resumes it instead of starting fresh.
        saved.gameSessionDatas.Add(new GameSessionData { sessionName = "Tutorial", PlayerLocation = "Lab", PlayerPosition = new Vector3(3, 0, 4), PlayerRotation = Quaternion.Euler(0, 90, 0) });
        ServerControl.instance.PUTGameData(JsonUtility.ToJson(saved).ToBytes());
        // Lets the upload finish before the login scene reads the account.
        Engine.Settle();
        AvatarUI avatar = null;
        OnLoad("Lab", () =>
        {
            var gm = Hud();
            avatar = AvatarAndMission(gm);
            gm.gameObject.SetActive(true);
        });
        Do("click Tutorial");
        Assert.Equal("Lab", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(3, 0, 4), PlayerController.instance.transform.position);
        Assert.Equal(90, PlayerController.instance.transform.eulerAngles.y, 3);
        Assert.False(avatar.isOpen);
        // A resumed session opens no avatar screen; entering the Lab is signalled before the
        // mission waits for "go".
        Assert.Equal(new[] { "entered:Lab", "waiting-event:go" }, signals);
    }

    [Fact] // J12
    public void LocationGraphLinksEntrancesAndEachLoadRefillsTheSceneRegistry()
    {
        // The startup manager fills the location graph and display names checked below.
        Make<GameStartupManager>();
        Assert.Equal(new[] { Location.OutsideCampus, Location.ShopClothes, Location.ShopFurniture, Location.ShopPets }, LocationsHelper.connectionsDict[Location.Mall]);
        Assert.Equal(new[] { Location.Mall }, LocationsHelper.connectionsDict[Location.ShopPets]);
        Assert.Equal(new[] { SubLocation.AstroquariumFirstFloor, SubLocation.AstroquariumAquarium }, LocationsHelper.subLocsDict[Location.Astoquarium]);
        Assert.Equal(new[] { SubLocation.None }, LocationsHelper.subLocsDict[Location.Mall]);
        Assert.Equal(("Red Planet Animal Shelter", "Mall"), (Location.AnimalShelter.GetDisplayName(), Location.Mall.GetDisplayName()));
        var kept = Door(Location.Mall, Location.ShopPets);
        // This door survives scene loads; the registries below are expected to hold only the
        // loaded scene's own door and pad, not this one.
        UnityEngine.Object.DontDestroyOnLoad(kept);
        OnLoad("Mall", () =>
        {
            Door(Location.Mall, Location.OutsideCampus);
            // The pad is deactivated right away and is still expected in the registry.
            Pad(SubLocation.None, SubLocation.None, default).gameObject.SetActive(false);
        });
        LocationManager.ChangeLocations(Location.OutsideCampus, Location.Mall, SubLocation.None);
        Engine.Settle();
        Assert.True(LocationsHelper.isReady);
        Assert.Equal(Location.OutsideCampus, Assert.Single(LocationsHelper.doors).buildingTarget);
        Assert.Single(LocationsHelper.teleporters);
        LocationManager.ChangeLocations(Location.Mall, Location.ShopPets, SubLocation.None);
        // The registry stops being ready as soon as a change starts, before the new scene loads.
        Assert.False(LocationsHelper.isReady);
        Engine.Settle();
        // ShopPets gets no build callback, so after its load both registries are empty even though
        // the kept door still exists.
        Assert.Empty(LocationsHelper.doors);
        Assert.Empty(LocationsHelper.teleporters);
    }

    [Fact] // J13
    public void WaypointIsTheTargetOrTheTeleporterOrTheDoorOnTheWayAndThrowsWithoutARoute()
    {
        Make<GameStartupManager>();
        Session();
        Hud().gameObject.SetActive(true);
        ObjectID Target(Location location, SubLocation sub = SubLocation.None)
        {
            var id = ScriptableObject.CreateInstance<ObjectID>();
            (id.location, id.subLocation) = (location, sub);
            return id;
        }
        // The book lies on the Academy second floor; pads link ground to first at y 0, first to
        // second at y 5, and second back to first at y 10.
        var book = Target(Location.Academy, SubLocation.AcademySecondFloor);
        GameObject shelf = null;
        OnLoad("Academy", () =>
        {
            Pad(SubLocation.AcademyGroundFloor, SubLocation.AcademyFirstFloor, Vector3.zero);
            Pad(SubLocation.AcademyFirstFloor, SubLocation.AcademySecondFloor, new Vector3(0, 5, 0));
            Pad(SubLocation.AcademySecondFloor, SubLocation.AcademyFirstFloor, new Vector3(0, 10, 0));
            Door(Location.Academy, Location.Classroom, new Vector3(9, 0, 0), new Vector3(9, 0, 1)).subLocationFrom = SubLocation.AcademyGroundFloor;
            var item = Make<InteractibleObject>("Book", active: false);
            (item.itemID, item.transform.position, shelf) = (book, new Vector3(1, 10, 1), item.gameObject);
        });
        LocationManager.ChangeLocations(Location.OutsideCampus, Location.Academy, SubLocation.None);
        Engine.Settle();
        var player = PlayerController.instance.transform;
        // Standing on the ground floor, the way to the book starts at the ground-to-first pad at
        // the origin.
        player.position = new Vector3(0, 0, 1);
        Assert.Equal(Vector3.zero, LocationPathFinder.FindTargetPosition(book));
        // The classroom door is on the ground floor at (9, 0, 0); the waypoint is 1.5 back along z
        // from it, not its spawn point at (9, 0, 1).
        Assert.Equal(new Vector3(9, 0, -1.5f), LocationPathFinder.FindTargetPosition(Target(Location.Classroom)));
        player.position = new Vector3(0, 10, 1);
        // At y 10 the player is on the second floor, so the waypoint is the book's own position.
        Assert.Equal(new Vector3(1, 10, 1), LocationPathFinder.FindTargetPosition(book));
        // The book was built inactive and is expected active once its position has been looked up.
        Assert.True(shelf.activeSelf);
        // Mall has no route from the Academy, so the lookup throws.
        Assert.Throws<UnityException>(() => LocationPathFinder.FindTargetPosition(Target(Location.Mall)));
    }

    [Fact] // J14
    public void LoadingScreenFadesInWithTheLocationsPictureAndOutOnceLoaded()
    {
        Session();
        var gm = Hud();
        Travel(gm);
        var picture = new Sprite();
        var panel = Loading(gm, new { location = Location.Lab, image = picture });
        gm.gameObject.SetActive(true);
        var (group, image) = (panel.GetComponentInChildren<CanvasGroup>(), panel.GetComponentInChildren<Image>());
        // One frame so the loading panel and travel UI have run their first update before the
        // change.
        Engine.Frame();
        LocationManager.ChangeLocations(Location.OutsideCampus, Location.Lab, SubLocation.None);
        Assert.Same(picture, image.sprite);
        // Right after the change the fade has just begun: alpha is between 0.01 and 0.1 on its 0.5
        // s rise.
        Assert.InRange(group.alpha, 0.01f, 0.1f);
        Engine.Settle();
        Assert.Equal(0, group.alpha);
        Assert.False(group.blocksRaycasts);
        LocationManager.ChangeLocations(Location.Lab, Location.Mall, SubLocation.None);
        // Mall has no image row, so the loading picture is cleared.
        Assert.Null(image.sprite);
    }

    [Fact] // J15
    public void DoorPromptsItsTargetAndEnteringPlacesThePlayerAtTheDoorLeadingBack()
    {
        var session = Session();
        var gm = Hud();
        gm.gameObject.SetActive(true);
        // Door sound clip for the sound manager; its sfx source is read below.
        var sfx = Sounds(SoundType.Door).sfx;
        // Door at (0, 0, 1), one unit ahead of the player at the origin, so one frame is enough
        // for the prompt.
        var door = Door(Location.OutsideCampus, Location.Lab, Vector3.forward);
        // The Lab's door leading back to OutsideCampus is where the player arrives: its spawn (5,
        // 0, 5) and yaw 90.
        OnLoad("Lab", () => Door(Location.Lab, Location.OutsideCampus, default, new Vector3(5, 0, 5)).spawnAngles = new Vector3(0, 90, 0));
        Engine.Frame();
        Assert.Equal("To Laboratory", prompt.text);
        Press(KeyCode.E);
        Assert.True(sfx.isPlaying && LocationManager.InTransition);
        // A door cannot be used again while the transition runs.
        Assert.False(door.CanInteract);
        Engine.Settle();
        Assert.Equal(new Vector3(5, 0, 5), gm.player.transform.position);
        Assert.Equal(90, gm.player.transform.eulerAngles.y, 3);
        // The session's saved location follows the scene change.
        Assert.Equal(("Lab", "Lab"), (SceneManager.GetActiveScene().name, session.PlayerLocation));
        Assert.False(prompt.gameObject.activeSelf);
    }

    [Fact] // J16
    public void PadsAndStuckRescueMoveThePlayerAndPetInThePlayersNextUpdate()
    {
        Session();
        var gm = Hud();
        // The pet prefab is named "Cat", the id saved below, and sits under an inactive root so it
        // never wakes as a template.
        var prefab = Make<Animator>("Cat", Make<RectTransform>("Prefabs", null, false));
        prefab.gameObject.AddComponent<NavMeshAgent>();
        Make<PetManager>(null, gm).Set("petPrefabs", new List<Pet> { prefab.gameObject.AddComponent<Pet>() });
        gm.gameObject.SetActive(true);
        var sfx = Sounds(SoundType.Teleport).sfx;
        SaveLoadManager.data.characterData.inventoryData.currentPetId = "Cat";
        // Spawns the saved pet next to the player.
        LocationManager.OnInitialized();
        var pet = UnityEngine.Object.FindObjectOfType<Pet>().transform;
        var (destination, effect) = (Make<MeshRenderer>("Destination").transform, new GameObject("Sparks"));
        (destination.position, destination.rotation) = (new Vector3(10, 0, 0), Quaternion.Euler(0, 180, 0));
        effect.SetActive(false);
        var pad = Pad(SubLocation.None, SubLocation.None, default).Set("m_Destination", destination).Set("enterEffect", effect);
        int teleported = 0;
        LocationManager.onPlayerTeleported += () => teleported++;
        // A collider that is not the player's starts no teleport: no update override is installed.
        pad.gameObject.SendMessage("OnTriggerEnter", Make<Collider>("Ball"));
        Assert.Null(PlayerController.UpdateOverride);
        pad.gameObject.SendMessage("OnTriggerEnter", gm.player.characterController);
        Assert.True(sfx.isPlaying && effect.activeSelf);
        // The move happens in the player's next update, not in the trigger call, so one frame is
        // needed.
        Engine.Frame();
        // The player lands on the destination at (10, 0, 0) and the pet two units further along x,
        // at (12, 0, 0).
        Assert.Equal((destination.position, new Vector3(12, 0, 0)), (gm.player.transform.position, pet.position));
        Assert.Equal(180, gm.player.transform.eulerAngles.y, 3);
        Assert.False(gm.player.enabled);
        Assert.Equal(new[] { "teleported" }, signals);
        Assert.Equal(1, teleported);
        // Input returns after about a second; 1.1 s leaves a margin past it, and the effect is
        // switched off by then.
        Engine.RunSeconds(1.1f);
        Assert.True(gm.player.enabled);
        Assert.False(effect.activeSelf);
        // The rescue only reacts to colliders on the Character layer, mask 1 << Character, and
        // sends them to the origin.
        var rescue = Make<StuckDetector>().Set("destination", Make<Collider>("Safe").transform).Set("layerMask", (LayerMask)(1 << LayerManager.Character));
        rescue.gameObject.SendMessage("OnTriggerEnter", gm.player.characterController);
        Engine.Frame();
        // Same pet offset as the pad: player at the origin, pet at (2, 0, 0).
        Assert.Equal((Vector3.zero, new Vector3(2, 0, 0)), (gm.player.transform.position, pet.position));
    }

    [Fact] // J17
    public void RocketTripLaunchesTravelsAndLandsAfterTheLoadingScreen()
    {
        // Mission 3 is the progress that enables the second travel toggle.
        Session(mission: 3);
        var gm = Hud();
        var travel = Travel(gm);
        Loading(gm);
        gm.gameObject.SetActive(true);
        // Child 0 of the departure rocket is the mesh whose height shows the launch.
        var launchPad = Rocket().transform.GetChild(0);
        var control = Make<TravelControl>(active: false);
        control.gameObject.AddComponent<MeshRenderer>();
        control.transform.position = Vector3.forward;
        control.gameObject.SetActive(true);
        RocketLauncherCutscene landing = null;
        // The arrival rocket is built in the shelter scene so its landing can be checked.
        OnLoad("AnimalShelter", () => landing = Rocket());
        // TravelControl is one unit ahead, so E interacts with it and opens the travel panel.
        Press(KeyCode.E);
        Assert.True(travel.isOpen && gm.player.disableInput);
        Assert.False(control.CanInteract);
        var toggles = travel.GetComponentsInChildren<Toggle>();
        Assert.Equal(new[] { true, true, false }, toggles.Select(t => t.enabled));
        Assert.Equal("Red Planet Animal Shelter", toggles[0].GetComponentInChildren<TMP_Text>().text);
        // Choosing the disabled third destination leaves Launch unusable.
        Click(toggles[2]);
        var launch = travel.GetComponentInChildren<Button>();
        Assert.False(launch.interactable);
        Click(toggles[0]);
        Click(launch);
        Assert.False(travel.isOpen || gm.player.disableInput);
        Engine.RunSeconds(.5f);
        // Half a second in, the rocket has risen but the scene is still Main.
        Assert.InRange(launchPad.position.y, 1, 99);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        // Settle(3) covers the launch, the load and the landing.
        Engine.Settle(3);
        Assert.Equal(Location.AnimalShelter, LocationManager.currentLocation);
        // The arrival rocket ends at the origin with its cutscene camera off and no trip left
        // pending.
        Assert.Equal(Vector3.zero, landing.transform.GetChild(0).position);
        Assert.False(landing.GetComponentInChildren<Camera>(true).gameObject.activeSelf || travel.spaceTraveled);
    }

    [Fact] // J18
    public void MapFastTravelConfirmsTheChosenPlaceAndClosesOnArrival()
    {
        Session();
        var gm = Hud();
        var sfx = Sounds(SoundType.ButtonMap).sfx;
        var map = Make<WorldMapUI>(null, gm);
        map.gameObject.AddComponent<Canvas>();
        var raycaster = map.gameObject.AddComponent<GraphicRaycaster>();
        var place = Make<Toggle>("LabPlace", map).gameObject.AddComponent<MapLocation_OuterButtonUI>();
        var go = Make<Image>("Go", place);
        place.Set("targetLocation", Location.Academy).Set("targetSublocation", SubLocation.AcademySecondFloor).Set("line", Make<Image>(null, place)).Set("innerButton", go.gameObject.AddComponent<Button>())
            .Set("text", Make<TextMeshProUGUI>(null, place).gameObject);
        var mapButton = Make<Button>("MapButton", gm);
        // The HUD button opens the map, which plays the map sound.
        mapButton.onClick.AddListener(map.Open);
        gm.gameObject.SetActive(true);
        OnLoad("Academy", () =>
        {
            Door(Location.Academy, Location.OutsideCampus, default, new Vector3(4, 0, 4));
            // The second-floor door spawns at (7, 0, 7), the place the chosen sublocation should
            // put the player; the other door spawns at (4, 0, 4).
            Door(Location.Academy, Location.OutsideCampus, default, new Vector3(7, 0, 7)).subLocationFrom = SubLocation.AcademySecondFloor;
        });
        Click(mapButton);
        Assert.True(map.isOpen && gm.player.disableInput && sfx.isPlaying);
        // Go before any place is chosen starts no trip: the scene is still Main a frame later.
        Click(go.GetComponent<Button>());
        Engine.Frame();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Click(place.GetComponent<Toggle>());
        Engine.RunSeconds(1);
        // After a second the Go image is fully filled and pressing it travels.
        Assert.Equal(1, go.fillAmount);
        Click(go.GetComponent<Button>());
        // The map stops taking raycasts during the trip and takes them again on arrival.
        Assert.False(raycaster.enabled);
        Engine.Settle(2);
        Assert.Equal("Academy", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(7, 0, 7), gm.player.transform.position);
        // On arrival the map is closed, input is back and the chosen place is cleared.
        Assert.False(map.isOpen || gm.player.disableInput || place.GetComponent<Toggle>().isOn);
        Assert.True(raycaster.enabled);
    }

    [Fact] // J19
    public void EnteringAZoneSendsItsSignal()
    {
        var area = Make<EnterAreaBox>();
        area.targetLocation = Location.Lab;
        var quest = Make<EnterQuestBox>();
        quest.questId = "q7";
        var ball = Make<Collider>();
        // A plain collider is enough for both zones; their signals arrive in trigger order.
        area.gameObject.SendMessage("OnTriggerEnter", ball);
        quest.gameObject.SendMessage("OnTriggerEnter", ball);
        Assert.Equal(new[] { "enter:Lab", "enter-quest-area:q7" }, signals);
    }

    [Fact] // J20
    public void UnlockableObjectShowsItsTargetOnceItsKeyIsSaved()
    {
        Session();
        // FeatureUnlock handles the unlock signal and saves the key read below.
        Make<FeatureUnlock>();
        GameObject Unlockable(string key)
        {
            var target = new GameObject(key);
            target.SetActive(false);
            Make<UnlockableObject>().Set("target", target).Set("unlockKey", key);
            return target;
        }
        var (jetpackStand, shop) = (Unlockable("isJetpackUnlocked"), Unlockable("isShopUnlocked"));
        // After one frame neither target is shown, since no key is saved yet.
        Engine.Frame();
        Assert.False(jetpackStand.activeSelf);
        SignalControl.GameSignal.Dispatch("unlock:Jetpack");
        Assert.True(jetpackStand.activeSelf);
        // Only the target whose key was unlocked appears.
        Assert.False(shop.activeSelf);
        Assert.Contains("isJetpackUnlocked", SaveLoadManager.data.characterData.Keys);
        // An object made after the key is saved shows its target on its first frame.
        var later = Unlockable("isJetpackUnlocked");
        Engine.Frame();
        Assert.True(later.activeSelf);
    }

    [Fact] // J21
    public void ClassroomLoadsAMiniGameAdditivelyAndQuittingItRestoresTheHub()
    {
        var hub = Make<Main3DControl>(active: false);
        (hub.quit, hub.petGame, hub.labGame, hub.multiGame, hub.quitMini) = (Make<Button>("Quit"), Make<Button>(), Make<Button>(), Make<Button>(), Make<Button>());
        (hub.loading, hub.level, hub.miniGames) = (new GameObject("Loading"), new GameObject("Level"), new GameObject("MiniGames"));
        hub.loading.SetActive(false);
        var bot = hub.botWave = Make<BotWave>();
        (bot.botAnimator, bot.greetings, bot.cameraTransform) = (bot.gameObject.AddComponent<Animator>(), bot.gameObject.AddComponent<AudioSource>(), new GameObject("Camera").transform);
        // A 1 s greeting clip, so it is still playing right after the trigger.
        bot.greetings.clip = AudioClip.Create("hello", 100, 1, 100, false);
        hub.gameObject.SetActive(true);
        var player = Make<Collider>();
        player.tag = "Player";
        // Only a collider tagged Player makes the bot wave and greet.
        bot.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.True(bot.botAnimator.GetCurrentAnimatorStateInfo(0).IsName("wave") && bot.greetings.isPlaying);
        Engine.RunSeconds(1.1f);
        // After the wave the camera is expected at this exact position; quitting the mini game
        // returns it to the origin.
        Assert.Equal(new Vector3(2.23f, 1.79f, 7.001f), bot.cameraTransform.position);
        Click(hub.petGame);
        // Starting a mini game hides the level and the mini game menu at once; the loading object
        // appears a frame later.
        Assert.False(hub.level.activeSelf || hub.miniGames.activeSelf);
        Engine.Frame();
        Assert.True(hub.loading.activeSelf);
        Engine.Settle();
        Assert.True(SceneManager.GetSceneByName("PetBots").isLoaded);
        // The mini game scene is loaded additively, so Main stays the active scene.
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.False(hub.loading.activeSelf);
        // Shows the quit button of the mini game so it can be clicked.
        hub.HideShowQuitMini(true);
        Click(hub.quitMini);
        Assert.False(SceneManager.GetSceneByName("PetBots").IsValid());
        Assert.True(hub.level.activeSelf && hub.miniGames.activeSelf);
        Engine.RunSeconds(1.1f);
        Assert.Equal(Vector3.zero, bot.cameraTransform.position);
        Click(hub.quit);
        Assert.True(Application.quitRequested);
    }

    [Fact] // J40
    public void OptionsSetTheVolumesAndIconsQuitOrReturnToTheLevelMenu()
    {
        StartServer();
        Make<ServerControl>();
        Session();
        var gm = Hud();
        // Options sound plus the music and sfx sources whose volumes are checked below.
        var (music, sfx) = Sounds(SoundType.ButtonOptions);
        var options = Make<OptionsUI>(null, gm);
        var panel = Make<RectTransform>("OptionsPanel", options, false);
        // Sliders from 0 to 10, starting at 10, so a value of 5 means half volume.
        Slider Slider() => Make<Slider>(null, panel).Set("m_MaxValue", 10f).Set("m_Value", 10f);
        var images = new Image[4];
        for (int i = 0; i < 4; i++) images[i] = Make<Image>(null, panel);
        // Each icon uses two neighbouring images: music takes 0 and 1, sfx takes 2 and 3.
        SliderIcon Icon(int i) => Make<SliderIcon>(null, panel).Set("on", images[i]).Set("off", images[i + 1]);
        var (musicSlider, sfxSlider, musicIcon, sfxIcon) = (Slider(), Slider(), Icon(0), Icon(2));
        options.Set("basePanel", panel.gameObject).Set("musicSlider", musicSlider).Set("sfxSlider", sfxSlider).Set("musicIcon", musicIcon).Set("sfxIcon", sfxIcon)
            .Set("exitButton", Make<Button>("Exit", panel)).Set("selectLevelButton", Make<Button>("SelectLevel", panel));
        // This source follows the sfx setting, so it ends at 0.5 as well.
        var waterfall = Make<ChangeAudioSourceVolumeFromSettings>().GetComponent<AudioSource>();
        gm.gameObject.SetActive(true);
        options.Open();
        Assert.True(options.isOpen && gm.player.disableInput && sfx.isPlaying);
        sfxSlider.value = 5;
        musicSlider.value = 0;
        Engine.Frame();
        // Music at 0 of 10 gives 0, sfx at 5 of 10 gives 0.5.
        Assert.Equal((0f, .5f, .5f), (music.volume, sfx.volume, waterfall.volume));
        // Music at zero shows its off image and hides its on image; sfx above zero shows on and
        // hides off.
        Assert.Equal(new[] { false, true, true, false }, images.Select(i => i.enabled));
        Do("click Exit");
        Assert.True(Application.quitRequested);
        Do("click SelectLevel");
        // Returning to level selection stores "TRUE" under the auto sign-in key and loads the
        // login scene.
        Assert.Equal("TRUE", PlayerPrefs.GetString(ralriro.belterio.login.LoginHelper.AutoSignInKey));
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
    }

    [Fact] // J42
    public void PopupsShowOneAtATimeFadeAndEndWithTheirCallback()
    {
        // Mission 1 picks the second badge list, the one holding the badge sprite.
        Session(mission: 1);
        var gm = Hud();
        Make<MissionManager>(null, gm).missions = new List<MissionID>();
        var (music, sfx) = Sounds(SoundType.ButtonTask, SoundType.Music);
        var prefabs = Make<RectTransform>("Prefabs", null, false);
        T Popup<T>() where T : FloatingPopup
        {
            var popup = Make<T>(null, prefabs);
            // Each popup fades in 0.5 s, stays 2 s and fades out 0.5 s, about 3 s in all.
            return popup.Set("Title", Make<TextMeshProUGUI>("Title", popup)).Set("Text", Make<TextMeshProUGUI>("Text", popup))
                .Set("Background", Make<Image>(null, popup)).Set("fadeTime", .5f).Set("stayTime", 2f).Set("sound", SoundType.ButtonTask);
        }
        var badge = new Sprite();
        var assignment = Popup<AssignmentPopUp>();
        var bottom = Make<Image>("Bottom", assignment, false);
        assignment.Set("badgeImage", bottom).Set("bottomPanel", bottom.gameObject)
            .Set("missionBadges", new List<MissionBadges> { new(), new() { badgeSprites = new() { badge } } });
        gm.mainUI.Set("popupPrefabs", Rows<MainUI>("popupPrefabs", new { type = PopupType.Task, prefab = Popup<FloatingPopup>() }, new { type = PopupType.Congrats, prefab = assignment }));
        gm.gameObject.SetActive(true);
        // Background music plays before the popups so the pause and resume can be seen.
        SoundManager.instance.PlayMusic(SoundType.Music);
        var ended = new List<string>();
        gm.mainUI.SpawnNew("Task", "Find the key", PopupType.Task, () => ended.Add("task"));
        gm.mainUI.SpawnNew("Well done", "Badge earned", PopupType.Congrats, () => ended.Add("badge"));
        var first = FloatingPopup.current;
        Assert.Equal("Find the key", first.transform.Find("Text").GetComponent<TMP_Text>().text);
        // The second popup waits in line while the first is shown.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<FloatingPopup>());
        Assert.True(sfx.isPlaying);
        Engine.RunSeconds(1);
        // At one second the fade-in is over and the text is fully opaque.
        Assert.InRange(first.transform.Find("Text").GetComponent<TMP_Text>().color.a, .99f, 1.05f);
        Engine.RunSeconds(2.2f);
        // After 3.2 s the first popup is destroyed and its callback has run.
        Assert.False(first);
        Assert.Equal(new[] { "task" }, ended);
        var second = (AssignmentPopUp)FloatingPopup.current;
        var shown = second.transform.Find("Bottom").GetComponent<Image>();
        Assert.True(shown.sprite == badge && shown.gameObject.activeSelf);
        // Music stops while the congratulation popup is shown and plays again once it ends.
        Assert.False(music.isPlaying);
        Engine.RunSeconds(3.2f);
        Assert.Equal(new[] { "task", "badge" }, ended);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<FloatingPopup>());
        Assert.True(music.isPlaying);
    }

    [Fact] // J43
    public void TelescopeOpensAndClosesAndTheDormitoryPanelOnlyFades()
    {
        var telescope = Make<TelescopeView>(active: false);
        telescope.close = Make<Button>(null, telescope);
        telescope.Open();
        Assert.True(telescope.gameObject.activeSelf);
        Click(telescope.close);
        Assert.False(telescope.gameObject.activeSelf);
        var logs = new List<string>();
        // Collects every log message so the last assertion can look for one the dormitory panel
        // writes.
        Application.logMessageReceived += (message, _, _) => logs.Add(message);
        var dormitory = Make<EditDormitoryUI>(active: false).Set("showTime", .5f).Set("hideTime", .5f).Set("showCurve", Line(0, 1)).Set("hideCurve", Line(1, 0));
        var group = Make<CanvasGroup>(null, dormitory);
        dormitory.gameObject.SetActive(true);
        // Hide and Show only fade the group over 0.5 s each; the panel object itself stays active.
        dormitory.Hide();
        Engine.RunSeconds(1);
        Assert.Equal((0f, false), (group.alpha, group.interactable));
        dormitory.Show();
        Engine.RunSeconds(1);
        Assert.Equal((1f, true), (group.alpha, group.interactable));
        Assert.Contains("Delete and rework this wtf", logs);
    }
}
