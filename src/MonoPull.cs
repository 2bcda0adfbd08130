/*
 * Keeps pools of reusable GameObjects built from its own children. Init must run before Pop or
 * Return; GameManager calls it in Awake. Each direct child is one pool named after it: its first
 * child is the template and any further children are ready instances. Pop hands out a free
 * instance and clones the template when none is free, and Return marks an instance free again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MonoPull : MonoBehaviour
{
    public static MonoPull Instance;

    Dictionary<string, List<PullNode>> pools;
    Dictionary<string, GameObject> templates;

    public void Init()
    {
        Instance = this;

        pools = new Dictionary<string, List<PullNode>>();
        templates = new Dictionary<string, GameObject>();

        // Two children with the same name make Dictionary.Add throw, and a child with no children
        // makes GetChild(0) throw.
        for (int i = 0; i < transform.childCount; i++)
        {
            var cur = transform.GetChild(i);

            pools.Add(cur.name, new List<PullNode>());
            templates.Add(cur.name, cur.GetChild(0).gameObject);

            for (int j = 1; j < cur.childCount; j++)
            {
                // The template itself is never handed out; pre-made nodes start marked free
                // whatever their current active state.
                pools[cur.name].Add(new PullNode { obj = cur.GetChild(j).gameObject });
            }
        }
    }

    public GameObject Pop(string key)
    {
        // Whether a node is free is read from its flag, not from whether its GameObject is active,
        // so an object deactivated without Return stays taken. An unknown key throws
        // KeyNotFoundException.
        var temp = pools[key].Find(x => !x.active);

        if (temp == null)
        {
            temp = Extend(key);
        }

        temp.active = true;
        temp.obj.SetActive(true);

        return temp.obj;
    }

    public void Return(GameObject obj, string key)
    {
        var node = pools[key].Find(x => x.obj == obj);

        node.active = false;
        node.obj.SetActive(false);
    }

    public void Return(GameObject obj)
    {
        // Searches every pool for the object; First throws InvalidOperationException if no pool
        // holds it.
        var key = pools.First(x => x.Value.Find(y => y.obj == obj) != null).Key;

        Return(obj, key);
    }

    PullNode Extend(string key)
    {
        // The clone goes under the same parent as the template, so a later Init would treat it as
        // a pooled instance.
        var instance = Instantiate(templates[key]);
        instance.transform.SetParent(templates[key].transform.parent);

        var node = new PullNode { obj = instance };

        pools[key].Add(node);

        return node;
    }

    class PullNode
    {
        public GameObject obj;
        public bool active;
    }
}
