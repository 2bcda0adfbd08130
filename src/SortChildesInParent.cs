/*
 * Editor context-menu tools that reorganise the children of this object. SortObjects strips
 * duplicate-number suffixes from child names and moves each child under a group of the same name
 * inside a SortedObjects holder, creating holders as needed. ReverseChildes and
 * RanameAndRemoveTrashFromCheckpoints renumber children as "[1]", "[2]" and so on.
 * SortAndAddCheckPointsInChildren places numerically named children at the sibling index of their
 * number and rebuilds their WayPoint and trigger collider. It then gives the resulting WayPoint
 * list to a Path on this object, if one exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Animals;
using EditorRaycaster;

public class SortChildesInParent : MonoBehaviour
{

    [ContextMenu("Sort objects by name put in groups")]
    public void SortObjects()
    {
        // The child list is taken before SortedObjects is found or created, so a newly created
        // group is not in it; an existing group is skipped, so it is not sorted into itself.
        List<Transform> items = GetChildrens(transform);
        Transform TransformGroup = FindGameObjectInOtherObject("SortedObjects", transform);
        foreach (Transform t in items)
        {
            if (t == TransformGroup) continue;
            // Removes a space followed by a parenthesised run of digits or hyphens, so "Tree (3)"
            // and "Tree (12)" both become "Tree" and end up in one group.
            Regex rgx = new Regex(@" \(+[\d-]+\)");
            string cleaned = rgx.Replace(t.gameObject.name, string.Empty);
            t.name = cleaned;
            Transform item = FindGameObjectInOtherObject(cleaned, TransformGroup);
            t.gameObject.transform.SetParent(item.transform);

            Debug.Log(cleaned);
        }
    }

    /// <summary>
    /// Returns the first direct child with exactly this name, or else creates an empty GameObject
    /// with that name under parent, so the result is never null.
    /// </summary>
    Transform FindGameObjectInOtherObject(string objectName, Transform parent)
    {
        List<Transform> items = GetChildrens(parent.transform);
        foreach (Transform t in items)
        {
            if (t.name == objectName)
                return t;
        }
        Transform newObject = new GameObject(objectName).transform;
        newObject.transform.SetParent(parent);
        return newObject;
    }

    /// <summary>
    /// Returns every element of all except parent itself.
    /// </summary>
    List<Transform> GetChildesOnly(Transform[] all, Transform parent)
    {
        List<Transform> childes = new List<Transform>();
        for (int i = 0; i < all.Length; i++)
        {
            if (!all[i].Equals(parent))
            {
                childes.Add(all[i]);
            }
        }
        return childes;
    }

    /// <summary>
    /// Takes a snapshot of the direct children in sibling order, so callers can reparent or reorder
    /// children while looping over the list.
    /// </summary>
    List<Transform> GetChildrens(Transform parent)
    {
        List<Transform> childes = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            childes.Add(parent.GetChild(i));
        }
        return childes;
    }

    [ContextMenu("Reverse childes")]
    public void ReverseChildes()
    {
        List<Transform> items = GetChildrens(transform);
        // The reversed order becomes the new sibling indices, so the former last child moves to
        // index 0 and is named "[1]"; each WayPoint id matches its new name.
        items.Reverse();
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetSiblingIndex(i);
            items[i].name = "[" + (i + 1).ToString() + "]";
            var wp = items[i].GetComponent<WayPoint>();
            wp.id = i + 1;

        }
    }

    [ContextMenu("Rename and Remove trash from checkpoints")]
    public void RanameAndRemoveTrashFromCheckpoints()
    {
        // Renames by current position only, so the third child becomes "[3]" whatever it was
        // called before.
        int lenght = transform.childCount;
        for (int i = 0; i < lenght; i++)
        {
            transform.GetChild(i).name = "[" + (i + 1) + "]";
        }
    }
    [ContextMenu("Sort and add checkpoints in childes")]
    public void SortAndAddCheckPointsInChildren()
    {
        int i = 0;
        List<Transform> items = GetChildrens(transform);
        for (; i < items.Count; i++)
        {
            Transform t = items[i];

            //check names
            string cleanName = CleanName(t.gameObject.name);
            // If a name has no digits, CleanName returns an empty string and int.Parse throws,
            // which stops the loop partway through.
            int parsedInt = int.Parse(cleanName);

            // These two calls move the child to the sibling index equal to its number, so a child
            // numbered 5 ends at index 5.
            t.SetAsFirstSibling();
            t.SetSiblingIndex(parsedInt);
            t.gameObject.name = "[" + cleanName + "]";

            // Reads back the child at that index, which is the one just placed there.
            t = transform.GetChild(parsedInt);

            // Removes the DrawWp and every existing WayPoint on the checkpoint and its
            // descendants, so that after the next step it has exactly one WayPoint, on its root.
            DestroyImmediate(t.gameObject.GetComponent<DrawWp>());
            WayPoint[] allWp = t.GetComponentsInChildren<WayPoint>();
            foreach (WayPoint wp in allWp)
            {
                if (wp != null) DestroyImmediate(wp);
            }

            t.gameObject.AddComponent<WayPoint>();
            t.gameObject.GetComponent<WayPoint>().id = int.Parse(cleanName);
            // Reuses an existing SphereCollider, or adds one, and makes it a trigger with radius
            // 20 that the WayPoint refers to.
            SphereCollider col = t.GetComponent<SphereCollider>();
            if (col == null)
            {
                col = t.gameObject.AddComponent<SphereCollider>();
            }
            col.isTrigger = true;
            col.radius = 20;
            t.gameObject.GetComponent<WayPoint>().collider = col;
            t.gameObject.tag = "Untagged";
            Debug.Log(t.gameObject.name);
        }

        // Built from the live hierarchy after reordering, so the Path's list follows the new
        // sibling order.
        var wayPoints = ConvertListOfTransformsToListOfWayPoints(GetChildrens(transform));

        if (transform.GetComponent<Path>())
        {
            transform.GetComponent<Path>().waypoints = wayPoints;
        }
    }

    /// <summary>
    /// Keeps input order and skips transforms that have no WayPoint.
    /// </summary>
    public List<WayPoint> ConvertListOfTransformsToListOfWayPoints(List<Transform> transforms)
    {
        List<WayPoint> wayPoints = new List<WayPoint>();
        foreach (Transform t in transforms)
        {
            if (t.GetComponent<WayPoint>())

            {
                wayPoints.Add(t.GetComponent<WayPoint>());
            }
        }

        return wayPoints;

    }

    string CleanName(string name)
    {
        // Deletes every non-digit, so digits from all parts of the name are joined: "[12] (3)"
        // yields "123".
        Regex rgx = new Regex("[^\\d]");
        return rgx.Replace(name, string.Empty);
    }

}
