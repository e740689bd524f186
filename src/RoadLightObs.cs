/*
 * Obstacle whose road light-strip particle object is active only on high quality settings.
 */
using UnityEngine;

public class RoadLightObs : ObstacleBase
{
    /// <summary>
    /// 路面导光条
    /// </summary>
    public ParticleSystem lightPS;

    public override void InitData(int id)
    {
        base.InitData(id);

        if (lightPS != null)
        {
            lightPS.gameObject.SetActive(QualitySetting.Instance.IsHighQuality);
        }
    }
}
