/*
 * Exercises the game's interaction, dialogue, hotspot, NPC movement, key-gated activation, player
 * movement, jetpack, camera and footstep code through scripted input and frame stepping. Most
 * tests first call Game. Game resets the save and session, records every GameSignal message into
 * the shared signals list, and builds the player, camera, interaction manager and HUD under a
 * GameManager that stays inactive until all of it is wired. Press, Click and Hold drive input as
 * one-frame key presses, single clicks or timed button holds. The expected numbers in the tests
 * follow from the speeds and distances Game sets, and the fields Game fills must not be read
 * before it runs.
 */
using System.Collections.Generic;
using System.Linq;
using ralriro.belterio.characters.npc;
using ralriro.belterio.characters.npc.types;
using ralriro.belterio.characters.other;
using ralriro.belterio.db;
using ralriro.belterio.interactions;
using ralriro.belterio.interactions.actions;
using ralriro.belterio.interactions.objects;
using ralriro.belterio.main;
using ralriro.belterio.managers;
using ralriro.belterio.mission;
using ralriro.belterio.player;
using ralriro.belterio.ui;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class InteractionTests : World
{
    PlayerController player;
    Transform hud;
    GameObject prompt, avatarPanel;
    AudioSource sfx;
    /// <summary>
    /// Gets each GameSignal message in dispatch order once Game has subscribed. Tests compare the
    /// whole list, so an extra or repeated signal fails them.
    /// </summary>
    readonly List<string> signals = new();

    /// <summary>A loaded game: the player (with its jetpack) and the HUD under GameManager, camera, interaction, and a 0.05 s clip per given sound.</summary>
    void Game(params SoundType[] sounds)
    {
        SaveLoadManager.LoadGame(null);
        // A new session object means per-session keys and the stored player position start empty
        // in each test.
        SaveLoadManager.data.currentGameSessionData = new GameSessionData();
        SignalControl.GameSignal.AddListener(signals.Add);
        sfx = Sounds(sounds).sfx;
        Make<EventSystem>();

        // Created inactive so every child can be built and its fields set before any component
        // starts. Activation comes at the end of Game.
        var gm = Make<GameManager>(active: false);
        // Speed 4 and rotateSpeed 90 give the 4 units and 90 degrees per second that J28 checks.
        player = gm.player = Make<PlayerController>("Player", gm).Set("speed", 4f).Set("rotateSpeed", 90f).Set("jumpForce", 6f).Set("gravity", 10f);
        // The Jetpack component is added by its full type name, looked up in the assembly that
        // holds PlayerController. The test keeps it only as a Component.
        var jetpack = Obj("Jetpack", player).gameObject.AddComponent(typeof(PlayerController).Assembly.GetType("ralriro.belterio.player.Jetpack"));
        Make<ParticleSystem>("Flame", jetpack);
        player.Set("animator", player.gameObject.AddComponent<Animator>()).Set("jetpack", jetpack);
        Make<InteractionManager>("Interaction", gm);
        // followDistance 10 and offsetToLook 1.5 put the camera at (0, 1.5, -10) behind the
        // origin, which J30 checks first. maxRotationDifference 30 bounds the yaw lag it asserts.
        Make<Camera>("Camera", gm).gameObject.AddComponent<PlayerCamera>().Set("player", player.transform).Set("followDistance", 10f).Set("offsetToLook", 1.5f)
            .Set("sensitivityX", 1f).Set("sensitivityY", 1f).Set("rotationFollowSpeed", 90f).Set("maxRotationDifference", 30f);

        var ui = gm.mainUI = Make<MainUI>("HUD", gm);
        hud = ui.transform;
        Make<MobileUIController>("Joystick", ui);
        // Inactive until J30 opens it to move the camera into the close-up view.
        avatarPanel = Make<RectTransform>("AvatarPanel", ui, false).gameObject;
        Make<AvatarUI>("Avatar", ui).Set("basePanel", avatarPanel).Set("closeButton", Btn("Close", ui));
        // The prompt panel is shown or hidden by the interaction code, and its PromptText child
        // holds the message the tests read.
        prompt = Make<RectTransform>("Prompt", ui, false).gameObject;
        Make<InteractPanelUI>("InteractPanel", ui).Set("panel", prompt).Set("text", Make<TextMeshProUGUI>("PromptText", prompt.transform));
        var choices = Make<RectTransform>("Choices", ui, false);
        ui.dialogueUi = Make<DialogueUI>("Dialogue", ui).Set("dialoguePanel", Make<RectTransform>("DialoguePanel", ui, false).gameObject)
            .Set("choicesPanel", choices.gameObject).Set("speakerName", Make<TextMeshProUGUI>("Speaker", ui)).Set("dialogueText", Make<TextMeshProUGUI>("Line", ui))
            .Set("playerChoices", new List<Button> { Btn("Choice1", choices), Btn("Choice2", choices) })
            .Set("secondsPerCharacter", .02f).Set("secondsBeforeProceedingToNewLine", .1f);
        gm.gameObject.SetActive(true);
        // One frame lets the newly activated components run their startup before the test acts.
        Engine.Frame();
    }

    /// <summary>
    /// Puts a Button on an Image and gives it a text child named name plus "Text", so
    /// TextOf("Choice1Text") reads a button's label.
    /// </summary>
    static Button Btn(string name, Component parent)
    {
        var button = Make<Image>(name, parent).gameObject.AddComponent<Button>();
        Make<TextMeshProUGUI>(name + "Text", button);
        return button;
    }

    static Transform Obj(string name, Component parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        // worldPositionStays false keeps the new object's local position at zero under its parent.
        if (parent) go.transform.SetParent(parent.transform, false);
        return go.transform;
    }

    /// <summary>
    /// Builds a fresh event per call, bound to the current EventSystem.
    /// </summary>
    static PointerEventData Pointer => new(EventSystem.current);
    static void Click(Button b) => b.OnPointerClick(Pointer);

    /// <summary>
    /// Holds the key down for exactly one frame and then releases it, so later frames don't see the
    /// same press again.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
    }

    /// <summary>
    /// Passes when the two points are less than 0.02 units apart, and the message shows both.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < .02f, $"{expected} != {actual}");

    static T Id<T>(string name) where T : InteractableTargetID
    {
        var id = ScriptableObject.CreateInstance<T>();
        // Both the asset name and DisplayName get the given name, so prompts such as "Talk to
        // Mira" and signals such as "Lever" show it.
        id.name = id.DisplayName = name;
        return id;
    }

    [Fact] // J22
    public void TheMissionObjectInReachIsPromptedTintedAndUsedWithE()
    {
        Game(SoundType.ButtonCommon);
        int used = 0, done = 0;
        var onInteract = new UnityEvent();
        onInteract.AddListener(() => used++);
        var mark = Obj("Mark").gameObject;
        // Kept inactive while its event, message and indicator are set. It is activated after
        // being placed 2 units in front of the player.
        var lever = Make<InteractibleObject>("Lever", active: false).Set("OnInteract", onInteract).Set("overrideInteractMessage", "Pull").Set("interactableIndicator", mark);
        lever.itemID = Id<ObjectID>("Lever");
        var mat = Make<MeshRenderer>("Mesh", lever).material;
        lever.transform.position = new Vector3(0, 0, 2);
        lever.gameObject.SetActive(true);
        Engine.Frame();
        // In reach but not yet the mission target, so neither the prompt nor the indicator shows.
        Assert.False(prompt.activeSelf || mark.activeSelf);
        // Making the lever's ID the next mission target, with a callback, makes it show the
        // indicator, the override message and a green tint on the next frame.
        MissionManager.nextTargetInteractionInfo = (lever.itemID, () => done++);
        Engine.Frame();
        Assert.True(mark.activeSelf);
        Assert.Equal("Pull", TextOf("PromptText"));
        Assert.Equal(Color.green, mat.color);
        Press(KeyCode.E);
        // One E press runs the object's own event and the mission callback once each, and sends
        // the ID's name as a signal.
        Assert.Equal((1, 1), (used, done));
        Assert.Equal(new[] { "Lever" }, signals);
        Assert.True(sfx.isPlaying);
        // At z 5 the lever is 3 units away and out of reach, so the prompt hides and the tint goes
        // back to white.
        player.transform.position = new Vector3(0, 0, 5);
        Engine.Frame();
        Assert.False(prompt.activeSelf);
        Assert.Equal(Color.white, mat.color);
        // A second object placed on the player, with no ID and no mission target, still reacts to
        // E. It shares the same event, so used reaches 2.
        Make<InteractibleObject>("Bell").Set("OnInteract", onInteract).transform.position = player.transform.position;
        Engine.Frame();
        Press(KeyCode.E);
        Assert.Equal(2, used);
        // At z 9 the bell is 4 units away, which is out of reach again.
        player.transform.position = new Vector3(0, 0, 9);
        Engine.Frame();
        Assert.False(prompt.activeSelf);
    }

    [Fact] // J23
    public void CollectingEveryObjectOfTheAreaSendsItsSignalOnceAndTurnsItOff()
    {
        Game();
        var trail = Make<HelperTrail>("Trail").Set("marker", Obj("Marker"));
        // Built inactive so its ID, collider, mesh and object list are set before it starts.
        var area = Make<InteractibleArea>("Area", active: false).Set("OnEnterMessage", new PopupInfo());
        area.areaID = Id<AreaID>("Stars");
        area.gameObject.AddComponent<Collider>();
        var shape = area.gameObject.AddComponent<MeshRenderer>();
        // Two stars at x = 1 and x = -1, both 1 unit in front of the player.
        area.objects = new() { Star(area, 1), Star(area, -1) };
        // The area is the mission target with a null callback.
        MissionManager.nextTargetInteractionInfo = (area.areaID, null);
        area.gameObject.SetActive(true);
        Engine.Frame();
        Assert.True(shape.enabled);
        // Simulates the player's CharacterController entering the area's trigger. Entry forces the
        // helper trail off and hides the area's own mesh.
        area.gameObject.SendMessage("OnTriggerEnter", player.characterController);
        Assert.True(trail.ForceOff);
        Assert.False(shape.enabled);
        // Each E collects one star, so after the first press exactly one is still active and no
        // signal has gone out yet.
        Press(KeyCode.E);
        Assert.Single(area.objects, s => s.gameObject.activeSelf);
        Assert.Empty(signals);
        Press(KeyCode.E);
        // The area's signal comes only after the last star, and the area then turns itself off.
        Assert.Equal(new[] { "Stars" }, signals);
        Assert.False(area.gameObject.activeSelf);
        // A star whose parent is not an area still deactivates itself when used.
        var loose = Star(trail, 0);
        loose.Interact();
        Assert.False(loose.gameObject.activeSelf);
    }

    static CollectibleObject Star(Component area, float x)
    {
        var star = Make<CollectibleObject>("Star", area).Set("OnInteractPopupInfo", new PopupInfo());
        star.transform.position = new Vector3(x, 0, 1);
        Make<MeshRenderer>("Mesh", star);
        return star;
    }

    [Fact] // J24
    public void TalkingToTheTargetNpcTypesItsLinesAndTheChosenReplyThenGivesControlBack()
    {
        Game(SoundType.Dialogue);
        var id = Id<NPCID>("Mira");
        var node = ScriptableObject.CreateInstance<DialogueNode>();
        node.TargetID = id;
        node.dialogueLines = new() { new() { text = "Hi." }, new() { text = "Ready?", responses = new() { new() { playerAnswer = "Yes", NPCResponse = "Great!" }, new() { playerAnswer = "No", NPCResponse = "Oh." } } } };
        var npc = Make<DialogueNPC>("Mira", active: false);
        npc.npcID = id;
        npc.gameObject.AddComponent<Animator>();
        var bulb = Make<MeshRenderer>("LightBulb", npc).gameObject;
        // The NPC stands 2 units ahead, turned 180 degrees to face the origin, and the player
        // starts off to its side at (1, 0, 1).
        npc.transform.SetPositionAndRotation(new Vector3(0, 0, 2), Quaternion.Euler(0, 180, 0));
        npc.gameObject.SetActive(true);
        player.transform.position = new Vector3(1, 0, 1);
        var dialogue = GameManager.instance.mainUI.dialogueUi;
        // as a dialogue task of MissionManager sets it
        MissionManager.nextTargetInteractionInfo = (id, () => { MissionManager.nextTargetInteractionInfo = (null, null); dialogue.InitiateDialogue(node); });
        bool ended = false;
        dialogue.OnEndDialogue += () => ended = true;
        Engine.Frame();
        Assert.True(bulb.activeSelf);
        Assert.Equal("Talk to Mira", TextOf("PromptText"));
        // After E starts the dialogue, a forward axis is held to check that the player does not
        // move while talking.
        Press(KeyCode.E);
        Input.SetAxis("Vertical", 1);
        Engine.Frame();
        var placed = player.transform.position;
        // Starting the dialogue places the player 2 units from the NPC, to two decimals.
        Assert.Equal(2, (placed - npc.transform.position).magnitude, 2);
        Assert.Equal("Mira", TextOf("Speaker"));
        Assert.False(PlayerCamera.instance.enabled);
        // Waits up to 5 seconds for both lines to be typed out and the choices panel to appear.
        // The player has stayed where it was placed, despite the held axis.
        Assert.True(Engine.RunUntil(() => GameObject.Find("Choices"), 5));
        Near(placed, player.transform.position);
        Assert.False(prompt.activeSelf);
        Assert.Equal(("Ready?", "Yes", "No"), (TextOf("Line"), TextOf("Choice1Text"), TextOf("Choice2Text")));
        // Picking the first answer shows its NPC response as the next line.
        Click(GameObject.Find("Choice1").GetComponent<Button>());
        Assert.Equal("Great!", TextOf("Line"));
        // When the dialogue ends, the panel is gone, the camera and interaction are enabled again,
        // and the NPC's bulb is off because it is no longer the target.
        Assert.True(Engine.RunUntil(() => ended, 5));
        Assert.False(GameObject.Find("DialoguePanel"));
        Assert.True(PlayerCamera.instance.enabled && InteractionManager.instance.CanInteract);
        Assert.False(bulb.activeSelf);
        // The forward axis is still held, so movement resumes once control is back.
        Engine.RunFrames(5);
        Assert.True(player.transform.position.z > 0.1f);
    }

    [Fact] // J25
    public void AHotspotRestoresItsSavedItemAndThePanelClearsAndPlacesAnOwnedItem()
    {
        Game();
        // Saved data says the Desk hotspot holds the Bookcase, so only that item object is shown
        // at startup.
        var saved = new HotspotData { ID = "Desk", itemID = "Bookcase" };
        SaveLoadManager.data.characterData.miscData.hotspotDatas.Add(saved);
        var spot = Make<InteractibleHotspot>("Desk", active: false);
        spot.itemID = Id<ObjectID>("Desk");
        var sparkles = Make<ParticleSystem>("Sparkles", spot);
        spot.Set("ps", sparkles).Set("psObj", sparkles.gameObject).Set("col", spot.gameObject.AddComponent<Collider>());
        spot.items = new() { Make<ImageIcon>("Bookcase", spot, false).gameObject, Make<ImageIcon>("Lamp", spot, false).gameObject };
        spot.transform.position = new Vector3(0, 0, 1);
        var holder = Obj("Prefabs", active: false);
        var slot = Btn("Slot", holder);
        slot.gameObject.AddComponent<ItemSlotUI>().Set("img", slot.GetComponent<Image>()).Set("xImage", Make<Image>("X", slot, false));
        var panel = Make<RectTransform>("HotspotPanel", hud, false);
        var buttons = Make<RectTransform>("Buttons", panel);
        Make<HotspotUI>("Hotspot", hud).Set("basePanel", panel.gameObject).Set("buttonsParent", buttons).Set("text", Make<TextMeshProUGUI>("ItemName", panel)).Set("buttonPrefab", slot);
        spot.gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal((true, false), (spot.items[0].activeSelf, spot.items[1].activeSelf));
        Assert.Equal("Decorate", TextOf("PromptText"));
        Assert.Equal(40, sparkles.main.maxParticles);
        // E opens the panel with the current item's name and one slot, and input is disabled while
        // it is open.
        Press(KeyCode.E);
        Assert.Equal("Bookcase", TextOf("ItemName"));
        Assert.Equal(1, buttons.childCount);
        Assert.True(player.disableInput);
        // Clicking the slot of the placed item removes it, hides its object and clears the saved
        // itemID to an empty string.
        Click(buttons.GetChild(0).GetComponent<Button>());
        Assert.False(spot.items[0].activeSelf);
        Assert.Equal("", saved.itemID);
        // Escape closes the panel and gives back interaction and input.
        Press(KeyCode.Escape);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(InteractionManager.instance.CanInteract && !player.disableInput);
        Press(KeyCode.E);
        Assert.Equal(1, buttons.childCount);
        Click(buttons.GetChild(0).GetComponent<Button>());
        Assert.True(spot.items[0].activeSelf);
        Assert.Equal("Bookcase", saved.itemID);
        // The first entry comes before any click. Each click then adds "customized:" with the
        // hotspot's new item (empty after removal), followed by "clicked:" with the slot's item.
        Assert.Equal(new[] { "customized:Bookcase", "customized:", "clicked:Bookcase", "customized:Bookcase", "clicked:Bookcase" }, signals);
        // With Lamp owned, reopening shows a second slot. After clicking it, only that slot's X
        // image is active.
        SaveLoadManager.data.characterData.inventoryData.itemIDs.Add("Lamp");
        Press(KeyCode.Escape);
        Press(KeyCode.E);
        Click(buttons.GetChild(1).GetComponent<Button>());
        Assert.Equal(new[] { false, true }, buttons.GetComponentsInChildren<ItemSlotUI>().Select(b => b.xImage.gameObject.activeSelf));
    }

    [Fact] // J26
    public void NpcsWalkBetweenWaypointsAndIdleWhileCarsFlyAtFiftyMetres()
    {
        // A fixed seed makes the NPC's random waits and the car's path repeat from run to run.
        UnityEngine.Random.InitState(3);
        var npc = Make<MovingNPC>("Walker", active: false);
        npc.gameObject.AddComponent<NavMeshAgent>();
        var anim = npc.gameObject.AddComponent<Animator>();
        // Two waypoints 20 units apart on x. Tests check the NPC is within 0.1 of one at the start
        // and within 2 of one when idle.
        npc.points = new() { Vector3.zero, new Vector3(20, 0, 0) };
        npc.gameObject.SetActive(true);
        var car = Make<FlyingCar>("Car").transform;
        Engine.Frame();
        var start = car.position;
        // After its first frame the car flies at height 50, and it keeps that height while moving.
        Assert.Equal(50, start.y);
        float ToWaypoint() => npc.points.Min(p => (p - npc.transform.position).magnitude);
        Assert.True(ToWaypoint() < .1f);
        // Between 5 and 15 on x the NPC is walking between the waypoints, so isIdle is false.
        Assert.True(Engine.RunUntil(() => npc.transform.position.x is > 5 and < 15));
        Assert.False(anim.GetBool("isIdle"));
        Assert.True(Engine.RunUntil(() => anim.GetBool("isIdle")));
        Assert.True(ToWaypoint() < 2);
        Assert.Equal(50, car.position.y);
        Assert.NotEqual(start, car.position);
    }

    [Fact] // J27
    public void GatesNeedAllTheirKeysAndAutoActionsStoreAndSignalKeysThatFireTriggers()
    {
        SaveLoadManager.LoadGame(null);
        var data = SaveLoadManager.data;
        data.currentGameSessionData = new GameSessionData();
        // "met" is a permanent key, so gates and conditions naming it pass.
        data.characterData.Keys.Add("met");
        GameObject Activate(Component c) { c.gameObject.SetActive(true); return c.gameObject; }
        // Builds a ConditionalActivation with the given keys, activates it, and reports whether it
        // stays active. It stays active only when every key is held, so "met" plus "unmet" fails.
        bool Gate(params string[] keys) => Activate(Make<ConditionalActivation>("Gate", active: false).Set("activationConditions", keys.ToList())).activeSelf;
        Assert.False(Gate("met", "unmet"));
        Assert.True(Gate("met"));
        var fired = new List<string>();
        // Records its message into fired when that message is dispatched. With CheckOnAwake it
        // also fires on activation if the key is already stored, as "lamp" does below, while "met"
        // does not because its flag is off.
        OnMessageReceivedGameAction Trigger(string message, bool onAwake)
        {
            var action = new UnityEvent();
            action.AddListener(() => fired.Add(message));
            var trigger = Make<OnMessageReceivedGameAction>(message, active: false).Set("message", message).Set("Action", action);
            trigger.CheckOnAwake = onAwake;
            Activate(trigger);
            return trigger;
        }
        // When the condition key is held, or the condition is null, stores the key and dispatches
        // it. A permanent key goes to characterData.Keys, any other to the session's
        // missionSpecificKeys.
        void Auto(string key, string condition, bool permanent) => Activate(Make<ConditionalAutoGameAction>(key, active: false).Set("keyToTrigger", key).Set("condition", condition).Set("permanent", permanent));
        var door = Trigger("door", false);
        Auto("door", "met", true);
        Auto("bell", "unmet", false);
        Auto("lamp", null, false);
        Engine.Frame();
        // Only "door" fires: "bell" fails its condition, and "lamp" has no trigger yet.
        Assert.Equal(new[] { "door" }, fired);
        Assert.Equal((true, false), (data.characterData.Keys.Contains("door"), data.currentGameSessionData.missionSpecificKeys.Contains("door")));
        Assert.Equal(new[] { "lamp" }, data.currentGameSessionData.missionSpecificKeys);
        Trigger("lamp", true);
        Trigger("met", false);
        Assert.Equal(new[] { "door", "lamp" }, fired);
        // A destroyed trigger no longer receives the "door" message.
        Object.Destroy(door.gameObject);
        Engine.Frame();
        SignalControl.GameSignal.Dispatch("door");
        Assert.Equal(new[] { "door", "lamp" }, fired);
    }

    [Fact] // J28
    public void VerticalMovesHorizontalTurnsAndSpaceJumpsOnlyOnceTheJetpackIsUnlocked()
    {
        Game();
        var moved = 0;
        player.PlayerMoved += () => moved++;
        var session = SaveLoadManager.data.currentGameSessionData;
        Input.SetAxis("Vertical", 1);
        // Speed 4 for one second gives z of about 4, and the session's stored position follows the
        // player.
        Engine.RunSeconds(1);
        Assert.Equal(4, player.transform.position.z, 1);
        Assert.True(moved > 0);
        Assert.Equal(player.transform.position, session.PlayerPosition);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        // rotateSpeed 90 for one second turns the player to a yaw of 90, and the session's stored
        // rotation follows.
        Engine.RunSeconds(1);
        Assert.Equal(90, player.transform.eulerAngles.y, 1);
        Assert.Equal(player.transform.rotation, session.PlayerRotation);
        Input.SetAxis("Horizontal", 0);
        // Without the isJetpackUnlocked key, Space does not jump.
        Press(KeyCode.Space);
        Engine.RunSeconds(.3f);
        Assert.Equal(0, player.transform.position.y);
        SaveLoadManager.data.characterData.Keys.Add("isJetpackUnlocked");
        Press(KeyCode.Space);
        Engine.RunSeconds(.3f);
        Assert.True(player.transform.position.y > 1);
        Assert.True(Engine.RunUntil(() => player.transform.position.y == 0, 3));
        // Starting 1 unit up, a jump still rises above 1 and comes back to y 0.
        player.transform.position += Vector3.up;
        Press(KeyCode.Space);
        Engine.RunSeconds(.3f);
        Assert.True(player.transform.position.y > 1);
        Assert.True(Engine.RunUntil(() => player.transform.position.y == 0, 3));
        // During a location transition the session's stored position stops matching the player's.
        LocationManager.InTransition = true;
        Input.SetAxis("Vertical", 1);
        Engine.RunSeconds(.5f);
        Assert.NotEqual(player.transform.position, session.PlayerPosition);
    }

    [Fact] // J29
    public void TheUnlockSignalShowsTheJetpackWhichFliesUpAndDownAndDeploysOnALongFall()
    {
        Game(SoundType.ButtonJetpack);
        Button up = Btn("Up", hud), down = Btn("Down", hud), toggle = Btn("Toggle", hud);
        var jetpack = player.transform.Find("Jetpack");
        // Wired while inactive. jetpackForce 3 gives the height of about 3 after holding up for 1
        // second.
        Make<JetpackUI>("JetpackUI", hud, false).Set("jetpack", jetpack.GetComponents<MonoBehaviour>()[0]).Set("upButton", up).Set("downButton", down).Set("jetpackButton", toggle)
            .Set("jetpackForce", 3f).Set("timeToAutoToggle", 1f).Set("minHeightToToggleOff", .5f).gameObject.SetActive(true);
        // Before the unlock signal, the toggle button and the jetpack object stay hidden.
        Engine.RunFrames(61);
        Assert.False(toggle.gameObject.activeSelf || jetpack.gameObject.activeSelf);
        SignalControl.GameSignal.Dispatch("unlock:Jetpack");
        Assert.True(toggle.gameObject.activeSelf && jetpack.gameObject.activeSelf);
        Assert.Contains("isJetpackUnlocked", SaveLoadManager.data.characterData.Keys);
        Engine.RunSeconds(2);
        // The up button stays disabled until the jetpack is toggled on.
        Assert.False(up.interactable);
        Click(toggle);
        Assert.True(sfx.isPlaying && up.interactable);
        Hold(up, 1);
        Engine.RunSeconds(.5f);
        Assert.Equal(3, player.transform.position.y, 1);
        Assert.True(player.isFlying && jetpack.GetComponentInChildren<ParticleSystem>().emission.enabled);
        Assert.False(toggle.interactable);
        Hold(down, .5f);
        // After flying up and down, the training completion signal has been sent.
        Engine.RunSeconds(2.1f);
        Assert.Contains("completed-jetpack-training", signals);
        // With a flight constraint of maxHeight 2, holding up stops between 2 and 2.1.
        Make<JetpackFlightContraint>().Set("maxHeight", 2f);
        Hold(up, 1);
        Assert.InRange(player.transform.position.y, 2, 2.1f);
        Hold(down, 1);
        Assert.Equal(0, player.transform.position.y);
        Click(toggle);
        Assert.False(player.isFlying || up.interactable);
        // Dropped from height 40, the player starts flying on its own within 3 seconds, while
        // still above 10.
        player.transform.position = new Vector3(0, 40, 0);
        Assert.True(Engine.RunUntil(() => player.isFlying, 3));
        Assert.True(player.transform.position.y > 10);
        // With the key removed and extra JetpackUI copies made and one destroyed, another unlock
        // signal must still leave exactly one isJetpackUnlocked key.
        SaveLoadManager.data.characterData.Keys.Remove("isJetpackUnlocked");
        var gone = Object.Instantiate(hud.Find("JetpackUI").gameObject, hud);
        Object.Instantiate(gone, hud);
        Engine.Frame();
        Object.Destroy(gone);
        Engine.Frame();
        SignalControl.GameSignal.Dispatch("unlock:Jetpack");
        Assert.Single(SaveLoadManager.data.characterData.Keys, "isJetpackUnlocked");
    }

    /// <summary>
    /// Presses the HeldButton for the given seconds, releases it, then clicks, so the button's
    /// click handler also runs after the hold.
    /// </summary>
    static void Hold(Button b, float seconds)
    {
        var held = b.GetComponent<HeldButton>();
        held.OnPointerDown(Pointer);
        Engine.RunSeconds(seconds);
        held.OnPointerUp(Pointer);
        Click(b);
    }

    [Fact] // J30
    public void DraggingTurnsThePlayerAndTheCameraFollowsWithLagPitchLimitAndGround()
    {
        Game();
        var cam = PlayerCamera.instance.transform;
        Near(new Vector3(0, 1.5f, -10), cam.position);
        Input.SetMouseButton(0, true);
        // Mouse X 5 for 10 frames at sensitivity 1 turns the player to 50 degrees. The camera
        // trails by 1 to 30 degrees, within maxRotationDifference.
        Input.SetAxis("Mouse X", 5);
        Input.SetAxis("Mouse Y", 2);
        Engine.RunFrames(10);
        Assert.Equal(50, player.transform.eulerAngles.y, 1);
        Assert.InRange(Mathf.DeltaAngle(cam.eulerAngles.y, 50), 1, 30);
        // Mouse Y pitches the camera down to -12 degrees, and its height is kept between 0 and 0.1
        // above the ground.
        Assert.Equal(-12, Mathf.DeltaAngle(0, cam.eulerAngles.x), 1);
        Assert.InRange(cam.position.y, 0, .1f);
        Input.SetMouseButton(0, false);
        // After the drag ends, the camera catches up to the player's yaw of 50.
        Engine.RunSeconds(1);
        Assert.Equal(50, cam.eulerAngles.y, 1);
        // While the pointer is over UI, dragging does not turn the player.
        EventSystem.current.pointerOverUI = true;
        Input.SetMouseButton(0, true);
        Engine.RunFrames(5);
        Assert.Equal(50, player.transform.eulerAngles.y, 1);
        // With the avatar panel open, the camera moves to a point 1.2 up and 2.5 in front of the
        // player, in the player's frame.
        avatarPanel.SetActive(true);
        Engine.Frame();
        Near(player.transform.position + player.transform.rotation * new Vector3(0, 1.2f, 2.5f), cam.position);
    }

    [Fact] // J31
    public void AStepPlaysTheSoundOfTheFloorUnderThePlayerAtMostOncePerItsCooldown()
    {
        Game(SoundType.StepsSand, SoundType.StepsPianoStairs);
        // The ray starts at the player and uses layer mask 1, the Default layer.
        var steps = player.gameObject.AddComponent<FootstepSoundHandler>().Set("rayOrigin", player.transform).Set("layerMask", (LayerMask)1);
        var floor = Make<MeshCollider>("Floor").gameObject.AddComponent<Floor>().Set("floorType", FloorType.Sand);
        (floor.transform.position, floor.transform.localScale) = (new Vector3(0, -.55f, 0), new Vector3(10, 1, 10));
        // Waits the given time, asks for a step sound, and reports whether the 0.05 s clip is
        // playing.
        bool Step(float after)
        {
            Engine.RunSeconds(after);
            steps.PlayFootstepSound();
            return sfx.isPlaying;
        }
        // The first step on sand plays, and steps 0.1 and 0.15 seconds later don't. After the
        // floor changes to piano stairs, a step 0.25 seconds after the first one plays again.
        Assert.True(Step(0));
        Assert.False(Step(.1f));
        Assert.False(Step(.05f));
        floor.Set("floorType", FloorType.PianoStairs);
        Assert.True(Step(.1f));
        Assert.False(Step(1.5f));
        // With the floor moved away, the ray hits nothing and no sound plays. Moving the floor
        // back lets a step play again.
        floor.transform.position = new Vector3(20, -.55f, 0);
        Assert.False(Step(.6f));
        floor.transform.position = new Vector3(0, -.55f, 0);
        Assert.True(Step(.25f));
    }
}
