// Stand-in for the Unity engine (UnityEngine): Transform, RectTransform and RectTransformUtility.
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>Pose and place in the hierarchy; world values are composed under the parents.</summary>
public class Transform : Component
{
    /// <summary>
    /// Holds each object's local pose and parent link; the world position, rotation and scale are
    /// worked out on every read by walking up the parents, and are turned back into local values on
    /// write.
    /// </summary>
    internal Transform parentT;
    internal List<Transform> kids = new List<Transform>();
    internal Vector3 lpos, lscale = Vector3.one;
    internal Quaternion lrot = Quaternion.identity;

    public Vector3 localPosition { get => lpos; set => lpos = value; }
    public Quaternion localRotation { get => lrot; set => lrot = value; }
    public Vector3 localScale { get => lscale; set => lscale = value; }

    public Vector3 localEulerAngles
    {
        get => lrot.eulerAngles;
        set => lrot = Quaternion.Euler(value);
    }

    internal Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);

    public Vector3 position
    {
        get => parentT == null ? lpos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, lpos);
        set => lpos = parentT == null ? value : Div(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale);
    }

    static float Div(float a, float b) => b == 0 ? 0 : a / b;
    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
    static bool Within(Transform t, Transform x) => t != null && (t == x || Within(t.parentT, x));

    public Quaternion rotation
    {
        get => parentT == null ? lrot : parentT.rotation * lrot;
        set => lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }

    public Vector3 eulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value);
    }

    public Transform parent
    {
        get => parentT;
        set => SetParent(value, true);
    }

    public int childCount => kids.Count;
    public Transform GetChild(int index) => kids[index];

    public void SetParent(Transform p) => SetParent(p, true);

    /// <summary>Moves under p, keeping the world pose unless worldPositionStays is false.</summary>
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (Within(p, this))
        {
            return;
        }
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        bool wasActive = go.activeInHierarchy;
        parentT?.kids.Remove(this);
        parentT = p;
        p?.kids.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            lscale = Div(ws, p == null ? Vector3.one : p.lossyScale);
        }
        if (wasActive != go.activeInHierarchy)
        {
            EngineLoop.ActiveChanged(go);
        }
    }

    /// <summary>A descendant by name or "a/b" path, inactive ones included.</summary>
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
        {
            t = t?.kids.Find(k => k.name == part);
        }
        return t;
    }

    public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    public void Translate(float x, float y, float z, Transform relativeTo) => position += (relativeTo != null ? relativeTo.rotation : Quaternion.identity) * new Vector3(x, y, z);

    /// <summary>Turns the forward axis toward the target, world up kept up.</summary>
    public void LookAt(Transform target)
    {
        Vector3 d = target.position - position;
        rotation = d.magnitude > 1e-6f ? Quaternion.LookRotation(d, Vector3.up) : rotation;
    }

    /// <summary>A world direction in the transform's own axes.</summary>
    public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

    public int GetSiblingIndex() => parentT != null ? parentT.kids.IndexOf(this) : EngineLoop.Roots().IndexOf(go);

    public void SetSiblingIndex(int index)
    {
        // A root transform is left where it is in this stub, unlike Unity, which reorders root
        // objects in the scene.
        if (parentT != null)
        {
            parentT.kids.Remove(this);
            parentT.kids.Insert(Mathf.Clamp(index, 0, parentT.kids.Count), this);
        }
    }

    public void SetAsFirstSibling() => SetSiblingIndex(0);

    /// <summary>Puts t in this transform's place (parent, children, pose).</summary>
    internal void ReplaceWith(Transform t)
    {
        (t.go, t.parentT, t.kids, t.lpos, t.lrot, t.lscale) = (go, parentT, kids, lpos, lrot, lscale);
        if (parentT != null)
        {
            parentT.kids[parentT.kids.IndexOf(this)] = t;
        }
        kids.ForEach(k => k.parentT = t);
        go.comps[0] = t;
        destroyed = true;
    }
}

/// <summary>A UI transform with an anchored position.</summary>
public class RectTransform : Transform
{
    public Vector2 anchoredPosition { get; set; }
}

/// <summary>Screen-space helpers.</summary>
public static class RectTransformUtility
{
    /// <summary>A plain projection into the camera's frame: (x, y) of the local point.</summary>
    public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
    {
        // This stub returns the point's x and y in the camera's own axes, unlike Unity, which
        // applies the camera's projection and gives pixel coordinates.
        Vector3 p = Quaternion.Inverse(cam.transform.rotation) * (worldPoint - cam.transform.position);
        return new Vector2(p.x, p.y);
    }
}
