/*
 * Holds the state of one run: counters that raise change events, power-up durations and flags, and
 * progress toward the player's current task. Init must run at the start of a run. It resets the
 * counters, copies the score multiplier and scene from PlayerData, sets the power-up durations,
 * and then loads task progress last. During the run, other code writes the task properties, and
 * OnUpdate refreshes the time-based task counts once per second. Every task setter passes through
 * CheckTask, which notifies TaskManager once the count reaches the target. SetTaskData writes the
 * cumulative task progress back to PlayerData and saves it.
 */
using System;
using UnityEngine;

public class GameData : SingletonBase<GameData>
{
	/// <summary>
	/// Raised from the EnergyCount setter on every assignment, even when the value does not change.
	/// Init's reset to 0 therefore notifies subscribers too.
	/// </summary>
	public event Action<int> EnergyChangeEvent;
	
	public event Action<float> ScoreChangeEvent;

	public event Action<int> ScoreMultipleChangeEvent;

	/// <summary>
	/// The four power-up durations below are recomputed by SetPropTime on each Init from the
	/// selected character's upgrade levels.
	/// </summary>
	public float magnetTime;

	public float protectShieldTime;

	public float aircraftTime;

	public float doubleCoinTime;

	/// <summary>
	/// The initializer only matters before the first Init, because SetPropTime sets this to the
	/// same 10 again regardless of level.
	/// </summary>
	public float doubleScoreTime = 10f;
	
	/// <summary>
	/// Init resets rebornTimes and treasureCount to 0, but it never touches checkPointCount.
	/// </summary>
	public int rebornTimes;

	public int treasureCount;

	public int checkPointCount;

	private SceneType curRunSceneType;
    
	/// <summary>
	/// Init does not reset isDead, isPause or isRunning, so whoever starts or ends a run must set
	/// them.
	/// </summary>
	private bool isDead;
    
	private bool isPause;
    
	private bool isRunning;
	
	/// <summary>
	/// Init clears the five power-up flags below at the start of every run.
	/// </summary>
	private bool isMagnet;

	private bool isDoubleCoin;

	private bool isDoubleScore;

	private bool isProtectShield;

	private bool isAircraft;

	/// <summary>
	/// Resets the counters through their properties, so change events fire for energy, score and
	/// multiplier. InitTaskData comes last, after the scene and prop setup. Its setters can trigger
	/// CheckTask immediately if the restored progress already meets the target.
	/// </summary>
	public void Init()
	{
		RunDistance = 0f;
		EnergyCount = 0;
		ScoreCount = 0f;
		ScoreMultiple = SingletonBase<PlayerData>.Instance.GetScoreMultiple();
		IsMagnet = false;
		IsProtectShield = false;
		IsAircraft = false;
		IsDoubleCoin = false;
		IsDoubleScore = false;
		rebornTimes = 0;
		treasureCount = 0;
		// Converts PlayerData's scene selection to the enum by subtracting one: a selection of 1
		// becomes SceneType value 0.
		CurRunSceneType = (SceneType)(SingletonBase<PlayerData>.Instance.GetSelectScene() - 1);
		SetPropTime();
		InitTaskData();
	}

	/// <summary>
	/// Looks up each power-up duration by prop id and level. EquipmentMgr runs only after all
	/// durations are set.
	/// </summary>
	private void SetPropTime()
	{
		// The returned array must hold at least four levels. Entries 0 to 3 pair with prop ids 1
		// to 4 in the lines below.
		var charLv = SingletonBase<PlayerData>.Instance.GetCharacterPopLevel(SingletonBase<PlayerData>.Instance.GetSelectedModel());

		magnetTime = SingletonBase<PropUpgradeData>.Instance.GetPropTimeByLv(1, charLv[0]);
		protectShieldTime = SingletonBase<PropUpgradeData>.Instance.GetPropTimeByLv(2, charLv[1]);
		aircraftTime = SingletonBase<PropUpgradeData>.Instance.GetPropTimeByLv(3, charLv[2]);
		doubleCoinTime = SingletonBase<PropUpgradeData>.Instance.GetPropTimeByLv(4, charLv[3]);
		doubleScoreTime = 10f;

		MonoSingletonBase<EquipmentMgr>.Instance.SetEquitPlaneEffect();	
		MonoSingletonBase<EquipmentMgr>.Instance.CheckDoubbleCoinLinkEffect();
	}

	public SceneType CurRunSceneType
	{
		get
		{
			return this.curRunSceneType;
		}
		set
		{
			this.curRunSceneType = value;
		}
	}

	public bool IsDead
	{
		get
		{
			return this.isDead;
		}
		set
		{
			this.isDead = value;
		}
	}

	public bool IsPause
	{
		get
		{
			return this.isPause;
		}
		set
		{
			this.isPause = value;
		}
	}

	public bool IsRunning
	{
		get
		{
			return this.isRunning;
		}
		set
		{
			this.isRunning = value;
		}
	}

	public bool IsMagnet
	{
		get
		{
			return this.isMagnet;
		}
		set
		{
			this.isMagnet = value;
		}
	}

	public bool IsDoubleCoin
	{
		get
		{
			return this.isDoubleCoin;
		}
		set
		{
			this.isDoubleCoin = value;
		}
	}
	public bool IsDoubleScore
	{
		get
		{
			return this.isDoubleScore;
		}
		set
		{
			this.isDoubleScore = value;
		}
	}

	public bool IsProtectShield
	{
		get
		{
			return this.isProtectShield;
		}
		set
		{
			this.isProtectShield = value;
		}
	}

	public bool IsAircraft
	{
		get
		{
			return this.isAircraft;
		}
		set
		{
			this.isAircraft = value;
		}
	}

	/// <summary>
	/// Backing fields for the evented properties below. Assign through the properties, or
	/// subscribers miss the change.
	/// </summary>
	private int energyCount;

	private float scoreCount;
	
	/// <summary>
	/// Stays at 1 only until Init replaces it with PlayerData's multiplier.
	/// </summary>
	private int scoreMultiple = 1;

	private float runDistance;

	public int EnergyCount
	{
		get
		{
			return this.energyCount;
		}
		set
		{
			this.energyCount = value;
			if (this.EnergyChangeEvent != null)
			{
				this.EnergyChangeEvent(this.energyCount);
			}
		}
	}

	public float ScoreCount
	{
		get
		{
			return this.scoreCount;
		}
		set
		{
			this.scoreCount = value;
			if (this.ScoreChangeEvent != null)
			{
				this.ScoreChangeEvent(this.scoreCount);
			}
		}
	}
	
	public int ScoreMultiple
	{
		get => scoreMultiple;
		set
		{
			scoreMultiple = value;
			if (ScoreMultipleChangeEvent != null) ScoreMultipleChangeEvent(scoreMultiple);
		}
	}

	public float RunDistance
	{
		get
		{
			return this.runDistance;
		}
		set
		{
			this.runDistance = value;
		}
	}
	
	/// <summary>
	/// The target count for the current task, copied from PlayerData in InitTaskData and compared
	/// in CheckTask.
	/// </summary>
	private int curTargetCount;

	/// <summary>
	/// Accumulates frame time so OnUpdate only evaluates time-based tasks once per whole second.
	/// </summary>
	private float deltaSecond;

	private int curTaskId;

	private TaskType curTaskType = TaskType.CollectCoin;

	/// <summary>
	/// A snapshot of the task's finish state taken at Init. If true, OnUpdate does nothing for the
	/// whole run, even though CheckTask re-reads the live state.
	/// </summary>
	private bool curTaskState;

	private int taskCollectCoin;

	private int taskCollectCoinByMagnet;

	private int taskCollectMagnet;

	private int taskCollectSheild;

	private int taskColletCoinByFly;

	private float taskColletScore;

	/// <summary>
	/// The preTime fields hold GameTime.RunTime stamps of the last matching event. The Continue
	/// counts are "now minus stamp", rounded to whole seconds.
	/// </summary>
	private float preTimeColletCoin;

	private int taskContinueNoColletCoin;

	private float preTimeCollision;

	private int taskContinueNoCollision;

	private float preTimeGoThroughSlideRoadblocks;

	private int taskContinueNoGoThroughSlideRoadblocks;

	private float preTimeSkipBox;

	private int taskContinueNoSkipBox;

	/// <summary>
	/// Stamped while the player is in the right lane and used by ContinueStayLeftMid, so the names
	/// are crossed on purpose relative to the task.
	/// </summary>
	private float preTimeStayRight;

	private int taskContinueStayLeftMid;

	private float preTimeStayLeft;

	private int taskContinueStayRightMid;

	private int taskEnterTransferGate;

	private int taskGoThroughCheckPoint;

	private int taskSkipBox;

	private int taskSkipCar;

	private int taskSkipRoadblocks;

	private int taskSlidCrash;

	private int taskSlideThroughObstacle;

	private int taskUpperSlope;

	private int taskCollectTreasure;

	private int taskUseReborn;

	private int taskSingleRunTime;

	private int taskSingleColletScore;

	private int taskSingleNoGetPropCollectEnergy;

	private float taskSingleNoGetPropColletScore;

	/// <summary>
	/// Cleared by InitTaskData at the start of every run.
	/// </summary>
	private bool isGetedProp;


	/// <summary>
	/// Called each frame with the frame's elapsed time. Only the current task type is evaluated,
	/// and only on whole-second ticks.
	/// </summary>
	public void OnUpdate(float deltaTime)
	{
		if (this.curTaskState)
		{
			return;
		}
		this.deltaSecond += deltaTime;
		if (this.deltaSecond >= 1f)
		{
			// Subtracting rather than zeroing keeps the remainder. With 0.98 carried and a 0.05
			// frame, the total reaches 1.03, a tick runs, and 0.03 carries forward. At most one
			// tick runs per call.
			this.deltaSecond -= 1f;
			switch (this.curTaskType)
			{
			case TaskType.ContinueNoColletCoin:
				// For example, RunTime 20.6 with the last coin at 12.0 gives round(8.6) = 9
				// seconds without collecting a coin.
				this.TaskContinueNoColletCoin = Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - this.PreTimeColletCoin);
				break;
			case TaskType.ContinueNoCollision:
				this.TaskContinueNoCollision = Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - this.PreTimeCollision);
				break;
			case TaskType.ContinueNoGoThroughSlideRoadblocks:
				this.TaskContinueNoGoThroughSlideRoadblocks = Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - this.PreTimeGoThroughSlideRoadblocks);
				break;
			case TaskType.ContinueNoSkipBox:
				this.TaskContinueNoSkipBox = Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - this.PreTimeSkipBox);
				break;
			case TaskType.ContinueStayLeftMid:
				// Being in the right lane re-stamps the start time, so the count drops to 0 and
				// restarts from the moment the player leaves that lane.
				if (PlayerController.Instance.playerLaneController.curLaneType == LaneType.Right)
				{
					this.PreTimeStayRight = SingletonBase<GameTime>.Instance.RunTime;
				}
				this.TaskContinueStayLeftMid = Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - this.PreTimeStayRight);
				break;
			case TaskType.ContinueStayRightMid:
				// This mirrors the left/mid case: the left lane resets the streak for the
				// right/mid task.
				if (PlayerController.Instance.playerLaneController.curLaneType == LaneType.Left)
				{
					this.PreTimeStayLeft = SingletonBase<GameTime>.Instance.RunTime;
				}
				this.TaskContinueStayRightMid = Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime - this.PreTimeStayLeft);
				break;
			case TaskType.SingleRunTime:
				// Reports the whole run time rounded. For example, 59.5 becomes 60, because
				// Mathf.RoundToInt rounds .5 to the even neighbour.
				this.TaskSingleRunTime = Mathf.RoundToInt(SingletonBase<GameTime>.Instance.RunTime);
				break;
			}
		}
	}

	/// <summary>
	/// Loads which task is active and restores its progress. Assumes the index from PlayerData is
	/// inside the ids array, or the indexing throws.
	/// </summary>
	private void InitTaskData()
	{
		this.deltaSecond = 0f;
		this.IsGetedProp = false;
		this.curTaskState = SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState();
		int[] currentTaskIds = SingletonBase<PlayerData>.Instance.GetCurrentTaskIds();
		int currentTaskIdsIndex = SingletonBase<PlayerData>.Instance.GetCurrentTaskIdsIndex();
		this.curTaskId = currentTaskIds[currentTaskIdsIndex];
		this.curTaskType = SingletonBase<TaskData>.Instance.GetTaskType(this.curTaskId);
		// The target must be set before the switch below. The setters call CheckTask, which
		// compares against this value.
		this.curTargetCount = SingletonBase<PlayerData>.Instance.GetCurrentTaskTargetCount();
		// Cumulative tasks resume from the saved count. Continue tasks restart their stamp at 0,
		// the start of the run. Single-run tasks restart at 0.
		switch (this.curTaskType)
		{
		case TaskType.CollectCoin:
			this.TaskCollectCoin = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.CollectCoinByMagnet:
			this.TaskCollectCoinByMagnet = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.CollectMagnet:
			this.TaskCollectMagnet = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.CollectSheild:
			this.TaskCollectSheild = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.ColletCoinByFly:
			this.TaskColletCoinByFly = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.ColletScore:
			this.TaskColletScore = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.ContinueNoColletCoin:
			this.PreTimeColletCoin = 0f;
			break;
		case TaskType.ContinueNoCollision:
			this.PreTimeCollision = 0f;
			break;
		case TaskType.ContinueNoGoThroughSlideRoadblocks:
			this.PreTimeGoThroughSlideRoadblocks = 0f;
			break;
		case TaskType.ContinueNoSkipBox:
			this.PreTimeSkipBox = 0f;
			break;
		case TaskType.ContinueStayLeftMid:
			this.PreTimeStayRight = 0f;
			break;
		case TaskType.ContinueStayRightMid:
			this.PreTimeStayLeft = 0f;
			break;
		case TaskType.SingleRunTime:
			this.TaskSingleRunTime = 0;
			break;
		case TaskType.SingleColletScore:
			this.TaskSingleColletScore = 0;
			break;
		case TaskType.SingleNoUsePropColletEnergy:
			this.TaskSingleNoGetPropCollectEnergy = 0;
			break;
		case TaskType.SingleNoUsePropColletScore:
			this.TaskSingleNoGetPropColletScore = 0f;
			break;
		case TaskType.EnterTransferGate:
			this.TaskEnterTransferGate = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.GoThroughCheckPoint:
			this.TaskGoThroughCheckPoint = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.SkipBox:
			this.TaskSkipBox = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.SkipCar:
			this.TaskSkipCar = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.SkipRoadblocks:
			this.TaskSkipRoadblocks = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.SlidCrash:
			this.TaskSlidCrash = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.SlideThroughObstacle:
			this.TaskSlideThroughObstacle = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.UpperSlope:
			this.TaskUpperSlope = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.ColletTreasure:
			this.TaskCollectTreasure = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
			break;
		case TaskType.UseReborn:
			this.TaskUseReborn = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount();
            break;
		}
	}

	/// <summary>
	/// Persists the current task's cumulative progress and then always saves PlayerData, even for
	/// task types that write nothing.
	/// </summary>
	public void SetTaskData()
	{
		switch (this.curTaskType)
		{
		case TaskType.CollectCoin:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskCollectCoin);
			break;
		case TaskType.CollectCoinByMagnet:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskCollectCoinByMagnet);
			break;
		case TaskType.CollectMagnet:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskCollectMagnet);
			break;
		case TaskType.CollectSheild:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskCollectSheild);
			break;
		case TaskType.ColletCoinByFly:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskColletCoinByFly);
			break;
		case TaskType.ColletScore:
			// The float score is rounded to whole units for storage. For example, 149.6 is saved
			// as 150.
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(Mathf.RoundToInt(this.TaskColletScore));
			break;
		// Streak counts are not written back, so they always start fresh on the next run.
		case TaskType.ContinueNoColletCoin:
		case TaskType.ContinueNoCollision:
		case TaskType.ContinueNoSkipBox:
		case TaskType.ContinueNoGoThroughSlideRoadblocks:
		case TaskType.ContinueStayLeftMid:
		case TaskType.ContinueStayRightMid:
			break;
		case TaskType.EnterTransferGate:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskEnterTransferGate);
			break;
		case TaskType.GoThroughCheckPoint:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskGoThroughCheckPoint);
			break;
		case TaskType.SkipBox:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskSkipBox);
			break;
		case TaskType.SkipCar:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskSkipCar);
			break;
		case TaskType.SkipRoadblocks:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskSkipRoadblocks);
			break;
		case TaskType.SlidCrash:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskSlidCrash);
			break;
		case TaskType.SlideThroughObstacle:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskSlideThroughObstacle);
			break;
		case TaskType.UpperSlope:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskUpperSlope);
			break;
		case TaskType.ColletTreasure:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskCollectTreasure);
			break;
		case TaskType.UseReborn:
			SingletonBase<PlayerData>.Instance.SetCurrentTaskCompleteCount(this.TaskUseReborn);
			break;
		}
		SingletonBase<PlayerData>.Instance.SaveData();
	}

	/// <summary>
	/// Returns the current task's progress as an int, including the Continue and Single counts that
	/// SetTaskData does not store. Float scores are rounded. Task types with no case return 0.
	/// </summary>
	public int GetCurrentTaskCompleteCount()
	{
		int result = 0;
		switch (this.curTaskType)
		{
		case TaskType.CollectCoin:
			result = this.TaskCollectCoin;
			break;
		case TaskType.CollectCoinByMagnet:
			result = this.TaskCollectCoinByMagnet;
			break;
		case TaskType.CollectMagnet:
			result = this.TaskCollectMagnet;
			break;
		case TaskType.CollectSheild:
			result = this.TaskCollectSheild;
			break;
		case TaskType.ColletCoinByFly:
			result = this.TaskColletCoinByFly;
			break;
		case TaskType.ColletScore:
			result = Mathf.RoundToInt(this.TaskColletScore);
			break;
		case TaskType.ContinueNoColletCoin:
			result = this.TaskContinueNoColletCoin;
			break;
		case TaskType.ContinueNoCollision:
			result = this.TaskContinueNoCollision;
			break;
		case TaskType.ContinueNoGoThroughSlideRoadblocks:
			result = this.TaskContinueNoGoThroughSlideRoadblocks;
			break;
		case TaskType.ContinueNoSkipBox:
			result = this.TaskContinueNoSkipBox;
			break;
		case TaskType.ContinueStayLeftMid:
			result = this.TaskContinueStayLeftMid;
			break;
		case TaskType.ContinueStayRightMid:
			result = this.TaskContinueStayRightMid;
			break;
		case TaskType.EnterTransferGate:
			result = this.TaskEnterTransferGate;
			break;
		case TaskType.GoThroughCheckPoint:
			result = this.TaskGoThroughCheckPoint;
			break;
		case TaskType.SkipBox:
			result = this.TaskSkipBox;
			break;
		case TaskType.SkipCar:
			result = this.TaskSkipCar;
			break;
		case TaskType.SkipRoadblocks:
			result = this.TaskSkipRoadblocks;
			break;
		case TaskType.SlidCrash:
			result = this.TaskSlidCrash;
			break;
		case TaskType.SlideThroughObstacle:
			result = this.TaskSlideThroughObstacle;
			break;
		case TaskType.UpperSlope:
			result = this.TaskUpperSlope;
			break;
		case TaskType.ColletTreasure:
			result = this.TaskCollectTreasure;
			break;
		case TaskType.UseReborn:
			result = this.TaskUseReborn;
			break;
		case TaskType.SingleRunTime:
			result = this.TaskSingleRunTime;
			break;
		case TaskType.SingleColletScore:
			result = this.TaskSingleColletScore;
			break;
		case TaskType.SingleNoUsePropColletEnergy:
			result = this.TaskSingleNoGetPropCollectEnergy;
			break;
		case TaskType.SingleNoUsePropColletScore:
			result = Mathf.RoundToInt(this.TaskSingleNoGetPropColletScore);
			break;
		}
		return result;
	}

	/// <summary>
	/// Notifies TaskManager only when the task is still unfinished in PlayerData, the type is the
	/// current one, and the count has reached the target. It repeats on every later update until
	/// the finish state changes.
	/// </summary>
	private void CheckTask(TaskType taskType, int taskCount)
	{
		if (SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState())
		{
			return;
		}
		if (taskType != this.curTaskType)
		{
			return;
		}
		if (taskCount >= this.curTargetCount)
		{
			SingletonBase<TaskManager>.Instance.Check(taskType, taskCount);
		}
	}

	/// <summary>
	/// Each task setter stores the value and immediately runs CheckTask with it. Writing a task
	/// property can therefore complete a task mid-run.
	/// </summary>
	public int TaskCollectCoin
	{
		get
		{
			return this.taskCollectCoin;
		}
		set
		{
			this.taskCollectCoin = value;
			this.CheckTask(TaskType.CollectCoin, this.taskCollectCoin);
		}
	}

	public int TaskCollectCoinByMagnet
	{
		get
		{
			return this.taskCollectCoinByMagnet;
		}
		set
		{
			this.taskCollectCoinByMagnet = value;
			this.CheckTask(TaskType.CollectCoinByMagnet, this.taskCollectCoinByMagnet);
		}
	}

	public int TaskCollectMagnet
	{
		get
		{
			return this.taskCollectMagnet;
		}
		set
		{
			this.taskCollectMagnet = value;
			this.CheckTask(TaskType.CollectMagnet, this.taskCollectMagnet);
		}
	}

	public int TaskCollectSheild
	{
		get
		{
			return this.taskCollectSheild;
		}
		set
		{
			this.taskCollectSheild = value;
			this.CheckTask(TaskType.CollectSheild, this.taskCollectSheild);
		}
	}

	public int TaskColletCoinByFly
	{
		get
		{
			return this.taskColletCoinByFly;
		}
		set
		{
			this.taskColletCoinByFly = value;
			this.CheckTask(TaskType.ColletCoinByFly, this.taskColletCoinByFly);
		}
	}

	/// <summary>
	/// Kept as a float to accumulate fractional score, but the target is checked against the
	/// rounded value.
	/// </summary>
	public float TaskColletScore
	{
		get
		{
			return this.taskColletScore;
		}
		set
		{
			this.taskColletScore = value;
			this.CheckTask(TaskType.ColletScore, Mathf.RoundToInt(this.taskColletScore));
		}
	}

	/// <summary>
	/// The PreTime stamps only feed OnUpdate's arithmetic. Setting them runs no task check.
	/// </summary>
	public float PreTimeColletCoin
	{
		get
		{
			return this.preTimeColletCoin;
		}
		set
		{
			this.preTimeColletCoin = value;
		}
	}

	public int TaskContinueNoColletCoin
	{
		get
		{
			return this.taskContinueNoColletCoin;
		}
		set
		{
			this.taskContinueNoColletCoin = value;
			this.CheckTask(TaskType.ContinueNoColletCoin, this.taskContinueNoColletCoin);
		}
	}

	public float PreTimeCollision
	{
		get
		{
			return this.preTimeCollision;
		}
		set
		{
			this.preTimeCollision = value;
		}
	}

	public int TaskContinueNoCollision
	{
		get
		{
			return this.taskContinueNoCollision;
		}
		set
		{
			this.taskContinueNoCollision = value;
			this.CheckTask(TaskType.ContinueNoCollision, this.taskContinueNoCollision);
		}
	}

	public float PreTimeGoThroughSlideRoadblocks
	{
		get
		{
			return this.preTimeGoThroughSlideRoadblocks;
		}
		set
		{
			this.preTimeGoThroughSlideRoadblocks = value;
		}
	}

	public int TaskContinueNoGoThroughSlideRoadblocks
	{
		get
		{
			return this.taskContinueNoGoThroughSlideRoadblocks;
		}
		set
		{
			this.taskContinueNoGoThroughSlideRoadblocks = value;
			this.CheckTask(TaskType.ContinueNoGoThroughSlideRoadblocks, this.taskContinueNoGoThroughSlideRoadblocks);
		}
	}

	public float PreTimeSkipBox
	{
		get
		{
			return this.preTimeSkipBox;
		}
		set
		{
			this.preTimeSkipBox = value;
		}
	}

	public int TaskContinueNoSkipBox
	{
		get
		{
			return this.taskContinueNoSkipBox;
		}
		set
		{
			this.taskContinueNoSkipBox = value;
			this.CheckTask(TaskType.ContinueNoSkipBox, this.taskContinueNoSkipBox);
		}
	}

	public float PreTimeStayRight
	{
		get
		{
			return this.preTimeStayRight;
		}
		set
		{
			this.preTimeStayRight = value;
		}
	}

	public int TaskContinueStayLeftMid
	{
		get
		{
			return this.taskContinueStayLeftMid;
		}
		set
		{
			this.taskContinueStayLeftMid = value;
			this.CheckTask(TaskType.ContinueStayLeftMid, this.taskContinueStayLeftMid);
		}
	}

	public float PreTimeStayLeft
	{
		get
		{
			return this.preTimeStayLeft;
		}
		set
		{
			this.preTimeStayLeft = value;
		}
	}

	public int TaskContinueStayRightMid
	{
		get
		{
			return this.taskContinueStayRightMid;
		}
		set
		{
			this.taskContinueStayRightMid = value;
			this.CheckTask(TaskType.ContinueStayRightMid, this.taskContinueStayRightMid);
		}
	}

	public int TaskEnterTransferGate
	{
		get
		{
			return this.taskEnterTransferGate;
		}
		set
		{
			this.taskEnterTransferGate = value;
			this.CheckTask(TaskType.EnterTransferGate, this.taskEnterTransferGate);
		}
	}

	public int TaskGoThroughCheckPoint
	{
		get
		{
			return this.taskGoThroughCheckPoint;
		}
		set
		{
			this.taskGoThroughCheckPoint = value;
			this.CheckTask(TaskType.GoThroughCheckPoint, this.taskGoThroughCheckPoint);
		}
	}

	public int TaskSkipBox
	{
		get
		{
			return this.taskSkipBox;
		}
		set
		{
			this.taskSkipBox = value;
			this.CheckTask(TaskType.SkipBox, this.taskSkipBox);
		}
	}

	public int TaskSkipCar
	{
		get
		{
			return this.taskSkipCar;
		}
		set
		{
			this.taskSkipCar = value;
			this.CheckTask(TaskType.SkipCar, this.taskSkipCar);
		}
	}

	public int TaskSkipRoadblocks
	{
		get
		{
			return this.taskSkipRoadblocks;
		}
		set
		{
			this.taskSkipRoadblocks = value;
			this.CheckTask(TaskType.SkipRoadblocks, this.taskSkipRoadblocks);
		}
	}
	
	public int TaskSlidCrash
	{
		get
		{
			return this.taskSlidCrash;
		}
		set
		{
			this.taskSlidCrash = value;
			this.CheckTask(TaskType.SlidCrash, this.taskSlidCrash);
		}
	}

	public int TaskSlideThroughObstacle
	{
		get
		{
			return this.taskSlideThroughObstacle;
		}
		set
		{
			this.taskSlideThroughObstacle = value;
			this.CheckTask(TaskType.SlideThroughObstacle, this.taskSlideThroughObstacle);
		}
	}
	


	public int TaskUpperSlope
	{
		get
		{
			return this.taskUpperSlope;
		}
		set
		{
			this.taskUpperSlope = value;
			this.CheckTask(TaskType.UpperSlope, this.taskUpperSlope);
		}
	}

	public int TaskCollectTreasure
	{
		get
		{
			return this.taskCollectTreasure;
		}
		set
		{
			this.taskCollectTreasure = value;
			this.CheckTask(TaskType.ColletTreasure, this.taskCollectTreasure);
		}
	}

	public int TaskUseReborn
	{
		get
		{
			return this.taskUseReborn;
		}
		set
		{
			this.taskUseReborn = value;
			this.CheckTask(TaskType.UseReborn, this.taskUseReborn);
		}
	}

	/// <summary>
	/// Set by OnUpdate from GameTime.RunTime once per second while this is the current task.
	/// </summary>
	public int TaskSingleRunTime
	{
		get
		{
			return this.taskSingleRunTime;
		}
		set
		{
			this.taskSingleRunTime = value;
			this.CheckTask(TaskType.SingleRunTime, this.taskSingleRunTime);
		}
	}

	public int TaskSingleColletScore
	{
		get
		{
			return this.taskSingleColletScore;
		}
		set
		{
			this.taskSingleColletScore = value;
			this.CheckTask(TaskType.SingleColletScore, this.taskSingleColletScore);
		}
	}

	public int TaskSingleNoGetPropCollectEnergy
	{
		get
		{
			return this.taskSingleNoGetPropCollectEnergy;
		}
		set
		{
			this.taskSingleNoGetPropCollectEnergy = value;
			this.CheckTask(TaskType.SingleNoUsePropColletEnergy, this.taskSingleNoGetPropCollectEnergy);
		}
	}

	/// <summary>
	/// Like TaskColletScore, this accumulates as a float and is rounded before the target check.
	/// </summary>
	public float TaskSingleNoGetPropColletScore
	{
		get
		{
			return this.taskSingleNoGetPropColletScore;
		}
		set
		{
			this.taskSingleNoGetPropColletScore = value;
			this.CheckTask(TaskType.SingleNoUsePropColletScore, Mathf.RoundToInt(this.taskSingleNoGetPropColletScore));
		}
	}

	public bool IsGetedProp
	{
		get
		{
			return this.isGetedProp;
		}
		set
		{
			this.isGetedProp = value;
		}
	}
}
