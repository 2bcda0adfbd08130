/*
 * Marks one point of a route with a required sphere trigger and disables itself when the player
 * enters it. NavigationController uses id for the point's position in a route and weight for its
 * cached distance to the goal.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class WayPoint : MonoBehaviour
{
    public SphereCollider collider;

    public int id;
    /// <summary>
    /// 0 means no distance has been measured yet; NavigationController fills the weight in during a
    /// search and resets it to 0 afterwards.
    /// </summary>
    public float weight;

    private void Awake()
    {
        FindAndAddColliderToPoint();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            gameObject.SetActive(false);
        }
    }

    [ContextMenu("Find and add collider to point")]
    public void FindAndAddColliderToPoint()
    {
        collider = GetComponent<SphereCollider>();
    }
}
