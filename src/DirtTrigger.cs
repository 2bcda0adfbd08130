/*
 * Keeps GameManager.inDirt true while a Player-tagged collider is inside this trigger and clears
 * it on exit.
 */
using UnityEngine;

public class DirtTrigger : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = true;
        }
    }

    /// <summary>
    /// Sets the flag again on each physics step while the player stays inside.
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
