/*
 * Debug-build helper whose AddSec method adds 30 seconds to the task timer; outside debug builds
 * the object deactivates itself at Start.
 */
using UnityEngine;

public class AddSecToTimer_ForDebug : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(Debug.isDebugBuild);
    }

    public void AddSec()
    {
        GameManager.instance.taskController.timer.AddTime(30);
    }
}
