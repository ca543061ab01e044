/*
 * Covers the exercise layer: curriculum positions and progress, account logging of exercise
 * signals, the game console, cached video playback, catalog-driven scene loading, victory tokens,
 * screen helpers, the tutorial hand, input widgets, celebrations, the classroom shell, the unit
 * browser and the virtual list. Most helpers build a Unity hierarchy inactive, wire its fields by
 * name, then activate it, so whatever the components do on activation finds their children already
 * in place. Tests move time only through Engine frames, seconds and RunUntil. They observe results
 * through recorded signals, scene load state, animator states and files under dataPath. Shared
 * singletons such as SaveLoadManager.data and AudioManager.instance must be seeded before the
 * components that read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using ralriro.belterio.classroom;
using ralriro.belterio.db;
using ralriro.belterio.DTOs;
using ralriro.belterio.exercises;
using ralriro.belterio.generic;
using ralriro.belterio.interactions.objects;
using ralriro.belterio.lab;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using VirtualScrollView;
using VirtualScrollView.data;
using Xunit;

public class ExerciseTests : World
{
    /// <summary>
    /// The hovered list holds the GameObjects of the given components. Called with no arguments it
    /// is empty, which the drag tests use to mean a release over nothing.
    /// </summary>
    static PointerEventData Pointer(params Component[] hovered) =>
        new(EventSystem.current) { hovered = hovered.Select(c => c.gameObject).ToList() };

    /// <summary>
    /// Calls the Button's click handler directly instead of going through an EventSystem raycast. A
    /// Button that is not interactable ignores the click, so Click cannot trigger a locked control.
    /// </summary>
    static void Click(Component c) => c.GetComponent<Button>().OnPointerClick(Pointer());

    /// <summary>
    /// Mono at 100 samples per second, so the sample count is seconds times 100: Clip(60) gives
    /// 6000 samples, a 60-second clip, and Clip(0.5f) gives 50.
    /// </summary>
    static AudioClip Clip(float seconds) => AudioClip.Create("clip", (int)(seconds * 100), 1, 100, false);

    /// <summary>
    /// True only when a scene with this name is present and has finished loading. After an unload
    /// it reports false.
    /// </summary>
    static bool Loaded(string scene) => SceneManager.GetSceneByName(scene).isLoaded;

    /// <summary>
    /// Checks only the current state of the base layer (layer 0). A state the animator is still
    /// transitioning into does not count yet.
    /// </summary>
    static bool State(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    /// <summary>
    /// Lets the caller fill the new asset inside one expression, so nested curriculum trees can be
    /// written inline.
    /// </summary>
    static T Asset<T>(Action<T> fill) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        fill(asset);
        return asset;
    }

    /// <summary>
    /// Each call subscribes a fresh list that records every later GameSignal in dispatch order. The
    /// listener stays attached, so signals sent before the call are never in the list.
    /// </summary>
    static List<string> Signals()
    {
        var signals = new List<string>();
        SignalControl.GameSignal.AddListener(signals.Add);
        return signals;
    }

    static ExerciseSession Session(string name, params string[] ids) => Asset<ExerciseSession>(s =>
    {
        s.name = name;
        // Each id becomes one link. Id "V" is named "Video" and any other id "Game". The
        // exercise's DisplayName is the id itself, and only "B" is marked challenging, which is
        // why B alone shows a token mark in the console test.
        s.exercises.AddRange(ids.Select(id => new ExerciseSession.ExerciseLink { Name = id == "V" ? "Video" : "Game", exerciseID = id,
            exercise = Asset<Exercise>(e => (e.DisplayName, e.isChallengingExercise) = (id, id == "B")) }));
    });

    /// <summary>
    /// Seeds the save data with one session and makes it current before the manager is activated.
    /// The tree is level 0 with unit 0 holding sessions (A, V) and (B, D), and unit 1 holding one
    /// session (C).
    /// </summary>
    static ExerciseManager Curriculum()
    {
        SaveLoadManager.LoadGame(new GameData { gameSessionDatas = { new GameSessionData() } });
        SaveLoadManager.data.currentGameSessionData = SaveLoadManager.data.gameSessionDatas[0];
        var manager = Make<ExerciseManager>(active: false);
        manager.levels = new() { Asset<ExerciseLevel>(l => l.units.AddRange(new[] {
            Asset<ExerciseUnit>(u => u.sessions.AddRange(new[] { Session("U1-Session1", "A", "V"), Session("U1-Session2 (review)", "B", "D") })),
            Asset<ExerciseUnit>(u => u.sessions.Add(Session("U2-Session1", "C"))) })) };
        manager.gameObject.SetActive(true);
        return manager;
    }

    static AudioManager Audio()
    {
        // Sounds() runs before the manager exists. The four sources are attached as named
        // children, which is how Source finds them later.
        Sounds();
        var audio = Make<AudioManager>("Audio", active: false);
        foreach (var source in new[] { "themeSource", "sfxSource", "spellingSource", "repetitiveSource" })
            audio.Set(source, Make<AudioSource>(source, audio));
        audio.gameObject.SetActive(true);
        return audio;
    }

    /// <summary>
    /// Finds the source by child name under AudioManager.instance, so Audio() must have run first.
    /// </summary>
    static AudioSource Source(string name) => AudioManager.instance.transform.Find(name).GetComponent<AudioSource>();

    /// <summary>
    /// Builds a HUD with a video UI and a loading panel. The video panel starts inactive with a
    /// 16x9 render texture. The loading panel sits under an inactive "Prefabs" container, so it
    /// stays hidden and serves as the template the loading tests instantiate.
    /// </summary>
    static GameManager Game()
    {
        var game = Make<GameManager>(active: false);
        game.mainUI = Make<MainUI>("HUD", game);
        var ui = game.mainUI.videoUI = Make<VideoUI>("VideoUI", game.mainUI);
        var player = Make<VideoPlayer>("VideoPanel", ui, false);
        player.targetTexture = new RenderTexture(16, 9, 0);
        ui.Set("label", Make<TextMeshProUGUI>("Label", ui)).Set("close", Make<Button>("Close", ui))
            .Set("videoPanel", player.gameObject).Set("videoImage", Make<RawImage>("Image", player));
        var bar = game.mainUI.exerciseLoadingPanel = Make<ExerciseLoadingPanel>("Loading", Make<RectTransform>("Prefabs", game, false));
        Make<CanvasGroup>("Group", bar);
        var fill = Make<Image>("Fill", bar);
        fill.fillAmount = 0;
        // The fill starts at 0. The hide curve falls from 1 at time 0 to 0 at time 1 and is played
        // over 0.2 seconds.
        bar.Set("fillImages", new List<Image> { fill }).Set("hideTime", 0.2f)
            .Set("hideCurve", new AnimationCurve { keys = new[] { new Keyframe(0, 1), new Keyframe(1, 0) } });
        game.gameObject.SetActive(true);
        return game;
    }

    /// <summary>
    /// Writes a catalog whose keys are file names without extension:
    /// "Assets/Exercises/Math/Maze.unity" gets key "Maze" and keeps the full path as internalId,
    /// while "Quiz" is both key and id. It then loads the catalog and advances one frame. This is
    /// an instance method because dataPath belongs to the World fixture.
    /// </summary>
    void Catalog(params string[] ids)
    {
        var path = Path.Combine(dataPath, "catalog.json");
        File.WriteAllText(path, "{\"locations\":[" + string.Join(",", ids.Select(id =>
            $"{{\"key\":\"{Path.GetFileNameWithoutExtension(id)}\",\"internalId\":\"{id}\"}}")) + "]}");
        ExerciseSceneLoader.LoadCatalog(path);
        Engine.Frame();
    }

    /// <summary>
    /// Adds the Animator, the Button and an Image child before T, so T finds those siblings. The
    /// object is created inactive and callers activate it themselves.
    /// </summary>
    static T Piece<T>(string name, Component parent = null) where T : Component
    {
        var piece = Make<RectTransform>(name, parent, false);
        piece.gameObject.AddComponent<Animator>();
        piece.gameObject.AddComponent<Button>();
        Make<Image>("Image", piece);
        return piece.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// The camera renders into a width×height texture and the scaler starts at match 1. The
    /// screen-helper test shows that 4:3 switches the scaler to 0 and that 21:9 counts as wide. The
    /// object is returned inactive.
    /// </summary>
    static UIUtilities Utilities(int width, int height)
    {
        var ui = Make<UIUtilities>("UI", active: false);
        Make<Camera>("Camera", ui).targetTexture = new RenderTexture(width, height, 0);
        Make<CanvasScaler>("Canvas", ui).matchWidthOrHeight = 1;
        return ui;
    }

    static ChallengingExercisePanel Tokens()
    {
        var panel = Make<ChallengingExercisePanel>("Tokens", active: false);
        // Three tokens, each pointing at its own image and holding a miss sprite. The panel is
        // activated only after every token is wired.
        panel.Set("tokens", Enumerable.Range(0, 3).Select(i => Make<Image>("Token" + i, panel))
            .Select(image => image.gameObject.AddComponent<Token>().Set("tokenImage", image).Set("missSprite", new Sprite())).ToList());
        panel.gameObject.SetActive(true);
        return panel;
    }

    /// <summary>
    /// Cells are 300x40 from an inactive template, and the viewport is 120 high. Three cells with
    /// gaps of 10 cover it: rows at 0–40, 50–90 and 100–140. The content pivot is at the top, so a
    /// positive y scrolls down the list.
    /// </summary>
    static VirtualList List()
    {
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var cell = Make<RectTransform>("Cell", prefabs.transform);
        cell.sizeDelta = new Vector2(300, 40);
        cell.gameObject.AddComponent<ExerciseCell>().Set("label", Make<TextMeshProUGUI>("Label", cell))
            .Set("icon", Make<Image>("Icon", cell)).Set("button", cell.gameObject.AddComponent<Button>());
        var list = Make<VirtualList>("List", active: false);
        list.viewport = Make<RectTransform>("Viewport", list);
        list.viewport.sizeDelta = new Vector2(300, 120);
        list.content = Make<RectTransform>("Content", list.viewport);
        list.content.pivot = new Vector2(0.5f, 1);
        list.settings = new VirtualListSettings { cellPrefab = cell.gameObject, padding = 10 };
        list.gameObject.SetActive(true);
        return list;
    }

    /// <summary>
    /// Orders cells from top to bottom by their y position. Recycling reuses cells without keeping
    /// sibling order, so sibling order cannot be trusted.
    /// </summary>
    static ExerciseCell[] Rows(VirtualList list) =>
        list.content.GetComponentsInChildren<ExerciseCell>().OrderByDescending(c => ((RectTransform)c.transform).anchoredPosition.y).ToArray();

    static string Label(Component cell) => cell.GetComponentInChildren<TMP_Text>().text;

    /// <summary>
    /// Positions are (level, unit, session, exercise) tuples. A unit maps to -1 for the parts below
    /// it, so the second unit of level 0 is (0, 1, -1, -1).
    /// </summary>
    [Fact] // J52
    public void CurriculumMapsAssetsToPositionsAndProgressDecidesCompletion()
    {
        var manager = Curriculum();
        var unit = manager.levels[0].units[0];
        Assert.Equal((0, 1, -1, -1), manager.GetIndex(manager.levels[0].units[1]));
        Assert.Equal((0, 0, 1, 1), manager.GetIndex(unit.sessions[1].exercises[1]));
        // Setting a session's index lands on its first exercise, (0, 0, 1, 0). It also stores 1 as
        // the current session id in the save data.
        manager.SetIndex(manager.GetIndex(unit.sessions[1]));
        Assert.Equal((0, 0, 1, 0), manager.CurrentIndex);
        Assert.Equal(1, SaveLoadManager.data.gameSessionDatas[0].consoleData.currentSessionID);
        Assert.True(manager.isActive((0, 0, 1, 0)));
        // Completion follows the current position. Exercise (0, 0, 0, 1), which comes before it,
        // is complete. The current exercise, a later unit and a later level are not.
        Assert.True(manager.isCompleted((0, 0, 0, 1)));
        Assert.False(manager.isCompleted((0, 0, 1, 0)) || manager.isCompleted((0, 1, 0, 0)) || manager.isCompleted((1, 0, 0, 0)));
    }

    [Fact] // J53
    public void ExerciseSignalsAreStoredWithTheSignedInAccount()
    {
        // Signs in against the simulated server and stores the access token first, so the
        // dispatched signals can be logged under that account.
        StartServer();
        Make<ServerControl>();
        var handler = ServerControl.handler;
        handler.POST(handler.URL("/signin"), new LoginData("player@example.com", "password123").ToBytes(),
            null, bytes => ServerControl.AccessToken = bytes.ToObject<LoginResponse>().access_token);
        Engine.Settle();
        Curriculum();
        SaveLoadManager.data.currentGameSessionData.consoleData.currentExerciseRating = 2;
        // "teleported" leaves no entry, so only three records are expected. Only the completion
        // record carries the rating of 2 set above, while start and reload records have an empty
        // rating.
        foreach (var signal in new[] { "exercise_started:A", "exercise_reloaded:A", "teleported", "exercise_completed:A" })
        {
            SignalControl.GameSignal.Dispatch(signal);
            Engine.Settle();
        }
        // Reads the exercise log of the first account in accounts.json, flattened to "event id
        // rating" strings.
        var log = JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "accounts.json")))[0]["exercises"].AsArray()
            .Select(e => $"{e["event"]} {e["id"]} {e["rating"]}");
        Assert.Equal(new[] { "start A ", "reload A ", "finish A 2" }, log);
    }

    [Fact] // J54
    public void ConsoleListsTheUnitsSessionsAndOpensThePickedTile()
    {
        // The current position is the first exercise of the second session, B. Only B is in the
        // catalog, and V.mp4 exists, so both tile kinds can be opened.
        Curriculum().SetIndex((0, 0, 1, 0));
        Catalog("B");
        File.WriteAllBytes(Path.Combine(dataPath, "V.mp4"), new byte[1]);
        var sfx = Sounds(SoundType.GameConsole).sfx;
        var video = Game().mainUI.videoUI;
        // Disabled so that disableInput changes only through the console.
        Make<PlayerController>().enabled = false;
        var signals = Signals();
        // Inactive container holding the tile and slot templates, so the templates never appear
        // themselves.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var tile = Make<ExerciseButtonUI>("Tile", prefabs.transform);
        tile.Set("title", Make<TextMeshProUGUI>("Title", tile)).Set("gameImage", Make<Image>("Icon", tile))
            .Set("button", tile.gameObject.AddComponent<Button>()).Set("lockImage", Make<RectTransform>("Lock", tile).gameObject)
            .Set("tickImage", Make<RectTransform>("Tick", tile).gameObject).Set("tokenImage", Make<RectTransform>("Token", tile, false).gameObject);
        var slot = Make<SessionSlotUI>("Slot", prefabs.transform);
        slot.Set("exerciseButtonPrefab", tile).Set("exercisesLayout", Make<RectTransform>("Tiles", slot)).Set("title", Make<TextMeshProUGUI>("Title", slot));
        var console = Make<GameConsoleUI>("Console", active: false);
        var panel = Make<RectTransform>("Panel", console, false);
        var units = Make<RectTransform>("Units", console);
        Make<Toggle>("Unit1", units);
        // The second unit toggle, which should be locked while progress is still in unit 1.
        var later = Make<Toggle>("Unit2", units);
        console.Set("basePanel", panel.gameObject).Set("sessionPrefab", slot).Set("sessionsParent", Make<RectTransform>("Sessions", panel))
            .Set("unitButtonsLayout", units).gameObject.SetActive(true);
        // An interactable entry whose item id is "game_console". Interacting with it dispatches
        // that id and opens the console.
        var entry = Make<ExerciseEntry>("Entry", active: false).Set("OnInteract", new UnityEvent());
        entry.itemID = Asset<ObjectID>(id => id.name = "game_console");
        entry.gameObject.SetActive(true);
        Engine.Frame();

        entry.Interact();
        Engine.Frame();
        // Opening the console blocks player input, plays the console sound and leaves the
        // unreached unit toggle non-interactable.
        Assert.True(console.isOpen && PlayerController.instance.disableInput && sfx.isPlaying && !later.interactable);
        // Slot titles come from the session's position, "Session 1" and "Session 2", not from
        // asset names such as "U1-Session2 (review)".
        Assert.Equal(new[] { "Session 1", "Session 2" }, panel.GetComponentsInChildren<SessionSlotUI>().Select(s => s.transform.Find("Title").GetComponent<TMP_Text>().text));
        var tiles = panel.GetComponentsInChildren<ExerciseButtonUI>().ToDictionary(t => Label(t));
        // Joins the names of the active marks, so one tile can report several marks at once.
        string Marks(string id) => string.Concat(new[] { "Tick", "Lock", "Token" }.Where(m => tiles[id].transform.Find(m).gameObject.activeSelf));
        // A and V lie before the current position and are ticked. B is current and challenging, so
        // it shows a token. D lies ahead and is locked.
        Assert.Equal(new[] { "Tick", "Tick", "Token", "Lock" }, new[] { "A", "V", "B", "D" }.Select(Marks));

        // V is already completed, so within two frames its video UI is open and its close button
        // usable.
        Click(tiles["V"]);
        Engine.RunFrames(2);
        Assert.True(video.isOpen && video.transform.Find("Close").GetComponent<Button>().interactable);
        // Clicking B loads its catalog scene within three frames. Each tile click also dispatches
        // exercise_started with that tile's id.
        Click(tiles["B"]);
        Engine.RunFrames(3);
        Assert.True(Loaded("B"));
        Assert.Equal(new[] { "game_console", "exercise_started:V", "exercise_started:B" }, signals);
        // Closing the console gives input back to the player.
        console.Close();
        Assert.False(console.isOpen || PlayerController.instance.disableInput);
    }

    [Fact] // J55
    public void VideoIsDownloadedOnceAndUnlocksCloseWhenPlayed()
    {
        StartServer();
        // The source video under dataPath. persistentDataPath is redirected to a cache folder so
        // the copied file can be checked there.
        var asset = Path.Combine(dataPath, "Song.mp4");
        File.WriteAllBytes(asset, new byte[] { 1, 2, 3 });
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(dataPath, "cache")).FullName;
        // Music plays beforehand, so the test can see the video stop it and the close button
        // restart it.
        var music = Sounds(SoundType.Music).music;
        music.clip = Clip(60);
        music.Play();
        var video = Game().mainUI.videoUI;
        var player = video.GetComponentInChildren<VideoPlayer>(true);
        var close = video.transform.Find("Close").GetComponent<Button>();
        // A one-second length lets playback end quickly and unlock the close button.
        player.length = 1;
        var signals = Signals();

        // Opening with false keeps the close button locked and the music stopped until the video
        // has played.
        video.Open("Song", false);
        Assert.True(video.isOpen);
        Assert.False(close.interactable || music.isPlaying);
        Assert.True(Engine.RunUntil(() => close.interactable));
        // The player reads the cached copy, which keeps the source bytes unchanged.
        Assert.Equal(Path.Combine(Application.persistentDataPath, "Song.mp4"), Path.GetFullPath(player.url));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(player.url));
        Click(close);
        Assert.False(video.isOpen);
        Assert.True(music.isPlaying);
        Assert.Equal(new[] { "exercise_started:Song", "exercise_completed:Song" }, signals);

        // With the source deleted, reopening with true still opens from the cache and unlocks
        // close at once. The latest signal is a new start.
        File.Delete(asset);
        video.Open("Song", true);
        Assert.True(close.interactable);
        Assert.Equal("exercise_started:Song", signals.Last());
    }

    [Fact] // J56
    public void ExerciseScenesLoadFromTheCatalogAndReloadReportsIt()
    {
        // Three entries. Only the one under Assets/Exercises/Math ends up grouped, as Math → Maze.
        // The "Unit 3" path and the bare "Quiz" id are left out of the groups.
        Catalog("Assets/Exercises/Math/Maze.unity", "Assets/Exercises/Unit 3/Old.unity", "Quiz");
        var signals = Signals();
        var loaded = false;
        // Maze is loaded alongside Main, which stays loaded, and the callback fires within one
        // frame.
        ExerciseSceneLoader.LoadScene("Maze", () => loaded = true);
        Engine.Frame();
        Assert.True(loaded && Loaded("Maze") && Loaded("Main"));
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Maze"));
        // Created in the now-active Maze scene, so a reload must destroy it.
        var piece = new GameObject("Piece");
        // The reload clears the scene within a frame, has Maze back within three more frames and
        // dispatches exercise_reloaded exactly once.
        ExerciseSceneLoader.ReloadScene();
        Engine.Frame();
        Assert.False(piece);
        Engine.RunFrames(3);
        Assert.True(Loaded("Maze"));
        Assert.Equal(new[] { "exercise_reloaded:Maze" }, signals);
        ExerciseSceneLoader.UnloadScene(() => loaded = false);
        Engine.Frame();
        Assert.False(loaded || Loaded("Maze"));
        Dictionary<string, List<string>> groups = null;
        ExerciseSceneLoader.GetAddressablesByGroup(g => groups = g);
        Assert.Equal(("Math", "Maze"), (groups.Single().Key, groups["Math"].Single()));

        var hud = Game().mainUI;
        // An instance of the loading panel template placed under the HUD.
        var bar = UnityEngine.Object.Instantiate(hud.exerciseLoadingPanel, hud.transform);
        var fill = bar.GetComponentInChildren<Image>();
        bar.Show();
        Engine.RunSeconds(5);
        // While the panel is not completed, five seconds of progress stay between 0.1 and 0.89.
        Assert.InRange(fill.fillAmount, 0.1f, 0.89f);
        bar.isCompleted = true;
        Engine.RunSeconds(2);
        Assert.Equal(1f, fill.fillAmount);
        // Unity's bool conversion is false for a destroyed object. Once completed, the panel fills
        // to 1 and removes itself within two seconds.
        Assert.False(bar);
        // The transition creates a loading panel under the HUD straight away. The scene only
        // arrives on the next frame, and the panel is marked completed at that point.
        LocationManager.TransitToExercise("Maze");
        bar = hud.GetComponentInChildren<ExerciseLoadingPanel>();
        Assert.False(bar.isCompleted || Loaded("Maze"));
        Engine.Frame();
        Assert.True(bar.isCompleted && Loaded("Maze"));
        Engine.RunSeconds(2);
        Assert.False(bar);

        // The picker builds one button per catalog group. Clicking a group shows a panel child
        // named after the group, holding one button per scene key.
        var picker = Make<testaddressablesloader>("Picker", active: false);
        picker.gameObject.AddComponent<Camera>();
        var (panel, layout, back) = (Make<RectTransform>("Panel", picker), Make<RectTransform>("Groups", picker), Make<Button>("Back", picker));
        var button = Make<Button>("Button", picker);
        Make<TextMeshProUGUI>("Label", button);
        picker.Set("buttonPrefab", button).Set("layoutPrefab", Make<RectTransform>("Layout", picker)).Set("basePanel", panel).Set("baseLayout", layout)
            .Set("backButton", back).gameObject.SetActive(true);
        Engine.Frame();
        var groupButton = layout.GetComponentsInChildren<Button>().Single();
        Assert.Equal("Math", groupButton.GetComponentInChildren<TMP_Text>().text);
        Click(groupButton);
        Assert.Equal("Maze", panel.Find("Math").GetComponentsInChildren<Button>().Single().name);
        // Loading a catalog file that does not exist leaves the previously loaded groups in place.
        ExerciseSceneLoader.LoadCatalog(Path.Combine(dataPath, "missing.json"));
        Engine.Frame();
        ExerciseSceneLoader.GetAddressablesByGroup(g => groups = g);
        Assert.Equal("Maze", groups["Math"].Single());
    }

    [Fact] // J57
    public void VictoryShowsTheResultAndOnlyACleanRunEarnsTokens()
    {
        Curriculum();
        Catalog("Maze");
        Game();
        var signals = Signals();
        Utilities(16, 9).gameObject.SetActive(true);
        var victory = Make<VictoryPanel>("Victory", active: false);
        // Each entry is a star object that holds its own poof particle child.
        var stars = Enumerable.Range(0, 3).Select(i => Make<ParticleSystem>("Poof", Make<RectTransform>("Star" + i, victory)).transform.parent.gameObject).ToList();
        var (restart, exit) = (Piece<CustomButton>("Restart", victory), Piece<CustomButton>("Exit", victory));
        var text = Make<TextMeshProUGUI>("Text", victory);
        victory.Set("stars", stars).Set("directionalConfettiParticles", new List<ParticleSystem>()).Set("confettiParticles", Make<ParticleSystem>("Confetti", victory))
            .Set("starPoofParticles", Make<ParticleSystem>("StarPoof", victory)).Set("glowParticles", Make<ParticleSystem>("Glow", victory))
            .Set("VictoryAnim", victory.gameObject.AddComponent<Animator>()).Set("source", victory.gameObject.AddComponent<AudioSource>())
            .Set("challengingExerciseText", text).Set("restartButton", restart).Set("exitButton", exit);
        // The victory children are activated before the panel, so the panel starts with every
        // piece active.
        foreach (Transform child in victory.transform) child.gameObject.SetActive(true);
        victory.gameObject.SetActive(true);
        restart.btn.onClick.AddListener(victory.Restart);
        exit.btn.onClick.AddListener(victory.ExitExercise);

        var tokens = Tokens();
        // Entering the exercise and waiting two frames loads it. After that, victory can exit or
        // restart it.
        LocationManager.TransitToExercise("Maze");
        Engine.RunFrames(2);
        // One mistake. The miss sprite lands on the last token first, so only Token2 gets a
        // sprite.
        tokens.RemoveToken();
        Assert.Equal(new[] { false, false, true }, tokens.GetComponentsInChildren<Image>().Select(i => i.sprite != null));
        // With a mistake, the result text asks for a replay and no tokens are awarded.
        UIUtilities.instance.OnGameCompleted();
        Assert.Equal("Only a few mistakes! \n Play again to win tokens!", text.text);
        // Stars appear over time: none after one second, and the third star plus a usable exit
        // button after eight seconds.
        Engine.RunSeconds(1);
        Assert.False(stars[0].activeSelf);
        Engine.RunSeconds(7);
        Assert.True(stars[2].activeSelf && exit.btn.interactable);
        // Exiting unloads Maze, dispatches exercise_completed, leaves the server token amount at 0
        // and records rating 1.
        Click(exit);
        Engine.RunFrames(2);
        Assert.Equal("exercise_completed:Maze", signals.Last());
        Assert.False(Loaded("Maze"));
        Assert.Equal((0, 1), (ServerSimulator.tokenAmount, ExerciseManager.instance.data.currentExerciseRating));

        LocationManager.TransitToExercise("Maze");
        Engine.RunFrames(2);
        // A fresh token panel with no misses, so this run is clean.
        Tokens();
        UIUtilities.instance.OnGameCompleted();
        Assert.Equal("You won 3 tokens!", text.text);
        Engine.RunSeconds(8);
        // After a clean run, restart reloads Maze. The server now holds 3 tokens and the rating is
        // 0.
        Click(restart);
        Engine.RunFrames(3);
        Assert.Equal("exercise_reloaded:Maze", signals.Last());
        Assert.True(Loaded("Maze"));
        Assert.Equal((3, 0), (ServerSimulator.tokenAmount, ExerciseManager.instance.data.currentExerciseRating));
    }

    [Fact] // J58
    public void ScreenHelpersFitTheAspectPauseInputAndSpawnParticles()
    {
        // The event system whose enabled flag PauseInteraction switches off and on.
        var events = Make<EventSystem>();
        // At 4:3 the screen is not wide. The scaler match drops to 0, and the background gets an
        // AspectRatioFitter set to envelope its parent.
        var narrow = Utilities(4, 3);
        var background = Make<Image>("Background", narrow);
        narrow.Set("backgroundImage", background).gameObject.SetActive(true);
        Assert.False(narrow.isWideScreen);
        Assert.Equal(0, narrow.GetComponentInChildren<CanvasScaler>().matchWidthOrHeight);
        Assert.Equal(AspectRatioFitter.AspectMode.EnvelopeParent, background.GetComponent<AspectRatioFitter>().aspectMode);

        // Inactive container for the wide-screen background and foreground templates.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var screen = Make<RectTransform>("Game Screen");
        Make<Image>("Content", screen);
        var wide = Utilities(21, 9);
        wide.backgroundWideScreen = Make<Image>("Back", prefabs.transform).gameObject;
        wide.foregroundWideScreen = Make<Image>("Front", prefabs.transform).gameObject;
        wide.gameObject.SetActive(true);
        Assert.True(wide.isWideScreen);
        // At 21:9 both templates are cloned under "Game Screen" after its existing Content image,
        // hence the "(Clone)" names and the order.
        Assert.Equal(new[] { "Content", "Back(Clone)", "Front(Clone)" }, screen.GetComponentsInChildren<Image>().Select(i => i.name));

        // Disables the event system for one second, then turns it back on.
        wide.PauseInteraction(1);
        Engine.Frame();
        Assert.False(events.enabled);
        Engine.RunSeconds(1.1f);
        Assert.True(events.enabled);
        var sparks = Make<ParticleSystem>("Sparks");
        // Spawns and plays a clone at the given position. The source system itself is left
        // stopped.
        wide.SpawnParticles(sparks, new Vector3(1, 2, 3));
        var spawned = UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Single(p => p != sparks);
        Assert.True(spawned.isPlaying && !sparks.isPlaying);
        Assert.Equal(new Vector3(1, 2, 3), spawned.transform.position);
    }

    [Fact] // J59
    public void IdleHandPlaysItsChainUntilAPressHidesIt()
    {
        // The hand carries the animator whose states the commands drive.
        var hand = new GameObject("Hand", typeof(Animator), typeof(TutorialCursor)).transform;
        var sequence = Make<RectTransform>("Sequence");
        var popIn = Make<PopInCommand>("PopIn", sequence);
        var teleport = Make<TeleportCommand>("Teleport", sequence);
        teleport.transform.position = new Vector3(100, 50, 0);
        var (drag, release) = (Make<DragCommand>("Drag", sequence), Make<DragCommand>("Release", sequence));
        release.isReleased = true;
        var popOut = Make<PopOutCommand>("PopOut", sequence);
        (popIn.nextCommand, teleport.nextCommand, drag.nextCommand, release.nextCommand, popOut.nextCommand) = (teleport, drag, release, popOut, popIn);
        // With a two-second idle timer, the hand may appear after two seconds without input.
        var tutorial = Make<TutorialManager>("Tutorial", active: false).Set("sequences", new List<GameObject> { sequence.gameObject }).Set("idleTimer", 2f);
        tutorial.gameObject.SetActive(true);

        tutorial.EnterIdle();
        Engine.RunSeconds(3);
        tutorial.RunTutorial(0, true);
        // Holding the mouse button keeps the tutorial disabled through three seconds of idling.
        Input.SetMouseButton(0, true);
        Engine.RunSeconds(3);
        Assert.False(tutorial.isEnabled);
        // After release, the hand reaches Begin Drag within four seconds, standing at the teleport
        // target.
        Input.SetMouseButton(0, false);
        Assert.True(Engine.RunUntil(() => State(hand, "Begin Drag"), 4));
        Assert.True(tutorial.isEnabled);
        Assert.Equal(teleport.transform.position, hand.position);
        Assert.True(Engine.RunUntil(() => State(hand, "Release Drag")));
        // A press during Release Drag requests PopOut and disables the tutorial. The animator
        // stays in Release Drag while the press is held.
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Assert.True(hand.GetComponent<Animator>().GetBool("PopOut"));
        Engine.RunSeconds(2);
        Assert.False(tutorial.isEnabled);
        Assert.True(State(hand, "Release Drag"));

        // Releasing again re-enables the tutorial within three seconds. DisableTutorial then
        // deactivates its object after about a second.
        Input.SetMouseButton(0, false);
        Assert.True(Engine.RunUntil(() => tutorial.isEnabled, 3));
        tutorial.DisableTutorial();
        Engine.RunSeconds(1.1f);
        Assert.False(tutorial.gameObject.activeSelf);
    }

    [Fact] // J60
    public void ButtonsSpeakAndAnimateAndPiecesReportWhereTheyAreDropped()
    {
        // Audio() provides the spelling source that plays the word's clip.
        Audio();
        var word = Piece<CustomButton>("Word");
        word.audioClip = Clip(1);
        word.gameObject.SetActive(true);
        var anim = word.GetComponent<Animator>();
        word.OnPointerEnter(Pointer());
        Click(word);
        word.PlayWrongAnswerAnim();
        // Hover sets Highlighted and the click plays the clip. A wrong answer keeps the button
        // usable, while a correct answer makes it non-interactable.
        Assert.True(Source("spellingSource").isPlaying && anim.GetBool("Highlighted") && anim.GetBool("WrongAnswer") && word.btn.interactable);
        word.PlayCorrectAnswerAnim();
        Assert.True(anim.GetBool("CorrectAnswer") && !word.btn.interactable);

        var events = new List<string>();
        var dots = new[] { Piece<dotButton>("Dot1"), Piece<dotButton>("Dot2") };
        // The drag callbacks are static, so they are shared by every dot. The "?." lets the end
        // and over callbacks receive null.
        foreach (var d in dots) d.gameObject.SetActive(true);
        (dotButton.onBeginDrag, dotButton.onDragged, dotButton.onDragEnd) =
            (d => events.Add("begin " + d.name), d => events.Add("over " + d?.name), d => events.Add("end " + d?.name));
        dots[0].OnBeginDrag(Pointer(dots[0]));
        // The dragged dot itself is also hovered, yet the over callback reports Dot2, the other
        // dot. Ending over nothing reports null, which shows up as "end ".
        dots[0].OnDrag(Pointer(dots[0], dots[1]));
        dots[0].OnEndDrag(Pointer());

        var (drop, drag) = (Piece<DropObject>("Basket"), Piece<DragObject>("Apple"));
        drag.playArea = Make<RectTransform>("Area");
        drag.transform.position = new Vector3(10, 0, 0);
        drop.gameObject.SetActive(true);
        drag.gameObject.SetActive(true);
        // Lets the pieces run their activation code before the drag starts, capturing the start
        // position (10, 0, 0).
        Engine.Frame();
        (drag.dragged, drag.dragEnd) = ((d, o) => events.Add("over " + o.name), (d, o) => events.Add("end " + o?.name));
        drag.OnBeginDrag(Pointer());
        // Starting a drag highlights the drop target. Each drag step moves the piece to the
        // pointer position.
        Assert.True(drop.isHighlighted);
        drag.OnDrag(new PointerEventData(EventSystem.current) { position = new Vector2(50, 20), hovered = { drop.gameObject } });
        Assert.Equal(new Vector3(50, 20, 0), drag.transform.position);
        drag.OnEndDrag(Pointer(drop));
        // Releasing over the basket clears the highlight, returns the basket to Normal and moves
        // the piece back to its start within half a second.
        Assert.False(drop.isHighlighted);
        Assert.True(drop.GetComponent<Animator>().GetBool("Normal"));
        Engine.RunSeconds(0.5f);
        Assert.Equal(new Vector3(10, 0, 0), drag.transform.position);
        Assert.Equal(new[] { "begin Dot1", "over Dot2", "end ", "over Basket", "end Basket" }, events);

        // Press and release are reported once each. A press on a non-interactable button adds
        // nothing, and Skip(5) drops the five drag events recorded earlier.
        var held = Make<Button>("Jet").gameObject.AddComponent<HeldButton>();
        (held.OnPress, held.OnRelease) = (() => events.Add("press"), () => events.Add("release"));
        held.OnPointerDown(Pointer());
        held.OnPointerUp(Pointer());
        held.GetComponent<Button>().interactable = false;
        held.OnPointerDown(Pointer());
        Assert.Equal(new[] { "press", "release" }, events.Skip(5));
    }

    [Fact] // J61
    public void RainbowAndHeroCelebrateForAWhile()
    {
        Audio();
        var rainbow = Make<Rainbow>("Rainbow", active: false);
        rainbow.gameObject.AddComponent<Animator>();
        var star = Make<RectTransform>("Star", rainbow, false).gameObject;
        foreach (var effect in new[] { "ConfettiRain", "Magic", "CloudDustLeft", "CloudDustRight" })
            rainbow.Set(effect, Make<ParticleSystem>(effect, rainbow));
        // The star starts inactive, so its activation shows that the rainbow spawned.
        rainbow.Set("clip", Clip(1)).Set("star", star).gameObject.SetActive(true);
        bool Playing(string effect) => rainbow.transform.Find(effect).GetComponent<ParticleSystem>().isPlaying;

        // The rainbow shows the star, plays the clip on the sfx source and holds Spawn Rainbow.
        // After the two seconds it switches to Despawn and hides the star shortly after.
        rainbow.SpawnRainbow(2);
        Assert.True(star.activeSelf && Source("sfxSource").isPlaying && State(rainbow, "Spawn Rainbow"));
        Engine.RunSeconds(2.1f);
        Assert.True(star.activeSelf && State(rainbow, "Despawn Rainbow"));
        Engine.RunSeconds(0.3f);
        Assert.False(star.activeSelf);
        // Confetti rain pairs with the left cloud dust and magic with the right, and each is
        // started only by its own call.
        rainbow.SpawnConfettiRain();
        Assert.True(Playing("ConfettiRain") && Playing("CloudDustLeft") && !Playing("Magic"));
        rainbow.SpawnMagic();
        Assert.True(Playing("Magic") && Playing("CloudDustRight"));

        var hero = Make<HeroObject>("Hero", active: false);
        hero.gameObject.AddComponent<Animator>();
        var (face, excited) = (Make<Image>("Face", hero), Make<Image>("Excited", hero));
        hero.Set("faceDefault", face).Set("faceExcited", excited).gameObject.SetActive(true);
        // After one frame the hero is at Start Position with the default face showing.
        Engine.Frame();
        Assert.True(State(hero, "Start Position") && face.enabled && !excited.enabled);
        hero.PlayEnterAnim();
        Assert.True(State(hero, "Enter"));
        hero.PlayHeroExcited();
        // The excited faces swap in about 1.4 seconds after the call, and the default face is back
        // by 1.6 seconds.
        Engine.RunSeconds(1.4f);
        Assert.True(State(hero, "Excited") && excited.enabled && !face.enabled);
        Engine.RunSeconds(0.2f);
        Assert.True(face.enabled && !excited.enabled);
    }

    [Fact] // J62
    public void ClassroomShellRunsTheGameRecordsMistakesAndLeavesOnEscape()
    {
        Curriculum();
        Catalog("Classroom");
        Game();
        LocationManager.TransitToExercise("Classroom");
        Engine.RunFrames(2);
        // Recorded after the transition, so the entry signal is not counted and only the exit
        // signal remains.
        var signals = Signals();
        var classroom = Make<Main3DControl>("Classroom", active: false);
        // Five buttons wired by name. quitMini is shown while the shell waits to start, hidden
        // while the game runs and shown again on the end screen.
        foreach (var button in new[] { "quit", "petGame", "labGame", "multiGame", "quitMini" })
            classroom.Set(button, Make<Button>(button, classroom));
        classroom.gameObject.SetActive(true);

        var shell = Make<MainControl>("Shell", active: false);
        var start = shell.startGame = Make<StartGame>("Start", shell);
        start.startGame = start.gameObject.AddComponent<Button>();
        shell.gameScreen = Make<RectTransform>("Screen", shell, false);
        var game = Make<LabGame>("Lab", shell.gameScreen);
        var bottle = Make<DragBottle>("Bottle", game);
        (bottle.group, bottle.answer, bottle.particles) = (Make<CanvasGroup>("Group", bottle), Make<TextMeshProUGUI>("Word", bottle), new GameObject("Particles"));
        var target = Make<DropBottle>("Target", game, false);
        (target.liquid, target.prompt, target.targetRect) = (Make<Image>("Liquid", target), Make<TextMeshProUGUI>("Prompt", target), Make<RectTransform>("Rect", target));
        target.gameObject.SetActive(true);
        (game.bottles, game.dropsTargets, game.wrongParticles) = (new[] { bottle }, new[] { target }, Make<RectTransform>("Wrong", game, false));
        shell.game = game;
        shell.endScreen = Make<EndScreen>("End", shell, false);
        shell.endScreen.playAgain = shell.endScreen.gameObject.AddComponent<Button>();
        var sounds = new[] { "Right", "Wrong", "StartSFX", "EndSFX" }.Select(n => Make<AudioSource>(n, shell)).ToArray();
        foreach (var sfx in sounds) sfx.clip = Clip(0.5f);
        (shell.rightSFX, shell.wrongSFX, shell.startSFX, shell.endSFX) = (sounds[0], sounds[1], sounds[2], sounds[3]);
        shell.gameObject.SetActive(true);
        Engine.Frame();
        var quitShown = classroom.quitMini.gameObject;
        Assert.True(quitShown.activeSelf);

        Click(start);
        Engine.Frame();
        Assert.True(game.gameObject.activeInHierarchy && !start.gameObject.activeSelf && shell.startSFX.isPlaying && !quitShown.activeSelf);
        // The bottle's word is taken from the target's answer.
        Assert.Equal(target.answer, bottle.answer.text);
        // Dropping on nothing counts as a mistake: the wrong sound plays and the wrong particles
        // appear.
        bottle.OnBeginDrag(Pointer());
        bottle.OnEndDrag(Pointer());
        Assert.True(shell.wrongSFX.isPlaying && game.wrongParticles.gameObject.activeSelf);
        bottle.OnBeginDrag(Pointer());
        bottle.OnEndDrag(Pointer(target));
        Assert.True(shell.rightSFX.isPlaying && target.complete);
        // About a second after the correct drop, the end screen replaces the game. With one
        // mistake the recorded rating is 1.
        Engine.RunSeconds(1.1f);
        Assert.True(shell.endScreen.gameObject.activeSelf && shell.endSFX.isPlaying && quitShown.activeSelf && !game.gameObject.activeSelf);
        Assert.Equal(1, ExerciseManager.instance.data.currentExerciseRating);

        // Play again restores the game and the bottle and hides the end screen.
        Click(shell.endScreen);
        Assert.True(game.gameObject.activeSelf && bottle.gameObject.activeSelf && !shell.endScreen.gameObject.activeSelf);
        // Escape leaves the exercise: exercise_completed is sent once and the Classroom scene
        // unloads.
        Input.SetKey(KeyCode.Escape, true);
        Engine.RunFrames(2);
        Assert.Equal(new[] { "exercise_completed:Classroom" }, signals);
        Assert.False(Loaded("Classroom"));
    }

    [Fact] // J63
    public void BrowserListsEachUnitOpensLinksAndPlaysAndLeavesExercises()
    {
        Catalog("Maze");
        var menu = Make<StartExercise>("Browser", active: false);
        menu.levelLoader = menu.gameObject.AddComponent<LevelLoader>();
        (menu.exerciseSelect, menu.inGame, menu.mainEventSystem) = (new GameObject("Select"), new GameObject("InGame"), Make<EventSystem>());
        menu.inGame.SetActive(false);
        (menu.exitGame, menu.exitApp, menu.unit1, menu.unit2, menu.unit3) =
            (Make<Button>("Exit", menu), Make<Button>("Quit", menu), Make<Button>("U1", menu), Make<Button>("U2", menu), Make<Button>("U3", menu));
        // Each text is a comma-separated unit: its first row gives the unit title, and a blank row
        // is not listed. The link row keeps its URL for opening.
        menu.L1U1 = new TextAsset("Unit 1,,,,\n1,Maze game,Maze,DotDot,\n2,chant,,Hello Song,https://example.com/hello\n,,,,\n");
        menu.L1U2 = new TextAsset("Unit 2,,,,\n1,Quiz,Quiz,Flashcards,\n");
        menu.L1U3 = new TextAsset("Unit 3,,,,\n");
        var dotIcon = new Sprite();
        // The DotDot icon entry, so the Maze row must show this sprite. The title row shows no
        // icon.
        menu.icons[6] = new ExerciseIconSprite { type = ExerciseIcon.DotDot, sprite = dotIcon };
        var list = menu.virtualList = List();
        menu.gameObject.SetActive(true);

        // Unit 1 gives three rows. Selecting unit 2 replaces them with its two rows.
        Assert.Equal(new[] { "Unit 1", "Maze game", "Hello Song" }, Rows(list).Select(Label));
        Assert.False(Rows(list)[0].transform.Find("Icon").gameObject.activeSelf);
        Assert.Same(dotIcon, Rows(list)[1].transform.Find("Icon").GetComponent<Image>().sprite);
        Click(menu.unit2);
        Assert.Equal(new[] { "Unit 2", "Quiz" }, Rows(list).Select(Label));
        Click(menu.unit1);
        // Clicking the link row opens its URL and loads no scene.
        Click(Rows(list)[2]);
        Assert.Equal("https://example.com/hello", Application.lastOpenedURL);

        // Clicking a playable row disables the event system and hides the selector right away.
        // Maze is loaded and the in-game view shown within two frames.
        Click(Rows(list)[1]);
        Assert.False(menu.mainEventSystem.enabled || menu.exerciseSelect.activeSelf);
        Engine.RunFrames(2);
        Assert.True(Loaded("Maze") && menu.inGame.activeSelf);
        // Exiting unloads Maze within one second and restores the selector and the event system.
        Click(menu.exitGame);
        Engine.RunSeconds(1);
        Assert.False(Loaded("Maze") || menu.inGame.activeSelf);
        Assert.True(menu.exerciseSelect.activeSelf && menu.mainEventSystem.enabled);
    }

    [Fact] // J102
    public void VirtualListRecyclesItsCellsAsItScrolls()
    {
        var list = List();
        // A hundred items are bound through onSetCellData, and clicks hand back the item data.
        var items = Enumerable.Range(0, 100).Select(i => new ExerciseData { title = "Row " + i }).ToArray();
        var clicked = new List<string>();
        list.onSetCellData = (cell, i) => cell.SetData(items[i]);
        list.onClickCell = (cell, data) => clicked.Add(((ExerciseData)data).title);
        list.InitList(items.Length);
        Assert.Equal(new[] { "Row 0", "Row 1", "Row 2" }, Rows(list).Select(Label));
        // Height is 100 cells of 40 plus 99 gaps of 10, which gives 4990, with no outer padding.
        Assert.Equal(4990, list.content.sizeDelta.y);

        // The row stride is 50, so 275 scrolls past 5.5 rows. The visible window 275–395 covers
        // rows 5 (250–290), 6 and 7 (350–390).
        list.content.anchoredPosition = new Vector2(0, 275);
        Engine.Frame();
        var rows = Rows(list);
        Assert.Equal(new[] { "Row 5", "Row 6", "Row 7" }, rows.Select(Label));
        // Row 5 sits at -5 × 50 = -250. Only three cells exist, reused for the new rows.
        Assert.Equal(-250, ((RectTransform)rows[0].transform).anchoredPosition.y);
        Assert.Equal(3, list.content.childCount);
        // The callback receives the item bound to the clicked cell, not the cell's original row.
        Click(rows[2]);
        Assert.Equal(new[] { "Row 7" }, clicked);
    }

    /// <summary>
    /// Clicking sends "clicked:" followed by the set ID.
    /// </summary>
    [Fact] // J104
    public void ClickingAUiInteractableSendsItsId()
    {
        var signals = Signals();
        var button = Make<Button>("Map");
        var ui = Make<UIInteractable>(active: false).Set("button", button);
        ui.ID = "map";
        ui.gameObject.SetActive(true);
        Click(button);
        Assert.Equal(new[] { "clicked:map" }, signals);
    }
}
