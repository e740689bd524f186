/*
 * Keeps the x positions of three lanes and the player's current lane, and turns lane moves into x
 * coordinates for the movement code. Left and right turns step the lane index by one and refuse to
 * pass the ends or enter a disabled lane. Entering the left or right lane stores the game run time
 * in GameData.
 */
using UnityEngine;

/// <summary>
/// 玩家车道位置选择
/// </summary>
public class PlayerLaneController : MonoBehaviour {

	/// <summary>
	/// X position of each lane, indexed by the LaneType integer value; MoveLane shifts all three
	/// entries together.
	/// </summary>
	[HideInInspector] public float[] lanePosArray = new float[3] { -1.8f, 0, 1.8f };
	private bool[] laneEnable = new bool[3] { true, true, true };
	public  readonly float laneWidth = 1.8f;
	public LaneType curLaneType = LaneType.Center;

	[Header("左右切道速度")]
	public float changeSpeed = 10;

	private void OnEnable()
	{
		// The speed set in the inspector is replaced by the configured value each time the
		// component is enabled.
		changeSpeed = PlayerMoveData.Instance.changeLaneSpeed;
	}

	public void SetLaneEnable(bool left, bool center, bool right) {
		laneEnable[(int)LaneType.Left] = left;
		laneEnable[(int)LaneType.Center] = center;
		laneEnable[(int)LaneType.Right] = right;
	}

	//当检测是车道有障碍物时，所有车道的位置往左或往右移动
	public void MoveLane(bool isLeft) {
		// All lanes move by one lane width; for example, moving left turns {-1.8, 0, 1.8} into
		// {-3.6, -1.8, 0}.
		float delta = isLeft ? -laneWidth : laneWidth;
		for (int i = 0; i < lanePosArray.Length; i++) {
			lanePosArray[i] += delta;
		}
	}
    /// <summary>
    /// 外部设置当前车道
    /// </summary>
    /// <param name="laneType"></param>
    public void SetCurLaneType(LaneType laneType)
    {
        // Only the left and right lanes record the time of entry; choosing the center lane stores
        // nothing.
        this.curLaneType = laneType;
        switch(laneType)
        {
            case LaneType.Left:
                SingletonBase<GameData>.Instance.PreTimeStayLeft = SingletonBase<GameTime>.Instance.RunTime;
                break;
            case LaneType.Right:
                SingletonBase<GameData>.Instance.PreTimeStayRight = SingletonBase<GameTime>.Instance.RunTime;
                break;
        }
    }
	public LaneType SetTurnLeft() {
		int index = (int)curLaneType;
		// Returns LaneType.Null and leaves curLaneType unchanged when already at index 0 or when
		// the lane one index lower is disabled; otherwise returns the new lane.
		if (index <= 0) {
			return LaneType.Null;
		}
		if (!laneEnable[index - 1]) {
			return LaneType.Null;
		}
		curLaneType = (LaneType)(index - 1);
        switch (curLaneType)
        {
            case LaneType.Left:
                SingletonBase<GameData>.Instance.PreTimeStayLeft = SingletonBase<GameTime>.Instance.RunTime;
                break;
            case LaneType.Right:
                SingletonBase<GameData>.Instance.PreTimeStayRight = SingletonBase<GameTime>.Instance.RunTime;
                break;
        }
        return curLaneType;
	}
	public LaneType SetTurnRight() {
		int index = (int)curLaneType;
		// Mirror of SetTurnLeft: the last index of lanePosArray is the right edge, and a disabled
		// neighbour blocks the move.
		if (index >= lanePosArray.Length - 1) {
			return LaneType.Null;
		}
		if (!laneEnable[index + 1]) {
			return LaneType.Null;
		}
		curLaneType = (LaneType)(index + 1);
        switch (curLaneType)
        {
            case LaneType.Left:
                SingletonBase<GameData>.Instance.PreTimeStayLeft = SingletonBase<GameTime>.Instance.RunTime;
                break;
            case LaneType.Right:
                SingletonBase<GameData>.Instance.PreTimeStayRight = SingletonBase<GameTime>.Instance.RunTime;
                break;
        }
        return curLaneType;
    }

	public float GetLanePos(LaneType laneType) {
		int index = (int)laneType;
		// An out-of-range lane, such as LaneType.Null if its value falls outside 0..2, logs a
		// message and returns float.MaxValue instead of a position.
		if (index < 0 || index > lanePosArray.Length - 1) {
			Debug.Log("out of range laneType" + laneType.ToString());
			return float.MaxValue;
		}
		return lanePosArray[index];
	}
    /// <summary>
    /// //根据车道位置输出玩家坐标
    /// </summary>
    /// <param name="playerTran"></param>
    /// <returns></returns>
	public Vector3 GetPlayerPosByLane(Transform playerTran,LaneType lane) {
		Vector3 targetPos = playerTran.position;
		targetPos.x = GetLanePos(lane);
		return targetPos;
	}
	public Vector3 GetPlayerPosByCurLane(Transform playerTran) {
		return GetPlayerPosByLane(playerTran,curLaneType);
	}
	public float GetPosXByCurLane() {
		return GetLanePos(curLaneType);
	}
	//判断物体在道上的哪个位置
	public LaneType GetItemLaneType(float itemPosX) {
		float centerPos = GetLanePos(LaneType.Center);
		// The center lane covers half a lane width on each side of its position; with center 0 and
		// width 1.8, x = 1.0 returns Right and x = 0.5 returns Center.
		if (itemPosX < centerPos - laneWidth / 2.0f) {
			return LaneType.Left;
		}
		if (itemPosX > centerPos + laneWidth / 2.0f) {
			return LaneType.Right;
		}
		return LaneType.Center;
    }
}
