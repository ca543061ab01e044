using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IndieStudio.EnglishTracingBook.Game;
using ralriro.belterio.exercises;
using ralriro.belterio.managers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class MiniGameTests2 : World
{
    readonly Sprite miss = Spr("miss");
    ParticleSystem ps;
    Rainbow rainbow;
    Animator won;
    TextMeshProUGUI wonText;
    Image lastToken;
    AudioSource theme, spelling;
    RectTransform area;

    // The shared objects of a challenging exercise's scene.
    void Scene()
    {
        ps = Make<ParticleSystem>();
        area = Make<RectTransform>();
        Make<EventSystem>();
        New<SoundManager>("musicSource", Make<AudioSource>(), "sfxSource", Make<AudioSource>());
        New<AudioManager>("themeSource", theme = Make<AudioSource>(), "sfxSource", Make<AudioSource>(), "spellingSource", spelling = Make<AudioSource>(), "repetitiveSource", Make<AudioSource>());
        var ui = Make<Camera>(null, null, false);
        ui.gameObject.AddComponent<CanvasScaler>();
        ui.gameObject.AddComponent<UIUtilities>();
        ui.gameObject.SetActive(true);
        New<VictoryPanel>("stars", new List<GameObject>(), "VictoryAnim", won = Anim(), "confettiParticles", ps, "source", Make<AudioSource>(), "challengingExerciseText", wonText = Make<TextMeshProUGUI>());
        Make<MainMenuFunctions>();
        New<ChallengingExercisePanel>("tokens", Enumerable.Range(0, 3).Select(_ => Make<Token>().Set("tokenImage", lastToken = Make<Image>()).Set("missSprite", miss)).ToList());
        var sequence = Make<RectTransform>();
        Make<CursorCommand>(null, sequence);
        New<TutorialManager>("sequences", new List<GameObject> { sequence.gameObject });
        rainbow = New<Rainbow>("star", new GameObject());
        var level = ScriptableObject.CreateInstance<ExerciseLevel>();
        level.units.Add(ScriptableObject.CreateInstance<ExerciseUnit>());
        level.units[0].sessions.Add(ScriptableObject.CreateInstance<ExerciseSession>());
        level.units[0].sessions[0].exercises.Add(new() { exercise = ScriptableObject.CreateInstance<Exercise>() });
        level.units[0].sessions[0].exercises[0].exercise.isChallengingExercise = true;
        SaveLoadManager.LoadGame(new GameData { currentGameSessionData = new GameSessionData { consoleData = { currentSessionID = 0 } } });
        New<ExerciseManager>("levels", new List<ExerciseLevel> { level });
    }

    static T New<T>(params object[] fields) where T : Component
    {
        var go = new GameObject(typeof(T).Name, typeof(RectTransform), typeof(Animator));
        go.SetActive(false);
        var c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) c.Set((string)fields[i], fields[i + 1]);
        go.SetActive(true);
        Engine.Frame();
        return c;
    }

    T Btn<T>(string name, string text = null) where T : CustomButton
    {
        var go = new GameObject(name, typeof(Image), typeof(Button), typeof(Animator));
        go.SetActive(false);
        Make<Image>(name, go.transform);
        if (text != null) Make<TextMeshProUGUI>(text, go.transform).text = text;
        var b = go.AddComponent<T>();
        if (b is DragObject d) d.playArea = area;
        go.SetActive(true);
        return b;
    }

    DropObject Drop(string name)
    {
        var d = Btn<DropObject>(name);
        d.star = Make<ParticleSystem>().gameObject;
        d.correctImage = Make<Image>(null, null, false).gameObject;
        return d;
    }

    static IList Rows<T>(string type, params object[] rows)
    {
        var t = typeof(T).GetNestedType(type, BindingFlags.Public | BindingFlags.NonPublic);
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(t));
        foreach (var r in rows)
        {
            var o = Activator.CreateInstance(t, true);
            foreach (var p in r.GetType().GetProperties()) o.Set(p.Name, p.GetValue(r));
            list.Add(o);
        }
        return list;
    }

    static List<Transform> Places(int n) =>
        Enumerable.Range(0, n).Select(i => { var p = Make<RectTransform>(); p.position = new Vector3(i * 200, 0); return (Transform)p; }).ToList();

    static Sprite Spr(string name)
    {
        var s = Sprite.Create(null, new Rect(0, 0, 10, 10), Vector2.zero);
        s.name = name;
        return s;
    }

    static AudioClip Clip(float seconds = 1) => AudioClip.Create("clip", (int)(seconds * 100), 1, 100, false);

    static Animator Anim() => Make<Animator>();

    static bool Is(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    static PointerEventData Pointer(params Component[] hovered)
    {
        Assert.True(Engine.RunUntil(() => EventSystem.current != null, 60));
        var e = new PointerEventData(EventSystem.current);
        e.hovered.AddRange(hovered.Select(h => h.gameObject));
        return e;
    }

    static void Tap(Component c)
    {
        foreach (var h in c.GetComponents<IPointerClickHandler>()) h.OnPointerClick(Pointer());
    }

    static void Drag(DragObject d, Component onto)
    {
        d.OnBeginDrag(Pointer());
        d.OnDrag(Pointer(onto));
        d.OnEndDrag(Pointer(onto));
    }

    bool Won => Is(won, "Pop Up");

    void AssertWon(int mistakes)
    {
        Assert.True(Won);
        Assert.Equal((mistakes, 3), (ChallengingExercisePanel.instance.mistakesAmount, ChallengingExercisePanel.instance.tokenAmount));
        Assert.Equal(mistakes > 0 ? miss : null, lastToken.sprite);
        Assert.StartsWith(mistakes > 0 ? "Only a few mistakes" : "You won 3 tokens", wonText.text);
    }

    [Fact] // J81
    public void PlayroomFamilyTimeChantsThenMatchesEachMemberToItsSlot()
    {
        Scene();
        var names = new[] { "Mom", "Dad", "Boy", "Girl", "Baby", "Grandpa" };
        var drags = names.Select(n => Btn<DragObject>(n)).ToList();
        var drops = names.Select(n => Drop(n + " Slot")).ToList();
        var g = New<PlayroomFamilyTimeFunctions>("correctParticles", ps, "glowPS", ps, "DragableObjects", drags, "DropObjects", drops.ToList(), "dragPositions", Places(6), "chant", Clip(12));
        g.OnGameBegin();
        Engine.RunSeconds(20);
        Assert.False(drags[0].btn.interactable);
        Assert.True(drops[0].star.GetComponent<ParticleSystem>().isPlaying);
        Engine.RunSeconds(14);
        Assert.True(drags.All(d => d.btn.interactable));
        Drag(drags[0], drops[1]);
        Assert.True(drags[0].gameObject.activeSelf && !drops[1].correctImage.activeSelf);
        for (int i = 0; i < 6; i++)
        {
            Assert.False(Won);
            Drag(drags[i], drops[i]);
            Assert.True(!drags[i].gameObject.activeSelf && drops[i].correctImage.activeSelf);
        }
        AssertWon(0);
    }

    [Fact] // J82
    public void PlayroomSingAlongChantsPopsThenMatchesNumbersAndFadesThemeIn()
    {
        Scene();
        var names = new[] { "One", "Two", "Three", "Four", "Five", "Six" };
        var drags = names.Select(n => Btn<DragObject>(n)).ToList();
        var drops = names.Select(n => Drop(n + " Slot")).ToList();
        var (boy, panel) = (Anim(), Anim());
        var g = New<PlayroomSingAlongFunctions>("boyAnim", boy, "correctParticles", ps, "glowPS", ps, "dragPanel", panel.gameObject, "numbersChant", Clip(25),
            "dragPositions", Places(6), "DragableObjects", drags.ToList(), "DropObjects", drops, "numberAnims", names.Select(_ => Anim()).ToList());
        g.OnGameBegin();
        Engine.RunSeconds(29);
        Assert.True(Is(panel, "Pop") && !drops[5].btn.interactable);
        Engine.RunSeconds(3);
        Assert.True(drags.All(d => d.btn.interactable) && drops.All(d => d.btn.interactable));
        Assert.Equal(0, theme.volume);
        Drag(drags[1], drops[0]);
        Assert.True(drags[1].gameObject.activeSelf);
        foreach (var i in new[] { 1, 0, 2, 3, 4, 5 })
        {
            Assert.False(Won);
            Drag(drags[i], drops[i]);
            Assert.True(drops[i].correctImage.activeSelf && !drops[i].btn.interactable);
        }
        Assert.True(Is(boy, "Excited"));
        Engine.RunSeconds(5);
        Assert.Equal(0.7f, theme.volume, 3);
        AssertWon(0);
    }

    [Fact] // J83
    public void RobotsSayChantsThenAsksUntilEachPictureIsTapped()
    {
        Scene();
        var names = new[] { "Cat", "Dog", "Fish", "Bird", "Frog", "Duck" };
        var buttons = names.Select(n => Btn<CustomButton>(n + "Button")).ToList();
        var exclaim = Anim();
        var choices = names.Take(2).Select(n => new RobotsSayFunctions.Choice { name = n, question = Clip(2), answer = Clip(3) }).ToList();
        var g = New<RobotsSayFunctions>("correctParticles", ps, "glowParticles", ps, "chant", Clip(40), "positions", Places(6), "choiceButtons", buttons,
            "chantOrderButtons", buttons, "choices", choices, "questionMark", Anim(), "exclamationMark", exclaim);
        g.OnGameBegin();
        Engine.RunSeconds(42);
        Assert.False(buttons[0].btn.interactable);
        Engine.RunSeconds(2);
        Assert.True(buttons.All(b => b.btn.interactable));
        Tap(buttons[1]);
        Assert.True(buttons[1].anim.GetBool("WrongAnswer"));
        Tap(buttons[0]);
        Assert.True(!buttons[0].btn.interactable && Is(exclaim, "Pop"));
        Engine.RunSeconds(3);
        Assert.False(Won);
        Tap(buttons[1]);
        Engine.RunSeconds(3);
        AssertWon(0);
    }

    [Fact] // J84
    public void SortThePuzzleFillsEachPictureThenShowsTheWordAndTheNext()
    {
        Scene();
        var drags = new List<DragObject> { Btn<DragObject>("a"), Btn<DragObject>("b") };
        var drops = new List<DropObject> { Drop("a"), Drop("b") };
        var (start, final) = (New<Image>(), Make<Image>());
        var tasks = Rows<SortThePuzzleFunctions>("Task",
            new { startSprite = Spr("cat"), finalSprite = Spr("cat!"), textSprite = Spr("CAT"), wordClip = Clip(), piecesSprites = new List<Sprite> { Spr("c1"), Spr("c2") } },
            new { startSprite = Spr("dog"), finalSprite = Spr("dog!"), textSprite = Spr("DOG"), wordClip = Clip(), piecesSprites = new List<Sprite> { Spr("d1"), Spr("d2") } });
        var g = New<SortThePuzzleFunctions>("correctPS", ps, "rainbow", rainbow, "puzzleStartImage", start, "puzzleFinalImage", final, "puzzleTextImage", Make<Image>(),
            "dragObjects", drags, "dropObjects", drops, "dragPositions", Places(2), "tasks", tasks);
        g.OnGameBegin();
        Assert.True(Is(start, "Enter From Left"));
        Drag(drags[0], drops[1]);
        Assert.True(drags[0].gameObject.activeSelf);
        Drag(drags[0], drops[0]);
        Drag(drags[1], drops[1]);
        Assert.True(drops[1].correctImage.activeSelf && !drags[1].gameObject.activeSelf);
        Engine.RunSeconds(2);
        Assert.Equal(1, final.color.a);
        Engine.RunSeconds(5);
        Assert.Equal(("dog", "d2", 0f), (start.sprite.name, drags[1].name, final.color.a));
        Assert.True(drags[1].gameObject.activeSelf && !drops[1].correctImage.activeSelf);
        Drag(drags[1], drops[1]);
        Drag(drags[0], drops[0]);
        Engine.RunSeconds(6);
        Assert.False(Won);
        Engine.RunSeconds(1);
        AssertWon(0);
    }

    static void Book(params int[] strokes)
    {
        var prefabs = Make<RectTransform>(null, null, false);
        Make<AudioSources>();
        Make<ShapesManager>("SShapesManager").shapes = strokes.Select((n, i) =>
        {
            var letter = Make<CompoundShape>("ABC"[i].ToString(), prefabs);
            letter.audioClip = Clip();
            for (int j = 0; j < n; j++)
            {
                var s = Make<Shape>("Stroke", letter);
                (s.content, s.animator, s.clip) = (Make<Image>(null, s).transform, s.gameObject.AddComponent<Animator>(), Clip());
                letter.shapes.Add(s);
            }
            return new ShapesManager.Shape { picture = Spr(letter.name), gamePrefab = letter.gameObject };
        }).ToList();
    }

    static HeroObject Hero() => New<HeroObject>("faceDefault", Make<Image>(), "faceExcited", Make<Image>());

    [Fact] // J85
    public void SpaceTravelTracesEveryStrokeOfEachLetterFromTheExercisesOwn()
    {
        Scene();
        Book(1, 2, 1);
        var (parent, hand, beeny, picture) = (Make<RectTransform>(), Make<RectTransform>(null, null, false), Hero(), New<Image>());
        var g = New<SpaceTravelFunctions>("shapeParent", parent, "letterIndex", 1, "totalLettersNumber", 2, "hideShapeImageOnComplete", true, "correctAnswerPS", ps,
            "hand", hand, "handSparkles", ps, "beeny", beeny, "rainbow", rainbow, "shapePicture", picture, "darkOverlay", Make<Image>(), "completedPS", ps);
        g.OnGameBegin();
        Assert.True(Is(beeny, "Enter") && picture.sprite.name == "B");
        var b = parent.GetComponentInChildren<CompoundShape>();
        g.OnStrokeTraced();
        Assert.True(b.shapes[0].completed && !b.shapes[1].completed);
        Engine.RunSeconds(1.1f);
        Assert.Equal(b.shapes[1].transform.position, hand.position);
        g.OnStrokeTraced();
        g.OnStrokeTraced();
        Assert.Equal(2, AudioSources.instance.played.Count);
        Assert.False(hand.gameObject.activeSelf || b.shapes[1].content.GetComponent<Image>().enabled);
        Engine.RunSeconds(9.7f);
        Assert.Equal(("C", "C(Clone)", 1), (picture.sprite.name, parent.GetChild(0).name, parent.childCount));
        g.OnStrokeTraced();
        Engine.RunSeconds(9.5f);
        Assert.False(Won);
        Engine.RunSeconds(0.2f);
        AssertWon(0);
    }

    [Fact] // J86
    public void TraceAndColorTracesThenColoursEachPictureWithTheChosenPencil()
    {
        Scene();
        Book(1, 1);
        var (parent, picture, word, rocket, red) = (Make<RectTransform>(), Btn<CustomButton>("Picture"), Anim(), Anim(), Make<Pencil>());
        Make<Image>("Outline", picture.img);
        var text = Make<TextMeshProUGUI>(null, word);
        red.color = new Gradient { colorKeys = new[] { new GradientColorKey { color = Color.red } } };
        var g = New<TraceAndColorFunctions>("shapeParent", parent, "totalLettersNumber", 2, "correctAnswerPS", ps, "hand", Make<RectTransform>(), "currentPencil", Make<Pencil>(),
            "wordText", word.gameObject, "coloringImage", picture, "rocketTransition", rocket, "magicPS", ps, "rainbow", rainbow,
            "coloringTasks", new List<TraceAndColorFunctions.ColorTask> { new() { text = "apple" }, new() { text = "ball" } });
        var pencilButton = Make<Button>();
        pencilButton.onClick.AddListener(() => g.SelectPencil(red));
        g.OnGameBegin();
        Tap(pencilButton);
        foreach (var w in new[] { "apple", "ball" })
        {
            Engine.RunSeconds(1);
            g.OnStrokeTraced();
            Engine.RunSeconds(4);
            Assert.True(Is(rocket, "Rocket Transition") && parent.childCount == 0);
            Engine.RunSeconds(2.7f);
            Assert.Equal((w, Color.white), (text.text, picture.img.color));
            Tap(picture);
            Assert.Equal(Color.red, picture.img.color);
            Assert.False(Won);
            Engine.RunSeconds(6.3f);
        }
        AssertWon(0);
    }

    [Fact] // J87
    public void SuperHeroesSaysALetterAndCostsATokenForTheWrongPicture()
    {
        Scene();
        var (cloud, girl, letter, b) = (Anim(), Hero(), Btn<CustomButton>("Cloud", ""), Clip(2));
        var choices = new List<CustomButton> { Btn<CustomButton>("Left"), Btn<CustomButton>("Right") };
        var g = New<SuperHeroesFunctions>("cloudAnim", cloud, "superGirl", girl, "correctAnswerPS", ps, "rainbow", rainbow, "cloudLetterButton", letter, "choices", choices,
            "tasks", Rows<SuperHeroesFunctions>("Task", new { letter = "B", letterClip = b, choiceSprites = new List<Sprite> { Spr("Ball"), Spr("Cat") }, choiceClips = new List<AudioClip> { Clip(), Clip() } }));
        Assert.True(Is(cloud, "Start Position"));
        g.OnGameBegin();
        Engine.RunSeconds(3.8f);
        Assert.Equal(("B", b), (letter.GetComponentInChildren<TextMeshProUGUI>().text, spelling.clip));
        var ball = choices.Single(c => c.img.name == "Ball");
        Tap(choices.Single(c => c != ball));
        Assert.Equal(1, ChallengingExercisePanel.instance.mistakesAmount);
        Tap(letter);
        Engine.RunFrames(2);
        Assert.Null(EventSystem.current);
        Tap(ball);
        Assert.False(ball.btn.interactable);
        Engine.RunSeconds(1);
        Assert.True(Is(girl, "Excited"));
        Engine.RunSeconds(6.4f);
        Assert.False(Won);
        Engine.RunSeconds(0.2f);
        AssertWon(1);
    }

    [Fact] // J88
    public void SuperHeroesUnitedSaysAWordAndAllHeroesCheerTheRightPicture()
    {
        Scene();
        var heroes = new List<HeroObject> { Hero(), Hero(), Hero() };
        var word = Clip();
        var choices = new List<CustomButton> { Btn<CustomButton>("Left"), Btn<CustomButton>("Right") };
        var g = New<SuperHeroesUnitedFunctions>("cloudAnim", Anim(), "superHeroes", heroes, "correctAnswerPS", ps, "rainbow", rainbow, "cloudAudioButton", Btn<CustomButton>("Cloud"),
            "choices", choices, "tasks", Rows<SuperHeroesUnitedFunctions>("Task", new { word = "sun", wordClip = word, choiceSprites = new List<Sprite> { Spr("sun"), Spr("sunflower") }, choiceClips = new List<AudioClip> { Clip(), Clip() } }));
        g.OnGameBegin();
        Engine.RunSeconds(3.8f);
        Assert.Equal(word, spelling.clip);
        var sun = choices.Single(c => c.img.name == "sun");
        Tap(choices.Single(c => c != sun));
        Tap(sun);
        Engine.RunSeconds(1);
        Assert.All(heroes, h => Assert.True(Is(h, "Excited")));
        Engine.RunSeconds(6.6f);
        AssertWon(1);
    }

    [Fact] // J89
    public void TreasureHuntJoinsTheDotsInOrderAndOpensTheTreasure()
    {
        Scene();
        var dots = Enumerable.Range(0, 3).Select(i => Btn<dotButton>("Dot", "")).ToList();
        var (wrong, screen, pirate, treasure) = (Btn<dotButton>("Wrong", ""), Make<RectTransform>(), Make<RectTransform>(), Make<RectTransform>());
        var line = Make<UILineRenderer>(null, screen);
        foreach (var part in new[] { "arm-excited", "hand-excited", "hand-default" }) Make<Image>(part, pirate);
        foreach (var part in new[] { "treasure-closed", "treasure-opened" }) Make<Image>(part, treasure);
        New<TreasureHuntFunctions>("correctDots", dots, "wrongDots", new List<dotButton> { wrong }, "starsRainPS", ps, "correctParticles", ps, "targetDotPS", ps,
            "pirate", pirate.gameObject, "treasure", treasure.gameObject, "line", line, "gameScreen", screen.gameObject, "TreasureImage", New<Image>(), "darkOverlay", Make<Image>(), "completedPS", ps);
        Assert.Equal("3", dots[2].txt.text);
        int Lines() => UnityEngine.Object.FindObjectsOfType<UILineRenderer>().Length;
        dots[1].OnBeginDrag(Pointer());
        Assert.Equal(1, Lines());
        dots[0].OnBeginDrag(Pointer());
        Assert.True(Lines() == 2 && pirate.Find("hand-excited").gameObject.activeSelf);
        dots[0].OnEndDrag(Pointer());
        Engine.Frame();
        Assert.Equal(1, Lines());
        dots[0].OnBeginDrag(Pointer());
        foreach (var over in new[] { wrong, dots[1], dots[2] }) dots[0].OnDrag(Pointer(over));
        dots[0].OnEndDrag(Pointer(dots[2]));
        Engine.Frame();
        Assert.Equal(3, Lines());
        Assert.True(treasure.Find("treasure-opened").gameObject.activeSelf && !treasure.Find("treasure-closed").gameObject.activeSelf);
        Engine.RunSeconds(6.5f);
        Assert.False(Won);
        Engine.RunSeconds(0.2f);
        AssertWon(0);
    }

    List<BalloonButton> Balloons(params string[] names) => names.Select(n =>
    {
        var b = Btn<BalloonButton>(n, n);
        b.letter = b.GetComponentInChildren<TextMeshProUGUI>();
        return b;
    }).ToList();

    T UpAndAway<T>(List<BalloonButton> balloons, string[] letters, params object[] fields) where T : UpAndAwayFunctionsMain
    {
        var g = New<T>(fields.Concat(new object[] { "letters", letters.Select(l => Btn<CustomButton>(l)).ToList(), "balloons", balloons, "positions", Places(3),
            "minSpawnTime", 0.1f, "maxSpawnTime", 0.1f, "speedMultiplier", 300f, "correctAnswerPS", ps, "rainbow", rainbow }).ToArray());
        g.OnGameBegin();
        return g;
    }

    [Fact] // J90
    public void UpAndAwayCostsATokenForWrongAndMissedBalloonsThenMovesToTheNextLetter()
    {
        Scene();
        var balloons = Balloons("Ant", "Apple", "Bee");
        var g = UpAndAway<UpAndAwayFunctionsMain>(balloons, new[] { "A", "B" });
        Assert.Equal("A", balloons[1].letter.text);
        Engine.RunUntil(() => g.activeBalloons.Count == 3);
        Tap(balloons[2]);
        Assert.Equal(1, ChallengingExercisePanel.instance.mistakesAmount);
        Engine.RunUntil(() => balloons[0].transform.position.y > 1000);
        Tap(balloons[0]);
        Assert.False(balloons[0].btn.interactable);
        Engine.RunSeconds(2.1f);
        Assert.Equal(0, balloons[0].letter.color.a);
        Assert.Equal(2, ChallengingExercisePanel.instance.mistakesAmount);
        Assert.True(Engine.RunUntil(() => g.activeBalloons.Count == 3));
        Assert.True(balloons[0].btn.interactable);
        Tap(balloons[2]);
        Assert.False(balloons[2].btn.interactable);
        Assert.True(Engine.RunUntil(() => Won));
        AssertWon(2);
    }

    [Fact] // J91
    public void UpAndAway3ShowsTheTargetWordOnItsBalloonsAndOtherWordsElsewhere()
    {
        Scene();
        var balloons = Balloons("1", "2", "3");
        var words = new[] { "cat", "dog", "sun" }.Select(w => new UpAndAway3Functions.Word { name = w, clip = Clip() }).ToList();
        var g = UpAndAway<UpAndAway3Functions>(balloons, new[] { "cat" }, "words", words, "correctBalloons", balloons.Take(1).ToList());
        Assert.Equal("cat", balloons[0].letter.text);
        Assert.All(balloons.Skip(1), b => Assert.Contains(b.letter.text, new[] { "dog", "sun" }));
        Engine.RunUntil(() => g.activeBalloons.Count == 3);
        Tap(balloons[1]);
        Engine.RunUntil(() => balloons[0].transform.position.y > 1000);
        Tap(balloons[0]);
        Assert.False(balloons[0].btn.interactable);
        Assert.True(Engine.RunUntil(() => Won));
        AssertWon(1);
    }

    [Fact] // J92
    public void UpAndAwayUnit2HasOneMatchingWordBalloonWhoseTapFadesThemAll()
    {
        Scene();
        var balloons = Balloons("1", "2", "3");
        balloons.ForEach(b => (b.wordImg, _) = (Make<Image>(null, b), b.letter.gameObject.AddComponent<Image>()));
        var words = Rows<UpAndAwayUnit2Functions>("Word", new[] { "sun", "cat", "dog", "hat" }.Select(w => new { name = w, sprite = Spr(w), textImage = Spr(w), clip = Clip() }).ToArray());
        var g = UpAndAway<UpAndAwayUnit2Functions>(balloons, new[] { "sun" }, "words", words);
        var sun = balloons.Single(b => b.letter.name == "sun");
        Assert.Equal("sun", sun.wordImg.sprite.name);
        Assert.Equal(3, balloons.Select(b => b.letter.GetComponent<Image>().sprite.name).Distinct().Count());
        Engine.RunUntil(() => g.activeBalloons.Count == 3);
        Tap(balloons.First(b => b != sun));
        Tap(sun);
        Engine.RunSeconds(2.1f);
        Assert.Empty(g.activeBalloons);
        Assert.All(balloons, b => Assert.Equal(0, b.wordImg.color.a));
        Engine.RunSeconds(4.5f);
        AssertWon(1);
    }

    [Fact] // J93
    public void UpAndAwayOldLocksEachTappedLetterBalloonAndSaysGoodbyeAfterTheLast()
    {
        Scene();
        var balloons = Balloons("A", "B", "A");
        var g = New<UpAndAwayFunctionsOld>("inactiveParticles", new List<ParticleSystem> { ps }, "balloons", balloons, "letters", new List<CustomButton> { Btn<CustomButton>("A") },
            "correctAnswerPS", ps, "rainbow", rainbow);
        g.OnGameBegin();
        Engine.RunSeconds(1.6f);
        Assert.True(balloons[0].anim.GetBool("TransitToHello"));
        Tap(balloons[1]);
        Assert.True(balloons[1].anim.GetBool("WrongAnswer") && balloons[1].btn.interactable);
        Tap(balloons[0]);
        Assert.False(balloons[0].btn.interactable);
        Assert.False(balloons[0].anim.GetBool("TransitToGoodbye"));
        Tap(balloons[2]);
        Engine.RunSeconds(2.1f);
        Assert.True(balloons[1].anim.GetBool("TransitToGoodbye"));
        Engine.RunSeconds(6);
        AssertWon(0);
    }

    [Fact] // J94
    public void WordRideHintsTheRightLetterAfterThreeMissesThenCompletesTheWord()
    {
        Scene();
        var letters = new[] { "a", "e", "i" }.Select(l => Btn<LetterButton>(l, l)).ToList();
        letters[0].transform.position = new Vector3(5, 0);
        var board = Make<Board>();
        (board.pos, board.img, board.txt) = (board.transform, Make<Image>(), Make<TextMeshProUGUI>());
        var clip = Clip();
        var g = New<WordRideFunctions>("letters", letters, "board", board, "gameAnim", Anim(), "tigiAnim", Anim(), "correctPS", ps, "confettiRain", ps, "highlightPS", Make<ParticleSystem>("Hint"),
            "elements", Rows<WordRideFunctions>("BoardElement", new { correctText = "cat", missingText = "c_t", correctLetter = "a", sprite = Spr("cat"), clip }));
        Assert.False(letters[0].btn.interactable);
        g.OnGameBegin();
        Engine.RunSeconds(3.1f);
        Assert.Equal(("c_t", clip), (board.txt.text, spelling.clip));
        foreach (var wrong in new[] { 1, 2, 1 }) Tap(letters[wrong]);
        var hint = GameObject.Find("Hint(Clone)").GetComponent<ParticleSystem>();
        Assert.True(hint.isPlaying);
        Assert.Equal(letters[0].transform.position, hint.transform.position);
        Tap(letters[0]);
        Assert.False(hint.isPlaying);
        Assert.Equal("cat", board.txt.text);
        Engine.RunSeconds(4.9f);
        Assert.False(Won);
        Engine.RunSeconds(0.2f);
        AssertWon(3);
    }
}
