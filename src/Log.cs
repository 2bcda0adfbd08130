/*
 * Ends the game with a lost-cargo loss when this object hits a collider named Terrain, and hides
 * the line renderer of every rope in the scene.
 */
using UnityEngine;

public class Log : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name == "Terrain")
        {
            GameManager.instance.GameOver(LoseType.lostCargo);

            foreach (var rope in FindObjectsOfType<Rope>())
            {
                rope.lr.enabled = false;
            }
        }
    }
}
