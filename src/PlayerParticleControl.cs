/*
 * Spawns and removes the pooled shield, dizziness and fly effects on the player, keeping at most
 * one live instance of each in its own field. ShowParticle fetches the pool on first use, spawns
 * the effect and attaches it: the shield goes under the caller's parent, dizziness under the
 * current role's anchor, and fly under the camera. It then resets the effect's local pose and
 * plays it. HideParticle returns the effect to the pool and clears its field, so the next show
 * spawns a new one. Magnet has no case in either switch, so both calls do nothing for it.
 */
using UnityEngine;
using PathologicalGames;

/// <summary>
/// 角色身上的粒子管理
/// </summary>
public class PlayerParticleControl : MonoBehaviour
{
    //对象池管理
    private SpawnPool particlePool;

    private Transform shieldTran = null;
    private Transform dizziTran = null;
    private Transform flyCameraEffectTran = null;

    /// <summary>
    /// 显示粒子
    /// </summary>
    /// <param name="pType">粒子的类型</param>
    /// <param name="waitTime">延后时间</param>
    /// <param name="parent">父物体，为了磁铁动画</param>
    public void ShowParticle(PlayerParticleType pType, float waitTime = 0, Transform parent = null)
    {
        // Looked up once and reused. HideParticle relies on this having happened, which holds
        // because its fields are only ever set in this method.
        if (particlePool == null)
        {
            particlePool = PoolManager.Pools["ParticlePool"];
        }
        switch (pType)
        {
            case PlayerParticleType.Dizziness:
                // A second show while the effect is live returns early, so callers need not track
                // whether it is already on.
                if (dizziTran != null)
                {
                    return;
                }
                dizziTran = particlePool.Spawn("FX_xuanyun01", transform.parent);
                dizziTran.parent = CharacterShowManager.Instance.GetCurRoleXuanYunTran();
                dizziTran.localPosition = Vector3.zero;
                dizziTran.localRotation = Quaternion.identity;
                dizziTran.gameObject.SetActive(true);
                dizziTran.GetComponent<ParticleSystem>().Play();
                break;
            case PlayerParticleType.Shield:
                if (shieldTran != null)
                {
                    return;
                }
                shieldTran = particlePool.Spawn("FX_hudun01", transform.parent);
                // The parent comes from the caller; PlayerPropControl passes its own transform.
                shieldTran.parent = parent;
                shieldTran.localPosition = Vector3.zero;
                shieldTran.localRotation = Quaternion.identity;
                shieldTran.gameObject.SetActive(true);
                shieldTran.GetComponent<ParticleSystem>().Play();
                break;
            case PlayerParticleType.Fly:
                if (flyCameraEffectTran != null)
                {
                    return;
                }
                //最后一次飞行的特效不同
                if (PlayerController.Instance.playerMoveController.isLastFly)
                {
                    flyCameraEffectTran = particlePool.Spawn("FX_Light002");
                }
                else {
                    flyCameraEffectTran = particlePool.Spawn("FX_fengsuxian01");
                }
                
                // The asset was chosen by isLastFly at spawn time and is kept until hidden, even
                // if that flag changes later. It follows the camera, not the character.
                flyCameraEffectTran.parent = PlayerCamera.Instance.transform;
                flyCameraEffectTran.localPosition = Vector3.zero;
                flyCameraEffectTran.localRotation = Quaternion.identity;
                flyCameraEffectTran.gameObject.SetActive(true);
                flyCameraEffectTran.GetComponent<ParticleSystem>().Play();

                break;
        }
    }


    public void HideParticle(PlayerParticleType pType)
    {
        switch (pType)
        {
            case PlayerParticleType.Dizziness:
                if (dizziTran == null)
                {
                    return;
                }
                // Despawns first, then moves the effect back under the pool's transform so it
                // stops following the character anchor. Clearing the field lets the next
                // ShowParticle spawn again.
                particlePool.Despawn(dizziTran);
                dizziTran.parent = particlePool.transform;
                dizziTran = null;
                break;
            case PlayerParticleType.Shield:
                if (shieldTran == null)
                {
                    return;
                }
                particlePool.Despawn(shieldTran);
                shieldTran.parent = particlePool.transform;
                shieldTran = null;
                break;
            case PlayerParticleType.Fly:
                if (flyCameraEffectTran == null)
                {
                    return;
                }
                particlePool.Despawn(flyCameraEffectTran);
                flyCameraEffectTran.parent = particlePool.transform;
                flyCameraEffectTran = null;
                break;
        }
    }
    public enum PlayerParticleType
    {
        Shield,
        Dizziness,
        Magnet,
        Fly,
    }
}
