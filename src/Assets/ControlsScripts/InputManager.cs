/*
 * Turns keyboard and joystick input into player actions, and offers static helpers that the rest
 * of the game can query for button state, stick axes, aim directions and control icons. Each frame
 * Update first handles the pause, stats and minimap controls. Then, while the game is active, it
 * runs a set of Check methods chosen by the character's current state. Those methods write facing,
 * forward input and jump boosting into Player and Movement, and request state changes, attacks,
 * dashes, spells and item use. Single-frame press and release detection relies on static arrays
 * holding last frame's held state, which StaticLateUpdate must refresh once per frame after the
 * Update calls have read them. Button queries map a logical control through ControlsManager's
 * binding tables to an Input axis name.
 */
using System;
using System.Linq;

using UnityEngine;

/// <summary>
/// Sits on the player object next to Player and Movement. Per-instance state is limited to the two
/// timers, the aim direction and the spawned arrow. The pressed-state arrays and cached icons are
/// static and shared by every instance.
/// </summary>
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Holds a prefab assigned in the Inspector until InitializeLaunchArrow replaces it with a
    /// spawned instance; after that it refers to the arrow in the scene.
    /// </summary>
    public GameObject m_castDirectionArrow;
    /// <summary>
    /// Spawn position and parent for the aim arrow.
    /// </summary>
    public GameObject m_spellCastPoint;

    private GameManager m_gameManager;
    private Movement m_movement;

    private Player m_character;

    /// <summary>
    /// Aim direction last computed by CheckSpellCast or CheckSpellStance. It is used only to rotate
    /// the arrow, because CastSpell is handed a freshly computed direction.
    /// </summary>
    private Vector3 m_powerLaunchDirection;
    /// <summary>
    /// Seconds the jump control has been held since the last jump press; jump boosting stops once
    /// this reaches 0.2.
    /// </summary>
    private float m_jumpTimer;

    /// <summary>
    /// Seconds the map control must be held before it opens the stats HUD instead of toggling the
    /// minimap on release.
    /// </summary>
    private const float TIME_TILL_MAP = 0.25f;
    private const string ICON_360_PATH = "ControllerIcons/Xbox360/360_";
    private const string ICON_KEYBOARD_PATH = "ControllerIcons/Keyboard/Keyboard_Black_";
    /// <summary>
    /// Accumulated hold time of the map control; reset when the stats HUD opens or when the control
    /// is released.
    /// </summary>
    private float m_mapTimer;

    /// <summary>
    /// Held state of each control on the previous frame, one array per device, indexed by the int
    /// value of ControlsType. StaticLateUpdate creates and refills these arrays.
    /// </summary>
    private static bool[] s_KeyboardAxisDown;
    private static bool[] s_JoystickOneAxisDown;
    private static bool[] s_JoystickTwoAxisDown;

    /// <summary>
    /// Static icon caches: a getter that loads a texture from Resources stores it here so later
    /// calls skip the load.
    /// </summary>
    private static Texture2D s_keyJumpIcon;
    private static Texture2D s_joyJumpIcon;
    private static Texture2D s_keyMeleeIcon;
    private static Texture2D s_joyMeleeIcon;
    private static Texture2D s_keySpecialIcon;
    private static Texture2D s_joySpecialIcon;
    private static Texture2D s_keyParryIcon;
    private static Texture2D s_joyParryIcon;
    private static Texture2D s_keyLeftDashIcon;
    private static Texture2D s_joyLeftDashIcon;
    private static Texture2D s_keyRightDashIcon;
    private static Texture2D s_joyRightDashIcon;
    private static Texture2D s_keySpellStanceIcon;
    private static Texture2D s_joySpellStanceIcon;
    private static Texture2D s_keyItemIcon;
    private static Texture2D s_joyItemIcon;
    private static Texture2D s_keyAcceptIcon;
    private static Texture2D s_joyAcceptIcon;
    private static Texture2D s_keyCancelIcon;
    private static Texture2D s_joyCancelIcon;
    private static Texture2D s_keyStartIcon;
    private static Texture2D s_joyStartIcon;
    private static Texture2D s_keySelectIcon;
    private static Texture2D s_joySelectIcon;
    private static Texture2D s_keyAimIcon;
    private static Texture2D s_joyAimIcon;
    private static Texture2D s_keyRightIcon;
    private static Texture2D s_joyRightIcon;
    private static Texture2D s_keyLeftIcon;
    private static Texture2D s_joyLeftIcon;
    private static Texture2D s_keyUpIcon;
    private static Texture2D s_joyUpIcon;
    private static Texture2D s_keyDownIcon;
    private static Texture2D s_joyDownIcon;
    private static Texture2D s_keyMagnetAimDirectionIcon;
    private static Texture2D s_joyMagnetAimDirectionIcon;
    private static Texture2D s_aimDirectionIcon;
    private static Texture2D s_indicatorIcon;

    // Use this for initialization
    void Start()
    {
        // Looks the GameManager up by tag. If no object carries the tag, GetComponent is called on
        // null and throws, so the scene needs one before this component starts.
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        // Player and Movement must be on this same GameObject, because the Check methods
        // dereference them without null checks.
        m_character = GetComponent<Player>();
        m_movement = GetComponent<Movement>();

        m_powerLaunchDirection = Vector3.zero;

        m_jumpTimer = 0;

        // Spawning is deferred by 0.01 seconds through Invoke, which looks the method up by its
        // string name, so renaming InitializeLaunchArrow breaks the call. Until it runs,
        // m_castDirectionArrow still points at the prefab.
        Invoke("InitializeLaunchArrow", 0.01f);
    }

    void InitializeLaunchArrow()
    {
        // Spawns the arrow at the cast point with no rotation; the spell checks set its Z rotation
        // later.
        m_castDirectionArrow = Instantiate(m_castDirectionArrow, m_spellCastPoint.transform.position, Quaternion.identity) as GameObject;
        // Parenting makes the arrow follow the cast point as the character moves.
        m_castDirectionArrow.transform.parent = m_spellCastPoint.transform;
        // Kept hidden until a spell state shows it.
        m_castDirectionArrow.SetActive(false);
    }

    void Update()
    {
        // Pause handling comes first and returns, so no gameplay input is read in the frame the
        // pause control is pressed. When a discovery message is showing, the journal opens at that
        // page instead of the pause menu.
        if (m_gameManager.State == GameManager.GameState.STATE_Active && PressingStart(m_character.ControllerType))
        {
            if (MessageHUD.DiscoveryActive)
            {
                m_gameManager.GUI.ActivateJournal(m_character, true, MessageHUD.DiscoveryPage);
            }
            else
            {
                m_gameManager.GUI.ActivatePausedHUD(m_character, GUIManager.PausedControlDirection.CONTROL_Resume);
            }
            return;
        }
        else if (m_gameManager.State == GameManager.GameState.STATE_Active && HoldingSelect(m_character.ControllerType))
        {
            // Time accumulates while the map control is held. This branch returns only once the
            // threshold is reached, so gameplay input below still runs during the hold.
            m_mapTimer += Time.deltaTime;

            // Example: at 60 frames per second deltaTime is about 0.0167, so the stats HUD opens
            // on roughly the 15th held frame (15 × 0.0167 ≈ 0.25).
            if (m_mapTimer >= TIME_TILL_MAP)
            {
                m_mapTimer = 0.0f;
                m_gameManager.GUI.ActivateStatsHUD(m_character);
                return;
            }
        }
        else if (m_gameManager.State == GameManager.GameState.STATE_Active && ReleasingSelect(m_character.ControllerType))
        {
            // A release before the threshold toggles the minimap. The open sound plays unless the
            // minimap is currently in its level-map state, in which case the cancel sound plays.
            if (SettingsManager.MinimapState != MinimapManager.MinimapState.STATE_LevelMap)
            {
                SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuOpen);
            }
            else
            {
                SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuCancel);
            }

            m_mapTimer = 0.0f;
            m_gameManager.GUI.ToggleMinimap();
            // Records that the player toggled the minimap by hand.
            SettingsManager.PlayerOverwroteAutoToggle = true;
            return;
        }

        // Requires the state machine to exist. The switch below decides which Check methods may
        // run, so a state not listed falls to default and reads no gameplay input.
        if (m_gameManager.State == GameManager.GameState.STATE_Active && m_character.StateMachine != null)
        {
            // Hides the aim arrow once the character has left the spell states, since only the
            // spell checks turn it on.
            if (!m_character.StateMachine.InSpellState && m_castDirectionArrow.activeSelf)
            {
                m_castDirectionArrow.SetActive(false);
            }

            // Several checks read CurrentState, so the order of calls matters when an earlier
            // check changes state in the same frame. For example, in the idle group CheckJumping
            // runs before CheckCombatInput, which refuses spell stance while Jumping.
            switch (m_character.StateMachine.CurrentState)
            {
                case CharacterStateMachine.CharacterState.STATE_Disabled:
                    {
                        //Do nothing, no input until changed from this state.
                    }
                    break;
                // Free states: the movement, jump, combat, dash, parry and item checks all run.
                case CharacterStateMachine.CharacterState.STATE_Idle:
                case CharacterStateMachine.CharacterState.STATE_Walking:
                case CharacterStateMachine.CharacterState.STATE_AirIdle:
                    CheckMovementInput();
                    CheckJumping();
                    CheckCombatInput();
                    CheckDashing();
                    CheckParryInput();
                    CheckUseItemInput();
                    break;

                // Interrupt recovery windows allow the same input as the free states, except item
                // use.
                case CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryOne:
                case CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryTwo:
                case CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryThree:
                case CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryFour:
                case CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryFive:
                case CharacterStateMachine.CharacterState.STATE_MeleePowerSwingInterruptRecovery:
                    CheckMovementInput();
                    CheckCombatInput();
                    CheckDashing();
                    CheckJumping();
                    CheckParryInput();
                    break;

                // During combo swings, KillMovement zeroes forward input only on the ground, so
                // the character does not walk out of a grounded swing; attacks can still be
                // queued.
                case CharacterStateMachine.CharacterState.STATE_MeleeComboOne:
                case CharacterStateMachine.CharacterState.STATE_MeleeComboTwo:
                case CharacterStateMachine.CharacterState.STATE_MeleeComboThree:
                case CharacterStateMachine.CharacterState.STATE_MeleeComboFour:
                case CharacterStateMachine.CharacterState.STATE_MeleeComboFive:
                case CharacterStateMachine.CharacterState.STATE_MeleePowerChargeInterupt:
				case CharacterStateMachine.CharacterState.STATE_MeleePowerSwingUp:
				case CharacterStateMachine.CharacterState.STATE_MeleePowerSwingDown:
                    KillMovement();
                    CheckCombatInput();
                    CheckDashing();
                    CheckJumping();
                    CheckParryInput();
                    break;

                // The mandatory charge only allows dashing or jumping out.
                case CharacterStateMachine.CharacterState.STATE_MeleePowerChargeMandatory:
                    KillMovement();
                    CheckDashing();
                    CheckJumping();
                    break;

                // Mandatory recovery lets the stick turn the character through CheckDirectionInput
                // without moving it.
                case CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryOne:
                case CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryTwo:
                case CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryThree:
                case CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryFour:
                case CharacterStateMachine.CharacterState.STATE_MeleePowerSwingMandatoryRecovery:
                    KillMovement();
                    CheckCombatInput();
                    CheckDashing();
                    CheckJumping();
                    CheckDirectionInput();
                    CheckParryInput();
                    break;

                // Air combo states keep horizontal movement but do not check jumping.
                case CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirComboTwo:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirComboThree:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirComboFour:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirComboFive:
                    CheckMovementInput();
                    CheckCombatInput();
                    CheckDashing();
                    CheckParryInput();
                    break;

                case CharacterStateMachine.CharacterState.STATE_MeleeAirInteruptRecoveryOne:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirInteruptRecoveryTwo:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirInteruptRecoveryThree:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirInteruptRecoveryFour:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirInteruptRecoveryFive:
                    CheckMovementInput();
                    CheckCombatInput();
                    CheckDashing();
                    CheckParryInput();
                    break;

                case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryOne:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryTwo:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryThree:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFour:
                case CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFive:
                    CheckMovementInput();
                    CheckCombatInput();
                    CheckDashing();
                    CheckDirectionInput();
                    CheckParryInput();
                    break;

                // While dashing, forward input is held at zero and no other input is read.
                case CharacterStateMachine.CharacterState.STATE_DashingLeft:
                case CharacterStateMachine.CharacterState.STATE_DashingRight:
                case CharacterStateMachine.CharacterState.STATE_DashingCooldown:
                    UpdateDashing();
                    break;

                // Jumping runs the same checks as the free states; CheckCombatInput will not enter
                // spell stance while in this state.
                case CharacterStateMachine.CharacterState.STATE_Jumping:
                    CheckMovementInput();
                    CheckJumping();
                    CheckCombatInput();
                    CheckDashing();
                    CheckParryInput();
                    CheckUseItemInput();
                    break;

                // CheckSpellStance may leave the stance here. CheckSpellCast runs later in the
                // same frame to aim and possibly cast.
                case CharacterStateMachine.CharacterState.STATE_SpellStance:
                    CheckSpellStance();
                    CheckDashing();
                    CheckJumping();
                    CheckSpellCast();
                    CheckParryInput();
                    break;

                // While casting, the arrow keeps being aimed, and another cast starts if the cast
                // conditions are met again.
                case CharacterStateMachine.CharacterState.STATE_SpellCast:
                    CheckSpellCast();
                    break;

                // After a cast, CheckSpellStance runs first and drops to Idle or AirIdle if the
                // stance control has been released; then normal input is read.
                case CharacterStateMachine.CharacterState.STATE_SpellCastRecover:
                    CheckSpellStance();
                    CheckMovementInput();
                    CheckCombatInput();
                    CheckDashing();
                    CheckJumping();
                    CheckParryInput();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Parry uses a press edge, so holding the control does not re-enter Parry every frame. Attacks
    /// are stopped before the state change.
    /// </summary>
    private void CheckParryInput()
    {
        if(PressingParry(m_character.ControllerType))
        {
            m_character.StopAttacks();
            m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Parry);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerParrySetup);
        }
    }

    /// <summary>
    /// Turns the character using the 0.9 threshold of PressingRight and PressingLeft without
    /// setting any forward input; right is checked first.
    /// </summary>
    private void CheckDirectionInput()
    {
        if(PressingRight(m_character.ControllerType))
        {
            m_character.Forward = Character.ForwardDirection.FORWARD_Right;
        }
        else if(PressingLeft(m_character.ControllerType))
        {
            m_character.Forward = Character.ForwardDirection.FORWARD_Left;
        }
    }

    /// <summary>
    /// Aims and, when asked, casts the equipped spell. The direction is limited to the facing side:
    /// GetNormalizedRightDirection clamps X to zero or more, and the left version clamps it to zero
    /// or less.
    /// </summary>
    private void CheckSpellCast()
    {
        if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
        {
            m_powerLaunchDirection = GetNormalizedRightDirection(m_character.SpellCastPoint.position, m_character.ControllerType);
        }
        else
        {
            m_powerLaunchDirection = GetNormalizedLeftDirection(m_character.SpellCastPoint.position, m_character.ControllerType);
        }

        // A zero vector comes back when the stick is centred, or with mouse aim when the mouse is
        // level with the cast point on the side behind the facing. In that case the arrow uses
        // Vector3.right.
        if (m_powerLaunchDirection.Equals(Vector3.zero))
        {
            m_powerLaunchDirection = Vector3.right;
        }

        m_castDirectionArrow.SetActive(true);

        // Vector3.Angle is unsigned (0 to 180), so each facing measures from its own reference
        // vector. Facing left with aim (-1,0,0): the angle to up is 90, so Z = 90. Facing right
        // with aim (1,0,0): the angle to down is 90, plus 180 gives Z = 270; aiming straight up
        // gives 180 + 180 = 360.
        if (m_character.Forward == Character.ForwardDirection.FORWARD_Left)
        {
            m_castDirectionArrow.transform.eulerAngles = new Vector3(0, 0, Vector3.Angle(Vector3.up, m_powerLaunchDirection));
        }
        else
        {
            m_castDirectionArrow.transform.eulerAngles = new Vector3(0, 0, Vector3.Angle(Vector3.down, m_powerLaunchDirection) + 180.0f);
        }

        // A cast needs four things: the stance control held, a spell equipped, current mana at
        // least the total cost, and the melee control pressed this frame. CastSpell gets a freshly
        // computed facing-side direction, or the plain facing vector when that direction is zero.
        if (PressingSpellStance(m_character.ControllerType) && m_character.EquippedSpell != null && m_character.CurrentMana >= m_character.GetTotalSpellCost() && PressingMelee(m_character.ControllerType))
        {
            if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
            {
                if (GetNormalizedRightDirection(m_character.SpellCastPoint.position, m_character.ControllerType) != Vector3.zero)
                {
                    m_character.CastSpell(GetNormalizedRightDirection(m_character.SpellCastPoint.position, m_character.ControllerType));
                }
                else
                {
                    m_character.CastSpell(Vector3.right);
                }
            }
            else
            {
                if (GetNormalizedLeftDirection(m_character.SpellCastPoint.position, m_character.ControllerType) != Vector3.zero)
                {
                    m_character.CastSpell(GetNormalizedLeftDirection(m_character.SpellCastPoint.position, m_character.ControllerType));
                }
                else
                {
                    m_character.CastSpell(Vector3.left);
                }
            }

            m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_SpellCast);
        }
        else if (PressingSpellStance(m_character.ControllerType) && m_character.EquippedSpell != null && m_character.GetTotalSpellCost() > m_character.GetTotalMaxMana() && PressingMelee(m_character.ControllerType))
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
        }

        // Spellcasting always stops forward movement.
        m_movement.ForwardInput = 0.0f;
    }

    /// <summary>
    /// Keeps the character in spell stance while the stance control is held, turns it toward the
    /// aim, and leaves the stance when the control is released. In the Jumping state it returns at
    /// once, leaving facing and the arrow unchanged.
    /// </summary>
    private void CheckSpellStance()
    {
        if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Jumping)
        {
            return;
        }


        // With mouse aiming (keyboard without eight-way aiming), facing flips when the mouse's
        // world X crosses the centre of the character's collider bounds.
        if (m_character.ControllerType == InputType.INPUT_Keyboard && !SettingsManager.GetEightWayAiming())
        {
            if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
            {
                // The Z passed to ScreenToWorldPoint is the distance from the camera. With the
                // camera at z = -10 it is 10, which puts the point on the z = 0 plane.
                if (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1.0f)).x < m_character.collider.bounds.center.x)
                {
                    m_character.Forward = Character.ForwardDirection.FORWARD_Left;
                }
            }
            else if (m_character.Forward == Character.ForwardDirection.FORWARD_Left)
            {
                if (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1.0f)).x > m_character.collider.bounds.center.x)
                {
                    m_character.Forward = Character.ForwardDirection.FORWARD_Right;
                }
            }
        }
		// end of keyboard controls



        if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
        {
            m_powerLaunchDirection = GetNormalizedRightDirection(m_character.SpellCastPoint.position, m_character.ControllerType);
        }
        else
        {
            m_powerLaunchDirection = GetNormalizedLeftDirection(m_character.SpellCastPoint.position, m_character.ControllerType);
        }

        // Same fallback and arrow rotation as in CheckSpellCast, so the arrow shows as soon as the
        // stance is held, before any cast.
        if (m_powerLaunchDirection.Equals(Vector3.zero))
        {
            m_powerLaunchDirection = Vector3.right;
        }

        m_castDirectionArrow.SetActive(true);

        if (m_character.Forward == Character.ForwardDirection.FORWARD_Left)
        {
            m_castDirectionArrow.transform.eulerAngles = new Vector3(0, 0, Vector3.Angle(Vector3.up, m_powerLaunchDirection));
        }
        else
        {
            m_castDirectionArrow.transform.eulerAngles = new Vector3(0, 0, Vector3.Angle(Vector3.down, m_powerLaunchDirection) + 180.0f);
        }

        // Releasing the stance control drops to Idle on the ground or AirIdle in the air, and
        // returns before forward input is touched.
        if (m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_SpellCast && !PressingSpellStance(m_character.ControllerType))
        {
            if (m_movement.Controller.isGrounded == true)
            {
                m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
            }
            else
            {
                m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_AirIdle);
            }
            return;
        }
        else if (m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_SpellCast && Mathf.Abs(GetHorizontalAxis(m_character.ControllerType)) > 0.0f)
        {
            if (GetHorizontalAxis(m_character.ControllerType) > 0.0f)
            {
                m_character.Forward = Character.ForwardDirection.FORWARD_Right;
            }
            else if (GetHorizontalAxis(m_character.ControllerType) < 0.0f)
            {
                m_character.Forward = Character.ForwardDirection.FORWARD_Left;
            }
        }

        m_movement.ForwardInput = 0.0f;
    }

    /// <summary>
    /// Maps the horizontal axis to full-speed movement: beyond ±0.2, forward input is ±1 and facing
    /// follows; inside the dead zone it is 0. Example: a stick at 0.35 gives ForwardInput 1, and
    /// one at -0.15 gives 0.
    /// </summary>
    private void CheckMovementInput()
    {
        if (Mathf.Abs(GetHorizontalAxis(m_character.ControllerType)) > 0.2f)
        {
            if (GetHorizontalAxis(m_character.ControllerType) > 0.2f)
            {
                m_character.Forward = Character.ForwardDirection.FORWARD_Right;
                m_movement.ForwardInput = 1.0f;
            }
            else if (GetHorizontalAxis(m_character.ControllerType) < -0.2f)
            {
                m_character.Forward = Character.ForwardDirection.FORWARD_Left;
                m_movement.ForwardInput = -1.0f;
            }
            else
            {
                m_movement.ForwardInput = 0.0f;
            }
        }
        else
        {
            m_movement.ForwardInput = 0.0f;
        }
    }

    /// <summary>
    /// The left dash wins if both dash controls are pressed in the same frame; attacks are stopped
    /// first.
    /// </summary>
    private void CheckDashing()
    {
        if (PressingLeftDash(m_character.ControllerType))
        {
            m_character.StopAttacks();
            m_character.DashLeft();
        }
        else if (PressingRightDash(m_character.ControllerType))
        {
            m_character.StopAttacks();
            m_character.DashRight();
        }
    }

    /// <summary>
    /// While jump is held and Movement reports it cannot jump, JumpBoosting stays on until 0.2
    /// seconds have accumulated. Releasing the control turns boosting off, and only a new jump
    /// press resets the timer.
    /// </summary>
    private void CheckJumping()
    {
        if (HoldingJump(m_character.ControllerType) && m_jumpTimer < 0.2f && !m_movement.CanJump)
        {
            m_jumpTimer += Time.deltaTime;
            m_movement.JumpBoosting = true;
        }
        else
        {
            m_movement.JumpBoosting = false;
        }

        // No new jump starts once the jump count reaches the total allowed; boosting above still
        // applies to the current jump.
        if (m_character.CurrentJumpNum >= m_character.GetTotalJumps())
        {
            return;
        }

        // A press resets the boost timer and cancels attacks. The jump sound plays only when
        // Movement both can and allows a jump.
        if (PressingJump(m_character.ControllerType))
        {
            m_jumpTimer = 0;
            m_character.StopAttacks();

            if (m_character.CharacterMovement.CanJump && m_character.CharacterMovement.AllowJump)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerJump);
            }

            // Down plus jump on the ground tries to drop through platforms. Every hit tagged
            // OneWay has its collision with the controller disabled and the vertical motion
            // zeroed.
            if (m_movement.Controller.isGrounded && PressingDown(m_character.ControllerType))
            {
                //Check if we are on top of any one way platforms, if so, enable pass through on all of this platform.
                bool isOverOneWay = false;

				// Casts a sphere with the controller's radius downward from the centre of this
				// GameObject's collider, for the collider's height.
				var tmpHits = Physics.SphereCastAll(collider.bounds.center, m_character.GetComponent<CharacterController>().radius, Vector3.down, collider.bounds.size.y);
                //Check if we are on top of any one way platforms, if so, enable pass through on all of this platform.
                foreach(RaycastHit hit in tmpHits)
                {
                    if (hit.transform.gameObject.CompareTag("OneWay"))
                    {
                        m_movement.MoveDirection = new Vector3(m_movement.MoveDirection.x, 0.0f, 0.0f);
                        // Unity keeps this collider pair ignored until IgnoreCollision is called
                        // again with false.
                        Physics.IgnoreCollision(m_movement.Controller, hit.transform.GetComponent<Collider>());
                        isOverOneWay = true;
                    }
                }

                // If nothing below the character is one-way, down plus jump becomes an ordinary
                // jump.
                if (!isOverOneWay && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Jumping)
                {
                    m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
                }
            }
            else if (m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Jumping)
            {
                m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
            }
        }
    }

    /// <summary>
    /// Priority order: entering spell stance first (needs an equipped spell and the held stance
    /// control, and not Jumping), then a melee press, then a special press. Only one of them acts
    /// per frame.
    /// </summary>
    private void CheckCombatInput()
    {


        if (m_character.EquippedSpell != null && PressingSpellStance(m_character.ControllerType) && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Jumping)
        {
            m_character.StopAttacks();

            // Spell stance is entered only from other states. When the character is already in
            // stance or casting, the state is left alone, though attacks are still stopped.
            if (m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_SpellStance && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_SpellCast)
            {
                m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_SpellStance);
            }
        }
        else if (PressingMelee(m_character.ControllerType))
        {
            // Grounded melee and air melee are queued as different pending attack types through
            // UpdatePendingAttack rather than started here.
            if (m_movement.Controller.isGrounded)
            {
                m_character.UpdatePendingAttack(Player.PendingAttackType.ATTACK_Melee);
            }
            else
            {
                m_character.UpdatePendingAttack(Player.PendingAttackType.ATTACK_AirMelee);
            }
        }

        else if (PressingSpecial(m_character.ControllerType))
        {
            m_character.UpdatePendingAttack(Player.PendingAttackType.ATTACK_Special);
        }
    }

    /// <summary>
    /// Item use needs a press and an equipped breath; the state changes to UseItem before UseItem
    /// is called.
    /// </summary>
    private void CheckUseItemInput()
    {
        if (PressingUseItem(m_character.ControllerType) && m_character.EquippedBreath != null)
        {
            m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_UseItem);
            m_character.UseItem();
        }
    }

    /// <summary>
    /// Zeroes forward input only on the ground, so in the air the last forward input stays.
    /// </summary>
    private void KillMovement()
    {
        if (m_movement.Controller.isGrounded)
        {
            m_movement.ForwardInput = 0.0f;
        }
    }

    /// <summary>
    /// Dash states take away horizontal control by holding forward input at zero.
    /// </summary>
    private void UpdateDashing()
    {
        m_movement.ForwardInput = 0.0f;
    }

	/// <summary>
	/// This is a static late-update function. This is called so one can control the order the late-update functions call in since 
	/// we need to reset the axis down on the late update to ensure we are in a separate frame from the update.
	/// </summary>
	public static void StaticLateUpdate()
	{
		//Initialize our lists.
		if (s_KeyboardAxisDown == null)
		{
			// Each array gets one slot per ControlsType value and is created only on the first
			// call. GetAxisDown and GetAxisUp index these arrays, so this method must have run
			// once before they are used.
			s_KeyboardAxisDown = new bool[Enum.GetValues(typeof(ControlsType)).Length];
		}

		if (s_JoystickOneAxisDown == null)
		{
			s_JoystickOneAxisDown = new bool[Enum.GetValues(typeof(ControlsType)).Length];
		}

		if (s_JoystickTwoAxisDown == null)
		{
			s_JoystickTwoAxisDown = new bool[Enum.GetValues(typeof(ControlsType)).Length];
		}


		//Update all our axis downs.
		for (int i = 1; i < s_KeyboardAxisDown.Length - 1; ++i)
		{
			// Only indices 1 through Length-2 are refreshed, so the first and last ControlsType
			// values keep false in every array. Each slot stores the same thresholded reading
			// GetAxisDown uses, so the next frame compares against exactly what was seen this
			// frame.
			ButtonType tmpButton = ControlsManager.KeyboardControls[(ControlsType)i];
			s_KeyboardAxisDown[i] = GetAxisHelper(tmpButton.ToString(), 0.8f);
		}

		for (int i = 1; i < s_JoystickOneAxisDown.Length - 1; ++i)
		{
			ButtonType tmpButton = ControlsManager.JoystickOneControls[(ControlsType)i];

			// A right-trigger binding counts as held when its axis drops below -0.8, which
			// GetAxisHelper tests for a negative threshold. Every other binding needs a value
			// above 0.8.
			if (tmpButton != ButtonType.BUTTON_Joystick_1_Trigger_Right)
			{
				s_JoystickOneAxisDown[i] = GetAxisHelper(tmpButton.ToString(), 0.8f);
			}
			else
			{
				s_JoystickOneAxisDown[i] = GetAxisHelper(tmpButton.ToString(), -0.8f);
			}
		}


		for (int i = 1; i < s_JoystickTwoAxisDown.Length - 1; ++i)
		{
			ButtonType tmpButton = ControlsManager.JoystickTwoControls[(ControlsType)i];

			if (tmpButton != ButtonType.BUTTON_Joystick_2_Trigger_Right)
			{
				s_JoystickTwoAxisDown[i] = GetAxisHelper(tmpButton.ToString(), 0.8f);
			}
			else
			{
				s_JoystickTwoAxisDown[i] = GetAxisHelper(tmpButton.ToString(), -0.8f);
			}
		}
	}

	/// <summary>
	/// Press edge: true only in the frame a binding becomes held. Example: in frame 1 the key goes
	/// down, the stored flag is false and the live reading true, so this returns true.
	/// StaticLateUpdate then stores true, and in frame 2 the key is still down, so this returns
	/// false. Input types other than the three devices reach the throw, which is why INPUT_Any
	/// callers query each device separately.
	/// </summary>
	private static bool GetAxisDown(InputType a_inputType, ControlsType a_controlType)
	{
		ButtonType tmpButton = ButtonType.BUTTON_Invalid;

		switch (a_inputType)
		{
			case InputType.INPUT_Keyboard:
				tmpButton = ControlsManager.KeyboardControls[a_controlType];
				return (!s_KeyboardAxisDown[(int)a_controlType] && GetAxisHelper(tmpButton.ToString(), 0.8f));

			case InputType.INPUT_JoystickOne:
				tmpButton = ControlsManager.JoystickOneControls[a_controlType];
				if (tmpButton != ButtonType.BUTTON_Joystick_1_Trigger_Right)
				{
					return (!s_JoystickOneAxisDown[(int)a_controlType] && GetAxisHelper(tmpButton.ToString(), 0.8f));
				}
				else
				{
					return (!s_JoystickOneAxisDown[(int)a_controlType] && GetAxisHelper(tmpButton.ToString(), -0.8f));
				}

			case InputType.INPUT_JoystickTwo:
				tmpButton = ControlsManager.JoystickTwoControls[a_controlType];
				if (tmpButton != ButtonType.BUTTON_Joystick_2_Trigger_Right)
				{
					return (!s_JoystickTwoAxisDown[(int)a_controlType] && GetAxisHelper(tmpButton.ToString(), 0.8f));
				}
				else
				{
					return (!s_JoystickTwoAxisDown[(int)a_controlType] && GetAxisHelper(tmpButton.ToString(), -0.8f));
				}
		}

		throw new Exception("无效的输入类型 ");
	}

	/// <summary>
	/// Release edge: true only in the first frame a previously held binding no longer reads as held
	/// (stored flag true, live reading false).
	/// </summary>
	private static bool GetAxisUp(InputType a_inputType, ControlsType a_controlType)
	{
		ButtonType tmpButton = ButtonType.BUTTON_Invalid;

		switch (a_inputType)
		{
			case InputType.INPUT_Keyboard:
				tmpButton = ControlsManager.KeyboardControls[a_controlType];
				return (s_KeyboardAxisDown[(int)a_controlType] && !GetAxisHelper(tmpButton.ToString(), 0.8f));

			case InputType.INPUT_JoystickOne:
				tmpButton = ControlsManager.JoystickOneControls[a_controlType];
				if (tmpButton != ButtonType.BUTTON_Joystick_1_Trigger_Right)
				{
					return (s_JoystickOneAxisDown[(int)a_controlType] && !GetAxisHelper(tmpButton.ToString(), 0.8f));
				}
				else
				{
					return (s_JoystickOneAxisDown[(int)a_controlType] && !GetAxisHelper(tmpButton.ToString(), -0.8f));
				}

			case InputType.INPUT_JoystickTwo:
				tmpButton = ControlsManager.JoystickTwoControls[a_controlType];
				if (tmpButton != ButtonType.BUTTON_Joystick_2_Trigger_Right)
				{
					return (s_JoystickTwoAxisDown[(int)a_controlType] && !GetAxisHelper(tmpButton.ToString(), 0.8f));
				}
				else
				{
					return (s_JoystickTwoAxisDown[(int)a_controlType] && !GetAxisHelper(tmpButton.ToString(), -0.8f));
				}
		}

		throw new Exception("无效的输入类型 ");
	}


	/// <summary>
	/// Level check without edge detection, using the same thresholds and trigger rule; it also
	/// throws for input types other than the three devices.
	/// </summary>
	private static bool GetAxis(InputType a_inputType, ControlsType a_controlType)
	{
		ButtonType tmpButton = ButtonType.BUTTON_Invalid;

		switch (a_inputType)
		{
			case InputType.INPUT_Keyboard:
				tmpButton = ControlsManager.KeyboardControls[a_controlType];
				return GetAxisHelper(tmpButton.ToString(), 0.8f);

			case InputType.INPUT_JoystickOne:
				tmpButton = ControlsManager.JoystickOneControls[a_controlType];
				if (tmpButton != ButtonType.BUTTON_Joystick_1_Trigger_Right)
				{
					return GetAxisHelper(tmpButton.ToString(), 0.8f);
				}
				else
				{
					return GetAxisHelper(tmpButton.ToString(), -0.8f);
				}

			case InputType.INPUT_JoystickTwo:
				tmpButton = ControlsManager.JoystickTwoControls[a_controlType];
				if (tmpButton != ButtonType.BUTTON_Joystick_2_Trigger_Right)
				{
					return GetAxisHelper(tmpButton.ToString(), 0.8f);
				}
				else
				{
					return GetAxisHelper(tmpButton.ToString(), -0.8f);
				}
		}

		throw new Exception("无效的操纵杆数字 ");
	}

    /// <summary>
    /// Strips the first seven characters of the ButtonType name to get the Input axis name; for
    /// example, BUTTON_Joystick_1_Trigger_Right becomes Joystick_1_Trigger_Right. A positive
    /// threshold tests above it and a negative one tests below it.
    /// </summary>
    private static bool GetAxisHelper(string a_buttonName, float a_threshold)
    {
		// When timeScale is 0, the unsmoothed GetAxisRaw value is read instead of GetAxis.
		if (Time.timeScale != 0)
		{
			if (a_threshold > 0.0f)
			{
				return (Input.GetAxis(a_buttonName.Substring(7)) > a_threshold);
			}
			else
			{ 
				return (Input.GetAxis(a_buttonName.Substring(7)) < a_threshold);
			}
		}
		else
		{
			if (a_threshold > 0.0f)
			{
				return (Input.GetAxisRaw(a_buttonName.Substring(7)) > a_threshold);
			}
			else
			{
				return (Input.GetAxisRaw(a_buttonName.Substring(7)) < a_threshold);
			}
		}
    }


    //Any Input Type
    public static bool PressingUpAny()
    {
        // True if any of the three devices reports the direction. The INPUT_Any term adds nothing
        // new, since its pooled maximum exceeds 0.9 only when one device's value does.
        if (PressingUp(InputType.INPUT_Keyboard) || PressingUp(InputType.INPUT_JoystickOne) || PressingUp(InputType.INPUT_JoystickTwo) || PressingUp(InputType.INPUT_Any))
        {
            return true;
        }

        return false;
    }

    public static bool PressingDownAny()
    {
        if (PressingDown(InputType.INPUT_Keyboard) || PressingDown(InputType.INPUT_JoystickOne) || PressingDown(InputType.INPUT_JoystickTwo) || PressingDown(InputType.INPUT_Any))
        {
            return true;
        }

        return false;
    }

    public static bool PressingRightAny()
    {
        if (PressingRight(InputType.INPUT_Keyboard) || PressingRight(InputType.INPUT_JoystickOne) || PressingRight(InputType.INPUT_JoystickTwo) || PressingRight(InputType.INPUT_Any))
        {
            return true;
        }

        return false;
    }

    public static bool PressingLeftAny()
    {
        if (PressingLeft(InputType.INPUT_Keyboard) || PressingLeft(InputType.INPUT_JoystickOne) || PressingLeft(InputType.INPUT_JoystickTwo) || PressingLeft(InputType.INPUT_Any))
        {
            return true;
        }

        return false;
    }

    public static bool PressingStartAny()
    {
        // True if any of the three devices pressed the pause control this frame.
        if (PressingStart(InputType.INPUT_Keyboard) || PressingStart(InputType.INPUT_JoystickOne) || PressingStart(InputType.INPUT_JoystickTwo) || PressingStart(InputType.INPUT_Any))
        {
            return true;
        }

        return false;
    }

    public static bool PressingAcceptAny()
    {
        if (PressingAccept(InputType.INPUT_Keyboard) || PressingAccept(InputType.INPUT_JoystickOne) || PressingAccept(InputType.INPUT_JoystickTwo) || PressingAccept(InputType.INPUT_Any))
        {
            return true;
        }

        return false;
    }

    public static bool PressingCancelAny()
    {
        if (PressingCancel(InputType.INPUT_Keyboard) || PressingCancel(InputType.INPUT_JoystickOne) || PressingCancel(InputType.INPUT_JoystickTwo) || PressingCancel(InputType.INPUT_Any))
        {
            return true;
        }

        return false;
    }




    //Direction
    public static bool PressingUp(InputType a_type)
    {
        // Direction checks are level checks with a 0.9 threshold, not press edges, so they stay
        // true every frame the direction is held. A single keyboard direction gives ±1 and passes;
        // a stick must be pushed nearly to its limit.
        return (GetVerticalAxis(a_type) > 0.9f);
    }

    /// <summary>
    /// The raw variants read GetAxisRaw for sticks; the keyboard value is digital either way.
    /// </summary>
    public static bool PressingUpRaw(InputType a_type)
    {
        return (GetVerticalAxisRaw(a_type) > 0.9f);
    }

    public static bool PressingDown(InputType a_type)
    {
        return (GetVerticalAxis(a_type) < -0.9f);
    }

    public static bool PressingDownRaw(InputType a_type)
    {
        return (GetVerticalAxisRaw(a_type) < -0.9f);
    }

    public static bool PressingRight(InputType a_type)
    {
        return (GetHorizontalAxis(a_type) > 0.9f);
    }

    public static bool PressingRightRaw(InputType a_type)
    {
        return (GetHorizontalAxisRaw(a_type) > 0.9f);
    }

    public static bool PressingLeft(InputType a_type)
    {
        return (GetHorizontalAxis(a_type) < -0.9f);
    }

    public static bool PressingLeftRaw(InputType a_type)
    {
        return (GetHorizontalAxisRaw(a_type) < -0.9f);
    }


    //Options
    public static bool PressingJump(InputType a_type)
    {
        // Jump uses a press edge. INPUT_Any is true if any of the three devices pressed it this
        // frame, and input types not handled here return false.
        switch (a_type)
        {
            case InputType.INPUT_Any:
                return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Jump)
                    || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Jump)
                    || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Jump));
            case InputType.INPUT_Keyboard:
                return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Jump);
            case InputType.INPUT_JoystickOne:
                return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Jump);
            case InputType.INPUT_JoystickTwo:
                return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Jump);
        }

        return false;
    }

    public static bool HoldingJump(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                return (GetAxis(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Jump)
                    || GetAxis(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Jump)
                    || GetAxis(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Jump));
            case InputType.INPUT_Keyboard:
                // The keyboard hold check reads the bound key directly with Input.GetKey through
                // ToKeyCode, while joysticks use the 0.8 axis threshold.
                return Input.GetKey(ControlsManager.KeyboardControls[ControlsType.CONTROLS_Jump].ToKeyCode());
            case InputType.INPUT_JoystickOne:
                return GetAxis(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Jump);
            case InputType.INPUT_JoystickTwo:
                return GetAxis(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Jump);
        }

        return false;
    }

    public static bool PressingParry(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Parry)
                    || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Parry)
                    || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Parry));
            case InputType.INPUT_Keyboard:
				return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Parry);
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Parry);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Parry);
        }

        return false;
    }
	
    public static bool PressingMelee(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_MeleeAttack)
                    || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_MeleeAttack)
                    || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_MeleeAttack));
            case InputType.INPUT_Keyboard:
				return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_MeleeAttack);
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_MeleeAttack);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_MeleeAttack);
        }

        return false;
    }

    public static bool PressingSpecial(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
				return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_LaunchAttack)
                    || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_LaunchAttack)
                    || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_LaunchAttack));
            case InputType.INPUT_Keyboard:
				return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_LaunchAttack);
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_LaunchAttack);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_LaunchAttack);
        }

        return false;
    }

    public static bool PressingLeftDash(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
				return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_DashLeft)
                    || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_DashLeft)
                    || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_DashLeft));
            case InputType.INPUT_Keyboard:
				return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_DashLeft);
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_DashLeft);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_DashLeft);
        }

        return false;
    }

    public static bool PressingRightDash(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
				return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_DashRight)
                    || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_DashRight)
                    || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_DashRight));
            case InputType.INPUT_Keyboard:
				return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_DashRight);
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_DashRight);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_DashRight);
        }

        return false;
    }

    public static bool PressingSpellStance(InputType a_type)
    {
        // Spell stance is a level check and stays true while held; CheckSpellStance relies on this
        // to stay in the stance.
        switch (a_type)
        {
            case InputType.INPUT_Any:
				return (GetAxis(InputType.INPUT_Keyboard, ControlsType.CONTROLS_SpellStance)
                    || GetAxis(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_SpellStance)
                    || GetAxis(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_SpellStance));
            case InputType.INPUT_Keyboard:
				return GetAxis(InputType.INPUT_Keyboard, ControlsType.CONTROLS_SpellStance);
            case InputType.INPUT_JoystickOne:
				return GetAxis(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_SpellStance);
            case InputType.INPUT_JoystickTwo:
				return GetAxis(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_SpellStance);
        }

        return false;
    }

    public static bool PressingUseItem(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_UseItem)
                    || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_UseItem)
                    || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_UseItem));
            case InputType.INPUT_Keyboard:
				return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_UseItem);
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_UseItem);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_UseItem);
        }

        return false;
    }

    public static bool PressingSelect(InputType a_type)
    {
        // The Map control has press, release and hold variants. Update uses the hold and release
        // forms to tell a long hold (stats HUD) from a short tap (minimap).
        switch (a_type)
        {
            case InputType.INPUT_Any:
                return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Map)
                    || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Map)
                    || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Map));
            case InputType.INPUT_Keyboard:
				return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Map);
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Map);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Map);
        }

        return false;
    }

    public static bool ReleasingSelect(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                return (GetAxisUp(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Map)
                    || GetAxisUp(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Map)
                    || GetAxisUp(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Map));
            case InputType.INPUT_Keyboard:
				return GetAxisUp(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Map);
            case InputType.INPUT_JoystickOne:
				return GetAxisUp(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Map);
            case InputType.INPUT_JoystickTwo:
				return GetAxisUp(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Map);
        }

        return false;
    }

    public static bool HoldingSelect(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                return (GetAxis(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Map)
                    || GetAxis(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Map)
                    || GetAxis(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Map));
            case InputType.INPUT_Keyboard:
				return GetAxis(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Map);
            case InputType.INPUT_JoystickOne:
				return GetAxis(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Map);
            case InputType.INPUT_JoystickTwo:
				return GetAxis(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Map);
        }

        return false;
    }

    public static bool PressingStart(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
				return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Pause)
                    || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Pause)
                    || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Pause));
            case InputType.INPUT_Keyboard:
				return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Pause);
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Pause);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Pause);
        }

        return false;
    }

    public static bool PressingAccept(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Accept)
                   || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Accept)
                   || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Accept));
            case InputType.INPUT_Keyboard:
				return GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Accept);
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Accept);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Accept);
        }

        return false;
    }

    public static bool PressingCancel(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
				return (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Cancel) 
                   || GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Cancel) 
                   || GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Cancel));
            case InputType.INPUT_Keyboard:
					// The keyboard cancel case writes a log line to the Unity console for each
					// press before returning true.
					if (GetAxisDown(InputType.INPUT_Keyboard, ControlsType.CONTROLS_Cancel))
					{
						Debug.Log("按下取消 ");
						return true;
					}
					return false;
            case InputType.INPUT_JoystickOne:
				return GetAxisDown(InputType.INPUT_JoystickOne, ControlsType.CONTROLS_Cancel);
            case InputType.INPUT_JoystickTwo:
				return GetAxisDown(InputType.INPUT_JoystickTwo, ControlsType.CONTROLS_Cancel);
        }

        return false;
    }

    //Joystick specific
    public static float GetHorizontalAxis(InputType a_type)
    {
        // Combines several axes into one value: the largest if it is positive, otherwise the
        // smallest. Example: readings 0.3 and -0.5 give 0.3, because a positive reading wins over
        // a negative one; 0 and -0.5 give -0.5; all zero gives 0. For each joystick a second
        // horizontal axis is read alongside the stick X axis.
        switch (a_type)
        {
            case InputType.INPUT_Any:
                // INPUT_Any pools the keyboard value and both joysticks' two axes by the same
                // rule.
                float[] tmpValues = { GetHorizontalAxisKeyboard(), Input.GetAxis("Joystick_1_Axis_X"), Input.GetAxis("Joystick_1_Axis_6"), Input.GetAxis("Joystick_2_Axis_X"), Input.GetAxis("Joystick_2_Axis_6") };
                return (Mathf.Max(tmpValues) > 0) ? Mathf.Max(tmpValues) : Mathf.Min(tmpValues);

            case InputType.INPUT_Keyboard:
                return GetHorizontalAxisKeyboard();

            case InputType.INPUT_JoystickOne:
                float[] tmpValuesOne = { Input.GetAxis("Joystick_1_Axis_X"), Input.GetAxis("Joystick_1_Axis_6") };
                return (Mathf.Max(tmpValuesOne) > 0) ? Mathf.Max(tmpValuesOne) : Mathf.Min(tmpValuesOne);

            case InputType.INPUT_JoystickTwo:
                float[] tmpValuesTwo = { Input.GetAxis("Joystick_2_Axis_X"), Input.GetAxis("Joystick_2_Axis_6") };
                return (Mathf.Max(tmpValuesTwo) > 0) ? Mathf.Max(tmpValuesTwo) : Mathf.Min(tmpValuesTwo);
        }

        // Input types not handled here return 0.
        return 0;
    }

    /// <summary>
    /// Raw variant of GetHorizontalAxis: the joystick axes come from GetAxisRaw, and the keyboard
    /// value is already digital.
    /// </summary>
    public static float GetHorizontalAxisRaw(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                float[] tmpValues = { GetHorizontalAxisKeyboard(), Input.GetAxisRaw("Joystick_1_Axis_X"), Input.GetAxisRaw("Joystick_1_Axis_6"), Input.GetAxisRaw("Joystick_2_Axis_X"), Input.GetAxisRaw("Joystick_2_Axis_6") };
                return (Mathf.Max(tmpValues) > 0) ? Mathf.Max(tmpValues) : Mathf.Min(tmpValues);

            case InputType.INPUT_Keyboard:
                return GetHorizontalAxisKeyboard();

            case InputType.INPUT_JoystickOne:
                float[] tmpValuesOne = { Input.GetAxisRaw("Joystick_1_Axis_X"), Input.GetAxisRaw("Joystick_1_Axis_6") };
                return (Mathf.Max(tmpValuesOne) > 0) ? Mathf.Max(tmpValuesOne) : Mathf.Min(tmpValuesOne);

            case InputType.INPUT_JoystickTwo:
                float[] tmpValuesTwo = { Input.GetAxisRaw("Joystick_2_Axis_X"), Input.GetAxisRaw("Joystick_2_Axis_6") };
                return (Mathf.Max(tmpValuesTwo) > 0) ? Mathf.Max(tmpValuesTwo) : Mathf.Min(tmpValuesTwo);
        }

        return 0;
    }

    /// <summary>
    /// Builds a digital axis from the move bindings: left alone gives -1, right alone gives +1, and
    /// both or neither give 0.
    /// </summary>
    private static float GetHorizontalAxisKeyboard()
    {
        float tmpVal = 0.0f;

        if (GetAxis(InputType.INPUT_Keyboard, ControlsType.CONTROLS_MoveLeft))
        {
            tmpVal -= 1.0f;
        }

        if (GetAxis(InputType.INPUT_Keyboard, ControlsType.CONTROLS_MoveRight))
        {
            tmpVal += 1.0f;
        }

        return tmpVal;
    }

    /// <summary>
    /// Same combination rule as GetHorizontalAxis, using the Y axis and a second vertical axis of
    /// each joystick.
    /// </summary>
    public static float GetVerticalAxis(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                float[] tmpValues = { GetVerticalAxisKeyboard(), Input.GetAxis("Joystick_1_Axis_Y"), Input.GetAxis("Joystick_1_Axis_7"), Input.GetAxis("Joystick_2_Axis_Y"), Input.GetAxis("Joystick_2_Axis_7") };
                return (Mathf.Max(tmpValues) > 0) ? Mathf.Max(tmpValues) : Mathf.Min(tmpValues);

            case InputType.INPUT_Keyboard:
                return GetVerticalAxisKeyboard();

            case InputType.INPUT_JoystickOne:
                float[] tmpValuesOne = { Input.GetAxis("Joystick_1_Axis_Y"), Input.GetAxis("Joystick_1_Axis_7") };
                return (Mathf.Max(tmpValuesOne) > 0) ? Mathf.Max(tmpValuesOne) : Mathf.Min(tmpValuesOne);

            case InputType.INPUT_JoystickTwo:
                float[] tmpValuesTwo = { Input.GetAxis("Joystick_2_Axis_Y"), Input.GetAxis("Joystick_2_Axis_7") };
                return (Mathf.Max(tmpValuesTwo) > 0) ? Mathf.Max(tmpValuesTwo) : Mathf.Min(tmpValuesTwo);
        }

        return 0;
    }

    public static float GetVerticalAxisRaw(InputType a_type)
    {
        switch (a_type)
        {
            case InputType.INPUT_Any:
                float[] tmpValues = { GetVerticalAxisKeyboard(), Input.GetAxisRaw("Joystick_1_Axis_Y"), Input.GetAxisRaw("Joystick_1_Axis_7"), Input.GetAxisRaw("Joystick_2_Axis_Y"), Input.GetAxisRaw("Joystick_2_Axis_7") };
                return (Mathf.Max(tmpValues) > 0) ? Mathf.Max(tmpValues) : Mathf.Min(tmpValues);

            case InputType.INPUT_Keyboard:
                return GetVerticalAxisKeyboard();

            case InputType.INPUT_JoystickOne:
                float[] tmpValuesOne = { Input.GetAxisRaw("Joystick_1_Axis_Y"), Input.GetAxisRaw("Joystick_1_Axis_7") };
                return (Mathf.Max(tmpValuesOne) > 0) ? Mathf.Max(tmpValuesOne) : Mathf.Min(tmpValuesOne);

            case InputType.INPUT_JoystickTwo:
                float[] tmpValuesTwo = { Input.GetAxisRaw("Joystick_2_Axis_Y"), Input.GetAxisRaw("Joystick_2_Axis_7") };
                return (Mathf.Max(tmpValuesTwo) > 0) ? Mathf.Max(tmpValuesTwo) : Mathf.Min(tmpValuesTwo);
        }

        return 0;
    }

    /// <summary>
    /// Down alone gives -1, up alone gives +1, and both or neither give 0.
    /// </summary>
    private static float GetVerticalAxisKeyboard()
    {
        float tmpVal = 0.0f;

        if (GetAxis(InputType.INPUT_Keyboard, ControlsType.CONTROLS_MoveDown))
        {
            tmpVal -= 1.0f;
        }

        if (GetAxis(InputType.INPUT_Keyboard, ControlsType.CONTROLS_MoveUp))
        {
            tmpVal += 1.0f;
        }

        return tmpVal;
    }

    /// <summary>
    /// With mouse aiming, returns the unit vector from a_fromPosition to the mouse's world point.
    /// Otherwise the stick pair is used, returning Vector3.zero when both axes are under 0.1 in
    /// magnitude. Example: (0.05, 0.08) gives zero, and (0.6, 0.8) gives (0.6, 0.8).
    /// </summary>
    public static Vector3 GetNormalizedDirection(Vector3 a_fromPosition, InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard && !SettingsManager.GetEightWayAiming())
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1.0f));
            return (mousePosition - a_fromPosition).normalized;
        }
        else
        {
            if (Mathf.Abs(GetHorizontalAxis(a_type)) < 0.1f && Mathf.Abs(GetVerticalAxis(a_type)) < 0.1f)
            {
                return Vector3.zero;
            }

            return new Vector3(GetHorizontalAxis(a_type), GetVerticalAxis(a_type), 0).normalized;
        }
    }

    /// <summary>
    /// Same as GetNormalizedDirection but without normalizing, so the length grows with mouse
    /// distance or stick deflection.
    /// </summary>
    public static Vector3 GetRawDirection(Vector3 a_fromPosition, InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard && !SettingsManager.GetEightWayAiming())
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1.0f));
            return (mousePosition - a_fromPosition);
        }
        else
        {
            if (Mathf.Abs(GetHorizontalAxis(a_type)) < 0.1f && Mathf.Abs(GetVerticalAxis(a_type)) < 0.1f)
            {
                return Vector3.zero;
            }

            return new Vector3(GetHorizontalAxis(a_type), GetVerticalAxis(a_type), 0);
        }
    }
	
    /// <summary>
    /// Restricts aim to the right half-plane by clamping X to zero or more before normalizing.
    /// Example: a mouse offset of (-3, 4) becomes (0, 4), normalized to straight up (0, 1). There
    /// is no dead zone here, so a centred stick yields Vector3.zero, which callers replace with a
    /// default direction.
    /// </summary>
    public static Vector3 GetNormalizedRightDirection(Vector3 a_fromPosition, InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard && !SettingsManager.GetEightWayAiming())
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1.0f));
            Vector3 tmpNormalizedVector = (mousePosition - a_fromPosition);
            return new Vector3(Mathf.Max(0.0f, tmpNormalizedVector.x), tmpNormalizedVector.y, 0).normalized;
        }
        else
        {
            return new Vector3(Mathf.Max(0.0f, GetHorizontalAxis(a_type)), GetVerticalAxis(a_type), 0).normalized;
        }
    }

    /// <summary>
    /// Mirror of the right version: X is clamped to zero or less, so an offset of (3, -4) becomes
    /// straight down.
    /// </summary>
    public static Vector3 GetNormalizedLeftDirection(Vector3 a_fromPosition, InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard && !SettingsManager.GetEightWayAiming())
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1.0f));
            Vector3 tmpNormalizedVector = (mousePosition - a_fromPosition);
            return new Vector3(Mathf.Min(0.0f, tmpNormalizedVector.x), tmpNormalizedVector.y, 0).normalized;
        }
        else
        {
            return new Vector3(Mathf.Min(0.0f, GetHorizontalAxis(a_type)), GetVerticalAxis(a_type), 0).normalized;
        }
    }

    //USED FOR GUI ONLY
    public static Texture2D GetRightIcon(InputType a_type)
    {
        // The keyboard returns the icon of the bound key. Every other type, including INPUT_Any
        // and both joysticks, gets the same stick icon, loaded once from Resources and cached in a
        // static field.
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_MoveRight].Icon();
        }

        // A failed load leaves the field null, so the load is retried on every call until it
        // succeeds.
        if (s_joyRightIcon == null)
        {
            s_joyRightIcon = Resources.Load("ControllerIcons/Xbox360/360_Left_Stick_Right") as Texture2D;
        }

        return s_joyRightIcon;
    }

    public static Texture2D GetLeftIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_MoveLeft].Icon();
        }

        if (s_joyLeftIcon == null)
        {
            s_joyLeftIcon = Resources.Load("ControllerIcons/Xbox360/360_Left_Stick_Left") as Texture2D;
        }

        return s_joyLeftIcon;
    }

    public static Texture2D GetUpIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_MoveUp].Icon();
        }

        if (s_joyUpIcon == null)
        {
            s_joyUpIcon = Resources.Load("ControllerIcons/Xbox360/360_Left_Stick_Up") as Texture2D;
        }

        return s_joyUpIcon;
    }

    public static Texture2D GetDownIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_MoveDown].Icon();
        }

        if (s_joyDownIcon == null)
        {
            s_joyDownIcon = Resources.Load("ControllerIcons/Xbox360/360_Left_Stick_Down") as Texture2D;
        }

        return s_joyDownIcon;
    }

    public static Texture2D GetJumpIcon(InputType a_type)
    {
        // Button icons come from the binding's Icon(). Any type that is neither keyboard nor
        // joystick one, including INPUT_Any, falls through to joystick two's binding.
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_Jump].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_Jump].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_Jump].Icon();
        }
    }

    public static Texture2D GetMeleeIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
			return ControlsManager.KeyboardControls[ControlsType.CONTROLS_MeleeAttack].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
			return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_MeleeAttack].Icon();
        }
        else
        {
			return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_MeleeAttack].Icon();
        }
    }

    public static Texture2D GetSpecialIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_LaunchAttack].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_LaunchAttack].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_LaunchAttack].Icon();
        }
    }

    public static Texture2D GetParryIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_Parry].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_Parry].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_Parry].Icon();
        }
    }

    public static Texture2D GetLeftDashIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_DashLeft].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_DashLeft].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_DashLeft].Icon();
        }
    }

    public static Texture2D GetRightDashIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_DashRight].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_DashRight].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_DashRight].Icon();
        }
    }

    public static Texture2D GetSpellStaneIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
			return ControlsManager.KeyboardControls[ControlsType.CONTROLS_SpellStance].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
			return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_SpellStance].Icon();
        }
        else
        {
			return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_SpellStance].Icon();
        }
    }

    public static Texture2D GetUseItemIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_UseItem].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_UseItem].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_UseItem].Icon();
        }
    }

    public static Texture2D GetAcceptIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_Accept].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_Accept].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_Accept].Icon();
        }
    }

    public static Texture2D GetCancelIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_Cancel].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_Cancel].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_Cancel].Icon();
        }
    }

    public static Texture2D GetPauseIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_Pause].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_Pause].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_Pause].Icon();
        }
    }

    public static Texture2D GetSelectIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            return ControlsManager.KeyboardControls[ControlsType.CONTROLS_Map].Icon();
        }
        else if (a_type == InputType.INPUT_JoystickOne)
        {
            return ControlsManager.JoystickOneControls[ControlsType.CONTROLS_Map].Icon();
        }
        else
        {
            return ControlsManager.JoystickTwoControls[ControlsType.CONTROLS_Map].Icon();
        }
    }

    public static Texture2D GetAimIcon(InputType a_type)
    {
        // Aim icons are cached per device class: the keyboard uses one texture and every other
        // type shares another.
        if (a_type == InputType.INPUT_Keyboard)
        {
            if (s_keyAimIcon == null)
            {
                s_keyAimIcon = Resources.Load("控制器图标/键盘/ Keyboard_Black_Mouse_All_Directions ") as Texture2D;
            }

            return s_keyAimIcon;
        }
        else
        {
            if (s_joyAimIcon == null)
            {
                s_joyAimIcon = Resources.Load("控制器图标/Xbox360/360_Left_Stick_All_Directions ") as Texture2D;
            }

            return s_joyAimIcon;
        }
    }

    public static Texture2D GetMagnetAllDirectionIcon(InputType a_type)
    {
        if (a_type == InputType.INPUT_Keyboard)
        {
            if (s_keyMagnetAimDirectionIcon == null)
            {
                // The keyboard path is built from ICON_KEYBOARD_PATH plus a suffix; the result is
                // cached like the others.
                s_keyMagnetAimDirectionIcon = Resources.Load(ICON_KEYBOARD_PATH + "WASD") as Texture2D;
            }

            return s_keyMagnetAimDirectionIcon;
        }
        else
        {
            if (s_joyMagnetAimDirectionIcon == null)
            {
                s_joyMagnetAimDirectionIcon = Resources.Load("控制器图标/Xbox360/360_Left_Stick_All_Directions ") as Texture2D;
            }

            return s_joyMagnetAimDirectionIcon;
        }
    }

    /// <summary>
    /// Ignores a_type, so one cached texture serves every device.
    /// </summary>
    public static Texture2D GetAimDirectionIcon(InputType a_type)
    {
        if (s_aimDirectionIcon == null)
        {
            s_aimDirectionIcon = Resources.Load("控制器图标/ DirectionalArrows/ Directional_Arrow_Diagonal ") as Texture2D;
        }

        return s_aimDirectionIcon;
    }

    /// <summary>
    /// Also ignores a_type and caches a single texture after the first successful load.
    /// </summary>
    public static Texture2D GetIndicatorIcon(InputType a_type)
    {
        if (s_indicatorIcon == null)
        {
            s_indicatorIcon = Resources.Load("RandomIcons/checkit") as Texture2D;
        }

        return s_indicatorIcon;
    }
}
