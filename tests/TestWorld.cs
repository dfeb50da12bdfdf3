using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the job tests: each test starts in a fresh world (the engine's Host reset, PlayerPrefs
/// emptied in a folder of this test process), as a new start of the game would find it.
/// </summary>
public abstract class TestWorld : IDisposable
{
    protected TestWorld()
    {
        Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "runner-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(Host.persistentDataPath);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Umeng.UmengLog.sent.Clear();
    }

    public virtual void Dispose()
    {
        Host.Reset();
    }

    /// <summary>A scene object with the given components, alive at once (Awake/OnEnable ran).</summary>
    protected static GameObject Make(string name, params Type[] components)
    {
        return new GameObject(name, components);
    }

    protected static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>A child object under parent, for the parts a prefab or scene holds.</summary>
    protected static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }
}
