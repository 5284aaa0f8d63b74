/*
 * Runs the combat tutorial room as a step machine held in m_phase. Once the player-found trigger
 * has recorded a player, Update checks the phase every frame. It spawns enemies, shows prompts and
 * waits on enemy flags such as IsStaggered, WasLaunched and TookLaunchDamage before calling
 * NextPhase. Timed waits use Invoke of NextPhase, and LaunchCheck rewinds the phase when an aimed
 * launch misses. Players are collected in Initialize and rooted through the bind trigger's
 * BindPlayer. At the end they are released, the module lock is lifted and an exit arrow blinks.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialCombat : RoomEvent
{
    /// <summary>
    /// Its BindPlayer releases each collected player at phase 39, after which its object is
    /// deactivated.
    /// </summary>
    public TutorialCombatRoomTrigger m_bindTrigger;
    /// <summary>
    /// Update does nothing until this records a player, and that player's controller type and
    /// character are used for every icon and enemy target.
    /// </summary>
    public TutorialPlayerFoundTrigger m_PlayerFoundTrigger;
    /// <summary>
    /// Switched on at phase 16, when the aimed-launch lessons begin.
    /// </summary>
    public GameObject m_BoundTrigger;
    /// <summary>
    /// Text and up to two icons filled in by PassMessage or PassMessageWithIcon and sent by the
    /// Display methods.
    /// </summary>
    private string m_tutorialMessage;
    private Texture2D m_icon;
    private Texture2D m_icon2;

    public GameObject m_arrowGroup;

    public GameObject m_leftExit;

    private Player m_player;

    /// <summary>
    /// Filled in Initialize and read by the bind triggers when they teleport and root players.
    /// Phase 39 releases each entry.
    /// </summary>
    public List<Movement> m_playerMovements;

    /// <summary>
    /// Indexed by enemy type: index 1 is spawned as the enemy the player launches and index 2 as
    /// the target enemies, so the array needs at least three entries.
    /// </summary>
    public GameObject[] m_enemies;
    /// <summary>
    /// m_enemy1 drives phases 0 to 13, and m_enemy2 is the enemy launched in phases 17 to 38.
    /// m_enemy3 to m_enemy6 are the targets whose TookLaunchDamage LaunchCheck tests.
    /// </summary>
    private Enemy m_enemy1 = null;
    private Enemy m_enemy2 = null;
    private Enemy m_enemy3 = null;
    private Enemy m_enemy4 = null;
    private Enemy m_enemy5 = null;
    private Enemy m_enemy6 = null;

    public Transform m_spawnPoint1 = null;
    public Transform m_spawnPoint2 = null;
    public Transform m_spawnPoint3 = null;
    public Transform m_spawnPoint4 = null;
    public Transform m_spawnPoint5 = null;
    public Transform m_spawnPoint6 = null;
    /// <summary>
    /// Phases with no block of their own (3, 7, 11, 15, 19, 24, 28, 33, 37 and 41) are waits. They
    /// end only through a pending Invoke of NextPhase.
    /// </summary>
    private int m_phase = 0;

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        a_module.ForceLock = true;
        m_playerMovements = new List<Movement>();
        // Only Player-tagged objects with a Movement on the tagged object itself are collected.
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            Movement movement = player.GetComponent<Movement>();
            if (movement != null)
            {
                m_playerMovements.Add(movement);
            }
        }
        // This indexes Modules at X−1, so the room must not sit at X = 0. RemoveDoorLock runs 0.05
        // s later.
        this.m_gameManager.Level.Modules[m_module.X - 1, m_module.Z].IsLocked = true;
        this.Invoke("RemoveDoorLock", 0.05f);
    }

    
    /// <summary>
    /// The phase blocks below are separate ifs checked in order. A block that advances m_phase lets
    /// later blocks act in the same frame. For example, phase 17 spawns and moves to 18, and the
    /// phase 18 root block then runs at once on the new m_enemy2. Reordering the blocks changes
    /// this timing.
    /// </summary>
    void Update()
    {
        if (m_PlayerFoundTrigger.TutorialPlayer != null)
        {
            // The HUD and minimap are switched off again every frame while the tutorial runs, so
            // anything that turns them back on is undone on the next frame.
            if (m_gameManager.GUI.ActivePlayerHUD)
            {
                m_gameManager.GUI.ActivePlayerHUD = false;
            }

            if (SettingsManager.MinimapState != MinimapManager.MinimapState.STATE_Off)
            {
                SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_Off;
            }

            // Phase 0, attack
            if (m_phase == 0)
            {
                // SpawnEnemies and PassMessageWithIcon both select by m_phase, so they must run
                // before NextPhase.
                SpawnEnemies(m_spawnPoint1);
                PassMessageWithIcon();
                DisplayMessageWithIcon();
                NextPhase();
            }
            // Phase 1, enemy is staggered
            if (m_phase == 1 && m_enemy1.IsStaggered)
            {
                // Reached only after phase 0 has spawned m_enemy1. This frame's check waits until
                // it is staggered, then calls SetTimeScale with 0.2 and 4.
                m_gameManager.SetTimeScale(0.2f, 4f);
                PassMessage();
                DisplayMessage();
                m_enemy1.m_staggerRegenRate = float.PositiveInfinity;
                NextPhase();
            }

            // Phase 2, bind player
            if (m_phase == 2)
            {
                // Sends the player through Idle into RoomTransition and schedules phase 4 for one
                // second later. Phase 3 has no block, so it is the wait, and phase 4 returns the
                // player to Idle.
                m_PlayerFoundTrigger.TutorialPlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                m_PlayerFoundTrigger.TutorialPlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);
                NextPhase();
                this.Invoke("NextPhase", 1f);
            }

            // Phase 4, Launch enemy
            if (m_phase == 4)
            {
                m_PlayerFoundTrigger.TutorialPlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                PassMessageWithIcon();
                DisplayMessageWithIcon();
                NextPhase();
            }

            // IF enemy was launched
            if (m_phase == 5 && m_enemy1.WasLaunched)
            {
                PassMessage();
                DisplayMessage();
                m_gameManager.SetTimeScale(0.2f, 1f);
                // AdjustHealth runs while m_phase is still 5. It passes 5 minus m_enemy1's current
                // health, so an enemy at 12 receives −7.
                AdjustHealth();
                NextPhase();
            }

            // IF enemy was destroyed
            if (m_phase == 6 && m_enemy1 == null)
            {
                // m_enemy1 compares equal to null once Unity has destroyed its object, so this
                // fires after the launched enemy dies. Phase 8 follows two seconds later.
                PassMessage();
                DisplayMessage();
                NextPhase();
                this.Invoke("NextPhase", 2f);
            }

            // Phase 8, Attack
            if (m_phase == 8)
            {
                // Second round of the first lesson: the same steps as phases 0 to 5, with
                // different prompt text.
                SpawnEnemies(m_spawnPoint1);
                PassMessageWithIcon();
                DisplayMessageWithIcon();
                NextPhase();
            }

            // Phase 9, enemy is staggered
            if (m_phase == 9 && m_enemy1.IsStaggered)
            {
                // Same as phase 1, except that SetTimeScale receives 2 instead of 4.
                m_gameManager.SetTimeScale(0.2f, 2f);
                PassMessage();
                DisplayMessage();
                m_enemy1.m_staggerRegenRate = float.PositiveInfinity;
                NextPhase();
            }

            // Phase 10, bind player
            if (m_phase == 10)
            {
                m_PlayerFoundTrigger.TutorialPlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                m_PlayerFoundTrigger.TutorialPlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);
                NextPhase();
                this.Invoke("NextPhase", 1f);
            }
            // Phase 12, Launch enemy
            if (m_phase == 12)
            {
                m_PlayerFoundTrigger.TutorialPlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                PassMessageWithIcon();
                DisplayMessageWithIcon();
                NextPhase();
            }

            // IF enemy was launched
            if (m_phase == 13 && m_enemy1.WasLaunched)
            {
                PassMessage();
                DisplayMessage();
                m_gameManager.SetTimeScale(0.2f, 1f);
                AdjustHealth();
                // Skips phase 14, which is reached only when a failed LaunchCheck rewinds to it.
                // Phase 15 is the wait before the scheduled step to 16.
                m_phase = 15;
                this.Invoke("NextPhase", 2f);
            }

            // Throughout phases 15 to 38 jumping stays disabled. The listed states and spell
            // stance are forced back to Idle every frame.
            if (m_phase >= 15 && m_phase <= 38)
            {
                m_PlayerFoundTrigger.TutorialPlayer.CharacterMovement.AllowJump = false;
            }


            if (m_phase >= 15 && m_phase <= 38)
            {
                if ((m_PlayerFoundTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFour
                    || m_PlayerFoundTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle
                    || m_PlayerFoundTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Jumping
                    || m_PlayerFoundTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet))
                {
                    m_PlayerFoundTrigger.TutorialPlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                }

                if (m_PlayerFoundTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_SpellStance)
                {
                    m_PlayerFoundTrigger.TutorialPlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                }
            }

            // Retry entry for the first aimed launch, set by LaunchCheck(14, …) after a miss. It
            // replays the 2 s wait so that phase 16 shows the instructions again and phase 17
            // respawns both enemies.
            if (m_phase == 14)
            {
                NextPhase();
                this.Invoke("NextPhase", 2f);
            }

            // Phase 16, bind player 2
            if (m_phase == 16)
            {
                m_BoundTrigger.SetActive(true);
                PassMessageWithIcon();
                DisplayMessageWithIcon();
                NextPhase();
            }

            // Phase 17, spawn enemy
            if (m_phase == 17
                && m_PlayerFoundTrigger.TutorialPlayer.CharacterMovement.Rooted)
            {
                // SpawnEnemies picks enemies by m_phase, so each spawn point goes in the slot read
                // for that phase. At phase 17 that is slot 2 for m_enemy2 and slot 3 for m_enemy3.
                // This call runs only once the player's Movement is rooted, which BindPlayer with
                // true does.
                SpawnEnemies(null, m_spawnPoint2, m_spawnPoint3);
                NextPhase();
            }

            // Phase 18, wait for hit, set root for enemy
            if (m_phase == 18 && m_enemy2 != null)
            {
                // Re-applied every frame of phase 18 until the enemy is launched.
                RootEnemy(m_enemy2, true);
            }

            // Phase 18, enemy staggered regen rate stops
            if (m_phase == 18 && m_enemy2.IsStaggered)
            {
                m_enemy2.m_staggerRegenRate = float.PositiveInfinity;
            }

            // Phase 18, if hit enough, enemy performs knockback,force it back to idle  
            if (m_phase == 18 && !m_enemy2.WasLaunched && m_enemy2.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Knockback)
            {
                // Forcing Idle here keeps m_enemy2 in place until it is launched.
                m_enemy2.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
            }

            // Phase 18-21, keep the target enemy alive
            if (m_phase >= 18 && m_phase <= 21 && m_enemy3 != null)
            {
                m_enemy3.AdjustHealth(300);
            }

            // Phase 18, enemy was launched
            if (m_phase == 18 && m_enemy2.WasLaunched)
            {
                // The launch ends the hit stage: m_enemy2 is unrooted, phase 19 waits 0.8 s, and
                // phase 20 judges the result through the target's TookLaunchDamage.
                RootEnemy(m_enemy2, false);
                NextPhase();
                this.Invoke("NextPhase", 0.8f);
            }

            // Phase 20, launch check
            if (m_phase == 20)
            {
                // Either advances to 21, which is handled later in this same frame, or rewinds to
                // 14.
                LaunchCheck(14, m_enemy3);
            }

            // Phase 21, success
            if (m_phase == 21)
            {
                PassMessage();
                DisplayMessage();
                // Jumps to 24 rather than 22, skipping the retry block at 23. Phase 25 shows the
                // next instructions two seconds later.
                m_phase = 24;
                this.Invoke("NextPhase", 2f);
            }

            // Reached only when LaunchCheck(23, …) rewinds after a miss. The wait replays so that
            // phase 25 repeats the instructions and phase 26 respawns both enemies.
            if (m_phase == 23)
            {
                NextPhase();
                this.Invoke("NextPhase", 2f);
            }

            if (m_phase == 25)
            {
                PassMessageWithIcon();
                DisplayMessageWithIcon();
                NextPhase();
            }

            // Phase 26, spawn another enemy
                if (m_phase == 26)
            {
                // Same pattern as phases 17 to 21, with m_enemy4 in slot 4 as the target. A miss
                // at phase 29 rewinds to 23.
                SpawnEnemies(null, m_spawnPoint2, null, m_spawnPoint4);
                NextPhase();
            }

            // Phase 27, wait for hit, set root for enemy
            if (m_phase == 27 && m_enemy2 != null)
            {
                RootEnemy(m_enemy2, true);
            }

            // Phase 27, enemy staggered regen rate stops
            if (m_phase == 27 && m_enemy2.IsStaggered)
            {
                m_enemy2.m_staggerRegenRate = float.PositiveInfinity;
            }

            // Phase 27, if hit enough, enemy performs knockback,force it back to idle  
            if (m_phase == 27 && !m_enemy2.WasLaunched && m_enemy2.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Knockback)
            {
                m_enemy2.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
            }

            // Phase 27-30, keep the target enemy alive
            if (m_phase >= 27 && m_phase <= 30 && m_enemy4 != null)
            {
                m_enemy4.AdjustHealth(300);
            }

            // Phase 27, enemy was launched
            if (m_phase == 27 && m_enemy2.WasLaunched)
            {
                RootEnemy(m_enemy2, false);
                NextPhase();
                this.Invoke("NextPhase", 0.8f);
            }

            // Phase 29, launch check
            if (m_phase == 29)
            {
                LaunchCheck(23, m_enemy4);
            }

            // Phase 30, success
            if (m_phase == 30)
            {
                PassMessage();
                DisplayMessage();
                // Jumps to 33, skipping the retry block at 32, so phase 34 follows two seconds
                // later.
                m_phase = 33;
                this.Invoke("NextPhase", 2f);
            }

            // Retry entry after a miss at phase 38, set by LaunchCheck(32, …).
            if (m_phase == 32)
            {
                NextPhase();
                this.Invoke("NextPhase", 2f);
            }


            // Phase 34, show instructions
            if (m_phase == 34)
            {
                PassMessageWithIcon();
                DisplayMessageWithIcon();
                NextPhase();
            }

            // Phase 35, spawn two enemies
            if (m_phase == 35)
            {
                // Two targets this time, in slots 5 and 6. LaunchCheck at phase 38 passes only if
                // both took launch damage.
                SpawnEnemies(null, m_spawnPoint2, null, null, m_spawnPoint5, m_spawnPoint6);
                NextPhase();
            }

            // Phase 36, wait for hit, set root for enemy
            if (m_phase == 36 && m_enemy2 != null)
            {
                RootEnemy(m_enemy2, true);
            }

            // Phase 36, enemy staggered regen rate stops
            if (m_phase == 36 && m_enemy2.IsStaggered)
            {
                m_enemy2.m_staggerRegenRate = float.PositiveInfinity;
            }

            // Phase 36, if hit enough, enemy performs knockback,force it back to idle  
            if (m_phase == 36 && !m_enemy2.WasLaunched && m_enemy2.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Knockback)
            {
                m_enemy2.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
            }

            // Phase 36-39, keep the target enemies alive
            if (m_phase >= 36 && m_phase <= 39 && m_enemy5 != null && m_enemy6 != null)
            {
                // Both targets are topped up only while both still exist.
                m_enemy5.AdjustHealth(300);
                m_enemy6.AdjustHealth(300);
            }

            // Phase 36, enemy was launched
            if (m_phase == 36 && m_enemy2.WasLaunched)
            {
                RootEnemy(m_enemy2, false);
                NextPhase();
                this.Invoke("NextPhase", 0.8f);
            }

            // Phase 38, launch check
            if (m_phase == 38)
            {
                LaunchCheck(32, m_enemy5, m_enemy6);
            }

            // Phase 39, finish and unbind player
            if (m_phase == 39)
            {
                // Lifts the module lock and releases every collected player, which also stops the
                // bind particle looping. The bind trigger's object is then deactivated, so it no
                // longer receives trigger events.
                m_module.ForceLock = false;
                for (int i = 0; i < m_playerMovements.Count; i++)
                {
                    m_bindTrigger.BindPlayer(m_playerMovements[i], false);
                }
                m_bindTrigger.transform.gameObject.SetActive(false);
                NextPhase();
            }

            if (m_phase == 40)
            {
                PassMessage();
                DisplayMessage();
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                StartBlinkingArrow();
                NextPhase();
                // Phase 41 waits six seconds. Phase 42 removes the message and leaves the tutorial
                // at 43, where no block acts, while the arrow keeps blinking.
                this.Invoke("NextPhase", 6f);
            }

            if (m_phase == 42)
            {
                KillMessage();
                NextPhase();
            }
        }
    }



    #region enemy stuff

    /// <summary>
    /// Chooses which enemies to create from m_phase alone (0, 8, 17, 26 or 35), reading only the
    /// argument slot for each enemy. AdjustHealth is delayed 0.1 s, by which time the caller has
    /// advanced the phase. A spawn at 17 is followed by NextPhase to 18, so AdjustHealth then sees
    /// 18 and tops up m_enemy3. The poof sound plays on every call.
    /// </summary>
    public void SpawnEnemies(Transform a_spawnPoint1 = null, Transform a_spawnPoint2 = null, Transform a_spawnPoint3 = null, Transform a_spawnPoint4 = null, Transform a_spawnPoint5 = null, Transform a_spawnPoint6 = null)
    {
        if (m_phase == 0)
        {
            m_enemy1 = SpawnEnemy(a_spawnPoint1, m_enemy1, 1, 0);
        }
        if (m_phase == 8)
        {
            m_enemy1 = SpawnEnemy(a_spawnPoint1, m_enemy1, 1, 0);
        }


        if (m_phase == 17)
        {
            m_enemy2 = SpawnEnemy(a_spawnPoint2, m_enemy2, 1, 0);
            m_enemy3 = SpawnEnemy(a_spawnPoint3, m_enemy3, 2, 0);
        }
        if (m_phase == 26)
        {
            m_enemy2 = SpawnEnemy(a_spawnPoint2, m_enemy2, 1, 0);
            m_enemy4 = SpawnEnemy(a_spawnPoint4, m_enemy4, 2, 0);
        }
        if (m_phase == 35)
        {
            m_enemy2 = SpawnEnemy(a_spawnPoint2, m_enemy2, 1, 0);
            m_enemy5 = SpawnEnemy(a_spawnPoint5, m_enemy5, 2, 0);
            m_enemy6 = SpawnEnemy(a_spawnPoint6, m_enemy6, 2, 0);
        }
        this.Invoke("AdjustHealth", 0.1f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
    }

    /// <summary>
    /// Creates the prefab for a_enemyType at the spawn point. If it has Enemy, Movement and EnemyAI
    /// components, it sets the difficulty, targets the tutorial player and sets move speed to 0 so
    /// the enemy stays where it spawned. The enemy is then registered with the module's enemy count
    /// and returned for the caller to store.
    /// </summary>
    private Enemy SpawnEnemy(Transform a_spawnPoint, Enemy a_spawnedEnemy, int a_enemyType, int a_difficulityLevel)
    {
        a_spawnedEnemy = (Instantiate(m_enemies[a_enemyType], a_spawnPoint.transform.position, Quaternion.identity) as GameObject).GetComponent("Enemy") as Enemy;

        if (a_spawnedEnemy.GetComponent<Enemy>() != null && a_spawnedEnemy.GetComponent<Movement>() != null && a_spawnedEnemy.GetComponent<EnemyAI>() != null)
        {
            a_spawnedEnemy.GetComponent<Enemy>().DifficultyLevel = a_difficulityLevel;

            a_spawnedEnemy.GetComponent<EnemyAI>().SetAttackTarget(m_PlayerFoundTrigger.TutorialPlayer.transform.GetComponent<Character>());
            a_spawnedEnemy.GetComponent<Movement>().m_moveSpeed = 0f;
        }
        ParticleManager.SpawnEnemyPoofParticle(a_spawnedEnemy.collider.bounds.center);
        m_module.UpdateCurrentEnemyRoomCount(a_spawnedEnemy.gameObject);
        return a_spawnedEnemy;
    }

    /// <summary>
    /// At phases 5 and 13, m_enemy1 receives 5 minus its current health. In each aimed-launch
    /// range, every target receives its MaxHealth. Any other phase, such as the 1 or 9 seen after
    /// spawns at 0 and 8, changes nothing.
    /// </summary>
    void AdjustHealth()
    {
        if (m_phase == 5)
        {
            m_enemy1.AdjustHealth(5 - m_enemy1.CurrentHealth);
        }
        if (m_phase == 13)
        {
            m_enemy1.AdjustHealth(5 - m_enemy1.CurrentHealth);
        }
        if (m_phase >= 18 && m_phase <= 21)
        {
            m_enemy3.AdjustHealth(m_enemy3.MaxHealth);
        }
        if (m_phase >= 27 && m_phase <= 30)
        {
            m_enemy4.AdjustHealth(m_enemy4.MaxHealth);
        }
        if (m_phase >= 36 && m_phase <= 39)
        {
            m_enemy5.AdjustHealth(m_enemy5.MaxHealth);
            m_enemy6.AdjustHealth(m_enemy6.MaxHealth);
        }
    }

    /// <summary>
    /// Sets the prompt text and icons for the current phase, and an unlisted phase keeps the
    /// previous values. Each '|' inserted through {0} pairs with an icon: one-bar prompts set
    /// m_icon2 to null, and two-bar prompts set both icons. Phases 20, 29 and 38 give the retry
    /// prompt that a failed LaunchCheck shows.
    /// </summary>
    private void PassMessageWithIcon()
    {
        if (m_phase == 0)
        {
            m_tutorialMessage = Localize.String(string.Format("\"攻击。\" {0}", '|'));
            m_icon = InputManager.GetMeleeIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
            m_icon2 = null;
        }

        if (m_phase == 4)
        {
            m_tutorialMessage = Localize.String(string.Format("\"击飞动摇的敌人。\"  {0}", '|'));
            m_icon = InputManager.GetSpecialIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
            m_icon2 = null;
        }

        if (m_phase == 8)
        {
            m_tutorialMessage = Localize.String(string.Format("\"把敌人打得动摇…\"  {0}", '|'));
            m_icon = InputManager.GetMeleeIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
            m_icon2 = null;
        }

        if (m_phase == 12)
        {
            m_tutorialMessage = Localize.String(string.Format("\"击飞踉跄的敌人。\" {0}", '|'));
            m_icon = InputManager.GetSpecialIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
            m_icon2 = null;
        }

        if (m_phase == 16 || m_phase == 25)
        {
            m_tutorialMessage = Localize.String(string.Format("\"动摇…瞄准…击飞\" {0}+{0}", '|'));
            m_icon = InputManager.GetAimIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
            m_icon2 = InputManager.GetSpecialIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
        }

        if (m_phase == 20 || m_phase == 29 || m_phase == 38)
        {
            m_tutorialMessage = Localize.String(string.Format("\"瞄准\" {0}+{0}", '|'));
            m_icon = InputManager.GetAimIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
            m_icon2 = InputManager.GetSpecialIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
        }

        if (m_phase == 34)
        {
            m_tutorialMessage = Localize.String(string.Format("\"动摇…瞄准…攻击两个\" {0}+{0}", '|'));
            m_icon = InputManager.GetAimIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
            m_icon2 = InputManager.GetSpecialIcon(m_PlayerFoundTrigger.TutorialPlayer.ControllerType);
        }
    }

    /// <summary>
    /// An else-if chain on the phase, where any unlisted phase falls to the final branch. Callers
    /// run it before NextPhase, so it sees the phase of the block that is running.
    /// </summary>
    private void PassMessage()
    {
        if (m_phase == 1)
        {
            m_tutorialMessage = Localize.String("\"它已经动摇了。\" [黄色轮廓]");
        }

        else if (m_phase == 9)
        {
            m_tutorialMessage = Localize.String("\"已动摇。\"  [黄色轮廓]");
        }

        else if (m_phase == 13)
        {
            m_tutorialMessage = Localize.String("\"Good.\"");
        }
        else if (m_phase == 20 || m_phase == 29 || m_phase == 38)
        {
            m_tutorialMessage = Localize.String("\"再试一次…\"");
        }       
        else if (m_phase == 6 || m_phase == 21 || m_phase == 30)
        {
            m_tutorialMessage = Localize.String("\"很好。再来…\"");
        }

        else if (m_phase == 40)
        {
            m_tutorialMessage = Localize.String("\"Proceed.\"");
        }
        else
        {
            m_tutorialMessage = Localize.String("\"Good.\"");
        }


    }

    /// <summary>
    /// Passes when the first target took launch damage and either no second target was given or the
    /// second one did too. Either outcome removes the launched enemy m_enemy2 with a poof, and
    /// success advances one phase. A miss also removes the targets and plays the fail sound. It
    /// then shows the retry prompt while m_phase is still 20, 29 or 38, and sets m_phase to
    /// a_phase, whose block replays the lesson.
    /// </summary>
    void LaunchCheck(int a_phase, Enemy a_enemyToCheck, Enemy a_enemytoCheck2 = null)
    {
        if ((a_enemyToCheck.TookLaunchDamage && a_enemytoCheck2 == null) || (a_enemyToCheck.TookLaunchDamage && a_enemytoCheck2.TookLaunchDamage))
        {
            ParticleManager.SpawnEnemyPoofParticle(m_enemy2.collider.bounds.center);
            Destroy(m_enemy2.gameObject);
            NextPhase();
        }
        else
        {

            ParticleManager.SpawnEnemyPoofParticle(m_enemy2.collider.bounds.center);
            Destroy(m_enemy2.gameObject);
            if (a_enemyToCheck != null)
            {
                ParticleManager.SpawnEnemyPoofParticle(a_enemyToCheck.collider.bounds.center);
                Destroy(a_enemyToCheck.gameObject);
            }

            if (a_enemytoCheck2 != null)
            {
                ParticleManager.SpawnEnemyPoofParticle(a_enemytoCheck2.collider.bounds.center);
                Destroy(a_enemytoCheck2.gameObject);
            }
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
            PassMessageWithIcon();
            DisplayMessageWithIcon();
            m_phase = a_phase;
        }
    }

    /// <summary>
    /// Sets Rooted on the enemy's Movement to a_root.
    /// </summary>
    void RootEnemy(Enemy a_enemyToRoot, bool a_root)
    {
        if (a_root)
        {
            a_enemyToRoot.GetComponent<Movement>().Rooted = true;
        }
        else if (!a_root)
        {
            a_enemyToRoot.GetComponent<Movement>().Rooted = false;
        }
    }
    #endregion

    #region text and icon stuff
    private void DisplayMessageWithIcon()
    {
        // The list always has two entries, and the second is null for single-icon prompts.
        List<Texture2D> icons = new List<Texture2D>();
        icons.Add(m_icon);
        icons.Add(m_icon2);

        m_gameManager.GUI.SendMessageText(m_tutorialMessage, icons, true);
    }

    private void DisplayMessage()
    {
        m_gameManager.GUI.SendMessageText(m_tutorialMessage, true);
    }

    private void KillMessage()
    {
        GameManager.GUI.KillMessageText(true);
    }
    #endregion

    /// <summary>
    /// The only place m_phase is incremented. Direct assignments elsewhere skip or rewind it, and
    /// Invoke("NextPhase", t) schedules a delayed step.
    /// </summary>
    private void NextPhase()
    {
        m_phase++;
    }

    /// <summary>
    /// Runs 0.05 s after Initialize. It disables every collider under m_leftExit, hides the
    /// renderers of the door's lock object, then turns off the indicator of a Player-tagged object.
    /// </summary>
    void RemoveDoorLock()
    {
        LockedDoor m_door = m_leftExit.GetComponentInChildren<LockedDoor>();

        foreach (Collider col in m_leftExit.GetComponentsInChildren<Collider>())
        {
            col.enabled = false;
        }

        foreach (Renderer r in m_door.m_lock.GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }

        GameObject playergameObject = GameObject.FindGameObjectWithTag("Player");
        m_player = playergameObject.transform.GetComponentInChildren<Player>();
        m_player.Indicator(false);
    }

    /// <summary>
    /// Empties and drops the player list, which the bind triggers iterate, so they must not
    /// teleport after this.
    /// </summary>
    public override System.Object UnInitialize()
    {
        m_playerMovements.Clear();
        m_playerMovements = null;
        return base.UnInitialize();
    }

    /// <summary>
    /// TurnArrowOn and TurnArrowOff reschedule each other. After a 0.5 s delay the arrow group
    /// blinks 1 s on and 0.5 s off, and nothing in this class cancels the cycle.
    /// </summary>
    private void StartBlinkingArrow()
    {
        Invoke("TurnArrowOn", 0.5f);
    }

    private void TurnArrowOn()
    {
        m_arrowGroup.SetActive(true);
        Invoke("TurnArrowOff", 1f);
    }

    private void TurnArrowOff()
    {
        m_arrowGroup.SetActive(false);
        Invoke("TurnArrowOn", 0.5f);
    }
}
