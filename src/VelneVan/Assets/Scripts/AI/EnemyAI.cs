/*
 * Gives the base enemy controller that subclasses such as the alchemist boss override. Awake
 * caches the character, its movement and the scene GameManager. The controller keeps an attack
 * target limited to enemies of the controlled character's faction, and CanAct gates behavior on
 * game state and stun or suspension. SearchForEnemies sweeps one ray back and forth ahead of the
 * character to pick the nearest visible enemy.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
	protected GameManager m_gameManager;

	protected Character m_attackTarget;
	protected Character m_character;      // Reference to the controlled character.
	protected Movement m_movement;                // Reference to the character's movement.

	private float m_currentSightAngle;

	public float m_sightRange = 100.0f;
	public float m_minSightAngle = -30.0f;
	public float m_maxSightAngle = 30.0f;

	private bool m_isInscreasingSweep = false;
	private float m_lastSweepChangeTime = 0;

	protected virtual void Awake()
	{
		// Setting up the references.
		m_character = GetComponent<Character>();
		m_movement = GetComponent<Movement>();
		// Needs an object tagged GameManager in the scene, because FindWithTag returns null
		// otherwise and this line throws.
		m_gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
	}

	protected virtual void Start() {

	}

	protected virtual void Update()
	{
		
	}

	public virtual Character GetAttackTarget() {
		return m_attackTarget;
	}

	public void ClearTarget() {
		m_attackTarget = null;
	}

	public virtual void SetAttackTarget(Character a_target) {
		// Null and non-enemy targets are ignored and the previous target is kept.
		if(a_target != null && FactionManager.IsEnemy(m_character, a_target)) {
			m_attackTarget = a_target;
		}
	}

	public virtual void OnTakeDamage(Character a_damageSource) {
		SetAttackTarget(a_damageSource);
		if(a_damageSource != null && m_character != null && a_damageSource is Character) {
			// Turns a non-boss character that is not in combat toward the attacker; Mathf.Sign
			// gives +1 when the source is level or to the right.
			if(!m_character.StateMachine.IsInCombat && !m_character.IsBoss) {
				m_character.Forward = (Character.ForwardDirection)(int)Mathf.Sign((a_damageSource.transform.position - transform.position).x);
			}
		}
	}

	public virtual void Transition() {

	}

	public bool HasTarget() {
		if(m_attackTarget == null || m_attackTarget.collider == null) {
			return false;
		}
		else if(!FactionManager.IsEnemy(m_character, m_attackTarget) || !(bool)m_attackTarget.GetComponent<CharacterController>() || !m_attackTarget.GetComponent<CharacterController>().enabled) {
			ClearTarget();
			return false;
		}
		return true;
	}

	public bool HasLeader() {
		if(m_character.Leader != null) {
			// Drops a leader whose collider is gone, so later checks fail at once.
			if(m_character.Leader.collider == null) {
				m_character.Leader = null;
				return false;
			}
			return true;
		}
		return false;
	}

	protected virtual bool CanAct()
	{
		return m_gameManager.State == GameManager.GameState.STATE_Active && m_character != null && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Suspended
			&& m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Stunned;
	}

	public virtual void StuckBehindCharacter(Character a_character) {

	}

	public virtual void BlockingAlly() {

	}

	/// <summary>
	/// Sets the target to be the first enemy found in the sweep range.
	/// Raycasts are done in even pattern left and right of the enemy to account for turning.
	/// </summary>
	/// <returns>True if a  target is found.</returns>
	protected virtual bool SearchForEnemies() {
		float currentTime = Time.realtimeSinceStartup;
		float sweepChangeTime = currentTime - m_lastSweepChangeTime;
		if(m_isInscreasingSweep) {
			// The LerpAngle factor reaches 1 after 0.5 s: with the defaults, 0.25 s into an
			// increasing sweep the angle is 0, midway from -30 to 30.
			m_currentSightAngle = Mathf.LerpAngle(m_minSightAngle, m_maxSightAngle, sweepChangeTime * 2.00f);
		}
		else {
			m_currentSightAngle = Mathf.LerpAngle(m_maxSightAngle, m_minSightAngle, sweepChangeTime * 2.00f);
		}
		// Reverses direction after each 0.5 s half-sweep; realtimeSinceStartup keeps the sweep
		// moving when game time is scaled.
		if(sweepChangeTime > 0.5f) {
			m_isInscreasingSweep = !m_isInscreasingSweep;
			m_lastSweepChangeTime = Time.realtimeSinceStartup;
		}
		
		// Rotates the facing direction about Z by the sweep angle, so the ray fans above and below
		// horizontal on the side the character faces.
		Vector3 directionSight = Quaternion.AngleAxis(m_currentSightAngle, Vector3.forward) * ((float)(int)m_character.Forward * Vector3.right);
		RaycastHit[] hits = Physics.RaycastAll(m_character.collider.bounds.center, directionSight, m_sightRange);
		
		//Sort list of hit rays by distance
		System.Array.Sort(hits, delegate(RaycastHit _hit1, RaycastHit _hit2) {
			return _hit1.distance.CompareTo(_hit2.distance);
		});
		int count = hits.Length;
		for(int i = 0; i < count; i++) {
			if(hits[i].transform.GetComponent<Character>() != null) {
				if(FactionManager.IsEnemy(m_character, hits[i].transform.GetComponent<Character>())) {
					SetAttackTarget(hits[i].transform.GetComponent<Character>());
					return true;
				}
			}
			else if(hits[i].transform.CompareTag("Seasonal")) {
				//obstruction detected cant attack target
				return false;
			}
		}
		return false;
	}
}
