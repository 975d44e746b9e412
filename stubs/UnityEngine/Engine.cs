// Stand-in for the Unity engine: the scene, messages, the frame loop, time, input and the host API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>Registry of live objects, message dispatch and destruction.</summary>
internal static class Scene
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Component> components = new();
    internal static readonly List<Object> destroyQueue = new();
    internal static readonly Dictionary<int, Action> builders = new();
    internal static int? pendingLoad;
    // Above 0 while a scene builder or a clone is being made: Awake/OnEnable wait.
    internal static int suspend;

    private static readonly Dictionary<(Type, string), MethodInfo> methods = new();

    // The most-derived declaration with that name, private included, taking 0 or 1 argument.
    private static MethodInfo Find(Type type, string name)
    {
        if (!methods.TryGetValue((type, name), out MethodInfo found))
        {
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[(type, name)] = found;
        }
        return found;
    }

    /// <summary>Calls the message if the behaviour has it; exceptions are logged, as in Unity.</summary>
    internal static bool Call(MonoBehaviour b, string name, object arg)
    {
        MethodInfo m = Find(b.GetType(), name);
        if (m == null)
        {
            return false;
        }
        ParameterInfo[] ps = m.GetParameters();
        Type pt = ps.Length == 1 ? ps[0].ParameterType : null;
        try
        {
            m.Invoke(b, pt == null ? null : new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
        }
        catch (TargetInvocationException e)
        {
            Host.Report(e.InnerException);
        }
        return true;
    }

    /// <summary>Sends a message to the running behaviours of one object.</summary>
    internal static void Send(GameObject go, string name, object arg)
    {
        foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
        {
            if (b.enableCalled)
            {
                Call(b, name, arg);
            }
        }
    }

    internal static List<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>().ToList();

    /// <summary>Brings Awake/OnEnable/OnDisable in line with the behaviour's state.</summary>
    internal static void Refresh(MonoBehaviour b)
    {
        if (suspend > 0)
        {
            return;
        }
        if (!b.awoken && Live(b))
        {
            b.awoken = true;
            Call(b, "Awake", null);
        }
        bool on = Live(b) && b.enabled;
        if (on != b.enableCalled)
        {
            b.enableCalled = on;
            Call(b, on ? "OnEnable" : "OnDisable", null);
        }
    }

    private static bool Live(MonoBehaviour b) => !b.destroyed && b.go.activeInHierarchy && b.go.inScene;

    internal static void RefreshTree(GameObject root)
    {
        if (suspend == 0)
        {
            TreeBehaviours(root).ForEach(Refresh);
        }
    }

    private static List<GameObject> Tree(GameObject root)
    {
        List<GameObject> tree = new() { root };
        for (int i = 0; i < tree.Count; i++)
        {
            tree.AddRange(tree[i].transform.children.Select(c => c.go));
        }
        return tree;
    }

    // In creation order.
    private static List<MonoBehaviour> TreeBehaviours(GameObject root) =>
        Tree(root).SelectMany(g => g.components).OfType<MonoBehaviour>().OrderBy(b => b.id).ToList();

    // OnDisable, then OnDestroy if it was ever awake.
    private static void Retire(MonoBehaviour b, bool destroy)
    {
        if (b.enableCalled)
        {
            b.enableCalled = false;
            Call(b, "OnDisable", null);
        }
        if (destroy && b.awoken)
        {
            Call(b, "OnDestroy", null);
        }
    }

    /// <summary>OnDisable then OnDestroy (if in the scene), then the object is gone.</summary>
    internal static void DestroyNow(Object o, bool messages)
    {
        if (o.destroyed)
        {
            return;
        }
        if (o is GameObject go)
        {
            if (messages && go.inScene)
            {
                List<MonoBehaviour> bs = TreeBehaviours(go);
                bs.ForEach(b => Retire(b, false));
                bs.ForEach(b => Retire(b, true));
            }
            Transform t = go.transform;
            t.parentRef?.children.RemoveAll(c => ReferenceEquals(c, t));
            t.parentRef = null;
            foreach (GameObject g in Tree(go))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }
        else if (o is Transform)
        {
            Debug.LogError("Destroying a Transform is not allowed");
        }
        else if (o is Component c)
        {
            if (messages && c is MonoBehaviour b && c.go.inScene)
            {
                Retire(b, true);
            }
            c.go.components.RemoveAll(x => ReferenceEquals(x, c));
            c.destroyed = true;
        }
        else
        {
            o.destroyed = true;
        }
    }

    internal static void ProcessDestroyQueue()
    {
        while (destroyQueue.Count > 0)
        {
            Object[] batch = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in batch)
            {
                DestroyNow(o, true);
            }
        }
        objects.RemoveAll(g => g.destroyed);
        components.RemoveAll(c => c.destroyed);
    }

    /// <summary>Destroys every scene object, then runs the builder with Awake/OnEnable held back.</summary>
    internal static void Load(int index)
    {
        if (!builders.TryGetValue(index, out Action build))
        {
            Debug.LogError("No scene registered with index " + index);
            return;
        }
        foreach (GameObject go in objects.Where(g => g.transform.parentRef == null && g.inScene).ToArray())
        {
            DestroyNow(go, true);
        }
        ProcessDestroyQueue();
        Physics.Clear();
        suspend++;
        try
        {
            build();
        }
        finally
        {
            suspend--;
        }
        Behaviours().ForEach(Refresh);
        ProcessDestroyQueue();
    }
}

/// <summary>Host API: drives the frame loop.</summary>
public static class Host
{
    /// <summary>Exceptions thrown by messages (logged and swallowed, as Unity does); Reset clears it.</summary>
    public static readonly List<Exception> Exceptions = new();

    internal static void Report(Exception e)
    {
        Exceptions.Add(e);
        Console.Error.WriteLine("Exception: " + e);
    }

    /// <summary>
    /// One frame: input edges, Start, fixed steps (FixedUpdate then physics), animators,
    /// Update, audio, then the destroy queue and a pending scene load.
    /// </summary>
    public static void Step(float dt)
    {
        Time.BeginFrame(dt);
        Input.BeginFrame();
        foreach (MonoBehaviour b in Scene.Behaviours().Where(b => b.enableCalled && !b.started))
        {
            // Checked again: an earlier Start may have disabled it.
            if (b.enableCalled)
            {
                b.started = true;
                Scene.Call(b, "Start", null);
            }
        }
        Time.accumulator += dt * Time.timeScale;
        while (Time.accumulator >= Time.fixedDeltaTime - 1e-6)
        {
            Time.accumulator -= Time.fixedDeltaTime;
            Time.inFixed = true;
            try
            {
                Run("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            finally
            {
                Time.inFixed = false;
            }
        }
        foreach (Animator a in Scene.components.OfType<Animator>().ToArray())
        {
            if (a.isActiveAndEnabled && a.go.inScene)
            {
                a.Advance(Time.deltaTime);
            }
        }
        Run("Update");
        foreach (AudioSource a in Scene.components.OfType<AudioSource>().ToArray())
        {
            a.Advance(dt);
        }
        Scene.ProcessDestroyQueue();
        if (Scene.pendingLoad is int index)
        {
            Scene.pendingLoad = null;
            Scene.Load(index);
        }
    }

    private static void Run(string message)
    {
        foreach (MonoBehaviour b in Scene.Behaviours())
        {
            if (b.enableCalled && b.started)
            {
                Scene.Call(b, message, null);
            }
        }
    }

    /// <summary>
    /// For tests: drops every scene object without messages (prefabs, assets and registered
    /// scenes stay), and clears input, the destroy queue, a pending load and physics contacts.
    /// </summary>
    public static void Reset()
    {
        foreach (GameObject go in Scene.objects.Where(g => g.inScene && g.transform.parentRef == null).ToArray())
        {
            Scene.DestroyNow(go, false);
        }
        Scene.destroyQueue.Clear();
        Scene.ProcessDestroyQueue();
        Scene.pendingLoad = null;
        Scene.suspend = 0;
        Physics.Clear();
        Input.Clear();
        Time.Clear();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        UnityEditor.EditorApplication.isPlaying = true;
        Exceptions.Clear();
    }
}

public static class Time
{
    private static float frameDelta;
    internal static double accumulator;
    internal static bool inFixed;

    /// <summary>The frame's dt times timeScale; the fixed step inside FixedUpdate and physics.</summary>
    public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1f;
    /// <summary>Scaled time of all frames so far, this one included.</summary>
    public static float time { get; private set; }

    internal static void BeginFrame(float dt)
    {
        frameDelta = dt * timeScale;
        time += frameDelta;
    }

    internal static void Clear()
    {
        frameDelta = 0;
        accumulator = 0;
        inFixed = false;
        time = 0;
        timeScale = 1f;
    }
}

public enum KeyCode
{
    LeftShift
}

/// <summary>Keys and buttons share one table, fed by the host.</summary>
public static class Input
{
    private static readonly Dictionary<string, bool> pending = new();
    private static readonly HashSet<string> held = new();
    private static readonly HashSet<string> before = new();
    private static readonly Dictionary<string, float> axes = new();

    public static Vector3 mousePosition { get; set; }

    /// <summary>Host API: the change is seen from the next Step on (the last value set wins).</summary>
    public static void SetKey(string name, bool down) => pending[name] = down;

    /// <summary>Host API: held until set again.</summary>
    public static void SetAxis(string name, float value) => axes[name] = value;

    internal static void BeginFrame()
    {
        before.Clear();
        before.UnionWith(held);
        foreach (KeyValuePair<string, bool> p in pending)
        {
            _ = p.Value ? held.Add(p.Key) : held.Remove(p.Key);
        }
        pending.Clear();
    }

    internal static void Clear()
    {
        pending.Clear();
        held.Clear();
        before.Clear();
        axes.Clear();
        mousePosition = Vector3.zero;
    }

    public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
    public static bool GetKey(string name) => held.Contains(name);
    public static bool GetKey(KeyCode key) => GetKey(key == KeyCode.LeftShift ? "left shift" : key.ToString().ToLowerInvariant());
    public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
    public static bool GetKeyUp(string name) => !held.Contains(name) && before.Contains(name);
    public static bool GetButton(string name) => GetKey(name);
    public static bool GetButtonDown(string name) => GetKeyDown(name);
    public static bool GetButtonUp(string name) => GetKeyUp(name);
}

public enum CursorLockMode
{
    None,
    Locked
}

public static class Cursor
{
    public static CursorLockMode lockState { get; set; }
    public static bool visible { get; set; } = true;
}

public static class Screen
{
    public static int width { get; set; } = 64;
    public static int height { get; set; } = 36;
}

public static class Application
{
    private static string dataPath;

    /// <summary>Settable by the host; by default "ShrineGame" under the local application data.</summary>
    public static string persistentDataPath
    {
        get
        {
            dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ShrineGame");
            Directory.CreateDirectory(dataPath);
            return dataPath;
        }
        set => dataPath = value;
    }

    /// <summary>A player build's quit: the host's loop stops, as it does when play mode ends.</summary>
    public static void Quit()
    {
        UnityEditor.EditorApplication.isPlaying = false;
    }
}

/// <summary>Kept in the text file "prefs" under persistentDataPath, written on each change.</summary>
public static class PlayerPrefs
{
    private static Dictionary<string, float> values;
    private static string loadedFrom;

    private static string File => Path.Combine(Application.persistentDataPath, "prefs");

    // Lines "key<TAB>value", read again when persistentDataPath changes.
    private static Dictionary<string, float> Values
    {
        get
        {
            string file = File;
            if (loadedFrom != file)
            {
                loadedFrom = file;
                values = !System.IO.File.Exists(file) ? new() : System.IO.File.ReadAllLines(file)
                    .Select(l => l.Split('\t')).Where(p => p.Length == 2)
                    .ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture));
            }
            return values;
        }
    }

    public static float GetFloat(string key, float defaultValue = 0f) =>
        Values.TryGetValue(key, out float v) ? v : defaultValue;

    public static void SetFloat(string key, float value)
    {
        Values[key] = value;
        System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
    }
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
}

public static class Random
{
    private static readonly System.Random rng = new System.Random();

    public static float value => (float)rng.NextDouble();

    /// <summary>max is exclusive.</summary>
    public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

    public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
}
