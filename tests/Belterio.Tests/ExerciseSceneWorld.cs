using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ralriro.belterio.exercises;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Base of the exercise mini-game tests: the shared objects of an exercise scene, and helpers to build and play one.</summary>
public abstract class ExerciseSceneWorld : World
{
    static readonly Assembly game = typeof(AudioManager).Assembly;
    protected readonly Sprite miss = Spr("miss");
    protected Animator victory;
    protected TextMeshProUGUI victoryText;
    protected Image token;
    protected AudioSource theme, spelling;

    /// <summary>The scene's managers and panels, the current session's exercise being a challenging one with 3 tokens.</summary>
    protected void Scene()
    {
        SaveLoadManager.LoadGame(new GameData { currentGameSessionData = new GameSessionData { consoleData = { currentSessionID = 0 } } });
        var session = ScriptableObject.CreateInstance<ExerciseSession>();
        session.exercises.Add(new() { exercise = ScriptableObject.CreateInstance<Exercise>() });
        session.exercises[0].exercise.isChallengingExercise = true;
        var unit = ScriptableObject.CreateInstance<ExerciseUnit>();
        unit.sessions.Add(session);
        var level = ScriptableObject.CreateInstance<ExerciseLevel>();
        level.units.Add(unit);
        Add<ExerciseManager>("levels", L(level));
        Sounds();
        Add<AudioManager>("themeSource", theme = New<AudioSource>(), "spellingSource", spelling = New<AudioSource>());
        New<EventSystem>();
        var ui = Go("UI").AddComponent<UIUtilities>();
        New<Camera>("Camera", ui);
        New<CanvasScaler>("Canvas", ui);
        On(ui);
        Add<VictoryPanel>("VictoryAnim", victory = New<Animator>(), "challengingExerciseText", victoryText = New<TextMeshProUGUI>());
        Add<ChallengingExercisePanel>("tokens", L(Many(3, () => Add<Token>("tokenImage", token = New<Image>(), "missSprite", miss))));
        Add<MainMenuFunctions>();
        GameObject Sequence() { var s = New<GameObject>("sequence"); New<CursorCommand>("command", s.transform); return s; }
        Add<TutorialManager>("sequences", L(Sequence(), Sequence()));
    }

    /// <summary>An inactive UI object (RectTransform, Animator), under the parent if given.</summary>
    protected static GameObject Go(string name, Component parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(Animator));
        go.SetActive(false);
        if (parent) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A T as a scene holds it (Filled; a button has an image and a label named as it), active unless its parent is not.</summary>
    protected static T New<T>(string name = "o", Component parent = null) where T : Object => (T)New(typeof(T), name, parent);

    static Object New(Type t, string name, Component parent = null, int depth = 3)
    {
        if (t == typeof(AudioClip)) return Clip(1, name);
        if (t == typeof(Sprite)) return Spr(name);
        if (t != typeof(GameObject) && (t.IsAbstract || !typeof(Component).IsAssignableFrom(t))) return null;
        var go = Go(name, parent);
        if (typeof(CustomButton).IsAssignableFrom(t))
        {
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            New<Image>(name, go.transform);
            New<TextMeshProUGUI>(name, go.transform).text = name;
        }
        var c = t == typeof(GameObject) ? null : go.GetComponent(t) ?? Fill(go.AddComponent(t), depth);
        go.SetActive(true);
        return c ? c : go;
    }

    /// <summary>As a scene holds it: lists exist; unset references of the game's fields point at new objects.</summary>
    protected static T Fill<T>(T o, int depth = 3)
    {
        for (var t = o.GetType(); t.Assembly == game; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(o) is var v && (v == null || v is Object u && !u))
                    f.SetValue(o, f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                        ? Activator.CreateInstance(f.FieldType) : depth > 0 ? New(f.FieldType, f.Name, null, depth - 1) : null);
        return o;
    }

    /// <summary>Sets the fields (name, value, ...), fills the rest and wakes the object.</summary>
    protected static T On<T>(T c, params object[] fields) where T : Component
    {
        for (int i = 0; i < fields.Length; i += 2) c.Set((string)fields[i], fields[i + 1]);
        Fill(c).gameObject.SetActive(true);
        return c;
    }

    protected static T Add<T>(params object[] fields) where T : Component => On(Go(typeof(T).Name).AddComponent<T>(), fields);
    protected static List<T> L<T>(params T[] items) => new(items);
    protected static T[] Many<T>(int n, Func<T> make) => Enumerable.Range(0, n).Select(_ => make()).ToArray();
    protected static AudioClip Clip(float seconds = 1, string name = "clip") => AudioClip.Create(name, (int)(seconds * 100), 1, 100, false);

    protected static Sprite Spr(string name)
    {
        var s = Sprite.Create(null, new Rect(0, 0, 10, 10), Vector2.zero);
        s.name = name;
        return s;
    }

    /// <summary>n places 200 apart.</summary>
    protected static List<Transform> Spots(int n) =>
        Enumerable.Range(0, n).Select(i => { var p = New<Transform>(); p.position = new Vector3(i * 200, 0); return p; }).ToList();

    /// <summary>The list for T's field: a row per object, with its properties' values, the rest Filled.</summary>
    protected static new IList Rows<T>(string field, params object[] rows)
    {
        var list = World.Rows<T>(field, rows);
        foreach (var o in list) Fill(o);
        return list;
    }

    /// <summary>A picture per name and its slot (name + suffix), the slot's correct image hidden, its star with a particle system.</summary>
    protected static (DragObject[], DropObject[]) Pieces(string suffix, params string[] names) =>
        (names.Select(n => New<DragObject>(n)).ToArray(),
         names.Select(n => New<DropObject>(n + suffix)).Select(d => { d.correctImage.AddComponent<Image>().gameObject.SetActive(false); d.star.AddComponent<ParticleSystem>(); return d; }).ToArray());

    protected static bool Playing(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    /// <summary>Runs the scene's first frame and tells the game to begin, as its scene does.</summary>
    protected static T Begin<T>(T game) where T : Component
    {
        Engine.Frame();
        game.gameObject.SendMessage("OnGameBegin");
        return game;
    }

    protected static PointerEventData Pointer(params Component[] over)
    {
        Assert.True(Engine.RunUntil(() => EventSystem.current, 60));
        var data = new PointerEventData(EventSystem.current);
        foreach (var o in over) data.hovered.Add(o.gameObject);
        return data;
    }

    /// <summary>After a frame, clicks the target's button as soon as it can be clicked.</summary>
    protected static void Click(Component target)
    {
        var button = target.GetComponentInChildren<Button>(true);
        Engine.Frame();
        Engine.RunUntil(() => button.isActiveAndEnabled && button.IsInteractable(), 60);
        button.OnPointerClick(Pointer());
    }

    /// <summary>After a frame, drags from over each target in turn, dropping on the last.</summary>
    protected static void Drag(Component from, params Component[] over)
    {
        Engine.Frame();
        ((IBeginDragHandler)from).OnBeginDrag(Pointer());
        foreach (var o in over) ((IDragHandler)from).OnDrag(Pointer(o));
        ((IEndDragHandler)from).OnEndDrag(Pointer(over.Last()));
    }

    protected bool Won => Playing(victory, "Pop Up");

    /// <summary>The victory panel pops up (at once or within the seconds), with no exception logged and the tokens and message the mistakes earn.</summary>
    protected void AssertWon(int mistakes = 0, float within = 0)
    {
        Assert.True(Engine.RunUntil(() => Won, within));
        Assert.Empty(errors);
        Assert.Equal((mistakes, 3), (ChallengingExercisePanel.instance.mistakesAmount, ChallengingExercisePanel.instance.tokenAmount));
        Assert.Equal(mistakes > 0 ? miss : null, token.sprite);
        Assert.StartsWith(mistakes > 0 ? "Only a few mistakes" : "You won 3 tokens", victoryText.text);
    }
}
