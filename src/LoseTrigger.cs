/*
 * Trigger that reports a loss of its configured type, drowned by default, when a Player-tagged
 * collider enters.
 */
using UnityEngine;

public class LoseTrigger : MonoBehaviour
{
    public LoseType loseType = LoseType.drowned;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.GameOver(loseType);
        }
    }
}
