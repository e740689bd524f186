/*
 * A scene-transfer gate: InitData asks TurnDoorManager for the next scene by priority, hides the
 * gate if there is none, preloads that scene, shows its logo and resets both doors. A separate
 * trigger calls PlayDoorAnim to slide the doors apart, and touching the gate runs GetItem, which
 * switches camera, sky, materials and level content to the new scene and stores it in GameData.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 为了双开门效果，写道具类（修改时：要和配置保持一致，不然初始化程序不知道这个类）
/// 转场大门
/// </summary>
public class TurnDoorProp : ObstacleBase
{
    public SceneType sceneType;

    public GameObject[] sceneLogoArr;

    public Transform leftDoor;
    public Transform rightDoor;

    public override void InitData(int id)
    {
        base.InitData(id);

        sceneType = SingletonBase<TurnDoorManager>.Instance.GetSceneTypeByPriority();

        if (sceneType == SceneType.Null)
        {
            this.gameObject.SetActive(false);
            return;
        }
        //提前加载资源
        ResourcesLoadManager.Instance.PreLoadResoureces(sceneType);

        // Logos are indexed by scene value minus one, so value 1 shows logo 0; a value outside the
        // array shows none.
        int index = (int)sceneType - 1;
        for (int i = 0; i < sceneLogoArr.Length; i++)
        {
            sceneLogoArr[i].SetActive(i == index);
        }

        //右门初始化为左门反过来
        leftDoor.localPosition = Vector3.zero;
        rightDoor.localPosition = Vector3.zero;
        // Each door material gets a side flag and an x threshold 0.7 units outward from that
        // door's world position.
        leftDoor.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_IsLeft", 1);
        rightDoor.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_IsLeft", 0);
        leftDoor.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_Threshold", leftDoor.position.x - 0.7f);
        rightDoor.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_Threshold", rightDoor.position.x + 0.7f);
    }
    /// <summary>
    /// 开门效果
    /// </summary>
    public void PlayDoorAnim()
    {
        // Targets lie 0.7 units outward from the current local x; running tweens on the doors are
        // killed first so an earlier open does not compete with this one.
        float doorLeftPosX = leftDoor.localPosition.x - 0.7f;
        float doorRightPosX = rightDoor.localPosition.x + 0.7f;

        DOTween.Kill(leftDoor);
        DOTween.Kill(rightDoor);

        leftDoor.DOLocalMoveX(doorLeftPosX, 0.8f).SetEase(Ease.Linear);
        rightDoor.DOLocalMoveX(doorRightPosX, 0.8f).SetEase(Ease.Linear);
    }



    public override void GetItem()
    {
        SingletonBase<GameData>.Instance.TaskEnterTransferGate++;
        // The priority is updated from the scene just entered, which affects what later gates pick
        // in InitData.
        SingletonBase<TurnDoorManager>.Instance.SetPriorityBySceneType(sceneType);

        //转场效果
        SpaceController.Instance.Show(sceneType);

        if (sceneType == SceneType.City3)
        {
            PlayerController.Instance.playerInputController.SetInputModel(PlayerInputControllor.InputLaneModel.SingleLane);
            PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SingleRun);
            BgCamera.Instance.ShowBgPS();
        }
        else if (sceneType == SceneType.City5)
        {
            PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneFive);
        }
        else
        {
            PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Run);
        }

        GameMaterialsController.Instance.ChangeToStright();

        MainBgController.Instance.SetSkyBg((int)sceneType);

        //直接进入场景物
        CreateSectionManager.Instance.ClearAllWithoutCurRoad(transform.position.z, sceneType);
        //销毁这个转场大门
        Hide();

        ResourcesLoadManager.Instance.UnLoadUnUsePoolItem();

        SingletonBase<GameData>.Instance.CurRunSceneType = sceneType;

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Gate, "State", sceneType.ToString());
    }
}
