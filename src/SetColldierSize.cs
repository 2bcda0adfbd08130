/*
 * Context-menu tool that adjusts colliders on this object and its children according to two
 * serialized choices. Only the Sphere type has an effect. In Lerger mode, a SphereCollider whose
 * radius is below the configured radius is raised to it, so 6 becomes 10 with the default, and
 * larger radii are kept.
 */
using UnityEngine;


public class SetColldierSize : MonoBehaviour
{
    [SerializeField]
    ColliderType colliderType;
    [SerializeField]
    ColliserSetType colliderSetType;
    [SerializeField]
    [Header("For Sphere")]
    float radius = 10f;

    [ContextMenu("SetSizeBySettings")]
    void SetSizeBySettings()
    {
        Collider[] items;
        switch (colliderType)
        {
            case ColliderType.Sphere:
                // GetComponentsInChildren includes this object's own collider and, by default,
                // skips inactive children.
                items = this.GetComponentsInChildren<SphereCollider>();
                foreach (SphereCollider sp in items)
                {
                    switch (colliderSetType)
                    {
                        case ColliserSetType.Exaclty:
                            break;
                        case ColliserSetType.Lerger:
                            if (sp.radius < radius)
                                sp.radius = radius;
                            break;
                            }
                }
                break;

            default:
                break;
            
        }
    }
}
