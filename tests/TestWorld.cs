using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts in a fresh world (the engine's Host reset, the game's
/// static fields back to their first values, PlayerPrefs emptied in a folder of this test process),
/// as a new start of the game would find it.
/// </summary>
public abstract class TestWorld : IDisposable
{
    // The game's static fields as the program starts: value, and the items of a static collection.
    static readonly List<Tuple<FieldInfo, object, ArrayList>> firstStatics = new List<Tuple<FieldInfo, object, ArrayList>>();

    static TestWorld()
    {
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral) continue;
                object v = f.GetValue(null);
                firstStatics.Add(Tuple.Create(f, v, v is IList l ? new ArrayList(l) : null));
            }
        }
    }

    protected TestWorld()
    {
        ResetStatics();
        Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "runner-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(Host.persistentDataPath);
        foreach (string f in Directory.GetFiles(Host.persistentDataPath)) File.Delete(f); // no save file or capture of an earlier test
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Umeng.UmengLog.sent.Clear();
    }

    /// <summary>The game's static fields back to their values at the start of the program.</summary>
    protected static void ResetStatics()
    {
        foreach (var s in firstStatics)
        {
            if (!s.Item1.IsInitOnly) s.Item1.SetValue(null, s.Item2);
            if (s.Item3 == null) continue;
            IList l = (IList)s.Item2;
            if (l.IsFixedSize) s.Item3.CopyTo((Array)l);
            else { l.Clear(); foreach (object o in s.Item3) l.Add(o); }
        }
    }

    public void Dispose()
    {
        Host.Reset();
    }

    /// <summary>A scene object with the given components, alive at once (Awake/OnEnable ran).</summary>
    protected static GameObject Make(string name, params Type[] components)
    {
        return new GameObject(name, components);
    }

    /// <summary>A scene object whose inspector fields are set before it wakes, as a loaded scene's are.</summary>
    protected static T Built<T>(string name, Action<T> fields) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        fields?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    protected static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>A menu prefab where MenuLoader finds it for the 640 x 1136 screen.</summary>
    protected static GameObject UiPrefab(string menu, params Type[] components)
    {
        GameObject p = Host.NewPrefab("640_1136" + menu);
        foreach (Type t in components) p.AddComponent(t);
        Host.RegisterResource("UI/640_1136UI/640_1136" + menu, p);
        return p;
    }

    /// <summary>A button as NGUI makes it: a sprite, a collider, the fade it plays when pressed; then its listeners.</summary>
    protected static GameObject Button(GameObject parent, string name, params Type[] components)
    {
        GameObject b = Child(parent, name, typeof(UISprite), typeof(BoxCollider), typeof(UIFadeManager));
        foreach (Type t in components) b.AddComponent(t);
        return b;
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
