/*
 * Plays a character's special particles and removes them after a timed delay. ShowParticle takes
 * an index of 0 to 2, stores it, and picks a branch from playerIndex and that index. A few
 * pairings spawn dedicated multi-part effects attached to bones exposed by PlayerTransformControl.
 * Every other pairing spawns the inspector-configured name for that index under the parent
 * transform. ShowParticle then schedules HideParticle after particleTime, which a branch may
 * overwrite first. HideParticle cancels any pending scheduled call and routes through the same
 * pairing, so playerIndex and particleIndex must not change between show and hide.
 */
using UnityEngine;
using PathologicalGames;

/// <summary>
/// 播放角色身上特殊粒子的控制
/// </summary>
public class PlayerShowParticleController : MonoBehaviour
{

    private Transform showPSTran = null;
    private ParticleSystem showPS = null;
    private SpawnPool pool;

    /// <summary>
    /// Selects the per-character branch in ShowParticle and HideParticle. It is set from outside,
    /// since Start never assigns it.
    /// </summary>
    public int playerIndex = 0;

    private PlayerTransformControl tranControl;

    /// <summary>
    /// The last index passed to ShowParticle; HideParticle reads it to pick the branch to tear
    /// down.
    /// </summary>
    public int particleIndex = 9999;

    private Transform tailuoParTran = null;

    private Transform jack2LeftBox = null;
    private Transform jack2RightBox = null;

    private Transform aisiLeft = null;
    private Transform aisiRight = null;
    private Transform aisiFoot = null;

    private Transform aotezhifuLeft = null;
    private Transform aotezhifuRight = null;
    private Transform aotezhifuFoot = null;

    private Transform aotezhifuZhanShi3Right = null;
    private Transform aotezhifuZhanShi3Normal = null;


    private string particleName = string.Empty;
    /// <summary>
    /// Delay before the scheduled HideParticle. When a branch does not set it, the value left by
    /// the previous show is used.
    /// </summary>
    private float particleTime = 5f;

    /// <summary>
    /// Asset name and lifetime used by the configured-name branch for index 0. An empty name means
    /// nothing is spawned.
    /// </summary>
    public string particle0Name = string.Empty;
    public float particle0Time = 5f;

    public string particle1Name = string.Empty;
    public float particle1Time = 5f;

    public string particle2Name = string.Empty;
    public float particle2Time = 5f;



    private void Start()
    {
        // Every show and hide branch needs both cached values, so those calls assume Start has
        // run.
        pool = PoolManager.Pools["ParticlePool"];
        tranControl = GetComponent<PlayerTransformControl>();
    }
    public void ShowParticle(int index = 0)
    {
        // Indices above 2 are ignored and leave particleIndex unchanged.
        if (index > 2)
        {
            return;
        }
        particleIndex = index;

        // Each pairing checked here is distinct. Anything unlisted, such as playerIndex 3 with
        // index 0, goes to the configured-name branch.
        if (playerIndex == 0 && particleIndex == 0)//涛珞
        {
            TailuoShowParticle();
        }
        else if (playerIndex == 3 && particleIndex == 1)//jack2
        {
            Jack2ShowParticle();
        }
        else if (playerIndex == 2 && particleIndex == 0)//艾斯
        {
            AisiShowParticle();
        }
        else if (playerIndex == 4 && particleIndex == 0)//戰士墜
        {
            AotezhifuShowParticle();
        }
        else if (playerIndex == 4 && particleIndex == 2)//戰士降
        {
            AotezhifuShow3Particle();
        }
        else
        {
            NormalShowParticle();
        }
        // The delay is read after the branch runs, so the 6 or 6.5 s set by some branches applies
        // to this very call. The remaining custom branch keeps the previous value, which is 5 s on
        // a fresh instance. The hide is scheduled even when nothing was spawned.
        Invoke("HideParticle", particleTime);
    }
    public void HideParticle()
    {
        // Cancelling makes a manual hide final, so the scheduled call does not run later against a
        // newer show.
        if (IsInvoking("HideParticle"))
        {
            CancelInvoke("HideParticle");
        }

        if (playerIndex == 0 && particleIndex == 0)//涛珞
        {
            TailuoHideParticle();
        }
        else if (playerIndex == 3 && particleIndex == 1)//jack2
        {
            Jack2HideParticle();
        }
        else if (playerIndex == 2 && particleIndex == 0)//艾斯
        {
            AisiHideParticle();
        }
        else if (playerIndex == 4 && particleIndex == 0)//戰士墜
        {
            AotezhifuHideParticle();
        }
        else if (playerIndex == 4 && particleIndex == 2)//戰士降
        {
            AotezhifuHide3Particle();
        }
        else
        {
            NormalHideParticle();
        }
    }

    #region 帅气涛珞
    private void TailuoShowParticle()
    {
        tailuoParTran = pool.Spawn("FX_tailuo_zhanshi01");
        // Attached to tranControl.breast so the effect follows that bone.
        tailuoParTran.parent = tranControl.breast;
        tailuoParTran.localPosition = Vector3.zero;
        tailuoParTran.localRotation = Quaternion.identity;
        // GetComponentInChildren finds the system whether it sits on the spawned root or on a
        // child.
        ParticleSystem ps = tailuoParTran.GetComponentInChildren<ParticleSystem>();
        ps.Play();
    }
    private void TailuoHideParticle()
    {
        if (tailuoParTran == null)
        {
            return;
        }
        pool.Despawn(tailuoParTran);
        // Moved back under the pool after despawn so it stops following the bone.
        tailuoParTran.parent = pool.transform;
        tailuoParTran = null;
    }
    #endregion


    #region 时空保安部
    private void NormalShowParticle()
    {
        // Copies the index's name and lifetime into the working fields, so particleTime is set
        // even when the name turns out to be empty.
        if (particleIndex == 0)
        {
            particleName = particle0Name;
            particleTime = particle0Time;
        }
        else if (particleIndex == 1)
        {
            particleName = particle1Name;
            particleTime = particle1Time;
        }
        else if (particleIndex == 2)
        {
            particleName = particle2Name;
            particleTime = particle2Time;
        }

        if (string.IsNullOrEmpty(particleName))
        {
            return;
        }
        showPSTran = pool.Spawn(particleName);
        // Placed at the parent's origin, not on a bone.
        showPSTran.parent = transform.parent;
        showPSTran.localPosition = Vector3.zero;
        showPSTran.localRotation = Quaternion.identity;
        showPS = showPSTran.GetComponentInChildren<ParticleSystem>();
        showPS.Play();
        
    }
    private void NormalHideParticle()
    {
        if (showPSTran == null)
        {
            return;
        }
        pool.Despawn(showPSTran);
        showPSTran = null;
        showPS = null;
    }
    #endregion

    #region jack2
    private void Jack2ShowParticle()
    {
        jack2LeftBox = pool.Spawn("FX_jack_zhanshi02_1");
        jack2LeftBox.parent = tranControl.boxLeft;
        jack2LeftBox.localPosition = Vector3.zero;
        jack2LeftBox.GetComponent<ParticleSystem>().Play();

        jack2RightBox = pool.Spawn("FX_jack_zhanshi02_2");
        jack2RightBox.parent = tranControl.boxRight;
        jack2RightBox.localPosition = Vector3.zero;
        jack2RightBox.GetComponent<ParticleSystem>().Play();

        particleTime = 6f;
    }
    private void Jack2HideParticle()
    {
        // Hide acts only when both sides exist, and clears both together.
        if (jack2LeftBox == null || jack2RightBox == null)
        {
            return;
        }
        pool.Despawn(jack2LeftBox);
        jack2LeftBox.parent = pool.transform;
        jack2LeftBox = null;

        pool.Despawn(jack2RightBox);
        jack2RightBox.parent = pool.transform;
        jack2RightBox = null;
    }
    #endregion

    #region 艾斯
    private void AisiShowParticle()
    {

        // A show while any part is live is skipped, so the parts are never doubled.
        if (aisiLeft != null || aisiRight != null || aisiFoot != null)
        {
            return;
        }
        aisiLeft = pool.Spawn("FX_aisi_zhanshi01_Bip001 L Hand");
        aisiRight = pool.Spawn("FX_aisi_zhanshi01_Bip001 R Hand");
        aisiFoot = pool.Spawn("FX_aisi_zhanshi01");


        aisiLeft.parent = tranControl.handLeft;
        aisiRight.parent = tranControl.handRight;
        // The foot part follows the character's parent, while the hand parts follow the hand
        // bones.
        aisiFoot.parent = tranControl.transform.parent;

        aisiLeft.localPosition = Vector3.zero;
        aisiRight.localPosition = Vector3.zero;
        aisiFoot.localPosition = Vector3.zero;
        aisiLeft.localRotation = Quaternion.identity;
        aisiRight.localRotation = Quaternion.identity;

        aisiLeft.GetComponent<ParticleSystem>().Play();
        aisiRight.GetComponent<ParticleSystem>().Play();
        aisiFoot.GetComponent<ParticleSystem>().Play();

    }
    private void AisiHideParticle()
    {
        if (aisiLeft == null || aisiRight == null || aisiFoot == null)
        {
            return;
        }
        pool.Despawn(aisiLeft);
        pool.Despawn(aisiRight);
        pool.Despawn(aisiFoot);

        aisiLeft.parent = pool.transform;
        aisiRight.parent = pool.transform;
        aisiFoot.parent = pool.transform;

        aisiLeft = null;
        aisiRight = null;
        aisiFoot = null;

    }
    #endregion

    #region 煉獄
    private void AotezhifuShowParticle()
    {
        if (aotezhifuLeft != null || aotezhifuRight != null || aotezhifuFoot != null)
        {
            return;
        }
        aotezhifuLeft = pool.Spawn("antezhifu_zhanshi01_Bip001 L Hand");
        aotezhifuRight = pool.Spawn("antezhifu_zhanshi01_Bip001 R Hand");
        aotezhifuFoot = pool.Spawn("antezhifu_zhanshi01");

        aotezhifuLeft.parent = tranControl.handLeft;
        aotezhifuRight.parent = tranControl.handRight;
        aotezhifuFoot.parent = tranControl.transform.parent;

        aotezhifuLeft.localPosition = Vector3.zero;
        aotezhifuRight.localPosition = Vector3.zero;
        aotezhifuFoot.localPosition = Vector3.zero;
        // Scale is reset to one for all three parts, unlike in the similar branch above.
        aotezhifuLeft.localScale = Vector3.one;
        aotezhifuRight.localScale = Vector3.one;
        aotezhifuFoot.localScale = Vector3.one;
        aotezhifuLeft.localRotation = Quaternion.identity;
        aotezhifuRight.localRotation = Quaternion.identity;

        aotezhifuLeft.GetComponent<ParticleSystem>().Play();
        aotezhifuRight.GetComponent<ParticleSystem>().Play();
        aotezhifuFoot.GetComponent<ParticleSystem>().Play();
        
        particleTime = 6.5f;
    }
    private void AotezhifuHideParticle()
    {
        if (aotezhifuLeft == null || aotezhifuRight == null || aotezhifuFoot == null)
        {
            return;
        }
        pool.Despawn(aotezhifuLeft);
        pool.Despawn(aotezhifuRight);
        pool.Despawn(aotezhifuFoot);

        aotezhifuLeft.parent = pool.transform;
        aotezhifuRight.parent = pool.transform;
        aotezhifuFoot.parent = pool.transform;

        aotezhifuLeft = null;
        aotezhifuRight = null;
        aotezhifuFoot = null;
    }


    private void AotezhifuShow3Particle()
    {
        // The same skip-if-live guard as the two-hand variant, here for a right-hand part and a
        // parent-level part.
        if (aotezhifuZhanShi3Right != null || aotezhifuZhanShi3Normal != null)
        {
            return;
        }
        aotezhifuZhanShi3Right = pool.Spawn("antezhifu_zhanshi03_Bip001 R Hand");
        aotezhifuZhanShi3Normal = pool.Spawn("aotezhifu_zhanshi03");

        aotezhifuZhanShi3Right.parent = tranControl.handRight;
        aotezhifuZhanShi3Normal.parent = tranControl.transform.parent;

        aotezhifuZhanShi3Right.localPosition = Vector3.zero;
        aotezhifuZhanShi3Normal.localPosition = Vector3.zero;
        aotezhifuZhanShi3Right.localScale = Vector3.one;
        aotezhifuZhanShi3Normal.localScale = Vector3.one;
        aotezhifuZhanShi3Right.localRotation = Quaternion.identity;
        aotezhifuZhanShi3Normal.localRotation = Quaternion.identity;

        aotezhifuZhanShi3Right.GetComponent<ParticleSystem>().Play();
        aotezhifuZhanShi3Normal.GetComponent<ParticleSystem>().Play();

        particleTime = 6.5f;
    }

    private void AotezhifuHide3Particle()
    {
        if (aotezhifuZhanShi3Right == null || aotezhifuZhanShi3Normal == null)
        {
            return;
        }
        pool.Despawn(aotezhifuZhanShi3Right);
        pool.Despawn(aotezhifuZhanShi3Normal);

        aotezhifuZhanShi3Right.parent = pool.transform;
        // Returned under the pool, then cleared so the next show for index 2 spawns again.
        aotezhifuZhanShi3Normal.parent = pool.transform;

        aotezhifuZhanShi3Right = null;
        aotezhifuZhanShi3Normal = null;
    }

    #endregion
}
