/*
 * Camera settings asset, loaded on first access from the Resources asset "Camera Pos Data" and
 * cached in a static field. It holds one configuration per camera situation plus an array of
 * show-camera configurations.
 */
using UnityEngine;

public class CameraPosData : ScriptableObject
{
    private static CameraPosData _instance = null;
    public static CameraPosData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<CameraPosData>("Camera Pos Data");
            }
            return _instance;
        }
    }
    public void RefreshData()
    {
        // Reloads the asset into the cache. If the load returns null, the next Instance read tries
        // to load it again.
        _instance = Resources.Load<CameraPosData>("Camera Pos Data");
    }

    [HeaderAttribute("游戏镜头参数")]
    [SpaceAttribute(5)]
    public ShowCameraConfigure gameCamConfig;
    [HeaderAttribute("单道游戏镜头参数")]
    [SpaceAttribute(5)]
    public ShowCameraConfigure singleCamConfig;
    [HeaderAttribute("场景5游戏镜头参数")]
    [SpaceAttribute(5)]
    public ShowCameraConfigure scene5CamConfig;
    [HeaderAttribute("飞行镜头参数")]
    [SpaceAttribute(5)]
    public ShowCameraConfigure flyCamConfig;
    [HeaderAttribute("游戏结算界面镜头参数")]
    [SpaceAttribute(5)]
    public ShowCameraConfigure gameEndCamConfig;
    [HeaderAttribute("角色信息镜头参数")]
    [SpaceAttribute(5)]
    public ShowCameraConfigure detailCamConfig;
    [HeaderAttribute("展示镜头数组配置 不同场景 ")]
    [SpaceAttribute(5)]
    public ShowCameraConfigure[] showCameraConfigData;
}
