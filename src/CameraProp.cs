/*
 * When picked up, switches PlayerCamera to the SingleRun camera type if isSingleRun is set,
 * otherwise to Run.
 */
using UnityEngine;

public class CameraProp : PropBase
{
    public bool isSingleRun = true;
    public override void GetItem()
    {
        if (isSingleRun)
        {
            PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SingleRun);
        }
        else
        {
            PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Run);
        }
    }
}
