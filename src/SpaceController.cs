/*
 * Runs the transition space shown between scenes. Init spawns the selected character model from
 * the pool into the space. Show blocks input and UI, sets a fixed move speed and reveals the
 * space, and OnUpdate slides the particles backwards until they pass z -35. Hide then restores
 * input, UI, speed, camera and music for the next scene, and starts a fly 0.6 seconds later unless
 * that scene is City3. StartRun swaps the model if the selection changed and updates its wing.
 */
using PathologicalGames;
using UnityEngine;
using DG.Tweening;

public class SpaceController : MonoBehaviour
{
	#region singleton pattern
	public static SpaceController Instance;

	private void Awake()
	{
		// Instance is set here, so the last object to wake is the one callers reach.
		Instance = this;
	}
	#endregion

	public GameObject SpaceContent;

	public Transform ParticleTran;

	public ParticleSystem turnDoorPS;

	#region private variable

	SpawnPool modelPool;

	Transform playerTran;

    //motion
    AnimatorManager animManager;

    int modelId;

    string prefabName;

	SceneType nextSceneType;

	#endregion


	public void Init()
	{
		modelPool = PoolManager.Pools["ModelPool"];
		SpawnPlayer();
	}

	/// <summary>
    /// 生成一个角色
    /// </summary>
	private void SpawnPlayer()
    {
        modelId = PlayerData.Instance.GetSelectedModel();
        prefabName = ModelData.Instance.GetPrefabName(modelId);
        playerTran = modelPool.Spawn(prefabName);
        playerTran.parent = SpaceContent.transform;
        animManager = playerTran.GetComponent<AnimatorManager>();
        // The model sits on the Water layer while it is in the space.
        Util.ChangeLayer(playerTran, LayerMask.NameToLayer("Water"), true);
	}

	/// <summary>
	/// 开始跑动
	/// </summary>
	public void StartRun()
	{
		//检测角色是否有变化
		if (modelId != PlayerData.Instance.GetSelectedModel())
		{
			// The old model is put back on the Player layer before it returns to the pool.
			Util.ChangeLayer(playerTran, LayerMask.NameToLayer("Player"), true);
			modelPool.Despawn(playerTran);
			SpawnPlayer();
		}
		int wingId = PlayerData.Instance.GetWingId();
        playerTran.GetComponent<PlayerTransformControl>().ShowWing(wingId);
	}

	public void OnUpdate(float deltaTime)
	{
        if (!SpaceContent.activeInHierarchy)
        {
			return;	
		}
		// Particles move toward -z at the turn-space speed from zero, which Show resets. For
		// example, a speed of 35 ends the transition after about one second.
		ParticleTran.localPosition -= new Vector3(0, 0 , PlayerMoveData.Instance.playerTurnSpaceMoveSpeed * deltaTime);
		if (ParticleTran.localPosition.z <= -35)
		{
			Hide();
		}
	}

	public void Show(SceneType sceneType)
	{	
		nextSceneType = sceneType;
		//禁止玩家输入操作
		PlayerController.Instance.playerInputController.isCanTouch = false;
		//ui按钮禁用
		GameUIPanel.Instance.goPauseBtn.SetActive(false);
		UIManager.Instance.isCanBack = false;
		//角色速度控制
		DOTween.Kill("ChangeMoveSpeedId");
		PlayerController.Instance.playerMoveController.moveSpeed = PlayerMoveData.Instance.playerTurnRealMoveSpeed;
		ParticleTran.localPosition = Vector3.zero;
		SpaceContent.SetActive(true);
		ShowTurnDoorPS();
		animManager.Run();
		PlayerController.Instance.playerLaneController.curLaneType = LaneType.Center;



		// An equipped plane model, if any, moves to the Water layer and follows the space model;
		// Hide reverses both.
		if (EquipmentMgr.Instance.planeModelTransform != null)
		{
			Util.ChangeLayer(EquipmentMgr.Instance.planeModelTransform, LayerMask.NameToLayer("Water"), true);
			EquipmentMgr.Instance.ChangeFollowPlayer(playerTran);
		}
	}

	public void Hide()
	{
        GameMaterialsController.Instance.ChangeCurve(nextSceneType, false);
		//启用玩家输入操作
		PlayerController.Instance.playerInputController.isCanTouch = true;
		//ui启用
		GameUIPanel.Instance.goPauseBtn.SetActive(true);
		UIManager.Instance.isCanBack = true;
		//玩家开始跑动
		PlayerController.Instance.playerMoveController.moveSpeed = PlayerMoveData.Instance.GetCurLevelSpeed();
		//相机跟随
		PlayerCamera.Instance.ShowTurnDoorPS();
		SpaceContent.SetActive(false);
		AudioManager.Instance.PlayMusicByName("GameBackground" + ((int)nextSceneType + 1)); //1是从零开始索引的
		if (EquipmentMgr.Instance.planeModelTransform != null)
		{
			Util.ChangeLayer(EquipmentMgr.Instance.planeModelTransform, LayerMask.NameToLayer("Player"), true);
			EquipmentMgr.Instance.ChangeFollowPlayer(PlayerController.Instance.transform);
		}
		// The fly starts after a delay, unless the next scene is City3.
		if (nextSceneType != SceneType.City3)
		{
			// CancelInvoke before Invoke keeps only one pending Fly call if Hide runs twice within
			// 0.6 seconds.
			CancelInvoke("Fly");
			Invoke("Fly", 0.6f);
		}
	}

	/// <summary>
	/// 粒子效果
	/// </summary>
	public void ShowTurnDoorPS()
	{
		turnDoorPS.Stop();
        // Stopping, then toggling the object off and on before Play, restarts the effect from the
        // beginning.
        turnDoorPS.gameObject.SetActive(false);
        turnDoorPS.gameObject.SetActive(true);
		turnDoorPS.Play();
	}

	void Fly()
	{
		// Starts the turn-door fly and applies the prop effect, then records in GameData that a
		// prop has been obtained.
		PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.TurnDoorFly);
		PlayerController.Instance.playerPropController.PropEffect();
        if (SingletonBase<GameData>.Instance.IsGetedProp == false)
        {
            SingletonBase<GameData>.Instance.IsGetedProp = true;
        }
	}
}
