/*
 * On Start, wraps each Transform under this object in a new "Tree N" parent at its position under
 * treesContainer, adds a log instance to it and disables every collider in its subtree.
 */
using UnityEngine;

public class TreesKostil : MonoBehaviour
{
    public Transform treesContainer;
    public GameObject log;

    void Start()
    {
        // Collected before the loop, so reparenting during it does not change which transforms are
        // visited; names run Tree 0, Tree 1 and so on.
        Transform[] trees = gameObject.GetComponentsInChildren<Transform>();
        int z = 0;
        foreach (Transform m in trees)
        {
            Collider[] hboxes = m.GetComponentsInChildren<Collider>();
            if (hboxes.Length > 0)
            {
                foreach (Collider h in hboxes)
                {
                    h.enabled = false;
                }
            }
            GameObject treeParent = new GameObject();
            treeParent.name = "Tree " + z++;
            treeParent.transform.position = new Vector3(m.transform.position.x, m.transform.position.y, m.transform.position.z);
            // The log spawns at the tree's position, rotated -90 degrees about X.
            GameObject treeLog = GameObject.Instantiate(log, treeParent.transform.position, Quaternion.Euler(-90, 0, 0));
            treeParent.transform.SetParent(treesContainer);
            m.transform.SetParent(treeParent.transform);
            treeLog.transform.SetParent(treeParent.transform);
        }
    }
}
