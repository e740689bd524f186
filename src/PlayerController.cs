using UnityEngine;
using System.Collections;


/// <summary>
/// <para>自动跑酷游戏中的人物总控制器</para>
/// <para>
/// 该类作为总控制器在unity Inspector里已经加载了预制体对应的目标组件 PlayerLaneController 、 PlayerInputControllor 、 PlayerMoveController 、
/// PlayerPropControl 和CharacterController；
/// 它们的引用存储在PlayerController的对应字段里，分别为：
/// 1 playerLaneController，
/// 2 playerInputController，
/// 3 playerMoveController，
/// 4 playerPropController，
/// 5 characterController。
/// </para>
/// </summary>
///
//control  ------------------  component reference detail --------------------
[RequireComponent(typeof(PlayerMoveController))]     //移动系统
[RequireComponent(typeof(PlayerLaneController))]
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(PlayerInputControllor))]    //输入系统
[RequireComponent(typeof(PlayerPropControl))]        //道具驱动器
//----------------------------------------------------------------------------

public class PlayerController : MonoBehaviour {

    //Init设置
    private Vector3 initPosition = new Vector3(0, 0, -3);
    private Vector3 startRunPosition = new Vector3(0, 0, 0.5f);
    private CharacterController characterController;
    /// <summary>
    /// Supplies the character model, through GetCharacter in StartRun, whose animManager plays run,
    /// hurt and death animations.
    /// </summary>
    private CharacterShowManager characterManager;
    /// <summary>
    /// Stays null until the first StartRun, so code reached before then, such as SetAnimSpeed, must
    /// check it.
    /// </summary>
    private CharacterInstance activeCharacter;
    private PlayerParticleControl playerParticle;
    /// <summary>
    /// These references are filled by Init with GetComponent, so they are null until Init runs;
    /// they are public so other components can reach them through PlayerController.Instance.
    /// </summary>
    [HideInInspector]
    public PlayerLaneController playerLaneController;
    [HideInInspector]
    public PlayerInputControllor playerInputController;
    [HideInInspector]
    public PlayerMoveController playerMoveController;
    [HideInInspector]
    public PlayerPropControl playerPropController;
    //dizz, dead relevant
    private bool isDizzDead = false;
    //dizz JumpValue
    private float dizzJumpHeight = 1.1f;
    /// <summary>
    /// Jump thresholds used in HandlerColliderType: an obstacle top at least 1.7 above the jump's
    /// start height kills outright; a lower one stuns only if its top is within 1.1 of the player's
    /// feet while the player is still rising.
    /// </summary>
    private float maxDizzJumHeight = 1.7f;
    //WaitForJumpHigh2Die
    private bool isDelayDead = false;
    //全局静态引用
    public static PlayerController Instance = null;

    /// <summary>
    /// Cached in Awake so per-frame code avoids repeated transform lookups.
    /// </summary>
    public Transform selfTran;//自身的transform方便于内部直接访问

    /// <summary>
    /// Instance is set here and not in Init, so other scripts can find the controller as soon as
    /// the object wakes; if several such objects wake, the last one wins.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        selfTran = transform;
    }

    /// <summary>
    /// Must run before StartRun. Component references are cached first because
    /// playerMoveController.Init and everything after depend on them; the object is then paused,
    /// parked at initPosition (0, 0, -3) and deactivated until StartRun turns it back on.
    /// </summary>
    public void Init()
    {
        characterController = GetComponent<CharacterController>();
        characterManager = CharacterShowManager.Instance;
        playerLaneController = this.GetComponent<PlayerLaneController>();
        playerInputController = this.GetComponent<PlayerInputControllor>();
        playerMoveController = this.GetComponent<PlayerMoveController>();
        playerPropController = this.GetComponent<PlayerPropControl>();
        playerMoveController.Init();
        playerParticle = this.GetComponent<PlayerParticleControl>();

        SingletonBase<GameData>.Instance.IsPause = true;
        selfTran.position = initPosition;
        this.gameObject.SetActive(false);

        // Each Init call adds another subscription, so the animation speed follows the player time
        // scale from then on.
        SingletonBase<GameTime>.Instance.PlayerTimeScaleChangeEvent += SetAnimSpeed;
    }

    public void SetAnimSpeed(float speed)
    {
        // The time-scale event can fire before StartRun has chosen a character, so a missing
        // character or animator is ignored.
        if (activeCharacter == null || activeCharacter.animManager == null) return;

        activeCharacter.animManager.SetSpeed(speed);
    }

    /// <summary>
    /// Called by an outside loop with its own deltaTime instead of Unity's Update; movement runs
    /// first, props second, and the stun timer last, so a stun that starts during this frame's
    /// movement is counted down in the same frame.
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        playerMoveController.OnUpdate(deltaTime);
        playerPropController.OnUpdate(deltaTime);
        OnDizzUpdate(deltaTime);
    }

    /// <summary>
    /// Props start before the object is re-enabled and movement starts after it; Reset then puts
    /// the player back in the center lane, after movement has started.
    /// </summary>
    public void StartRun()
    {
        playerPropController.StartRun();
        this.gameObject.SetActive(true);
        playerMoveController.StartRun();
        //UI人物表现
        activeCharacter = characterManager.GetCharacter();
        activeCharacter.animManager.Run();
        Reset();
        // The ad switch is read once per run; IEDelayShowDeadPanel clears isLastFlyEnable after
        // showing the last-fly panel, so that panel appears at most once per run.
        if (MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.adLastFly))
        {
            isLastFlyEnable = true;
        }
        else
        {
            isLastFlyEnable = false;
        }
        
        MonoSingletonBase<EquipmentMgr>.Instance.LoadPlaneModel();
        MonoSingletonBase<EquipmentMgr>.Instance.StarRun();
    }

    /// <summary>
    /// Also written by IEDelayShowDeadPanel; true here only until the first StartRun overwrites it.
    /// </summary>
    public bool isLastFlyEnable = true;

    /// <summary>
    /// Revive after death: freezes the player time scale, clears items near the player's z with a
    /// range of 50, clears the dead and pause flags, restarts movement, counts the revive for tasks
    /// and resets stun and lane state.
    /// </summary>
    public void Reborn()
    {
        SingletonBase<GameTime>.Instance.TimeScale = 0;
        PlayerCamera.Instance.ShowClearPS();
        PlayerCamera.Instance.isXOffset = true;
        CreateSectionManager.Instance.RemoveItemByDistance(selfTran.position.z, 50);
        SingletonBase<GameData>.Instance.IsDead = false;
        SingletonBase<GameData>.Instance.IsPause = false;
        playerMoveController.RebornRun();
        SingletonBase<GameData>.Instance.TaskUseReborn++;
        Reset();

        MonoSingletonBase<EquipmentMgr>.Instance.StarRun();
    }

    /// <summary>
    /// Same steps as Reborn, but the revive counter is not incremented and equipment is not
    /// restarted.
    /// </summary>
    public void PreLastFly()
    {
        SingletonBase<GameTime>.Instance.TimeScale = 0;
        PlayerCamera.Instance.ShowClearPS();
        PlayerCamera.Instance.isXOffset = true;
        CreateSectionManager.Instance.RemoveItemByDistance(selfTran.position.z, 50);
        SingletonBase<GameData>.Instance.IsDead = false;
        SingletonBase<GameData>.Instance.IsPause = false;
        playerMoveController.RebornRun();
        Reset();
    }

    /// <summary>
    /// Back to the menu display: Reset runs while the object is still active, and the position is
    /// set to initPosition after deactivation so the next StartRun begins from there.
    /// </summary>
    public void ResetToShow()
    {
        Reset();
        SingletonBase<GameData>.Instance.IsPause = false;
        PlayerCamera.Instance.ResetToShow();
        CharacterShowManager.Instance.SetToUIShow();
        this.gameObject.SetActive(false);
        selfTran.position = initPosition;
    }

    /// <summary>
    /// Shared by start, revive, last-fly and menu paths: clears the stun and its particle, cancels
    /// the move controller's delayed death, centers the player in the lane and forgets the last
    /// obstacle id so the next obstacle always registers.
    /// </summary>
    private void Reset()
    {
        playerParticle.HideParticle(PlayerParticleControl.PlayerParticleType.Dizziness);
        isDizz = false;
        playerMoveController.isDelayDead = false;
        playerLaneController.SetCurLaneType(LaneType.Center);
        selfTran.position = playerLaneController.GetPlayerPosByCurLane(selfTran);
        preItemIntanceID = 0;
        // Finds the first AnimatorManager under the player; a player with no model attached simply
        // skips the re-init.
        AnimatorManager animManager = GetComponentInChildren<AnimatorManager>();
        if(animManager != null)
        {
            animManager.Init(true);
        } 
    }

    /// <summary>
    /// Reused for each road trigger contact; only the latest one is kept.
    /// </summary>
    private RoadTriggerPointBase roadTriggerPoint;
    /// <summary>
    /// The most recently touched item. Trigger handling, CheckSideCollider, DizzHit, DeadHit,
    /// PreDead and GetDeadAninType all read or overwrite it, so the death path always refers to the
    /// last contact.
    /// </summary>
    private ItemBase itemBase;
    /// <summary>
    /// Zero means no obstacle is remembered; otherwise it holds the instance id of the last
    /// obstacle hit, cleared 0.4 s later.
    /// </summary>
    private int preItemIntanceID = 0;

    /// <summary>
    /// Three tagged kinds of trigger are handled: road trigger points, collectible props and
    /// obstacles; any other tag is ignored.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        // Once dead or in a delayed death, further contacts are ignored, so a falling body cannot
        // collect items or stun again.
        if (SingletonBase<GameData>.Instance.IsDead || playerMoveController.isDelayDead)
        {
            return;
        }
        if (col.CompareTag("RoadTriggerPoint"))
        {
            roadTriggerPoint = col.GetComponent<RoadTriggerPointBase>();
            if (roadTriggerPoint != null)
            {
                roadTriggerPoint.TriggerPointEnter(characterController);
            }
        }
        else if (col.CompareTag("ItemProp"))
        {
            // The collider may sit on a child, so the ItemBase is looked up on its parents;
            // collecting is left entirely to GetItem.
            itemBase = col.GetComponentInParent<ItemBase>();
            itemBase.GetItem();
        }
        else if (col.CompareTag("ItemObs"))
        {
            //避免碰撞到同一个障碍物两次以上
            itemBase = col.GetComponentInParent<ItemBase>();
            // An obstacle spanning several lanes has several colliders; repeated contacts with the
            // same ItemBase inside the reset window are dropped so one obstacle counts once.
            if (preItemIntanceID == itemBase.GetInstanceID())
            {
                return;
            }
            // While flying, obstacles are skipped without recording their id, so the same obstacle
            // can still register once flying ends.
            if (playerMoveController.isFly)
            {
                return;
            }
            else
            {
                preItemIntanceID = itemBase.GetInstanceID();
                // The ItemColliderType sits on the touched collider itself, not on its parent, and
                // tells HandlerColliderType which face was hit.
                colliderType = col.GetComponent<ItemColliderType>();

                HandlerColliderType(colliderType);
                // Each new obstacle restarts the 0.4 s window: hit A at 0 s, then B at 0.2 s, and
                // B stays remembered until 0.6 s, when a contact with A would register again.
                if (resetPreInstanceID != null)
                {
                    StopCoroutine(resetPreInstanceID);
                }
                resetPreInstanceID = StartCoroutine(IEResetPreInstanceID());
            }
        }
    }

    /// <summary>
    /// Clears the remembered obstacle after 0.4 s so a later pass through the same obstacle counts
    /// again.
    /// </summary>
    IEnumerator IEResetPreInstanceID()
    {
        yield return new WaitForSeconds(0.4f);
        preItemIntanceID = 0;
    }

    void OnTriggerExit(Collider col)
    {
    }

    /// <summary>
    /// CheckSideCollider sets this to null, which makes PreDead skip the position snap after a
    /// ray-detected side hit.
    /// </summary>
    private ItemColliderType colliderType;
    //是否是同个障碍物引起的眩晕，一个横跨多个车道的障碍物会产生多个碰撞，所以选择眩晕时候只做一次眩晕，其他需要避免
    private bool isFrontDizz = false;
    /// <summary>
    /// True for the 0.15 s of IETurnBack, so trigger stuns from lane-change front contacts and from
    /// side colliders are suppressed while the raycast already handles that bump.
    /// </summary>
    private bool isUsingRayCheck = false;
    Coroutine resetPreInstanceID;
    private LaneType itemLaneType;
    /// <summary>
    /// Chooses stun or death from the face hit, whether the player is mid lane-change, and how high
    /// the player is relative to the obstacle top.
    /// </summary>
    private void HandlerColliderType(ItemColliderType colliderType)
    {
        Vector3 colliderPos = colliderType.transform.position;
        switch (colliderType.colType)
        {
            case ItemColliderType.ColType.Front:
                // Multi-lane obstacle hit from the front while lane-changing, with the player's
                // lane outside the obstacle's lane list: the player only clipped its edge, so this
                // is a stun instead of death. Turning is then blocked with true when the player's
                // lane value is above the obstacle's and false when below; equal values block
                // nothing.
                if (itemBase != null && itemBase.isMultiLane && playerMoveController.IsLeftRightJump() && !itemBase.laneList.Contains(playerLaneController.curLaneType) && !isUsingRayCheck)
                {
                    //发生眩晕 或者死亡
                    isFrontDizz = true;
                    ((ObstacleBase)itemBase).HideAboveColliderForSec();
                    PlayerCamera.Instance.ShakeCamera(18, 2, 0.3f);
                    DizzHit();
                    // GetItemLaneType maps the collider's x position to a lane, so the comparison
                    // uses the collider's lane and not the whole obstacle's.
                    int itemLane = (int)playerLaneController.GetItemLaneType(colliderType.transform.position.x);
                    int curLane = (int)playerLaneController.curLaneType;
                    if (curLane > itemLane)
                    {
                        //这里禁止转向车道，是因为几个车道的障碍物，那么会有几个触发区域，如果玩家能转向
                        //就会立刻触发这几个区域导致死亡。
                        //谨记不能碰触侧面的碰撞块
                        playerMoveController.ForbinTurn(true);
                    }
                    else if (curLane < itemLane)
                    {
                        playerMoveController.ForbinTurn(false);
                    }
                }
                else
                {
                    // Single-lane obstacle clipped during a lane change from a different lane:
                    // stun and stop. When the player is already in the obstacle's lane, control
                    // falls through to the height checks below.
                    if (itemBase != null && !itemBase.isMultiLane && playerMoveController.IsLeftRightJump())
                    {
                        if (playerLaneController.curLaneType != playerLaneController.GetItemLaneType(colliderType.transform.position.x) && !isUsingRayCheck)
                        {
                            //发生眩晕 或者死亡
                            isFrontDizz = true;
                            ((ObstacleBase)itemBase).HideAboveColliderForSec();
                            PlayerCamera.Instance.ShakeCamera(18, 2, 0.3f);
                            DizzHit();

                            int itemLane = (int)playerLaneController.GetItemLaneType(colliderType.transform.position.x);
                            int curLane = (int)playerLaneController.curLaneType;
                            if (curLane > itemLane)
                            {
                                playerMoveController.ForbinTurn(true);
                            }
                            else if (curLane < itemLane)
                            {
                                playerMoveController.ForbinTurn(false);
                            }
                            return;//多车道非多冲撞无需进行下面眩晕或者死亡检测，退出即可
                         }//发生冲撞可以继续下面的眩晕或者死亡检测
                    }

                    if (playerMoveController.playerState == PlayerMoveController.PlayerMoveState.Jump)
                    {
                        Bounds colBound = colliderType.boxCollider.bounds;
                        Bounds playerBound = characterController.bounds;
                        // Height of the obstacle top above the jump's starting y. For example, a
                        // jump started at y 0 against a top at 1.8 gives 1.8 ≥ 1.7, which is death
                        // whatever the current height.
                        float height = colBound.max.y - playerMoveController.startJumpY;
                        if (height >= maxDizzJumHeight)
                        {
                            ((ObstacleBase)itemBase).HideAboveColliderForSec();
                            DeadHit();
                        }
                        else
                        {
                            // Top minus feet: a top at 1.2 with feet at 0.3 gives 0.9 ≤ 1.1, which
                            // is a stun while the jump still rises; the same overlap while
                            // descending is death.
                            float distanceY = colBound.max.y - playerBound.min.y;
                            if (distanceY <= dizzJumpHeight && playerMoveController.jumpUpSpeed > 0)
                            {
                                isFrontDizz = true;
                                ((ObstacleBase)itemBase).HideAboveColliderForSec();
                                PlayerCamera.Instance.ShakeCamera(18, 2, 0.3f);
                                DizzHit();
                            }
                            else
                            {
                                ((ObstacleBase)itemBase).HideAboveColliderForSec();
                                DeadHit();
                            }
                        }
                    }
                    else if (playerMoveController.playerState == PlayerMoveController.PlayerMoveState.FallDown)
                    {
                        // While falling, a stun needs the feet less than 0.5 below the obstacle
                        // top, as when landing on its edge: a top at 1.0 with feet at 0.6 gives
                        // 0.4, a stun; otherwise death.
                        Bounds colBound = colliderType.boxCollider.bounds;
                        Bounds playerBound = characterController.bounds;
                        float distanceY = colBound.max.y - playerBound.min.y;
                        if (distanceY < 0.5f)
                        {
                            isFrontDizz = true;
                            PlayerCamera.Instance.ShakeCamera(18, 2, 0.3f);
                            DizzHit();
                        }
                        else
                        {
                            ((ObstacleBase)itemBase).HideAboveColliderForSec();
                            DeadHit();
                        }
                    } 
                    else
                    {
                        ((ObstacleBase)itemBase).HideAboveColliderForSec();
                        // Any other move state, such as plain running into the front face, is
                        // death.
                        DeadHit();
                    }
                }
                break;

            // Side contact pushes the player one lane away from the obstacle's lane: an obstacle
            // in Right moves the player to Center, one in Center moves the player to Left. An
            // obstacle in Left changes no lane but still stuns and counts a side crash.
            case ItemColliderType.ColType.LeftSide:
                if (isUsingRayCheck)
                {
                    return;
                }
                // Reuses itemLaneType from the class field; only the value from this call matters.
                itemLaneType = playerLaneController.GetItemLaneType(colliderPos.x);
                if (itemLaneType == LaneType.Right)
                {
                    //改变lane，谨记不能碰触侧面的碰撞块，这里的状态改变只影响点击返回车道的功能
                    playerMoveController.ForbinTurn(false);
                    playerMoveController.TurnToLane(LaneType.Center);
                }
                else if (itemLaneType == LaneType.Center)
                {
                    playerMoveController.ForbinTurn(false);
                    playerMoveController.TurnToLane(LaneType.Left);
                }
                // Side crashes count toward a task statistic whether or not the stun takes effect.
                SingletonBase<GameData>.Instance.TaskSlidCrash += 1;
                PlayerCamera.Instance.ShakeCamera(18, 2, 0.3f);
                DizzHit();
                break;

            // Mirror of LeftSide: an obstacle in Left moves the player to Center, one in Center
            // moves the player to Right, always with ForbinTurn(true).
            case ItemColliderType.ColType.RightSide:
                if (isUsingRayCheck)
                {
                    return;
                }
                itemLaneType = playerLaneController.GetItemLaneType(colliderPos.x);
                if (itemLaneType == LaneType.Left)
                {
                    //改变lane，谨记不能碰触侧面的碰撞块
                    playerMoveController.ForbinTurn(true);
                    playerMoveController.TurnToLane(LaneType.Center);
                }
                else if (itemLaneType == LaneType.Center)
                {
                    playerMoveController.ForbinTurn(true);
                    playerMoveController.TurnToLane(LaneType.Right);
                }
                SingletonBase<GameData>.Instance.TaskSlidCrash += 1;
                PlayerCamera.Instance.ShakeCamera(18, 2, 0.3f);
                DizzHit();
                break;
        }
    }

    /// <summary>
    /// The death outcome is left to the obstacle's GetItem, the same call a pickup uses.
    /// </summary>
    private void DeadHit()
    {
        itemBase.GetItem();
    }

    /// <summary>
    /// The collision time is stamped first, even if the hit is then ignored. While flying or
    /// already dead nothing more happens; a hit while stunned kills; otherwise a shield absorbs the
    /// hit, or else a timed stun starts.
    /// </summary>
    private void DizzHit()
    {
        SingletonBase<GameData>.Instance.PreTimeCollision = SingletonBase<GameTime>.Instance.RunTime;
        // The front-stun flag is copied and cleared at once so it applies only to this hit and not
        // to later side hits.
        bool frontDizz = isFrontDizz;
        isFrontDizz = false;
        Debug.Log("DizzHit " + isDizz);
        if (playerMoveController.isFly)
        {
            return;
        }
        if (IsDeadState())
        {
            return;
        }
        // A second hit while still stunned is fatal; isDizzDead makes GetDeadAninType choose
        // CarHit, and EndDizz removes the stun particle before the death sequence.
        if (isDizz)
        {
            isDizzDead = true;
            EndDizz();
            PreDead();
        }
        else
        {
            // The shield is spent instead of stunning, and items near the player are cleared with
            // a range of 50.
            if (SingletonBase<GameData>.Instance.IsProtectShield)
            {
                playerPropController.EndProtectShield();
                PlayerCamera.Instance.ShowClearPS();
                bool isRemoveObs = true;
                // For an item whose id is 22, RemoveItemByDistance is told to leave obstacles in
                // place.
                if (itemBase != null && itemBase.id == 22)
                {
                    isRemoveObs = false;
                }
                CreateSectionManager.Instance.RemoveItemByDistance(selfTran.position.z, 50, isRemoveObs);
            }
            else
            {
                AudioManager.Instance.PlaySound(SoundName.Stun);
                // The duration comes from PlayerMoveData, so every stun lasts the same time;
                // OnDizzUpdate counts it down.
                dizzTime = PlayerMoveData.Instance.DizzTime;
                isDizz = true;
                // On the ground the hurt animation plays; in the air a side stun forces a fall,
                // while a front stun keeps the current jump path.
                if (playerMoveController.IsPlayerGrounded())
                {
                    
                    activeCharacter.animManager.Hurt();
                }
                else if (!playerMoveController.IsPlayerGrounded() && !frontDizz)
                {
                    playerMoveController.DizzFallDown();
                }
                playerParticle.ShowParticle(PlayerParticleControl.PlayerParticleType.Dizziness, 0, selfTran);
            }
        }
    }

    //眩晕变量
    [HideInInspector]
    public bool isDizz = false;
    /// <summary>
    /// Remaining stun time in seconds, counted down by OnDizzUpdate.
    /// </summary>
    private float dizzTime = 0;

    public void EndDizz()
    {
        isDizz = false;
        playerParticle.HideParticle(PlayerParticleControl.PlayerParticleType.Dizziness);
    }

    /// <summary>
    /// With DizzTime 2 and deltaTime 0.5 per update, the stun ends on the fourth OnUpdate; if
    /// OnUpdate is not called, the stun does not expire.
    /// </summary>
    private void OnDizzUpdate(float deltaTime)
    {
        if (isDizz)
        {
            dizzTime -= deltaTime;
            if (dizzTime <= 0)
            {
                EndDizz();
            }
        }
    }

    /// <summary>
    /// Returns true and starts the bounce coroutine when a solid obstacle lies beside the player in
    /// the turn direction; an earlier bounce still running is stopped and replaced.
    /// </summary>
    public bool CheckDeadWhenTurn(bool isLeft, LaneType laneType)
    {
        if (CheckSideCollider(isLeft))
        {
            if(turnBack != null)
            {
                StopCoroutine(turnBack);
            }
            turnBack = StartCoroutine(IETurnBack(isLeft, laneType));
            return true;
        }
        return false;
    }

    Coroutine turnBack;
    /// <summary>
    /// Timeline: the turn direction is blocked at once; after 0.05 s the player is sent to laneType
    /// with a camera shake; after another 0.1 s a side crash is counted and a stun applied; then
    /// the blocks and the ray-check flag are cleared.
    /// </summary>
    IEnumerator IETurnBack(bool isLeft, LaneType laneType)
    {
        isUsingRayCheck = true;
        if (isLeft)
        {
            playerMoveController.isForbidLeft = true;
        }
        else
        {
            playerMoveController.isForbinRight = true;
        }
        yield return new WaitForSeconds(0.05f);
        playerMoveController.TurnToLane(laneType);
        PlayerCamera.Instance.ShakeCamera(18, 2, 0.2f);
        yield return new WaitForSeconds(0.1f);
        SingletonBase<GameData>.Instance.TaskSlidCrash += 1;
        DizzHit();
        isUsingRayCheck = false;
        if (playerMoveController.isForbidLeft)
        {
            playerMoveController.isForbidLeft = false;
        }
        if (playerMoveController.isForbinRight)
        {
            playerMoveController.isForbinRight = false;
        }
    }

    /// <summary>
    /// Casts a sideways ray from a point 0.6 lane widths to the side and 0.3 up, projected forward
    /// by the distance the player runs during half a lane change; it reports true only for a
    /// non-trigger collider whose parent has ObstacleBase.
    /// </summary>
    private bool CheckSideCollider(bool isLeft)
    {
        Vector3 checkDir = Vector3.right;
        if (isLeft)
        {
            checkDir = -Vector3.right;
        }
        // The lane width cancels, leaving 0.5 / (changeSpeed × DeltaTime), the frames needed to
        // cover half a lane: with changeSpeed 10 and DeltaTime 0.02 this is 2.5 frames.
        float playerOffsetX = 0.5f * playerLaneController.laneWidth / (playerLaneController.changeSpeed * SingletonBase<GameTime>.Instance.DeltaTime * playerLaneController.laneWidth);
        // Forward run during those frames: with moveSpeed 20 and DeltaTime 0.02, 20 × 0.02 × 2.5 =
        // 1.0 units ahead.
        float playerForward = playerMoveController.moveSpeed * SingletonBase<GameTime>.Instance.DeltaTime * playerOffsetX;
        Vector3 offset = checkDir * playerLaneController.laneWidth * 0.6f;
        float heightOffset = 0.3f;
        Ray ray = new Ray(selfTran.position + selfTran.up * heightOffset +
            selfTran.forward * playerForward + offset, checkDir);
        // Only colliders on layer index 10 are tested.
        LayerMask layer = 1 << 10;
        RaycastHit hit;
        float distance = playerLaneController.laneWidth * 0.85f;
        // Editor-only debug rays that stay visible for 15 s: red without the forward offset, green
        // along the ray actually cast.
        Debug.DrawRay(selfTran.position + selfTran.up * heightOffset + offset, checkDir * distance, Color.red, 15);
        Debug.DrawRay(selfTran.position + selfTran.up * heightOffset +
            selfTran.forward * playerForward + offset, checkDir * distance, Color.green, 15);
        if (Physics.Raycast(ray, out hit, distance, layer))
        {
            // The hit collider's transform must have a parent; trigger colliders are left to
            // OnTriggerEnter, so only solid colliders count here.
            if (hit.transform.parent.GetComponent<ObstacleBase>() != null)
            {
                if (!hit.collider.isTrigger)
                {
                    Debug.Log("CheckSideCollider Yes");
                    itemBase = hit.transform.parent.GetComponent<ObstacleBase>();
                    // No collider face applies to a ray hit, so PreDead's position snap is
                    // skipped.
                    colliderType = null;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// For a front collider, pulls the player's z back to the box's near face so the death pose
    /// rests against it: z 10.4 with min z 10.0 moves the player 0.4. Other faces leave the
    /// position unchanged, and moves longer than 1.5 are refused.
    /// </summary>
    private void SetPosZWhiteHit(ItemColliderType colliderType)
    {
        if (colliderType == null)
        {
            Debug.Log("colliderType is Null");
            return;
        }
        Vector3 playerPos = selfTran.position;
        Bounds colBound = colliderType.boxCollider.bounds;
        switch (colliderType.colType)
        {
            case ItemColliderType.ColType.Front:
                // Only Front adjusts z; every other face leaves the position as it was.
                playerPos.z = colBound.min.z;
                break;
        }
        Debug.Log("selfTran.position: " + playerPos);
        // Guards against a teleport when the stored collider is far away, for example one left
        // from an older contact.
        if (Vector3.Distance(selfTran.position, playerPos) > 1.5f)
        {
            return;
        }
        selfTran.position = playerPos;
    }

    /// <summary>
    /// Starts death: the obstacle's upper collider is hidden, the player is snapped and
    /// straightened, and death is either finished at once or handed to the move controller as a
    /// delayed death; running stops in both cases.
    /// </summary>
    public void PreDead()
    {
        if (itemBase !=null && itemBase.GetType().IsSubclassOf(typeof(ObstacleBase)))
        {
            ((ObstacleBase)itemBase).HideAboveColliderForSec();
        }
        SetPosZWhiteHit(colliderType);
        selfTran.localRotation = Quaternion.identity;
        isDizz = false;
        // Touching ground, or a moving obstacle close enough to pick MoveControl, finishes death
        // now; otherwise the move controller plays a delayed death, and FinalDead is expected to
        // follow from there with isDelayDead still true.
        if (playerMoveController.IsPlayerRayTouchDown())
        {
            FinalDead();
        }
        else if (GetDeadAninType() == (int)ObstacleBase.DeadAnimType.MoveControl)
        {
            FinalDead();
        }
        else
        {
            AudioManager.Instance.PlaySound(SoundName.HitStaticObstacle);
            // isDizzDead tells the move controller whether this death came from a second stun.
            playerMoveController.SetupDelayDead(isDizzDead);
            isDelayDead = true;
        }
        playerParticle.HideParticle(PlayerParticleControl.PlayerParticleType.Dizziness);
        PlayerCamera.Instance.ShakeCamera(8, 3, 0.1f);

        // Running ends after FinalDead may already have run, so the death flags are set before
        // movement stops.
        playerMoveController.EndRun();
    }

    /// <summary>
    /// Sets IsDead, which blocks further contacts and stuns, freezes item animations, plays the
    /// chosen death animation and starts the delayed result panel.
    /// </summary>
    public void FinalDead()
    {
        SingletonBase<GameData>.Instance.IsDead = true;
        SingletonBase<GameTime>.Instance.SetItemAnimSpeed(0);
        // Must run before isDizzDead is cleared, because the animation choice reads it.
        int deadType = GetDeadAninType();
        isDizzDead = false;
        if (deadType == (int)ObstacleBase.DeadAnimType.MoveControl)
        {
            AudioManager.Instance.PlaySound(SoundName.HitMoveObstacle);
            selfTran.position = PlayerCamera.Instance.GetOpsPlayerPos();
            PlayerCamera.Instance.isXOffset = false;
        }
        // PreDead already played the static-hit sound when death was delayed, so it is played here
        // only for an immediate death.
        if (!isDelayDead)
        {
            AudioManager.Instance.PlaySound(SoundName.HitStaticObstacle);
        }
        isDelayDead = false;
        activeCharacter.animManager.Dead(deadType);
        StartCoroutine(IEDelayShowDeadPanel());
        MonoSingletonBase<EquipmentMgr>.Instance.StopRun();
    }

    /// <summary>
    /// Priority: a moving obstacle under the SingleRun camera gives CarHit; another moving obstacle
    /// gives MoveControl when its "FrontBoxClider" child is within 1.2 on z, else CarHit; a static
    /// obstacle after a second stun gives CarHit; otherwise the obstacle's own deadType, with
    /// Random picking 0, 3 or 4.
    /// </summary>
    private int GetDeadAninType()
    {
        int deadType = (int)ObstacleBase.DeadAnimType.Standing;
        if(itemBase != null && itemBase.isMoving == true)
        {
            // This branch also sets isDizzDead, so a later PreDead or FinalDead sees the death as
            // stun-caused until FinalDead clears it.
            if(PlayerCamera.Instance.curCameraType == PlayerCamera.CameraType.SingleRun)
            {
                deadType = (int)ObstacleBase.DeadAnimType.CarHit;
                isDizzDead = true;
                return deadType;
            }
            //至少应有一个移动障碍物
            Transform frontDeadCollider = itemBase.transform.Find("FrontBoxClider");
            if (frontDeadCollider != null)
            {
                // A player at z 20.0 and a collider at z 19.3 are 0.7 apart, under 1.2, so the
                // moving obstacle carries the player (MoveControl).
                if (Mathf.Abs(transform.position.z - frontDeadCollider.position.z) < 1.2f)
                {
                    deadType = (int)ObstacleBase.DeadAnimType.MoveControl;
                }
                else
                {
                    deadType = (int)ObstacleBase.DeadAnimType.CarHit;
                }
            }
            else
            {
                deadType = (int)ObstacleBase.DeadAnimType.CarHit;
            }
        }
        else
        {
            if (isDizzDead)
            {
                deadType = (int)ObstacleBase.DeadAnimType.CarHit;
            }
            else
            {
                ObstacleBase.DeadAnimType deadAnimType = ObstacleBase.DeadAnimType.Random;
                // A null itemBase or one that is not an ObstacleBase throws here, and the catch
                // falls back to Random.
                try
                {
                    deadAnimType = ((ObstacleBase)itemBase).deadType;
                }
                catch
                {
                    deadAnimType = ObstacleBase.DeadAnimType.Random;
                }
                int deadAnimId = 0;
                if (deadAnimType == ObstacleBase.DeadAnimType.Random)
                {
                    // Random.Range with ints excludes the upper bound, so the index is 0, 1 or 2
                    // with equal chance.
                    int[] deadAnimArray = new int[3] { 0, 3, 4 };
                    deadAnimId = deadAnimArray[Random.Range(0, 3)];
                }
                else
                {
                    deadAnimId = (int)deadAnimType;
                }
                deadType = deadAnimId;
            }
        }
        return deadType;
    }

    /// <summary>
    /// After death, pauses music, reports the section and score multiple, waits one unpaused
    /// second, then offers an equipment revive, the last-fly panel, the resurrection panel or the
    /// final score screen.
    /// </summary>
    IEnumerator IEDelayShowDeadPanel()
    {
        AudioManager.Instance.PauseMusic();
        // Reported as -1 when no current road exists.
        int deadSectionId = -1;
        RoadBase deadRoad = CreateSectionManager.Instance.GetCurRoad();
        if (deadRoad != null)
        {
            deadSectionId = deadRoad.sectionId;
        }
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Dead, new string[] { "State", deadSectionId.ToString(),
            "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        // Paused frames never reduce the timer, so pausing during the second delays the panel.
        float time = 1;
        while (time > 0)
        {
            while (SingletonBase<GameData>.Instance.IsPause)
            {
                yield return null; //暂停状态
            }
            time = time - Time.deltaTime;//非暂停状态累减时间差
            yield return null;//当前帧不结束
        }
        // An equipment revive takes precedence over every panel and resumes the music.
        if (MonoSingletonBase<EquipmentMgr>.Instance.IsCallReborn())
        {
            MonoSingletonBase<EquipmentMgr>.Instance.CallLinkEffect(EquipLinkEffectType.Reborn);
            AudioManager.Instance.UnPauseMusic();
        }
        else
        {
            //增加道具装备引导条件
            if (SingletonBase<PlayerData>.Instance.GetUIGuideNowOpenTreasureState())
            {
                // The last-fly panel is offered at most once per run and never in the City3 scene;
                // the resurrection panel shows otherwise.
                if (isLastFlyEnable && SingletonBase<GameData>.Instance.CurRunSceneType != SceneType.City3)
                {
                    UIManager.Instance.ShowPanel(PanelType.LastFlyPanel);
                    isLastFlyEnable = false;
                }
                else
                {
                    UIManager.Instance.ShowPanel(PanelType.ResurreecPanel);
                }
            }
            else
            {
                // With the guide state closed, no revive is offered and the game ends straight
                // away.
                GameController.Instance.GameEnd();
                UIManager.Instance.HidePanel(PanelType.GameUIPanel);
                UIManager.Instance.ShowPanel(PanelType.GameEndingScorePanel);
            }
        }
    }

    /// <summary>
    /// Matches the guard in OnTriggerEnter: dead, or playing the move controller's delayed death.
    /// </summary>
    public bool IsDeadState()
    {
        return SingletonBase<GameData>.Instance.IsDead || playerMoveController.isDelayDead;
    }
}

/// <summary>
/// <para> 输入控制器，在PlayerController里关联。 </para>
/// </summary>
public class PlayerInputControllor : MonoBehaviour
{
    /// <summary>
    /// SingleLane makes CullInputType discard Left and Right swipes.
    /// </summary>
    public enum InputLaneModel
    {
        MultiLane,
        SingleLane,
    }

    /// <summary>
    /// Changed at runtime through SetInputModel.
    /// </summary>
    public InputLaneModel inputLaneModel = InputLaneModel.MultiLane;

    public bool keyInput = false;
    public bool touchInput = false;
    /// <summary>
    /// When set, CheckInput returns the one-shot SimulatePlayerInput instead of reading touches.
    /// </summary>
    public bool simulateInput = false;
    /// <summary>
    /// 引导模式输入
    /// </summary>
    public bool isGuidePlayerInput = false;
    /// <summary>
    /// 禁止输入，注意和isGuidePlayerInput不同，isGuidePlayerInput为简单引导型输入，增加isCanTouch为强引导型输入
    /// </summary>
    public bool isCanTouch = true;
    //控制器在ResetInput函数之中将activeInput的变量值置为false
    private bool activeInput = false;
    /// <summary>
    /// Mouse-down position in screen pixels, the start of a MouseInput drag.
    /// </summary>
    private Vector3 currentPos;
    private PlayerController playerControl;

    private PlayerMoveController playerMove;

    //UI摄像机
    public Camera uiCamera;

    /// <summary>
    /// Disarms the current gesture, so a finger already down produces nothing until a new touch
    /// begins.
    /// </summary>
    public void ResetInput()
    {
        activeInput = false;
    }

    /// <summary>
    /// Init runs in Awake so the sibling references exist before PlayerController.Init or StartRun
    /// use this component.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Looked up by name on each enable; touch conversion needs an object named "UICamera" with a
    /// Camera.
    /// </summary>
    private void OnEnable()
    {
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
    }


    private void Init()
    {                                 
        keyInput = true;
        touchInput = true;
        isCanTouch = true;
        playerControl = GetComponent<PlayerController>();
        playerMove = GetComponent<PlayerMoveController>();
    }

    public void SetInputModel(InputLaneModel inputModel)
    {
        inputLaneModel = inputModel;
    }

    /// <summary>
    /// Holds the last computed input; while input is locked CheckInput keeps returning it.
    /// </summary>
    PlayerInputType inputType = PlayerInputType.Null;
    /// <summary>
    /// Works on its own parameter, so only the returned value is culled and the stored field is
    /// unchanged.
    /// </summary>
    private PlayerInputType CullInputType(PlayerInputType inputType)
    {
        if (inputLaneModel == InputLaneModel.SingleLane)
        {
            if (inputType == PlayerInputType.Left || inputType == PlayerInputType.Right)
            {
                inputType = PlayerInputType.Null;
            }
        }
        return inputType;
    }

    /// <summary>
    /// <para> control总结构的check input接口 </para>
    /// </summary>
    /// <returns></returns>
    public PlayerInputType CheckInput()
    {
        //在引导模式下调用引导输入
        if (isGuidePlayerInput)
        {
            // Priority order: guide input, then the lock, then simulated input, then touch; each
            // one-shot property returns its value once and then resets to Null.
            return GuidePlayerInput;
        }

        if (!isCanTouch)
        {
            // While locked, the value from the last touch read is repeated rather than Null.
            return inputType;
        }

        if (simulateInput)
        {
            return SimulatePlayerInput;
        }

        if (touchInput)
        {
            return CullInputType(MobieTouchInput());
        }
        return PlayerInputType.Null;
    }

    /// <summary>
    /// Arrow and WASD keys map to directions; Q, F, V, M, P and C trigger death, flight, magnet,
    /// shield and double coin directly and return Null.
    /// </summary>
    private PlayerInputType KeyInput()
    {
        inputType = PlayerInputType.Null;
        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            inputType = PlayerInputType.Left;
        }
        else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            inputType = PlayerInputType.Right;
        }
        else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            inputType = PlayerInputType.Up;
        }
        else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            inputType = PlayerInputType.Down;
        }
        else if (Input.GetKeyDown(KeyCode.Q))
        {
            // Goes straight to the death sequence regardless of the current stun state.
            playerControl.PreDead();
        }
        else if (Input.GetKeyDown(KeyCode.F))
        {
            if (!SingletonBase<GameData>.Instance.IsAircraft)
            {
                playerMove.StartFly(PlayerMoveController.FlyType.NormalFly);
            }
        }
        else if (Input.GetKeyDown(KeyCode.V))
        {
            if (SingletonBase<GameData>.Instance.IsAircraft)
            {
                playerMove.ContinueFly();
            }
        }
        else if (Input.GetKeyDown(KeyCode.M))
        {
            PlayerController.Instance.playerPropController.StartMagnet();
        }
        else if (Input.GetKeyDown(KeyCode.P))
        {
            PlayerController.Instance.playerPropController.StartProtectShield(0);
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            PlayerController.Instance.playerPropController.StartDoubleCoin(false);
        }
        else if (Input.GetKeyDown(KeyCode.Space))
        {
        }
        return inputType;
    }

    /// <summary>
    /// True only when the point lies above 500 on both axes.
    /// </summary>
    private bool CullInputPos(Vector3 pos)
    {
        //剔除锁屏的区域
        if (pos.x > 500 && pos.y > 500)
        {
            return true;
        }
        return false;
    }

    private Vector3 moveDeltaPos = Vector3.zero;
    /// <summary>
    /// Dead zone for swipes: UI-camera world units for touch, screen pixels for the mouse.
    /// </summary>
    private float minTouch = 2;
    Vector3 beginPos;
    Vector3 preTouchPos = Vector3.zero;
    /// <summary>
    /// Reads only the first touch: Began stores the start in UI-camera world space and arms the
    /// gesture; a later Moved, Ended or Canceled turns the offset into one direction and disarms,
    /// so one swipe yields one input.
    /// </summary>
    private PlayerInputType MobieTouchInput()
    {
        inputType = PlayerInputType.Null;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                preTouchPos = new Vector3(touch.position.x, touch.position.y, 0);
                beginPos = uiCamera.ScreenToWorldPoint(preTouchPos);
                activeInput = true;
            }
            if (activeInput)
            {
                // A Began and Moved in the same frame cannot both occur, so the earliest direction
                // is taken on the next Moved frame.
                if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Moved)
                {
                    //计算滑动向量，并且划分为最近四向趋势，判定输入
                    Vector3 currentTouchPos = new Vector3(touch.position.x, touch.position.y, 0);
                    //屏幕坐标点转成UI摄像机的世界坐标
                    Vector3 lastPos = uiCamera.ScreenToWorldPoint(currentTouchPos);
                    moveDeltaPos = lastPos - beginPos;
                    // Offsets shorter than 2 units return Null and stay armed, so a short drag can
                    // still become a swipe.
                    if (moveDeltaPos.sqrMagnitude < (minTouch * minTouch))
                    {
                        inputType = PlayerInputType.Null;
                        return inputType;
                    }
                    // The axis with the largest positive projection wins; on a tie the earlier
                    // check stays because the test is strict. A delta of (3, -1) ends as Right,
                    // and (2, 2) ends as Up.
                    float max = 0;
                    float v = Vector3.Dot(moveDeltaPos, Vector3.up);
                    if (v > max)
                    {
                        max = v;
                        inputType = PlayerInputType.Up;
                        activeInput = false;
                    }
                    v = Vector3.Dot(moveDeltaPos, Vector3.down);
                    if (v > max)
                    {
                        max = v;
                        inputType = PlayerInputType.Down;
                        activeInput = false;
                    }
                    v = Vector3.Dot(moveDeltaPos, Vector3.left);
                    if (v > max)
                    {
                        max = v;
                        inputType = PlayerInputType.Left;
                        activeInput = false;
                    }
                    v = Vector3.Dot(moveDeltaPos, Vector3.right);
                    if (v > max)
                    {
                        max = v;
                        inputType = PlayerInputType.Right;
                        activeInput = false;
                    }
                }
            }
        }
        return inputType;
    }

    #region 模拟动画输入
    /// <summary>
    /// Set by scripted playback; the getter consumes it.
    /// </summary>
    private PlayerInputType simulatePlayerInput;
    /// <summary>
    /// 模拟动画输入
    /// </summary>
    public PlayerInputType SimulatePlayerInput
    {
        get
        {
            // Reading clears the value, so each simulated input is delivered once.
            PlayerInputType type = simulatePlayerInput;
            simulatePlayerInput = PlayerInputType.Null;
            return type;
        }
        set
        {
            simulatePlayerInput = value;
        }
    }
    
    /// <summary>
    /// Same one-shot behaviour as SimulatePlayerInput, used when isGuidePlayerInput is on.
    /// </summary>
    private PlayerInputType _guidePlayerInput;
    public PlayerInputType GuidePlayerInput
    {
        get
        {
            PlayerInputType type = _guidePlayerInput;
            _guidePlayerInput = PlayerInputType.Null;
            return type;
        }
        set
        {
            _guidePlayerInput = value;
        }
    }

    /// <summary>
    /// Blocks input for sec seconds; a call while already locked returns early, so it neither
    /// extends nor shortens the current lock.
    /// </summary>
    public void LockInput(float sec = 1.0f)
    {
        if (!isCanTouch)
        {
            return;
        }
        isCanTouch = false;
        // Cancels a pending unlock left over when isCanTouch was set true elsewhere, so the new
        // timer alone decides.
        if (IsInvoking("ReLockInput"))
        {
            CancelInvoke("ReLockInput");
        }
        Invoke("ReLockInput", sec);
    }

    private void ReLockInput()
    {
        isCanTouch = true;
    }
    #endregion

    /**
     * 鼠标左键模拟滑动输入
     */
    private PlayerInputType MouseInput()
    {
        // Mouse version of the swipe reader: directions come from the pixel drag while button 0 is
        // held, and a release without a swipe returns Click.
        inputType = PlayerInputType.Null;
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;
        }
        if (Input.GetMouseButton(0) && activeInput)
        {
            moveDeltaPos = Input.mousePosition - currentPos;

            if (moveDeltaPos.sqrMagnitude < (minTouch * minTouch))
            {
                inputType = PlayerInputType.Null;
                return inputType;
            }

            float max = 0;
            float v = Vector3.Dot(moveDeltaPos, Vector3.up);
            if (v > max)
            {
                max = v;
                inputType = PlayerInputType.Up;
                activeInput = false;
            }
            v = Vector3.Dot(moveDeltaPos, Vector3.down);
            if (v > max)
            {
                max = v;
                inputType = PlayerInputType.Down;
                activeInput = false;
            }
            v = Vector3.Dot(moveDeltaPos, Vector3.left);
            if (v > max)
            {
                max = v;
                inputType = PlayerInputType.Left;
                activeInput = false;
            }
            v = Vector3.Dot(moveDeltaPos, Vector3.right);
            if (v > max)
            {
                max = v;
                inputType = PlayerInputType.Right;
                activeInput = false;
            }
        }
        // A release with the gesture still armed means the drag never passed the dead zone, so it
        // counts as a click.
        if (Input.GetMouseButtonUp(0))
        {
            if (activeInput)
            {
                inputType = PlayerInputType.Click;
            }
            activeInput = false;
        }
        return inputType;
    }
}
