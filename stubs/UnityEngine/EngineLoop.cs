// Stand-in for the Unity engine (UnityEngine): the world, the lifecycle messages and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>Host's: drives frames and scene loads and keeps every live object.</summary>
public static class EngineLoop
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<Object> doomed = new List<Object>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    static readonly List<(Collider trigger, Collider other)> inside = new();
    const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static int frame;
    internal static string pendingScene;

    /// <summary>Host's: builds the named scene (objects, components, fields).</summary>
    public static Action<string> BuildScene;

    /// <summary>Host's: true while a scene is being built (no Awake or OnEnable then).</summary>
    public static bool Building { get; private set; }

    /// <summary>Host's: marks an object and its children as a prefab, kept out of the scene.</summary>
    public static void MarkPrefab(GameObject go) => Tree(go).ForEach(g => g.prefab = true);

    /// <summary>Host's: the loaded scenes' root objects in creation order, prefabs excluded.</summary>
    public static List<GameObject> Roots() => objects.FindAll(g => !g.prefab && g.transform.parentT == null);

    /// <summary>Host's: runs one frame of dt seconds.</summary>
    public static void Frame(float dt)
    {
        frame++;
        Time.Advance(dt);
        foreach (MonoBehaviour m in Behaviours().Where(m => m.live && !m.started))
        {
            m.started = true;
            Send(m, "Start");
        }
        Each("FixedUpdate");
        inside.RemoveAll(p => !p.trigger || !p.other);
        inside.FindAll(p => Touches(p.trigger, p.other)).ForEach(p => Tell(p.trigger, p.other, "OnTriggerStay"));
        RunCoroutines(true);
        Each("Update");
        RunCoroutines(false);
        foreach (var p in invokes.FindAll(p => p.due <= Time.time + 1e-4f))
        {
            if (invokes.Remove(p))
            {
                Send(p.owner, p.method);
            }
        }
        FlushDestroys();
        if (pendingScene != null)
        {
            LoadNow();
            FlushDestroys();
        }
        Input.down.Clear();
    }

    /// <summary>Host's: a fresh world: every object destroyed, time, keys and PlayerPrefs' cache reset.</summary>
    public static void Reset()
    {
        Kill(objects.FindAll(g => g.transform.parentT == null));
        objects.Clear();
        coroutines.Clear();
        invokes.Clear();
        doomed.Clear();
        inside.Clear();
        pendingScene = null;
        frame = 0;
        Input.down.Clear();
        Time.Reset();
        PlayerPrefs.cache = null;
    }

    /// <summary>
    /// Host's: the other collider enters or leaves the trigger, and both objects are told; until it
    /// leaves, they are told OnTriggerStay every physics step. False, with nothing told, when either
    /// collider is missing, disabled or on an inactive object, or neither is a trigger.
    /// </summary>
    public static bool Touch(Collider trigger, Collider other, bool enter)
    {
        if (!Touches(trigger, other))
        {
            return false;
        }
        inside.Remove((trigger, other));
        if (enter)
        {
            inside.Add((trigger, other));
        }
        Tell(trigger, other, enter ? "OnTriggerEnter" : "OnTriggerExit");
        return true;
    }

    static bool Touches(Collider a, Collider b) => a && b && a.enabled && b.enabled && (a.isTrigger || b.isTrigger)
        && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy;

    static void Tell(Collider a, Collider b, string message)
    {
        a.gameObject.SendMessage(message, b);
        b.gameObject.SendMessage(message, a);
    }

    /// <summary>Destroys the scene (not what DontDestroyOnLoad keeps), builds the new one, then wakes it.</summary>
    static void LoadNow()
    {
        string scene = pendingScene;
        pendingScene = null;
        Kill(objects.FindAll(g => g.transform.parentT == null && !g.keep));
        Building = true;
        try
        {
            BuildScene?.Invoke(scene);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        Building = false;
        foreach (MonoBehaviour m in objects.ToArray().SelectMany(g => g.comps.OfType<MonoBehaviour>().ToArray()))
        {
            Refresh(m);
        }
    }

    static List<MonoBehaviour> Behaviours() => objects.Where(g => !g.prefab).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();

    static void Each(string message)
    {
        foreach (MonoBehaviour m in Behaviours().Where(m => m.live && m.started))
        {
            Send(m, message);
        }
    }

    /// <summary>The object and its descendants, depth first.</summary>
    static List<GameObject> Tree(GameObject go) => go.transform.kids.SelectMany(k => Tree(k.go)).Prepend(go).ToList();

    /// <summary>The named method of the class or a base class (private ones included), cached.</summary>
    internal static MethodInfo FindMethod(Type type, string name)
    {
        if (!methods.TryGetValue((type, name), out MethodInfo found))
        {
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                found = t.GetMethods(All).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[(type, name)] = found;
        }
        return found;
    }

    /// <summary>Calls the named method if the behaviour's class has it; an exception is logged.</summary>
    internal static void Send(MonoBehaviour mb, string message, object arg = null)
    {
        MethodInfo m = FindMethod(mb.GetType(), message);
        try
        {
            m?.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>Brings a behaviour's Awake, OnEnable and OnDisable in step with its state.</summary>
    internal static void Refresh(MonoBehaviour mb)
    {
        if (mb == null || Building || mb.dying || mb.go == null || mb.go.prefab || mb.go.dying)
        {
            return;
        }
        if (mb.go.activeInHierarchy && !mb.awoken)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.dying || mb.destroyed)
            {
                return;
            }
        }
        bool want = mb.go.activeInHierarchy && mb.enabled && mb.awoken;
        if (want != mb.live)
        {
            mb.live = want;
            Send(mb, want ? "OnEnable" : "OnDisable");
        }
        if (!mb.go.activeInHierarchy)
        {
            Stop(mb, false);
        }
    }

    internal static void ActiveChanged(GameObject go)
    {
        if (Building || go.prefab)
        {
            return;
        }
        foreach (GameObject g in Tree(go))
        {
            g.activatedAt = g.activeInHierarchy ? Time.time : g.activatedAt;
            foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                Refresh(m);
            }
        }
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (!owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { routine = routine, owner = owner };
        coroutines.Add(co);
        Step(co);
        return co;
    }

    /// <summary>Runs the coroutine up to its next yield.</summary>
    static void Step(Coroutine co)
    {
        try
        {
            co.done |= !co.routine.MoveNext();
        }
        catch (Exception e)
        {
            co.done = true;
            Debug.LogException(e);
        }
        co.wait = co.done ? null : co.routine.Current;
        co.frame = frame;
        co.until = Time.time + ((co.wait as WaitForSeconds)?.seconds ?? 0f);
    }

    /// <summary>Resumes, in a later frame than their yield, the coroutines whose wait is over.</summary>
    static void RunCoroutines(bool fixedStep)
    {
        foreach (Coroutine co in coroutines.ToArray())
        {
            bool ready = co.wait is WaitForFixedUpdate ? fixedStep : !fixedStep && Time.time >= co.until - 1e-4f;
            if (!co.done && co.frame < frame && ready)
            {
                Step(co);
            }
        }
        coroutines.RemoveAll(c => c.done);
    }

    /// <summary>Stops a behaviour's coroutines (and its Invokes too when it is destroyed).</summary>
    internal static void Stop(MonoBehaviour mb, bool invokesToo)
    {
        coroutines.ForEach(co => co.done |= ReferenceEquals(co.owner, mb));
        invokes.RemoveAll(p => invokesToo && ReferenceEquals(p.owner, mb));
    }

    internal static void Destroy(Object obj)
    {
        if (obj)
        {
            doomed.Add(obj);
        }
    }

    static void FlushDestroys()
    {
        while (doomed.Count > 0)
        {
            Object o = doomed[0];
            doomed.RemoveAt(0);
            Kill(o);
        }
    }

    internal static void Kill(Object obj) => Kill(new[] { obj });

    /// <summary>Destroys at once: OnDisable, then OnDestroy, then the objects (and their children) are gone.</summary>
    static void Kill(IEnumerable<Object> targets)
    {
        var list = targets.Where(o => o && !o.dying && !(o is Transform)).ToList();
        var gone = list.SelectMany(o => o is GameObject g ? Tree(g).SelectMany(t => t.comps.Prepend<Object>(t)) : new[] { o }).ToList();
        gone.ForEach(o => o.dying = true);
        var mbs = gone.OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour m in mbs.Where(m => m.live))
        {
            m.live = false;
            Send(m, "OnDisable");
        }
        foreach (MonoBehaviour m in mbs.Where(m => m.awoken))
        {
            Send(m, "OnDestroy");
        }
        mbs.ForEach(m => Stop(m, true));
        list.OfType<GameObject>().ToList().ForEach(g => g.transform.parentT?.kids.Remove(g.transform));
        list.OfType<Component>().ToList().ForEach(c => c.go.comps.Remove(c));
        objects.RemoveAll(g => g.dying);
        gone.ForEach(o => o.destroyed = true);
    }

    /// <summary>Clones an object; a GameObject's hierarchy is copied and its inner references remapped.</summary>
    internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
    {
        GameObject src = original as GameObject ?? ((Component)original).go;
        var map = new Dictionary<Object, Object>();
        GameObject root = Copy(src, null, map);
        root.name += "(Clone)";
        root.transform.lpos = pos ?? src.transform.position;
        root.transform.lrot = rot ?? src.transform.rotation;
        foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
        {
            Remap(c, map);
        }
        ActiveChanged(root);
        return map[original];
    }

    static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name) { self = src.self, tag = src.tag };
        if (src.transform is RectTransform rt)
        {
            go.AddComponent<RectTransform>().anchoredPosition = rt.anchoredPosition;
        }
        Transform t = go.transform;
        (t.lpos, t.lrot, t.lscale, t.parentT) = (src.transform.lpos, src.transform.lrot, src.transform.lscale, parent);
        parent?.kids.Add(t);
        map[src] = go;
        map[src.transform] = t;
        foreach (Component c in src.comps.Where(c => !(c is Transform)))
        {
            var k = (Component)c.CloneRaw();
            k.go = go;
            if (k is MonoBehaviour m)
            {
                m.awoken = m.started = m.live = false;
            }
            go.comps.Add(k);
            map[c] = k;
        }
        foreach (Transform kid in src.transform.kids)
        {
            Copy(kid.go, t, map);
        }
        return go;
    }

    /// <summary>Points fields, arrays and lists at the clone's counterparts (arrays and lists are copied).</summary>
    static void Remap(Component c, Dictionary<Object, Object> map)
    {
        object M(object o) => o is Object u && map.TryGetValue(u, out Object n) ? n : o;
        for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(All))
            {
                object v = f.GetValue(c);
                if (v is Array a)
                {
                    var b = (Array)a.Clone();
                    for (int i = 0; i < b.Length; i++)
                    {
                        b.SetValue(M(b.GetValue(i)), i);
                    }
                    v = b;
                }
                else if (v is IList l && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var n = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (object e in l)
                    {
                        n.Add(M(e));
                    }
                    v = n;
                }
                f.SetValue(c, M(v));
            }
        }
    }
}
