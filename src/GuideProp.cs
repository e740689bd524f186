/*
 * Tutorial pickup that maps its inputType to a guide step and shows that step in UIGuide.
 */
using UnityEngine;

public class GuideProp : PropBase
{

    public PlayerInputType inputType = PlayerInputType.Left;
    public override void GetItem()
    {
        // Any input type not handled below falls back to the left-move step.
        GuideStep step = GuideStep.GameLeftOperation;
        switch (this.inputType)
        {
            case PlayerInputType.Null:
                step = GuideStep.GameStartOperation;
                break;
            case PlayerInputType.Left:
                step = GuideStep.GameLeftOperation;
                break;
            case PlayerInputType.Right:
                step = GuideStep.GameRightOperation;
                break;
            case PlayerInputType.Up:
                step = GuideStep.GameUpOperation;
                break;
            case PlayerInputType.Down:
                step = GuideStep.GameDownOperation;
                break;
        }
        // Every step except the start one freezes play before the guide appears, by setting
        // TimeScale to 0 and pausing GameData.
        if (step != GuideStep.GameStartOperation)
        {
            SingletonBase<GameTime>.Instance.TimeScale = 0f;
            SingletonBase<GameData>.Instance.IsPause = true;
        }
        SingletonMonoBehaviour<UIGuide>.Instance.Show(step);
    }
}
