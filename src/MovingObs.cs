/*
 * An obstacle that moves along -z at moveSpeed per second and, on high quality, turns on a light
 * particle once the player is lined up with it and within lightDistance on z.
 */
using UnityEngine;

public class MovingObs : ObstacleBase
{
    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed;

    public ParticleSystem lightPS;

    private bool isLight;

    public override void InitData(int id)
    {
        base.InitData(id);
        // isMoving is true only for a positive moveSpeed, and it gates the light effect.
        isMoving = moveSpeed > 0;
        if (lightPS != null)
        {
            lightPS.gameObject.SetActive(false);
        }
        isLight = false;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (QualitySetting.Instance.IsHighQuality && isMoving && lightPS != null && !isLight)
        {
            Vector3 playerVec = PlayerController.Instance.transform.position;
            if (Mathf.Abs(transform.position.x - playerVec.x) < 0.3f)
            {
                if (transform.position.z - playerVec.z < SectionSettingData.Instance.lightDistance)
                {
                    // isLight latches, so the particle starts at most once per InitData; lined up
                    // means under 0.3 units apart in x.
                    isLight = true;
                    lightPS.gameObject.SetActive(true);
                    lightPS.Play();
                }
            }
        }
        if (moveSpeed == 0)
        {
            return;
        }

        transform.Translate(Vector3.back * moveSpeed * deltaTime);
    }
}
