/*
 * Runs a scripted dashing lesson in a locked room. Once the player enters the trigger, Update
 * walks an integer phase counter through three rounds. In each round the player is held at one
 * side and a stationary mage spawns across the room and casts at them. A dodge counts when the
 * player's health is unchanged 1.5 seconds after the cast. Timed Invoke calls and coroutines
 * advance or retry each round, so Update, SpawnEnemies, EnemyAttack and the message helpers all
 * read the shared m_phase, m_dodged, m_parried and m_cachedPlayerHealth. Nothing runs until
 * RemoveDoorLock has found the player, and the last phases release the player, unlock the room and
 * blink an exit arrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialDashing : RoomEvent
{
    /// <summary>
    /// Text shown by DisplayMessage and DisplayMessageWithIcon; every caller sets it before
    /// displaying.
    /// </summary>
    private string m_tutorialMessage;
    /// <summary>
    /// Icons sent with the message; each branch of PassMessageWithIcon sets m_icon and clears
    /// m_icon2 to null.
    /// </summary>
    private Texture2D m_icon;
    private Texture2D m_icon2;
    public GameObject m_barrier1;
    public GameObject m_barrier2;
    public GameObject m_barrier3;
    public GameObject m_barrier4;
    public GameObject m_arrowGroup;
    public GameObject m_leftExit;
    private Player m_player;
    public GameObject m_enemy;
    private GruntMage m_enemy1;
    public Transform m_bindPosition1;
    public Transform m_bindPosition2;
    public Transform m_spawnPoint1;
    public Transform m_spawnPoint2;
    /// <summary>
    /// Set once by the trigger; gates the whole phase sequence in Update.
    /// </summary>
    private bool m_activated;
    /// <summary>
    /// The pause phases 2 and 5 match no block in Update, so nothing happens until a delayed
    /// NextPhase moves on. Phases 1, 4 and 7 wait for m_dodged.
    /// </summary>
    private int m_phase = 0;
    /// <summary>
    /// Set by the attack coroutine; m_parried is set by the parry check in Update. ResetValues
    /// clears both.
    /// </summary>
    private bool m_dodged;
    private bool m_parried;
    /// <summary>
    /// Health snapshot taken before each attack; an attack counts as dodged only if health still
    /// equals it.
    /// </summary>
    private int m_cachedPlayerHealth;
    /// <summary>
    /// True uses m_bindPosition1 in TeleportPlayer and m_barrier1 in ChangeBarrierLayer; false uses
    /// m_bindPosition2 and m_barrier4.
    /// </summary>
    private bool m_spawnOnLeft = true;
    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        // Lock the room.
        a_module.ForceLock = true;
        // Also locks the neighbouring module one step lower on X in the level grid, at the same Z.
        m_gameManager.Level.Modules[m_module.X - 1, m_module.Z].IsLocked = true;
        // Deferred by 0.05 seconds; RemoveDoorLock is also where m_player gets assigned, so Update
        // stays idle until it runs.
        Invoke("RemoveDoorLock", .05f);
    }
    void OnTriggerEnter(Collider a_collider)
    {
        // Checks the root, so colliders on any child of the player count; ignored during level
        // transitions and after the first activation.
        if (a_collider.transform.root.GetComponent<Player>() != null && m_gameManager.State != GameManager.GameState.STATE_Transitioning && !m_activated)
        {
            m_activated = true;
        }
    }
    /// <summary>
    /// Each block below is a separate if, so one frame can pass through several phases: after the
    /// third dodge, phase 7 moves through 8, 9 and 10 to 11 within the same call.
    /// </summary>
    void Update()
    {
        if (m_player != null)
        {
            //fake hide HUD so it isn't visible
            if (m_gameManager.GUI.ActivePlayerHUD == true)
            {
                // Reasserted every frame, so anything that turns the HUD or minimap back on is
                // overridden while the player is known.
                m_gameManager.GUI.ActivePlayerHUD = false;
            }
            if (SettingsManager.MinimapState != MinimapManager.MinimapState.STATE_Off)
            {
                SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_Off;
            }
            if (m_activated == true)
            {
                // A parry counts as a failure. The flag keeps this from firing again until
                // ResetValues, and the attack coroutine then skips its own fail sound and
                // teleport.
                if (m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter && m_parried == false)
                {
                    m_parried = true;
                    // Acts on the barrier beside the player's current side.
                    StartCoroutine("ChangeBarrierLayer");
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
                    TeleportPlayer();
                    m_tutorialMessage = Localize.String(string.Format("\"不要招架\""));
                    DisplayMessage();
                }

                //fake out spell allow for tutorial
                if (m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_SpellStance)
                {
                    // Spell stance is cancelled on the same frame it is entered.
                    m_player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                }
                // Round one holds the player on the left at m_bindPosition1 with walking and
                // jumping off. The enemy appears two seconds later and casts a second after that.
                // NextPhase runs before those Invokes fire, so SpawnEnemies sees phase 1 and uses
                // m_spawnPoint2.
                if (m_phase == 0)
                {
                    m_spawnOnLeft = true;
                    TeleportPlayer();
                    Bind();
                    m_barrier2.SetActive(true);
                    m_barrier1.SetActive(true);
                    CachePlayerHealth();
                    PassMessageWithIcon();
                    DisplayMessageWithIcon();
                    Invoke("SpawnEnemies", 2);
                    Invoke("EnemyAttack", 3);
                    NextPhase();
                }
                // Round one passed. The immediate NextPhase lets PassMessage pick its phase-2
                // text, and the delayed one moves to 3 after 1.5 seconds.
                if (m_phase == 1 && m_dodged == true)
                {
                    NextPhase();
                    PassMessage();
                    DisplayMessage();
                    KillEnemy();
                    ResetValues();
                    Invoke("NextPhase", 1.5f);
                }
                // Round two mirrors round one. The player is on the right at m_bindPosition2
                // behind barriers 3 and 4, the enemy spawns at m_spawnPoint1, and the prompt shows
                // the left-dash icon.
                if (m_phase == 3)
                {
                    m_barrier1.SetActive(false);
                    m_barrier2.SetActive(false);
                    m_spawnOnLeft = false;
                    TeleportPlayer();
                    m_barrier3.SetActive(true);
                    m_barrier4.SetActive(true);
                    PassMessageWithIcon();
                    DisplayMessageWithIcon();
                    Invoke("SpawnEnemies", 2);
                    Invoke("EnemyAttack", 3);
                    NextPhase();
                }
                if (m_phase == 4 && m_dodged == true)
                {
                    NextPhase();
                    PassMessage();
                    DisplayMessage();
                    KillEnemy();
                    ResetValues();
                    Invoke("NextPhase", 1.5f);
                }
                // Round three repeats round one's layout, spawn point and right-dash icon.
                if (m_phase == 6)
                {
                    m_barrier3.SetActive(false);
                    m_barrier4.SetActive(false);
                    m_spawnOnLeft = true;
                    TeleportPlayer();
                    m_barrier1.SetActive(true);
                    m_barrier2.SetActive(true);
                    PassMessageWithIcon();
                    DisplayMessageWithIcon();
                    Invoke("SpawnEnemies", 2);
                    Invoke("EnemyAttack", 3);
                    NextPhase();
                }
                if (m_phase == 7 && m_dodged == true)
                {
                    NextPhase();
                    PassMessage();
                    DisplayMessage();
                    KillEnemy();
                    ResetValues();
                    // Advances straight to 9 instead of after a delay, so the release block below
                    // runs in this same frame.
                    NextPhase();
                }
                // Releases the room lock, the side barriers and the player's movement.
                if (m_phase == 9)
                {
                    m_module.ForceLock = false;
                    m_barrier1.SetActive(false);
                    m_barrier2.SetActive(false);
                    Unbind();
                    NextPhase();
                }
                if (m_phase == 10)
                {
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                    StartBlinkingArrow();
                    NextPhase();
                    // Phase 11 waits six seconds; phase 12 then clears the message and leaves the
                    // counter at 13, where no block matches.
                    Invoke("NextPhase", 6);
                }
                if (m_phase == 12)
                {
                    KillMessage();
                    NextPhase();
                }
            }

        }
    }
    /// <summary>
    /// Invoked two seconds into a round, after Update has moved to 1, 4 or 7. The phase picks the
    /// spawn point opposite the player. At any other phase no enemy is spawned, but the sound still
    /// plays and AdjustHealth is still scheduled.
    /// </summary>
    public void SpawnEnemies()
    {
        if (m_phase == 1)
        {
            m_enemy1 = SpawnEnemy(m_spawnPoint2, m_enemy1, 0);
        }
        if (m_phase == 4)
        {
            m_enemy1 = SpawnEnemy(m_spawnPoint1, m_enemy1, 0);
        }
        if (m_phase == 7)
        {
            m_enemy1 = SpawnEnemy(m_spawnPoint2, m_enemy1, 0);
        }
        Invoke("AdjustHealth", .1f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
    }
    /// <summary>
    /// Instantiates the enemy prefab. If it carries Movement and EnemyAI, it gets the difficulty,
    /// is aimed at the player and has its move speed set to 0, so it casts from where it stands.
    /// The incoming a_spawnedEnemy is replaced, and the new enemy is added to the module's room
    /// enemy count.
    /// </summary>
    GruntMage SpawnEnemy(Transform a_spawnPoint, GruntMage a_spawnedEnemy, int a_difficulityLevel)
    {
        a_spawnedEnemy = (Instantiate(m_enemy, a_spawnPoint.transform.position, Quaternion.identity) as GameObject).GetComponent<GruntMage>();
        if (a_spawnedEnemy != null && a_spawnedEnemy.GetComponent<Movement>() != null && a_spawnedEnemy.GetComponent<EnemyAI>() != null)
        {
            a_spawnedEnemy.DifficultyLevel = a_difficulityLevel;
            a_spawnedEnemy.GetComponent<EnemyAI>().SetAttackTarget(m_player.transform.GetComponent<Character>());
            a_spawnedEnemy.GetComponent<Movement>().m_moveSpeed = 0;
        }
        ParticleManager.SpawnEnemyPoofParticle(a_spawnedEnemy.collider.bounds.center);
        m_module.UpdateCurrentEnemyRoomCount(a_spawnedEnemy.gameObject);
        return a_spawnedEnemy;
    }
    void AdjustHealth()
    {
        if (m_phase == 100)
        {
            // Passes the difference to 5; for example, current health 12 gives -7.
            m_enemy1.AdjustHealth(5 - m_enemy1.CurrentHealth);
        }
    }
    /// <summary>
    /// Starts one cast along the enemy's facing on the x axis, then starts the judging coroutine;
    /// retries re-enter here through Invoke.
    /// </summary>
    void EnemyAttack()
    {
        m_enemy1.BeginSpellCast(new Vector3((float)(int)(m_enemy1.Forward), 0, 0));
        StartCoroutine("EnemyAttackCorutine", m_bindPosition1);
    }
    /// <summary>
    /// Judges the attack 1.5 seconds after the cast. On success it only sets m_dodged, which Update
    /// acts on the next frame. On failure it teleports the player back unless the parry check
    /// already did. It then waits 2.5 seconds, re-shows the dash prompt and schedules another
    /// attack 2 seconds later. ResetValues runs at once, so the next judgement compares against
    /// current health.
    /// </summary>
    IEnumerator EnemyAttackCorutine()
    {
        yield return new WaitForSeconds(1.5f);
        // Both conditions are needed: a parry leaves health unchanged but must not count as a
        // dodge.
        if (m_cachedPlayerHealth == m_player.CurrentHealth && m_parried == false)
        {
            m_dodged = true;
        }
        else
        {
            if (m_parried == false)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
                TeleportPlayer();
                m_tutorialMessage = Localize.String(string.Format("\"再试一次\""));
                DisplayMessage();
            }
            yield return new WaitForSeconds(2.5f);
            PassMessageWithIcon();
            DisplayMessageWithIcon();
            Invoke("EnemyAttack", 2);
            ResetValues();
        }
    }

    /// <summary>
    /// Lists the mid-round phases 1, 4 and 7 because the retry path in EnemyAttackCorutine calls
    /// this while a round is running. Phases 0, 1, 6 and 7 get the right-dash icon and 3 and 4 the
    /// left-dash icon. Any other phase keeps the previous text and icons.
    /// </summary>
    void PassMessageWithIcon()
    {
        if (m_phase == 0 || m_phase == 1 || m_phase == 6 || m_phase == 7)
        {
            m_tutorialMessage = Localize.String(string.Format("\"冲刺通过投弹。\" {0}", '|'));
            m_icon = InputManager.GetRightDashIcon(m_player.ControllerType);
            m_icon2 = null;
        }
        if (m_phase == 3 || m_phase == 4)
        {
            m_tutorialMessage = Localize.String(string.Format("\"冲刺通过投弹。\" {0}", '|'));
            m_icon = InputManager.GetLeftDashIcon(m_player.ControllerType);
            m_icon2 = null;
        }
    }
    /// <summary>
    /// Keyed to the phase just after a successful dodge (2, 5 or 8), so it must be called after the
    /// first NextPhase in each pass block.
    /// </summary>
    void PassMessage()
    {
        if (m_phase == 2)
        {
            m_tutorialMessage = Localize.String(string.Format("\"非常好。\""));
        }
        else if (m_phase == 5)
        {
            m_tutorialMessage = Localize.String(string.Format("\"好。再来！\""));
        }
        else if (m_phase == 8)
        {
            m_tutorialMessage = Localize.String(string.Format("\"很好。继续。\""));
        }
    }
    void ResetValues()
    {
        CachePlayerHealth();
        m_parried = false;
        m_dodged = false;
    }
    /// <summary>
    /// Puts the barrier on the player's side on layer 26 for one second, then on layer 4. The side
    /// is read once, when the coroutine starts.
    /// </summary>
    IEnumerator ChangeBarrierLayer()
    {
        if (m_spawnOnLeft)
        {
            m_barrier1.layer = 26;
            yield return new WaitForSeconds(1.0f);
            m_barrier1.layer = 4;
        }
        else
        {
            m_barrier4.layer = 26;
            yield return new WaitForSeconds(1.0f);
            m_barrier4.layer = 4;
        }
    }
    void CachePlayerHealth()
    {
        m_cachedPlayerHealth = m_player.CurrentHealth;
    }

    /// <summary>
    /// Moves the player's root object and spawns a particle 5 units above the target point.
    /// </summary>
    void TeleportPlayer()
    {
        if (m_spawnOnLeft)
        {
            m_player.transform.root.position = m_bindPosition1.position;
            ParticleManager.SpawnHideShitParticle(new Vector3(m_bindPosition1.position.x, m_bindPosition1.position.y + 5, m_bindPosition1.position.z));
        }
        else
        {
            m_player.transform.root.position = m_bindPosition2.position;
            ParticleManager.SpawnHideShitParticle(new Vector3(m_bindPosition2.position.x, m_bindPosition2.position.y + 5, m_bindPosition2.position.z));
        }
    }
    /// <summary>
    /// Reads the enemy's collider bounds for the poof position, so it must run before Destroy.
    /// </summary>
    void KillEnemy()
    {
        ParticleManager.SpawnEnemyPoofParticle(m_enemy1.collider.bounds.center);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofOut);
        Destroy(m_enemy1.gameObject);
    }
    /// <summary>
    /// Bind and Unbind switch walking and jumping together; the player can still dash while bound.
    /// </summary>
    void Bind()
    {
        m_player.CharacterMovement.CanWalk = false;
        m_player.CharacterMovement.AllowJump = false;
    }
    void Unbind()
    {
        m_player.CharacterMovement.CanWalk = true;
        m_player.CharacterMovement.AllowJump = true;
    }
    void DisplayMessageWithIcon()
    {
        List<Texture2D> l_messageInfo;
        l_messageInfo = new List<Texture2D> { m_icon, m_icon2 };
        m_gameManager.GUI.SendMessageText(m_tutorialMessage, l_messageInfo, true);
    }
    void DisplayMessage()
    {
        m_gameManager.GUI.SendMessageText(m_tutorialMessage, true);
    }
    void KillMessage()
    {
        this.GameManager.GUI.KillMessageText(true);
    }
    void NextPhase()
    {
        m_phase++;
    }
    /// <summary>
    /// Disables every collider under m_leftExit and hides the renderers of its LockedDoor's lock,
    /// so the exit shows no lock and has no collision. It then finds the object tagged Player,
    /// takes the Player component from it or its children, and turns its indicator off.
    /// </summary>
    void RemoveDoorLock()
    {
        LockedDoor l_lockedDoor = null;
        l_lockedDoor = m_leftExit.GetComponentInChildren<LockedDoor>();
        foreach (Collider l_collider in m_leftExit.GetComponentsInChildren<Collider>())
        {
            l_collider.enabled = false;
        }
        foreach (Renderer l_renderer in l_lockedDoor.m_lock.GetComponentsInChildren<Renderer>())
        {
            l_renderer.enabled = false;
        }

        GameObject l_character = GameObject.FindGameObjectWithTag("Player");
        m_player = l_character.transform.GetComponentInChildren<Player>();
        m_player.Indicator(false);
    }
    /// <summary>
    /// Blinks without end: 0.5 seconds off, 1 second on, repeating through the mutual Invokes of
    /// TurnArrowOn and TurnArrowOff.
    /// </summary>
    void StartBlinkingArrow()
    {
        Invoke("TurnArrowOn", .5f);
    }
    void TurnArrowOn()
    {
        m_arrowGroup.SetActive(true);
        Invoke("TurnArrowOff", 1.0f);
    }
    void TurnArrowOff()
    {
        m_arrowGroup.SetActive(false);
        Invoke("TurnArrowOn", .5f);
    }
}
