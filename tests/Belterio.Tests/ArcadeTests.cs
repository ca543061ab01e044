/*
 * Builds small scenes by hand on the World base and checks the arcade mini-games, the loading
 * panel, UI layout helpers and simple scene behaviours. Make creates the objects and Set fills
 * their members by name. Engine.Frame, RunFrames, RunSeconds, RunUntil and Settle then move time
 * on. Objects are often kept inactive until fully set, so their Awake and Start see a complete
 * setup. Collisions and triggers come by SendMessage rather than physics, so each hit happens
 * exactly when the test says. Destroyed objects are checked through Unity's bool conversion, which
 * turns false once an object is destroyed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ArcadeTests : World
{
    /// <summary>
    /// Made inactive, so components added under it do not wake until the test activates it; the
    /// Prefabs roots stay inactive, so templates parked there never run themselves.
    /// </summary>
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Parents first with worldPositionStays false, then sets the world position, so (x, y, 0)
    /// holds wherever the parent sits.
    /// </summary>
    static Transform At(string name, GameObject parent, float x, float y)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent.transform, false);
        t.position = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>
    /// A w×h pixel sprite with a centered pivot, backed by a fresh blank texture.
    /// </summary>
    static Sprite Art(int w, int h) => Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(.5f, .5f));

    /// <summary>
    /// 4410 mono samples at 44100 Hz, a clip of 0.1 s.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 4410, 1, 44100, false);

    /// <summary>
    /// Runs the World's Sounds() setup, then makes the MiniGameAudioManager whose static instance
    /// the air hockey test reads for its effects source.
    /// </summary>
    static void MiniGameAudio()
    {
        Sounds();
        Make<MiniGameAudioManager>();
    }

    /// <summary>
    /// Adds T to the same GameObject as c and returns the new component for chaining.
    /// </summary>
    static T With<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();

    [Fact] // J95
    public void ConsoleNeedsTheSavedKeyThenClearsPopupsAndLoadsItsMiniGame()
    {
        var hud = Make<MainUI>(active: false);
        Make<GameManager>().mainUI = hud;
        bool closed = false;
        // The popup's onClose callback lets the test see that interacting with the console closes
        // open popups.
        hud.SpawnNew("Quest", "Find the key", onClose: () => closed = true);
        var console = Make<MiniGameConsole>().Set("miniGame", MiniGame.GalaxyGuardian).Set("key", "arcade");
        // The console stays locked until its key is in the saved character keys; adding it to
        // SaveLoadManager.data unlocks it without a reload, so CanInteract reads the keys each
        // time it is asked.
        SaveLoadManager.LoadGame(null);
        Assert.False(console.CanInteract);
        SaveLoadManager.data.characterData.Keys.Add("arcade");
        Assert.True(console.CanInteract);
        // Interact closes the popup and starts a location transition at once; the scene named
        // after the MiniGame value is active only once Engine.Settle lets the load finish.
        console.Interact();
        Assert.True(closed && LocationManager.InTransition);
        Engine.Settle();
        Assert.Equal("GalaxyGuardian", SceneManager.GetActiveScene().name);
        Assert.False(LocationManager.InTransition);
        // The console does not survive the scene load: it is destroyed and so compares false.
        Assert.False(console);
    }

    [Fact] // J96, J99 (the hit spark is turned by VectorHelp.Rotate)
    public void AirHockeyAgainstTheAIScoresShakesAndEndsInAWinAndARematch()
    {
        MiniGameAudio();
        var signals = new List<string>();
        // Collects every game signal; exactly one, finished:AirHockey, must have arrived by the
        // winning goal.
        SignalControl.GameSignal.AddListener(signals.Add);
        GameObject prefabs = Root("Prefabs"), root = Root("AirHockey");
        // A bat template with a body, a 100×100 pixel sprite, a spark effect and a hit sound; the
        // controller builds its two bats from these once the game starts.
        Transform BatPrefab(string name)
        {
            var bat = Make<Bat>(name, prefabs.transform);
            With<Rigidbody2D>(bat);
            With<SpriteRenderer>(bat).sprite = Art(100, 100);
            bat.HitEffectPrefab = At("Spark", prefabs, 0, 0);
            bat.HitEffectSound = Clip("hit");
            return bat.transform;
        }
        var puck = Make<Puck>("Puck", prefabs.transform);
        With<Rigidbody2D>(puck);
        // The collider lives on the puck's own GameObject, so the tag marks the puck itself.
        With<BoxCollider2D>(puck).tag = "Puck";
        // Each half of the table is a 400×600 pixel sprite, centered at y -3 for player one and y
        // 3 for player two.
        Transform Area(string name, float y)
        {
            var area = At(name, root, 0, y);
            area.gameObject.AddComponent<SpriteRenderer>().sprite = Art(400, 600);
            return area;
        }
        // Each goal records its owner; the puck entering a player's own goal scores for the other
        // player.
        Goal MakeGoal(Player owner, float y)
        {
            var goal = At("Goal" + owner, root, 0, y).gameObject.AddComponent<Goal>();
            goal.BelongsTo = owner;
            goal.tag = "Goal";
            return goal;
        }
        // Only Easy and Hard are configured, which is why switching to Medium reports false
        // further down.
        DifficultySetting easy = new() { Difficulty = DifficultyLevel.Easy, WonderWeight = 0, ChargeDistance = 1 },
            hard = new() { Difficulty = DifficultyLevel.Hard, WonderWeight = 0, ChargeDistance = 5, ChargeSpeed = 1 };
        var ai = Make<AIDifficulty>("AI", root.transform).Set("DifficultySettings", new[] { easy, hard });
        GameObject menu = At("Menu", root, 0, 0).gameObject, end = At("EndMenu", root, 0, 0).gameObject;
        // The end menu starts hidden and appears only some time after the winning goal.
        end.SetActive(false);
        Goal goal1 = MakeGoal(Player.PlayerOne, -6), goal2 = MakeGoal(Player.PlayerTwo, 6);
        var game = Make<AirHockeyController>("Table", root.transform);
        // The puck first appears at the neutral spawn at the origin. After each goal it returns at
        // the scored-on player's spawn, y -2 or 2, following a RespawnDelay of 1 s. Two goals win,
        // and player one is human.
        game.Set("AIDifficulty", ai).Set("sfxAudioSource", game.GetComponent<AudioSource>()).Set("mainMenu", menu).Set("endMenu", end)
            .Set("Player1PuckSPawn", At("P1Spawn", root, 0, -2)).Set("Player2PuckSPawn", At("P2Spawn", root, 0, 2))
            .Set("NeutralPuckSpawn", At("Spawn", root, 0, 0)).Set("StartPlayer1", At("Start1", root, 0, -4.5f))
            .Set("StartPlayer2", At("Start2", root, 0, 4.5f)).Set("PuckPrefab", puck.transform)
            .Set("PlayerOneArea", Area("Area1", -3)).Set("PlayerTwoArea", Area("Area2", 3)).Set("RespawnDelay", 1f)
            .Set("Goals", new List<Goal> { goal1, goal2 })
            .Set("CurrentSettings", new ControllerSettings { PlayerOneBatPrefab = BatPrefab("Bat1"), PlayerTwoBatPrefab = BatPrefab("Bat2"), GoalsToWin = 2, PlayerOneHuman = true });
        // Tagged MainCamera and placed orthographic at z -10 facing the table; the shaker reacts
        // to bat hits with intensity 3 for 0.2 s, while the score and win shakes keep default
        // ShakeValues.
        var cam = Make<Camera>("Camera", root.transform);
        cam.tag = "MainCamera";
        (cam.orthographic, cam.transform.position) = (true, new Vector3(0, 0, -10));
        With<CameraShaker>(cam).Set("controller", game).Set("HitBat", new ShakeValues { ShakeIntensity = 3, ShakeDuration = .2f })
            .Set("PlayerScores", new ShakeValues()).Set("PlayerWins", new ShakeValues());
        var score = Make<Text>("Score", root.transform);
        // Score and banner are shown from player one's side, so player one's goals read "You
        // Scored!" and player two's "Player 2 Scored".
        With<ScoreDisplay>(score).Set("controller", game).Set("MyPlayer", Player.PlayerOne).Set("text", score);
        var body = At("Banner", root, 0, 0);
        var banner = Make<Text>("BannerText", body);
        Make<MessageDisplay>("Message", root.transform).Set("controller", game).Set("Body", body).Set("MyPlayer", Player.PlayerOne).Set("text", banner);
        root.SetActive(true);
        // One frame after activation lets every Start run before the game begins.
        Engine.Frame();

        // StartGame hides the menu; the puck appears only after the 1 s respawn delay, hence the
        // 1.1 s run.
        game.StartGame();
        Assert.False(menu.activeSelf);
        Engine.RunSeconds(1.1f);
        Assert.Equal(Vector3.zero, game.Puck.transform.position);
        // Bats[0] is player one's human bat and Bats[1] the AI's.
        var (player, aiBat) = (game.Bats[0], game.Bats[1]);
        // The mouse is at the top middle of the screen, yet the expected target is (0, -0.5): the
        // human bat's target is kept inside player one's half, below the neutral spawn at y 0.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(0, -.5f, 0), player.TargetPoint);

        // With the puck moved to (1, 2) in the AI's half, the easy AI is expected to keep its
        // target between the puck and its start line at 4.5, so y from 2.1 to 4.5.
        game.Puck.transform.position = new Vector3(1, 2, 0);
        Engine.RunFrames(30);
        Assert.InRange(aiBat.TargetPoint.y, 2.1f, 4.5f);
        // Switching succeeds only for a level present in DifficultySettings: Hard is, Medium is
        // not.
        Assert.True(game.SetAIDifficulty(DifficultyLevel.Hard));
        Assert.False(game.SetAIDifficulty(DifficultyLevel.Medium));
        Engine.RunFrames(10);
        Assert.True(aiBat.TargetPoint.y < 2, "the hard AI charges at the puck");

        // The hit comes by hand: the puck's collider, a relative velocity of (8, 0) and one
        // contact at (0, -3.5).
        player.SendMessage("OnCollisionEnter2D", new Collision2D
        {
            collider = game.Puck.GetComponent<Collider2D>(), relativeVelocity = new Vector2(8, 0),
            contacts = new[] { new ContactPoint2D { point = new Vector2(0, -3.5f) } },
        });
        // The spark is cloned under the bat and turned so its up axis lies along world right, the
        // direction of the (8, 0) relative velocity, to within 0.01.
        Assert.True((Vector3.right - player.transform.Find("Spark(Clone)").up).magnitude < .01f);
        // The bat's hit sound plays through the mini-game effects source, and one frame later the
        // camera shake shows as a rotation other than identity.
        Assert.True(MiniGameAudioManager.instance.SFXAudioSource().isPlaying);
        Engine.Frame();
        Assert.False(cam.transform.rotation == Quaternion.identity);

        // Goals react to OnTriggerEnter2D with the puck's collider, delivered directly.
        void Into(Goal goal) => goal.SendMessage("OnTriggerEnter2D", game.Puck.GetComponent<Collider2D>());
        Into(goal2);
        Assert.Equal(("01", "You Scored!", true), (score.text, banner.text, body.gameObject.activeSelf));
        // After the 1 s delay the puck returns at player two's spawn (0, 2), the side that was
        // scored on, and the banner is hidden again.
        Engine.RunSeconds(1.1f);
        Assert.Equal(new Vector3(0, 2, 0), game.Puck.transform.position);
        Assert.False(body.gameObject.activeSelf);
        Into(goal1);
        Assert.Equal("Player 2 Scored", banner.text);
        Engine.RunSeconds(1.1f);
        // Player one's second goal reaches GoalsToWin 2: the banner says "You won!" and the signal
        // is sent at once; 1.6 s later the end menu and banner are both shown.
        Into(goal2);
        Assert.Equal(("02", "You won!"), (score.text, banner.text));
        Assert.Equal("finished:AirHockey", signals.Single());
        Engine.RunSeconds(1.6f);
        Assert.True(end.activeSelf && body.gameObject.activeSelf);

        // ResetGame clears the scores to 00, hides the end menu and banner, and returns the puck
        // to the neutral spawn at once, with no delay run.
        game.ResetGame();
        Assert.Equal("00", score.text);
        Assert.False(end.activeSelf || body.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, game.Puck.transform.position);
    }

    [Fact] // J97
    public void SpaceInvadersScoresInvadersShipAndShieldsThenSpeedsUpAndRestartsOnAHit()
    {
        MiniGameAudio();
        GameObject prefabs = Root("Prefabs"), root = Root("SpaceInvaders");
        const SpaceInvadersBullet.BulletOwner mine = SpaceInvadersBullet.BulletOwner.Player, theirs = SpaceInvadersBullet.BulletOwner.Invader;
        // Bullet templates differ only by owner, which the test uses to tell the player's shots
        // from invader missiles.
        SpaceInvadersBullet Bullet(string name, SpaceInvadersBullet.BulletOwner owner)
        {
            var bullet = Make<SpaceInvadersBullet>(name, prefabs.transform);
            bullet.owner = owner;
            With<BoxCollider2D>(bullet);
            return bullet;
        }
        var invader = Make<SpaceInvader>("Invader", prefabs.transform);
        invader.Set("sprite", With<SpriteRenderer>(invader)).Set("col2D", With<BoxCollider2D>(invader))
            .Set("explosion", Make<SpriteRenderer>("Boom", invader)).Set("missile", Bullet("Missile", theirs));
        var background = At("Background", root, 0, 0);
        background.localScale = new Vector3(20, 10, 1);
        // grid (1, 2) gives the two invaders read below as children 0 and 1; attackTimerRange is
        // fixed at 1, and the speed curve is flat at 1.
        var grid = Make<SpaceInvadersGrid>("Grid", root.transform).Set("grid", new Vector2(1, 2)).Set("invader", invader)
            .Set("background", background).Set("invaderSprites", new List<Sprite> { Art(10, 10) }).Set("attackTimerRange", new Vector2(1, 1))
            .Set("speed", new AnimationCurve { keys = new[] { new Keyframe(0, 1), new Keyframe(1, 1) } });
        var player = Make<SpaceInvadersPlayer>("Ship", root.transform);
        player.transform.position = new Vector3(0, -4, 0);
        var body = At("Body", player.gameObject, 0, -4).gameObject;
        player.Set("body", body).Set("bullet", Bullet("Shot", mine)).Set("playArea", background).Set("bulletShoot", Clip("pew"));
        With<BoxCollider2D>(player);
        var shield = Make<SpaceInvaderShield>("Shield", root.transform);
        // A spawn timer range of 100 to 100 lies well beyond the few seconds this test runs, so
        // the mystery ship is hit directly instead.
        var ship = Make<SpaceInvaderMysteryShip>("Mystery", root.transform).Set("posLeft", At("Left", root, -9, 4))
            .Set("posRight", At("Right", root, 9, 4)).Set("spawnTimerRange", new Vector2(100, 100));
        With<BoxCollider2D>(ship);
        GameObject victory = At("Victory", root, 0, 0).gameObject, gameOver = At("GameOver", root, 0, 0).gameObject;
        var score = Make<Text>("Score", root.transform);
        var button = Make<Button>("Pause", root.transform);
        var ui = Make<SpaceInvadersUI>("UI", root.transform).Set("victoryUI", victory).Set("gameOverUI", gameOver)
            .Set("scoreBoard", score).Set("sideButtons", new List<Button> { button });
        var manager = Make<SpaceInvadersManager>("Manager", root.transform).Set("player", player).Set("invaders", grid)
            .Set("mainUI", ui).Set("shields", new List<SpaceInvaderShield> { shield });
        root.SetActive(true);
        Engine.Frame();
        manager.NewGame();
        // 0.3 s after NewGame the game counts as running and the side buttons are interactable.
        Engine.RunSeconds(.3f);
        Assert.True(MinigamesEventManager.isGameRunning && button.interactable);

        Input.SetAxis("Horizontal", 1);
        Engine.RunSeconds(2);
        Input.SetAxis("Horizontal", 0);
        // Two seconds of full right input leave the ship stopped at x 9, inside the right edge of
        // the 20-unit-wide play area at x 10.
        Assert.Equal(9, player.transform.position.x, 3);
        // Presses Space for one frame and returns the player's bullet; Single also checks that
        // only one player bullet exists, so the previous shot must be gone.
        SpaceInvadersBullet Fire()
        {
            Input.SetKey(KeyCode.Space, true);
            Engine.Frame();
            Input.SetKey(KeyCode.Space, false);
            return Object.FindObjectsOfType<SpaceInvadersBullet>().Single(x => x.owner == mine);
        }
        // Each side of the contact gets the message, as physics would send it to both colliders.
        void Hit(Component target, Component by)
        {
            target.SendMessage("OnTriggerEnter2D", by.GetComponent<Collider2D>());
            by.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
        }
        // The grid's horizontal travel over one frame, used as its speed.
        float Step()
        {
            var x = grid.transform.position.x;
            Engine.Frame();
            return Mathf.Abs(grid.transform.position.x - x);
        }
        var (a, b) = (grid.transform.GetChild(0).GetComponent<SpaceInvader>(), grid.transform.GetChild(1).GetComponent<SpaceInvader>());
        // An invader is worth 10 and is deactivated when hit; the mystery ship adds 300, counted
        // one frame after its hit, for 310.
        Hit(a, Fire());
        Assert.Equal("10", score.text);
        Assert.False(a.isActive);
        Hit(ship, Fire());
        Engine.Frame();
        Assert.Equal("310", score.text);
        // RunUntil must see an invader missile appear before it gives up.
        Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<SpaceInvadersBullet>().Any(x => x.owner == theirs)));
        var missile = Object.FindObjectsOfType<SpaceInvadersBullet>().First(x => x.owner == theirs);
        // A shield survives two missile hits and is deactivated by the third.
        for (int i = 0; i < 3; i++)
        {
            Assert.True(shield.gameObject.activeSelf);
            shield.SendMessage("OnTriggerEnter2D", missile.GetComponent<Collider2D>());
        }
        Assert.False(shield.gameObject.activeSelf);

        // The first round's step, taken with one invader left, is the baseline for the later
        // rounds.
        var firstRound = Step();
        // Killing the last invader (10 more, 320) wins the round: victory shows, the game stops
        // and the side buttons lock.
        Hit(b, Fire());
        Assert.Equal("320", score.text);
        Assert.True(victory.activeSelf && !MinigamesEventManager.isGameRunning && !button.interactable);
        // 3.3 s later a new round restores both invaders and the shield, and the grid moves more
        // than 4% farther per frame than in the first round.
        Engine.RunSeconds(3.3f);
        Assert.True(a.isActive && b.isActive && shield.gameObject.activeSelf && MinigamesEventManager.isGameRunning);
        Assert.True(Step() > firstRound * 1.04f);

        // A missile reaching the ship ends the game: game over shows and the ship's body is
        // hidden.
        player.SendMessage("OnTriggerEnter2D", missile.GetComponent<Collider2D>());
        Assert.True(gameOver.activeSelf && !body.activeSelf && !MinigamesEventManager.isGameRunning);
        // 3.3 s later a new game has reset the score to 0, shown the body again and brought the
        // grid back to the first round's step, to 4 decimals.
        Engine.RunSeconds(3.3f);
        Assert.Equal("0", score.text);
        Assert.True(body.activeSelf && MinigamesEventManager.isGameRunning);
        Assert.Equal(firstRound, Step(), 4);
    }

    /// <summary>
    /// Both tangents equal the slope (to minus from), so the curve is a straight line: Line(0, 1)
    /// and Line(1, 0) both give 0.5 at time 0.5.
    /// </summary>
    static AnimationCurve Line(float from, float to) =>
        new() { keys = new[] { new Keyframe(0, from, to - from, to - from), new Keyframe(1, to, to - from, to - from) } };

    [Fact] // J101
    public void LastAwokenSingletonWinsAndPanelsFadeAlongTheirCurveThenComplete()
    {
        // Levels are set while the object is inactive, so the manager already has a list when it
        // wakes on activation.
        ExerciseManager Manager()
        {
            var m = Make<ExerciseManager>(active: false);
            m.levels = new List<ralriro.belterio.exercises.ExerciseLevel>();
            m.gameObject.SetActive(true);
            return m;
        }
        // Two managers wake in turn; instance must be the later one.
        Manager();
        Assert.Same(Manager(), ExerciseManager.instance);

        var panel = Make<ExerciseLoadingPanel>(active: false);
        var group = Make<CanvasGroup>("Group", panel);
        var fill = Make<Image>("Fill", group);
        fill.fillAmount = 0;
        panel.Set("hideOnStart", true).Set("showTime", 1f).Set("hideTime", 1f).Set("showCurve", Line(0, 1)).Set("hideCurve", Line(1, 0)).Set("fillImages", new List<Image> { fill });
        panel.gameObject.SetActive(true);
        panel.Show();
        Engine.RunSeconds(.5f);
        // Halfway through the 1 s show, Line(0, 1) puts the alpha near 0.5.
        Assert.InRange(group.alpha, .45f, .55f);
        Engine.RunSeconds(.6f);
        Assert.True(group.gameObject.activeSelf && panel.IsFullyVisible && group.blocksRaycasts && fill.fillAmount > 0);
        // With the time scale at 0 the hide still reaches about half after 0.5 s, so the fade runs
        // on unscaled time; at its end the group stops blocking and interacting and the panel is
        // destroyed.
        Time.timeScale = 0;
        panel.Hide();
        Engine.RunSeconds(.5f);
        Assert.InRange(group.alpha, .45f, .55f);
        Engine.RunSeconds(.6f);
        Assert.False(group.blocksRaycasts || group.interactable);
        Assert.False(panel);
    }

    [Fact] // J103
    public void PiecesShuffleOntoDistinctPlacesImagesTakeScaledNativeSizeAndScrollHandlesStayFixed()
    {
        var canvas = Make<RectTransform>("Canvas");
        // Each rect sits at x with both horizontal anchors at x / 10, so the anchors show which
        // place a piece landed on: x 7 gives anchorMin (0.7, 0).
        RectTransform Rect(string name, float x)
        {
            var r = Make<RectTransform>(name, canvas);
            (r.position, r.anchorMin, r.anchorMax) = (new Vector3(x, 0, 0), new Vector2(x / 10, 0), new Vector2(x / 10, 1));
            return r;
        }
        var pieces = new List<Transform> { Rect("A", 0), Rect("B", 0) };
        var places = new List<Transform> { Rect("P1", 3), Rect("P2", 7), Rect("P3", 9) };
        // Two pieces shuffle onto two of the three places, never the same one, each taking that
        // place's position and anchorMin.
        pieces.ShufflePositions(places);
        Assert.NotEqual(pieces[0].position, pieces[1].position);
        foreach (RectTransform piece in pieces)
            Assert.Equal(places.Cast<RectTransform>().Single(p => p.position == piece.position).anchorMin, piece.anchorMin);

        var image = Make<Image>("Picture", canvas);
        // A 200×100 sprite at scale (0.5, 2) gets size (100, 200): its native size multiplied per
        // axis.
        image.AssignSpriteToImage(Art(200, 100), new Vector2(.5f, 2));
        Assert.Equal(new Vector2(100, 200), image.rectTransform.sizeDelta);

        var scroll = Make<ScrollRectFixed>("Scroll", canvas, active: false);
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(100, 100);
        var content = Make<RectTransform>("Content", scroll);
        content.sizeDelta = new Vector2(100, 400);
        scroll.content = content;
        scroll.verticalScrollbar = Make<Scrollbar>("Bar", canvas);
        scroll.verticalScrollbar.size = .5f;
        scroll.gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal(.2f, scroll.verticalScrollbar.size);

        // Icons come from Resources/StoryIcons under the test's base directory. The manager is
        // created only after the files exist. Empty .png and .jpg files are enough to give icons
        // named by file name without extension, and a name with no file gives null. The folder is
        // removed afterwards.
        var icons = Directory.CreateDirectory(Path.Combine(System.AppContext.BaseDirectory, "Resources", "StoryIcons")).FullName;
        try
        {
            File.WriteAllBytes(Path.Combine(icons, "Planet.png"), new byte[0]);
            File.WriteAllBytes(Path.Combine(icons, "Rocket.jpg"), new byte[0]);
            var manager = new IconManager();
            Assert.Equal(("Planet", "Rocket"), (manager.GetIcon("Planet").name, manager.GetIcon("Rocket").name));
            Assert.Null(manager.GetIcon("Moon"));
        }
        finally { Directory.Delete(icons, true); }
    }

    [Fact] // J105
    public void SceneBehavioursUnparentExpireSpinPushLayOutAndScroll()
    {
        var holder = new GameObject("Holder").transform;
        holder.position = new Vector3(1, 2, 3);
        // Detach leaves its parent on the first frame yet keeps its world position (1, 2, 3).
        var detach = Make<Detach>("Detach", holder);
        var upwards = At("Up", At("Inner", holder.gameObject, 0, 0).gameObject, 0, 0);
        // DetatchReparentUpwards is looked up by name in the game's assembly and added to Up, two
        // levels under Holder; after a frame Up's parent is Holder, one level higher.
        upwards.gameObject.AddComponent(typeof(Detach).Assembly.GetType("DetatchReparentUpwards"));
        // DetachPrefab removes only itself: the object survives without the component.
        var marker = Make<DetachPrefab>("Marked");
        var timed = Make<DestroyThisTimed>();
        // Still alive after the first ten frames and destroyed once RunSeconds(1) has run.
        timed.Time = 1;
        var direction = Make<InitRandomDirection>();
        var random = Make<RandomRotation>();
        var force = Make<RandomForce>();
        // Velocity in the 2D body must be nonzero with each axis within 0.2, which is the ForceMax
        // of 10 times one 0.02 s physics step on a mass of 1.
        force.ForceMax = new Vector3(10, 10, 10);
        With<Rigidbody2D>(force);
        With<Rigidbody>(force);
        var spin = Make<SimpleRotate>();
        // 2 degrees about z each frame: the first frame plus nine more give 20.
        spin.rotation = new Vector3(0, 0, 2);
        var row = new List<GameObject> { new("R0"), new("R1"), new("R2") };
        // testlay spaces the row 2 units apart: x 0, 2 and 4.
        Make<testlay>().Set("objects", row);
        var canvas = Make<RectTransform>("Canvas");
        var sky = With<dorronix.parallax.Parallax>(Make<RectTransform>("Sky", canvas));
        (sky.ParallaxSpeed, sky.width) = (1250, 100);
        var clouds = With<MoreMountains.InfiniteRunnerEngine.ParallaxRandom>(Make<RectTransform>("Clouds", canvas));
        (clouds.ParallaxSpeedMin, clouds.ParallaxSpeedMax, clouds.CustomWidth) = (1250, 1250, 100);
        Engine.Frame();
        Assert.Null(detach.transform.parent);
        Assert.Equal(new Vector3(1, 2, 3), detach.transform.position);
        Assert.Same(holder, upwards.parent);
        Assert.True(marker.gameObject && !marker.GetComponent<DetachPrefab>());
        // Both random turns are about z only and by a whole number of degrees, so rebuilding the
        // rotation from the rounded z angle matches it.
        foreach (var t in new Component[] { direction, random })
            Assert.True(Quaternion.Euler(0, 0, System.MathF.Round(t.transform.eulerAngles.z)) == t.transform.rotation);
        Vector2 push = force.GetComponent<Rigidbody2D>().velocity;
        Assert.True(push != Vector2.zero && Mathf.Abs(push.x) <= .2f && Mathf.Abs(push.y) <= .2f && force.GetComponent<Rigidbody>().velocity != Vector3.zero);
        Assert.Equal(new[] { 0f, 2, 4 }, row.Select(r => r.transform.position.x));
        Engine.RunFrames(9);
        Assert.Equal(20, spin.transform.eulerAngles.z, 3);
        Assert.Equal((-50, 50), (((RectTransform)sky.transform).anchoredPosition.x, ((RectTransform)canvas.Find("Sky(Clone)")).anchoredPosition.x));
        Assert.Equal(-50, clouds.rectTransform.anchoredPosition.x, 2);
        Assert.Equal(100, ((RectTransform)clouds.transform.GetChild(0)).anchoredPosition.x);
        Assert.Null(clouds.transform.GetChild(0).GetComponent<MoreMountains.InfiniteRunnerEngine.ParallaxRandom>());
        Assert.True(timed);
        Engine.RunSeconds(1);
        Assert.False(timed);
    }

    [Fact] // J105
    public void AnimatorHelpersHitSoundInvertedColliderPointsOfInterestAndBillboards()
    {
        var pop = Make<SetActiveInAnimator>(active: false);
        var shown = At("Shown", pop.gameObject, 0, 0).gameObject;
        // With doesPop set, the target is hidden by the first frame, and GameObjectSetActive(1)
        // shows it.
        pop.Set("theGameObject", shown).Set("doesPop", true).gameObject.SetActive(true);
        var animator = Make<Animator>(active: false);
        // The JSON fills StateName and ParameterPairs; once active, the animator is in Fly with
        // Speed drawn from 2 to 3.
        JsonUtility.FromJsonOverwrite("{\"StateName\":\"Fly\",\"ParameterPairs\":[{\"paramName\":\"Speed\",\"min\":2,\"max\":3}]}",
            With<SetAnimatorParameters>(animator).Set("Anim", new List<Animator> { animator }));
        animator.gameObject.SetActive(true);
        var hit = Make<SoundOnHit>();
        hit.Clip = Clip("bump");
        var inverse = Make<ColliderInverser>();
        // One triangle, 0-1-2; InverseCollider reverses it to 2-1-0 and replaces the MeshCollider
        // with a new one.
        With<MeshFilter>(inverse).mesh.triangles = new[] { 0, 1, 2 };
        var collider = With<MeshCollider>(inverse);
        // At followSpeed 100 the follower sits at the middle of the active points of interest: A
        // at (4, 0) and B at (0, 2) give (2, 1, 0), and with B off it follows A alone to (4, 0,
        // 0).
        var follow = Make<CameraFollow>().Set("followSpeed", 100f);
        Transform a = At("A", new GameObject("Left"), 4, 0), b = At("B", new GameObject("Right"), 0, 2);
        With<CameraPointOfInterest>(a);
        With<CameraPointOfInterest>(b);
        // The player is set before the camera wakes, and the camera is then disabled so it stays
        // at (0, 0, -5); the label at z 5 turns its forward back toward it, along -z.
        var view = Make<ralriro.belterio.player.PlayerCamera>(active: false).Set("player", a);
        view.gameObject.SetActive(true);
        view.enabled = false;
        view.transform.position = new Vector3(0, 0, -5);
        var label = Make<ralriro.belterio.ui.WorldUILookAtCamera>();
        label.transform.position = new Vector3(0, 0, 5);
        Engine.Frame();

        Assert.False(shown.activeSelf);
        pop.GameObjectSetActive(1);
        Assert.True(shown.activeSelf);
        Assert.InRange(animator.GetFloat("Speed"), 2, 3);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Fly"));
        hit.SendMessage("OnCollisionEnter2D", new Collision2D());
        Assert.True(hit.GetComponent<AudioSource>().isPlaying);
        inverse.SendMessage("InverseCollider");
        Assert.Equal(new[] { 2, 1, 0 }, inverse.GetComponent<MeshFilter>().mesh.triangles);
        Assert.NotSame(collider, inverse.GetComponent<MeshCollider>());
        Assert.Equal(new Vector3(2, 1, 0), follow.transform.position);
        b.gameObject.SetActive(false);
        Engine.Frame();
        Assert.Equal(new Vector3(4, 0, 0), follow.transform.position);
        Assert.True(label.transform.forward == -Vector3.forward);
        // Points of interest added or disabled after the follower is destroyed must log no errors.
        Object.Destroy(follow.gameObject);
        Engine.Frame();
        With<CameraPointOfInterest>(At("C", new GameObject("Lone"), 0, 0));
        Engine.Frame();
        a.gameObject.SetActive(false);
        Assert.Empty(errors);
    }
}
