/*
 * Singleton that turns the UI model camera on or off on request.
 */
using UnityEngine;

public class UIModelCameraController : SingletonMonoBehaviour<UIModelCameraController>
{
    public Camera uiModelCamera;

    public void SetCameraState(bool state)
    {
        uiModelCamera.enabled = state;
    }
}
