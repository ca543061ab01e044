/*
 * Plays the remaining mini-games on the scene world's simulated clock. Each test builds the game's
 * objects, passes them by field name, starts the game and advances time in fixed steps. It checks
 * what must hold before and after each timed phase: a chant, a transition or the closing delay.
 * Many tests assert Won is still false a fraction of a second before AssertWon, which bounds the
 * length of the final delay from both sides. Book and Trace build and drive letter strokes for the
 * tracing games; Balloons and UpAndAway build the balloon games.
 */
using System.Collections.Generic;
using System.Linq;
using IndieStudio.EnglishTracingBook.Game;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class MiniGameTests2 : ExerciseSceneWorld
{
    [Fact] // J81
    public void PlayroomFamilyTimeChantsThenMatchesEachMemberToItsSlot()
    {
        Scene();
        var (drags, drops) = Pieces(" Slot", "Mom", "Dad", "Boy", "Girl", "Baby", "Grandpa");
        Begin(Add<PlayroomFamilyTimeFunctions>("DragableObjects", L(drags), "DropObjects", L(drops), "dragPositions", Spots(6), "chant", Clip(12)));
        // At 20 seconds the pieces are still locked while the first slot's star particles play. By
        // 34 seconds every piece is interactable.
        Engine.RunSeconds(20);
        Assert.False(drags[0].btn.interactable);
        Assert.True(drops[0].star.GetComponent<ParticleSystem>().isPlaying);
        Engine.RunSeconds(14);
        Assert.True(drags.All(d => d.btn.interactable));
        // A drop on another member's slot leaves the piece in play and shows no correct image.
        Drag(drags[0], drops[1]);
        Assert.True(drags[0].gameObject.activeSelf && !drops[1].correctImage.activeSelf);
        // Each member goes onto its own slot by index. The game must not report a win before the
        // sixth match.
        for (int i = 0; i < 6; i++)
        {
            Assert.False(Won);
            Drag(drags[i], drops[i]);
            Assert.True(!drags[i].gameObject.activeSelf && drops[i].correctImage.activeSelf);
        }
        AssertWon();
    }

    [Fact] // J82
    public void PlayroomSingAlongChantsPopsThenMatchesNumbersAndFadesThemeIn()
    {
        Scene();
        var names = new[] { "One", "Two", "Three", "Four", "Five", "Six" };
        var (drags, drops) = Pieces(" Slot", names);
        var (boy, panel) = (New<Animator>(), New<Animator>());
        Begin(Add<PlayroomSingAlongFunctions>("boyAnim", boy, "dragPanel", panel.gameObject, "numbersChant", Clip(25),
            "dragPositions", Spots(6), "DragableObjects", L(drags), "DropObjects", L(drops), "numberAnims", L(Many(6, () => New<Animator>()))));
        // At 29 seconds the drag panel is popping in but drops are still locked. Three seconds
        // later everything is interactable and the theme is silent.
        Engine.RunSeconds(29);
        Assert.True(Playing(panel, "Pop") && !drops[5].btn.interactable);
        Engine.RunSeconds(3);
        Assert.True(drags.All(d => d.btn.interactable) && drops.All(d => d.btn.interactable));
        Assert.Equal(0, theme.volume);
        Drag(drags[1], drops[0]);
        Assert.True(drags[1].gameObject.activeSelf);
        // The order starts with Two after the earlier miss with it. After each match the slot is
        // locked and shows its correct image.
        foreach (var i in new[] { 1, 0, 2, 3, 4, 5 })
        {
            Assert.False(Won);
            Drag(drags[i], drops[i]);
            Assert.True(drops[i].correctImage.activeSelf && !drops[i].btn.interactable);
        }
        Assert.True(Playing(boy, "Excited"));
        // Five seconds after the last match the theme is back at 0.7, checked to three decimals.
        Engine.RunSeconds(5);
        Assert.Equal(0.7f, theme.volume, 3);
        AssertWon();
    }

    [Fact] // J83
    public void RobotsSayChantsThenAsksUntilEachPictureIsTapped()
    {
        Scene();
        var names = new[] { "Cat", "Dog", "Fish", "Bird", "Frog", "Duck" };
        var buttons = names.Select(n => New<CustomButton>(n + "Button")).ToList();
        var exclaim = New<Animator>();
        // Only the first two names get question and answer clips, so only Cat and Dog are asked
        // about.
        var choices = names.Take(2).Select(n => new RobotsSayFunctions.Choice { name = n, question = Clip(2), answer = Clip(3) }).ToList();
        // The same button list serves as both the choice buttons and the chant order.
        Begin(Add<RobotsSayFunctions>("chant", Clip(40), "positions", Spots(6), "choiceButtons", buttons, "chantOrderButtons", buttons, "choices", choices, "exclamationMark", exclaim));
        // The buttons are still locked at 42 seconds and all unlocked by 44.
        Engine.RunSeconds(42);
        Assert.False(buttons[0].btn.interactable);
        Engine.RunSeconds(2);
        Assert.True(buttons.All(b => b.btn.interactable));
        // Cat is asked first. Dog is marked wrong, while Cat locks and pops the exclamation mark.
        Click(buttons[1]);
        Assert.True(buttons[1].anim.GetBool("WrongAnswer"));
        Click(buttons[0]);
        Assert.True(!buttons[0].btn.interactable && Playing(exclaim, "Pop"));
        Engine.RunSeconds(3);
        Assert.False(Won);
        // Three seconds later Dog is asked, and tapping it finishes the game after a further three
        // seconds.
        Click(buttons[1]);
        Engine.RunSeconds(3);
        AssertWon();
    }

    [Fact] // J84
    public void SortThePuzzleFillsEachPictureThenShowsTheWordAndTheNext()
    {
        Scene();
        var (drags, drops) = Pieces("", "a", "b");
        var (start, final) = (New<Image>(), Make<Image>());
        // Two tasks, each with its own start, final, text and piece sprites and a word clip.
        var tasks = Rows<SortThePuzzleFunctions>("tasks",
            new { startSprite = Spr("cat"), finalSprite = Spr("cat!"), textSprite = Spr("CAT"), wordClip = Clip(), piecesSprites = L(Spr("c1"), Spr("c2")) },
            new { startSprite = Spr("dog"), finalSprite = Spr("dog!"), textSprite = Spr("DOG"), wordClip = Clip(), piecesSprites = L(Spr("d1"), Spr("d2")) });
        Begin(Add<SortThePuzzleFunctions>("puzzleStartImage", start, "puzzleFinalImage", final, "dragObjects", L(drags), "dropObjects", L(drops), "dragPositions", Spots(2), "tasks", tasks));
        Assert.True(Playing(start, "Enter From Left"));
        // A piece on the wrong slot stays in play.
        Drag(drags[0], drops[1]);
        Assert.True(drags[0].gameObject.activeSelf);
        Drag(drags[0], drops[0]);
        Drag(drags[1], drops[1]);
        Assert.True(drops[1].correctImage.activeSelf && !drags[1].gameObject.activeSelf);
        // Two seconds after the last piece, the final picture is fully opaque.
        Engine.RunSeconds(2);
        Assert.Equal(1, final.color.a);
        // Five seconds later the second task is loaded. The start image shows the dog, the second
        // piece carries d2, the final picture is transparent again and the pieces are reset.
        Engine.RunSeconds(5);
        Assert.Equal(("dog", "d2", 0f), (start.sprite.name, drags[1].name, final.color.a));
        Assert.True(drags[1].gameObject.activeSelf && !drops[1].correctImage.activeSelf);
        // The second task's pieces are placed in the reverse order. The win comes later than six
        // seconds but within seven.
        Drag(drags[1], drops[1]);
        Drag(drags[0], drops[0]);
        Engine.RunSeconds(6);
        Assert.False(Won);
        Engine.RunSeconds(1);
        AssertWon();
    }

    /// <summary>
    /// Builds a tracing book: one letter per argument, named A, B, C in turn, so at most three
    /// arguments fit. Each stroke gets content, an animator, a clip and three path points at (0,0),
    /// (100,0) and (100,100), moved 200 right per stroke index. Book(1, 2, 1) gives B two strokes,
    /// the second with points at (200,0), (300,0) and (300,100).
    /// </summary>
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
                (s.content, s.animator, s.clip) = (Make<Image>(null, letter).transform, s.gameObject.AddComponent<Animator>(), Clip());
                foreach (var (x, y) in new[] { (0, 0), (100, 0), (100, 100) }) Make<RectTransform>(null, s).localPosition = new Vector3(x + 200 * j, y);
                letter.shapes.Add(s);
            }
            return new ShapesManager.Shape { picture = Spr(letter.name), gamePrefab = letter.gameObject };
        }).ToList();
    }

    /// <summary>Drags along the stroke through the given points of its path (all by default), each time by way of the segment's middle moved by the detour.</summary>
    static void Trace(Shape stroke, Vector2 detour = default, params int[] points)
    {
        // The stroke's children are the path points Book created, in order.
        Vector2 At(int i) => stroke.transform.GetChild(i).position;
        var e = Pointer();
        e.position = At(0);
        // The drag begins on point 0, so the first step revisits it, reached after a side trip to
        // point 0 shifted by the detour.
        stroke.OnBeginDrag(e);
        // Each step passes the midpoint between the last pointer position and the target, shifted
        // by the detour. From (0,0) to (100,0) with a detour of (0,40), the pointer passes (50,40)
        // and then lands on (100,0).
        foreach (var i in points.Length > 0 ? points : Enumerable.Range(0, stroke.transform.childCount))
            foreach (var p in new[] { (e.position + At(i)) / 2 + detour, At(i) })
            {
                e.position = p;
                stroke.OnDrag(e);
            }
        stroke.OnEndDrag(e);
    }

    [Fact] // J85
    public void SpaceTravelTracesEveryStrokeOfEachLetterFromTheExercisesOwn()
    {
        Scene();
        Book(1, 2, 1);
        var (parent, hand, beeny, picture) = (Make<RectTransform>(), Make<RectTransform>(null, null, false), New<HeroObject>(), New<Image>());
        // letterIndex 1 starts on the book's second letter, B, which has two strokes. Only two
        // letters are played.
        Begin(Add<SpaceTravelFunctions>("shapeParent", parent, "letterIndex", 1, "totalLettersNumber", 2, "hideShapeImageOnComplete", true,
            "hand", hand, "beeny", beeny, "shapePicture", picture));
        Assert.True(Playing(beeny, "Enter") && picture.sprite.name == "B");
        var b = parent.GetComponentInChildren<CompoundShape>();
        // Tracing the second stroke before the first is done must not complete it.
        Trace(b.shapes[1]);
        // A path bent 40 units up and a trace that stops at point 1 both leave the first stroke
        // incomplete.
        Trace(b.shapes[0], new Vector2(0, 40));
        Trace(b.shapes[0], points: new[] { 0, 1 });
        Assert.False(b.shapes[0].completed);
        Trace(b.shapes[0]);
        Assert.True(b.shapes[0].completed && !b.shapes[1].completed);
        // 1.1 seconds after the first stroke is done, the hand has moved onto the second stroke.
        Engine.RunSeconds(1.1f);
        Assert.Equal(b.shapes[1].transform.position, hand.position);
        Trace(b.shapes[1]);
        // After the second stroke is traced twice, exactly two clips have been played.
        Trace(b.shapes[1]);
        Assert.Equal(2, AudioSources.instance.played.Count);
        // With hideShapeImageOnComplete set, the finished stroke's content image is disabled and
        // the hand is hidden.
        Assert.False(hand.gameObject.activeSelf || b.shapes[1].content.GetComponent<Image>().enabled);
        Engine.RunSeconds(9.7f);
        // 9.7 seconds later, C has replaced B as the only child of the shape parent.
        Assert.Equal(("C", "C(Clone)", 1), (picture.sprite.name, parent.GetChild(0).name, parent.childCount));
        Trace(parent.GetComponentInChildren<Shape>());
        // The win comes between 9.5 and 9.7 seconds after the last letter.
        Engine.RunSeconds(9.5f);
        Assert.False(Won);
        Engine.RunSeconds(0.2f);
        AssertWon();
    }

    [Fact] // J86
    public void TraceAndColorTracesThenColoursEachPictureWithTheChosenPencil()
    {
        Scene();
        Book(1, 1);
        var (parent, picture, word, rocket, red) = (Make<RectTransform>(), New<CustomButton>("Picture"), New<Animator>(), New<Animator>(), Make<Pencil>());
        Make<Image>("Outline", picture.img);
        var text = Make<TextMeshProUGUI>(null, word);
        // A pencil whose gradient holds only red, so the coloured picture must come out exactly
        // red.
        red.color = new Gradient { colorKeys = new[] { new GradientColorKey { color = Color.red } } };
        var g = Add<TraceAndColorFunctions>("shapeParent", parent, "totalLettersNumber", 2, "wordText", word.gameObject, "coloringImage", picture, "rocketTransition", rocket,
            "coloringTasks", L(new TraceAndColorFunctions.ColorTask { text = "apple" }, new() { text = "ball" }));
        var pencilButton = Make<Button>();
        // The pencil is chosen through a button bound to SelectPencil and clicked once before the
        // loop. That choice holds for both pictures.
        pencilButton.onClick.AddListener(() => g.SelectPencil(red));
        Begin(g);
        Click(pencilButton);
        foreach (var w in new[] { "apple", "ball" })
        {
            // Each round runs the same way. After 1 second the letter is traced, and 4 seconds
            // later the rocket plays with the letter removed. After 2.7 more seconds the word
            // shows on a white picture, and tapping it colours it. Another 6.3 seconds then pass.
            Engine.RunSeconds(1);
            Trace(parent.GetComponentInChildren<Shape>());
            Engine.RunSeconds(4);
            Assert.True(Playing(rocket, "Rocket Transition") && parent.childCount == 0);
            Engine.RunSeconds(2.7f);
            Assert.Equal((w, Color.white), (text.text, picture.img.color));
            Click(picture);
            Assert.Equal(Color.red, picture.img.color);
            Assert.False(Won);
            Engine.RunSeconds(6.3f);
        }
        AssertWon();
    }

    [Fact] // J87
    public void SuperHeroesSaysALetterAndCostsATokenForTheWrongPicture()
    {
        Scene();
        var (cloud, girl, letter, b) = (New<Animator>(), New<HeroObject>(), New<CustomButton>("Cloud"), Clip(2));
        var choices = L(New<CustomButton>("Left"), New<CustomButton>("Right"));
        var g = Add<SuperHeroesFunctions>("cloudAnim", cloud, "superGirl", girl, "cloudLetterButton", letter, "choices", choices,
            "tasks", Rows<SuperHeroesFunctions>("tasks", new { letter = "B", letterClip = b, choiceSprites = L(Spr("Ball"), Spr("Cat")), choiceClips = L(Clip(), Clip()) }));
        // Before the game begins, the cloud is already at its start position.
        Engine.Frame();
        Assert.True(Playing(cloud, "Start Position"));
        g.OnGameBegin();
        Engine.RunSeconds(3.8f);
        // 3.8 seconds after the start, the cloud shows the letter B and its clip is being spoken.
        Assert.Equal(("B", b), (letter.GetComponentInChildren<TextMeshProUGUI>().text, spelling.clip));
        var ball = choices.Single(c => c.img.name == "Ball");
        // The picture that isn't Ball costs one mistake.
        Click(choices.Single(c => c != ball));
        Assert.Equal(1, ChallengingExercisePanel.instance.mistakesAmount);
        Click(letter);
        Engine.RunFrames(2);
        // Two frames after the cloud letter is clicked, no event system is current.
        Assert.Null(EventSystem.current);
        Click(ball);
        Assert.False(ball.btn.interactable);
        Engine.RunSeconds(1);
        Assert.True(Playing(girl, "Excited"));
        // The win comes between 7.4 and 7.6 seconds after the right pick.
        Engine.RunSeconds(6.4f);
        Assert.False(Won);
        Engine.RunSeconds(0.2f);
        AssertWon(1);
    }

    [Fact] // J88
    public void SuperHeroesUnitedSaysAWordAndAllHeroesCheerTheRightPicture()
    {
        Scene();
        var heroes = L(Many(3, () => New<HeroObject>()));
        var word = Clip();
        var choices = L(New<CustomButton>("Left"), New<CustomButton>("Right"));
        Begin(Add<SuperHeroesUnitedFunctions>("superHeroes", heroes, "choices", choices,
            "tasks", Rows<SuperHeroesUnitedFunctions>("tasks", new { word = "sun", wordClip = word, choiceSprites = L(Spr("sun"), Spr("sunflower")), choiceClips = L(Clip(), Clip()) })));
        Engine.RunSeconds(3.8f);
        Assert.Equal(word, spelling.clip);
        var sun = choices.Single(c => c.img.name == "sun");
        // The wrong picture is tapped before the right one. A second after the right pick, every
        // hero plays Excited.
        Click(choices.Single(c => c != sun));
        Click(sun);
        Engine.RunSeconds(1);
        Assert.All(heroes, h => Assert.True(Playing(h, "Excited")));
        Engine.RunSeconds(6.6f);
        AssertWon(1);
    }

    [Fact] // J89
    public void TreasureHuntJoinsTheDotsInOrderAndOpensTheTreasure()
    {
        Scene();
        var dots = Many(3, () => New<dotButton>("Dot"));
        var (wrong, screen, pirate, treasure) = (New<dotButton>("Wrong"), Make<RectTransform>(), Make<RectTransform>(), Make<RectTransform>());
        var line = Make<UILineRenderer>(null, screen);
        foreach (var part in new[] { "arm-excited", "hand-excited", "hand-default" }) Make<Image>(part, pirate);
        foreach (var part in new[] { "treasure-closed", "treasure-opened" }) Make<Image>(part, treasure);
        Add<TreasureHuntFunctions>("correctDots", L(dots), "wrongDots", L(wrong), "pirate", pirate.gameObject, "treasure", treasure.gameObject, "line", line, "gameScreen", screen.gameObject);
        // No Begin call here; a single frame is enough for the dots to be numbered.
        Engine.Frame();
        Assert.Equal("3", dots[2].txt.text);
        Drag(dots[2], dots[1]);
        // Counts every line renderer in the scene, including the one handed to the game.
        int Lines() => UnityEngine.Object.FindObjectsOfType<UILineRenderer>().Length;
        // Beginning a drag from dot 2 adds no line. Beginning one from dot 1 adds a line and
        // raises the pirate's excited hand, and ending that drag removes the line again.
        dots[1].OnBeginDrag(Pointer());
        Assert.Equal(1, Lines());
        dots[0].OnBeginDrag(Pointer());
        Assert.True(Lines() == 2 && pirate.Find("hand-excited").gameObject.activeSelf);
        dots[0].OnEndDrag(Pointer());
        Engine.Frame();
        Assert.Equal(1, Lines());
        // A drag that passes the wrong dot on its way still joins dots 1 to 3, leaving three line
        // renderers and an opened treasure.
        Drag(dots[0], wrong, dots[1], dots[2]);
        Engine.Frame();
        Assert.Equal(3, Lines());
        Assert.True(treasure.Find("treasure-opened").gameObject.activeSelf && !treasure.Find("treasure-closed").gameObject.activeSelf);
        // The win comes between 6.5 and 6.7 seconds after the treasure opens.
        Engine.RunSeconds(6.5f);
        Assert.False(Won);
        Engine.RunSeconds(0.2f);
        AssertWon();
    }

    /// <summary>
    /// Each balloon's letter field is its child TextMeshPro text.
    /// </summary>
    static List<BalloonButton> Balloons(params string[] names) => names.Select(n =>
    {
        var b = New<BalloonButton>(n);
        b.letter = b.GetComponentInChildren<TextMeshProUGUI>();
        return b;
    }).ToList();

    /// <summary>
    /// Adds and begins a balloon game of type T. The caller's fields come first, followed by letter
    /// buttons named after the letters, the balloons, three spawn spots, a spawn time fixed at 0.1
    /// and a speed multiplier of 300.
    /// </summary>
    static T UpAndAway<T>(List<BalloonButton> balloons, string[] letters, params object[] fields) where T : UpAndAwayFunctionsMain =>
        Begin(Add<T>(fields.Concat(new object[] { "letters", letters.Select(l => New<CustomButton>(l)).ToList(), "balloons", balloons, "positions", Spots(3),
            "minSpawnTime", 0.1f, "maxSpawnTime", 0.1f, "speedMultiplier", 300f }).ToArray()));

    [Fact] // J90
    public void UpAndAwayCostsATokenForWrongAndMissedBalloonsThenMovesToTheNextLetter()
    {
        Scene();
        var balloons = Balloons("Ant", "Apple", "Bee");
        var g = UpAndAway<UpAndAwayFunctionsMain>(balloons, new[] { "A", "B" });
        // Ant and Apple start with the first letter A, and the balloons show it.
        Assert.Equal("A", balloons[1].letter.text);
        Engine.RunUntil(() => g.activeBalloons.Count == 3);
        // Bee doesn't start with A, so tapping it costs the first mistake.
        Click(balloons[2]);
        Assert.Equal(1, ChallengingExercisePanel.instance.mistakesAmount);
        // Ant is tapped only once it has risen above 1000. It locks, its letter fades to zero
        // within 2.1 seconds, and the mistake count reaches two.
        Engine.RunUntil(() => balloons[0].transform.position.y > 1000);
        Click(balloons[0]);
        Assert.False(balloons[0].btn.interactable);
        Engine.RunSeconds(2.1f);
        Assert.Equal(0, balloons[0].letter.color.a);
        Assert.Equal(2, ChallengingExercisePanel.instance.mistakesAmount);
        // Once three balloons are active again, Ant is interactable with an opaque word image. Bee
        // is then right for the next letter B and locks.
        Assert.True(Engine.RunUntil(() => g.activeBalloons.Count == 3));
        Assert.True(balloons[0].btn.interactable);
        Assert.Equal(1, balloons[0].wordImg.color.a);
        Click(balloons[2]);
        Assert.False(balloons[2].btn.interactable);
        AssertWon(2, 30);
    }

    [Fact] // J91
    public void UpAndAway3ShowsTheTargetWordOnItsBalloonsAndOtherWordsElsewhere()
    {
        Scene();
        var balloons = Balloons("1", "2", "3");
        var words = new[] { "cat", "dog", "sun" }.Select(w => new UpAndAway3Functions.Word { name = w, clip = Clip() }).ToList();
        // Only the first balloon counts as correct, so it alone carries the target word for C.
        var g = UpAndAway<UpAndAway3Functions>(balloons, new[] { "C" }, "words", words, "correctBalloons", balloons.Take(1).ToList());
        Assert.Equal("cat", balloons[0].letter.text);
        Assert.Same(words[0].clip, balloons[0].audioClip);
        Assert.All(balloons.Skip(1), b => Assert.Contains(b.letter.text, new[] { "dog", "sun" }));
        Engine.RunUntil(() => g.activeBalloons.Count == 3);
        // A balloon showing another word is tapped before the cat balloon, which is tapped after
        // it has risen above 1000.
        Click(balloons[1]);
        Engine.RunUntil(() => balloons[0].transform.position.y > 1000);
        Click(balloons[0]);
        Assert.False(balloons[0].btn.interactable);
        AssertWon(1, 30);
    }

    [Fact] // J92
    public void UpAndAwayUnit2HasOneMatchingWordBalloonWhoseTapFadesThemAll()
    {
        Scene();
        var balloons = Balloons("1", "2", "3");
        // Each balloon gets a child word image, and an image is added to its letter object. The
        // discard keeps only the word image assignment.
        balloons.ForEach(b => (b.wordImg, _) = (Make<Image>(null, b), b.letter.gameObject.AddComponent<Image>()));
        var words = Rows<UpAndAwayUnit2Functions>("words", new[] { "sun", "cat", "dog", "hat" }.Select(w => new { name = w, sprite = Spr(w), textImage = Spr(w), clip = Clip() }).ToArray());
        var g = UpAndAway<UpAndAwayUnit2Functions>(balloons, new[] { "sun" }, "words", words);
        // Exactly one balloon's letter object is named sun, and its word image shows the sun
        // sprite. The letter images use three different sprites.
        var sun = balloons.Single(b => b.letter.name == "sun");
        Assert.Equal("sun", sun.wordImg.sprite.name);
        Assert.Equal(3, balloons.Select(b => b.letter.GetComponent<Image>().sprite.name).Distinct().Count());
        Engine.RunUntil(() => g.activeBalloons.Count == 3);
        // A miss, then the sun balloon. Within 2.1 seconds no balloon is active and every word
        // image is transparent.
        Click(balloons.First(b => b != sun));
        Click(sun);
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
        Begin(Add<UpAndAwayFunctionsOld>("inactiveParticles", L(New<ParticleSystem>()), "balloons", balloons, "letters", L(New<CustomButton>("A"))));
        // 1.6 seconds after the start, the balloons are moving to hello.
        Engine.RunSeconds(1.6f);
        Assert.True(balloons[0].anim.GetBool("TransitToHello"));
        // B is wrong for the letter A: it is marked WrongAnswer but stays tappable.
        Click(balloons[1]);
        Assert.True(balloons[1].anim.GetBool("WrongAnswer") && balloons[1].btn.interactable);
        // The first A locks without saying goodbye. Only after the second A do the balloons,
        // including B, say goodbye.
        Click(balloons[0]);
        Assert.False(balloons[0].btn.interactable);
        Assert.False(balloons[0].anim.GetBool("TransitToGoodbye"));
        Click(balloons[2]);
        Engine.RunSeconds(2.1f);
        Assert.True(balloons[1].anim.GetBool("TransitToGoodbye"));
        Engine.RunSeconds(6);
        AssertWon();
    }

    [Fact] // J94
    public void WordRideHintsTheRightLetterAfterThreeMissesThenCompletesTheWord()
    {
        Scene();
        var letters = new[] { "a", "e", "i" }.Select(l => New<LetterButton>(l)).ToList();
        // The first letter is moved to (5,0) so that the hint position check points at it.
        letters[0].transform.position = new Vector3(5, 0);
        var board = New<Board>();
        var clip = Clip();
        var g = Add<WordRideFunctions>("letters", letters, "board", board, "highlightPS", Make<ParticleSystem>("Hint"),
            "elements", Rows<WordRideFunctions>("elements", new { correctText = "cat", missingText = "c_t", correctLetter = "a", sprite = Spr("cat"), clip }));
        Engine.Frame();
        // Before the game begins the letters are locked.
        Assert.False(letters[0].btn.interactable);
        g.OnGameBegin();
        Engine.RunSeconds(3.1f);
        // 3.1 seconds after the start, the board shows c_t and the element's clip is playing.
        Assert.Equal(("c_t", clip), (board.txt.text, spelling.clip));
        // Three misses, with one letter tried twice, bring up a copy of the hint particles on the
        // right letter a.
        foreach (var wrong in new[] { 1, 2, 1 }) Click(letters[wrong]);
        var hint = GameObject.Find("Hint(Clone)").GetComponent<ParticleSystem>();
        Assert.True(hint.isPlaying);
        Assert.Equal(letters[0].transform.position, hint.transform.position);
        // The right letter stops the hint and completes "cat". The win comes between 4.9 and 5.1
        // seconds later.
        Click(letters[0]);
        Assert.False(hint.isPlaying);
        Assert.Equal("cat", board.txt.text);
        Engine.RunSeconds(4.9f);
        Assert.False(Won);
        Engine.RunSeconds(0.2f);
        AssertWon(3);
    }
}
