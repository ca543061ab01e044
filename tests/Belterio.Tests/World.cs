using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of every test: an empty engine world, the game's static state as at start, and a data folder of its own.</summary>
public abstract class World : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "belterio-tests", Guid.NewGuid().ToString("N"));
    GameServer.Server server;
    /// <summary>The exceptions the engine logged during the test.</summary>
    protected readonly List<string> errors = new();

    protected World()
    {
        Engine.Reset();
        ResetGameStatics();
        Application.logMessageReceived += OnLog;
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
    }

    void OnLog(string message, string stack, LogType type) { if (type == LogType.Exception) errors.Add(message); }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        server?.Stop();
        Engine.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    static readonly List<(FieldInfo field, object value)> initialStatics = TakeInitialStatics();

    /// <summary>The game's static fields as its static constructors leave them.</summary>
    static List<(FieldInfo, object)> TakeInitialStatics()
    {
        var statics = new List<(FieldInfo, object)>();
        foreach (var type in typeof(ServerControl).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters || type.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) statics.Add((f, Fresh(f.GetValue(null))));
        }
        return statics;
    }

    /// <summary>Static fields of the game's classes go back to their initial values, as in a new run of the game.</summary>
    static void ResetGameStatics()
    {
        foreach (var (field, value) in initialStatics) field.SetValue(null, Fresh(value));
    }

    /// <summary>A new copy of a collection or of a plain object with a parameterless constructor; other values as they are.</summary>
    static object Fresh(object value) => value switch
    {
        null or string or Delegate or UnityEngine.Object or Type => value,
        ICollection collection when !(value is Array) => Activator.CreateInstance(value.GetType(), collection),
        _ when value.GetType().IsClass && value.GetType().GetConstructor(Type.EmptyTypes) != null => Activator.CreateInstance(value.GetType()),
        _ => value,
    };

    /// <summary>Starts the game server stand-in on a free loopback port with its example accounts (unsubscribed, unless the test subscribes them to levels) and assets, copied to the data folder, and points the client settings at it.</summary>
    protected GameServer.Server StartServer(params string[] subscriptions)
    {
        var accounts = Path.Combine(dataPath, "accounts.json");
        File.WriteAllText(accounts, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "accounts.json"))
            .Replace("\"subscriptions\": []", "\"subscriptions\": [" + string.Join(", ", subscriptions.Select(s => "\"" + s + "\"")) + "]"));
        foreach (var asset in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "assets"), "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(dataPath, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "assets"), asset));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(asset, copy);
        }
        server = new GameServer.Server(accounts, dataPath);
        server.Start(0);
        var url = "http://127.0.0.1:" + server.Port;
        Resources.Load<ClientsListSO>("ClientsListSO").clients[0].url = url;
        Resources.Load<GameSettingsSO>("GameSettings").quasavelURL = url + "/api";
        return server;
    }

    /// <summary>Types and clicks as the player would, through the host's commands (type, click, toggle, key).</summary>
    protected static void Do(string command) => Assert.True(Program.Execute(command), command);

    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text;

    /// <summary>A new object holding a T, under the parent if given; inactive objects are woken when activated.</summary>
    protected static T Make<T>(string name = null, Component parent = null, bool active = true) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        go.SetActive(active);
        if (parent) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>The value of T's serialized field of entries of a nested class (a List, an array, or a list holding the single entry): a row per object, its properties set as the fields of that name.</summary>
    protected static IList Rows<T>(string field, params object[] rows)
    {
        var type = typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FieldType;
        var row = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : type;
        var array = Array.CreateInstance(row, rows.Length);
        for (int i = 0; i < rows.Length; i++)
        {
            var o = Activator.CreateInstance(row, true);
            foreach (var p in rows[i].GetType().GetProperties()) o.Set(p.Name, p.GetValue(rows[i]));
            array.SetValue(o, i);
        }
        return type.IsArray ? array : (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(row), array);
    }

    /// <summary>The persistent sound manager, its music source looping, with a 0.05 s clip per given sound.</summary>
    protected static (AudioSource music, AudioSource sfx) Sounds(params SoundType[] types)
    {
        var manager = Make<SoundManager>(active: false);
        var (music, sfx) = (manager.gameObject.AddComponent<AudioSource>(), manager.gameObject.AddComponent<AudioSource>());
        music.loop = true;
        manager.Set("musicSource", music).Set("sfxSource", sfx)
            .Set("sounds", Rows<SoundManager>("sounds", types.Select(t => new { type = t, clip = AudioClip.Create(t + "", 5, 1, 100, false) }).ToArray()));
        manager.gameObject.SetActive(true);
        return (music, sfx);
    }
}
