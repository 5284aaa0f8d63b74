/*
 * Drives a CharacterController-based character once per frame from a coroutine that steps through
 * a small Init, Setup, Move sequence. In Move, the character's current state picks a handler that
 * writes m_moveDirection, a velocity in units per second kept across frames. One-shot forces,
 * attack lift and rooting are then layered on, and the controller is moved by that velocity times
 * deltaTime. Other components steer movement through properties such as ForwardInput, LaunchForce
 * and Rooted, and through SetMagnetTarget. Several handlers also push state changes back into the
 * character's state machine, for example landing goes to Idle and leaving the ground goes to
 * AirIdle. Move speed, jump height, gravity and dash speed are recomputed on every call from the
 * base fields, plus weapon attachments and consumed spirits when spirit buffs are enabled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Awake reads the CharacterController and Init reads the Character, so both components must be on
/// the same object.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(Character))]
public class Movement : MonoBehaviour
{
	/// <summary>
	/// Only Init, Setup and Move are ever assigned here. Init repeats until a Character is found,
	/// Setup runs once, and Move then runs every frame.
	/// </summary>
	public enum MovementState
	{
		MOVEMENT_Invalid = 0,
		MOVEMENT_Init,
		MOVEMENT_Setup,
		MOVEMENT_Move,
		MOVEMENT_Max
	};
	/// <summary>
	/// Eight octants, chosen by SetMagnetTarget from the unit vector toward the target.
	/// InMagnetState uses the octant to tell when the pull has reached or passed the target point.
	/// </summary>
	public enum MagnetTargetDirection
	{
		DIRECTION_Up = 0,
		DIRECTION_UpRight,
		DIRECTION_Right,
		DIRECTION_DownRight,
		DIRECTION_Down,
		DIRECTION_DownLeft,
		DIRECTION_Left,
		DIRECTION_UpLeft
	}
	/// <summary>
	/// Snapshot of the current magnet pull. A null target or a null controller makes InMagnetState
	/// end the pull.
	/// </summary>
	public struct MagnetTarget
	{
		public Transform target;
		public MagnetTargetDirection direction;
		public CharacterController controller;
	}
	
	/// <summary>
	/// Seconds taken by the dash-speed tween back to the baseline speed.
	/// </summary>
	private const float DASH_SPEED_RECOVER_TIME = 1f;
	/// <summary>
	/// Seconds spent grounded on a OneWay or Seasonal surface during a magnet pull before the
	/// character is sent to Idle.
	/// </summary>
	private const float MAGNET_GROUNDED_TIME = 0.5f;
	/// <summary>
	/// Divisor in SlowDownSpeed. A smaller value removes horizontal speed faster.
	/// </summary>
	private const float SLOW_DOWN_SPEED = 0.111f;
	
	/// <summary>
	/// Tuning values in units per second. m_jumpHeight is used as the starting upward velocity, not
	/// as a height.
	/// </summary>
	public float m_moveSpeed = 10f;
	public float m_dashSpeed = 20f;
	public float m_gravity = 20f;
	public float m_jumpHeight = 35f;
	public float m_jumpBoostModifier = 65f;
	/// <summary>
	/// Divides both air acceleration and air deceleration per frame. m_antiBumpFactor is the
	/// downward share of the walking vector, scaled by move speed.
	/// </summary>
	public float m_airModifier = 20f;
	public float m_antiBumpFactor = 0.75f;
	public float m_magnetSpeed = 80f;
	
	/// <summary>
	/// Baseline speed captured in Setup. Dashes overwrite m_moveSpeed, and Move or the tween
	/// callback later restores it from this value.
	/// </summary>
	protected float m_unmodifiedMoveSpeed = 0f;
	protected float m_dashSpeedRecoverTimer = 0f;
	protected bool m_inDashRecover = false;
	protected MovementState m_state;
	protected Character m_character;
	protected CharacterController m_controller;
	/// <summary>
	/// Persistent velocity. Most handlers adjust it rather than replace it, so gravity builds up
	/// across frames while airborne.
	/// </summary>
	protected Vector3 m_moveDirection = Vector3.zero;
	/// <summary>
	/// Horizontal input set from outside. Only its sign and size matter, and it is compared against
	/// the facing direction in the air.
	/// </summary>
	protected float m_forwardInput = 0f;
	/// <summary>
	/// One-shot impulses. Move applies them after the state handler and then zeroes them, but only
	/// once they pass its thresholds.
	/// </summary>
	protected float m_forwardForce = 0f;
	protected float m_upForce = 0f;
	protected float m_attackLift = 0f;
	/// <summary>
	/// Read by Knockback every frame. Suspended and KnockbackOnAss zero it.
	/// </summary>
	protected Vector3 m_launchForce = Vector3.zero;
	protected Vector3 m_airDashTarget = Vector3.zero;
	protected float m_moveSpeedModifier = 1f;
	protected bool m_canRotateFreely = false;
	protected bool m_canWalk = true;
	protected bool m_allowJump = true;
	
	/// <summary>
	/// m_jumpTimer counts seconds since the last jump started and feeds the jump boost. m_canJump
	/// is re-armed on the ground and when a jump ends.
	/// </summary>
	protected bool m_jumpBoosting = false;
	protected bool m_canJump = false;
	protected float m_jumpTimer = 0f;
	/// <summary>
	/// The live wing particle object created by JumpParticle, parented to this transform.
	/// </summary>
	protected GameObject m_jumpWings = null;
	
	protected Transform m_powerFollowTarget = null;
	protected MagnetTarget m_magnetTarget;
	/// <summary>
	/// While true, the air combat and power swing handlers hold the character still in mid-air with
	/// no gravity.
	/// </summary>
	protected bool m_shouldStayInAirCombat = false;
	protected bool m_rooted = false;
	/// <summary>
	/// False during a dash and true from its first cooldown frame. This makes the recovery tween
	/// start only once per dash.
	/// </summary>
	protected bool m_doneDashing = false;
	/// <summary>
	/// Reset by SetMagnetTarget and advanced in OnControllerColliderHit.
	/// </summary>
	protected float m_magnetGroundedTimer = 0f;

	private void Awake()
	{
		// Starting in Init makes the first coroutine step look up the Character before any
		// movement runs.
		m_state = MovementState.MOVEMENT_Init;
		m_controller = GetComponent<CharacterController>();
		m_canRotateFreely = false;
	}	

	//Called when component becomes active
	//Used instead of Start() because this script can be reenabled, but we don't want to run Start() again if diabled and reenabled.
	public void OnEnable()
	{
		// Stopping by name before starting keeps a re-enable from running two DoMovement loops.
		// m_state persists, so a re-enabled component resumes at Move without running Setup again.
		StopCoroutine("DoMovement");
		StartCoroutine("DoMovement");
	}

	/// <summary>
	/// One step per frame. LockZMovement runs after every step, whatever the state, including Init.
	/// </summary>
	IEnumerator DoMovement()
	{
		while(true)
		{
			switch(m_state)
			{
			case MovementState.MOVEMENT_Init:
				Init();
				break;
			case MovementState.MOVEMENT_Setup:
				Setup();
				break;
			case MovementState.MOVEMENT_Move:
				Move();
				break;
			}
			LockZMovement();
			
			yield return null;
		}
	}
	
	//Get the Character. Validate it.
	protected virtual void Init()
	{
		m_character = GetComponent<Character>();
		
		if(m_character == null)
		{
			return;
		}
		m_state = MovementState.MOVEMENT_Setup;
	}
	
	//Initialize variables
	private void Setup()
	{
		m_moveDirection = Vector3.zero;
		m_unmodifiedMoveSpeed = m_moveSpeed;
		m_dashSpeedRecoverTimer = 0f;
		m_inDashRecover = false;
		m_forwardInput = 0f;
		m_forwardForce = 0f;
		m_upForce = 0f;
		m_attackLift = 0f;
		m_launchForce = Vector3.zero;
		m_airDashTarget = Vector3.zero;
		m_canWalk = true;
		m_allowJump = true;
		m_jumpBoosting = false;
		m_canJump = false;
		m_jumpTimer = 0f;
		m_jumpWings = null;
		m_state = MovementState.MOVEMENT_Move;
		
		m_moveSpeedModifier = 1f;
		m_shouldStayInAirCombat = false;
		m_rooted = false;
		m_doneDashing = false;
	}
	
	//Forces rotation to match facing direction
	//Determines current move speed.
	//Applies movement input depending on the current action the character is doing.
	//All calculation of movement is done then the controller actually moves the character during update.
	private void Move()
	{
		// Forward is cast to an int and multiplied by Vector3.right. The sign picks a +x or -x
		// facing, and a value of 0 gives a zero vector, so the rotation is left alone instead of
		// being set from an invalid look direction.
		if(!m_canRotateFreely && (Vector3.right * (int)m_character.Forward) != Vector3.zero)
		{
			Quaternion newRotation = new Quaternion();
			newRotation.SetLookRotation(Vector3.right * (int)m_character.Forward);
			m_character.transform.rotation = newRotation;
		}
		// Touching the ground restores the jump and resets the jump count. The dash count is reset
		// only when not dashing, so a ground dash does not refresh itself mid-dash.
		if(m_controller.isGrounded)
		{
			m_canJump = true;
			m_character.CurrentJumpNum = 0;
			if(!m_character.StateMachine.IsDashing)
			{
				m_character.CurrentDashNum = 0;
			}
		}
		// This is skipped only while a dash has finished and its recovery tween is still running,
		// so DashRecoverCallback owns m_moveSpeed then. On any other non-dashing frame the speed
		// snaps back to baseline.
		if(!m_doneDashing || !m_inDashRecover)
		{
			if(!m_character.StateMachine.IsDashing &&
				m_moveSpeed != m_unmodifiedMoveSpeed)
			{
				m_moveSpeed = m_unmodifiedMoveSpeed;
			}
		}
		// Any state not listed, such as Idle or Walking, falls through to GroundMovement. Disabled
		// returns early, skipping the forces and the controller move, so queued one-shot forces
		// stay pending.
		switch(m_character.StateMachine.CurrentState)
		{
		case CharacterStateMachine.CharacterState.STATE_Disabled:
			m_moveDirection = Vector3.zero;
			return;
		case CharacterStateMachine.CharacterState.STATE_Knockback:
			Knockback();
			break;
		case CharacterStateMachine.CharacterState.STATE_KnockbackOnAss:
			KnockbackOnAss();
			break;
		case CharacterStateMachine.CharacterState.STATE_KnockbackRecover:
			KnockbackRecover();
			break;
		case CharacterStateMachine.CharacterState.STATE_Jumping:
			Jumping();
			break;
		case CharacterStateMachine.CharacterState.STATE_AirIdle:
			AirMovement();
			break;
		case CharacterStateMachine.CharacterState.STATE_DashingLeft:
			DashLeft();
			break;
		case CharacterStateMachine.CharacterState.STATE_DashingRight:
			DashRight();
			break;
		case CharacterStateMachine.CharacterState.STATE_DashingCooldown:
			DashCooldown();
			break;
		case CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack:
		case CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack:
		case CharacterStateMachine.CharacterState.STATE_MeleePostSwingAttack:
		case CharacterStateMachine.CharacterState.STATE_MeleeTwoPreSwingAttack:
		case CharacterStateMachine.CharacterState.STATE_MeleeTwoSingleAttack:
		case CharacterStateMachine.CharacterState.STATE_MeleeTwoPostSwingAttack:
		case CharacterStateMachine.CharacterState.STATE_MeleeThreePreSwingAttack:
		case CharacterStateMachine.CharacterState.STATE_MeleeThreeSingleAttack:
		case CharacterStateMachine.CharacterState.STATE_MeleeThreePostSwingAttack:
		case CharacterStateMachine.CharacterState.STATE_DashAttackPreDash:
		case CharacterStateMachine.CharacterState.STATE_DashAttackPostDash:
		case CharacterStateMachine.CharacterState.STATE_MeleeComboOne:
		case CharacterStateMachine.CharacterState.STATE_MeleeComboTwo:
		case CharacterStateMachine.CharacterState.STATE_MeleeComboThree:
		case CharacterStateMachine.CharacterState.STATE_MeleeComboFour:
		case CharacterStateMachine.CharacterState.STATE_MeleeComboFive:
		case CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryOne:
		case CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryTwo:
		case CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryThree:
		case CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryFour:
		case CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryFive:
		case CharacterStateMachine.CharacterState.STATE_MeleePostComboRecover:
			InCombat();
			break;
		case CharacterStateMachine.CharacterState.STATE_DashAttack:
			DashAttack();
			break;
		case CharacterStateMachine.CharacterState.STATE_MeleePowerSwingUp:
		case CharacterStateMachine.CharacterState.STATE_MeleePowerSwingDown:
		case CharacterStateMachine.CharacterState.STATE_MeleePowerSwingMandatoryRecovery:
			InPowerSwing();
			break;
		case CharacterStateMachine.CharacterState.STATE_SpellStance:
		case CharacterStateMachine.CharacterState.STATE_SpellCast:
			InSpellState();
			break;
		case CharacterStateMachine.CharacterState.STATE_Hit:
			Hit();
			break;
		case CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne:
		case CharacterStateMachine.CharacterState.STATE_MeleeAirComboTwo:
		case CharacterStateMachine.CharacterState.STATE_MeleeAirComboThree:
		case CharacterStateMachine.CharacterState.STATE_MeleeAirComboFour:
		case CharacterStateMachine.CharacterState.STATE_MeleeAirComboFive:
		case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryOne:
		case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryTwo:
		case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryThree:
		case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFour:
		case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFive:
			InAirCombat();
			break;
		case CharacterStateMachine.CharacterState.STATE_Suspended:
			Suspended();
			break;
		case CharacterStateMachine.CharacterState.STATE_Stunned:
			Stunned();
			break;
		case CharacterStateMachine.CharacterState.STATE_Death:
			Death();
			break;
		case CharacterStateMachine.CharacterState.STATE_RoomTransition:
			InRoomTransition();
			break;
		case CharacterStateMachine.CharacterState.STATE_Hide:
		case CharacterStateMachine.CharacterState.STATE_Unhide:
		case CharacterStateMachine.CharacterState.STATE_CustomAnimation:
			// These states leave m_moveDirection untouched, so the last velocity keeps being
			// applied each frame.
			break;
		case CharacterStateMachine.CharacterState.STATE_Parry:
		case CharacterStateMachine.CharacterState.STATE_ParryRecover:
			InParryState();
			break;
		case CharacterStateMachine.CharacterState.STATE_ParryCounter:
			InParryCounterState();
			break;
		case CharacterStateMachine.CharacterState.STATE_MeleeMagnet:
			InMagnetState();
			break;
		case CharacterStateMachine.CharacterState.STATE_UseItem:
		case CharacterStateMachine.CharacterState.STATE_UseItemRecover:
			InUseItemState();
			break;
		default:
			GroundMovement();
			break;
		}
		// A one-shot force replaces that axis for this frame only. For example, UpForce 15 sets y
		// to 15 and is cleared. Values of 0.2 or less are neither applied nor cleared.
		if(Mathf.Abs(m_upForce) > 0.2f)
		{
			m_moveDirection.y = m_upForce;
			m_upForce = 0f;
		}
		if(Mathf.Abs(m_forwardForce) > 0.2f)
		{
			m_moveDirection.x = m_forwardForce;
			m_forwardForce = 0f;
		}
		// Lift is added and the result capped at 35: y of -5 with lift 12 gives 7, and y of 30
		// with lift 12 gives 35. Lift of zero or less is ignored and not cleared.
		if(m_attackLift > 0f)
		{
			m_moveDirection.y = Mathf.Min(35f, m_moveDirection.y + m_attackLift);
			m_attackLift = 0f;
		}
		// Zeroing the velocity stops it from building up while rooted, and the controller move
		// below is also skipped.
		if(m_rooted)
		{
			m_moveDirection = Vector3.zero;
		}
		if(m_controller.enabled && !m_rooted)
		{
			// Velocity is per second, so scaling by deltaTime turns it into this frame's
			// displacement. Collisions during this call trigger OnControllerColliderHit.
			m_controller.Move(m_moveDirection * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// The aim point is just outside the target's near side, offset by 10% of the weapon range, at
	/// the target's centre height. For example, a bounds min.x of 10 and a range of 20 put the aim
	/// x at 8. The pull ends once the character is past the aim point in its octant or within half
	/// the weapon range of it.
	/// </summary>
	private void InMagnetState()
	{
		if(m_magnetTarget.target != null && m_magnetTarget.controller != null)
		{
			Vector3 targetPosition = Vector3.zero;
			if(m_magnetTarget.target.position.x - transform.position.x > 0f)
			{
				targetPosition = new Vector3(m_magnetTarget.controller.bounds.min.x - (m_character.EquippedMeleeWeapon.Range * 0.1f), m_magnetTarget.controller.bounds.center.y, 0f);
				m_character.Forward = Character.ForwardDirection.FORWARD_Right;
			}
			else
			{
				targetPosition = new Vector3(m_magnetTarget.controller.bounds.max.x + (m_character.EquippedMeleeWeapon.Range * 0.1f), m_magnetTarget.controller.bounds.center.y, 0f);
				m_character.Forward = Character.ForwardDirection.FORWARD_Left;
			}
			// Each octant checks only the axes it moves along. For example, Up ends once the
			// character's centre is at or above the aim height, whatever its x.
			if(((m_magnetTarget.direction == MagnetTargetDirection.DIRECTION_Up) && (m_controller.bounds.center.y >= targetPosition.y)) ||
				((m_magnetTarget.direction == MagnetTargetDirection.DIRECTION_UpRight) && ((m_controller.bounds.center.y >= targetPosition.y) && (m_controller.bounds.center.x >= targetPosition.x))) ||
				((m_magnetTarget.direction == MagnetTargetDirection.DIRECTION_UpLeft) && ((m_controller.bounds.center.y >= targetPosition.y) && (m_controller.bounds.center.x <= targetPosition.x))) ||
				((m_magnetTarget.direction == MagnetTargetDirection.DIRECTION_Right) && (m_controller.bounds.center.x >= targetPosition.x)) ||
				((m_magnetTarget.direction == MagnetTargetDirection.DIRECTION_DownRight) && ((m_controller.bounds.center.y <= targetPosition.y) && (m_controller.bounds.center.x >= targetPosition.x))) ||
				((m_magnetTarget.direction == MagnetTargetDirection.DIRECTION_Left) && (m_controller.bounds.center.x <= targetPosition.x)) ||
				((m_magnetTarget.direction == MagnetTargetDirection.DIRECTION_DownLeft) && ((m_controller.bounds.center.y <= targetPosition.y) && (m_controller.bounds.center.x <= targetPosition.x))) ||
				((m_magnetTarget.direction == MagnetTargetDirection.DIRECTION_Down) && (m_controller.bounds.center.y <= targetPosition.y)) ||
				(Vector3.Distance(m_controller.bounds.center, targetPosition) <= m_character.EquippedMeleeWeapon.Range * 0.5f))
			{
				m_magnetTarget.target = null;
				m_magnetTarget.controller = null;
				m_moveDirection = Vector3.zero;
				m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_AirIdle);
			}
			else
			{
				// Flying straight at the aim point at m_magnetSpeed, for example 80 units per
				// second, with z cleared and no gravity.
				Vector3 direction = (targetPosition - m_controller.bounds.center).normalized;
				m_moveDirection.x = direction.x;
				m_moveDirection.y = direction.y;
				m_moveDirection.z = 0f;
				m_moveDirection *= m_magnetSpeed;
			}
		}
		else
		{
			// A missing target or controller, for example a shielded target, drops the pull and
			// returns the character to AirIdle.
			m_magnetTarget.target = null;
			m_magnetTarget.controller = null;
			m_moveDirection = Vector3.zero;
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_AirIdle);
		}
	}
	
	private void InParryState()
	{
		// Removes deltaTime/0.111 of x each frame: at 60 fps about 15%, so 10 becomes 8.5. When
		// deltaTime reaches 0.111 the step covers all of x and MoveTowards stops at 0.
		m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, Mathf.Abs(m_moveDirection.x) * SlowDownSpeed());
		if(m_controller.isGrounded)
		{
			// On the ground, y is reset to one frame of gravity instead of accumulating. This
			// keeps a small downward push toward the ground.
			m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
		}
		else
		{
			m_moveDirection.y -= GetGravity() * Time.deltaTime;
		}
	}
	
	private void InParryCounterState()
	{
		m_moveDirection = Vector3.zero;
	}
	
	private void InSpellState()
	{
		m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, Mathf.Abs(m_moveDirection.x) * SlowDownSpeed());
		// A slowed spell-stance descent pins y to one frame of gravity each frame, giving a slow
		// constant fall instead of an accelerating one.
		if(m_character.GetSlowedSpellStanceDescent() || m_controller.isGrounded)
		{
			m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
		}
		else
		{
			m_moveDirection.y -= GetGravity() * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Ground combat brakes sliding and keeps the ground push. Airborne combat defers to
	/// InAirCombat, which can end the attack on landing.
	/// </summary>
	protected virtual void InCombat()
	{
		if(!m_controller.isGrounded)
		{
			InAirCombat();
		}
		else
		{
			m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, Mathf.Abs(m_moveDirection.x) * SlowDownSpeed());
			m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
		}
	}	

	protected virtual void DashAttack()
	{
		// Dash speed times the modifier, doubled when GetTotalDashSpeed is true: 20 × 1 × 2 gives
		// 40. Velocity is replaced each frame along the facing direction with y at 0, so no
		// gravity acts during the attack.
		float burstSpeed = GetDashSpeed() * m_moveSpeedModifier;
		if(m_character.GetTotalDashSpeed())
		{
			burstSpeed *= 2f;
		}
		m_moveDirection = Vector3.right * (int)m_character.Forward * burstSpeed;
	}
	
	/*
	 * Locks lateral movement unless player is pressing movement buttons.
	 * If the player is holding in the direction they face, air acceleration is divided by the air modifier
	 * and the horizontal movement increased, but still capped by the move speed.
	 * Otherwise the horizontal movement is slowed by a fraction set by the air modifier.
	 */
	private void InAirCombat()
	{
		if(m_controller.isGrounded)
		{
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
			m_character.StopAttacks();
		}
		else
		{
			if(m_shouldStayInAirCombat)
			{
				m_forwardInput = 0f;
				m_moveDirection = Vector3.zero;
			}
			else
			{
				if(m_character.Forward == Character.ForwardDirection.FORWARD_Right && m_forwardInput > 0f)
				{
					m_moveDirection.x += m_forwardInput * (GetMoveSpeed() * m_moveSpeedModifier) / m_airModifier;
					m_moveDirection.x = Mathf.Min(GetMoveSpeed() * m_moveSpeedModifier, m_moveDirection.x);//acceptably cap speed
				}
				else if(m_character.Forward == Character.ForwardDirection.FORWARD_Left && m_forwardInput < 0f)
				{
					m_moveDirection.x += m_forwardInput * (GetMoveSpeed() * m_moveSpeedModifier) / m_airModifier;
					m_moveDirection.x = Mathf.Max(-(GetMoveSpeed() * m_moveSpeedModifier), m_moveDirection.x);//acceptably cap speed because Force is being used
				}
				else
				{
					float incrementalDeceleration = (Mathf.Abs(m_moveDirection.x)) / m_airModifier;
					m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, incrementalDeceleration);
				}
				m_moveDirection.y -= GetGravity() * Time.deltaTime;	
			}
		}
	}
	
	/// <summary>
	/// Same air handling as InAirCombat, but landing does not change state. Instead x stops and y
	/// is pinned to the ground push.
	/// </summary>
	private void InPowerSwing()
	{
		if(m_shouldStayInAirCombat)
		{
			m_forwardInput = 0f;
			m_moveDirection = Vector3.zero;
		}
		else
		{
			if(m_controller.isGrounded)
			{
				m_moveDirection.x = 0f;
				m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
			}
			else
			{
				if(m_character.Forward == Character.ForwardDirection.FORWARD_Right && m_forwardInput > 0f)
				{
					m_moveDirection.x += m_forwardInput * (GetMoveSpeed() * m_moveSpeedModifier) / m_airModifier;
					m_moveDirection.x = Mathf.Min(GetMoveSpeed() * m_moveSpeedModifier, m_moveDirection.x);//acceptably cap speed
				}
				else if(m_character.Forward == Character.ForwardDirection.FORWARD_Left && m_forwardInput < 0f)
				{
					m_moveDirection.x += m_forwardInput * (GetMoveSpeed() * m_moveSpeedModifier) / m_airModifier;
					m_moveDirection.x = Mathf.Max(-(GetMoveSpeed() * m_moveSpeedModifier), m_moveDirection.x);//acceptably cap speed because Force is being used
				}
				else
				{
					float incrementalDeceleration = (Mathf.Abs(m_moveDirection.x)) / m_airModifier;
					m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, incrementalDeceleration);
				}
				m_moveDirection.y -= GetGravity() * Time.deltaTime;	
			}
		}
	}
	
	private void Hit()
	{
		// Clearing recovery lets Move restore the baseline speed on the next non-dashing frame.
		m_inDashRecover = false;
		m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, Mathf.Abs(m_moveDirection.x) * SlowDownSpeed());
		if(m_character.Archetype == Character.CharacterArchetype.TYPE_Player)
		{
			if(m_controller.isGrounded)
			{
				m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
			}
			else
			{
				m_moveDirection.y -= GetGravity() * Time.deltaTime;
			}
		}
		else
		{
			// Non-player characters hang in place vertically while hit. Players keep falling.
			m_moveDirection.y = 0f;
		}
	}
	
	/// <summary>
	/// Always moves left, whatever the facing. m_moveSpeed is raised to dash speed only when facing
	/// left, so GetMoveSpeed reflects a forward dash. y is zeroed, so there is no gravity mid-dash.
	/// </summary>
	private void DashLeft()
	{
		m_doneDashing = false;
		if(m_character.Forward == Character.ForwardDirection.FORWARD_Left)
		{
			m_moveSpeed = GetDashSpeed();
		}
		float burstSpeed = GetDashSpeed() * m_moveSpeedModifier;
		if(m_character.GetTotalDashSpeed())
		{
			burstSpeed *= 2f;
		}
		m_moveDirection = Vector3.left * burstSpeed;
	}
	
	/// <summary>
	/// Mirror of DashLeft toward +x.
	/// </summary>
	private void DashRight()
	{
		m_doneDashing = false;
		if(m_character.Forward == Character.ForwardDirection.FORWARD_Right)
		{
			m_moveSpeed = GetDashSpeed();
		}
		float burstSpeed = GetDashSpeed() * m_moveSpeedModifier;
		if(m_character.GetTotalDashSpeed())
		{
			burstSpeed *= 2f;
		}
		m_moveDirection = Vector3.right * burstSpeed;
	}
	
	private void DashCooldown()
	{
		if(!m_doneDashing)
		{
			// Runs only on the first cooldown frame of each dash. It tweens from the current dash
			// speed down to baseline over DASH_SPEED_RECOVER_TIME with ease-out, feeding
			// DashRecoverCallback.
			iTween.ValueTo(gameObject, iTween.Hash("from", GetDashSpeed(),
												"to", m_unmodifiedMoveSpeed,
												"time", DASH_SPEED_RECOVER_TIME,
												"onupdatetarget", gameObject,
												"onupdate", "DashRecoverCallback",
												"easetype", iTween.EaseType.easeOutQuad));
		}
		m_doneDashing = true;
		m_inDashRecover = true;
		m_dashSpeedRecoverTimer = 0f;
		// Every cooldown frame halts the character and drops input, with no gravity.
		m_moveDirection = Vector3.zero;
		m_forwardInput = 0f;
	}
	
	//The tween callback that recovers the dash speed
	private void DashRecoverCallback(float a_newValue)
	{
		m_moveSpeed = a_newValue;
		if(m_moveSpeed <= m_unmodifiedMoveSpeed)
		{
			m_moveSpeed = m_unmodifiedMoveSpeed;
			m_inDashRecover = false;
		}
	}
	
	/// <summary>
	/// Holds the character fixed and discards any pending launch.
	/// </summary>
	private void Suspended()
	{
		m_launchForce = Vector3.zero;
		m_moveDirection = Vector3.zero;
	}
	
	private void Knockback()
	{
		// x and y are restarted from m_launchForce every frame, so gravity here removes only one
		// frame's worth. The path changes only if LaunchForce is set from outside.
		m_moveDirection.x = m_launchForce.x;
		m_moveDirection.y = m_launchForce.y;
		if(!m_controller.isGrounded)
		{
			m_moveDirection.y -= GetGravity() * Time.deltaTime;
		}
	}
	
	private void KnockbackOnAss()
	{
		m_launchForce = Vector3.zero;
		// Slides to a stop losing 1% of x per frame, for example 10 to 9.9, while the launch is
		// cleared.
		float incrementalDeceleration = (Mathf.Abs(m_moveDirection.x)) / 100f;
		m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, incrementalDeceleration);
		if(m_controller.isGrounded)
		{
			m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
		}
		else
		{
			m_moveDirection.y -= GetGravity() * Time.deltaTime;
		}
	}
	
	private void KnockbackRecover()
	{
		// Horizontal motion stops while gravity and the ground push continue. Stunned and
		// InRoomTransition do the same.
		m_moveDirection.x = 0f;
		if(m_controller.isGrounded)
		{
			m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
		}
		else
		{
			m_moveDirection.y -= GetGravity() * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Three branches. A fresh jump needs m_canJump, AllowJump, jumps remaining and no boost. A
	/// boost raises the jump while JumpBoosting holds. Otherwise the jump ends in Idle or AirIdle
	/// and the jump is re-armed. Air input and gravity follow in every branch.
	/// </summary>
	private void Jumping()
	{
		if(m_character == null)
		{
			return;
		}
		m_jumpTimer += Time.deltaTime;
		if(m_canJump && m_allowJump && m_character.CurrentJumpNum < m_character.GetTotalJumps() && !m_jumpBoosting)
		{
			if(m_character.CurrentJumpNum > 0)
			{
				// Counts at most one Flight source among weapon attachments and at most one among
				// consumed spirits, because each loop breaks on its first match, so the count is 0
				// to 2.
				int extraJumps = 0;
				if(m_character.SpiritBuffsEnabled)
				{
					foreach(WeaponAttachment a in m_character.EquippedMeleeWeapon.Attachments)
					{
						if(a.Type == WeaponAttachment.AttachmentType.ATTACHMENT_Flight)
						{
							extraJumps++;
							break;
						}
					}
					foreach(Spirit s in m_character.ConsumedSpirits)
					{
						if(s.Attachment.Type == WeaponAttachment.AttachmentType.ATTACHMENT_Flight)
						{
							extraJumps++;
							break;
						}
					}
				}
				// With no Flight source, the wing effect plays from the second jump onward. With
				// one source, it plays from the third.
				if(m_character.CurrentJumpNum >= 1 + extraJumps)
				{
					// Stops and destroys a running effect first, so only one wing object exists at
					// a time.
					if(m_jumpWings != null)
					{
						StopCoroutine("JumpParticle");
						Destroy(m_jumpWings);
					}
					StartCoroutine("JumpParticle");
				}
			}
			m_character.CurrentJumpNum++;
			m_moveDirection.y = GetJumpHeight(); 
			m_canJump = false;
			m_jumpTimer = 0f;
		}
		else if(m_jumpBoosting && m_allowJump)
		{
			// Boosted velocity grows with time since the jump started: 35 + 0.2 × 65 gives 48
			// after 0.2 seconds.
			m_moveDirection.y = GetJumpHeight() + m_jumpTimer * m_jumpBoostModifier;
		}
		else
		{
			if(m_controller.isGrounded)
			{
				m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
			}
			else
			{
				m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_AirIdle);
			}
			m_canJump = true;
			m_jumpTimer = 0f;
		}
		
		//Air input
		if(m_character.Forward == Character.ForwardDirection.FORWARD_Right && m_forwardInput > 0f)
		{
			m_moveDirection.x += m_forwardInput * (GetMoveSpeed() * m_moveSpeedModifier) / m_airModifier;
			m_moveDirection.x = Mathf.Min(GetMoveSpeed() * m_moveSpeedModifier, m_moveDirection.x);
		}
		else if(m_character.Forward == Character.ForwardDirection.FORWARD_Left && m_forwardInput < 0f)
		{
			m_moveDirection.x += m_forwardInput * (GetMoveSpeed() * m_moveSpeedModifier) / m_airModifier;
			m_moveDirection.x = Mathf.Max(-(GetMoveSpeed() * m_moveSpeedModifier), m_moveDirection.x);
		}
		else
		{
			float incrementalDeceleration = (Mathf.Abs(m_moveDirection.x)) / m_airModifier;
			m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, incrementalDeceleration);
		}
		 
		//Apply gravity
		m_moveDirection.y -= GetGravity() * Time.deltaTime;
	}
	
	/*
	 * Locks lateral movement unless player is pressing movement buttons.
	 * If the player is holding in the direction they face, air acceleration is divided by the air modifier
	 * and the horizontal movement increased, but still capped by the move speed.
	 * Otherwise the horizontal movement is slowed by a fraction set by the air modifier.
	 */
	protected virtual void AirMovement()
	{
		// A walk-off counts as the first jump, so only the remaining extra jumps are available in
		// the air.
		if(m_character.CurrentJumpNum == 0)
		{
			m_character.CurrentJumpNum = 1;
		}
		if(m_character.Forward == Character.ForwardDirection.FORWARD_Right && m_forwardInput > 0f)
		{
			m_moveDirection.x += m_forwardInput * (GetMoveSpeed() * m_moveSpeedModifier) / m_airModifier;
			m_moveDirection.x = Mathf.Min(GetMoveSpeed() * m_moveSpeedModifier, m_moveDirection.x);
		}
		else if(m_character.Forward == Character.ForwardDirection.FORWARD_Left && m_forwardInput < 0f)
		{
			m_moveDirection.x += m_forwardInput * (GetMoveSpeed() * m_moveSpeedModifier) / m_airModifier;
			m_moveDirection.x = Mathf.Max(-(GetMoveSpeed() * m_moveSpeedModifier), m_moveDirection.x);
		}
		else
		{
			float incrementalDeceleration = (Mathf.Abs(m_moveDirection.x)) / m_airModifier;
			m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, incrementalDeceleration);
		}
		if(m_controller.isGrounded)
		{
			// On landing the state changes, but this frame's gravity is still applied below.
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
		}
		m_moveDirection.y -= GetGravity() * Time.deltaTime;
	}
	
	protected virtual void GroundMovement()
	{
		// Leaving the ground switches to AirIdle without touching velocity this frame, so
		// AirMovement picks up from it.
		if(!m_controller.isGrounded)
		{
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_AirIdle);
			return;
		}
		// Ground input
		if(Mathf.Abs(m_forwardInput) > 0f && m_canWalk)
		{
			if(m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Walking)
			{
				m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Walking);
			}
			// Walking with input 1 at speed 10 gives (10, -7.5). After gravity of 20 at 60 fps, y
			// is about -7.83. The downward share keeps the controller pressed against the ground.
			m_moveDirection = new Vector3(m_forwardInput, -m_antiBumpFactor, 0f);
			m_moveDirection *= GetMoveSpeed() * m_moveSpeedModifier;
		}
		else
		{
			if(m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Idle)
			{
				m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
			}
			// No input, or walking blocked by CanWalk, stops the character dead and moves it to
			// Idle.
			m_moveDirection = Vector3.zero;
		}
		
		// Apply gravity
		m_moveDirection.y -= GetGravity() * Time.deltaTime;
	}
	
	private void Stunned()
	{
		m_moveDirection.x = 0f;
		if(m_controller.isGrounded)
		{
			m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
		}
		else
		{
			m_moveDirection.y -= GetGravity() * Time.deltaTime;
		}
	}
	
	private void Death()
	{
		// Brakes the same way as InParryState while falling under gravity.
		m_moveDirection.x = Mathf.MoveTowards(m_moveDirection.x, 0f, Mathf.Abs(m_moveDirection.x) * SlowDownSpeed());
		if(m_controller.isGrounded)
		{
			m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
		}
		else
		{
			m_moveDirection.y -= GetGravity() * Time.deltaTime;
		}
	}
	
	private void InRoomTransition()
	{
		m_moveDirection.x = 0f;
		if(m_controller.isGrounded)
		{
			m_moveDirection.y = (-GetGravity()) * Time.deltaTime;
		}
		else
		{
			m_moveDirection.y -= GetGravity() * Time.deltaTime;
		}
	}
	
	private void InUseItemState()
	{
		// Freezes the character with no gravity while an item is used.
		m_moveDirection = Vector3.zero;
	}
	
	private void LockZMovement()
	{
		// Runs every frame after the state step, passing the position through DravalixMath.ZeroZ.
		transform.position = DravalixMath.ZeroZ(transform.position);
	}
	
	//CharacterController only colliders that it can climb slopes that is below its slope limit
	//Easiest way to deal with problem is knock the character in the direction of the hit normal if they collide upwards with something that is not climbable.
	private void OnControllerColliderHit(ControllerColliderHit a_hit)
	{
		if((m_controller.collisionFlags & CollisionFlags.Above) != 0)
		{
			m_moveDirection.x = a_hit.normal.x * 5f;
			m_moveDirection.y = a_hit.normal.y * 5f;
			m_moveDirection.z = 0f;
		}
		if(m_character != null && m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet)
		{
			if(a_hit.transform.CompareTag("OneWay") || a_hit.transform.CompareTag("Seasonal"))
			{
				if(m_controller.isGrounded)
				{
					m_magnetGroundedTimer += Time.deltaTime;
					if(m_magnetGroundedTimer >= MAGNET_GROUNDED_TIME)
					{
						m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
					}
				}
				else
				{
					m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_AirIdle);
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns the wing effect beside the character, parented so it follows, and a streak at the
	/// ailment spawn point. It runs for the longest duration plus start lifetime among the child
	/// systems. If the facing flips, the wing is respawned for the new side and fast-forwarded with
	/// Simulate to the elapsed time.
	/// </summary>
	private IEnumerator JumpParticle()
	{
		Character.ForwardDirection currentDirection = m_character.Forward;
		if(currentDirection == Character.ForwardDirection.FORWARD_Left)
		{
			m_jumpWings = ParticleManager.SpawnZephyrusJumpLeftParticle(m_controller.bounds.center + Vector3.up * 1.5f + Vector3.right * 6f);
			m_jumpWings.transform.parent = transform;
		}
		else
		{
			m_jumpWings = ParticleManager.SpawnZephyrusJumpRightParticle(m_controller.bounds.center + Vector3.up * 1.5f - Vector3.right * 6f);
			m_jumpWings.transform.parent = transform;
		}
		ParticleManager.SpawnZephyrusStreakParticle(m_controller.bounds.center + Vector3.up * 1.5f, m_character.AilmentParticleSpawnPoint.gameObject);
		float timer = 0f;
		float time = 0f;
		// For example, child systems of 1+0.5 and 0.8+1 give a run time of 1.8 seconds.
		ParticleSystem[] systems = m_jumpWings.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem system in systems)
		{
			if(system.duration + system.startLifetime > time)
			{
				time = (system.duration + system.startLifetime);
			}
		}
		while(timer < time)
		{
			if(m_jumpWings != null && m_character.Forward != currentDirection)
			{
				m_jumpWings.transform.parent = null;
				Destroy(m_jumpWings);
				currentDirection = m_character.Forward;
				if(currentDirection == Character.ForwardDirection.FORWARD_Left)
				{
					m_jumpWings = ParticleManager.SpawnZephyrusJumpLeftParticle(m_controller.bounds.center + Vector3.up * 1.5f - Vector3.right * 6f);
					m_jumpWings.transform.parent = transform;
				}
				else
				{
					m_jumpWings = ParticleManager.SpawnZephyrusJumpRightParticle(m_controller.bounds.center + Vector3.up * 1.5f + Vector3.right * 6f);
					m_jumpWings.transform.parent = transform;
				}
				m_jumpWings.GetComponent<ParticleSystem>().Simulate(timer, true, true);
				m_jumpWings.GetComponent<ParticleSystem>().Play(true);
			}
			timer += Time.deltaTime;
			yield return null;
		}
		if(m_jumpWings != null)
		{
			Destroy(m_jumpWings);
		}
	}
	
	/// <summary>
	/// Returns the stored target even when the pull was refused and no controller was kept.
	/// </summary>
	public Transform GetMagnetTarget()
	{
		return m_magnetTarget.target;
	}
	
	/// <summary>
	/// Stores the target, picks its octant and enters STATE_MeleeMagnet only for an unshielded
	/// Character. Any other target is still stored, but the controller is cleared and false is
	/// returned. Null clears both fields.
	/// </summary>
	public bool SetMagnetTarget(Transform a_target)
	{
		if(a_target == null)
		{
			m_magnetTarget.target = null;
			m_magnetTarget.controller = null;
			return false;
		}
		m_magnetTarget.target = a_target;
		Character targetCharacter = a_target.GetComponent<Character>();
		if(a_target != null && targetCharacter != null && !targetCharacter.IsShielded)
		{
			m_magnetTarget.controller = a_target.GetComponent<CharacterController>();
			Vector3 direction = (a_target.collider.bounds.center - m_character.collider.bounds.center).normalized;
			m_magnetGroundedTimer = 0f;
			// x above -0.25 covers the right side and straight up or down. For example, direction
			// (0.6, 0.8) gives Up, and (-0.9, 0.44) gives UpLeft.
			if(direction.x > -0.25f)
			{
				if(direction.y > 0.75f)
				{
					m_magnetTarget.direction = MagnetTargetDirection.DIRECTION_Up;
				}
				else if(direction.y > 0.25f)
				{
					m_magnetTarget.direction = MagnetTargetDirection.DIRECTION_UpRight;
				}
				else if(direction.y > -0.25f)
				{
					m_magnetTarget.direction = MagnetTargetDirection.DIRECTION_Right;
				}
				else if(direction.y > -0.75f)
				{
					m_magnetTarget.direction = MagnetTargetDirection.DIRECTION_DownRight;
				}
				else
				{
					m_magnetTarget.direction = MagnetTargetDirection.DIRECTION_Down;
				}
			}
			else
			{
				if(direction.y < -0.25f)
				{
					m_magnetTarget.direction = MagnetTargetDirection.DIRECTION_DownLeft;
				}
				else if(direction.y < 0.25f)
				{
					m_magnetTarget.direction = MagnetTargetDirection.DIRECTION_Left;
				}
				else
				{
					m_magnetTarget.direction = MagnetTargetDirection.DIRECTION_UpLeft;
				}
			}
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeMagnet);
			return true;
		}
		m_magnetTarget.controller = null;
		return false;
	}
	
	//Derives the amount of % that remains of ground movement input.
	private float SlowDownSpeed()
	{
		return Time.deltaTime / SLOW_DOWN_SPEED;
	}
	
	//Gets the Character's move speed. It's modified by any attachment spirits in the weapons and consumed
	private float GetMoveSpeed()
	{
		float moveSpeed = m_moveSpeed;
		if(m_character != null && m_character.SpiritBuffsEnabled)
		{
			foreach(WeaponAttachment a in m_character.EquippedMeleeWeapon.Attachments)
			{
				moveSpeed += a.MovementModifier();
			}
			foreach(Spirit s in m_character.ConsumedSpirits)
			{
				moveSpeed += s.Attachment.MovementModifier();
			}
		}
		return moveSpeed;
	}
	
	//Gets the Character's jump height. It's modified by any attachment spirits in the weapons and consumed
	private float GetJumpHeight()
	{
		float jumpHeight = m_jumpHeight;
		if(m_character != null && m_character.SpiritBuffsEnabled)
		{
			foreach(WeaponAttachment a in m_character.EquippedMeleeWeapon.Attachments)
			{
				jumpHeight += a.JumpModifier();
			}
			foreach(Spirit s in m_character.ConsumedSpirits)
			{
				jumpHeight += s.Attachment.JumpModifier();
			}
		}
		return jumpHeight;
	}
	
	//Gets the Character's gravity. It's modified by any attachment spirits in the weapons and consumed
	private float GetGravity()
	{
		float gravity = m_gravity;
		if(m_character != null && m_character.SpiritBuffsEnabled)
		{
			foreach(WeaponAttachment a in m_character.EquippedMeleeWeapon.Attachments)
			{
				gravity += a.GravityModifier();
			}
			foreach(Spirit s in m_character.ConsumedSpirits)
			{
				gravity += s.Attachment.GravityModifier();
			}
		}
		return Mathf.Max(gravity, 0f);
	}
	
	//Gets the Character's dash speed. It's modified by any attachment spirits in the weapons and consumed
	private float GetDashSpeed()
	{
		float dashSpeed = m_dashSpeed;
		if(m_character != null && m_character.SpiritBuffsEnabled)
		{
			foreach(WeaponAttachment a in m_character.EquippedMeleeWeapon.Attachments)
			{
				dashSpeed *= a.DashSpeedModifier();
			}
			foreach(Spirit s in m_character.ConsumedSpirits)
			{
				dashSpeed *= s.Attachment.DashSpeedModifier();
			}
		}
		return dashSpeed;
	}
	
	public CharacterController Controller
	{
		get
		{
			return m_controller;
		}
	}
	
	/// <summary>
	/// Setting this replaces the persistent velocity. Handlers that adjust rather than replace
	/// carry on from the new value.
	/// </summary>
	public Vector3 MoveDirection
	{
		get
		{
			return m_moveDirection;
		}
		set
		{
			m_moveDirection = value;
		}
	}
	
	/// <summary>
	/// Read by the ground and air handlers each frame. Dash cooldown and the mid-air holds reset it
	/// to 0.
	/// </summary>
	public float ForwardInput
	{
		get
		{
			return m_forwardInput;
		}
		set
		{
			m_forwardInput = value;
		}
	}
	
	/// <summary>
	/// Consumed by Move only when its size exceeds 0.2, replacing x for one frame.
	/// </summary>
	public float ForwardForce
	{
		get
		{
			return m_forwardForce;
		}
		set
		{
			m_forwardForce = value;
		}
	}
	
	/// <summary>
	/// Consumed by Move only when its size exceeds 0.2, replacing y for one frame.
	/// </summary>
	public float UpForce
	{
		get
		{
			return m_upForce;
		}
		set
		{
			m_upForce = value;
		}
	}
	
	/// <summary>
	/// Only positive values are used, adding to y capped at 35.
	/// </summary>
	public float AttackLift
	{
		get
		{
			return m_attackLift;
		}
		set
		{
			m_attackLift = value;
		}
	}
	
	/// <summary>
	/// Drives Knockback every frame until cleared by Suspended or KnockbackOnAss.
	/// </summary>
	public Vector3 LaunchForce
	{
		get
		{
			return m_launchForce;
		}
		set
		{
			m_launchForce = value;
		}
	}
	
	public Vector3	AirDashTarget
	{
		get
		{
			return m_airDashTarget;
		}
		set
		{
			m_airDashTarget = value;
		}
	}
	
	/// <summary>
	/// While true, and while AllowJump is set, Jumping raises y with time since the jump started.
	/// </summary>
	public bool JumpBoosting
	{
		set
		{
			m_jumpBoosting = value;
		}
		get
		{
			return m_jumpBoosting;
		}
	}
	
	/// <summary>
	/// Read-only view of whether a fresh jump is armed.
	/// </summary>
	public bool CanJump
	{
		get
		{
			return m_canJump;
		}
	}
	
	public Transform PowerFollowTarget
	{
		get
		{
			return m_powerFollowTarget;
		}
		set
		{
			m_powerFollowTarget = value;
		}
	}
	
	/// <summary>
	/// Multiplies walk, air and dash speeds, along with their caps.
	/// </summary>
	public float MoveSpeedModifier
	{
		get
		{
			return m_moveSpeedModifier;
		}
		set
		{
			m_moveSpeedModifier = value;
		}
	}
	
	/// <summary>
	/// Holds the character still in mid-air during air combat and power swings.
	/// </summary>
	public bool StayInAirCombat
	{
		get
		{
			return m_shouldStayInAirCombat;
		}
		set
		{
			m_shouldStayInAirCombat = value;
		}
	}
	
	/// <summary>
	/// While true, the velocity is zeroed every frame and the controller is not moved.
	/// </summary>
	public bool Rooted
	{
		get
		{
			return m_rooted;
		}
		set
		{
			m_rooted = value;
		}
	}
	
	/// <summary>
	/// While true, Move stops forcing rotation to match Forward.
	/// </summary>
	public bool CanRotateFreely
	{
		get
		{
			return m_canRotateFreely;
		}
		set
		{
			m_canRotateFreely = value;
		}
	}
	
	/// <summary>
	/// Checked only by GroundMovement. When false, input there leaves the character idle.
	/// </summary>
	public bool CanWalk
	{
		get
		{
			return m_canWalk;
		}
		set
		{
			m_canWalk = value;
		}
	}
	
	/// <summary>
	/// Gates both starting a jump and the jump boost.
	/// </summary>
	public bool AllowJump
	{
		get
		{
			return m_allowJump;
		}
		set
		{
			m_allowJump = value;
		}
	}
}
