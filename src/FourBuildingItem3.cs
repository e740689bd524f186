/*
 * Keeps a set of parts spinning a full turn every 35 seconds and shows a particle object once the
 * level is above zero. RotateObj runs on Init, after upgrades and on enable.
 */
using DG.Tweening;
using Script.Data;
using UnityEngine;

public class FourBuildingItem3 : Building3DItemBase
{
    public Transform[] rotateTrans;
    public Transform particleTran;

    public override void Init(int level)
    {
        base.Init(level);
        RotateObj();
    }

    public override void Upgrade()
    {
        base.Upgrade();
    }

    public override void AfterUpgrade()
    {
        base.AfterUpgrade();
        RotateObj();
    }

    /// <summary>
    /// Runs again on enable, and each call replaces the loop tween on the same transforms.
    /// </summary>
    private void OnEnable()
    {
        RotateObj();
    }

    private void RotateObj()
    {
        particleTran.gameObject.SetActive(curLevel != 0);
        for (int i = 0; i < rotateTrans.Length; i++)
        {
            Transform transform = rotateTrans[i];
            // The loop stops at the first inactive part, so the parts after it are not spun even
            // when they are active, and the order in rotateTrans matters.
            if (!transform.gameObject.activeSelf)
            {
                break;
            }
            transform.DOKill();
            transform.DOLocalRotate(new Vector3(0f, 360f, 0f), 35f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Restart);
        }
    }
}
