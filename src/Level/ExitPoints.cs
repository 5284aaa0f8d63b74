/*
 * Turns a trigger volume into a room exit: players inside are tracked, shown an indicator when the
 * exit needs a button press or a key, and sent on when they press the matching direction or
 * button. Awake sets up state, including a bonus-room Module kept in the current module's room
 * data. Start picks the door renderer used for the back-door fade and creates a minimap icon.
 * OnTriggerStay drives the fade that Update animates, accepts input, and unlocks the linked
 * LockedDoor. DoTransition maps the transition type onto GameManager and Level change calls.
 * m_acceptingInput is cleared on the first accepted press and set again only in Start and
 * OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExitPoints : MonoBehaviour
{
    /// <summary>
    /// Seconds Update spends fading the door renderer from m_startAlpha to m_endAlpha.
    /// </summary>
    private const float EFFECT_TIME = 0.5f;
    /// <summary>
    /// Alpha the back door fades to while a player stands in the trigger; when the last one leaves,
    /// it fades back to 1.
    /// </summary>
    private const float ALPHA_AMOUNT = 0.4f;
    /// <summary>
    /// Key passed to LoadRoomData and SaveRoomData on the current module when looking up or storing
    /// the bonus Module.
    /// </summary>
    private const string SAVED_DATA_STRING = "EXITPOINT_SAVED_MODULE";

    /// <summary>
    /// Optional door; while it is set and Locked, no transition happens and a melee press tries to
    /// unlock it with a key.
    /// </summary>
    public LockedDoor m_portcullis;
    public Direction m_controlDirection;
    public TransitionType m_transitionType;

    private GameManager m_gameManager;
    /// <summary>
    /// Players counted as inside. The back-door fade starts only when this list goes from empty to
    /// one player, and reverses when it empties again.
    /// </summary>
    private List<Player> m_insideTrigger;
    /// <summary>
    /// Players whose indicator this exit turned on; kept so OnTriggerExit, an unlock and OnDestroy
    /// can turn each one off again.
    /// </summary>
    private List<Player> m_insideSpecialTrigger;

    /// <summary>
    /// Endpoints of the current fade. Each fade starts from the renderer's present alpha, so a fade
    /// cut short continues from where it stopped.
    /// </summary>
    private float m_startAlpha;
    private float m_endAlpha;

    private Renderer m_renderer;
    /// <summary>
    /// True while Update is running a fade; m_effectTimer counts seconds into it and is reset to 0
    /// when the fade ends.
    /// </summary>
    private bool m_effectPlaying;
    private float m_effectTimer;

    private float m_lerpAlpha;

    /// <summary>
    /// Cleared on the first accepted press so later OnTriggerStay steps cannot start a second
    /// transition.
    /// </summary>
    private bool m_acceptingInput;

    /// <summary>
    /// Set only for Normal exits with a door renderer in an event or boss room; it stops the fade
    /// back to opaque when players leave.
    /// </summary>
    private bool m_inEventRoom;

    private GameObject m_minimapIcon;  //Minimap icon.

    /// <summary>
    /// Used only by TRANSITION_BonusModule exits and handed to ChangeModuleToBonusRoom.
    /// </summary>
    private Module m_bonusModule;

    //---------------------------------------------------------------------------------
    //
    // Awake().
    //
    //---------------------------------------------------------------------------------
    private void Awake( )
    {
        this.m_gameManager = GameObject.FindWithTag( "GameManager" ).GetComponent<GameManager>( );
        this.m_insideTrigger = new List<Player>( );
        this.m_insideSpecialTrigger = new List<Player>( );
        // A bonus exit reuses a Module already stored on the current module. Otherwise it builds
        // one at X 0, Z 0 with the level's theme and the bonus-room type, loads a random prefab,
        // and stores it under SAVED_DATA_STRING.
        if(m_transitionType == TransitionType.TRANSITION_BonusModule)
        {
            var current = m_gameManager.Level.CurrentModule;
            var retrieve = current.LoadRoomData(SAVED_DATA_STRING);
            if (retrieve == null)
            {
                m_bonusModule = new Module(m_gameManager.Level);
                m_bonusModule.X = 0;
                m_bonusModule.Z = 0;
                m_bonusModule.Theme = m_gameManager.Level.LevelTheme;
                m_bonusModule.Type = Module.ModuleType.MODULE_BonusRoom;
                m_bonusModule.LoadRandomPrefab( );
                current.SaveRoomData( SAVED_DATA_STRING, m_bonusModule );
            }
            else
            {
                // The as cast gives null if the stored object is not a Module.
                m_bonusModule = retrieve as Module;
            }
            
        }
    }


    // Use this for initialization
    private void Start( )
    {
        // The door renderer is looked up under the grandparent, so a Normal exit needs at least
        // two parent levels. Exits of other types, or Normal exits with no LockedDoor there, get a
        // null renderer, and every fade check skips them.
        if(m_transitionType == TransitionType.TRANSITION_Normal && transform.parent.parent.GetComponentInChildren<LockedDoor>() != null) {
            m_renderer = transform.parent.parent.GetComponentInChildren<LockedDoor>().transform.renderer;
            if(m_gameManager.Level.CurrentModule.IsEventRoom || m_gameManager.Level.CurrentModule.IsBossRoom)
            {
                m_inEventRoom = true;
            }
        }
        else
        {
            m_renderer = null;
            m_inEventRoom = false;
        }

        this.m_effectPlaying = false;
        this.m_effectTimer = 0.0f;
        this.m_acceptingInput = true;

        // Bonus-module exits get no minimap icon, which is why OnDestroy checks m_minimapIcon for
        // null.
        if (m_transitionType != TransitionType.TRANSITION_BonusModule)
        {
            //Create a minimap icon.
            this.m_minimapIcon = Instantiate(Resources.Load("Minimap/MinimapIcons/MinimapIcon") as GameObject) as GameObject;

            // Left and right exits place the icon on the nearest ancestor whose name contains
            // "Clone", which is the name Unity gives an instantiated copy.
            if (m_controlDirection == Direction.DIRECTION_Left || m_controlDirection == Direction.DIRECTION_Right)
            {
                //One of multiple locked doorways in a room.
                Transform tempRoot = this.transform;
                while (tempRoot.parent != null && !tempRoot.name.Contains("Clone"))
                {
                    tempRoot = tempRoot.parent;
                }

                //Catch error assignation.
                if (tempRoot.parent == null)
                {
                    tempRoot = this.transform;
                }

                this.m_minimapIcon.GetComponent<MinimapIcon>().Initialize(tempRoot, MinimapIcon.IconType.ICON_Gate, null, m_controlDirection);
            }
            else
            {
                //Just a simple gate.
                this.m_minimapIcon.GetComponent<MinimapIcon>().Initialize(this.transform, MinimapIcon.IconType.ICON_Gate, null, m_controlDirection);
            }
        }
    }


    // Update is called once per frame
    private void Update( )
    {
        // The Lerp t is timer / 0.5. For example, fading from 1 to 0.4, after 0.25 s alpha is 0.7.
        // Lerp clamps t, so the last frame lands exactly on m_endAlpha even if the timer
        // overshoots. The colour's RGB is always set to white.
        if(m_renderer != null && m_effectPlaying)
        {
            m_effectTimer += Time.deltaTime;
            m_lerpAlpha = Mathf.Lerp(m_startAlpha, m_endAlpha, m_effectTimer / EFFECT_TIME);
            m_renderer.material.SetColor("_Color", new Color(1f,1f,1f,m_lerpAlpha));
            if(m_effectTimer >= EFFECT_TIME)
            {
                m_effectTimer = 0.0f;
                m_effectPlaying = false;
            }
        }
    }

    /// <summary>
    /// Re-arms input whenever the exit object is enabled again.
    /// </summary>
    private void OnEnable( )
    {
        this.m_acceptingInput = true;
    }

    /// <summary>
    /// Invoked by name 1.6 s after an altar press to turn the child's emission back off. Renaming
    /// it breaks the string Invoke.
    /// </summary>
    private void ResetEmissive( )
    {
        this.transform.GetChild( 0 ).renderer.material.SetFloat( "_EmisAmt", 0.0f );
    }

    private void DoTransition( )
    {
        // This early return stops a delayed Invoke, or a second exit, from starting another change
        // while one is already in progress.
        if (m_gameManager.State == GameManager.GameState.STATE_Transitioning)
            return;
        switch (this.m_transitionType)
        {
            // Normal and Astral both move to the neighbouring module in m_controlDirection. Return
            // and Shop go to special rooms. Level and Quit change the whole level.
            case TransitionType.TRANSITION_Normal:
            case TransitionType.TRANSITION_Astral:
                this.m_gameManager.Level.ChangeModule( this.m_controlDirection );
                break;
            case TransitionType.TRANSITION_Return:
                this.m_gameManager.Level.ChangeModuleToSpecialRoom( LevelManager.SpecialRooms.SPECIALROOM_Return, this.m_controlDirection );
                break;
            case TransitionType.TRANSITION_Shop:
                this.m_gameManager.Level.ChangeModuleToSpecialRoom( LevelManager.SpecialRooms.SPECIALROOM_Shop, this.m_controlDirection );
                break;
            case TransitionType.TRANSITION_Level:
                this.m_gameManager.ChangeLevel( GameManager.LevelChangeType.CHANGE_NextLevel );
                break;
            case TransitionType.TRANSITION_Quit:
                this.m_gameManager.ChangeLevel( GameManager.LevelChangeType.CHANGE_QuitToTitle );
                break;
            case TransitionType.TRANSITION_BonusModule:
                this.m_gameManager.Level.ChangeModuleToBonusRoom(m_bonusModule);
                break;
            default: break;
        }
    }

    private void OnTriggerExit( Collider a_collider )
    {
        Player p = a_collider.GetComponent<Player>( );
        if (p != null)
        {
            // If this player is removed and the list becomes empty, a Normal back door outside an
            // event room fades back to fully opaque.
            if (this.m_insideTrigger.Contains( p ))
                this.m_insideTrigger.Remove( p );
            if(m_insideTrigger.Count == 0 && m_transitionType == TransitionType.TRANSITION_Normal && m_controlDirection == Direction.DIRECTION_Back && m_renderer != null && !m_inEventRoom)
            {
                this.m_startAlpha = m_renderer.material.GetColor("_Color").a;
                this.m_endAlpha = 1f;
                m_effectPlaying = true;
            }

            // Turns off the indicator only if this exit turned it on.
            if (m_insideSpecialTrigger.Contains(p))
            {
                this.m_insideSpecialTrigger.Remove(p);
                p.Indicator(false);
            }
        }
    }

    private void OnTriggerStay( Collider a_collider )
    {
        // Runs on every physics step for each collider inside, so each player is added to
        // m_insideTrigger only once.
        Player player = a_collider.GetComponent<Player>( );
        if (player != null && !this.m_insideTrigger.Contains( player ))
        {
            // The fade to ALPHA_AMOUNT starts only for the first player in. Unlike the exit fade,
            // this does not check m_inEventRoom.
            if (m_insideTrigger.Count == 0 && m_transitionType == TransitionType.TRANSITION_Normal && m_controlDirection == Direction.DIRECTION_Back && m_renderer != null)
            {
                this.m_startAlpha = m_renderer.material.GetColor("_Color").a;
                this.m_endAlpha = ALPHA_AMOUNT;
                m_effectPlaying = true;
            }
            this.m_insideTrigger.Add( player );
        }

        // Only one indicator branch runs per step. Special exits show the indicator once.
        // Otherwise a locked, not-yet-unlocking portcullis shows it, calling Indicator(true) every
        // step. Otherwise an Astral exit shows it once, when the module allows room changes.
        if (player != null  && m_controlDirection == Direction.DIRECTION_Special && !this.m_insideSpecialTrigger.Contains(player))
        {
            this.m_insideSpecialTrigger.Add(player);
            player.Indicator(true);
        }
        else if(player != null && m_portcullis && m_portcullis.Locked && !m_portcullis.Unlocking)
        {
            if (!this.m_insideSpecialTrigger.Contains( player ))
            {
                this.m_insideSpecialTrigger.Add( player );
            }
            player.Indicator( true );
        }
        else if (player != null && m_transitionType == TransitionType.TRANSITION_Astral && m_gameManager.Level.CurrentModule.RoomChangeAllowed() && !this.m_insideSpecialTrigger.Contains(player))
        {
            this.m_insideSpecialTrigger.Add(player);
            player.Indicator(true);
        }

        // A transition needs all of the following: armed input, an active game, a module that
        // allows room change, a grounded player, and a player not already in STATE_RoomTransition.
        if (player != null && this.m_acceptingInput && this.m_gameManager.State == GameManager.GameState.STATE_Active && this.m_gameManager.Level.CurrentModule.RoomChangeAllowed( ) && player.CharacterMovement.Controller.isGrounded && player.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_RoomTransition)
        {
            // A destroyed or unassigned portcullis counts as false here, so the exit works as an
            // open doorway.
            if (!m_portcullis || !m_portcullis.Locked)
            {
                if (m_transitionType != TransitionType.TRANSITION_Astral)
                {
                    // Back and Forward require the player to be Idle; Left and Right also accept
                    // Walking.
                    switch (this.m_controlDirection)
                    {
                        case Direction.DIRECTION_Back:
                            {
                                if (InputManager.PressingDown(player.ControllerType) && player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle)
                                {
                                    this.m_acceptingInput = false;
                                    this.DoTransition();
                                }
                                break;
                            }
                        case Direction.DIRECTION_Forward:
                            {
                                if (InputManager.PressingUp(player.ControllerType) && player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle)
                                {
                                    this.m_acceptingInput = false;
                                    this.DoTransition();
                                }
                                break;
                            }
                        case Direction.DIRECTION_Left:
                            {
                                if (InputManager.PressingLeft(player.ControllerType))
                                {
                                    if (player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle || player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Walking)
                                    {
                                        this.m_acceptingInput = false;
                                        this.DoTransition();
                                    }
                                }
                                break;
                            }
                        case Direction.DIRECTION_Right:
                            {
                                if (InputManager.PressingRight(player.ControllerType))
                                {
                                    if (player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle || player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Walking)
                                    {
                                        this.m_acceptingInput = false;
                                        this.DoTransition();
                                    }
                                }
                                break;
                            }
                        // The Idle state change is made before RoomTransition. DoTransition fires
                        // after 1.5 s and ResetEmissive after 1.6 s, so the emission is cleared
                        // after the change has begun. Level exits skip the altar effects but keep
                        // the delay.
                        case Direction.DIRECTION_Special:
                            {
                                if (InputManager.PressingMelee(player.ControllerType) || InputManager.PressingSpecial(player.ControllerType))
                                {
                                    this.m_acceptingInput = false;
                                    player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                                    player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);
                                    if (this.m_transitionType != TransitionType.TRANSITION_Level)
                                    {
                                        this.transform.GetChild(0).renderer.material.SetFloat("_EmisAmt", 1.0f);
                                        player.StateMachine.Rumble = true;
                                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ExitGust);
                                        this.animation.Play("AltarWiggle");
                                        ParticleManager.SpawnAltarParticle(this.transform.position + new Vector3(-0.3f, 6.4f));
                                        this.Invoke("ResetEmissive", 1.6f);
                                    }
                                    this.Invoke("DoTransition", 1.5f);
                                }
                                break;
                            }
                    }
                }
                else
                {
                    // Astral exits ignore m_controlDirection. A melee or special press starts the
                    // change after 0.8 s, with a particle at the collider's centre.
                    if (InputManager.PressingMelee(player.ControllerType) || InputManager.PressingSpecial(player.ControllerType))
                    {
                        this.m_acceptingInput = false;
                        player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                        player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);
                        ParticleManager.SpawnAltarParticle(this.collider.bounds.center + new Vector3(-0.3f, 0.3f));
                        this.Invoke("DoTransition", 0.8f);
                    }
                }
            }
        }

        // Unlocking needs a locked portcullis that is not already unlocking, a melee press, and
        // the same game, module and grounding checks as a transition. A melee press near an
        // unopened chest or any pot does not unlock. Unlocking stays true for the rest of the
        // unlock, which stops this block from repeating on later steps.
        if (player != null && m_portcullis && m_portcullis.Locked && !m_portcullis.Unlocking && this.m_acceptingInput && this.m_gameManager.State == GameManager.GameState.STATE_Active && InputManager.PressingMelee(player.ControllerType) && this.m_gameManager.Level.CurrentModule.RoomChangeAllowed( ) && player.CharacterMovement.Controller.isGrounded && !this.NearDynamicObject( player ))
        {
            // A skeleton key unlocks without spending anything. Otherwise one key is taken from
            // the static Player.CurrentKeys (for example 2 becomes 1). With no keys, only the
            // locked-chest sound plays.
            if (player.HasSkeletonKey( ))
            {
                m_portcullis.UnlockDoor( );
                SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Unlocking );
                // Every indicator this exit shows is turned off and the list is emptied, since the
                // door no longer needs a key.
                for (int i = m_insideSpecialTrigger.Count - 1; i >= 0; --i)
                {
                    m_insideSpecialTrigger[i].Indicator( false );
                }
                m_insideSpecialTrigger.Clear( );
                this.CheckSpiritsOnUnolck( player );
            }
            else if (Player.CurrentKeys > 0)
            {
                m_portcullis.UnlockDoor( );
                Player.CurrentKeys--;
                SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Unlocking );
                for (int i = m_insideSpecialTrigger.Count - 1; i >= 0; --i)
                {
                    m_insideSpecialTrigger[i].Indicator( false );
                }
                m_insideSpecialTrigger.Clear( );
                this.CheckSpiritsOnUnolck( player );
            }
            else
            {
                SoundManager.PlayOneShotAudioClip( SoundType.SOUND_LockedChest );
            }
        }
    }

    /// <summary>
    /// Searches a sphere of radius 0.85 around the player's position on the InteractiveObjects
    /// layer. It returns true at the first chest that is not opening, or at any pot; the result
    /// does not depend on search order.
    /// </summary>
    private bool NearDynamicObject( Player a_player )
    {
        Collider[] temp = Physics.OverlapSphere(a_player.transform.position, 0.85f, // 0.85
            1 << Layer.InteractiveObjects );

        for (int i = temp.Length - 1; i >= 0; --i)
        {
            Chest tempChest = temp[i].GetComponent<Chest>();
            if (tempChest != null && !tempChest.IsOpening())
            {
                return true;
            }

            Pot tempPot = temp[i].GetComponent<Pot>();
            if (tempPot != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// When the player's spirit buffs are enabled, calls OnUnlock on each attachment of the
    /// equipped melee weapon, then on the attachment of each consumed spirit.
    /// </summary>
    private void CheckSpiritsOnUnolck( Player a_player )
    {
        if (a_player != null && a_player.SpiritBuffsEnabled)
        {
            foreach(var spirit in a_player.EquippedMeleeWeapon.Attachments)
            {
                spirit.OnUnlock(a_player);
            }

            foreach(var spirit in a_player.ConsumedSpirits)
            {
                spirit.Attachment.OnUnlock( a_player );
            }
        }
    }


    //---------------------------------------------------------------------------------
    //
    // OnDestroy().
    //
    //---------------------------------------------------------------------------------
    private void OnDestroy()
    {
        // The icon was made with Instantiate in Start and is destroyed here along with the exit.
        if (this.m_minimapIcon != null)
        {
            Destroy(this.m_minimapIcon);
        }
        if(m_insideTrigger != null)
        {
            m_insideTrigger.Clear();
            m_insideTrigger = null;
        }
        // Turns off indicators for players still inside, so none stays lit after the exit is gone.
        if(m_insideSpecialTrigger != null)
        {
            for(int i = 0; i < m_insideSpecialTrigger.Count; ++i)
            {
                m_insideSpecialTrigger[i].Indicator(false);
            }
            m_insideSpecialTrigger.Clear();
            m_insideSpecialTrigger = null;
        }
    }

    #region Properties
    /// <summary>
    /// For Normal exits, reports whether the neighbouring grid cell in m_controlDirection holds a
    /// locked module: Forward is z+1, Back z-1, Left x-1, Right x+1. For example, from (2,3) a Left
    /// exit reads Modules[1,3]. An empty cell, any other direction, and any other type give false.
    /// </summary>
    public bool ExitIsLocked
    {
        get
        {
            if(m_transitionType == TransitionType.TRANSITION_Normal)
            {
                int x = m_gameManager.Level.CurrentModule.X, z = m_gameManager.Level.CurrentModule.Z;

                switch (m_controlDirection)
                {
                    case Direction.DIRECTION_Forward:
                        {
                            if (m_gameManager.Level.Modules[x, z + 1] != null)
                                return m_gameManager.Level.Modules[x, z + 1].IsLocked;
                            return false;
                        }
                    case Direction.DIRECTION_Left:
                        {
                            if (m_gameManager.Level.Modules[x - 1, z] != null)
                                return m_gameManager.Level.Modules[x - 1, z].IsLocked;
                            return false;
                        }
                    case Direction.DIRECTION_Right:
                        {
                            if (m_gameManager.Level.Modules[x + 1, z] != null)
                                return m_gameManager.Level.Modules[x + 1, z].IsLocked;
                            return false;
                        }
                    case Direction.DIRECTION_Back:
                        {
                            if (m_gameManager.Level.Modules[x, z - 1] != null)
                                return m_gameManager.Level.Modules[x, z - 1].IsLocked;
                            return false;
                        }
                    default: return false;
                }
            }
            else
                return false;
        }
    }

    #endregion

    /// <summary>
    /// Each member has a fixed integer value. Unity stores enum fields by value, so changing the
    /// numbers changes what existing scenes and prefabs select.
    /// </summary>
    public enum TransitionType : int
    {
        TRANSITION_Normal = 0,
        TRANSITION_Shop = 1,
        TRANSITION_Return = 2,
        TRANSITION_Quit = 3,
        TRANSITION_Level = 4,
        TRANSITION_BonusModule = 5,
        TRANSITION_Astral = 6,
    }
}
