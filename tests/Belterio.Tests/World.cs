using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of every test: an empty engine world and a data folder of its own; builds scene objects as a scene would hold them.</summary>
public abstract class World : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "belterio-tests", Guid.NewGuid().ToString("N"));

    protected World()
    {
        Engine.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    /// <summary>A new object holding a T, under the parent if given; inactive objects are woken when activated.</summary>
    protected static T Make<T>(string name = null, Component parent = null, bool active = true) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        go.SetActive(active);
        if (parent) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }
}
