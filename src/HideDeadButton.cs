/*
 * Deactivates its own GameObject on enable in release builds, so it stays visible only in
 * development builds.
 */
using UnityEngine;

public class HideDeadButton : MonoBehaviour
{

    private void OnEnable()
    {
        if (!Debug.isDebugBuild)
        {
            gameObject.SetActive(false);
        }
    }
}
