/*
 * Completes the current mission through the task controller whenever a Player-tagged collider
 * enters this trigger.
 */
using UnityEngine;

public class FinishMission : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.taskController.CompleteMission();
        }
    }
}
