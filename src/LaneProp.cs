/*
 * Collecting this prop switches player input to multi-lane mode.
 */
using UnityEngine;

public class LaneProp : PropBase
{
    public override void GetItem()
    {
        PlayerController.Instance.playerInputController.SetInputModel(PlayerInputControllor.InputLaneModel.MultiLane);
    }
}
