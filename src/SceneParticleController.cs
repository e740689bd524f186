/*
 * Spawns named particle effects from the "ParticlePool" spawn pool, places and plays them, and can
 * despawn them after a delay. Init must run before either PlayParticle overload, since it looks up
 * the pool. Recycle, whether timed or called by hand, moves the effect back under this controller
 * before returning it to the pool.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class SceneParticleController : MonoBehaviour
{
    public static SceneParticleController Instance;
    private SpawnPool particlePool;
    /// <summary>
    /// Holds only the most recent spawn; each call returns its own result, so callers should keep
    /// that instead.
    /// </summary>
    private Transform particleTrans;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        particlePool = PoolManager.Pools["ParticlePool"];
    }

    /// <summary>
    /// A negative recycleTime skips automatic despawn, and the caller must then call
    /// Recycle(Transform) itself.
    /// </summary>
    public Transform PlayParticle(string name, Vector3 pos, float recycleTime, Transform parent = null)
    {
        particleTrans = particlePool.Spawn(name);
        if (particleTrans == null)
            return null;
        if (parent != null)
            particleTrans.SetParent(parent);
        particleTrans.position = pos;
        // Scale is reset after any reparenting, because SetParent keeps world scale by changing
        // localScale.
        particleTrans.localScale = Vector3.one;
        particleTrans.GetComponent<ParticleSystem>().Play();
        if (recycleTime >= 0f)
            StartCoroutine(Recycle(particleTrans, recycleTime));
        return particleTrans;
    }

    public Transform PlayParticle(string name, Vector3 pos, Vector3 forwardDir, float recycleTime, Transform parent = null)
    {
        particleTrans = particlePool.Spawn(name);
        if (particleTrans == null)
            return null;
        if (parent != null)
            particleTrans.SetParent(parent);
        particleTrans.position = pos;
        particleTrans.localScale = Vector3.one;
        particleTrans.forward = forwardDir;
        particleTrans.GetComponent<ParticleSystem>().Play();
        if (recycleTime >= 0f)
            StartCoroutine(Recycle(particleTrans, recycleTime));
        return particleTrans;
    }

    IEnumerator Recycle(Transform trans, float time)
    {
        yield return new WaitForSeconds(time);
        Recycle(trans);
    }

    public void Recycle(Transform trans)
    {
        // An inactive effect counts as already despawned, so a manual Recycle followed by the
        // timed one does nothing the second time.
        if (trans == null || !trans.gameObject.activeInHierarchy)
            return;
        trans.SetParent(transform);
        particlePool.Despawn(trans);
    }
}
