/*
 * Sets GameManager.instance.inDirt while a Player-tagged collider is inside this trigger and
 * clears it when that collider leaves.
 */
using UnityEngine;

public class SnowTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = true;
        }
    }

    /// <summary>
    /// Setting the flag again on every stay step restores it if something else cleared it while the
    /// player is still inside.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = false;
        }
    }
}
