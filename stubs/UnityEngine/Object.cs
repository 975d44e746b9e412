// Stand-in for the Unity engine: objects, game objects, components and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>Marks stand-in internals that Instantiate must not copy.</summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class NoCloneAttribute : Attribute
{
}

public class Object
{
    private static int lastId;

    // Creation order; also a key that ignores Unity's "destroyed equals null" rule.
    [NoClone] internal int id = ++lastId;
    [NoClone] internal bool destroyed;
    [NoClone] private string objectName = "";

    public virtual string name
    {
        get => objectName;
        set => objectName = value;
    }

    private static bool IsNull(Object o) => o is null || o.destroyed;

    // A destroyed object compares equal to null and tests false, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool an = IsNull(a), bn = IsNull(b);
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object o) => !IsNull(o);

    public override bool Equals(object other) => (other is null || other is Object) && this == (Object)other;

    public override int GetHashCode() => id;

    public override string ToString() => name + " (" + GetType().Name + ")";

    /// <summary>Destroyed at the end of the frame (the next Step's, if none is running).</summary>
    public static void Destroy(Object obj)
    {
        if (obj)
        {
            Scene.destroyQueue.Add(obj);
        }
    }

    /// <summary>
    /// A GameObject or a component's GameObject is cloned with its whole hierarchy and the
    /// matching object returned.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object
    {
        GameObject src = original is Component c ? c.gameObject : (GameObject)(Object)original;
        return (T)Cloner.Clone(original, src.transform.position, src.transform.rotation, null, false);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
        (T)Cloner.Clone(original, position, rotation, null, false);

    /// <summary>The clone keeps the original's local position and rotation under parent.</summary>
    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        Transform t = original is Component c ? c.transform : ((GameObject)(Object)original).transform;
        return (T)Cloner.Clone(original, t.localPosition, t.localRotation, parent, true);
    }

    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
        Array.ConvertAll(FindObjectsOfType(typeof(T), includeInactive), o => (T)o);

    /// <summary>Scene objects (components, or GameObjects) of that type, in creation order.</summary>
    public static Object[] FindObjectsOfType(Type type, bool includeInactive = false) =>
        Scene.objects.Concat<Object>(Scene.components).Where(type.IsInstanceOfType)
            .Select(o => (o, g: o as GameObject ?? ((Component)o).go))
            .Where(p => p.g.inScene && (includeInactive || p.g.activeInHierarchy))
            .Select(p => p.o).OrderBy(o => o.id).ToArray();

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    [NoClone] internal readonly List<Component> components = new();
    [NoClone] internal bool isPrefab;
    private bool active = true;

    /// <summary>
    /// Any string is accepted here, so CompareTag and FindGameObjectsWithTag just match it, unlike
    /// Unity, where assigning a tag that is not defined in the project throws.
    /// </summary>
    public string tag = "Untagged";
    /// <summary>
    /// This stub has no range check, unlike Unity, which rejects layers outside 0 to 31 with an
    /// error.
    /// </summary>
    public int layer;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name, params Type[] components) : this(name, false, components)
    {
    }

    private GameObject(string name, bool prefab, Type[] types)
    {
        this.name = name;
        isPrefab = prefab;
        bool rect = Array.Exists(types, t => typeof(RectTransform).IsAssignableFrom(t) || typeof(UI.Graphic).IsAssignableFrom(t));
        Transform tr = rect ? new RectTransform() : new Transform();
        tr.go = this;
        this.components.Add(tr);
        Scene.objects.Add(this);
        Scene.components.Add(tr);
        foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
        {
            AddComponent(t);
        }
    }

    /// <summary>Host API: a prefab (an asset, not in the scene; its clones are).</summary>
    public static GameObject CreatePrefab(string name, params Type[] components) =>
        new GameObject(name, true, components);

    public Transform transform => (Transform)components[0];
    public GameObject gameObject => this;
    public bool activeSelf => active;

    public bool activeInHierarchy => active && (transform.parentRef == null || transform.parentRef.go.activeInHierarchy);

    /// <summary>Alive and not under a prefab.</summary>
    internal bool inScene => !destroyed && (transform.parentRef == null ? !isPrefab : transform.parentRef.go.inScene);

    public void SetActive(bool value)
    {
        if (active != value)
        {
            active = value;
            Scene.RefreshTree(this);
        }
    }

    public bool CompareTag(string tag) => this.tag == tag;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        // RequireComponent attributes on the type are ignored here, unlike Unity, which first adds
        // the components they name.
        Component c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        components.Add(c);
        Scene.components.Add(c);
        if (c is MonoBehaviour b)
        {
            Scene.Refresh(b);
        }
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    /// <summary>Components of this object and of its active descendants.</summary>
    public T[] GetComponentsInChildren<T>()
    {
        List<T> found = new();
        CollectChildren(this, found);
        return found.ToArray();
    }

    private static void CollectChildren<T>(GameObject go, List<T> found)
    {
        found.AddRange(go.components.OfType<T>());
        foreach (Transform child in go.transform.children.Where(c => c.go.active))
        {
            CollectChildren(child.go, found);
        }
    }

    /// <summary>Active scene objects with that tag.</summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        Scene.objects.FindAll(g => g.tag == tag && g.inScene && g.activeInHierarchy).ToArray();

    /// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
    public void SendMessage(string methodName)
    {
        bool received = false;
        foreach (MonoBehaviour b in inScene ? components.OfType<MonoBehaviour>().ToArray() : new MonoBehaviour[0])
        {
            received |= Scene.Call(b, methodName, null);
        }
        if (!received)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
    }
}

public class Component : Object
{
    [NoClone] internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go.transform;

    public override string name
    {
        get => go.name;
        set => go.name = value;
    }

    public string tag
    {
        get => go.tag;
        set => go.tag = value;
    }

    public bool CompareTag(string tag) => go.tag == tag;
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();

    /// <summary>Called on the clone after its fields were copied, to unshare stand-in state.</summary>
    internal virtual void OnCloned()
    {
    }
}

public class Behaviour : Component
{
    private bool isEnabled = true;

    public bool enabled
    {
        get => isEnabled;
        set
        {
            if (isEnabled != value)
            {
                isEnabled = value;
                if (this is MonoBehaviour b)
                {
                    Scene.Refresh(b);
                }
            }
        }
    }

    public bool isActiveAndEnabled => isEnabled && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    [NoClone] internal bool awoken;
    [NoClone] internal bool enableCalled;
    [NoClone] internal bool started;
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject
    {
        // The instance is created without calling Awake or OnEnable, which Unity calls on
        // creation.
        T so = (T)Activator.CreateInstance(typeof(T), true);
        so.name = typeof(T).Name;
        return so;
    }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class CreateAssetMenuAttribute : Attribute
{
    public string fileName;
    public string menuName;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class ContextMenu : Attribute
{
    /// <summary>
    /// itemName is discarded here, unlike Unity, which keeps it as the menu item's name.
    /// </summary>
    public ContextMenu(string itemName)
    {
    }
}

/// <summary>Instantiate's hierarchy copy.</summary>
internal static class Cloner
{
    private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();

    internal static Object Clone(Object original, Vector3 pos, Quaternion rot, Transform parent, bool local)
    {
        GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
        Dictionary<Object, Object> map = new(ReferenceEqualityComparer.Instance);
        List<Component> pairs = new();
        GameObject root;
        Scene.suspend++;
        try
        {
            root = CopyTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map);
            }
            for (int i = 1; i < pairs.Count; i += 2)
            {
                pairs[i].OnCloned();
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            if (local)
            {
                root.transform.localPosition = pos;
                root.transform.localRotation = rot;
            }
            else
            {
                root.transform.position = pos;
                root.transform.rotation = rot;
            }
        }
        finally
        {
            Scene.suspend--;
        }
        Scene.RefreshTree(root);
        return map[original];
    }

    // New objects and components in the same order as the original's; fields come later.
    private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
    {
        bool rect = src.transform is RectTransform;
        GameObject go = new GameObject(src.name, rect ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        go.tag = src.tag;
        go.layer = src.layer;
        go.SetActive(src.activeSelf);
        map[src] = go;
        map[src.transform] = go.transform;
        src.transform.CopyTo(go.transform);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        for (int i = 1; i < src.components.Count; i++)
        {
            Component c = go.AddComponent(src.components[i].GetType());
            map[src.components[i]] = c;
            pairs.Add(src.components[i]);
            pairs.Add(c);
        }
        foreach (Transform child in src.transform.children)
        {
            CopyTree(child.go, go.transform, map, pairs);
        }
        return go;
    }

    private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
    {
        foreach (FieldInfo f in Fields(from.GetType()))
        {
            // Every instance field is copied, including private and non-serialized ones, unlike
            // Unity, which copies only serialized fields. Apart from arrays and List<T> of Object,
            // which Remap rebuilds, reference values such as a List<int> or a plain class instance
            // end up shared between original and clone, while Unity gives the clone its own copy.
            f.SetValue(to, Remap(f.GetValue(from), map));
        }
    }

    // Every instance field from the class down to Behaviour, private included.
    private static FieldInfo[] Fields(Type type)
    {
        if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
        {
            List<FieldInfo> list = new();
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsDefined(typeof(NoCloneAttribute)) && !f.IsInitOnly));
            }
            fieldCache[type] = fields = list.ToArray();
        }
        return fields;
    }

    // References into the copied hierarchy point at the copy; arrays and lists of objects
    // are copied with their elements remapped.
    private static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o)
        {
            return map.TryGetValue(o, out Object m) ? m : o;
        }
        Type type = value?.GetType();
        if (value is Array a && typeof(Object).IsAssignableFrom(type.GetElementType()))
        {
            Array copy = (Array)a.Clone();
            for (int i = 0; i < copy.Length; i++)
            {
                copy.SetValue(Remap(a.GetValue(i), map), i);
            }
            return copy;
        }
        if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
            && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
        {
            IList copy = (IList)Activator.CreateInstance(type);
            foreach (object e in list)
            {
                copy.Add(Remap(e, map));
            }
            return copy;
        }
        return value;
    }
}
