/*
 * Moves the runner once per frame: OnUpdate reads input, changes lane or vertical state, moves the
 * CharacterController forward, runs the fly timer and counts down the death that follows the last
 * flight. Shared state carries the work between steps: jumpUpSpeed is the vertical velocity,
 * laneChangeTimePrecent is the progress of the sideways lerp, and isFly switches between run and
 * fly behaviour. Awake caches the components and StartRun fetches the animator and transform
 * control, so StartRun must run before OnUpdate, StartFly or ResetToShow. Distance and score are
 * added to GameData as the player moves forward.
 */
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using System;

public class PlayerMoveController : MonoBehaviour
{
	public enum PlayerMoveState
	{
		Run,
		Jump,
		Roll,
		FallDown,
		Fly,
		Dead,
		HurtFallDown
	}
	/// <summary>
	/// Invoked by the playerState setter on every assignment, including when the value does not
	/// change.
	/// </summary>
	public Action<PlayerMoveState> moveStateChangeEvent;
	private PlayerMoveState _playerState;
	public PlayerMoveState playerState
	{
		get { return _playerState; }
		set
		{
			_playerState = value;
			if (moveStateChangeEvent != null)
			{
				moveStateChangeEvent.Invoke(_playerState);
			}
		}
	}
	private CharacterController characterController;
	//负责玩家No动作动作切换
	private AnimatorManager playerAnimatorController;
	//车道处理控制
	public  PlayerLaneController playerLaneController;
	//输入控制
	public  PlayerInputControllor playerInputController;
	//玩家控制
	private  PlayerController playerControl;
	private  PlayerParticleControl playerParticleControl;
	//通过键盘输入修改的数据
	public float moveSpeed = 10;
	public float jumpUpSpeed = 0;
	private float gravity = 15;
	/// <summary>
	/// Both extra-gravity sums grow frame by frame during a jump and are reset to 0 at each
	/// takeoff.
	/// </summary>
	private float gravityUpCal = 0;   //上升时额外算的重力
	private float gravityDownCal = 0;        //下降时额外算的重力
	/// <summary>
	/// A small downward speed while grounded keeps the controller pressed against the ground each
	/// Move.
	/// </summary>
	private float runDownSpeed = -0.1f;
	private bool isQuickRoll = false;
	/// <summary>
	/// Lane-change progress from 0 to 1; 1 means the player sits on the lane's x, and
	/// IsLeftRightJump treats values below 0.9999 as a change still under way.
	/// </summary>
	private float laneChangeTimePrecent = 1;
	//通过表现来变化
	//检测player是否在地面上的长度,长度等于从人的中心出发的线到地面的距离的一半(大概)
	private float groundCheckValue = 0.3f;
	private float flyHeight = 10;
	private float flyHeightSpeed = 10;
	private float prePosY = 0;//上一帧的玩家的位置的Y
	/// <summary>
	/// Set at the end of OnUpdate from the movement of that frame; IsPlayerRayTouchDown reads it.
	/// </summary>
	private float posDeltaY = 0;//y位置变化量，下落为负，平行为0
	private float DeltaTime { get { return SingletonBase<GameTime>.Instance.DeltaTime; } }
	/// <summary>
	/// A buffered jump pressed while airborne; it is used on landing and cleared by any other
	/// input.
	/// </summary>
	private bool isPreJump = false;//预输入
	//配置表的数据
	private PlayerMoveData moveConfigData;
	//当前玩家的transform
	private Transform selfTran;
	//左右切道时候上一个X的位置
	private float preLaneX = 0;
	/// <summary>
	/// Updated by GroundRoadLayer; during a jump, height above this value decides whether the
	/// controller may climb steps.
	/// </summary>
	public float lastGroundedY = 0;//最后一次站在地上的Y值
	public float startJumpY = 0;//跳之前的Y值
	public  bool isDelayDead = false;
	private SpawnPool particlePool;
	private PlayerTransformControl transformCon;

	//判断碰撞出血量增加翻车道用的状态参数
	private float playerLastZ;
	/// <summary>
	/// Set by ForbinTurn and cleared five frames later by IEResetLeft or IEResetRight.
	/// </summary>
	public bool isForbidLeft;
	public bool isForbinRight;

	//飞行模式的参数
	private float flyTime;
	public bool isFly = false;
	/// <summary>
	/// True from StartFly or ContinueFly until the fly sections are removed near the end of the
	/// flight.
	/// </summary>
	private bool isRecycle = false;
	private bool isFlyEndTips = false;
	private Material flyMaterial;
	private float flyBrightness;
	private bool isAdFly = false;
	/// <summary>
	/// Set only in the default branch of StartFly (NormalFly and TurnDoorFly), and it allows the
	/// continue-fly panel.
	/// </summary>
	private bool isContinusFlyEnable = false;
	public bool isLastFly = false;
	public FlyType flyType;
	public enum FlyType
	{
		NormalFly,//普通飞行
		AdFly,//广告飞行
		ContinueFly,//续航飞行
		RebornSkillFly,//复活技能飞行
		LastFly,//最后一个检查点的最后一分钟飞行
		TurnDoorFly,//翻车道门
	}

	private void Awake()
	{
		selfTran = transform;
		characterController = GetComponent<CharacterController>();
		playerLaneController = GetComponent<PlayerLaneController>();
		playerInputController = GetComponent<PlayerInputControllor>();
		playerControl = GetComponent<PlayerController>();
		playerParticleControl = GetComponent<PlayerParticleControl>();

		moveConfigData = PlayerMoveData.Instance;

	}
	/// <summary>
	/// Also clears the pending last-flight death timer.
	/// </summary>
	public void Init()
	{
		lastGroundedY = 0;
		particlePool = PoolManager.Pools["ParticlePool"];
		isDelayLastFlyTime = false;
	}
	public void StartRun()
	{
		transformCon = GetComponentInChildren<PlayerTransformControl>();
		playerAnimatorController = CharacterShowManager.Instance.GetCharacter().animManager;

		moveConfigData.speedLevelIndex = 0;
		moveSpeed = moveConfigData.GetCurLevelSpeed();
		isDelayDead = false;
		// Assigning through the property fires moveStateChangeEvent.
		playerState = PlayerMoveState.Run;

		laneChangeTimePrecent = 1;

		isForbidLeft = false;
		isForbinRight = false;
		playerLastZ = transform.position.z;
		startJumpY = 0;
	}
	public void EndRun() {
		if (isFly) {
			StopFly();
		}
		// Killing the tween by id stops AddSpeedLevel from writing moveSpeed after the run ends.
		DOTween.Kill("ChangeMoveSpeedId");
		isPreJump = false;
	}
	public void RebornRun() {
		moveSpeed = moveConfigData.GetCurLevelSpeed();
		// The revived player starts with the grounded downward speed instead of keeping the
		// velocity held before death.
		jumpUpSpeed = runDownSpeed;
		playerAnimatorController.Run();
		isDelayDead = false;

		laneChangeTimePrecent = 1;

		isForbidLeft = false;
		isForbinRight = false;
		startJumpY = 0;
	}
	public void ResetToShow() {
		playerAnimatorController.Idle();
	}
	public void OnUpdate(float deltaTime)
	{
		// Runs first; while a delayed death is active all input and forward movement are skipped,
		// but the camera still updates.
		DelayDeadUpdate();

		if (!isDelayDead)
		{
			PlayerInputType input = playerInputController.CheckInput();
			// Input is handled before the jump step, so a takeoff speed set here is used by this
			// frame's Move.
			HandlePlayerAction(input);
			HandlePlayerJumpAndFall();
			MoveForward();
			UpdateFly();
			UpdateTime(deltaTime);
		}
		PlayerCamera.Instance.UpdateCamera();

		// Measured after all movement, so it holds this frame's vertical change.
		posDeltaY = selfTran.position.y - prePosY;
		prePosY = selfTran.position.y;
	}
	public bool IsLeftRightJump() {
		if (laneChangeTimePrecent < 0.9999f) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 处理玩家输入
	/// </summary>
	/// <param name="input"></param>
	private void HandlePlayerAction(PlayerInputType input)
	{
		// Any real input cancels a buffered jump; the Up branch may set it again.
		if (input != PlayerInputType.Null)
		{
			isPreJump = false;
		}
		if (input == PlayerInputType.Left)
		{
			// A forbidden turn returns before the sound plays and before any lane check.
			if (isForbidLeft)
			{
				Debug.Log("forbin left");
				return;
			}
			// The dead-on-turn check runs only when no lane change is in progress.
			if (!IsLeftRightJump()) {
				playerControl.CheckDeadWhenTurn(true,playerLaneController.curLaneType);
			}
			//左切道
			LaneType curLaneType = playerLaneController.SetTurnLeft();
			if (curLaneType != LaneType.Null)
			{
				// The lerp starts from the actual x, so reversing mid-change is smooth; going from
				// 0 toward -1.8 at progress 0.5 gives x = -0.9, and turning right then lerps from
				// -0.9 to 0.
				preLaneX = selfTran.position.x;
				laneChangeTimePrecent = 0;
			}
			// Grounded and not flying plays the turn animation, flying plays the fly turn, and
			// jumping yaws the body by turnAngle; MoveForward resets that yaw once the change
			// completes.
			if (curLaneType != LaneType.Null && IsPlayerGrounded() && !isFly)
			{
				playerAnimatorController.TurnLeft();
			}
			else if (curLaneType != LaneType.Null && isFly)
			{
				playerAnimatorController.FlyLeft();
			}
			else if (curLaneType != LaneType.Null && playerState == PlayerMoveState.Jump)
			{
				selfTran.localRotation = Quaternion.Euler(0, -moveConfigData.turnAngle, 0);
			}
			AudioManager.Instance.PlaySound(SoundName.Move);
		}
		else if (input == PlayerInputType.Right)
		{
			if (isForbinRight)
			{
				Debug.Log("forbin right");
				return;
			}
			if (!IsLeftRightJump()) {
				playerControl.CheckDeadWhenTurn(false, playerLaneController.curLaneType);
			}
			//右切道
			LaneType curLaneType = playerLaneController.SetTurnRight();
			if (curLaneType != LaneType.Null)
			{
				preLaneX = selfTran.position.x;
				laneChangeTimePrecent = 0;
			}
			if (curLaneType != LaneType.Null && IsPlayerGrounded() && !isFly)
			{
				playerAnimatorController.TurnRight();
			}
			else if (curLaneType != LaneType.Null && isFly)
			{
				playerAnimatorController.FlyRight();
			}
			else if (curLaneType != LaneType.Null && playerState == PlayerMoveState.Jump)
			{
				selfTran.localRotation = Quaternion.Euler(0, moveConfigData.turnAngle, 0);
			}
			AudioManager.Instance.PlaySound(SoundName.Move);
		}
		else if (input == PlayerInputType.Down)
		{
			// While flying, or under the fly camera, Down only plays the sound.
			if (isFly || PlayerCamera.Instance.curCameraType == PlayerCamera.CameraType.Fly)
			{
				//飞机模式不允许向下
			}
			else if (playerState == PlayerMoveState.Jump)
			{
				// Down in mid-jump forces a fast descent, and isQuickRoll makes the landing play
				// QuickRoll.
				jumpUpSpeed = -moveConfigData.jumpDownSpeed;//下飞速度
				isQuickRoll = true;
			}
			else
			{
				playerAnimatorController.Roll(-1);
			}
			AudioManager.Instance.PlaySound(SoundName.Move);
        }
		else if (input == PlayerInputType.Up)
		{
			if (isFly || PlayerCamera.Instance.curCameraType == PlayerCamera.CameraType.Fly)
			{
			}
			//向上
			else if (IsPlayerGrounded())
			{
				// A takeoff resets both gravity sums and records the road height and the starting
				// y.
				playerAnimatorController.Jump(-1);
				jumpUpSpeed = moveConfigData.jumpUpInitSpeed;
				gravityUpCal = 0;
				gravityDownCal = 0;
				GroundRoadLayer();
				startJumpY = selfTran.position.y;
			}
			else if (playerState == PlayerMoveState.Jump || playerState == PlayerMoveState.FallDown)
			{
				isPreJump = true;//预输入跳跃
			}
			AudioManager.Instance.PlaySound(SoundName.Move);
		}
	}

	/// <summary>
	/// 处理玩家在跳或者掉下的状态的逻辑
	/// </summary>
	private void HandlePlayerJumpAndFall()
	{
		if (playerState == PlayerMoveState.Jump)
		{
			// The downward-speed condition stops the takeoff frame, which is still touching ground
			// with positive speed, from counting as a landing.
			bool isValidGround = IsPlayerGrounded() && jumpUpSpeed < 0;
			//当第五张图跳过水面下坠回岸上
			if (PlayerCamera.Instance.curCameraType == PlayerCamera.CameraType.Fly && isValidGround)
			{
				// Landing while the fly camera is active returns to the scene's run camera, with
				// City5 using its own camera type.
				SceneType curType = SingletonBase<GameData>.Instance.CurRunSceneType;
				if (curType == SceneType.City5)
				{
					PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneFive);
				}
				else
				{
					PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Run);
				}

			}
			//离地过高时不允许跨台阶
			if (selfTran.position.y - lastGroundedY > 1.8f) {
				// More than 1.8 above the last ground, step climbing is disabled; otherwise the
				// step offset is 0.5.
				characterController.stepOffset = 0f;
			} else {
				characterController.stepOffset = 0.5f;
			}
			if (isValidGround && isQuickRoll)
			{
				//快降滚动落地逻辑
				isQuickRoll = false;
				jumpUpSpeed = runDownSpeed;
				playerAnimatorController.QuickRoll();
				gravity = moveConfigData.gravityUp;
			}
			else if (isValidGround && isPreJump)
			{
				//back2run之前收到上升指令，立即再次起跳
				isPreJump = false;
				playerAnimatorController.Jump(-1);
				jumpUpSpeed = moveConfigData.jumpUpInitSpeed;
				gravityUpCal = 0;
				gravityDownCal = 0;
				GroundRoadLayer();
				startJumpY = selfTran.position.y;
			}
			else if (isValidGround)
			{
				//正常跳完落地
				jumpUpSpeed = runDownSpeed;
				playerAnimatorController.EndJump();//跳跃完接着跑
				gravity = moveConfigData.gravityUp;
			}
			else
			{
				// Falling faster than the threshold uses gravityDown plus a sum that grows each
				// frame; with gravityDownChange 20 and a frame of 0.02 the sum grows by 0.4 per
				// frame. Other speeds at or below 0 use gravityHight, and rising speeds use
				// gravityUp plus its own growing sum.
				if (jumpUpSpeed < moveConfigData.downGravityChangeSpeedThreshold)
				{
					//起跳下降过程，突然加大降落重力（兼抛物线空中飞）
					gravityDownCal += moveConfigData.gravityDownChange * DeltaTime;
					gravity = moveConfigData.gravityDown + gravityDownCal;
				}
				else if (jumpUpSpeed <= 0)
				{
					//顶点悬停
					gravity = moveConfigData.gravityHight;
				}
				else
				{
					//起跳上升过程，突然减小上升重力
					gravityUpCal += moveConfigData.gravityUpChange * DeltaTime;
					gravity = moveConfigData.gravityUp + gravityUpCal;
				}
				// Simple velocity integration; the new speed is used by Move in the same frame.
				jumpUpSpeed -= gravity * DeltaTime;
			}
		}
		else if (playerState == PlayerMoveState.Run || playerState == PlayerMoveState.Roll)
		{
			//手指下滑，滚动逻辑
			if (IsPlayerGrounded())
			{
				jumpUpSpeed = runDownSpeed;
			}
			else
			{
				// Leaving an edge while running gives a constant fall speed instead of integrated
				// gravity.
				jumpUpSpeed = -moveConfigData.fallDownSpeed;
				playerAnimatorController.FallDown();
			}
		}
		else if (playerState == PlayerMoveState.FallDown)
		{
			//掉的时候输入跳跃，立即跳跃
			if (IsPlayerGrounded() && isPreJump)
			{
				isPreJump = false;
				playerAnimatorController.Jump(-1);
				jumpUpSpeed = moveConfigData.jumpUpInitSpeed;
				gravityUpCal = 0;
				gravityDownCal = 0;
				GroundRoadLayer();
				startJumpY = selfTran.position.y;
			}
			else if (IsPlayerGrounded())
			{
				//正常掉落落地
				playerAnimatorController.Run();
				jumpUpSpeed = runDownSpeed;
			}
			else
			{
				jumpUpSpeed = -moveConfigData.fallDownSpeed;
			}
		}
		else if (playerState == PlayerMoveState.HurtFallDown)
		{
			if (IsPlayerGrounded())
			{
				playerAnimatorController.Hurt();
				jumpUpSpeed = runDownSpeed;
				// Landing from a hurt fall sets the state to Run directly.
				playerState = PlayerMoveState.Run;
			}
			else
			{
				//玩家掉到悬崖下
				jumpUpSpeed = -moveConfigData.hurtFallDownSpeed;
			}
		}
	}

	/// <summary>
	/// 向前移动
	/// </summary>
	private void MoveForward()
	{
		// Moves only forward and vertically; the x coordinate is set directly afterwards from the
		// lane lerp.
		characterController.Move((Vector3.forward * moveSpeed + Vector3.up * jumpUpSpeed) * DeltaTime);

		// Distance and score are added every third frame, measured from playerLastZ, so no
		// distance is lost between samples; z from 100 to 103 with ScoreMultiple 2 adds 3 distance
		// and 6 score.
		if (Time.frameCount % 3 == 0 )
		{
			//玩家跑的距离
			float playerMoveDistanc = transform.position.z - playerLastZ;
			SingletonBase<GameData>.Instance.RunDistance += playerMoveDistanc;
			//玩家跑的分数
			float addScore = playerMoveDistanc * SingletonBase<GameData>.Instance.ScoreMultiple;
			SingletonBase<GameData>.Instance.ScoreCount += addScore;
			SingletonBase<GameData>.Instance.TaskColletScore += addScore;
			if (!SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState() && !SingletonBase<GameData>.Instance.IsGetedProp) {

				SingletonBase<GameData>.Instance.TaskSingleNoGetPropColletScore += addScore;
			}

			playerLastZ = transform.position.z;

		}
		if (isFly) {
			Vector3 flyTemp = selfTran.position;
			flyTemp.y = flyHeight;
			// Moves a fraction DeltaTime * 10 of the remaining gap each frame, for example 0.16 of
			// it at a frame of 0.016.
			selfTran.position = Vector3.Lerp(selfTran.position, flyTemp, DeltaTime * flyHeightSpeed);
		}
		//当前车道X位置
		Vector3 playerPos = playerLaneController.GetPlayerPosByCurLane(selfTran);
		//再根据一定速度与当前X位置插值
		laneChangeTimePrecent += playerLaneController.changeSpeed * DeltaTime;
		// With changeSpeed 10 and a frame of 0.02, progress grows by 0.2 per frame, so a change
		// finishes in 5 frames; the clamp holds it at 1 afterwards.
		laneChangeTimePrecent = Mathf.Clamp01(laneChangeTimePrecent);
		playerPos.x = Mathf.Lerp(preLaneX, playerPos.x, laneChangeTimePrecent);
        selfTran.position = playerPos;
		// The yaw set by a jump turn stays only while the lane change is in progress.
		if (!IsLeftRightJump()) {
			selfTran.localRotation = Quaternion.identity;
		}
		
		// While running, rolling or on a ladder, the road height is recorded every frame.
		if (playerState == PlayerMoveState.Roll || playerState == PlayerMoveState.Run || LadderChangeSpeed.isLaddering) {
			GroundRoadLayer();
		}
		// A player below y -0.1 is placed back at y 0.04.
		if (selfTran.position.y < -0.1f) {
			selfTran.position = new Vector3(selfTran.position.x, 0.04f, selfTran.position.z);
		}
	}
	/// <summary>
	/// 检查角色是否在地面上 , 巨人人物脚下比较低，射线会比人物先接触到地面
	/// </summary>
	/// <returns></returns>
	public bool IsPlayerGrounded()
	{
		LayerMask layerMask = 1 << 9;
		// Grounded if the controller reports contact or a 0.3-long ray from the transform hits
		// layer 9.
		bool b = characterController.isGrounded || Physics.Raycast(selfTran.position, -Vector3.up, groundCheckValue, layerMask);
		if(b)
        {
			return true;
        }
		
		return false;
	}

    /// <summary>
    /// 射线检测玩家是否站在地面上(除飞机模式)
    /// </summary>
    /// <returns></returns>
    public bool IsPlayerRayTouchDown()
	{
		// Layers 9 and 14 count as ground for this check.
		LayerMask layerMask = (1 << 9) | 
							  (1 << 14);
		// Casts 0.2 down from a point 0.3 ahead; a vertical change under 0.01 in the last frame
		// also counts as touching down.
		Vector3 leftPos = selfTran.position + selfTran.forward * 0.3f;
		bool b = Physics.Raycast(leftPos, -Vector3.up, 0.2f, layerMask);
		if(b)
        {
			return true;
        }
		if(Mathf.Abs(posDeltaY) < 0.01f)
        {
			return true;
        }
		return false;
	}
	/// <summary>
	/// 记录脚下道路的高度
	/// </summary>
	private void GroundRoadLayer() {
		LayerMask layerMask = (1 << 9);
		RaycastHit hitInfo;
		float distance = 1.9f;
		Ray ray = new Ray(selfTran.position, -Vector3.up);
		// On a miss within 1.9, lastGroundedY keeps its earlier value.
		if (Physics.Raycast(ray, out hitInfo, distance, layerMask))
		{
			lastGroundedY = hitInfo.point.y;
		}
	}

	//加速
	public void AddSpeedLevel()
	{
		// Ignored while flying; otherwise tweens moveSpeed to the current level's speed over
		// checkPointAddSpeedTime, and the id lets EndRun and StartFly stop it.
		if (isFly) {
			return;
		}
		float targetSpeed = moveConfigData.GetCurLevelSpeed();
		DOTween.To(() => moveSpeed, r => moveSpeed = r, targetSpeed, moveConfigData.checkPointAddSpeedTime)
			.SetId("ChangeMoveSpeedId");
	}

	public void TurnToLane(LaneType laneType)
	{
		// Like a player turn, the lerp starts from the current x, but lane bounds and enabled
		// flags are not checked.
		preLaneX = selfTran.position.x;
		laneChangeTimePrecent = 0;
		playerLaneController.SetCurLaneType(laneType);
	}

	public void DizzFallDown()
	{
		playerState = PlayerMoveState.HurtFallDown;
		playerAnimatorController.HurtInJump();
		// If this runs between updates, HandlePlayerJumpAndFall replaces the speed on the next
		// update: downward hurtFallDownSpeed while airborne, runDownSpeed on landing.
		jumpUpSpeed = moveConfigData.hurtFallDownSpeed;
	}
	public void ForbinTurn(bool isLeft) {
		if (isLeft) {
			isForbidLeft = true;
			// Stopping and restarting by name restarts the five-frame window when turns are
			// forbidden again.
			StopCoroutine("IEResetLeft");
			StartCoroutine("IEResetLeft");
		} else {
			isForbinRight = true;
			StopCoroutine("IEResetRight");
			StartCoroutine("IEResetRight");
		}
	}
	IEnumerator IEResetLeft() {
		for (int i = 0; i < 5; i++) {
			yield return null;
		}
		isForbidLeft = false;
	}
	IEnumerator IEResetRight() {
		for (int i = 0; i < 5; i++) {
			yield return null;
		}
		isForbinRight = false;
	}

	public void SetupDelayDead(bool isDizzDead)
	{
		selfTran.rotation = Quaternion.identity;
		moveSpeed = 0;
		jumpUpSpeed = PlayerMoveData.Instance.deadFallDownSpeed;
		isDelayDead = true;
		// A dizzy death during a jump falls at dizzDeadFallDownSpeed and all other cases at
		// deadFallDownSpeed; DeadWall plays only for a non-dizzy death during a jump.
		if(isDizzDead && playerState == PlayerMoveState.Jump)
        {
			jumpUpSpeed = PlayerMoveData.Instance.dizzDeadFallDownSpeed;
		}
        else
        {
			jumpUpSpeed = PlayerMoveData.Instance.deadFallDownSpeed;
		}

		if (!isDizzDead && playerState == PlayerMoveState.Jump)
		{
			playerAnimatorController.DeadWall();
		}
	}
	private void DelayDeadUpdate()
	{
		if (!isDelayDead)
		{
			return;
		}
		// FinalDead is called on every update where the player counts as touched down while
		// isDelayDead stays true.
		if (IsPlayerRayTouchDown()) {
			playerControl.FinalDead();
		}
		characterController.Move(Vector3.up * jumpUpSpeed * DeltaTime);
	}
	public void StartFly(FlyType flyTypeTemp) {
		if (isFly) {
			return;
		}
		playerState = PlayerMoveState.Fly;
		flyType = flyTypeTemp;
		AudioManager.Instance.PlaySound(SoundName.Fly);
		CreateSectionManager.Instance.CreateFlySection(new Vector3(0, flyHeight, selfTran.position.z + 50f));
		playerAnimatorController.PreFly();
		isAdFly = false;
		isLastFly = false;
		isContinusFlyEnable = false;
		switch (flyTypeTemp) {
			case FlyType.AdFly:
				isAdFly = true;
				// Ad flights last 8 seconds; the other types use GameData's aircraftTime.
				flyTime = 8;
				break;
			case FlyType.ContinueFly:
				flyTime = SingletonBase<GameData>.Instance.aircraftTime;
				break;
			case FlyType.LastFly:
				flyTime = SingletonBase<GameData>.Instance.aircraftTime;
				PlayerController.Instance.PreLastFly();
				isLastFly = true;
				break;
			case FlyType.RebornSkillFly:
				flyTime = SingletonBase<GameData>.Instance.aircraftTime;
				break;
			default:
				isContinusFlyEnable = true;
				flyTime = SingletonBase<GameData>.Instance.aircraftTime;
				break;
		}
		isFly = true;
		SingletonBase<GameData>.Instance.IsAircraft = true;



		isRecycle = true;
		// The speed tween is killed so it cannot overwrite the flight speed; the last flight flies
		// at twice flySpeed.
		DOTween.Kill("ChangeMoveSpeedId");
		if (isLastFly) {
			moveSpeed = moveConfigData.flySpeed * 2;
		}
		else {
			moveSpeed = moveConfigData.flySpeed;
		}
		jumpUpSpeed = 0;
		PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Fly);
		transformCon.ShowPiFeng();
		StartCoroutine("DelayShowFlyParticle");
		isFlyEndTips = false;
		SkinnedMeshRenderer sr = transformCon.piFeng.GetComponent<SkinnedMeshRenderer>();
		// The shared material is kept so FlyShine can write its brightness to the cape.
		flyMaterial = sr.sharedMaterial;
	}

	public void ContinueFly() {
		if (!isFly) {
			return;
		}
		isRecycle = true;
		// Refills the timer and re-enables section removal, and stops any end-of-flight shine.
		flyTime = SingletonBase<GameData>.Instance.aircraftTime;
		CreateSectionManager.Instance.isEndFlyTime = false;
		CreateSectionManager.Instance.CreateFlySection(new Vector3(0, flyHeight, selfTran.position.z + 50f));
		DOTween.Kill("FlyShine");
	}
	private IEnumerator DelayShowFlyParticle() {
		yield return new WaitForSeconds(1f);
		playerParticleControl.ShowParticle(PlayerParticleControl.PlayerParticleType.Fly);
	}

	private void FlyShine()
	{
		Sequence sequence = DOTween.Sequence();
		// Each loop rises to 0.9 in 0.2 s and falls back in 0.3 s; six loops last 3 seconds.
		sequence.Append(DOTween.To(() => flyBrightness, x => flyBrightness = x, 0.9f, 0.2f));
		sequence.Append(DOTween.To(() => flyBrightness, x => flyBrightness = x, 0, 0.3f));
		sequence.OnUpdate(() => {
			flyMaterial.SetFloat("_AddWhite", flyBrightness);
		});
		sequence.SetLoops(6);
		sequence.SetId("FlyShine");
	}

	private void UpdateFly() {
		if (!isFly) {
			return;
		}
		// Counts down with Unity's Time.deltaTime, not the GameTime DeltaTime used for movement.
		flyTime -= Time.deltaTime;

		//最后3秒开始发光提醒
		if (!isFlyEndTips && flyTime < 3) {
			// Runs once when 3 seconds remain; it sets speed back to flySpeed, which ends the
			// doubled last-flight speed, and starts the shine.
			isFlyEndTips = true;
			moveSpeed = moveConfigData.flySpeed;
			FlyShine();
		}

		//收集提前150米飞机结束
		if (isRecycle && flyTime < 150.0f / moveConfigData.flySpeed) {
			// Fly sections are removed when the time left covers 150 units at flySpeed; with
			// flySpeed 30 that is 5 seconds.
			CreateSectionManager.Instance.isEndFlyTime = true;
			CreateSectionManager.Instance.RemoveAllFlySection();
			isRecycle = false;
		}
		GameUIPanel.Instance.AircraftCountDown(flyTime);

		// With the guide state, the ad switch and continue-fly allowed, the panel opens once when
		// flyTime drops below -1. Because the flag is then cleared, later frames take the else
		// branch, which calls StopFly while flyTime is below 0 unless ContinueFly has refilled it
		// first.
		if (SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState() && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.adContinueFly) && isContinusFlyEnable && !isAdFly)
		{
			if (flyTime < -1)//到飞行结束
			{
				isContinusFlyEnable = false;
				if (flyType == FlyType.TurnDoorFly) {
					ContinueFlyPanel.Instance.showMark = ContinueFlyPanel.ShowMark.AfterTurnDoor;
				}
				else {
					ContinueFlyPanel.Instance.showMark = ContinueFlyPanel.ShowMark.Other;
				}
				UIManager.Instance.ShowPanel(PanelType.ContinueFlyPanel);
			}
		}
		else {
			if (flyTime < 0) {
				StopFly();
			}
		}
	}

	public void StopFly() {
		isFlyEndTips = false;
		AudioManager.Instance.PlaySound(SoundName.FlyEnd);
		AudioManager.Instance.StopSound(SoundName.Fly);
		CreateSectionManager.Instance.isEndFlyTime = false;
		playerAnimatorController.LastFly();
		isFly = false;
		SingletonBase<GameData>.Instance.IsAircraft = false;
		// Returns to the current level's speed and starts a 5-second shield, except after the last
		// flight.
		moveSpeed = moveConfigData.GetCurLevelSpeed();
		//最后一次飞机结束1.8秒后死亡
		if (isLastFly && SingletonBase<GameData>.Instance.IsRunning) {
			delayLastFlyTime = 1.8f;
			isDelayLastFlyTime = true;
		}
		if (!isLastFly) {//最后一次飞机不预设保护罩
			PlayerController.Instance.playerPropController.StartProtectShield(5.0f);
		}
		CreateSectionManager.Instance.RemoveItemByDistance(playerControl.transform.position.z, 50, true);
		GameUIPanel.Instance.StopAircraftCountDown();
		// The cape hides 1.2 seconds after the flight ends.
		Invoke("DelayHidePiFeng", 1.2f);
		playerParticleControl.HideParticle(PlayerParticleControl.PlayerParticleType.Fly);
	}

	bool isDelayLastFlyTime = false;
	float delayLastFlyTime;
	private void UpdateTime(float deltaTime) {
		// The last-flight countdown stops while the game is paused and uses the deltaTime passed
		// to OnUpdate.
		if (SingletonBase<GameData>.Instance.IsPause) {
			return;
		}
		//最后一次飞机结束后的剩余时间减少
		if (isDelayLastFlyTime) {
			delayLastFlyTime -= deltaTime;
			if (delayLastFlyTime < 0) {
				isDelayLastFlyTime = false;
				DelayLastFlyDead();
			}
		}
	}

	private void DelayLastFlyDead() {
		PlayerController.Instance.PreDead();
	}

	private void DelayHidePiFeng() {
		transformCon.HidePiFeng();
	}

	public void LadderSpeed(bool isUp) {
		if (isUp) {
			// Going up scales speed by the cosine of LadderAngle; at 30 degrees, 10 becomes about
			// 8.66. Going down resets to the level speed, not to the earlier speed.
			moveSpeed = moveSpeed * Mathf.Cos(moveConfigData.LadderAngle / 180 * Mathf.PI);
		}
		else {
			moveSpeed = moveConfigData.GetCurLevelSpeed();
		}
	}
}
