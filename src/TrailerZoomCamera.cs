/*
 * Each time it is enabled, sets the main camera's RCCCarCamera distance and height to these
 * values; without such a camera it does nothing.
 */
using UnityEngine;

public class TrailerZoomCamera : MonoBehaviour {
	public float distance = 25;
	public float height = 13;

    private void OnEnable()
    {
        if (Camera.main != null && Camera.main.GetComponent<RCCCarCamera>() != null)
        {
            Camera.main.GetComponent<RCCCarCamera>().distance = distance;
            Camera.main.GetComponent<RCCCarCamera>().height = height;
        }
    }
}
