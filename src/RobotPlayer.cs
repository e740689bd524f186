/*
 * Drives a player automatically. A trigger volume collects nearby items into three per-lane lists
 * sorted by z. CheckLane marks each lane open or blocked from the items' handle codes. LateUpdate
 * casts a short ray ahead and, when it meets an obstacle, sets a simulated input: a lane change,
 * Up or Down. Init must run before any trigger event, because it creates the three lists that the
 * trigger handlers index. The death move state empties the lists and reopens every lane.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotPlayer : MonoBehaviour
{
	public PlayerController m_playerController;

	public PlayerInputControllor m_playerInput;

	public PlayerLaneController m_laneController;

	private ItemBase itemBase;

	/// <summary>
	/// One list per lane, indexed by (int)LaneType and filled by Init. Each list is kept in
	/// ascending z order, so the nearest item comes first.
	/// </summary>
	private List<List<ItemBase>> threeLaneItemList = new List<List<ItemBase>>();

	private const int laneCount = 3;

	/// <summary>
	/// 1 means the lane can be entered and 0 means it is blocked. The switch in LateUpdate reads
	/// index 0 as the left lane and 2 as the right.
	/// </summary>
	private int[] canGoLaneState = new int[laneCount];

	private Vector3 rayOffset = new Vector3(0, 0.5f, 0);

	private LaneType lt;

	private RaycastHit forwardHit;
	private RaycastHit leftHit;
	private RaycastHit rightHit;

	private LayerMask mask;

	private Transform m_trans;

	public float rayLength;

	/// <summary>
	/// Instance id of the last obstacle the forward ray reacted to. The same obstacle leads to at
	/// most one decision while it stays in front.
	/// </summary>
	private int preInstanceId;

	private ItemBase faceItem;

	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("ItemProp") || col.CompareTag("ItemObs")) {
			// The tagged collider may sit on a child object, so ItemBase is looked up on its
			// parents. Colliders with no ItemBase above them are ignored.
			itemBase = col.GetComponentInParent<ItemBase>();
			if (itemBase == null) {
				return;		
			}
			DealWithItemList("Add", itemBase);
			CheckLane();
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.CompareTag("ItemProp") || col.CompareTag("ItemObs")) {
			itemBase = col.GetComponentInParent<ItemBase>();
			if (itemBase == null) {
				return;		
			}
			// Removal also drops every listed entry whose GameObject has been deactivated, not
			// only the item that left.
			DealWithItemList("Remove", itemBase);
			CheckLane();
		}
	}

	public void OnPlayerMoveStateChange(PlayerMoveController.PlayerMoveState moveState)
	{
		if (moveState == PlayerMoveController.PlayerMoveState.Dead) {
			// Stale items from the finished run would otherwise keep lanes marked blocked.
			for (int i = 0; i < laneCount; i++) {
				threeLaneItemList[i].Clear();
			}
			canGoLaneState[0] = 1;
			canGoLaneState[1] = 1;
			canGoLaneState[2] = 1;
		}
	}

	void DealWithItemList(string handle, ItemBase item)
	{
		// The list is chosen from the item's x at the moment of the call, so the item is filed
		// under the lane it currently occupies.
		lt = m_laneController.GetItemLaneType(item.transform.position.x);
		List<ItemBase> curLaneItemList = threeLaneItemList[(int)lt];
		if (handle.CompareTo("Add") == 0) {
			if (curLaneItemList.Contains(item)) {
				return;
			}
			bool isInsert = false;
			// Insertion step: the item goes before the first entry with a larger z. For example, z
			// values 10 and 30 plus a new 20 give 10, 20, 30. An item whose z is not smaller than
			// any entry is appended at the end.
			for (int i = 0; i < curLaneItemList.Count; i++) {
				if (item.transform.position.z < curLaneItemList[i].transform.position.z) {
					curLaneItemList.Insert(i, item);
					isInsert = true;
					break;
				}
			}
			if (!isInsert) {
				curLaneItemList.Add(item);
			}
			return;
		}

		if (handle.CompareTo("Remove") == 0) {
			if (!curLaneItemList.Contains(item)) {
				return;
			}
			// The i-- after RemoveAt keeps the index on the element that slid into the removed
			// slot.
			for (int i = 0; i < curLaneItemList.Count; i++) {
				if (!curLaneItemList[i].gameObject.activeSelf || curLaneItemList[i] == item) {
					curLaneItemList.RemoveAt(i);
					i--;
				}
			}
			return;
		}
	}

	void CheckLane()
	{
		// No reassessment while laddering, so the lanes keep their previous states.
		if (LadderChangeSpeed.isLaddering) {
			return;
		}
		canGoLaneState[0] = 1;
		canGoLaneState[1] = 1;
		canGoLaneState[2] = 1;
		// Each lane is scanned nearest first. A code of exactly "0" is skipped, a second character
		// "0" blocks the lane, and a "5" ends the scan with the lane left open, so only the
		// nearest deciding item counts. For example, codes "0", "15", "10" leave the lane open.
		// Any other code needs at least two characters for Substring.
		for (int i = 0; i < laneCount; i++) {
			if (threeLaneItemList[i].Count == 0) {
				continue;
			}
			for (int j = 0; j < threeLaneItemList[i].Count; j++) {
				if (threeLaneItemList[i][j].handleCode.CompareTo("0") == 0) {
					continue;
				}
				if (threeLaneItemList[i][j].handleCode.Substring(1, 1).CompareTo("0") == 0) {
					canGoLaneState[i] = 0;
					break;
				}
				else if (threeLaneItemList[i][j].handleCode.Substring(1, 1).CompareTo("5") == 0) {
					break;
				}
			}
		}

		// A sum of 0 means every lane is blocked, and only a log is written. A sum of 3 means all
		// lanes are open, and a player on an outer lane is steered toward the center.
		if (canGoLaneState[0] + canGoLaneState[1] + canGoLaneState[2] == 0) {
			Debug.Log("我无路可走了啊。");
		}
		else if (canGoLaneState[0] + canGoLaneState[1] + canGoLaneState[2] == laneCount) {
			if (m_laneController.curLaneType == LaneType.Left) {
				m_playerInput.SimulatePlayerInput = PlayerInputType.Right;
			}
			else if (m_laneController.curLaneType == LaneType.Right) {
				m_playerInput.SimulatePlayerInput = PlayerInputType.Left;
			}	
		}
	}

	public void Init()
	{
		m_trans = transform;
		mask = 1 << LayerMask.NameToLayer("Item");
		for (int i = 0; i < laneCount; i++) {
			List<ItemBase> li = new List<ItemBase>();
			threeLaneItemList.Add(li);
		}
	}

	void LateUpdate()
	{
		if (LadderChangeSpeed.isLaddering) {
			return;
		}

		// The forward ray has a fixed length of 4 and is masked to the Item layer. It reacts only
		// to colliders tagged ItemObs.
		if (Physics.Raycast(m_trans.position + rayOffset, Vector3.forward, out forwardHit, 4, mask) && forwardHit.collider.CompareTag("ItemObs")) {
			faceItem = forwardHit.collider.GetComponentInParent<ItemBase>();
			if (faceItem.GetInstanceID() == preInstanceId) {
				return;
			}
			preInstanceId = faceItem.GetInstanceID();
			if (faceItem.handleCode.CompareTo("0") == 0) {
				return;
			}
			Debug.Log("Face " + faceItem.handleCode);
			// The current lane is blocked. Side rays of length 2 mark a neighbouring lane blocked
			// if an obstacle sits beside the player, then a free lane is chosen, preferring left
			// from the center.
			if (canGoLaneState[(int)m_laneController.curLaneType] == 0) {
				if (m_laneController.curLaneType != LaneType.Left && Physics.Raycast(m_trans.position + rayOffset, Vector3.left, out leftHit, 2, mask)) {
					if (leftHit.collider.CompareTag("ItemObs")) {
						Debug.Log("左边有野 ： " + leftHit.collider.transform.parent.name);
						canGoLaneState[(int)m_laneController.curLaneType - 1] = 0;
					}
				}
				if (m_laneController.curLaneType != LaneType.Right && Physics.Raycast(m_trans.position + rayOffset, Vector3.right, out rightHit, 2, mask)) {
					if (rightHit.collider.CompareTag("ItemObs")) {
						Debug.Log("右边有野 ： " + rightHit.collider.transform.parent.name);
						canGoLaneState[(int)m_laneController.curLaneType + 1] = 0;
					}
				}

				switch (m_laneController.curLaneType) {
				case LaneType.Center:
					if (canGoLaneState[0] == 1) {
						m_playerInput.SimulatePlayerInput = PlayerInputType.Left;
					}
					else {
						m_playerInput.SimulatePlayerInput = PlayerInputType.Right;
					}
					break;
				case LaneType.Left:
					if (canGoLaneState[1] == 1) {
						m_playerInput.SimulatePlayerInput = PlayerInputType.Right;
					}
					else {
						Debug.Log("我无路可走了啊。");
					}
					break;
				case LaneType.Right:
					if (canGoLaneState[1] == 1) {
						m_playerInput.SimulatePlayerInput = PlayerInputType.Left;
					}
					else {
						Debug.Log("我无路可走了啊。");
					}
					break;
				}
			}
			else {
				// The current lane is open, yet there is an obstacle ahead. A second character "3"
				// selects Down; any other code selects Up.
				if (faceItem.handleCode.Substring(1, 1).CompareTo("3") == 0) {
					m_playerInput.SimulatePlayerInput = PlayerInputType.Down;
					return;
				}
				m_playerInput.SimulatePlayerInput = PlayerInputType.Up;
			}
		}
	} 
}
