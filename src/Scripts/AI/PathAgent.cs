/*
 * Steers a Character along a waypoint path by writing Movement inputs each time ExecutePath is
 * called. SetTarget asks Pathfinding for a list of nodes and keeps only the next one. ExecutePath
 * walks toward that node and lines up and fires jumps through a short call counter. It also lets
 * the character fall through one-way floors on drops, advances past reached or overtaken nodes,
 * and reports a blocking Character to the owner's EnemyAI. Waypoints, Character and Movement must
 * be assigned before SetTarget is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathAgent {
	private Waypoint[] m_waypoints;
	
	private Character m_character;
	
	private Movement m_movement;
	
	/// <summary>
	/// Current target node; null means no path, and later nodes are reached through Next.
	/// </summary>
	private LinkedListNode<Pathfinding.PathNode> m_nextPoint;
	
	private float m_aircontrolMove;
	
	private bool m_isJumpingUpOneWay;
	
	/// <summary>
	/// 0 when not jumping. It is set to 1 once lined up, raised to 2 on the next call, and the jump
	/// fires on the call after that.
	/// </summary>
	private int m_jumpCounter;
	private Character.ForwardDirection m_jumpDir;
	
	private float m_jumpAngle;

	/// <summary>
	/// Positions from the last two calls, used to detect being stuck; a z of +infinity means no
	/// sample yet.
	/// </summary>
	private Vector3 m_prevPrevPosition;

	private Vector3 m_prevPosition;

	public void SetTarget(Vector3 a_target) {
		// An empty path gives a null First, which the checks below tolerate.
		m_nextPoint = Pathfinding.GetPath(m_waypoints, m_character.transform.position, a_target, m_movement.m_jumpBoostModifier).First;
		if (BypassedWalkNode()) {
			m_nextPoint = m_nextPoint.Next;
		}
		// Drops the path when the target is nearer than the first node. Example: an agent 3 units
		// from the target and 5 from the node ends with HasPath false.
		if (m_nextPoint != null && Vector3.Distance(m_character.transform.position, a_target) < Vector3.Distance(m_character.transform.position, m_nextPoint.Value.Position)) {
			m_nextPoint = null;
		}

		m_prevPosition = new Vector3(0, 0, float.PositiveInfinity);
		m_prevPrevPosition = new Vector3(0, 0, float.PositiveInfinity);

		m_isJumpingUpOneWay = false;
		m_jumpCounter = 0;
	}
	
	public void ClearPath() {
		m_nextPoint = null;
	}
	
	public void ExecutePath() {
		if (m_movement.Controller == null || m_nextPoint == null)
			return;
		
		DrawDebugPath();
		
		// During the jump wind-up the character stands still, facing m_jumpDir.
		if (m_jumpCounter > 0) {
			m_movement.ForwardInput = 0f;
			m_character.Forward = m_jumpDir;
			
			if (m_jumpCounter == 2) {
				m_movement.m_jumpHeight = m_nextPoint.Value.JumpValue;
				m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
				// Jumps more than 20 degrees off vertical get a strong forward push; near-vertical
				// one-way jumps go straight up.
				if (!m_isJumpingUpOneWay && m_jumpAngle > 20) {
					m_movement.ForwardInput = 25f * (int)m_character.Forward;
				}
				
				m_jumpCounter = 0;
			}
			else {
				m_jumpCounter++;
			}
			return;
		}
		else {
			// In the air, the character keeps drifting only toward a node more than 1.2 units
			// ahead in its facing direction.
			if (!m_movement.Controller.isGrounded) {
				float xDist = m_nextPoint.Value.Position.x - m_character.transform.position.x;
				if (Mathf.Abs(xDist) > 1.2f && Mathf.Sign(xDist) == (int)m_character.Forward && !m_isJumpingUpOneWay) {
					m_movement.ForwardInput = 1f * (int)m_character.Forward;
				}
				else {
					m_movement.ForwardInput = 0f;
				}
				return;
			}
			else {
				if (m_character.transform.position.x < m_nextPoint.Value.Position.x) {
					m_character.Forward = Character.ForwardDirection.FORWARD_Right;
					m_movement.ForwardInput = 1f;
				}
				else {
					m_character.Forward = Character.ForwardDirection.FORWARD_Left;
					m_movement.ForwardInput = -1f;
				}
				
				// A regular jump stops, turns toward the node and starts the counter. A
				// straight-up jump keeps walking until it is within 0.5 units horizontally, then
				// zeroes ForwardForce and starts the counter.
				if (m_nextPoint != null && m_nextPoint.Value.Type == Pathfinding.PathNodeType.PATHNODE_Jump && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Jumping) {
					if (!m_isJumpingUpOneWay) {
						m_movement.ForwardInput = 0f;
						if (Mathf.Abs(m_character.transform.position.x - m_nextPoint.Value.Position.x) < 0.25f) {
						}
						else if (m_character.transform.position.x < m_nextPoint.Value.Position.x) {
							m_character.Forward = Character.ForwardDirection.FORWARD_Right;
							m_jumpDir = Character.ForwardDirection.FORWARD_Right;
						}
						else {
							m_character.Forward = Character.ForwardDirection.FORWARD_Left;
							m_jumpDir = Character.ForwardDirection.FORWARD_Left;
						}
						
						
						m_jumpCounter = 1;
					}
					else if (m_jumpCounter == 0) {
						if (Mathf.Abs(m_character.transform.position.x - m_nextPoint.Value.Position.x) < 0.5f) {
							m_movement.ForwardForce = 0f;
							m_jumpCounter = 1;
						}
					}
					return;
				}
				else if (m_nextPoint.Value.Type == Pathfinding.PathNodeType.PATHNODE_Drop) {
					RaycastHit hit;
					// On a drop node, a one-way platform within 0.5 units below stops colliding
					// with the controller, so the character falls through it.
					if (Physics.Raycast(m_character.transform.position, Vector3.down, out hit, 0.5f) && hit.transform.gameObject.CompareTag("OneWay")) {
						Physics.IgnoreCollision(m_movement.Controller, hit.transform.GetComponent<Collider>());
					}
				}
			}
		}
	
		// A node counts as reached within 2 units or once overtaken. CheckJumpVals runs before
		// advancing, so it measures the segment from the node just reached to the upcoming one.
		if (Vector3.Distance(m_character.transform.position, m_nextPoint.Value.Position) < 2 || BypassedWalkNode()) {
			CheckJumpVals();
			m_nextPoint = m_nextPoint.Next;
			while (BypassedWalkNode()) {
				m_nextPoint = m_nextPoint.Next;
			}
		}

		// Moving less than 0.1 units across two calls counts as stuck. A ray 2.5 collider widths
		// long, cast from inside the collider in the facing direction, reports every other
		// Character it hits to this character's EnemyAI. Clearing the history afterwards skips the
		// check on the next call.
		if (Vector3.Distance(m_prevPrevPosition, m_character.transform.position) < .1f) {
			Vector3 ray;
			if (m_character.Forward == Character.ForwardDirection.FORWARD_Right) {
				ray = new Vector3((m_character.collider.bounds.center.x + m_character.collider.bounds.min.x) / 2, m_character.collider.bounds.center.y, 0);
			}
			else {
				ray = new Vector3((m_character.collider.bounds.center.x + m_character.collider.bounds.max.x) / 2, m_character.collider.bounds.center.y, 0);
			}
			Debug.DrawRay (ray, new Vector3(2.5f * (int)m_character.Forward, 0), Color.magenta, .5f);
			RaycastHit[] hits = Physics.RaycastAll(ray, new Vector3((int)m_character.Forward, 0), m_character.collider.bounds.size.x * 2.5f);
			for (int i = hits.Length - 1; i >= 0; --i) {
				Character test = hits[i].transform.GetComponent<Character>();
				EnemyAI ai = m_character.GetComponent<EnemyAI>();
				if (test && test != m_character && ai) {
					ai.StuckBehindCharacter(test);
				}
			}
			m_prevPosition = new Vector3(0, 0, float.PositiveInfinity);
			m_prevPrevPosition = new Vector3(0, 0, float.PositiveInfinity);
		}
		m_prevPrevPosition = m_prevPosition;
		m_prevPosition = m_character.transform.position;
	}
	
	/// <summary>
	/// An angle under 10 degrees from straight up marks the upcoming jump as a vertical one-way
	/// jump; any other next node clears the flag. Example: a segment of (1, 5, 0) is about 11
	/// degrees, so it is not vertical.
	/// </summary>
	private void CheckJumpVals() {
		if (m_nextPoint != null && m_nextPoint.Next != null && m_nextPoint.Next.Value.Type == Pathfinding.PathNodeType.PATHNODE_Jump) {
			Vector3 difference = m_nextPoint.Next.Value.Waypoint.transform.position - m_nextPoint.Value.Waypoint.transform.position;
			m_jumpAngle = Vector3.Angle(difference.normalized, Vector3.up);
			if (m_jumpAngle < 10.0d) {
				m_isJumpingUpOneWay = true;
			}
			else {
				m_isJumpingUpOneWay = false;
			}
		}
		else {
			m_isJumpingUpOneWay = false;
		}
	}

	/// <summary>
	/// True when the next two nodes are both walk nodes and the character's x lies strictly between
	/// them, meaning the first was already passed. Example: nodes at x 2 and 6 with the character
	/// at x 4.
	/// </summary>
	public bool BypassedWalkNode() {
		if (m_nextPoint != null && m_nextPoint.Next != null && m_nextPoint.Value.Type == Pathfinding.PathNodeType.PATHNODE_Walk && m_nextPoint.Next.Value.Type == Pathfinding.PathNodeType.PATHNODE_Walk) {
			if ((m_nextPoint.Value.Position.x < m_character.transform.position.x && m_nextPoint.Next.Value.Position.x > m_character.transform.position.x) ||
				(m_nextPoint.Value.Position.x > m_character.transform.position.x && m_nextPoint.Next.Value.Position.x < m_character.transform.position.x)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Also true when no path remains.
	/// </summary>
	public bool PathIsWalkable() {
		for (LinkedListNode<Pathfinding.PathNode> node = m_nextPoint; node != null; node = node.Next) {
			if (node.Value.Type != Pathfinding.PathNodeType.PATHNODE_Walk) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Draws the remaining route in red for one frame, from the character through each node in
	/// turn.
	/// </summary>
	public void DrawDebugPath() {
		if (m_nextPoint == null) {
			return;
		}
		
		LinkedListNode<Pathfinding.PathNode> node = m_nextPoint;
		Vector3 startPos = m_character.transform.position;
		while (node != null) {
			Debug.DrawLine(startPos , node.Value.Position, Color.red);
			startPos = node.Value.Position;
			node = node.Next;
		}
	}

	public Waypoint[] Waypoints {
		get { return m_waypoints; }
		set { m_waypoints = value; }
	}
	
	public Character Character {
		get { return m_character; }
		set { m_character = value; }
	}
	
	public Movement Movement {
		get { return m_movement; }
		set { m_movement = value; }
	}
	
	public bool HasPath {
		get { return m_nextPoint != null; }
	}
}
