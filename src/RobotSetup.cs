/*
 * Turns this object into a self-playing player at Start. Input is switched to simulated only. A
 * child RobotPlayer is created, wired to the lane, input and player controllers, and subscribed to
 * move-state changes. It is then initialised and given a kinematic trigger box that senses items
 * ahead.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(PlayerInputControllor))]
public class RobotSetup : MonoBehaviour
{
	private PlayerController m_playerController;

	private PlayerInputControllor m_playerInput;

	private PlayerLaneController m_laneController;

	private PlayerMoveController m_moveController;

	private RobotPlayer m_robotPlayer;

	private BoxCollider m_collider;

	/// <summary>
	/// The box is 10 wide, 5 high and 14 deep; its z also becomes rayLength.
	/// </summary>
	private Vector3 colliderSize = new Vector3(10, 5, 14);

	void Start()
	{
		m_playerController = GetComponent<PlayerController>();
		m_moveController = GetComponent<PlayerMoveController>();
		m_playerInput = GetComponent<PlayerInputControllor>();
		m_playerInput.simulateInput = true;
		m_playerInput.touchInput = false;
		m_playerInput.keyInput = false;
		m_laneController = GetComponent<PlayerLaneController>();
		GameObject go = new GameObject("RobotPlayer");
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		m_robotPlayer = go.AddComponent<RobotPlayer>();
		m_robotPlayer.m_laneController = m_laneController;
		m_robotPlayer.m_playerInput = m_playerInput;
		m_robotPlayer.m_playerController = m_playerController;
		m_robotPlayer.rayLength = colliderSize.z;

		// Removing the handler before adding it keeps it from being subscribed twice.
		m_moveController.moveStateChangeEvent -= m_robotPlayer.OnPlayerMoveStateChange;
		m_moveController.moveStateChangeEvent += m_robotPlayer.OnPlayerMoveStateChange;
		m_robotPlayer.Init();

		//add sensing collider
		m_collider = go.AddComponent<BoxCollider>();
		// Offsetting the centre by half the height and half the depth puts the box's back face at
		// the player, so it reaches 14 units forward.
		m_collider.center = new Vector3(0, colliderSize.y / 2, colliderSize.z / 2);
		m_collider.size = colliderSize;
		m_collider.isTrigger = true;

		//add rigidbody
		Rigidbody rb = go.AddComponent<Rigidbody>();
		// A kinematic rigidbody without gravity lets the trigger receive enter and exit events
		// while it follows its parent, not physics.
		rb.useGravity = false;
		rb.isKinematic = true; 
	}
}
