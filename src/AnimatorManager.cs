/*
 * Drives one character's Animator by writing named parameters and triggers, so callers never touch
 * parameter strings directly. Init, called from Awake, fetches the Animator and points every
 * AnimatorStateCallBack behaviour on it back at this manager. Show records which show variant was
 * chosen and an optional callback, and EnterShowStateCallBack later hands that variant to the
 * callback once and then clears it. Jump also forces the player's move state to Jump through the
 * PlayerController singleton.
 */
using UnityEngine;

/// <summary>
/// 玩家动画管理器
/// </summary>
public class AnimatorManager : MonoBehaviour
{
    public delegate void EnterShowCallBackHandler(int showIndex);
    /// <summary>
    /// Holds at most one pending show callback; Show replaces it only when given a non-null one,
    /// and EnterShowStateCallBack clears it after a single call.
    /// </summary>
    private event EnterShowCallBackHandler EnterShowCallBack;
    [HideInInspector]
    public PlayerController playerController;//玩家控制器
    [HideInInspector]
    public Animator anim;
    private AnimatorStateInfo animState;
    private CharacterController character;

    /// <summary>
    /// Flipped with bitwise complement for show variant 3, so it alternates between 1 and -2 (~1 is
    /// -2, ~-2 is 1).
    /// </summary>
    private int loopIndex = 1;
    /// <summary>
    /// Show variant last chosen by Show; passed to the pending callback when the show state is
    /// entered.
    /// </summary>
    private int showindexTemp;

    //跳跃判定时物体移动的方向
    private Vector3 moveDelta = Vector3.zero;
    public bool testMode;

    // Use this for initialization
    void Awake ()
    {
        Init();
    }

    void OnEnable()
    {
        anim = GetComponent<Animator>();
        // AlwaysAnimate keeps the Animator updating even when its renderers are off-screen;
        // OnDisable switches back to CullCompletely.
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    void OnDisable()
    {
        anim = GetComponent<Animator>();
        anim.cullingMode = AnimatorCullingMode.CullCompletely;
    }

    public void Init(bool initAnimCallBack = true)
    {
        anim = GetComponent<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        // When false, only the Animator reference and culling mode are refreshed; the state
        // behaviours keep whatever manager they were bound to before.
        if (initAnimCallBack)
        {
            // GetBehaviours returns every AnimatorStateCallBack instance on the controller's
            // states, and each gets this manager as its back reference.
            var vAnimSCH = anim.GetBehaviours<AnimatorStateCallBack>();
            foreach (var item in vAnimSCH)
            {
                item.animatorController = this;
            }
        }
    }

    /// <summary>
    /// Write-only: it pushes the flag into the Animator and keeps no ground state here.
    /// </summary>
    public bool IsGround { set { anim.SetBool("IsGround", value); } }

    
    /// <summary>
    /// 站立动作
    /// </summary>
    public void Idle()
    {
        // Resets the run, death and fall flags along with the trigger, so the Animator is not left
        // holding any of them when idle starts.
        anim.SetBool("IsStartRun", false);
        anim.SetBool("IsDead", false);
        anim.SetBool("IsFallDown", false);
       
        anim.SetTrigger("idleTrigger");
    }

    /// <summary>
    /// 跑动动作
    /// </summary>
    public void Run()
    {
        // Uses the IsStartRun bool rather than a trigger, so running persists until Idle or Win
        // clears it.
        anim.SetBool("IsStartRun", true);
        anim.SetBool("IsDead", false);
        anim.SetBool("IsFallDown", false);
    }

    /// <summary>
    /// 左转
    /// </summary>
    public void TurnLeft() { anim.SetTrigger("TurnLeftTrigger"); }

    /// <summary>
    /// 右转
    /// </summary>
    public void TurnRight() { anim.SetTrigger("TurnRightTrigger"); }

    public void FlyLeft() { anim.SetTrigger("FlyTurnLeftTrigger"); }

    public void FlyRight() { anim.SetTrigger("FlyTurnRightTrigger"); }

    /// <summary>
    /// 死亡
    /// </summary>
    public void Dead(float deadBlend = 0.0f)
    {
        anim.SetBool("IsDead", true);
        anim.SetBool("IsFallDown", false);
        // DeadBlend selects the death animation variant; the default is 0.
        anim.SetFloat("DeadBlend", deadBlend);
    }

    /// <summary>
    /// 展示
    /// </summary>
    /// <param name="showIndex"></param>
    public void Show(int showIndex = 1, EnterShowCallBackHandler callback = null)
    {
        anim.SetTrigger("ShowTrigger");
        // Variant 3 is never sent to the Animator as-is; it alternates blend 1 and 0. Trace:
        // loopIndex starts at 1, the first call makes it -2 and sets blend 1, the next makes it 1
        // and sets blend 0, and so on.
        if (showIndex == 3)
        {
            loopIndex = ~loopIndex;
            if (loopIndex == 1)
            {
                anim.SetFloat("ShowBlend", 0.0f);
                showindexTemp = 0;
            }
            else
            {
                anim.SetFloat("ShowBlend", 1.0f);
                showindexTemp = 1;
            }
        }
        else
        {
            // Any other index is used unchanged as the ShowBlend value.
            anim.SetFloat("ShowBlend", showIndex);
            showindexTemp = showIndex;
        }
        // A null callback keeps any callback stored earlier, so that one still fires on the next
        // show-state entry.
        if (callback != null)
        {
            EnterShowCallBack = callback;
        }
    }

    /// <summary>
    /// 进入Show动作状态，由动作状态控制触发
    /// </summary>
    public void EnterShowStateCallBack()
    {
        // Fires with the recorded variant and then clears, so a later entry into the show state
        // without a new callback invokes nothing.
        if (EnterShowCallBack != null)
        {
            EnterShowCallBack(showindexTemp);
            EnterShowCallBack = null;
        } 
    }

    public void EndJump()
    {
        IsGround = true;
    }


    /// <summary>
    /// 翻滚
    /// </summary>
    public void Roll(int index = -1)
    {
        // Random.Range with int arguments excludes the upper bound, so a negative index picks roll
        // variant 0 or 1.
        anim.SetFloat("RollBlend",(float)(index < 0 ? UnityEngine.Random.Range(0, 2) : index));
        anim.SetTrigger("RollTrigger");
    }

    /// <summary>
    /// 跳跃
    /// </summary>
    public void Jump(int isRandom = -1)
    {
        if (isRandom < 0)
        {
            // Picks variant 0, 1 or 2; a non-negative isRandom is used as the variant directly.
            anim.SetFloat("JumpBlend", (float)UnityEngine.Random.Range(0, 3));
        }
        else
        {
            anim.SetFloat("JumpBlend", (float)isRandom);
        }
        anim.SetTrigger("JumpTrigger");
        // Clears a StopTrigger that was set but not yet consumed, so it cannot fire once the jump
        // starts.
        anim.ResetTrigger("StopTrigger");
        anim.SetBool("IsFallDown", false);
        IsGround = false;

        // Sets the move state at once instead of waiting for AnimatorStateCallBack to see the jump
        // state entered.
        PlayerController.Instance.playerMoveController.playerState = PlayerMoveController.PlayerMoveState.Jump;
    }

    public void Change()
    {
        anim.SetTrigger("ChangeTrigger");
    }

    public void FallDown()
    {
        // Stays set until Idle, Run, Dead, Jump, Win or PreFly clears it.
        anim.SetBool("IsFallDown", true);
    }
     
    public void Stop()
    {
        anim.SetTrigger("StopTrigger");
    }

    public void QuickRoll()
    {
        anim.SetTrigger("QuickRoll");
    }

    public void Win()
    {
        anim.SetTrigger("WinTrigger");
        anim.SetBool("IsDead", false);
        anim.SetBool("IsStartRun", false);
        anim.SetBool("IsFallDown", false);
    }

    public void PreFly()
    {
        anim.SetBool("IsFallDown", false);
        anim.SetTrigger("PreFlyTrigger");
        // Marks the character airborne like Jump does, but leaves the move state unchanged.
        IsGround = false;
    }
    public void LastFly()
    {
        anim.SetTrigger("LastFlyTrigger");
    }

    public void LastFlyToGround()
    {
        anim.SetTrigger("LastFlyToGroundTrigger");
    }

    public void HighToLow()
    {
        // Stays true until HighToLowOnGround clears it.
        anim.SetBool("IsHighToLow", true);
    }
    public void GetProp()
    {
        anim.SetTrigger("GetPropTrigger");
    }

    public void Hurt()
    {
        anim.SetTrigger("HurtTrigger");
    }

    public void HurtInJump()
    {
        anim.SetTrigger("hurtInJumpTrigger");
    }

    public void EnterSceneRight()
    {
        anim.SetTrigger("EnterSceneRightTrigger");
    }

    public void EnterSceneLeft()
    {
        anim.SetTrigger("EnterSceneLeftTrigger");
    }

    public void HighToLowOnGround()
    {
        anim.SetBool("IsHighToLow", false);
    }

    public void StartUpgradeBuilding()
    {
        anim.SetTrigger("upgradeBuildingStartTrigger");
    }

    public void EndUpgradeBuilding()
    {
        anim.SetTrigger("upgradeBuildingEndTrigger");
    }

    /// <summary>
    /// 引导显示状态
    /// </summary>
    public void Select()
    {
    }

    public void PropUpgrade()
    {
        anim.SetTrigger("propUpgradeTrigger");
    }

    public void DeadWall()
    {
        anim.SetTrigger("deadWallTrigger");
    }

    public void JumpOutScene()
    {
        anim.SetTrigger("jumpOutSceneTrigger");
    }

    public void JumpInScene()
    {
        anim.SetTrigger("jumpInSceneTrigger");
    }

    public void SetSpeed(float speed)
    {
        // Scales playback of every state: 1 is normal speed, 0 freezes the Animator.
        anim.speed = speed;
    }
}
