/*
 * Removes a fixed set of component types from every descendant of this object through a
 * context-menu action. It uses DestroyImmediate so it also works in edit mode. Clear visits each
 * direct child and, for each type in turn, DestroyInEditor removes that type from the child and
 * then recurses through the child's own children. The root object itself is left untouched.
 */
using UnityEngine;



public class ClearComponents : MonoBehaviour
{

    [ContextMenu("Clear")]
    public void Clear()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            DestroyInEditor<TowGear>(transform, i);
            DestroyInEditor<CarView>(transform, i);
            DestroyInEditor<RCCCarControllerV2>(transform, i);
            DestroyInEditor<Rigidbody>(transform, i);
            DestroyInEditor<WheelCollider>(transform, i);
            DestroyInEditor<RCCWheelCollider>(transform, i);
            DestroyInEditor<Light>(transform, i);
            DestroyInEditor<Collider>(transform, i);
            DestroyInEditor<ConfigurableJoint>(transform, i);
            DestroyInEditor<RCCTruckTrailer>(transform, i);
            DestroyInEditor<KostilBody>(transform, i);
            DestroyInEditor<CFX_AutoDestructShuriken>(transform, i);
            DestroyInEditor<CFX_InspectorHelp>(transform, i);
            DestroyInEditor<ParticleSystem>(transform, i);

        }


    }


    /// <summary>
    /// GetComponent returns a single match, so this removes at most one T per object on each call
    /// before recursing depth-first.
    /// </summary>
    void DestroyInEditor<T>(Transform t, int index) where T : UnityEngine.Object
    {
        if (t.GetChild(index).GetComponent<T>() != null)
            DestroyImmediate(t.GetChild(index).GetComponent<T>());
        for (int j = 0; j < t.GetChild(index).childCount; j++)
        {
            DestroyInEditor<T>(t.GetChild(index), j);
        }
    }
}
