/*
 * A prop that tints a light mesh and spawns a SceneCurveProp from the ItemPool 30 units less on z
 * on init. On pickup it resets the sky, fades the tint alpha to zero over one second, then plays
 * background music, restores the run camera unless flying, and sets the scene to City. Recycle
 * despawns the curve prop.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

/// <summary>
/// 白屏道具
/// </summary>
public class WhiteScreenProp : PropBase
{
    public MeshRenderer lightMeshRenderer;
    private Vector4 lightColor;
    private Transform curveTran;
    private SpawnPool itemPool;

    public Color propColor;

    public float startAlpha = 1;

    public override void InitData(int id)
    {
        base.InitData(id);

        lightColor = new Vector4(propColor.r, propColor.g, propColor.b, startAlpha);
        lightMeshRenderer.sharedMaterial.SetColor("_TintColor", lightColor);
        itemPool = PoolManager.Pools["ItemPool"];
        curveTran = itemPool.Spawn("SceneCurveProp");
        curveTran.position = transform.position - new Vector3(0f, 0f, 30f);
        curveTran.gameObject.SetActive(true);

        colliderCheckDis = 30;
    }


    public override void GetItem()
    {
        MainBgController.Instance.SetSkyBg(0);
        // The tween animates the cached lightColor and writes it to the shared material on every
        // update, because the material does not follow the field by itself.
        DOTween.To(() => lightColor, x => lightColor = x, new Vector4(propColor.r, propColor.g, propColor.b, 0), 1).OnUpdate(() =>
        {
            lightMeshRenderer.sharedMaterial.SetColor("_TintColor", lightColor);
        }).OnComplete(() =>
        {
            AudioManager.Instance.PlayMusic(MusicName.GameBackground1);
            //关了直接相机状态恢复
            if (!SingletonBase<GameData>.Instance.IsAircraft)
            {
                PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Run);
            }

            SingletonBase<GameData>.Instance.CurRunSceneType = SceneType.City;
        });

        ResourcesLoadManager.Instance.UnLoadUnUsePoolItem();
    }

    public override void Recycle()
    {
        base.Recycle();
        if (curveTran != null)
        {
            itemPool.Despawn(curveTran);
            curveTran = null;
        }
    }
}
