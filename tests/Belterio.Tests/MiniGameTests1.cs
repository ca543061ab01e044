/*
 * Plays each mini-game end to end inside the shared exercise scene world. Each test builds the
 * objects a game needs, hands them to the game by field name, starts it, plays it with clicks and
 * drags, and checks the visible state. Games started through Shell first reset the saved session,
 * build a main control and press its start button, and Ended then checks the end screen and the
 * stored rating. Games started with Scene and Begin are judged by AssertWon instead. Where a game
 * waits on an animation event, the test waits for the clip and then calls the matching handler
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralriro.belterio.classroom;
using ralriro.belterio.generic;
using ralriro.belterio.lab;
using ralriro.belterio.pets;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using ET = ralriro.belterio.test;
using M2 = ralriro.belterio.multi2;

public class MiniGameTests1 : ExerciseSceneWorld
{
    /// <summary>
    /// Sets up in a fixed order. The save data is loaded with a fresh session before any control is
    /// built, and an event system is created so the start click can reach its button. The 3D
    /// control exists before MainControl is added. The start button is clicked before returning, so
    /// callers get a game that is already running.
    /// </summary>
    static MainControl Shell(GameBase game)
    {
        SaveLoadManager.LoadGame(new GameData { currentGameSessionData = new GameSessionData() });
        New<EventSystem>();
        Add<Main3DControl>();
        var main = Add<MainControl>("game", game);
        Click(main.startGame.startGame);
        return main;
    }

    /// <summary>
    /// Waits for the end screen with a limit of 60. It then requires the game object to be hidden,
    /// a rating of exactly 1 in the session's console data, and no logged errors.
    /// </summary>
    void Ended(MainControl main)
    {
        Assert.True(Engine.RunUntil(() => main.endScreen.gameObject.activeSelf, 60));
        Assert.False(main.game.gameObject.activeSelf);
        Assert.Equal(1, SaveLoadManager.data.currentGameSessionData.consoleData.currentExerciseRating);
        Assert.Empty(errors);
    }

    /// <summary>
    /// Kid tables need a line renderer whose private m_points already holds two points.
    /// </summary>
    static UILineRenderer Line() => New<UILineRenderer>().Set("m_points", new Vector2[2]);

    [Fact] // J64
    public void PetBotsMatchesEveryKidToThePetWithItsReply()
    {
        var kids = Many(4, () => Add<KidTable>("line", Line()));
        var pets = Many(4, () => Add<PetRobot>());
        var main = Shell(Add<PetGame>("kids", kids, "pets", pets));
        // Prompts and answers are paired per pet: the pet whose answer starts with "Will I" must
        // show the reply as its prompt.
        Assert.Equal("Yes, you will", pets.Single(p => p.answer.StartsWith("Will I")).prompt.text);
        // A first drag onto a pet with a different answer is a miss. The loop that follows still
        // expects every pet to end complete, and Ended still expects a rating of 1.
        Drag(kids[0], pets.First(p => p.answer != kids[0].answer.text));
        foreach (var kid in kids) Drag(kid, pets.First(p => p.answer == kid.answer.text));
        Assert.All(pets, p => Assert.True(p.complete));
        // Only after 0.6 seconds of play must every pet's particles be showing.
        Engine.RunSeconds(.6f);
        Assert.All(pets, p => Assert.True(p.particles.activeSelf));
        Ended(main);
        // A second game over only three kids and three pets checks the drawing of questions. Over
        // eight rounds of StartGameQuestions, each kid's answer must still belong to one of those
        // three pets.
        var three = Add<PetGame>("kids", kids[..3], "pets", pets[..3]);
        for (int i = 0; i < 8; i++)
        {
            three.StartGameQuestions();
            Assert.All(kids[..3], k => Assert.Contains(pets[..3], p => p.answer == k.answer.text));
        }
    }

    [Fact] // J65
    public void FunLabFillsEachBottleWithItsWord()
    {
        var words = Many(4, () => Add<DragBottle>());
        var bottles = Many(4, () => Add<DropBottle>());
        // The draggable words go into the field named bottles and the drop bottles into
        // dropsTargets.
        var main = Shell(Add<LabGame>("bottles", words, "dropsTargets", bottles));
        Assert.Equal("Cake", bottles.Single(b => b.prompt.text == "Food").answer);
        Drag(words[0], bottles.First(b => b.answer != words[0].answer.text));
        foreach (var word in words) Drag(word, bottles.First(b => b.answer == word.answer.text));
        Assert.All(bottles, b => Assert.True(b.complete));
        // A word that has been placed is hidden, so after the loop no word is left showing.
        Assert.All(words, w => Assert.False(w.gameObject.activeSelf));
        Ended(main);
    }

    /// <summary>
    /// Finds the hidden letter by looking up the position of the first underscore of the shown
    /// letters in the icon sprite's name. For an icon named KEY shown as K_Y, index 1 gives "E".
    /// </summary>
    static string MissingLetter(Image icon, TMP_Text letters) => icon.sprite.name[letters.text.IndexOf('_')].ToString();

    [Fact] // J66
    public void Multi2CompletesEveryWordThenTheSubLeaves()
    {
        string[] words = { "KEY", "PAN", "POT" };
        var bubbles = Many(3, () => Add<M2.Multi2Bubble>());
        var game = Add<M2.Multi2Game>("bubbles", bubbles, "icons", words.Select(w => new M2.IconName { name = w, icon = Spr(w) }).ToList());
        var main = Shell(game);
        var seen = new List<string>();
        // Plays one round per word. The order of the words isn't fixed, so the finished words are
        // sorted before they are compared.
        foreach (var _ in words)
        {
            // Reads the letters only once a blanked word is shown, so the previous, completed word
            // is never used.
            Engine.RunUntil(() => game.letters.text.Contains('_'));
            var right = MissingLetter(game.icon, game.letters);
            // Only in the first round is a wrong bubble clicked before the right one.
            if (seen.Count == 0) Click(bubbles.First(b => b.answer != right).selectBubble);
            Click(bubbles.First(b => b.answer == right).selectBubble);
            // The right pick drives the animator to QuestionOut, and the completed word is
            // recorded at that point.
            Engine.RunUntil(() => Playing(game.animator, "QuestionOut"));
            seen.Add(game.letters.text);
            game.NextQuestion(); // QuestionOut's animation event
        }
        // The input words are already in alphabetical order (KEY, PAN, POT), so the sorted record
        // must equal them exactly.
        Assert.Equal(words, seen.OrderBy(w => w));
        Ended(main);
    }

    [Fact] // J66 (prototype)
    public void MissingLetterPrototypeCompletesTheWord()
    {
        var bubbles = Many(3, () => Add<ET.ETBubble>());
        var game = Add<ET.ETGame>("bubbles", bubbles, "icons", new[] { "PAN", "KEY", "POT" }.Select(w => new ET.IconName { name = w, icon = Spr(w) }).ToList());
        // This version starts through its own ETMain start button rather than Shell, so it needs
        // its own event system.
        New<EventSystem>();
        Click(Add<ET.ETMain>("game", game).startGame);
        var right = MissingLetter(game.icon, game.letters);
        var wrong = bubbles.First(b => b.answer != right);
        Click(wrong.selectBubble);
        // A wrong bubble hides only its own container and leaves the underscore in place.
        Assert.False(wrong.bubbleContainer.activeSelf);
        Assert.Contains("_", game.letters.text);
        Click(bubbles.First(b => b.answer == right).selectBubble);
        // The right bubble fills the blank, so the letters then spell the icon's sprite name.
        Assert.Equal(game.icon.sprite.name, game.letters.text);
        Assert.Empty(errors);
    }

    [Fact] // J68
    public void DigTheCandyPicksTheNamedLetterOfEachTask()
    {
        Scene();
        var panel = New<GameObject>("Question");
        New<TextMeshProUGUI>("Text", panel.transform);
        var replay = New<CustomButton>("Replay", panel.transform);
        var options = new List<CustomButton>();
        // Builds one task with a button per letter and appends each button to the shared options
        // list in task order. Across both tasks, options[0..3] are A, B, C and D.
        Task Step(string question, params string[] letters)
        {
            var task = Go("Task").AddComponent<Task>();
            foreach (var letter in letters) options.Add(New<CustomButton>(letter, task));
            return On(task, "question", question);
        }
        var tasks = L(Step("Find B", "A", "B"), Step("Find D", "C", "D"));
        var first = tasks[0];
        var pile = New<GameObject>("Candies");
        Begin(Add<DigTheCandyFunctions>("questionPanel", panel, "candyParent", pile, "totalCandies", 3f, "candySprites", L(new Sprite()),
            "tasks", tasks, "positions", Spots(2), "buttons", options));
        // Replay must play the first task's instructions clip.
        Click(replay);
        Assert.Same(first.instructionsClip, spelling.clip);
        var candy = pile.GetComponentInChildren<Candy>();
        // Pressing the candy must remove it within half a second.
        candy.OnPointerDown(Pointer());
        Engine.RunSeconds(0.5f);
        Assert.False(candy.gameObject.activeSelf);
        // options[0] (A) is a miss for "Find B". options[1] (B) then finishes the first task and
        // options[3] (D) the second.
        Click(options[0]);
        Click(options[1]);
        Click(options[3]);
        AssertWon(1, 60);
    }

    /// <summary>
    /// Builds a picture task with three dots. Its fill is the image of a Button, so tests can click
    /// it to colour the picture.
    /// </summary>
    static dotDotTask DotTask()
    {
        var task = Go("Picture").AddComponent<dotDotTask>();
        for (int i = 0; i < 3; i++) New<dotButton>("Dot", task);
        return On(task, "spriteFill", New<Image>("Fill").gameObject.AddComponent<Button>().image);
    }

    [Fact] // J69
    public void ConnectTheDotsJoinsTheNumbersInOrder()
    {
        Scene();
        var (task, next) = (DotTask(), DotTask());
        var screen = New<GameObject>("Game Screen");
        Begin(Add<dotDotFunctions>("tasks", L(task, next), "gameScreen", screen));
        var dots = task.dots;
        // Dots are numbered 1 to 3 in child order.
        Assert.Equal(new[] { "1", "2", "3" }, dots.Select(d => d.txt.text));
        // None of these three drags may leave a line on the game screen: two start past the first
        // dot, and the third skips dot 2.
        Drag(dots[2], dots[1]);
        Drag(dots[1], dots[2]);
        Drag(dots[0], dots[2]);
        Engine.Frame();
        Assert.Null(screen.GetComponentInChildren<UILineRenderer>());
        // A single drag through all three dots in order completes the picture. Within the limit it
        // must hide as the next picture shows.
        Drag(dots[0], dots[1], dots[2]);
        Assert.True(Engine.RunUntil(() => next.gameObject.activeSelf, 60) && !task.gameObject.activeSelf);
        Drag(next.dots[0], next.dots[1], next.dots[2]);
        AssertWon(0, 60);
        // On the last picture the text animator must be playing Pop.
        Assert.True(Playing(next.textAnimator, "Pop"));
    }

    [Fact] // J70
    public void ConnectTheDotsThenColourAlternatesLettersAndNumbers()
    {
        Scene();
        var tasks = L(DotTask(), DotTask());
        var red = New<CustomButton>("Red");
        red.img.color = Color.red;
        Begin(Add<dotDot2Functions>("tasks", L(tasks.ToArray()), "colorButtons", L(red)));
        var labels = new List<string>();
        foreach (var task in tasks)
        {
            Engine.RunUntil(() => task.gameObject.activeSelf, 60);
            // Records the dot labels of each picture. The final check expects letters on the first
            // picture and numbers on the second.
            labels.Add(string.Concat(task.dots.Select(d => d.txt.text)));
            // A drag that starts at the second dot comes before the full drag in order.
            Drag(task.dots[1], task.dots[2]);
            Drag(task.dots[0], task.dots[1], task.dots[2]);
            // Only on the first picture is the fill clicked before any colour has been chosen.
            if (task == tasks[0]) Click(task.spriteFill);
            Click(red);
            Click(task.spriteFill);
            Assert.Equal(Color.red, task.spriteFill.color);
        }
        AssertWon(0, 60);
        // Once both pictures are done, the first one stays hidden.
        Assert.False(tasks[0].gameObject.activeSelf);
        Assert.Equal(new[] { "abc", "123" }, labels);
    }

    [Fact] // J71
    public void EyeInTheSkyPicksTheHeardWordsAndPopsABalloonPerMiss()
    {
        Scene();
        string[] words = { "cat", "dog" };
        var pictures = Many(2, () => New<CustomButton>());
        var balloons = Many(3, () => New<Balloon>());
        Begin(Add<EyeInTheSkyFunctions>("UnmatchedElements", L(pictures), "balloons", L(balloons),
            "sprites", words.Select(Spr).ToList(), "wordClips", words.Select(w => Clip(1, w)).ToList()));
        // Waits for a balloon animation cue, calls that clip's end handler on every balloon, then
        // lets one frame pass so the game sees the result.
        void Animate(Func<bool> cue, Action<Balloon> end)
        {
            Assert.True(Engine.RunUntil(cue));
            foreach (var b in balloons) end(b); // the clip's animation event
            Engine.Frame();
        }
        Animate(() => Playing(balloons[0], "Hello"), b => b.OnHelloEnd());
        // Pictures are judged against the spoken clip by name. Clicking the picture with a
        // different name is the miss.
        Click(pictures.First(p => p.name != spelling.clip.name));
        Engine.RunSeconds(2f);
        // Two seconds after the miss, the first balloon's sprite is hidden.
        Assert.False(balloons[0].sprite.gameObject.activeSelf);
        Click(pictures.First(p => p.name == spelling.clip.name));
        // After the right pick, the balloons are taken through goodbye and back to hello. The
        // first balloon's sprite must then show again.
        Animate(() => balloons[0].anim.GetBool("TransitToGoodbye"), b => b.OnGoodbyeEnd());
        Animate(() => balloons[0].anim.GetBool("TransitToHello"), b => b.OnHelloEnd());
        Assert.True(balloons[0].sprite.gameObject.activeSelf);
        // Only pictures that are still interactable are considered, so a picture already matched
        // can't be picked again.
        Click(pictures.First(p => p.name == spelling.clip.name && p.btn.interactable));
        AssertWon(1, 60);
    }

    [Fact] // J72
    public void FamilyPartyAnswersForBothPeople()
    {
        Scene();
        // Each choice gets a sprite named after its word and a Sparkles particle child.
        CustomButton Choice(string word)
        {
            var b = New<CustomButton>();
            b.img.sprite = Spr(word);
            New<ParticleSystem>("Sparkles", b);
            return b;
        }
        var (cake, milk, hat, bag) = (Choice("cake"), Choice("milk"), Choice("hat"), Choice("bag"));
        // Each person image sits on an object that also carries a Shadow.
        Image Person() => New<Shadow>().gameObject.AddComponent<Image>();
        var task = Add<FamilyPartyTask>("leftButtons", L(cake, milk), "rightButtons", L(hat, bag), "leftAnswer", "cake", "rightAnswer", "hat",
            "leftPersonImage", Person(), "rightPersonImage", Person());
        Begin(Add<FamilyPartyFunctions>("tasks", L(task), "allTaskButtons", L(cake, milk, hat, bag)));
        Click(milk);
        // Milk isn't an answer for either person, so it is marked WrongAnswer. The single task is
        // then finished by cake on the left and hat on the right.
        Assert.True(milk.anim.GetBool("WrongAnswer"));
        Click(cake);
        Click(hat);
        AssertWon(0, 60);
        Assert.True(cake.anim.GetBool("CorrectAnswer") && hat.anim.GetBool("CorrectAnswer"));
    }

    [Fact] // J73
    public void FlashcardsFlipsTheDeckDownToTheFirstCard()
    {
        Scene();
        var content = New<GameObject>("Content");
        New<Image>("Picture", content.transform);
        var word = New<TextMeshProUGUI>("Word", content.transform);
        var cards = Many(2, () => New<FlashCard>());
        var (reveal, audio, cat) = (New<CustomButton>("Reveal"), New<CustomButton>("Audio"), Clip(1, "cat"));
        var cat2 = new FlashcardsFunctions.Content { text = "cat", clip = cat };
        Begin(Add<FlashcardsFunctions>("content", content, "deckCards", L(cards), "revealButton", reveal, "audioButton", audio,
            "enterLeaveSpeed", 3000f, "speed", 3000f, "flippedContents", L(cat2, cat2)));
        // Cards are clicked from the top of the deck, index 1 first, down to the first card.
        Click(cards[1]);
        Click(reveal);
        Click(audio);
        // Reveal shows the word "cat", and the audio button plays that content's clip.
        Assert.True(word.gameObject.activeSelf && word.text == "cat");
        Assert.Same(cat, spelling.clip);
        Click(cards[0]);
        AssertWon(0, 60);
        // After the first card, every card in the deck must have flipped.
        Assert.All(cards, c => Assert.True(c.anim.GetBool("CardFlip")));
    }

    [Fact] // J74
    public void FunWithNumbersRevealsTheBalloonOfEachButton()
    {
        Scene();
        var names = new[] { "3", "7" };
        var buttons = names.Select(n => New<CustomButton>(n)).ToArray();
        var balloons = names.Select(n => New<FunWithNumbersBalloon>(n)).ToArray();
        Begin(Add<FunWithNumbersFunctions>("audioButtons", L(buttons), "balloons", L(balloons)));
        // Buttons and balloons share the names 3 and 7. Each click must make the balloon of the
        // same name play its reveal particles and show its own name as text.
        foreach (var b in buttons) Click(b);
        AssertWon(0, 60);
        Assert.All(balloons, b => Assert.True(b.revealPS.isPlaying && b.txt.text == b.name));
    }

    [Fact] // J75
    public void MagicalForest2ColoursEachPicture()
    {
        Scene();
        var (red, blue, picture, tigi) = (New<CustomButton>("Red"), New<CustomButton>("Blue"), New<CustomButton>("Picture"), New<Animator>());
        red.img.color = Color.red;
        blue.img.color = Color.blue;
        Begin(Add<MagicalForest2Functions>("colorButtons", L(red, blue), "coloringTaskButton", picture, "tigiAnim", tigi,
            "tasks", Rows<MagicalForest2Functions>("tasks", new { }, new { })));
        Click(red);
        Click(picture);
        Assert.Equal(Color.red, picture.img.color);
        // Tigi plays Excited as soon as the first round is coloured.
        Assert.True(Playing(tigi, "Excited"));
        Click(blue);
        Click(picture);
        AssertWon(0, 60);
        Assert.Equal(Color.blue, picture.img.color);
    }

    [Fact] // J76
    public void NumbersAhoyChecksTheCountOfColouredCircles()
    {
        Scene();
        var (red, check, number) = (New<CustomButton>("Red"), New<CustomButton>("Check"), New<Animator>("Number"));
        red.img.color = Color.red;
        New<Image>("Digit", number);
        var circles = Many(3, () => New<CustomButton>("Circle"));
        // One task asks for the number 2 among three circles.
        Begin(Add<NumbersAhoyFunctions>("colorButtons", L(red), "circleButtons", L(circles), "checkButton", check, "numberAnim", number, "tasks", Rows<NumbersAhoyFunctions>("tasks", new { number = 2 })));
        Click(red);
        Click(circles[0]);
        Click(circles[1]);
        // Clicking a coloured circle again resets it to white.
        Click(circles[1]);
        Assert.Equal(Color.white, circles[1].img.color);
        // Checking with one red circle when two are asked for is a miss. After 1.2 seconds the
        // circles are white again.
        Click(check);
        Engine.RunSeconds(1.2f);
        Assert.Equal(Color.white, circles[0].img.color);
        // Red stays selected after the failed check, so colouring two circles and checking again
        // wins.
        Click(circles[0]);
        Click(circles[2]);
        Click(check);
        AssertWon(0, 60);
        Assert.True(circles[2].anim.GetBool("CorrectAnswer"));
    }

    [Fact] // J77
    public void PlayroomPutsEveryPictureOnItsSlot()
    {
        Scene();
        var (pictures, slots) = Pieces("Slot", "Ball", "Car");
        var boy = New<Animator>();
        Begin(Add<PlayroomFunctions>("DragableObjects", L(pictures), "DropObjects", L(slots), "boyAnim", boy, "dragPositions", Spots(2), "dropPositions", Spots(2)));
        // A drop on the wrong slot leaves the picture in play and the boy not Excited.
        Drag(pictures[0], slots[1]);
        Assert.True(pictures[0].gameObject.activeSelf && !Playing(boy, "Excited"));
        Drag(pictures[0], slots[0]);
        Assert.True(Playing(boy, "Excited") && slots[0].correctImage.activeSelf && !pictures[0].gameObject.activeSelf);
        Drag(pictures[1], slots[1]);
        AssertWon(0, 60);
    }

    [Fact] // J78, J67 (its second part is the colouring)
    public void Playroom2MatchesThenColoursThePictureInItsSecondPart()
    {
        Scene();
        var (pictures, slots) = Pieces("Slot", "Ball", "Car");
        var room = New<GameObject>("Room");
        // The slots sit under a room object, which the second part hides.
        foreach (var slot in slots) slot.transform.SetParent(room.transform);
        var parts = Many(2, () => New<DropObject>("Part"));
        var red = New<CustomButton>("Red");
        red.img.color = Color.red;
        var colouring = Add<ColoringExercise>("colorButtons", L(red));
        var game = Add<Playroom2Functions>("DragableObjects", L(pictures), "DropObjects", L(slots), "dragPositions", Spots(2), "hasSecondPart", true);
        // The second part is wired up here. When it starts, the room is hidden and the colouring
        // exercise builds its parts.
        game.startSecondPart.AddListener(() => room.SetActive(false));
        game.startSecondPart.AddListener(colouring.InstantiateColoringPart);
        Begin(game);
        // Picture 1 dropped on slot 0 is a miss; the next two drags put each picture on its own
        // slot.
        Drag(pictures[1], slots[0]);
        Drag(pictures[0], slots[0]);
        Drag(pictures[1], slots[1]);
        Assert.All(slots, s => Assert.True(s.correctImage.activeSelf));
        // Clicking a part before any colour is chosen comes first; then red is picked and every
        // part is coloured.
        Click(parts[0]);
        Click(red);
        foreach (var part in parts) Click(part);
        AssertWon(0, 60);
        Assert.All(parts, p => Assert.Equal(Color.red, p.btn.image.color));
    }

    [Fact] // J79
    public void Playroom2JobsPutsThePieceOnEachAnnouncedTarget()
    {
        Scene();
        var (pieces, targets) = Pieces("", "Cook", "Nurse");
        var (first, second) = (Clip(1, "first"), Clip(1, "second"));
        // The second target's star is cleared, and the run must still finish.
        targets[1].star = null;
        Begin(Add<Playroom2JobsFunctions>("DragableObjects", L(pieces), "DropObjects", L(targets), "dragPositions", Spots(2), "dropPositions", Spots(2),
            "numbers", L(first, second), "tasks", Rows<Playroom2JobsFunctions>("tasks", new { }, new { })));
        // Each round first says an ordinal clip and then the clip of one target. The piece named
        // like that target is the right one.
        foreach (var ordinal in new[] { first, second })
        {
            Assert.True(Engine.RunUntil(() => spelling.clip == ordinal));
            Assert.True(Engine.RunUntil(() => targets.Any(t => t.audioClip == spelling.clip)));
            var target = targets.Single(t => t.audioClip == spelling.clip);
            var piece = pieces.Single(p => p.name == target.name);
            // In the first round the other piece is first dropped on the other target. That miss
            // must bring the first ordinal back and leave the piece in play.
            if (ordinal == first)
            {
                var other = pieces.Single(p => p != piece);
                Drag(other, targets.Single(t => t != target));
                Assert.True(Engine.RunUntil(() => spelling.clip == first));
                Assert.True(other.gameObject.activeSelf);
            }
            Drag(piece, target);
            Assert.True(target.correctImage.activeSelf && !piece.gameObject.activeSelf);
        }
        AssertWon(0, 60);
    }

    [Fact] // J80
    public void Playroom3MatchesAndEveryKidCheers()
    {
        Scene();
        var (pictures, slots) = Pieces("Slot", "Ball", "Car");
        var kids = Many(2, () => New<HeroObject>());
        Begin(Add<Playroom3Functions>("DragableObjects", L(pictures), "DropObjects", L(slots), "kids", L(kids)));
        Drag(pictures[0], slots[1]);
        // A wrong drop leaves every kid not Excited, while a right one makes all of them Excited.
        Assert.DoesNotContain(kids, k => Playing(k, "Excited"));
        Drag(pictures[0], slots[0]);
        Assert.All(kids, k => Assert.True(Playing(k, "Excited")));
        Drag(pictures[1], slots[1]);
        AssertWon(0, 60);
    }
}
