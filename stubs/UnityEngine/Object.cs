// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>Base of engine objects; a destroyed one compares equal to null.</summary>
public class Object
{
    string objName = "";
    internal bool destroyed, dying;

    public virtual string name
    {
        get => objName;
        set => objName = value;
    }

    public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();

    static bool Dead(Object o) => (object)o == null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);

    internal Object CloneRaw() => (Object)MemberwiseClone();

    /// <summary>Destroys the object at the end of the frame.</summary>
    public static void Destroy(Object obj) => EngineLoop.Destroy(obj);

    public static void DestroyImmediate(Object obj) => EngineLoop.Kill(obj);

    /// <summary>Keeps the object's root through scene loads.</summary>
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        if (go != null)
        {
            go.Root.keep = true;
        }
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    /// <summary>Components (or GameObjects) on active scene objects.</summary>
    public static T[] FindObjectsOfType<T>() where T : Object => EngineLoop.objects
        .Where(g => !g.prefab && !g.destroyed && g.activeInHierarchy)
        .SelectMany(g => g.comps.Prepend<Object>(g)).OfType<T>().ToArray();

    public static T Instantiate<T>(T original) where T : Object => (T)EngineLoop.Clone(original, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineLoop.Clone(original, position, rotation);
    public static Object Instantiate(Object original) => EngineLoop.Clone(original, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineLoop.Clone(original, position, rotation);
}

/// <summary>An object of the scene: a Transform and components.</summary>
public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal bool self = true, prefab, keep;
    internal float activatedAt = Time.time;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        comps.Add(new Transform { go = this });
        EngineLoop.objects.Add(this);
        Array.ForEach(components, t => AddComponent(t));
    }

    public Transform transform => (Transform)comps[0];
    public GameObject gameObject => this;
    public string tag { get; set; } = "Untagged";
    public bool activeSelf => self;
    public bool activeInHierarchy => self && (transform.parentT == null || transform.parentT.go.activeInHierarchy);
    internal GameObject Root => transform.parentT == null ? this : transform.parentT.go.Root;

    public bool CompareTag(string t) => tag == t;

    /// <summary>Sets activeSelf; wakes, enables or disables behaviours outside a scene build.</summary>
    public void SetActive(bool value)
    {
        if (self != value)
        {
            self = value;
            EngineLoop.ActiveChanged(this);
        }
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
    public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    /// <summary>This object's and its descendants' components, depth first; inactive ones only if asked.</summary>
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();

    IEnumerable<GameObject> Walk(bool inactive) => inactive || activeInHierarchy
        ? transform.kids.SelectMany(k => k.go.Walk(inactive)).Prepend(this)
        : Enumerable.Empty<GameObject>();

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    /// <summary>Adds the component (and the missing ones it requires); wakes it outside a scene build.</summary>
    public Component AddComponent(Type type)
    {
        var required = type.GetCustomAttributes(typeof(RequireComponent), true).OfType<RequireComponent>().SelectMany(r => r.types);
        foreach (Type need in required.Where(n => GetComponent(n) == null))
        {
            AddComponent(need);
        }
        if (typeof(Transform).IsAssignableFrom(type))
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform))
            {
                transform.ReplaceWith(new RectTransform());
            }
            return transform;
        }
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        comps.Add(c);
        if (c is MonoBehaviour mb)
        {
            EngineLoop.Refresh(mb);
        }
        return c;
    }

    /// <summary>Calls the named method, private ones included, on each MonoBehaviour.</summary>
    public void SendMessage(string methodName, object value)
    {
        foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>().ToArray())
        {
            EngineLoop.Send(mb, methodName, value);
        }
    }

    /// <summary>An active object by name or by path "A/B/C" (a leading "/" means from a root).</summary>
    public static GameObject Find(string name)
    {
        string[] parts = name.Trim('/').Split('/');
        foreach (GameObject go in EngineLoop.objects.Where(g => !g.prefab && !g.destroyed && g.activeInHierarchy))
        {
            Transform t = go.transform;
            int i = parts.Length - 1;
            for (; i >= 0 && t != null && t.name == parts[i]; i--)
            {
                t = t.parentT;
            }
            if (i < 0 && (t == null || !name.StartsWith("/")))
            {
                return go;
            }
        }
        return null;
    }
}

/// <summary>A part of a GameObject.</summary>
public class Component : Object
{
    internal GameObject go;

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

    public bool CompareTag(string t) => go.CompareTag(t);
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
}

/// <summary>A component that can be enabled or disabled.</summary>
public class Behaviour : Component
{
    bool on = true;

    public bool enabled
    {
        get => on;
        set
        {
            if (on != value)
            {
                on = value;
                EngineLoop.Refresh(this as MonoBehaviour);
            }
        }
    }
}

/// <summary>Base of game scripts: messages, coroutines and Invoke.</summary>
public class MonoBehaviour : Behaviour
{
    internal bool awoken, started, live;

    public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

    /// <summary>Starts the coroutine method of that name, private ones included.</summary>
    public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)EngineLoop.FindMethod(GetType(), methodName).Invoke(this, null));

    public void StopAllCoroutines() => EngineLoop.Stop(this, false);

    /// <summary>Calls the method after that many seconds of scaled time.</summary>
    public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((this, methodName, Time.time + time));

    public static void print(object message) => Debug.Log(message);
}

/// <summary>Base of what a coroutine may yield.</summary>
public class YieldInstruction;

/// <summary>Waits that many seconds of scaled time.</summary>
public sealed class WaitForSeconds(float seconds) : YieldInstruction
{
    internal readonly float seconds = seconds;
}

/// <summary>Waits for the next FixedUpdate.</summary>
public sealed class WaitForFixedUpdate : YieldInstruction;

/// <summary>A running coroutine.</summary>
public sealed class Coroutine : YieldInstruction
{
    internal IEnumerator routine;
    internal MonoBehaviour owner;
    internal object wait;
    internal int frame;
    internal float until;
    internal bool done;
}
