/*
 * Trigger that ends the game with its configured loss type, drowned by default, when a
 * Player-tagged object enters.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public LoseType loseType = LoseType.drowned;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GameManager.instance.GameOver(loseType);
        }
    }
}
