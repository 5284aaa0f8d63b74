/*
 * Drives a character's animation and timing through named states, each backed by a nested class
 * that is found by reflection when the machine is built. ChangeState ends the current state
 * object, records it as previous, begins the new one and then raises StateChanged. UpdateState,
 * when not paused, runs the current state's per-frame logic and then advances the shared stun and
 * combo-window timers. Most states count Time.deltaTime up to a duration, scale a clip to span it,
 * then chain onward or rest in Idle or AirIdle by groundedness. Nested states read and write the
 * machine's private fields directly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using XInputDotNetPure;
using UnityEngine;

public class CharacterStateMachine
{
	/// <summary>
	/// Shared quarter-second duration used in several places: the spell cast phase, each of the two
	/// item-use phases, the point where Hit stops a player's rumble, and the idle cross-fade after
	/// the fifth ground combo recovery. Changing it changes all of them together.
	/// </summary>
	private const float SPELL_CAST_TIME = 0.25f;
	/// <summary>
	/// Length of the SpellCastRecover phase before the machine goes back to SpellStance. Together
	/// with the cast phase, one full cast cycle lasts 0.25 + 0.5 = 0.75 seconds.
	/// </summary>
	private const float SPELL_RECOVER_TIME = 0.5f;
	/// <summary>
	/// Set from outside through Rumble. The combo and power-swing states vibrate pad one every
	/// frame while it is true, and their EndState clears it, so a request lasts only for the state
	/// in which it was made.
	/// </summary>
	private bool m_rumble = false;
	
	// for updating the animations and locations of the character
	private Character m_character;
    /// <summary>
    /// Legacy Animation component taken from the character when the machine is built. The Validate
    /// helpers treat it as absent when it compares equal to null, and every clip call in the states
    /// is guarded by that check.
    /// </summary>
    private Animation m_animation;

	/// <summary>
	/// Handlers receive the machine itself, so they can read CurrentState and PreviousState after a
	/// change.
	/// </summary>
	public delegate void StateChangedHandler(CharacterStateMachine sender);
	/// <summary>
	/// Raised at the end of every ChangeState, after the new state's BeginState has already run, so
	/// listeners see the new state fully set up.
	/// </summary>
	public event StateChangedHandler StateChanged;

	//the states and what is needed for them to be controlled
	public enum CharacterState
	{
		/// <summary>
		/// Values run from 0 without gaps, so each member's integer value is also its index into
		/// m_movementStates and its position in the Enum.GetNames array used by InitStates. Giving
		/// a member an explicit value would break that match. Invalid is 0, so it is the current
		/// state until the first ChangeState.
		/// </summary>
		STATE_Invalid = 0,
		STATE_Disabled,
		STATE_MeleePreSwingAttack,
		STATE_MeleeSingleAttack,
		STATE_MeleePostSwingAttack,
		STATE_MeleeTwoPreSwingAttack,
		STATE_MeleeTwoSingleAttack,
		STATE_MeleeTwoPostSwingAttack,
		STATE_MeleeThreePreSwingAttack,
		STATE_MeleeThreeSingleAttack,
		STATE_MeleeThreePostSwingAttack,
		STATE_DashAttackPreDash,
		STATE_DashAttack,
		STATE_DashAttackPostDash,
		STATE_MeleeComboOne,
		STATE_MeleeComboTwo,
		STATE_MeleeComboThree,
		STATE_MeleeComboFour,
		STATE_MeleeComboFive,
		STATE_MeleeMandatoryRecoveryOne,
		STATE_MeleeMandatoryRecoveryTwo,
		STATE_MeleeMandatoryRecoveryThree,
		STATE_MeleeMandatoryRecoveryFour,
		STATE_MeleeMandatoryRecoveryFive,
		STATE_MeleeInteruptRecoveryOne,
		STATE_MeleeInteruptRecoveryTwo,
		STATE_MeleeInteruptRecoveryThree,
		STATE_MeleeInteruptRecoveryFour,
		STATE_MeleeInteruptRecoveryFive,
		STATE_MeleePostComboRecover,
		STATE_SpellStance,
		STATE_SpellCast,
		STATE_SpellCastRecover,
		STATE_MeleePowerChargeMandatory,
		STATE_MeleePowerChargeInterupt,
		STATE_MeleePowerSwingUp,
		STATE_MeleePowerSwingDown,
		STATE_MeleePowerSwingMandatoryRecovery,
		STATE_MeleePowerSwingInterruptRecovery,
		STATE_MeleeAirComboOne,
		STATE_MeleeAirComboTwo,
		STATE_MeleeAirComboThree,
		STATE_MeleeAirComboFour,
		STATE_MeleeAirComboFive,
		STATE_MeleeAirMandatoryRecoveryOne,
		STATE_MeleeAirMandatoryRecoveryTwo,
		STATE_MeleeAirMandatoryRecoveryThree,
		STATE_MeleeAirMandatoryRecoveryFour,
		STATE_MeleeAirMandatoryRecoveryFive,
		STATE_MeleeAirInteruptRecoveryOne,
		STATE_MeleeAirInteruptRecoveryTwo,
		STATE_MeleeAirInteruptRecoveryThree,
		STATE_MeleeAirInteruptRecoveryFour,
		STATE_MeleeAirInteruptRecoveryFive,
		STATE_MeleeMagnet,
		STATE_Hit,
		STATE_Knockback,
		STATE_KnockbackOnAss,
		STATE_KnockbackRecover,
		STATE_Suspended,
		STATE_Stunned,
		STATE_Idle,			
		STATE_Walking,			
		STATE_Jumping,			
		STATE_AirIdle,			
		STATE_DashingLeft,		
		STATE_DashingRight,	
		STATE_DashingCooldown,
		STATE_Parry,
		STATE_ParryRecover,
		STATE_ParryCounter,
		STATE_Hide,
		STATE_Unhide,
		STATE_UseItem,
		STATE_UseItemRecover,
		STATE_CustomAnimation,
		STATE_RoomTransition,
		STATE_Death,
		/// <summary>
		/// Max is a real entry with its own do-nothing class. The constructor sizes the state array
		/// from all names, Max included.
		/// </summary>
		STATE_Max
	};
	
	/// <summary>
	/// Maps each enum name to a nested class by convention: the text after the underscore is
	/// appended to MovementState, so STATE_Idle becomes MovementStateIdle and
	/// STATE_DashAttackPreDash becomes MovementStateDashAttackPreDash. A name with no matching
	/// class leaves its slot null, and ChangeState needs the slots it ends and begins to be filled.
	/// </summary>
	public void InitStates()
	{
		// GetNestedTypes with no arguments returns only public nested types, so a state class must
		// be public to be picked up.
		Type[] nestedTypes = this.GetType().GetNestedTypes();
        Dictionary<string, Type> classTypes = new Dictionary<string, Type>();
        foreach (Type type in nestedTypes)
        {
            // Besides the state classes, this test also admits the abstract State base and the
            // StateChangedHandler delegate, because delegates are classes. No enum name produces
            // either name, so neither is ever instantiated.
            if (type.IsClass)
            {
                classTypes.Add(type.Name, type);
            }
        }
		// Enum.GetNames returns the names in value order, so position i here is the state whose
		// integer value is i, and the object created for it lands in the matching slot.
		string[] stateNames = Enum.GetNames(typeof(CharacterState));
	    for (int i = 0; i < stateNames.Length; ++i)
		{
			// Split('_')[1] takes the text between the first and second underscore. This relies on
			// each member having exactly one underscore, as every current member does.
			string str = "MovementState" + stateNames[i].Split('_')[1];
			if (classTypes.ContainsKey(str))
			{
                // Activator.CreateInstance needs the public parameterless constructor that each
                // state class declares.
                m_movementStates[i] = (State)Activator.CreateInstance(classTypes[str]);
				// Init runs straight after creation, so each state has its machine reference and
				// GameManager before any BeginState can be called on it.
				m_movementStates[i].Init(this);
			}
		}
	}
	
	
	/// <summary>
	/// Holds one state object per enum value, indexed by the integer value. The objects live as
	/// long as the machine and keep their own timer fields between visits, which is why every timed
	/// BeginState resets them.
	/// </summary>
	private State[] m_movementStates;
	/// <summary>
	/// Starts at the default value, Invalid, because the constructor never assigns it.
	/// </summary>
	private CharacterState m_currentState;
	/// <summary>
	/// Written by ChangeState just before BeginState, so a state's BeginState can branch on where
	/// it came from. Idle, Knockback, DashingCooldown and PowerSwingMandatoryRecovery all do.
	/// </summary>
	private CharacterState m_previousState;
	
	/// <summary>
	/// Controller velocity captured when KnockbackOnAss ends. KnockbackRecover reads it to push the
	/// character on after landing, and its EndState sets it back to zero.
	/// </summary>
	private Vector3 m_velocity;

	// for stuns
	private bool m_isStunned;
	/// <summary>
	/// StunTime is supplied from outside through the property. UpdateState compares m_stunTimer
	/// against it every update while the stun lasts.
	/// </summary>
	private float m_stunTime;
	/// <summary>
	/// Counts up only while m_isStunned is set, and is put back to zero when the stun runs out.
	/// </summary>
	private float m_stunTimer;

	// for melee combos
	private bool m_shouldContinueCombo;
	/// <summary>
	/// Combo input window. While m_shouldContinueCombo is true, m_continueTimer counts towards
	/// m_continueTime, and m_currentComboNum records which ground step (1 to 5) opened the window.
	/// </summary>
	private float m_continueTimer;
	private float m_continueTime;
	private int m_currentComboNum;

	// for aerial melee combos
	private bool m_shouldContinueAirCombo;
	/// <summary>
	/// Same window scheme for the aerial combo. It is kept separate from the ground window so each
	/// has its own step number and expiry.
	/// </summary>
	private float m_continueAirTimer;
	private float m_continueAirTime;
	private int m_currentAirComboNum;

	/// <summary>
	/// While true, UpdateState does nothing at all, so the current state, the stun countdown and
	/// both combo windows are frozen together.
	/// </summary>
	private bool m_paused;

	/// <summary>
	/// Builds the whole state table immediately, so a scene object tagged GameManager must already
	/// exist. Each state's Init looks it up, and calling GetComponent on the null result of a
	/// failed lookup throws.
	/// </summary>
	public CharacterStateMachine(Character a_character)
	{
		m_character = a_character;
		// GetComponent returns null when the character has no Animation. In that case the
		// ValidateAnimation checks skip every clip call, and only the timers drive the states.
		m_animation = m_character.GetComponent<Animation>();
		// Sized from the count of enum names, so the array has one slot per state value, Max
		// included.
		m_movementStates = new State[Enum.GetNames(typeof(CharacterState)).Length];
		m_velocity = Vector3.zero;

		// rumble
		m_rumble = false;
		
		// stunned
		m_isStunned = false;
		m_stunTime = 0f;
		m_stunTimer = 0f;

		// melee combos
		m_shouldContinueCombo = false;
		m_continueTimer = 0f;
		m_continueTime = 0f;
		m_currentComboNum = 0;

		// aerial melee combos
		m_shouldContinueAirCombo = false;
		m_continueAirTimer = 0f;
		m_continueAirTime = 0f;
		m_currentAirComboNum = 0;
		
		m_paused = false;
		// Called last so every state object sees a fully set-up machine in Init. m_currentState is
		// still Invalid, whose EndState does nothing, so the first ChangeState has no side effects
		// from the old state.
		InitStates();
	}

	/// <summary>
	/// True only for the two resting states, on the ground and in the air.
	/// </summary>
	public bool IsIdle
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_Idle:
					{
						return true;
					}
				case CharacterState.STATE_AirIdle:
					{
						return true;
					}
				default:
					{
						return false;
					}
			}
		}
	}

	/// <summary>
	/// Same list as IsAttacking except for SpellStance, so a character holding the spell stance
	/// without casting or swinging is not treated as attacking here.
	/// </summary>
	public bool IsAttackingNoSpellStance
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_MeleePreSwingAttack:
				case CharacterState.STATE_MeleeSingleAttack:
				case CharacterState.STATE_MeleePostSwingAttack:
				case CharacterState.STATE_MeleeTwoPreSwingAttack:
				case CharacterState.STATE_MeleeTwoSingleAttack:
				case CharacterState.STATE_MeleeTwoPostSwingAttack:
				case CharacterState.STATE_MeleeThreePreSwingAttack:
				case CharacterState.STATE_MeleeThreeSingleAttack:
				case CharacterState.STATE_MeleeThreePostSwingAttack:
				case CharacterState.STATE_DashAttackPreDash:
				case CharacterState.STATE_DashAttack:
				case CharacterState.STATE_DashAttackPostDash:
				case CharacterState.STATE_MeleeComboOne:
				case CharacterState.STATE_MeleeComboTwo:
				case CharacterState.STATE_MeleeComboThree:
				case CharacterState.STATE_MeleeComboFour:
				case CharacterState.STATE_MeleeComboFive:
				case CharacterState.STATE_MeleeMandatoryRecoveryOne:
				case CharacterState.STATE_MeleeMandatoryRecoveryTwo:
				case CharacterState.STATE_MeleeMandatoryRecoveryThree:
				case CharacterState.STATE_MeleeMandatoryRecoveryFour:
				case CharacterState.STATE_MeleeMandatoryRecoveryFive:
				case CharacterState.STATE_MeleeInteruptRecoveryOne:
				case CharacterState.STATE_MeleeInteruptRecoveryTwo:
				case CharacterState.STATE_MeleeInteruptRecoveryThree:
				case CharacterState.STATE_MeleeInteruptRecoveryFour:
				case CharacterState.STATE_MeleeInteruptRecoveryFive:
				case CharacterState.STATE_MeleePostComboRecover:
				case CharacterState.STATE_SpellCast:
				case CharacterState.STATE_SpellCastRecover:
				case CharacterState.STATE_MeleePowerChargeMandatory:
				case CharacterState.STATE_MeleePowerChargeInterupt:
				case CharacterState.STATE_MeleePowerSwingUp:
				case CharacterState.STATE_MeleePowerSwingDown:
				case CharacterState.STATE_MeleePowerSwingMandatoryRecovery:
				case CharacterState.STATE_MeleePowerSwingInterruptRecovery:
				case CharacterState.STATE_MeleeAirComboOne:
				case CharacterState.STATE_MeleeAirComboTwo:
				case CharacterState.STATE_MeleeAirComboThree:
				case CharacterState.STATE_MeleeAirComboFour:
				case CharacterState.STATE_MeleeAirComboFive:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryOne:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryTwo:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryThree:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryFour:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryFive:
				case CharacterState.STATE_MeleeAirInteruptRecoveryOne:
				case CharacterState.STATE_MeleeAirInteruptRecoveryTwo:
				case CharacterState.STATE_MeleeAirInteruptRecoveryThree:
				case CharacterState.STATE_MeleeAirInteruptRecoveryFour:
				case CharacterState.STATE_MeleeAirInteruptRecoveryFive:
				case CharacterState.STATE_MeleeMagnet:
					{
						return true;
					}
				default:
					{
						return false;
					}
			}
		}
	}

	/// <summary>
	/// Covers the basic attack chains, dash attack, every ground and aerial combo step with its
	/// recoveries, the power attack chain, MeleeMagnet and all three spell states. IsInCombat
	/// builds on it.
	/// </summary>
	public bool IsAttacking
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_MeleePreSwingAttack:
				case CharacterState.STATE_MeleeSingleAttack:
				case CharacterState.STATE_MeleePostSwingAttack:
				case CharacterState.STATE_MeleeTwoPreSwingAttack:
				case CharacterState.STATE_MeleeTwoSingleAttack:
				case CharacterState.STATE_MeleeTwoPostSwingAttack:
				case CharacterState.STATE_MeleeThreePreSwingAttack:
				case CharacterState.STATE_MeleeThreeSingleAttack:
				case CharacterState.STATE_MeleeThreePostSwingAttack:
				case CharacterState.STATE_DashAttackPreDash:
				case CharacterState.STATE_DashAttack:
				case CharacterState.STATE_DashAttackPostDash:
				case CharacterState.STATE_MeleeComboOne:
				case CharacterState.STATE_MeleeComboTwo:
				case CharacterState.STATE_MeleeComboThree:
				case CharacterState.STATE_MeleeComboFour:
				case CharacterState.STATE_MeleeComboFive:
				case CharacterState.STATE_MeleeMandatoryRecoveryOne:
				case CharacterState.STATE_MeleeMandatoryRecoveryTwo:
				case CharacterState.STATE_MeleeMandatoryRecoveryThree:
				case CharacterState.STATE_MeleeMandatoryRecoveryFour:
				case CharacterState.STATE_MeleeMandatoryRecoveryFive:
				case CharacterState.STATE_MeleeInteruptRecoveryOne:
				case CharacterState.STATE_MeleeInteruptRecoveryTwo:
				case CharacterState.STATE_MeleeInteruptRecoveryThree:
				case CharacterState.STATE_MeleeInteruptRecoveryFour:
				case CharacterState.STATE_MeleeInteruptRecoveryFive:
				case CharacterState.STATE_MeleePostComboRecover:
				case CharacterState.STATE_SpellStance:
				case CharacterState.STATE_SpellCast:
				case CharacterState.STATE_SpellCastRecover:
				case CharacterState.STATE_MeleePowerChargeMandatory:
				case CharacterState.STATE_MeleePowerChargeInterupt:
				case CharacterState.STATE_MeleePowerSwingUp:
				case CharacterState.STATE_MeleePowerSwingDown:
				case CharacterState.STATE_MeleePowerSwingMandatoryRecovery:
				case CharacterState.STATE_MeleePowerSwingInterruptRecovery:
				case CharacterState.STATE_MeleeAirComboOne:
				case CharacterState.STATE_MeleeAirComboTwo:
				case CharacterState.STATE_MeleeAirComboThree:
				case CharacterState.STATE_MeleeAirComboFour:
				case CharacterState.STATE_MeleeAirComboFive:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryOne:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryTwo:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryThree:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryFour:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryFive:
				case CharacterState.STATE_MeleeAirInteruptRecoveryOne:
				case CharacterState.STATE_MeleeAirInteruptRecoveryTwo:
				case CharacterState.STATE_MeleeAirInteruptRecoveryThree:
				case CharacterState.STATE_MeleeAirInteruptRecoveryFour:
				case CharacterState.STATE_MeleeAirInteruptRecoveryFive:
				case CharacterState.STATE_MeleeMagnet:
					{
						return true;
					}
				default:
					{
						return false;
					}
			}
		}
	}

	/// <summary>
	/// Charging and both swing directions count, but the two power-swing recovery states do not.
	/// </summary>
	public bool IsPowerAttacking
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_MeleePowerChargeMandatory:
				case CharacterState.STATE_MeleePowerChargeInterupt:
				case CharacterState.STATE_MeleePowerSwingUp:
				case CharacterState.STATE_MeleePowerSwingDown:
					{
						return true;
					}
				default:
					{
						return false;
					}
			}
		}
	}

	/// <summary>
	/// Only the two charge phases; the swings that follow are excluded.
	/// </summary>
	public bool IsPowerCharging
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_MeleePowerChargeMandatory:
				case CharacterState.STATE_MeleePowerChargeInterupt:
					{
						return true;
					}
				default:
					{
						return false;
					}
			}
		}
	}

	/// <summary>
	/// The three knockback phases only; a plain Hit flinch is not included.
	/// </summary>
	public bool IsBeingKnockedBack
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_Knockback:
				case CharacterState.STATE_KnockbackOnAss:
				case CharacterState.STATE_KnockbackRecover:
					{
						return true;
					}
				default:
					{
						return false;
					}
			}
		}
	}

	/// <summary>
	/// States that follow taking damage or a stun: the flinch, the knockback chain, Suspended and
	/// Stunned.
	/// </summary>
	public bool IsUnderAttack
	{
		get
		{
			switch(m_currentState)
			{
			case CharacterState.STATE_Hit:
			case CharacterState.STATE_Knockback:
			case CharacterState.STATE_KnockbackOnAss:
			case CharacterState.STATE_KnockbackRecover:
			case CharacterState.STATE_Suspended:
			case CharacterState.STATE_Stunned:
				{
					return true;
				}
			default:
				{
					return false;
				}
			}
		}
	}
	
	/// <summary>
	/// Attacking or being attacked. Because IsAttacking includes SpellStance, simply holding the
	/// spell stance counts as being in combat.
	/// </summary>
	public bool IsInCombat
	{
		get
		{
			if (IsAttacking || IsUnderAttack)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Only Jumping and AirIdle allow air control, so a character in an air combo or its recoveries
	/// does not have it.
	/// </summary>
	public bool CanAirControl
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_Jumping:
					{
						return true;
					}
				case CharacterState.STATE_AirIdle:
					{
						return true;
					}
				default:
					{
						return false;
					}
			}
		}
	}

	/// <summary>
	/// Includes the cooldown that follows either dash direction, so the whole dash, not just the
	/// moving part, reports as dashing.
	/// </summary>
	public bool IsDashing
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_DashingLeft:
					return true;
				case CharacterState.STATE_DashingRight:
					return true;
				case CharacterState.STATE_DashingCooldown:
					return true;
				default:
					return false;
			}
		}
	}

	/// <summary>
	/// Stance, cast and cast recovery all count, so this stays true for the whole cast cycle.
	/// </summary>
	public bool InSpellState
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_SpellStance:
					return true;
				case CharacterState.STATE_SpellCast:
					return true;
				case CharacterState.STATE_SpellCastRecover:
					return true;
				default:
					return false;
			}
		}
	}

	/// <summary>
	/// Aerial swings and their recoveries only. PostComboRecover, which ends an air combo, is
	/// shared with the ground combo and is not included.
	/// </summary>
	public bool IsAirAttacking
	{
		get
		{
			switch (m_currentState)
			{
				case CharacterState.STATE_MeleeAirComboOne:
				case CharacterState.STATE_MeleeAirComboTwo:
				case CharacterState.STATE_MeleeAirComboThree:
				case CharacterState.STATE_MeleeAirComboFour:
				case CharacterState.STATE_MeleeAirComboFive:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryOne:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryTwo:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryThree:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryFour:
				case CharacterState.STATE_MeleeAirMandatoryRecoveryFive:
				case CharacterState.STATE_MeleeAirInteruptRecoveryOne:
				case CharacterState.STATE_MeleeAirInteruptRecoveryTwo:
				case CharacterState.STATE_MeleeAirInteruptRecoveryThree:
				case CharacterState.STATE_MeleeAirInteruptRecoveryFour:
				case CharacterState.STATE_MeleeAirInteruptRecoveryFive:
					{						
						return true;
					}
				default:
					{
						return false;
					}
			}
		}
	}

	/// <summary>
	/// Both item-use phases, about 0.5 seconds in total.
	/// </summary>
	public bool IsUsingItem
	{
		get
		{
			switch (m_currentState)
			{
			case CharacterState.STATE_UseItem:
			case CharacterState.STATE_UseItemRecover:
					{
						return true;
					}
				default:
					{
						return false;
					}
			}
		}
	}
	
	/// <summary>
	/// Order matters here. The old state ends while m_currentState still names it, PreviousState is
	/// recorded before the new state's BeginState so that BeginState can branch on it, and
	/// listeners run last. Changing to the state that is already current still runs EndState and
	/// BeginState on the same object; Idle guards against this with PreviousState.
	/// </summary>
	public void ChangeState(CharacterState a_state)
    {
        // Indexing by the enum value relies on InitStates having filled this slot.
        m_movementStates[(int)m_currentState].EndState();

        m_previousState = m_currentState;
        m_currentState = a_state;

        m_movementStates[(int)m_currentState].BeginState();

		// The event is null when nothing has subscribed, so the check avoids invoking it empty.
		if (StateChanged != null)
        {
            StateChanged(this);
        }
    }

    /// <summary>
    /// Meant to run once per frame, since every timer advances by Time.deltaTime. The current state
    /// runs first and may switch states; then the stun and combo timers advance. A window opened by
    /// a BeginState during this call therefore already gets this frame's deltaTime, one frame ahead
    /// of that state's own timer.
    /// </summary>
    public void UpdateState()
    {
		if (!m_paused)
		{
	        // The object is looked up at call time, so a state that changes state from inside its
	        // UpdateState hands the next frame to the new object.
	        m_movementStates[(int)m_currentState].UpdateState();

			// update stunned time
			if (m_isStunned)
			{
				// The stun countdown runs whatever state is current. A stun can therefore run out
				// during Hit or knockback, after which those states no longer divert into Stunned.
				m_stunTimer += Time.deltaTime;
				
				// if stun duration is over, unstun the character
				if (m_stunTimer >= m_stunTime)
				{
					m_isStunned = false;
					m_stunTimer = 0f;

					// unstun me
					if (m_currentState == CharacterState.STATE_Stunned)
					{
						// This reads the controller without the Validate checks the states use, so
						// a stunned character is assumed to have a movement component and a
						// controller.
						if (m_character.CharacterMovement.Controller.isGrounded)
						{
							ChangeState(CharacterState.STATE_Idle);
						}
						else 
						{
							ChangeState(CharacterState.STATE_AirIdle);
						}
					}
				}
			}

			// update melee combo
			if (m_shouldContinueCombo)
			{
				// Example: an interrupt time of 0.4 opens a 0.4-second window. At 60 frames per
				// second it closes after about 24 updates, unless a combo step's BeginState clears
				// the flag first.
				m_continueTimer += Time.deltaTime;

				// end combo buffer window, and reset
				if (m_continueTimer >= m_continueTime)
				{
					// Only the flag is cleared. The timer and m_currentComboNum keep their values
					// until ContinueCombo next runs.
					m_shouldContinueCombo = false;
				}
			}
			
			// update air combo
			if (m_shouldContinueAirCombo)
			{
				m_continueAirTimer += Time.deltaTime;

				// end combo buffer window, and reset
				if (m_continueAirTimer >= m_continueAirTime)
				{
					// As with the ground window, only the flag is cleared and the step number
					// stays readable.
					m_shouldContinueAirCombo = false;
				}
			}
		}
    }
	
	/// <summary>
	/// CurrentState is read-only; the only way to change it is ChangeState, which also runs the
	/// state hooks and the event.
	/// </summary>
	public CharacterState CurrentState	{ get { return m_currentState; } }
	public CharacterState PreviousState	{ get { return m_previousState; } }
	
	/// <summary>
	/// Set together with IsStunned by whatever applies the stun. Changing it mid-stun moves the end
	/// point, because the running timer is compared against it on every update.
	/// </summary>
	public float StunTime
	{
		get { return m_stunTime; }
		set { m_stunTime = value; }
	}

	/// <summary>
	/// Setting it true starts the countdown from the current m_stunTimer, which is zero after any
	/// earlier stun ended through UpdateState. Setting it false stops the countdown without
	/// resetting the timer.
	/// </summary>
	public bool IsStunned
	{
		get { return m_isStunned; }
		set { m_isStunned = value; }
	}

	/// <summary>
	/// Raising this makes the currently active combo or power swing vibrate pad one from its next
	/// update. The swing's EndState clears it again.
	/// </summary>
	public bool Rumble
	{
		get { return m_rumble; }
		set { m_rumble = value; }
	}

	/// <summary>
	/// True while the window opened by a ground interrupt recovery is still running;
	/// CurrentComboNum then says which step opened it.
	/// </summary>
	public bool ShouldContinueCombo
	{
		get { return m_shouldContinueCombo; }
	}
	
	/// <summary>
	/// Air counterpart of ShouldContinueCombo, opened only by the aerial interrupt recoveries.
	/// </summary>
	public bool ShouldContinueAirCombo
	{
		get { return m_shouldContinueAirCombo; }
	}
	
	/// <summary>
	/// The ground step (1 to 5) that last opened the combo window. It is not cleared when the
	/// window closes, so pair it with ShouldContinueCombo.
	/// </summary>
	public int CurrentComboNum
	{
		get { return m_currentComboNum; }
	}

	public int CurrentAirComboNum
	{
		get { return m_currentAirComboNum; }
	}

	/// <summary>
	/// Pausing stops all state progress, including the stun countdown and both windows.
	/// </summary>
	public bool Paused
	{
		get { return m_paused; }
		set { m_paused = value; }
	}

	
	/*
	 * Command buffering for melee combos
	 */
	private void ContinueCombo(float a_timeTillReset, int a_currentComboNum)
	{
		// Called from each ground interrupt recovery's BeginState with that recovery's duration
		// and step number, restarting the window from zero. For example, step 2 with 0.3 seconds
		// records 2 and keeps the flag set for 0.3 seconds of unpaused updates.
		m_shouldContinueCombo = true;
		m_continueTimer = 0f;
		m_continueTime = a_timeTillReset;
		m_currentComboNum = a_currentComboNum;
	}

	private void ContinueAirCombo(float a_timeTillReset, int a_currentComboNum)
	{
		// Air counterpart, called from each aerial interrupt recovery's BeginState. It touches
		// only the air fields, so a running ground window is left alone.
		m_shouldContinueAirCombo = true;
		m_continueAirTimer = 0f;
		m_continueAirTime = a_timeTillReset;
		m_currentAirComboNum = a_currentComboNum;
	}
	
	
	
    /// <summary>
    /// Base for every state object. The machine creates one instance per state through the
    /// parameterless constructor and then calls Init. After that, ChangeState calls EndState and
    /// BeginState, and the machine's UpdateState calls UpdateState each frame. Being nested,
    /// subclasses can reach the machine's private fields through m_stateMachine.
    /// </summary>
    public abstract class State
    {
		
        /// <summary>
        /// Set once in Init and used by every state to reach the character, the Animation and the
        /// shared timers.
        /// </summary>
        protected CharacterStateMachine m_stateMachine;
		/// <summary>
		/// Looked up once per state object in Init and kept for the object's lifetime.
		/// </summary>
		protected GameManager m_gameManager;
        protected State()
        {
            
        }

        /// <summary>
        /// Called once by InitStates. GameObject.FindGameObjectWithTag returns null when no object
        /// carries the tag, and the chained GetComponent then throws, so the machine cannot be
        /// built without it.
        /// </summary>
        public void Init(CharacterStateMachine a_stateMachine)
        {
            m_stateMachine = a_stateMachine;
			m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        }

        /// <summary>
        /// The fallback hooks log a warning for missing begin, end or update handling. A subclass
        /// that leaves UpdateState un-overridden would log on every frame it is current.
        /// </summary>
        public virtual void BeginState()
        {
            Debug.LogWarning("无开始状态信息！");
        }

        public virtual void EndState()
        {
            Debug.LogWarning("无结束状态信息！");
        }

        public virtual void UpdateState()
        {
            Debug.LogWarning("无更新状态信息！");
        }

		/// <summary>
		/// Unity objects compare equal to null once destroyed, so these checks also fail for a
		/// destroyed Animation or character, not only for an unassigned one.
		/// </summary>
		protected bool ValidateAnimation()
		{
			if (m_stateMachine.m_animation != null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		protected bool ValidateCharacter()
		{
			if (m_stateMachine.m_character != null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Each check builds on the previous one. ValidateCharacterController therefore guarantees
		/// the whole chain (character, CharacterMovement, Controller) before isGrounded or velocity
		/// is read.
		/// </summary>
		protected bool ValidateCharacterMovement()
		{
			if (ValidateCharacter() && m_stateMachine.m_character.CharacterMovement != null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		protected bool ValidateCharacterController()
		{
			if (ValidateCharacterMovement() && m_stateMachine.m_character.CharacterMovement.Controller != null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
    }
    /// <summary>
    /// Handler for the zero value the machine starts in. All three hooks are empty, so leaving it
    /// has no side effects.
    /// </summary>
    public class MovementStateInvalid : State
    {
        public MovementStateInvalid()
        {
            
        }

        public override void BeginState()
        {
			//does nothing
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
        }
		
    }
	
	/// <summary>
	/// No clip and no timer: the character stays here until something outside calls ChangeState.
	/// </summary>
	public class MovementStateDisabled : State
    {
        public MovementStateDisabled()
        {
            
        }

        public override void BeginState()
        {
			//does nothing
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
        }
		
    }
	
	/// <summary>
	/// Resting state on the ground. It has no timer, so it lasts until another caller changes
	/// state.
	/// </summary>
	public class MovementStateIdle : State
    {
        public MovementStateIdle()
        {
            
        }

        /// <summary>
        /// The body is skipped when the previous state was already Idle, so a redundant ChangeState
        /// to Idle neither restarts the cross-fade nor touches the freeze.
        /// </summary>
        public override void BeginState()
		{
			if (m_stateMachine.PreviousState != CharacterState.STATE_Idle)
			{
				// Coming to rest from any other state releases a frozen character.
				if (ValidateCharacter() && m_stateMachine.m_character.IsFrozen)
				{
					m_stateMachine.m_character.UnfreezeCharacter();
				}
				
				if (ValidateAnimation())
				{
					// The 0.2-second cross-fade blends from whatever clip the previous state left
					// playing.
					m_stateMachine.m_animation.CrossFade("idle", 0.2f);						
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			
        }
    }

	/// <summary>
	/// Plays the dash clip once on entry and has no timer, so it lasts until another caller changes
	/// state.
	/// </summary>
	public class MovementStateMeleeMagnet : State
	{
		public MovementStateMeleeMagnet()
		{
			
		}
		
		public override void BeginState()
		{
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation.Play("dash_twd");
			}
		}
		
		public override void EndState()
		{
		}
		
		public override void UpdateState()
		{
		}
	}

    /// <summary>
    /// First of three chained phases (wind-up, swing, follow-up) for the first basic attack. Each
    /// phase times itself and hands on to the next, and only the follow-up returns to a resting
    /// state.
    /// </summary>
    public class MovementStateMeleePreSwingAttack : State
    {
		private float m_preSwingTimer;
		private float m_preSwingTime;
		
		public MovementStateMeleePreSwingAttack()
        {
            
        }

        public override void BeginState()
        {
			// Reset on every entry because the same object is reused for each attack.
			m_preSwingTimer = 0f;
			if (ValidateCharacterMovement())
			{
				// Dividing by the movement speed modifier lengthens the phase when the modifier is
				// below 1: a wind-up of 0.3 with a modifier of 0.5 lasts 0.6 seconds, and with 1.5
				// it lasts 0.2. Without a movement component the unscaled value is used.
				m_preSwingTime = m_stateMachine.m_character.GetTotalWindUpSpeed() / m_stateMachine.m_character.CharacterMovement.MoveSpeedModifier;
			}
			else
			{
				m_preSwingTime = m_stateMachine.m_character.GetTotalWindUpSpeed();
			}
			if (ValidateAnimation())
			{
				// Speed is clip length over phase time, so the clip ends as the phase does: a
				// 0.6-second clip over a 0.3-second phase plays at speed 2. StopAll cuts off
				// whatever the previous state left playing.
				m_stateMachine.m_animation["windUp"].speed = m_stateMachine.m_animation["windUp"].length / m_preSwingTime;
				m_stateMachine.m_animation.Play("windUp", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			// The total is compared only after adding a whole frame, so the phase can overrun its
			// length by up to one frame.
			m_preSwingTimer += Time.deltaTime;
			
			if (m_preSwingTimer >= m_preSwingTime)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeSingleAttack);
			}
        }
    }
	
	/// <summary>
	/// Swing phase of the first basic attack, scaled by movement speed like the wind-up but using
	/// the swing time.
	/// </summary>
	public class MovementStateMeleeSingleAttack : State
    {
		private float m_attackTimer;
		private float m_attackTime;
		
		public MovementStateMeleeSingleAttack()
        {
            
        }

        public override void BeginState()
        {
			m_attackTimer = 0f;
			if (ValidateCharacterMovement())
			{
				// Same scaling rule as the wind-up: the base swing time divided by the movement
				// speed modifier when a movement component exists.
				m_attackTime = m_stateMachine.m_character.GetTotalSwingSpeed() / m_stateMachine.m_character.CharacterMovement.MoveSpeedModifier;
			}
			else
			{
				m_attackTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			}
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation["swing"].speed = m_stateMachine.m_animation["swing"].length / m_attackTime;
				m_stateMachine.m_animation.Play("swing", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_attackTimer += Time.deltaTime;
			
			if (m_attackTimer >= m_attackTime)
			{
				// Hands straight on to the follow-up, which decides between ground and air rest.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleePostSwingAttack);
			}
        }
    }
	
	/// <summary>
	/// Follow-up phase that ends the first basic attack and returns the character to rest.
	/// </summary>
	public class MovementStateMeleePostSwingAttack : State
    {
		private float m_postAttackTimer;
		private float m_postAttackTime;
		
		public MovementStateMeleePostSwingAttack()
        {
            
        }

        public override void BeginState()
        {
			m_postAttackTimer = 0f;
			if (ValidateCharacterMovement())
			{
				// Same movement-speed scaling as the earlier two phases, applied to the follow-up
				// time.
				m_postAttackTime = m_stateMachine.m_character.GetTotalFollowUpSpeed() / m_stateMachine.m_character.CharacterMovement.MoveSpeedModifier;
			}
			else
			{
				m_postAttackTime = m_stateMachine.m_character.GetTotalFollowUpSpeed();
			}
			if (ValidateAnimation())
			{
				// The clip is fitted into 0.1 seconds less than the phase, so it finishes before
				// the phase does. For example, a 0.5-second phase and a 0.8-second clip give a
				// speed of 0.8 / 0.4 = 2.
				m_stateMachine.m_animation["followUp"].speed = m_stateMachine.m_animation["followUp"].length / (m_postAttackTime - 0.1f);
				m_stateMachine.m_animation.Play("followUp", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_postAttackTimer += Time.deltaTime;
			
			if (m_postAttackTimer >= m_postAttackTime)
			{
				// The grounded check picks the resting state. A missing controller or an airborne
				// reading sends the character to AirIdle.
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }

	/// <summary>
	/// Second basic attack chain. Timing is the same as the first chain, but it plays the windUp2,
	/// swing2 and followUp2 clips.
	/// </summary>
	public class MovementStateMeleeTwoPreSwingAttack : State
    {
		private float m_preSwingTimer;
		private float m_preSwingTime;
		
		public MovementStateMeleeTwoPreSwingAttack()
        {
            
        }

        public override void BeginState()
        {
			m_preSwingTimer = 0f;
			if (ValidateCharacterMovement())
			{
				// Scaled by the movement speed modifier, as in the first chain.
				m_preSwingTime = m_stateMachine.m_character.GetTotalWindUpSpeed() / m_stateMachine.m_character.CharacterMovement.MoveSpeedModifier;
			}
			else
			{
				m_preSwingTime = m_stateMachine.m_character.GetTotalWindUpSpeed();
			}
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation["windUp2"].speed = m_stateMachine.m_animation["windUp2"].length / m_preSwingTime;
				m_stateMachine.m_animation.Play("windUp2", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_preSwingTimer += Time.deltaTime;
			
			if (m_preSwingTimer >= m_preSwingTime)
			{
				// Moves on to the second chain's swing, never to the first chain's.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeTwoSingleAttack);
			}
        }
    }

	public class MovementStateMeleeTwoSingleAttack : State
    {
		private float m_attackTimer;
		private float m_attackTime;
		
		public MovementStateMeleeTwoSingleAttack()
        {
            
        }

        public override void BeginState()
        {
			m_attackTimer = 0f;
			if (ValidateCharacterMovement())
			{
				// Same swing time and scaling as the first chain's swing.
				m_attackTime = m_stateMachine.m_character.GetTotalSwingSpeed() / m_stateMachine.m_character.CharacterMovement.MoveSpeedModifier;
			}
			else
			{
				m_attackTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			}
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation["swing2"].speed = m_stateMachine.m_animation["swing2"].length / m_attackTime;
				m_stateMachine.m_animation.Play("swing2", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_attackTimer += Time.deltaTime;
			
			if (m_attackTimer >= m_attackTime)
			{
				// Hands on to the second chain's follow-up.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeTwoPostSwingAttack);
			}
        }
    }
	
	public class MovementStateMeleeTwoPostSwingAttack : State
    {
		private float m_postAttackTimer;
		private float m_postAttackTime;
		
		public MovementStateMeleeTwoPostSwingAttack()
        {
            
        }

        public override void BeginState()
        {
			m_postAttackTimer = 0f;
			if (ValidateCharacterMovement())
			{
				m_postAttackTime = m_stateMachine.m_character.GetTotalFollowUpSpeed() / m_stateMachine.m_character.CharacterMovement.MoveSpeedModifier;
			}
			else
			{
				m_postAttackTime = m_stateMachine.m_character.GetTotalFollowUpSpeed();
			}
			if (ValidateAnimation())
			{
				// Same 0.1-second trim as the first chain's follow-up.
				m_stateMachine.m_animation["followUp2"].speed = m_stateMachine.m_animation["followUp2"].length / (m_postAttackTime - 0.1f);
				m_stateMachine.m_animation.Play("followUp2", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_postAttackTimer += Time.deltaTime;
			
			if (m_postAttackTimer >= m_postAttackTime)
			{
				// Same grounded choice between Idle and AirIdle as the other follow-ups.
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }

	
	/// <summary>
	/// Third basic attack chain. Its three clips are played in reverse, each finishing at its start
	/// frame.
	/// </summary>
	public class MovementStateMeleeThreePreSwingAttack : State
    {
		private float m_preSwingTimer;
		private float m_preSwingTime;
		
		public MovementStateMeleeThreePreSwingAttack()
        {
            
        }

        public override void BeginState()
        {
			m_preSwingTimer = 0f;
			if (ValidateCharacterMovement())
			{
				// Timing is scaled the same way as in the first two chains.
				m_preSwingTime = m_stateMachine.m_character.GetTotalWindUpSpeed() / m_stateMachine.m_character.CharacterMovement.MoveSpeedModifier;
			}
			else
			{
				m_preSwingTime = m_stateMachine.m_character.GetTotalWindUpSpeed();
			}
			if (ValidateAnimation())
			{
				// playing the animation backwards and have it finish at the end
				m_stateMachine.m_animation["windUp3"].normalizedTime = 1.0f;
				// A negative speed starting from normalizedTime 1 runs the clip from its end back
				// to its start over the phase. For example, a 0.6-second clip over 0.3 seconds
				// gets a speed of -2.
				m_stateMachine.m_animation["windUp3"].speed = m_stateMachine.m_animation["windUp3"].length / (m_preSwingTime) * (-1f);
				m_stateMachine.m_animation.Play("windUp3", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_preSwingTimer += Time.deltaTime;
			
			if (m_preSwingTimer >= m_preSwingTime)
			{
				// Hands on to the reversed swing.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeThreeSingleAttack);
			}
        }
    }

	public class MovementStateMeleeThreeSingleAttack : State
    {
		private float m_attackTimer;
		private float m_attackTime;
		
		public MovementStateMeleeThreeSingleAttack()
        {
            
        }

        public override void BeginState()
        {
			m_attackTimer = 0f;
			if (ValidateCharacterMovement())
			{
				m_attackTime = m_stateMachine.m_character.GetTotalSwingSpeed() / m_stateMachine.m_character.CharacterMovement.MoveSpeedModifier;
			}
			else
			{
				m_attackTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			}
			if (ValidateAnimation())
			{
				// playing the animation backwards and have it finish at the end
                m_stateMachine.m_animation["swing3"].normalizedTime = 1.0f;
				// Reversed like the wind-up, with the magnitude still length over swing time.
				m_stateMachine.m_animation["swing3"].speed = m_stateMachine.m_animation["swing3"].length / m_attackTime * (-1f);
				m_stateMachine.m_animation.Play("swing3", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_attackTimer += Time.deltaTime;
			
			if (m_attackTimer >= m_attackTime)
			{
				// Hands on to the reversed follow-up.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeThreePostSwingAttack);
			}
        }
    }
	
	public class MovementStateMeleeThreePostSwingAttack : State
    {
		private float m_postAttackTimer;
		private float m_postAttackTime;
		
		public MovementStateMeleeThreePostSwingAttack()
        {
            
        }

        public override void BeginState()
        {
			m_postAttackTimer = 0f;
			if (ValidateCharacterMovement())
			{
				m_postAttackTime = m_stateMachine.m_character.GetTotalFollowUpSpeed() / m_stateMachine.m_character.CharacterMovement.MoveSpeedModifier;
			}
			else
			{
				m_postAttackTime = m_stateMachine.m_character.GetTotalFollowUpSpeed();
			}
			if (ValidateAnimation())
			{
				// playing the animation backwards and have it finish at the end
				m_stateMachine.m_animation["followUp3"].normalizedTime = 1.0f;
                // Reversed and trimmed by 0.1 seconds: with a 0.5-second phase and a 0.8-second
                // clip, the speed is -(0.8 / 0.4) = -2.
                m_stateMachine.m_animation["followUp3"].speed = m_stateMachine.m_animation["followUp3"].length / (m_postAttackTime - 0.1f) * (-1f);
				m_stateMachine.m_animation.Play("followUp3", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_postAttackTimer += Time.deltaTime;
						
			if (m_postAttackTimer >= m_postAttackTime)
			{
				// Same grounded choice between Idle and AirIdle as the other follow-ups.
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }

	/// <summary>
	/// Wind-up of the dash attack. Unlike the basic chains, the dash attack phases use their base
	/// times without the movement speed modifier.
	/// </summary>
	public class MovementStateDashAttackPreDash : State
    {
        private float m_preSwingTimer;
		private float m_preSwingTime;
		
		public MovementStateDashAttackPreDash()
        {
            
        }

        public override void BeginState()
        {
			m_preSwingTimer = 0f;
			// Unscaled wind-up time; for example, 0.3 stays 0.3 whatever the movement speed
			// modifier is.
			m_preSwingTime = m_stateMachine.m_character.GetTotalWindUpSpeed();
            if (ValidateAnimation())
            {
                m_stateMachine.m_animation["dashAttackWindUp"].speed = m_stateMachine.m_animation["dashAttackWindUp"].length / m_preSwingTime;
                m_stateMachine.m_animation.Play("dashAttackWindUp", PlayMode.StopAll);
            }
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_preSwingTimer += Time.deltaTime;
			
			if (m_preSwingTimer >= m_preSwingTime)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_DashAttack);
			}
        }
    }
	
	/// <summary>
	/// Moving swing of the dash attack. Its length is tied to the dash timing rather than to the
	/// swing stat.
	/// </summary>
	public class MovementStateDashAttack : State
    {
		private float m_attackTimer;
		private float m_attackTime;
		
		public MovementStateDashAttack()
        {
            
        }

        public override void BeginState()
		{
			m_attackTimer = 0;
			// remove some time based on the recover time at the end of a dash
			m_attackTime = m_stateMachine.m_character.GetTotalDashTime() - m_stateMachine.m_character.EndOfDashRecover;
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation["dashAttackSwing"].speed = (m_stateMachine.m_animation["dashAttackSwing"].length / m_attackTime);
				m_stateMachine.m_animation.Play("dashAttackSwing", PlayMode.StopAll);
			}
		}

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_attackTimer += Time.deltaTime;
			
			if (m_attackTimer >= m_attackTime)
			{
				// Moves on to the follow-up, which then decides where the character rests.
				m_stateMachine.ChangeState(CharacterState.STATE_DashAttackPostDash);
			}
			
        }
    }
	
	/// <summary>
	/// Follow-up of the dash attack, then rest on the ground or in the air.
	/// </summary>
	public class MovementStateDashAttackPostDash : State
    {
		private float m_postAttackTimer;
		private float m_postAttackTime;
		
		public MovementStateDashAttackPostDash()
        {
            
        }

        public override void BeginState()
        {
			m_postAttackTimer = 0f;
			// Unscaled follow-up time, and unlike the basic chains its clip gets no 0.1-second
			// trim.
			m_postAttackTime = m_stateMachine.m_character.GetTotalFollowUpSpeed();
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation["dashAttackFollowUp"].speed = m_stateMachine.m_animation["dashAttackFollowUp"].length / m_postAttackTime * 1f;
				m_stateMachine.m_animation.Play("dashAttackFollowUp", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_postAttackTimer += Time.deltaTime;
			
			if (m_postAttackTimer >= m_postAttackTime)
			{
				// Same grounded choice as the basic chains' follow-ups.
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}

        }
    }



	/*
	 * Five forward facing combo attacks for melee skills.
	 */
	public class MovementStateMeleeComboOne : State
    {
		/// <summary>
		/// Each combo step swings for GetTotalSwingSpeed seconds, not scaled by movement speed,
		/// then hands on to its mandatory recovery.
		/// </summary>
		private float m_comboTimer;
		private float m_totalTime;
		
		public MovementStateMeleeComboOne()
        {
            
        }
		
        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering a swing closes the open combo window, so the window cannot stay set while
			// this swing plays.
			m_stateMachine.m_shouldContinueCombo = false;
			if (ValidateAnimation())
			{
				// The clip follows the equipped weapon's swing type. A type other than light or
				// heavy leaves the previous clip playing, though the timer still runs.
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light1swing"].speed = m_stateMachine.m_animation["attack_light1swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_light1swing", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy1swing"].speed = m_stateMachine.m_animation["attack_heavy1swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_heavy1swing", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
			// Pad one's motors are zeroed and the rumble flag is cleared whenever the swing ends,
			// whether by its timer or by an outside ChangeState. The empty catch keeps an
			// exception from the gamepad call from stopping the state change.
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}
			
			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			// While the flag is set, the vibration is re-sent every frame. The first motor
			// strength rises with the combo step, from 0.1 here to 0.5 on the fifth, while the
			// second stays at 0.7.
			if (m_stateMachine.m_rumble)
			{
				try {
					GamePad.SetVibration(PlayerIndex.One, 0.1f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;

            if (m_comboTimer >= m_totalTime)
            {
               
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeMandatoryRecoveryOne);
            }
        }
    }

	/// <summary>
	/// Fixed recovery after the first step. No window is opened here; only the interrupt recovery
	/// that follows opens one.
	/// </summary>
	public class MovementStateMeleeMandatoryRecoveryOne : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;
		
		public MovementStateMeleeMandatoryRecoveryOne()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			// Every mandatory recovery uses GetTotalMandatoryTime, so all five steps share the
			// same length.
			m_mandatoryRecoverTime = m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light1recover"].speed = m_stateMachine.m_animation["attack_light1recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_light1recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy1recover"].speed = m_stateMachine.m_animation["attack_heavy1recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_heavy1recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
		{
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				// Always continues into the matching interrupt recovery, never straight to rest.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeInteruptRecoveryOne);
            }
        }
    }
	
	/// <summary>
	/// Buffer phase of the first step. It opens the combo window and then returns the character to
	/// rest.
	/// </summary>
	public class MovementStateMeleeInteruptRecoveryOne : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeInteruptRecoveryOne()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Opens the combo window for exactly this state's duration and tags it as step 1.
			m_stateMachine.ContinueCombo(m_interuptRecoverTime, 1);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light1buffer"].speed = m_stateMachine.m_animation["attack_light1buffer"].length / (m_interuptRecoverTime);
					m_stateMachine.m_animation.Play("attack_light1buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy1buffer"].speed = m_stateMachine.m_animation["attack_heavy1buffer"].length / (m_interuptRecoverTime);
					m_stateMachine.m_animation.Play("attack_heavy1buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

			// Leaves 0.125 seconds early while the window stays open for the full time. With an
			// interrupt time of 0.5, the state goes to rest at about 0.375 and the flag stays set
			// until about 0.5, so the window is still open in the resting state for roughly the
			// last eighth of a second.
			if (m_interuptRecoverTimer >= m_interuptRecoverTime - 0.125f)
            {
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }
	
	public class MovementStateMeleeComboTwo : State
    {
		private float m_comboTimer;
		private float m_totalTime;
		
		public MovementStateMeleeComboTwo()
        {
            
        }
		
        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering step two closes the window that step one's recovery opened.
			m_stateMachine.m_shouldContinueCombo = false;
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light2swing"].speed = m_stateMachine.m_animation["attack_light2swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_light2swing", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy2swing"].speed = m_stateMachine.m_animation["attack_heavy2swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_heavy2swing", PlayMode.StopAll);
				}
			}

        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}

			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// Second step rumbles at 0.2 on the first motor.
					GamePad.SetVibration(PlayerIndex.One, 0.2f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;
			
            if (m_comboTimer >= m_totalTime)
            {
               
				// Each step chains only to its own mandatory recovery.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeMandatoryRecoveryTwo);
            }
        }
    }

	public class MovementStateMeleeMandatoryRecoveryTwo : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;
		
		public MovementStateMeleeMandatoryRecoveryTwo()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			// Same shared mandatory time as every step.
			m_mandatoryRecoverTime = m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light2recover"].speed = m_stateMachine.m_animation["attack_light2recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_light2recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy2recover"].speed = m_stateMachine.m_animation["attack_heavy2recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_heavy2recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				// Leads into step two's buffer phase.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeInteruptRecoveryTwo);
            }
        }
    }
	
	public class MovementStateMeleeInteruptRecoveryTwo : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeInteruptRecoveryTwo()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Window tagged as step 2, lasting this state's duration.
			m_stateMachine.ContinueCombo(m_interuptRecoverTime, 2);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light2buffer"].speed = m_stateMachine.m_animation["attack_light2buffer"].length / (m_interuptRecoverTime);
					m_stateMachine.m_animation.Play("attack_light2buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy2buffer"].speed = m_stateMachine.m_animation["attack_heavy2buffer"].length / (m_interuptRecoverTime);
					m_stateMachine.m_animation.Play("attack_heavy2buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

			// Same 0.125-second early exit as step one's buffer.
			if (m_interuptRecoverTimer >= m_interuptRecoverTime - 0.125f)
            {
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }
	
	public class MovementStateMeleeComboThree : State
    {
		private float m_comboTimer;
		private float m_totalTime;
		
		public MovementStateMeleeComboThree()
        {
            
        }
		
        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering step three closes the open window.
			m_stateMachine.m_shouldContinueCombo = false;
			if (ValidateAnimation())
			{
				if(m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light3swing"].speed = m_stateMachine.m_animation["attack_light3swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_light3swing", PlayMode.StopAll);
				}
				else if(m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy3swing"].speed = m_stateMachine.m_animation["attack_heavy3swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_heavy3swing", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}

			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// Third step rumbles at 0.3 on the first motor.
					GamePad.SetVibration(PlayerIndex.One, 0.3f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;

            if (m_comboTimer >= m_totalTime)
            {
               
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeMandatoryRecoveryThree);
            }
        }
    }

	public class MovementStateMeleeMandatoryRecoveryThree : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;
		
		public MovementStateMeleeMandatoryRecoveryThree()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			// Shared mandatory time, unchanged by the step number.
			m_mandatoryRecoverTime = m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light3recover"].speed = m_stateMachine.m_animation["attack_light3recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_light3recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy3recover"].speed = m_stateMachine.m_animation["attack_heavy3recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_heavy3recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeInteruptRecoveryThree);
            }
        }
    }
	
	public class MovementStateMeleeInteruptRecoveryThree : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeInteruptRecoveryThree()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Window tagged as step 3.
			m_stateMachine.ContinueCombo(m_interuptRecoverTime, 3);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light3buffer"].speed = m_stateMachine.m_animation["attack_light3buffer"].length / (m_interuptRecoverTime);
					m_stateMachine.m_animation.Play("attack_light3buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy3buffer"].speed = m_stateMachine.m_animation["attack_heavy3buffer"].length / (m_interuptRecoverTime);
					m_stateMachine.m_animation.Play("attack_heavy3buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

            // Same early exit, leaving the window open for the final 0.125 seconds.
            if (m_interuptRecoverTimer >= m_interuptRecoverTime - 0.125f)
            {
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }
	
	public class MovementStateMeleeComboFour : State
    {
		private float m_comboTimer;
		private float m_totalTime;
		
		public MovementStateMeleeComboFour()
        {
            
        }
		
        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering step four closes the open window.
			m_stateMachine.m_shouldContinueCombo = false;
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light4swing"].speed = m_stateMachine.m_animation["attack_light4swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_light4swing", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy4swing"].speed = m_stateMachine.m_animation["attack_heavy4swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_heavy4swing", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}
			
			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// Fourth step rumbles at 0.4 on the first motor.
					GamePad.SetVibration(PlayerIndex.One, 0.4f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;

            if (m_comboTimer >= m_totalTime)
            {
               
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeMandatoryRecoveryFour);
            }
        }
    }
	
	/// <summary>
	/// Pause after the fifth step of either the ground or the air combo. Its length comes from the
	/// equipped weapon rather than from the character's totals, and it plays no clip of its own.
	/// </summary>
	public class MovementStateMeleePostComboRecover : State
    {
		private float m_transitionTimer;
		private float m_transitionTime;

        public MovementStateMeleePostComboRecover()
        {
            
        }

        public override void BeginState()
        {
            m_transitionTimer = 0f;
			// Read from the equipped weapon on each entry, so a weapon change takes effect on the
			// next combo end.
			m_transitionTime = m_stateMachine.m_character.EquippedMeleeWeapon.ComboFinishRecoverTime;
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_transitionTimer += Time.deltaTime;

            if (m_transitionTimer >= m_transitionTime)
            {
				// Same grounded choice between Idle and AirIdle as elsewhere.
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }

	public class MovementStateMeleeMandatoryRecoveryFour : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;
		
		public MovementStateMeleeMandatoryRecoveryFour()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			// Same shared mandatory time as the other steps.
			m_mandatoryRecoverTime = m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light4recover"].speed = m_stateMachine.m_animation["attack_light4recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_light4recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy4recover"].speed = m_stateMachine.m_animation["attack_heavy4recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_heavy4recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeInteruptRecoveryFour);
            }
        }
    }
	
	public class MovementStateMeleeInteruptRecoveryFour : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeInteruptRecoveryFour()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Window tagged as step 4.
			m_stateMachine.ContinueCombo(m_interuptRecoverTime, 4);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light4buffer"].speed = m_stateMachine.m_animation["attack_light4buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_light4buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy4buffer"].speed = m_stateMachine.m_animation["attack_heavy4buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_heavy4buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

            // Same early exit as steps one to three; the fourth step still returns to rest
            // directly.
            if (m_interuptRecoverTimer >= m_interuptRecoverTime - 0.125f)
            {
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }
	
	public class MovementStateMeleeComboFive : State
    {
		private float m_comboTimer;
		private float m_totalTime;
		
		public MovementStateMeleeComboFive()
        {
            
        }
		
        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering the final step closes the open window.
			m_stateMachine.m_shouldContinueCombo = false;
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light5swing"].speed = m_stateMachine.m_animation["attack_light5swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_light5swing", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy5swing"].speed = m_stateMachine.m_animation["attack_heavy5swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_heavy5swing", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}
			
			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// Fifth step rumbles at 0.5 on the first motor, the strongest of the sequence.
					GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;

            if (m_comboTimer >= m_totalTime)
            {
               
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeMandatoryRecoveryFive);
            }
        }
    }

	public class MovementStateMeleeMandatoryRecoveryFive : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;
		
		public MovementStateMeleeMandatoryRecoveryFive()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			// Same shared mandatory time as the other steps.
			m_mandatoryRecoverTime = m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light5recover"].speed = m_stateMachine.m_animation["attack_light5recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_light5recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy5recover"].speed = m_stateMachine.m_animation["attack_heavy5recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_heavy5recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeInteruptRecoveryFive);
            }
        }
    }
	
	public class MovementStateMeleeInteruptRecoveryFive : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeInteruptRecoveryFive()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Window tagged as step 5. It keeps running through PostComboRecover, since that state
			// does not clear it.
			m_stateMachine.ContinueCombo(m_interuptRecoverTime, 5);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_light5buffer"].speed = m_stateMachine.m_animation["attack_light5buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_light5buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_heavy5buffer"].speed = m_stateMachine.m_animation["attack_heavy5buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_heavy5buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

            // Unlike steps one to four, the last step does not go straight to rest. It starts a
            // 0.25-second cross-fade to idle and moves to PostComboRecover, which adds the
            // weapon's ComboFinishRecoverTime before resting.
            if (m_interuptRecoverTimer >= m_interuptRecoverTime - 0.125f)
            {
				m_stateMachine.m_animation.CrossFade("idle", SPELL_CAST_TIME);
				m_stateMachine.ChangeState(CharacterState.STATE_MeleePostComboRecover);
            }
        }
    }
	
	/// <summary>
	/// Holding state for spell casting. It has no timer, so it lasts until another caller changes
	/// state, and SpellCastRecover returns here after each cast.
	/// </summary>
	public class MovementStateSpellStance : State
    {

        public MovementStateSpellStance()
        {
            
        }

        public override void BeginState()
        {
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation.CrossFade("rangedIdle");
			}

			// iframes for skill casting
			if (ValidateCharacter() && m_stateMachine.m_character.EvadeProjectiles())
			{
				// The move to the dash layer happens only when EvadeProjectiles returns true. The
				// player dash states use the same layer.
				m_stateMachine.m_character.gameObject.layer = Layer.PlayerDash;
			}
        }

        public override void EndState()
        {
			// Restores the player's own layer only if the stance moved it, by checking the layer
			// itself rather than asking EvadeProjectiles again. Non-Player characters keep
			// whatever layer they have. PlayerNum 1 maps to PlayerOne and any other number to
			// PlayerTwo.
			if (ValidateCharacter() && m_stateMachine.m_character is Player && m_stateMachine.m_character.gameObject.layer == Layer.PlayerDash)
			{
				if ((m_stateMachine.m_character as Player).PlayerNum == 1)
				{
					m_stateMachine.m_character.gameObject.layer = Layer.PlayerOne;
				}
				else
				{
					m_stateMachine.m_character.gameObject.layer = Layer.PlayerTwo;
				}
			}
        }

        public override void UpdateState()
        {
        }
    }
	
	/// <summary>
	/// Fixed 0.25-second cast, independent of character stats, with no clip change of its own.
	/// </summary>
	public class MovementStateSpellCast : State
    {
		private float m_timer;

        public MovementStateSpellCast()
        {
            
        }

        public override void BeginState()
        {
			// The timer is kept per state object, so it must be reset on each cast.
			m_timer = 0f;
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
		{
			m_timer += Time.deltaTime;

			if (m_timer >= SPELL_CAST_TIME)
			{
				// Cast always moves into its recovery.
				m_stateMachine.ChangeState(CharacterState.STATE_SpellCastRecover);
			}
        }
    }
	
	public class MovementStateSpellCastRecover : State
    {
		private float m_timer;

        public MovementStateSpellCastRecover()
        {
            
        }

        public override void BeginState()
        {
			m_timer = 0f;
			
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
		{
			m_timer += Time.deltaTime;

			if (m_timer >= SPELL_RECOVER_TIME)
			{
				// Returns to the stance rather than to rest, so a caster stays in spell mode
				// between casts.
				m_stateMachine.ChangeState(CharacterState.STATE_SpellStance);
			}
        }
		
    }

	/// <summary>
	/// First charge phase of the power attack. It is timed by how far the charge clip has played
	/// rather than by a timer.
	/// </summary>
	public class MovementStateMeleePowerChargeMandatory : State
    {
        public MovementStateMeleePowerChargeMandatory()
        {
            
        }

        public override void BeginState()
        {
			if (ValidateAnimation())
			{
				// The clip is timed to last 0.5 divided by the charge rate: at a rate of 2 it
				// spans 0.25 seconds, so a 1-second clip plays at speed 4. Play without a mode
				// uses the default, which stops only clips on the same layer.
				m_stateMachine.m_animation["chargeUp"].speed = (m_stateMachine.m_animation["chargeUp"].length) / (0.5f / m_stateMachine.m_character.GetTotalChargeRate());
				m_stateMachine.m_animation.Play("chargeUp");
			}
        }

        public override void EndState()
        {
			// Stops any vibration; unlike the swing states, the charge states leave the rumble
			// flag as it is.
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}
        }

        public override void UpdateState()
        {
			if (ValidateAnimation())
			{
				// Hands over to the interruptible charge once 40 percent of the clip has played,
				// which at a rate of 2 is 0.1 seconds in. Without an Animation the check never
				// passes, so the state then lasts until an outside ChangeState.
				if (m_stateMachine.m_animation["chargeUp"].normalizedTime > 0.4f)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_MeleePowerChargeInterupt);
				}
			}
        }
    }

	/// <summary>
	/// Second charge phase. It sets the same clip speed and has no exit in UpdateState, so the
	/// charge holds until another caller changes state.
	/// </summary>
	public class MovementStateMeleePowerChargeInterupt : State
    {
        public MovementStateMeleePowerChargeInterupt()
        {
            
        }

        public override void BeginState()
        {	
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation["chargeUp"].speed = (m_stateMachine.m_animation["chargeUp"].length) / (0.5f / m_stateMachine.m_character.GetTotalChargeRate());
				m_stateMachine.m_animation.Play("chargeUp");
			}
        }

        public override void EndState()
        {
			// Stops any vibration when the charge is left by whatever route.
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}
        }

        public override void UpdateState()
		{

        }
		
    }

	/// <summary>
	/// Upward power swing, timed by GetTotalPowerSwingSpeed without movement scaling.
	/// </summary>
	public class MovementStateMeleePowerSwingUp : State
    {
		private float m_swingTimer;
		private float m_swingTime;

        public MovementStateMeleePowerSwingUp()
        {
            
        }

        public override void BeginState()
        {
			m_swingTimer = 0f;
			m_swingTime = m_stateMachine.m_character.GetTotalPowerSwingSpeed();
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation["swingUp"].normalizedTime = 0f;
				// The clip is stretched over 1.2 times the swing time, but the state ends at the
				// swing time, so the clip is about 83 percent through (1 / 1.2) when recovery
				// takes over. For example, a 0.5-second swing spreads the clip over 0.6 seconds.
				// normalizedTime is reset first so each swing starts from the beginning.
				m_stateMachine.m_animation["swingUp"].speed = (m_stateMachine.m_animation["swingUp"].length) / ((m_swingTime * 1.2f));
				m_stateMachine.m_animation.Play("swingUp");
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}

			// Clearing the flag here ends the rumble request with the swing, as in the combo
			// steps.
			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// A steady 0.8 on the second motor only, with the first motor off, while the
					// rumble flag is set.
					GamePad.SetVibration(PlayerIndex.One, 0f, 0.8f);
				} catch {
					
				}
			}
			
			m_swingTimer += Time.deltaTime;
			
			if (m_swingTimer >= m_swingTime)	
			{
				m_stateMachine.ChangeState(CharacterState.STATE_MeleePowerSwingMandatoryRecovery);
			}
        }
    }

	/// <summary>
	/// Downward power swing. Its timing is the same as the upward one, and both hand on to the same
	/// recovery state, which picks its clip from PreviousState.
	/// </summary>
	public class MovementStateMeleePowerSwingDown : State
    {
		private float m_swingTimer;
		private float m_swingTime;

        public MovementStateMeleePowerSwingDown()
        {
            
        }

        public override void BeginState()
        {
			m_swingTimer = 0f;
			m_swingTime = m_stateMachine.m_character.GetTotalPowerSwingSpeed();
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation["swingDown"].normalizedTime = 0f;
				// Same 1.2 stretch as the upward swing, so the state ends before the clip does.
				m_stateMachine.m_animation["swingDown"].speed = (m_stateMachine.m_animation["swingDown"].length) / ((m_swingTime * 1.2f));
				m_stateMachine.m_animation.Play("swingDown");
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}
			
			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					GamePad.SetVibration(PlayerIndex.One, 0f, 0.8f);
				} catch {
					
				}
				
			}
			
			m_swingTimer += Time.deltaTime;
			
			if (m_swingTimer >= m_swingTime)	
			{
				// Both swing directions share this recovery state.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleePowerSwingMandatoryRecovery);
			}
        }
    }

	public class MovementStateMeleePowerSwingMandatoryRecovery : State
    {
				
		/// <summary>
		/// Taken from the weapon when possible; see BeginState for the fallback.
		/// </summary>
		private float m_recoveryTime;
		private float m_recoveryTimer;

        public MovementStateMeleePowerSwingMandatoryRecovery()
        {
            
        }

        public override void BeginState()
        {
			m_recoveryTimer = 0f;
			if (ValidateCharacter())
			{
				// Uses the weapon's own recovery time. Without a character it falls back to 0.1
				// seconds.
				m_recoveryTime = m_stateMachine.m_character.EquippedMeleeWeapon.MandatoryRecoveryTime;
			}
			else
			{
				m_recoveryTime = 0.1f;
			}
			if (ValidateAnimation())
			{
				// Picks the recovery clip from the state that led here. Any predecessor other than
				// SwingUp, including an outside ChangeState, gets the down-swing clip. The up clip
				// is spread over 1.2 times the recovery time and the down clip over 1.6 times, so
				// both are still running when the timer ends.
				if (m_stateMachine.PreviousState == CharacterState.STATE_MeleePowerSwingUp)
				{
					m_stateMachine.m_animation["swingUpRecover"].normalizedTime = 0f;
					m_stateMachine.m_animation["swingUpRecover"].speed = (m_stateMachine.m_animation["swingUpRecover"].length) / ((m_recoveryTime * 1.2f));
					m_stateMachine.m_animation.Play("swingUpRecover", PlayMode.StopAll);
				}
				else 
				{
					m_stateMachine.m_animation["swingDownRecover"].normalizedTime = 0f;
					m_stateMachine.m_animation["swingDownRecover"].speed = (m_stateMachine.m_animation["swingDownRecover"].length) / ((m_recoveryTime * 1.6f));
					m_stateMachine.m_animation.Play("swingDownRecover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_recoveryTimer += Time.deltaTime;
			
			if (m_recoveryTimer >= m_recoveryTime)	
			{
				// Always continues into the interrupt recovery before resting.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleePowerSwingInterruptRecovery);
			}
        }
    }

	/// <summary>
	/// Final power-attack phase. It keeps the previous recovery clip playing and only waits out the
	/// weapon's interrupt recovery time.
	/// </summary>
	public class MovementStateMeleePowerSwingInterruptRecovery : State
    {
		private float m_recoveryTime;
		private float m_recoveryTimer;

        public MovementStateMeleePowerSwingInterruptRecovery()
        {
            
        }

        public override void BeginState()
        {
			m_recoveryTimer = 0f;
			if (ValidateCharacter())
			{
				// The weapon's interrupt recovery time, with the same 0.1-second fallback when
				// there is no character.
				m_recoveryTime = m_stateMachine.m_character.EquippedMeleeWeapon.InteruptRecoveryTime;
			}
			else
			{
				m_recoveryTime = 0.1f;
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			m_recoveryTimer += Time.deltaTime;
			
			if (m_recoveryTimer >= m_recoveryTime)	
			{
				// Same grounded choice between Idle and AirIdle as elsewhere.
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }
	
	
	/*
	 * Five forward facing combo attacks for airborn melee skills.
	 */
	public class MovementStateMeleeAirComboOne : State
    {
		/// <summary>
		/// Air steps mirror the ground steps but touch only the air combo flag, so a ground window
		/// and an air window run independently.
		/// </summary>
		private float m_comboTimer;
		private float m_totalTime;

        public MovementStateMeleeAirComboOne()
        {
            
        }

        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering an air step closes the open air window.
			m_stateMachine.m_shouldContinueAirCombo = false;
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					// Light and heavy weapons share the same aerial clips, so both branches do the
					// same thing. A swing type outside those two still skips the clip change.
					m_stateMachine.m_animation["attack_aerial_1swing"].speed = m_stateMachine.m_animation["attack_aerial_1swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_1swing", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_1swing"].speed = m_stateMachine.m_animation["attack_aerial_1swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_1swing", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}
			
			// As on the ground, ending the swing stops the pad and drops the rumble request.
			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// The rumble strengths match the ground steps: 0.1 on the first motor here,
					// rising by 0.1 per step.
					GamePad.SetVibration(PlayerIndex.One, 0.1f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;

            if (m_comboTimer >= m_totalTime)
            {
               
				// Each air step chains only to its own air mandatory recovery.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirMandatoryRecoveryOne);
            }
        }
    }
	
	public class MovementStateMeleeAirComboTwo : State
    {
		private float m_comboTimer;
		private float m_totalTime;
		
		public MovementStateMeleeAirComboTwo()
        {
            
        }
		
        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering air step two closes the air window.
			m_stateMachine.m_shouldContinueAirCombo = false;
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_2swing"].speed = m_stateMachine.m_animation["attack_aerial_2swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_2swing", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_2swing"].speed = m_stateMachine.m_animation["attack_aerial_2swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_2swing", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}

			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// Second air step rumbles at 0.2 on the first motor.
					GamePad.SetVibration(PlayerIndex.One, 0.2f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;
			
            if (m_comboTimer >= m_totalTime)
            {
               
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirMandatoryRecoveryTwo);
            }
        }
    }
	
	public class MovementStateMeleeAirComboThree : State
    {
		private float m_comboTimer;
		private float m_totalTime;
		
		public MovementStateMeleeAirComboThree()
        {
            
        }
		
        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering air step three closes the air window.
			m_stateMachine.m_shouldContinueAirCombo = false;
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_3swing"].speed = m_stateMachine.m_animation["attack_aerial_1swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_3swing", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_3swing"].speed = m_stateMachine.m_animation["attack_aerial_1swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_3swing", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}

			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// Third air step rumbles at 0.3.
					GamePad.SetVibration(PlayerIndex.One, 0.3f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;

            if (m_comboTimer >= m_totalTime)
            {
               
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirMandatoryRecoveryThree);
            }
        }
    }
	
	public class MovementStateMeleeAirComboFour : State
    {
		private float m_comboTimer;
		private float m_totalTime;
		
		public MovementStateMeleeAirComboFour()
        {
            
        }
		
        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering air step four closes the air window.
			m_stateMachine.m_shouldContinueAirCombo = false;
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_4swing"].speed = m_stateMachine.m_animation["attack_aerial_2swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_4swing", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_4swing"].speed = m_stateMachine.m_animation["attack_aerial_2swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_4swing", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}

			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// Fourth air step rumbles at 0.4.
					GamePad.SetVibration(PlayerIndex.One, 0.4f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;

            if (m_comboTimer >= m_totalTime)
            {
               
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirMandatoryRecoveryFour);
            }
        }
    }
	
	public class MovementStateMeleeAirComboFive : State
    {
		private float m_comboTimer;
		private float m_totalTime;
		
		public MovementStateMeleeAirComboFive()
        {
            
        }
		
        public override void BeginState()
        {
            m_comboTimer = 0f;
			m_totalTime = m_stateMachine.m_character.GetTotalSwingSpeed();
			// Entering the last air step closes the air window.
			m_stateMachine.m_shouldContinueAirCombo = false;
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_1swing"].speed = m_stateMachine.m_animation["attack_aerial_1swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_1swing", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_1swing"].speed = m_stateMachine.m_animation["attack_aerial_1swing"].length / m_totalTime;
					m_stateMachine.m_animation.Play("attack_aerial_1swing", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}

			m_stateMachine.m_rumble = false;
        }

        public override void UpdateState()
        {
			if (m_stateMachine.m_rumble)
			{
				try {
					// Fifth air step rumbles at 0.5.
					GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.7f);
				} catch {
					
				}
			}
			
            m_comboTimer += Time.deltaTime;

            if (m_comboTimer >= m_totalTime)
            {
 				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirMandatoryRecoveryFive);
            }
        }
    }

	/// <summary>
	/// Fixed recovery after the first air step. It uses the same shared mandatory time as the
	/// ground, and only the following air interrupt recovery opens the air window.
	/// </summary>
	public class MovementStateMeleeAirMandatoryRecoveryOne : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;

        public MovementStateMeleeAirMandatoryRecoveryOne()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			m_mandatoryRecoverTime =  m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_1recover"].speed = m_stateMachine.m_animation["attack_aerial_1recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_1recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_1recover"].speed = m_stateMachine.m_animation["attack_aerial_1recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_1recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				// Always continues into the matching air interrupt recovery.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirInteruptRecoveryOne);
            }
        }
    }
	
	public class MovementStateMeleeAirMandatoryRecoveryTwo : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;

        public MovementStateMeleeAirMandatoryRecoveryTwo()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			// All air mandatory recoveries share GetTotalMandatoryTime.
			m_mandatoryRecoverTime =  m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_2recover"].speed = m_stateMachine.m_animation["attack_aerial_2recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_2recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_2recover"].speed = m_stateMachine.m_animation["attack_aerial_2recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_2recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				// Leads into air step two's buffer phase.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirInteruptRecoveryTwo);
            }
        }
    }
	
	public class MovementStateMeleeAirMandatoryRecoveryThree : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;

        public MovementStateMeleeAirMandatoryRecoveryThree()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			m_mandatoryRecoverTime =  m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_3recover"].speed = m_stateMachine.m_animation["attack_aerial_1recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_3recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_3recover"].speed = m_stateMachine.m_animation["attack_aerial_1recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_3recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
		{
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				// Leads into air step three's buffer phase.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirInteruptRecoveryThree);
            }
        }
    }
	
	public class MovementStateMeleeAirMandatoryRecoveryFour : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;

        public MovementStateMeleeAirMandatoryRecoveryFour()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			m_mandatoryRecoverTime =  m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_4recover"].speed = m_stateMachine.m_animation["attack_aerial_2recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_4recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_4recover"].speed = m_stateMachine.m_animation["attack_aerial_2recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_4recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
		{
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				// Leads into air step four's buffer phase.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirInteruptRecoveryFour);
            }
        }
    }	
	
	public class MovementStateMeleeAirMandatoryRecoveryFive : State
    {
		private float m_mandatoryRecoverTimer;
		private float m_mandatoryRecoverTime;

        public MovementStateMeleeAirMandatoryRecoveryFive()
        {
            
        }

        public override void BeginState()
        {
            m_mandatoryRecoverTimer = 0f;
			m_mandatoryRecoverTime =  m_stateMachine.m_character.GetTotalMandatoryTime();
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_1recover"].speed = m_stateMachine.m_animation["attack_aerial_1recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_1recover", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_1recover"].speed = m_stateMachine.m_animation["attack_aerial_1recover"].length / m_mandatoryRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_1recover", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
		{
            m_mandatoryRecoverTimer += Time.deltaTime;

            if (m_mandatoryRecoverTimer >= m_mandatoryRecoverTime)
            {
				// Leads into the last air buffer phase, which ends the air combo.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleeAirInteruptRecoveryFive);
            }
        }
    }
	
	
	/// <summary>
	/// Buffer phase of the first air step. It opens the air window and then drops the character
	/// into AirIdle.
	/// </summary>
	public class MovementStateMeleeAirInteruptRecoveryOne : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeAirInteruptRecoveryOne()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Opens the air window for this state's length, tagged as step 1.
			m_stateMachine.ContinueAirCombo(m_interuptRecoverTime, 1);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_1buffer"].speed = m_stateMachine.m_animation["attack_aerial_1buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_1buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_1buffer"].speed = m_stateMachine.m_animation["attack_aerial_1buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_1buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

            // Unlike the ground version, this waits the full time and always lands in AirIdle
            // without a grounded check. Because the machine's window timer got one extra frame
            // when the window opened, the flag clears at about the same time the state ends.
            if (m_interuptRecoverTimer >= m_interuptRecoverTime)
            {
				m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
            }
        }
    }
	
	public class MovementStateMeleeAirInteruptRecoveryTwo : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeAirInteruptRecoveryTwo()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Air window tagged as step 2.
			m_stateMachine.ContinueAirCombo(m_interuptRecoverTime, 2);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_2buffer"].speed = m_stateMachine.m_animation["attack_aerial_2buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_2buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_2buffer"].speed = m_stateMachine.m_animation["attack_aerial_2buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_2buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

            if (m_interuptRecoverTimer >= m_interuptRecoverTime)
            {
				m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
            }
        }
    }
	
	public class MovementStateMeleeAirInteruptRecoveryThree : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeAirInteruptRecoveryThree()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Air window tagged as step 3.
			m_stateMachine.ContinueAirCombo(m_interuptRecoverTime, 3);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_3buffer"].speed = m_stateMachine.m_animation["attack_aerial_1buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_3buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_3buffer"].speed = m_stateMachine.m_animation["attack_aerial_1buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_3buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

            if (m_interuptRecoverTimer >= m_interuptRecoverTime)
            {
				m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
            }
        }
    }
	
	public class MovementStateMeleeAirInteruptRecoveryFour : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeAirInteruptRecoveryFour()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Air window tagged as step 4.
			m_stateMachine.ContinueAirCombo(m_interuptRecoverTime, 4);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_4buffer"].speed = m_stateMachine.m_animation["attack_aerial_2buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_4buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_4buffer"].speed = m_stateMachine.m_animation["attack_aerial_2buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_4buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

            if (m_interuptRecoverTimer >= m_interuptRecoverTime)
            {
				m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
            }
        }
    }
	
	public class MovementStateMeleeAirInteruptRecoveryFive : State
    {
        private float m_interuptRecoverTimer;
		private float m_interuptRecoverTime;
		
		public MovementStateMeleeAirInteruptRecoveryFive()
        {
            
        }

        public override void BeginState()
        {
            m_interuptRecoverTimer = 0f;
			m_interuptRecoverTime = m_stateMachine.m_character.GetTotalInteruptTime();
			// Air window tagged as step 5.
			m_stateMachine.ContinueAirCombo(m_interuptRecoverTime, 5);
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Light)
				{
					m_stateMachine.m_animation["attack_aerial_1buffer"].speed = m_stateMachine.m_animation["attack_aerial_1buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_1buffer", PlayMode.StopAll);
				}
				else if (m_stateMachine.m_character.EquippedMeleeWeapon.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
				{
					m_stateMachine.m_animation["attack_aerial_1buffer"].speed = m_stateMachine.m_animation["attack_aerial_1buffer"].length / m_interuptRecoverTime;
					m_stateMachine.m_animation.Play("attack_aerial_1buffer", PlayMode.StopAll);
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_interuptRecoverTimer += Time.deltaTime;

            if (m_interuptRecoverTimer >= m_interuptRecoverTime)
            {
				// The fifth air step ends in PostComboRecover like the ground combo, but without
				// the idle cross-fade first. PostComboRecover itself plays no clip.
				m_stateMachine.ChangeState(CharacterState.STATE_MeleePostComboRecover);
            }
        }
    }

	/// <summary>
	/// Flinch after taking a hit. It decides at the end between Stunned, resting, or the knockback
	/// chain.
	/// </summary>
	public class MovementStateHit : State
    {
		private float m_hitTimer;
		private float m_hitTime;
		/// <summary>
		/// Filled by the ground raycast in UpdateState and read only when that raycast hit
		/// something.
		/// </summary>
		private RaycastHit m_hitInfo;
		
        public MovementStateHit()
        {
            
        }

        public override void BeginState()
        {
			m_hitTimer = 0f;
			// The flinch lasts 20 percent longer than the character's HitTime: 0.5 becomes 0.6
			// seconds.
			m_hitTime = m_stateMachine.m_character.HitTime * 1.2f;

			// Full strength on the first motor, for players only; UpdateState switches it off
			// after 0.25 seconds.
			if (ValidateCharacter() && m_stateMachine.m_character.Type == Character.CharacterType.TYPE_Player)
			{
				try {
					GamePad.SetVibration(PlayerIndex.One, 1.0f, 0.0f);
				} catch {
					
				}
			}

			if (ValidateAnimation())
			{
				// Rewinding before Play restarts the flinch even if it was still playing from an
				// earlier hit.
				m_stateMachine.m_animation["flinch"].normalizedTime = 0f;
				m_stateMachine.m_animation.Play("flinch", PlayMode.StopAll);
			}
		}

        public override void EndState()
        {
			// make sure that the gamepad vibration stops
			try {
				GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
			} catch {
				
			}
        }

		// set player movement off for a time
        public override void UpdateState()
        {
            m_hitTimer += Time.deltaTime;
			
			// Reuses the 0.25-second spell constant as the rumble length. From then on, the off
			// command is sent every frame until the state ends.
			if (ValidateCharacter() && m_stateMachine.m_character.Type == Character.CharacterType.TYPE_Player && m_hitTimer >= SPELL_CAST_TIME)
			{
				try {
						GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
				} catch {
					
				}
			}

			if (m_hitTimer >= m_hitTime)
			{

                //被石化时进入stunned状态
				if (m_stateMachine.m_isStunned)
				{
                    // A stun that is still pending takes over here. The machine's stun countdown,
                    // not this state, later moves the character out of Stunned.
                    m_stateMachine.ChangeState(CharacterState.STATE_Stunned);
				}
                else
                {
                    // Flying and player archetypes rest outright. Others rest only when a 0.5-unit
                    // downward ray hits something tagged Seasonal or OneWay; && binds tighter than
                    // ||, so the tag test applies only to the raycast branch, which runs only when
                    // neither archetype matched. Anything else, including a missing character,
                    // goes to Knockback.
                    if (ValidateCharacter() && (m_stateMachine.m_character.Archetype == Character.CharacterArchetype.TYPE_Fly || m_stateMachine.m_character.Archetype == Character.CharacterArchetype.TYPE_Player ||
                        // check if we are on ground
                        Physics.Raycast(m_stateMachine.m_character.transform.position, Vector3.down, out m_hitInfo, 0.5f) && (m_hitInfo.transform.CompareTag("Seasonal") || m_hitInfo.transform.CompareTag("OneWay"))))
                    {
                        m_stateMachine.ChangeState(CharacterState.STATE_Idle);
                    }
                    else
                    {
                        m_stateMachine.ChangeState(CharacterState.STATE_Knockback);
                    }
                }
                 
			}
        }
    }
	
	/// <summary>
	/// First knockback phase. It is timed by the character's KnockbackTime and always continues
	/// into the falling phase.
	/// </summary>
	public class MovementStateKnockback : State
    {
		private float m_knockbackTimer;
		private float m_knockbackTime;
		
        public MovementStateKnockback()
        {
            
        }

        public override void BeginState()
        {
            m_knockbackTimer = 0f;
			// Read fresh on each entry, so the knockback length can differ from hit to hit.
			m_knockbackTime = m_stateMachine.m_character.KnockbackTime;
			
			if (ValidateAnimation())
			{
				// A frozen character just stops animating. Otherwise the knockback clip plays at
				// four times speed, with flinch as the fallback when the character has no
				// knockback clip. Nothing new is started when the previous state was
				// KnockbackOnAss.
				if (m_stateMachine.m_character.IsFrozen)
				{
					m_stateMachine.m_animation.Stop();
				}
				else if(m_stateMachine.PreviousState != CharacterState.STATE_KnockbackOnAss)
				{						
					if (m_stateMachine.m_animation["knockback"] == null)
					{
						m_stateMachine.m_animation.Play("flinch", PlayMode.StopAll);
					}
					else
					{
						m_stateMachine.m_animation["knockback"].speed = 4.0f;
						m_stateMachine.m_animation.CrossFade("knockback");
					}
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_knockbackTimer += Time.deltaTime;
			
			// After KnockbackTime the character moves to the falling phase whether or not it has
			// landed.
			if (m_knockbackTimer >= m_knockbackTime)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_KnockbackOnAss);
			}
        }
    }
	
	/// <summary>
	/// Falling phase of the knockback. KnockbackTime is a minimum here, not an exact length.
	/// </summary>
	public class MovementStateKnockbackOnAss : State
    {
		private float m_knockbackTimer;
		private float m_knockbackTime;
		
        public MovementStateKnockbackOnAss()
        {
            
        }

        public override void BeginState()
        {
            m_knockbackTimer = 0f;
			// Reuses KnockbackTime as a minimum: the state ends only once that time has passed and
			// the controller is grounded, so a long fall keeps it going past the time.
			m_knockbackTime = m_stateMachine.m_character.KnockbackTime;
			
			if (ValidateAnimation())
			{
				if (m_stateMachine.m_character.IsFrozen)
				{
					m_stateMachine.m_animation.Stop();
				}
				else if(m_stateMachine.m_animation["knockbackLoop"] == null)
				{						
					m_stateMachine.m_animation.Play("flinch", PlayMode.StopAll);
				}
				else
				{
					// Cross-fades into the looping knockback clip when the character has one,
					// otherwise plays flinch from scratch.
					m_stateMachine.m_animation.CrossFade("knockbackLoop");
				}
			}
        }

        public override void EndState()
        {
			// Captures the landing velocity for KnockbackRecover, which begins next when this
			// state's own UpdateState makes the change. A missing controller stores zero, so the
			// follow-on push does nothing.
			if (ValidateCharacterController())
			{
				m_stateMachine.m_velocity = m_stateMachine.m_character.CharacterMovement.Controller.velocity;
			}
			else 
			{
				m_stateMachine.m_velocity = Vector3.zero;
			}
        }

        public override void UpdateState()
        {
            // The exit check below reads the controller without the Validate helpers, so a
            // character in this phase is assumed to have a movement component and a controller.
            m_knockbackTimer += Time.deltaTime;
			
			// should be falling for some time before landing
			if (m_knockbackTimer >= m_knockbackTime && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_KnockbackRecover);
			}
        }
    }
	
	/// <summary>
	/// Landing recovery. It optionally plays a ground clip while pushing the character on with the
	/// stored velocity, then a recover clip, then rests.
	/// </summary>
	public class MovementStateKnockbackRecover : State
    {
		private float m_recoverTimer;
		private float m_recoverTime;
		private bool m_playedAnimation;

        public MovementStateKnockbackRecover()
        {
            
        }

        public override void BeginState()
        {
			m_playedAnimation = false;
            m_recoverTimer = 0f;
			// Recovery lasts one second of timer. When a knockbackGround clip is cross-faded, the
			// timer starts at -1, stretching the state to two seconds: a ground phase from -1 to
			// 0, then the recover clip from 0 to 1.
			m_recoverTime = 1f;

			if (ValidateCharacter() && ValidateAnimation())
			{
				if (m_stateMachine.m_character.IsFrozen)
				{
					m_stateMachine.m_animation.Stop();
				}
				else if (m_stateMachine.m_animation["knockbackGround"] != null)
				{
					m_stateMachine.m_animation.CrossFade("knockbackGround");
					m_recoverTimer = -1f;
				}
			}


        }

        public override void EndState()
        {
			m_stateMachine.m_velocity = Vector3.zero;
        }

        public override void UpdateState()
        {
            m_recoverTimer += Time.deltaTime;

            // Frozen characters skip both the push and the recover clip but still leave once the
            // timer runs out.
            if (ValidateCharacter() && !m_stateMachine.m_character.IsFrozen)
			{
				// continue movement after knockback
				if (ValidateCharacterMovement() && m_recoverTimer < -0.5f)
				{
					// Continues the stored horizontal velocity at half strength for the first half
					// second of the ground phase, then at one fifth until -0.2. With a landing
					// velocity x of 8 the force is 4, then 1.6. These pushes happen only when the
					// timer started at -1.
					m_stateMachine.m_character.CharacterMovement.ForwardForce = m_stateMachine.m_velocity.x / 2f;
				}
				else if (ValidateCharacterMovement() && m_recoverTimer < -0.2f)
				{
					m_stateMachine.m_character.CharacterMovement.ForwardForce = m_stateMachine.m_velocity.x / 5f;
				}

				// play a seperate animation after recovering from knockback
				if (m_recoverTimer >= 0f && !m_playedAnimation && ValidateAnimation())
				{
					// Runs once, guarded by m_playedAnimation. The clip is stretched to the
					// one-second recover time, and a missing clip still marks it as played so the
					// lookup is not repeated.
					if (m_stateMachine.m_animation["knockbackRecover"] != null)
					{
						m_stateMachine.m_animation["knockbackRecover"].speed = m_stateMachine.m_animation["knockbackRecover"].length / m_recoverTime;
						m_stateMachine.m_animation.Play("knockbackRecover");
					}

					m_playedAnimation = true;
				}
			}
                

            // On the way out, a stun that is still pending diverts to Stunned, the same rule Hit
            // uses.
            if (m_recoverTimer >= m_recoverTime)
            {
                //如果knockback时被石化的话进入Stunned状态
                if (m_stateMachine.m_isStunned)
                {
                    m_stateMachine.ChangeState(CharacterState.STATE_Stunned);
                }
                else
                {
                    if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
                    {
                        m_stateMachine.ChangeState(CharacterState.STATE_Idle);
                    }
                    else
                    {
                        m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
                    }
                }                
            }
        }
    }
	
	public class MovementStateSuspended : State
    {
		private float m_suspendedTime;
		private float m_suspendedTimer;

        public MovementStateSuspended()
        {
            
        }

        public override void BeginState()
        {
			// A fixed two-second hold with the animation stopped, independent of any character
			// value, then rest according to whether the character is grounded.
			m_suspendedTime = 2f;
			m_suspendedTimer = 0f;
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation.Stop();
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_suspendedTimer += Time.deltaTime;
			
			if (m_suspendedTimer >= m_suspendedTime)
			{
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }

	/// <summary>
	/// Has no timer of its own. The machine's UpdateState ends it once StunTime has elapsed,
	/// choosing Idle or AirIdle.
	/// </summary>
	public class MovementStateStunned : State
    {
        public MovementStateStunned()
        {
            
        }

        public override void BeginState()
        {
			//will just exist until stun duration is over
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
			
        }
    }
	
	/// <summary>
	/// Ground movement state. It only picks a clip on entry and has no exit of its own.
	/// </summary>
	public class MovementStateWalking : State
    {
        public MovementStateWalking()
        {
            
        }

        public override void BeginState()
        {
			if (ValidateAnimation())
			{
				// Stalkers use the walk clip only while their AI is patrolling; this assumes a
				// Stalker carries an AI_Stalker component. All other characters, and Stalkers in
				// other AI states, run.
				if (m_stateMachine.m_character is Stalker && (m_stateMachine.m_character as Stalker).GetComponent<AI_Stalker>().AIState == AI_Stalker.StalkerAIState.AI_Patrol)
				{
					m_stateMachine.m_animation.CrossFade("walk");
				}
				else 
				{
					m_stateMachine.m_animation.CrossFade("run");
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {

        }
    }


    public class MovementStateJumping : State
    {


        public MovementStateJumping()
        {

        }

        public override void BeginState()
        {
			if (ValidateAnimation())
			{
				// Characters without a jump clip keep whatever clip they had.
				if (m_stateMachine.m_animation["jump"] != null)
				{
					m_stateMachine.m_animation.CrossFade("jump", 0.1f);
				}
			}
				
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {

        }
    }

    public class MovementStateAirIdle : State
    {
        public MovementStateAirIdle()
        {

        }

        public override void BeginState()
        {
			if (ValidateAnimation())
			{
				// Characters without an airIdle clip keep whatever clip they had.
				if (m_stateMachine.m_animation["airIdle"] != null)
				{
					m_stateMachine.m_animation.CrossFade("airIdle");
				}
			}
				
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {

        }		
    }
	
	/// <summary>
	/// Moving part of a leftward dash. Its timing is split from the dash total so that
	/// DashingCooldown makes up the rest.
	/// </summary>
	public class MovementStateDashingLeft : State
    {
        private float m_dashTimer;
        private float m_dashTime;

        public MovementStateDashingLeft()
        {
            
        }

        public override void BeginState()
		{
			m_dashTimer = 0f;
			// The dash time is the total dash time minus the end-of-dash recover, and
			// DashingCooldown lasts exactly that recover, so together they take GetTotalDashTime.
			// For example, 0.5 with a 0.1 recover splits into 0.4 and 0.1.
			m_dashTime = m_stateMachine.m_character.GetTotalDashTime() - m_stateMachine.m_character.EndOfDashRecover;
			if (ValidateCharacter())
			{
				// Layer and clip changes apply only to players, BossPlayer, Grunt and GruntMage,
				// and only when an Animation is present. Other characters just run the timer.
				if (m_stateMachine.m_character.Type == Character.CharacterType.TYPE_Player || m_stateMachine.m_character is BossPlayer || m_stateMachine.m_character is Grunt || m_stateMachine.m_character is GruntMage)
				{
					if (ValidateAnimation())
					{
						if (m_stateMachine.m_character.Type == Character.CharacterType.TYPE_Player || m_stateMachine.m_character is BossPlayer)
						{
							// Only players and BossPlayer move to the dash layer; grunts keep
							// theirs.
							m_stateMachine.m_character.gameObject.layer = Layer.PlayerDash;
						}
						
						
						bool replacedDashType = false;
						
						// With aspect buffs on, every occupied slot is asked, and any one
						// returning true switches to the dash-attack clips. The loop does not stop
						// early, so every aspect's ReplaceDashWithComboFive is called. With buffs
						// off, only EventAspect is asked.
						if (m_stateMachine.m_character.AspectBuffsEnabled)
						{
							for (int i = 0; i < m_stateMachine.m_character.PlayerAspectSlots; i++)
							{
								if (m_stateMachine.m_character.PlayerAspects[i] != null && m_stateMachine.m_character.PlayerAspects[i].ReplaceDashWithComboFive())
								{
									replacedDashType = true;
								}
							}
						}
						else 
						{
							if (m_stateMachine.m_character.EventAspect != null && m_stateMachine.m_character.EventAspect.ReplaceDashWithComboFive())
							{
								replacedDashType = true;
							}
						}
						
						if (!replacedDashType)
						{
							// Clips are named relative to facing: dashing left while facing left
							// plays the toward clip, and dashing left while facing right plays the
							// away clip.
							if (m_stateMachine.m_character.Forward == Character.ForwardDirection.FORWARD_Left)
							{
								m_stateMachine.m_animation.Play("dash_twd");
							}
							else 
							{
								m_stateMachine.m_animation.Play("dash_away");
							}
						}
						else 
						{
							if (m_stateMachine.m_character.Forward == Character.ForwardDirection.FORWARD_Left)
							{
								m_stateMachine.m_animation.Play("dashAttack_twd");
							}
							else 
							{
								m_stateMachine.m_animation.Play("dashAttack_away");
							}
						}
					}
				}	
			}
        }

        public override void EndState()
        {
			// Restores the player's own layer by PlayerNum, with 1 giving PlayerOne and any other
			// number PlayerTwo. The as-cast expects TYPE_Player characters to be Player objects.
			if (ValidateCharacter() && m_stateMachine.m_character.Type == Character.CharacterType.TYPE_Player)
			{
				if ((m_stateMachine.m_character as Player).PlayerNum == 1)
				{
					m_stateMachine.m_character.gameObject.layer = Layer.PlayerOne;
				}
				else 
				{
					m_stateMachine.m_character.gameObject.layer = Layer.PlayerTwo;
				}
			}
        }

        public override void UpdateState()
        {
			m_dashTimer += Time.deltaTime;
			
			//second half of dash is turning animation
			if (m_dashTimer >= m_dashTime)
			{
				// Always continues into the short cooldown, which decides where the character
				// rests.
				m_stateMachine.ChangeState(CharacterState.STATE_DashingCooldown);
			}
        }
    }
	
	/// <summary>
	/// Mirror of DashingLeft. The timing and layer rules are the same, with the toward and away
	/// clips swapped.
	/// </summary>
	public class MovementStateDashingRight : State
    {
        private float m_dashTimer;
        private float m_dashTime;

        public MovementStateDashingRight()
        {
            
        }

        public override void BeginState()
		{
			m_dashTimer = 0f;
			// Same split as DashingLeft: the moving part is the dash total minus the end-of-dash
			// recover.
			m_dashTime = m_stateMachine.m_character.GetTotalDashTime() - m_stateMachine.m_character.EndOfDashRecover;
			if (ValidateCharacter())
			{
				if (m_stateMachine.m_character.Type == Character.CharacterType.TYPE_Player || m_stateMachine.m_character is BossPlayer || m_stateMachine.m_character is Grunt || m_stateMachine.m_character is GruntMage)
				{
					if (ValidateAnimation())
					{
						if (m_stateMachine.m_character.Type == Character.CharacterType.TYPE_Player || m_stateMachine.m_character is BossPlayer)
						{
							m_stateMachine.m_character.gameObject.layer = Layer.PlayerDash;
						}
						
						bool replacedDashType = false;
						
						if (m_stateMachine.m_character.AspectBuffsEnabled)
						{
							for (int i = 0; i < m_stateMachine.m_character.PlayerAspectSlots; i++)
							{
								if (m_stateMachine.m_character.PlayerAspects[i] != null && m_stateMachine.m_character.PlayerAspects[i].ReplaceDashWithComboFive())
								{
									replacedDashType = true;
								}
							}
						}
						else 
						{
							if (m_stateMachine.m_character.EventAspect != null && m_stateMachine.m_character.EventAspect.ReplaceDashWithComboFive())
							{
								replacedDashType = true;
							}
						}
						
						if (!replacedDashType)
						{
							// Facing left while dashing right means moving away, hence the away
							// clip.
							if (m_stateMachine.m_character.Forward == Character.ForwardDirection.FORWARD_Left)
							{
								m_stateMachine.m_animation.Play("dash_away");
							}
							else 
							{
								m_stateMachine.m_animation.Play("dash_twd");
							}
						}
						else 
						{
							if (m_stateMachine.m_character.Forward == Character.ForwardDirection.FORWARD_Left)
							{
								m_stateMachine.m_animation.Play("dashAttack_away");
							}
							else 
							{
								m_stateMachine.m_animation.Play("dashAttack_twd");
							}
						}
					}
				}
				
			}
        }

        public override void EndState()
        {
			// Same layer restore as DashingLeft.
			if (ValidateCharacter() && m_stateMachine.m_character.Type == Character.CharacterType.TYPE_Player)
			{
				if ((m_stateMachine.m_character as Player).PlayerNum == 1)
				{
					m_stateMachine.m_character.gameObject.layer = Layer.PlayerOne;
				}
				else 
				{
					m_stateMachine.m_character.gameObject.layer = Layer.PlayerTwo;
				}
			}
        }

        public override void UpdateState()
        {
			m_dashTimer += Time.deltaTime;
			
			//second half of dash is turning animation
			if (m_dashTimer >= m_dashTime)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_DashingCooldown);
			}
        }
    }
	
	public class MovementStateDashingCooldown : State
    {
        private float m_dashTimer;
        private float m_dashTime;

        public MovementStateDashingCooldown()
        {
            
        }

        public override void BeginState()
		{
			m_dashTimer = 0f;
			// The cooldown is the end-of-dash recover that the dash states subtracted from their
			// own length.
			m_dashTime = m_stateMachine.m_character.EndOfDashRecover;
			if (ValidateAnimation())
			{
				// Keeps running when the dash went the way the character faces, otherwise switches
				// to idle at once. The check reads PreviousState, so it depends on being entered
				// from one of the two dash states.
				if ((m_stateMachine.PreviousState == CharacterState.STATE_DashingLeft && m_stateMachine.m_character.Forward == Character.ForwardDirection.FORWARD_Left) || (m_stateMachine.PreviousState == CharacterState.STATE_DashingRight && m_stateMachine.m_character.Forward == Character.ForwardDirection.FORWARD_Right))
				{
					m_stateMachine.m_animation.CrossFade("run", 0.2f);
				}
				else 
				{
					m_stateMachine.m_animation.Play("idle");
				}
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_dashTimer += Time.deltaTime;
			
			//small cooldown after dash
			if (m_dashTimer >= m_dashTime)
			{
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					// Leaving a dash in the air with no jump counted sets the count to one, the
					// same as having used the first jump.
					if (ValidateCharacter() && m_stateMachine.m_character.CurrentJumpNum == 0)
					{
						m_stateMachine.m_character.CurrentJumpNum = 1;
					}
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }

	/// <summary>
	/// Parry window. Its clip is stretched to the window length, and it always continues into
	/// ParryRecover.
	/// </summary>
	public class MovementStateParry : State
    {
        private float m_parryTimer;
        private float m_parryTime;

        public MovementStateParry()
        {
            
        }

        public override void BeginState()
		{
			m_parryTimer = 0f;
			// Read on each entry, so changes to the parry stat apply from the next parry.
			m_parryTime = m_stateMachine.m_character.GetTotalParryWindowTime();
			if (ValidateAnimation())
			{
				// The clip spans exactly the parry window, for example a 0.6-second clip over a
				// 0.3-second window plays at speed 2.
				m_stateMachine.m_animation["parry"].speed = m_stateMachine.m_animation["parry"].length / m_parryTime;
				m_stateMachine.m_animation.Play("parry");
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_parryTimer += Time.deltaTime;
			
			//small cooldown before parry window closes
			if (m_parryTimer >= m_parryTime)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_ParryRecover);
			}
        }
    }

	public class MovementStateParryRecover : State
    {
        private float m_parryTimer;
		
        public MovementStateParryRecover()
        {
            
        }

        public override void BeginState()
		{
			m_parryTimer = 0f;
			if (ValidateAnimation())
			{
				// The recover clip is stretched to 0.925 seconds, but the state leaves at 0.8, so
				// roughly 86 percent of it (0.8 / 0.925) has played when the state ends.
				m_stateMachine.m_animation["parryRecover"].speed = m_stateMachine.m_animation["parryRecover"].length / 0.925f;
				m_stateMachine.m_animation.Play("parryRecover");
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_parryTimer += Time.deltaTime;
			//small buffer for recovery animation
			if (m_parryTimer >= 0.8f)
			{
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }
	
	public class MovementStateParryCounter : State
    {
        private float m_parryTimer;
		
        public MovementStateParryCounter()
        {
            
        }

        public override void BeginState()
		{
			m_parryTimer = 0f;
			if (ValidateAnimation())
			{
				// The clip and the state both last 0.15 seconds.
				m_stateMachine.m_animation["parryCounter"].speed = m_stateMachine.m_animation["parryCounter"].length / 0.150f;
				m_stateMachine.m_animation.Play("parryCounter");
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_parryTimer += Time.deltaTime;
			//small buffer for counter animation
			if (m_parryTimer >= 0.15f)
			{
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }
	
	/// <summary>
	/// First of two fixed 0.25-second item phases. Each stretches its clip to that length, reusing
	/// the spell cast constant.
	/// </summary>
	public class MovementStateUseItem : State
    {
        private float m_useItemTimer;
		
        public MovementStateUseItem()
        {
            
        }

        public override void BeginState()
		{
			m_useItemTimer = 0f;
			if (ValidateAnimation ())
			{
				// The clip length is fitted into 0.25 seconds, so a 0.5-second clip plays at speed
				// 2.
				m_stateMachine.m_animation ["useItem"].speed = m_stateMachine.m_animation ["useItem"].length / SPELL_CAST_TIME;
				m_stateMachine.m_animation.Play ("useItem");
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_useItemTimer += Time.deltaTime;
			
			if (m_useItemTimer >= SPELL_CAST_TIME)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_UseItemRecover);
			}
        }
    }
	
	public class MovementStateUseItemRecover : State
    {
        private float m_useItemTimer;
		
        public MovementStateUseItemRecover()
        {
            
        }

        public override void BeginState()
		{
			m_useItemTimer = 0f;
			if (ValidateAnimation())
			{
				// Same 0.25-second fit as the first phase.
				m_stateMachine.m_animation["useItemRecover"].speed = m_stateMachine.m_animation["useItemRecover"].length / SPELL_CAST_TIME;
				m_stateMachine.m_animation.Play("useItemRecover");
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_useItemTimer += Time.deltaTime;
			
			if (m_useItemTimer >= SPELL_CAST_TIME)
			{
				// Same grounded choice between Idle and AirIdle as elsewhere.
				if (ValidateCharacterController() && m_stateMachine.m_character.CharacterMovement.Controller.isGrounded)
				{
					m_stateMachine.ChangeState(CharacterState.STATE_Idle);
				}
				else 
				{
					m_stateMachine.ChangeState(CharacterState.STATE_AirIdle);
				}
			}
        }
    }

	public class MovementStateHide : State
    {
        private float m_hideTimer;
        private float m_hideTime;
		
        public MovementStateHide()
        {
            
        }

        public override void BeginState()
        {
			m_hideTimer = 0f;
			// The hide length comes from the character and is read on each entry.
			m_hideTime = m_stateMachine.m_character.HideTime;
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation.Play("hide", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_hideTimer += Time.deltaTime;
			
			// Uses strict greater-than, and Idle is chosen without a grounded check.
			if (m_hideTimer > m_hideTime)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_Idle);
			}
        }
    }
	
	public class MovementStateUnhide : State
    {
        private float m_unhideTimer;
        private float m_unhideTime;
		
        public MovementStateUnhide()
        {
            
        }

        public override void BeginState()
        {
			m_unhideTimer = 0f;
			// The unhide length comes from the character; the clip cross-fades in and is not
			// stretched to fit.
			m_unhideTime = m_stateMachine.m_character.UnhideTime;
			if (ValidateAnimation())
			{
				m_stateMachine.m_animation.CrossFade("unhide");
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {
            m_unhideTimer += Time.deltaTime;
			
			// Same strict comparison and unconditional Idle as Hide.
			if (m_unhideTimer > m_unhideTime)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_Idle);
			}
        }
    }

	/// <summary>
	/// Plays a clip named by the character for a chosen time, then rests in Idle.
	/// </summary>
	public class MovementStateCustomAnimation : State
	{
		private float m_animationTimer;
		private float m_animationTime;
		private bool m_animationSpread;
		private string m_animationName;
		
		public MovementStateCustomAnimation()
        {
            
        }
		
		public override void BeginState()
		{
			if (ValidateCharacter() && ValidateAnimation())
			{
				m_animationTimer = 0f;
				// The name, spread flag and time are read from the character each time the state
				// begins, so they must be set before ChangeState.
				m_animationName = m_stateMachine.m_character.CustomAnimationName;
				m_animationSpread = m_stateMachine.m_character.CustomAnimationSpread;
				
				if (m_animationSpread)
				{
					// Spread mode stretches the clip to fit. A custom time is shortened by 0.2
					// seconds with a 0.2-second floor, so 1.0 gives 0.8 and 0.3 gives 0.2. With no
					// custom time, the clip's own length is used. The clip is then played from
					// scratch with StopAll.
					if (m_stateMachine.m_character.CustomAnimationTime != 0f)
					{
						m_animationTime = Mathf.Max(m_stateMachine.m_character.CustomAnimationTime - 0.2f, 0.2f);
					}
					else 
					{
						m_animationTime = m_stateMachine.m_animation[m_stateMachine.m_character.CustomAnimationName].length;
					}
					m_stateMachine.m_animation[m_animationName].speed = m_stateMachine.m_animation[m_animationName].length / m_animationTime;
					m_stateMachine.m_animation.Play(m_animationName, PlayMode.StopAll);
				}
				else 
				{
					// Without spread, the clip keeps its current speed. The duration is either the
					// custom time or length divided by speed (a 2-second clip at speed 2 lasts 1
					// second), and the cross-fade takes a tenth of that duration.
					if (m_stateMachine.m_character.CustomAnimationTime != 0f)
					{
						m_animationTime = m_stateMachine.m_character.CustomAnimationTime;
					}
					else 
					{
						m_animationTime = m_stateMachine.m_animation[m_stateMachine.m_character.CustomAnimationName].length / m_stateMachine.m_animation[m_stateMachine.m_character.CustomAnimationName].speed;
					}
					m_stateMachine.m_animation.CrossFade(m_animationName, m_animationTime / 10f);
				}
			}
			

		}
		
		public override void EndState()
		{
		}
		
		public override void UpdateState()
		{
			m_animationTimer += Time.deltaTime;
			
			// Always ends in Idle, without a grounded check.
			if (m_animationTimer >= m_animationTime)
			{
				m_stateMachine.ChangeState(CharacterState.STATE_Idle);
			}	
		}
	}

	/// <summary>
	/// Empty hooks: the character stays here until another caller changes state.
	/// </summary>
	public class MovementStateRoomTransition : State
	{
		public MovementStateRoomTransition()
        {
            
        }
		
		public override void BeginState()
		{

		}
		
		public override void EndState()
		{
		}
		
		public override void UpdateState()
		{

		}
	}
    /// <summary>
    /// Plays the death clip once when the character has one, and never leaves on its own.
    /// </summary>
    public class MovementStateDeath : State
    {
        public MovementStateDeath()
        {

        }

        public override void BeginState()
        {
			if (ValidateAnimation() && m_stateMachine.m_animation["death"] != null)
			{
				m_stateMachine.m_animation.Play("death", PlayMode.StopAll);
			}
        }

        public override void EndState()
        {
        }

        public override void UpdateState()
        {

        }
    }
	
	
    /// <summary>
    /// Exists so that the Max slot of the state array is filled. All of its hooks are empty.
    /// </summary>
    public class MovementStateMax : State
    {


        public MovementStateMax()
        {

        }

        public override void BeginState()
        {
        }

        public override void EndState()
        {

        }

        public override void UpdateState()
        {

        }
    }
}
