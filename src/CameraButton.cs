/*
 * Toggles between the two camera components found in the scene: the enabled one is disabled, the
 * other is enabled and its Init is called. If neither is enabled, nothing changes.
 */
using UnityEngine;

public class CameraButton : MonoBehaviour {

    public void SwitchCameraMode()
    {
        RCCCameraOrbit cameraOrbit = FindObjectOfType<RCCCameraOrbit>();
        RCCCarCamera freeCamera = FindObjectOfType<RCCCarCamera>();
        if (freeCamera.enabled)
        {
            freeCamera.enabled = false;
            cameraOrbit.enabled = true;
            cameraOrbit.Init();
        }
        else if(cameraOrbit.enabled)
        {
            freeCamera.enabled = true;
            cameraOrbit.enabled = false;
            freeCamera.Init();
        }
        
    }
}
