/*
 * Debug-build helper that moves the player car near the current task's finish point; outside debug
 * builds the object deactivates itself at Start.
 */
using UnityEngine;

public class TeleportToFinish : MonoBehaviour
{
    public GameObject player;

    void Start()
    {
        gameObject.SetActive(Debug.isDebugBuild);
    }

    public void Teleport()
    {
        // The player lands 10 units above the finish and 10 units along world z from it; only its
        // position is changed.
        GameManager.instance.playerTransform.position = GameManager.instance.taskController.currentTask.finishPosition.position +  new Vector3 (0, 10, 10);
    }
}
