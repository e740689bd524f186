/*
 * Moves the player camera toward an offset from the player and switches between framing presets.
 * SetCameraType copies a preset's position, angle and field of view into pos, angle and
 * fieldOfView. It then either snaps the transform there for show modes or leaves UpdateCamera to
 * ease into place. UpdateCamera, called from outside, steps x toward the current lane at a limited
 * speed, lerps y, sets z directly, and hands over to transition blends after a Run/SingleRun
 * switch. Update only adds a shake on top of the last computed position. While the intro clip
 * drives the camera, UpdateCamera does nothing until StopCameraAnimator runs.
 */
using System;
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public enum CameraType
    {
        Run,
        Fly,
        SceneShow,  //场景展示
        SingleRun,      //独轨跑酷镜头
        SceneFive, //场景5
        GameEndShow,//游戏结束
        DetailShow, //详情展示
    }

    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one reachable here.
    /// </summary>
    public static PlayerCamera Instance = null;
    public CameraType curCameraType = CameraType.SceneShow;

    public Transform playerTran;
    /// <summary>
    /// Offset from the player in run modes, but a world position in show modes, where
    /// SetCameraChangeType assigns it directly; every preset switch overwrites it.
    /// </summary>
    public Vector3 pos = new Vector3(0f, 4.2f, -7.5f);
    [Header("镜头左右偏移")]
    public float leftRightOffset;
	public Vector3 angle = new Vector3(14f, 0f, 0f);
	public int fieldOfView = 35;
	[Space(10)][Header("镜头左右移动速度")]
	public float changeSpeed = 5f;
	[Header("镜头上下移动速度")]
	public float changeYSpeed = 2f;
	public ParticleSystem turnDoorPS;

	public ParticleSystem clearPS;
	public ParticleSystem changeScenePS;

	public Camera playerCamera;
	private Animator cameraAnimator;
	public bool isUsingAnimatorFollowing;

    private Transform selfTran;
    private Vector3 targetPos;
    private Vector3 targetAngle;

    private PlayerLaneController playerLaneController;

    /// <summary>
    /// Shake state: frames counted since ShakeCamera, how many frames the shake lasts, and every
    /// how many frames a new offset is applied.
    /// </summary>
    private bool isShakeCamera = false;
    private int shakeFrameCount = 8;
    private int shakeFrameCal = 0;
    private int shakeInterval = 3;
    private float shakeScale = 0.3f;
    private Vector3 cameraOrigPos;
    /// <summary>
    /// Last position set by UpdateCamera or a blend; the shake offsets from it and restores it when
    /// done.
    /// </summary>
    private Vector3 curCameraPos;

    private float targetX;
    private float targetY;
    private float targetZ;

    private float speedPrecent;
    private float changeX;
    private bool isUpdateEnterSingle;
    private bool isUpdateEnterNormal;

    public bool isXOffset = true;
    private void Awake()
    {
        Instance = this;
        selfTran = transform;
        playerCamera = GetComponent<Camera>();
        cameraAnimator = GetComponent<Animator>();
    }

	public void Init()
	{
        playerLaneController = PlayerController.Instance.playerLaneController;
		playerTran = PlayerController.Instance.transform;
		isUsingAnimatorFollowing = false;
		ResetToShow();
		// The far clip plane uses the DeviceQualityLevel.Null entry until StartRun applies the
		// device's quality level.
		SetFarClipPlane(DeviceQualityLevel.Null);
	}
		
	private void StartCameraAnimator()
	{
		isUsingAnimatorFollowing = true;
		cameraAnimator.enabled = true;
		cameraAnimator.Play("StartCamera");
		cameraAnimator.speed = 1;
		// Touch input and back navigation stay off while the clip plays; StopCameraAnimator turns
		// them back on unless GetIsFirstEnterGame returns true.
		PlayerController.Instance.playerInputController.isCanTouch = false;
		UIManager.Instance.isCanBack = false;
	}
		
	public void StopCameraAnimator()
	{
		isUsingAnimatorFollowing = false;
		cameraAnimator.enabled = false;
		if(!SingletonBase<PlayerData>.Instance.GetIsFirstEnterGame())
		{
			PlayerController.Instance.playerInputController.isCanTouch = true;
			UIManager.Instance.isCanBack = true;
		}
	}

	public void StartRun()
	{
		SetCameraType(CameraType.Run);
		isXOffset = true;
		SetFarClipPlane(QualitySetting.Instance.CurDeviceQualityLevel);
		StartCameraAnimator();
	}
	
	public void SetFarClipPlane(DeviceQualityLevel level)
	{
		int levelIndex = (int)level;
		// The enum's integer value indexes the configured array, so the array order must follow
		// the enum.
		playerCamera.farClipPlane = SectionSettingData.Instance.farClipPlaneArr[levelIndex];
	}
	
	public void ResetToShow()
	{
		SetCameraType(CameraType.GameEndShow);
		isXOffset = true;
	}

	public void UpdateCamera()
    {
		if(isUsingAnimatorFollowing)
		{
			return;
		}

        targetPos = playerTran.position + pos;
        // While the player is alive and off the single track, x aims at the current lane's x
        // instead of the player's exact x.
        if( !GameData.Instance.IsDead && curCameraType != CameraType.SingleRun)
        {
            targetPos.x = playerLaneController.GetPosXByCurLane();
            if(isXOffset)
            { 
                // With isXOffset set, leftRightOffset is added in the center lane and subtracted
                // in the right lane; other lanes get no shift.
                if(playerLaneController.curLaneType == LaneType.Center)
                {
                    targetPos.x = targetPos.x + leftRightOffset;
                }
                else if(playerLaneController.curLaneType == LaneType.Right)
                {
                    targetPos.x = targetPos.x - leftRightOffset; 
                }
            }
        }

		if(curCameraType == CameraType.SingleRun)
		{
			speedPrecent = 1;
		}
		else
		{
			// Speed peaks when the camera is half a lane from its target: with lane width 2, a gap
			// of 1 gives 1 - |0.5 - 0.5| = 1, gaps of 0 or 2 give 0.5, and gaps of 3 or more give
			// 0.
			speedPrecent = Mathf.Abs(selfTran.position.x - targetPos.x) / playerLaneController.laneWidth - 0.5f;
			speedPrecent = 1 - Mathf.Abs(speedPrecent);
			speedPrecent = Mathf.Clamp01(speedPrecent);
		}
        changeX = 0f;
        if (selfTran.position.x < targetPos.x)
        {
            changeX = changeSpeed * Time.smoothDeltaTime * speedPrecent;
            // The step is clamped so the camera lands exactly on the target x instead of
            // overshooting it.
            changeX = selfTran.position.x + changeX > targetPos.x ? targetPos.x - selfTran.position.x : changeX;
        }
        else if (selfTran.position.x > targetPos.x)
        {
            changeX = -changeSpeed * Time.smoothDeltaTime * speedPrecent;
            changeX = selfTran.position.x + changeX < targetPos.x ? targetPos.x - selfTran.position.x : changeX;
        }

        targetX = selfTran.position.x + changeX;

		if(curCameraType == CameraType.Fly)
		{
			// Fly mode sets y and z straight to the target and skips rotation easing and the
			// transition blends.
			selfTran.position = new Vector3(targetX, targetPos.y, targetPos.z);
			return;
		}

		// Target height is capped at the last grounded height plus the offset, so jumps don't lift
		// the camera, while drops below that height are still followed.
		targetPos.y = Mathf.Min(PlayerController.Instance.playerMoveController.lastGroundedY + pos.y, targetPos.y);
        targetY = Mathf.Lerp(selfTran.position.y, targetPos.y, changeYSpeed * Time.smoothDeltaTime);
        targetZ = targetPos.z;


		// A transition blend takes over until it finishes; it uses the computed y and z but the
		// unsmoothed target x.
		if(isUpdateEnterSingle)
		{
            UpdateEnterSingle();
            return;
		}
		else if(isUpdateEnterNormal)
		{
            UpdateEnterNormal();
            return;
		}

        curCameraPos = new Vector3(targetX, targetY, targetZ);
        selfTran.position = curCameraPos;
        selfTran.localRotation = Quaternion.Lerp(selfTran.localRotation, Quaternion.Euler(angle), Time.smoothDeltaTime);
    }

    /// <summary>
    /// The blend rate grows by 0.15 every frame, so a transition speeds up (1.6 after ten frames)
    /// and resets once the camera is within 0.2 units of the target.
    /// </summary>
    private float updateEnterChangeSpeed = 0.1f;
    private float updateEnterChangeSpeedOrig = 0.1f;
    private void UpdateEnterSingle()
    {
        Vector3 targetPos = new Vector3(this.targetPos.x, targetY, targetZ);
        curCameraPos = Vector3.Lerp(selfTran.position , targetPos, updateEnterChangeSpeed * Time.smoothDeltaTime);
        selfTran.position = curCameraPos;
        selfTran.localRotation = Quaternion.Lerp(selfTran.localRotation, Quaternion.Euler(angle), updateEnterChangeSpeed * Time.smoothDeltaTime);
        updateEnterChangeSpeed += 0.15f;
        if (Vector3.Distance(selfTran.position, targetPos) < 0.2f)
        {
            isUpdateEnterSingle = false;
            updateEnterChangeSpeed = updateEnterChangeSpeedOrig;
        }

    }

    private void UpdateEnterNormal()
    {
        Vector3 targetPos = new Vector3(this.targetPos.x, targetY, targetZ);
        // The rate is multiplied by speed level + 1, so the return to normal framing blends faster
        // at higher speed levels.
        curCameraPos = Vector3.Lerp(selfTran.position, targetPos, (PlayerMoveData.Instance.speedLevelIndex + 1) * updateEnterChangeSpeed * Time.smoothDeltaTime);
        selfTran.position = curCameraPos;
        selfTran.localRotation = Quaternion.Lerp(selfTran.localRotation, Quaternion.Euler(angle), updateEnterChangeSpeed * Time.smoothDeltaTime);
        updateEnterChangeSpeed += 0.15f;
        if (Vector3.Distance(selfTran.position, targetPos) < 0.2f)
        {
            isUpdateEnterNormal = false;
            updateEnterChangeSpeed = updateEnterChangeSpeedOrig;
        }
    }

    private void Update()
    {
        ShakeCameraUpdate();
    }

    private void ShakeCameraUpdate()
    {
        if (!isShakeCamera)
        {
            return;
        }
        shakeFrameCal++;
       
        // With interval 3 and total 8, offsets apply on frames 3, 6 and 9, and the check on frame
        // 9 ends the shake.
        if(shakeFrameCal % shakeInterval != 0)
        {
            return;
        }
        // Random.value lies in 0..1, so the shake pushes only up and along positive x, by at most
        // shakeScale.
        selfTran.position = curCameraPos + new Vector3(UnityEngine.Random.value * shakeScale, UnityEngine.Random.value * shakeScale, 0f);
        if (shakeFrameCal > shakeFrameCount)
        {
            isShakeCamera = false;
            selfTran.position = curCameraPos;
        }
    }

    public void ShakeCamera(int total = 8, int interval = 3, float shakeScale = 0.3f)
    {
        isShakeCamera = true;
        shakeFrameCal = 0;
        cameraOrigPos = selfTran.position;
        shakeFrameCount = total;
        shakeInterval = interval;
        this.shakeScale = shakeScale;
    }

    public void ShowTurnDoorPS()
    {
        // Stopping the effect and toggling its object off and on restarts it from the beginning,
        // even if it is still playing.
        turnDoorPS.Stop();
        turnDoorPS.gameObject.SetActive(false);
        turnDoorPS.gameObject.SetActive(true);
        turnDoorPS.Play();
    }

    public void ShowChangeScenePS()
	{
		changeScenePS.Stop();
		changeScenePS.gameObject.SetActive(false);
		changeScenePS.gameObject.SetActive(true);
		changeScenePS.Play();
    }

     public void ShowClearPS()
    {
        // Unlike the other two effects, this one is not stopped or toggled before it plays.
        clearPS.gameObject.SetActive(true);
        clearPS.Play();
    }

    public Vector3 GetOpsPlayerPos()
    {
        Vector3 pos = CameraPosData.Instance.gameCamConfig.showPos;
        // Returns the camera position minus the Run preset offset.
        Vector3 opsPos = transform.position - pos;
        return opsPos;
    }

    public void SetCameraType(CameraType type)
    {
        CameraType lastCameraType = curCameraType;
        curCameraType = type;
        ShowCameraConfigure configData = null;
        switch(type)
        {
            case CameraType.Run:
                configData = CameraPosData.Instance.gameCamConfig;
                break;
            case CameraType.SingleRun:
                configData = CameraPosData.Instance.singleCamConfig;
                break;
            case CameraType.Fly:
                configData = CameraPosData.Instance.flyCamConfig;
                break;
            case CameraType.SceneFive:
                configData = CameraPosData.Instance.scene5CamConfig;
                break;
            case CameraType.SceneShow:
                 // Building indices start at 1 while the preset array starts at 0.
                 int index = (BuildingUpgrade3DController.Instance.curSelectBuildingIndex - 1);
                 configData = CameraPosData.Instance.showCameraConfigData[index];
                break;
            case CameraType.GameEndShow:
                configData = CameraPosData.Instance.gameEndCamConfig;
                break;
            case CameraType.DetailShow:
                configData = CameraPosData.Instance.detailCamConfig;
                break;
            default:
                configData = CameraPosData.Instance.gameCamConfig;
                break;
        }
        pos = configData.showPos;
        angle = configData.showRotation;
        fieldOfView = configData.showFieldOfView;
        // Runs after curCameraType is updated and receives the previous type, so a Run/SingleRun
        // switch can start its blend.
        SetCameraChangeType(lastCameraType, type);
    }

    private void SetCameraChangeType(CameraType preType, CameraType type)
    {
        bool isUpdateTransform = true;
        // Show types, and any switch not matched below, keep the default and snap to pos as a
        // world position.
        if (curCameraType == CameraType.SceneShow || curCameraType == CameraType.GameEndShow || curCameraType == CameraType.DetailShow)
        {
            isUpdateTransform = true;
        }
        else if(preType == CameraType.Run && type == CameraType.SingleRun)
        {
            isUpdateTransform = false;
            isUpdateEnterSingle = true;
        }
        else if(preType == CameraType.SingleRun && type == CameraType.Run)
        {
            isUpdateTransform = false;
            isUpdateEnterNormal = true;
        }
        else if(type == CameraType.Run)
        {
            isUpdateTransform = false;
        }
        else if (type == CameraType.Fly)
        {
            isUpdateTransform = false;
        }
        else if (type == CameraType.SceneFive)
        {
            isUpdateTransform = false;
        }

        if (isUpdateTransform)
        {
            // Field of view is applied only when snapping; run-mode switches keep the current one.
            selfTran.position = pos;
            selfTran.localRotation = Quaternion.Euler(angle);
            playerCamera.fieldOfView = fieldOfView;
        }
    }
}

[Serializable]
public class ShowCameraConfigure
{
	public Vector3 showPos;
	public Vector3 showRotation;
	public int showFieldOfView = 35;
}
