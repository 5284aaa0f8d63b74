/*
 * Runs a scripted tutorial room as a numbered phase machine. Initialize locks the room, and the
 * first collider tagged Player to enter the trigger starts Update, which walks m_phase through
 * item spawns, on-screen messages and enemy waves. Phases advance either at once through NextPhase
 * or after a delay through Invoke("NextPhase", ...), so skipped numbers such as 1, 4 and 7 are
 * pure waiting phases. The phase checks are separate if statements in order, so a block that
 * increments m_phase can fall into the next block in the same frame. The room unlocks and starts
 * blinking m_arrow after the last turret wave is gone.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialAspectsSpiritsBreaths : RoomEvent
{
    /// <summary>
    /// Filled by PassMessage or PassMessageWithIcon for the current phase and read by the matching
    /// Display method, so the Pass call must come first within a phase.
    /// </summary>
    string m_tutorialMessage;
    Texture2D m_icon;

    // Room specific
    public GameObject m_arrow;

    /// <summary>
    /// Its child colliders and LockedDoor are switched off by RemoveDoorLock.
    /// </summary>
    public GameObject m_ForwardExit;
    /// <summary>
    /// Points 1 to 3 hold the item spawns: the spirits, the breath and Agni. The turret waves reuse
    /// them later.
    /// </summary>
    public Transform m_Spawnpoint1;
    public Transform m_Spawnpoint2;
    public Transform m_Spawnpoint3;

    /// <summary>
    /// Points 4 to 9 hold the six enemies of the first wave, one each.
    /// </summary>
    public Transform m_Spawnpoint4;
    public Transform m_Spawnpoint5;
    public Transform m_Spawnpoint6;
    public Transform m_Spawnpoint7;
    public Transform m_Spawnpoint8;
    public Transform m_Spawnpoint9;

    /// <summary>
    /// Indexed by the a_enemyType argument of SpawnEnemy. This room uses index 2 for the first wave
    /// and index 0 for the turrets, so the array needs at least three entries.
    /// </summary>
    public GameObject[] m_enemies;
    /// <summary>
    /// All six slots are filled for the phase-16 wave, and only the first three for the turret
    /// waves. Phases 17, 24 and 25 poll them for null, which Unity's null comparison reports once
    /// an enemy object is destroyed.
    /// </summary>
    Enemy m_enemy1;
    Enemy m_enemy2;
    Enemy m_enemy3;
    Enemy m_enemy4;
    Enemy m_enemy5;
    Enemy m_enemy6;
    /// <summary>
    /// Reused for all three spirit steps, so each new spawn overwrites the previous reference.
    /// </summary>
    Pickup m_spawnedSpirit;
    Pickup m_spawnedBreath;
    Player m_player;

    /// <summary>
    /// Set once, by the first Player-tagged collider to enter. Update does nothing before that.
    /// </summary>
    bool m_triggered;

    /// <summary>
    /// Runs from 0 to the late 20s, with a detour through 999, 1000 and 1001 between the first wave
    /// and phase 18.
    /// </summary>
    int m_phase;

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        // Stays set until phase 26 clears it after the final wave.
        a_module.ForceLock = true;
        m_triggered = false;

        m_phase = 0;

        // Lock the forward door.
        m_gameManager.Level.Modules[m_module.X, m_module.Z + 1].IsLocked = true;
        // The module flag set above stays set. RemoveDoorLock runs 0.05 s later and only hides
        // that door's lock meshes and disables its colliders.
        Invoke("RemoveDoorLock", 0.05f);
    }

    protected void OnTriggerEnter(Collider a_other)
    {
        if (a_other.CompareTag("Player"))
        {
            if (!m_triggered)
            {
                // The Player component is looked up among the children of the entering collider's
                // transform, not on the collider's object itself.
                m_player = a_other.transform.GetComponentInChildren<Player>();
                m_triggered = true;
            }
        }
    }

    void Update()
    {
        // If the trigger has happened.
        if (m_triggered)
        {
            // Turn the HUD off.
            if (m_gameManager.GUI.ActivePlayerHUD)
            {
                m_gameManager.GUI.ActivePlayerHUD = false;
            }

            // Hide the minimap.
            if (SettingsManager.MinimapState != MinimapManager.MinimapState.STATE_Off)
            {
                // Turn the minimap off.
                SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_Off;
            }

            // Keep the player on full health when in a tutorial room.
            if (m_player != null)
            {
                // This is a top-up, not a cap. For example, health of 250 is raised to 500, while
                // 301 is left alone.
                if (m_player.CurrentHealth <= 300)
                {
                    m_player.CurrentHealth = 500;
                }
            }

            #region Intro
            if (m_phase == 0)
            {
                PassMessage();
                DisplayMessage();
                NextPhase();
                // NextPhase moves the machine to 1 right away, and this delayed call moves it to 2
                // after one second. The spawn happens at 2.
                Invoke("NextPhase", 1.0f);
            }
            #endregion

            #region Spirit of the Haggler
            if (m_phase == 2)
            {
                // Spawn the first item.
                ParticleManager.SpawnItemPoofParticle(m_Spawnpoint1.position);
                // The loop rerolls until the spirit carries the wanted attachment. Each rejected
                // spirit is removed from the module's persistent list before being destroyed, so
                // the room does not keep it. The loop ends only if GetSpirit can return that type.
                m_spawnedSpirit = LootManager.GetSpirit(m_Spawnpoint1.position);

                // Do a while loop to keep spawning it until we get the correct aspect needed.
                while (m_spawnedSpirit.GetComponent<Spirit>().Attachment.Type != WeaponAttachment.AttachmentType.ATTACHMENT_TheHaggler)
                {
                    // Update the current objects in the room.
                    m_module.UpdatePersistentObjectList(m_spawnedSpirit.gameObject, false);

                    // Destroy this spirit.
                    Destroy(m_spawnedSpirit.gameObject);

                    // Respawn.
                    m_spawnedSpirit = LootManager.GetSpirit(m_Spawnpoint1.position);
                }

                // The phase-3 block below runs in the same frame, but it only advances once the
                // spirit reports ItemActivated.
                NextPhase();
            }
            if (m_phase == 3)
            {
                if (m_spawnedSpirit.ItemActivated)
                {
                    NextPhase();
                    Invoke("NextPhase", 1.0f);
                }
            }
            #endregion

            #region Spirit of the Slayer
            if (m_phase == 5)
            {
                // Spawn the second item.
                ParticleManager.SpawnItemPoofParticle(m_Spawnpoint2.position);
                // The same reroll pattern as phase 2, at point 2, looking for the Slayer
                // attachment.
                m_spawnedSpirit = LootManager.GetSpirit(m_Spawnpoint2.position);

                // Do a while loop to keep spawning it until we get the correct aspect needed.
                while (m_spawnedSpirit.GetComponent<Spirit>().Attachment.Type != WeaponAttachment.AttachmentType.ATTACHMENT_TheSlayer)
                {
                    // Update the current objects in the room.
                    m_module.UpdatePersistentObjectList(m_spawnedSpirit.gameObject, false);

                    // Destroy this spirit.
                    Destroy(m_spawnedSpirit.gameObject);

                    // Respawn.
                    m_spawnedSpirit = LootManager.GetSpirit(m_Spawnpoint2.position);
                }

                NextPhase();
            }
            if (m_phase == 6)
            {
                if (m_spawnedSpirit.ItemActivated)
                {
                    NextPhase();
                    Invoke("NextPhase", 1.0f);
                }
            }
            #endregion

            #region Spirit of Luck
            if (m_phase == 8)
            {
                // Spawn the third item.
                ParticleManager.SpawnItemPoofParticle(m_Spawnpoint3.position);
                // The same pattern again, at point 3, looking for Luck.
                m_spawnedSpirit = LootManager.GetSpirit(m_Spawnpoint3.position);

                // Do a while loop to keep spawning it until we get the correct aspect needed.
                while (m_spawnedSpirit.GetComponent<Spirit>().Attachment.Type != WeaponAttachment.AttachmentType.ATTACHMENT_Luck)
                {
                    // Update the current objects in the room.
                    m_module.UpdatePersistentObjectList(m_spawnedSpirit.gameObject, false);

                    // Destroy this spirit.
                    Destroy(m_spawnedSpirit.gameObject);

                    // Respawn.
                    m_spawnedSpirit = LootManager.GetSpirit(m_Spawnpoint3.position);
                }

                NextPhase();
            }
            if (m_phase == 9)
            {
                if (m_spawnedSpirit.ItemActivated)
                {
                    NextPhase();
                    Invoke("NextPhase", 1.0f);
                }
            }
            #endregion

            #region Breath of Raijin
            if (m_phase == 11)
            {
                PassMessage();
                DisplayMessage();
                NextPhase();
                // The delay is shorter here. Phase 12 is the wait, and phase 13 spawns the breath.
                Invoke("NextPhase", 0.6f);
            }
            if (m_phase == 13)
            {
                ParticleManager.SpawnItemPoofParticle(m_Spawnpoint1.position);
                // Spawned at point 1, which is free again because the first spirit there has
                // already been activated.
                m_spawnedBreath = LootManager.GetBreathOfRaijin(m_Spawnpoint1.position);
                NextPhase();
            }
            if (m_phase == 14)
            {
                if (m_spawnedBreath.ItemActivated)
                {
                    // Stop the player from jumping and moving.
                    m_player.CharacterMovement.AllowJump = false;
                    // Rooting the player and switching to STATE_ActiveHUD hold the player in place
                    // for the 1.2 s wait. Phase 16 restores STATE_Active, and phase 17 releases
                    // the root.
                    m_player.CharacterMovement.Rooted = true;
                    m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;

                    NextPhase();
                    Invoke("NextPhase", 1.2f);
                }
            }
            if (m_phase >= 15 && m_phase <= 17)
            {
                // In every frame of phases 15 to 17, any of these attack, jump or spell states is
                // forced back to idle. The player stays rooted and limited to the remaining
                // actions until the wave is cleared.
                if (m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFour ||
                    m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle ||
                    m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Jumping ||
                    m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet ||
                    m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_SpellStance ||
                    m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_SpellCast)
                {
                    m_player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                }
            }
            if (m_phase == 16)
            {
                // Spawn a bunch of hell weenies in this room and let the player beat hell out them.
                SpawnEnemies();
                // SpawnEnemies reads m_phase, which is still 16 here, and so picks the six-enemy
                // wave. Its delayed AdjustHealth fires when the phase is 17, outside its range, so
                // these enemies keep their own health.
                PassMessageWithIcon();
                DisplayMessageWithIcon();
                m_gameManager.State = GameManager.GameState.STATE_Active;
                NextPhase();
            }
            if (m_phase == 17)
            {
                // Wait until all the enemies are dead.
                if (m_enemy1 == null && m_enemy2 == null && m_enemy3 == null && m_enemy4 == null && m_enemy5 == null && m_enemy6 == null)
                {
                    // Reached only when all six slots read null in the same frame.
                    m_player.CharacterMovement.Rooted = false;
                    m_player.CharacterMovement.AllowJump = true;
                    // The detour means phase 999 bumps to 1000 at once, and the delayed call
                    // brings it to 1001 after 1.2 s.
                    m_phase = 999;
                }
            }
            if (m_phase == 999)
            {
                NextPhase();
                Invoke("NextPhase", 1.2f);
            }
            #endregion

            #region Agni
            if (m_phase == 1001)
            {
                // After rewriting the phase to 18, the phase-18 block below runs in this same
                // frame.
                m_phase = 18;
            }
            if (m_phase == 18)
            {
                PassMessage();
                DisplayMessage();
                NextPhase();
                Invoke("NextPhase", 1.2f);
            }
            if (m_phase == 20)
            {
                // Spawn the item.
                ParticleManager.SpawnItemPoofParticle(m_Spawnpoint3.position);
                // The Agni pickup is not stored. Progress is judged only by the player's equipped
                // aspects in phase 21.
                LootManager.GetAgni(m_Spawnpoint3.position);
                NextPhase();
            }
            if (m_phase == 21)
            {
                // Check if the player has any aspects equipped and if so move onto the next phase.
                if (NumEquippedAspects() > 0)
                {
                    // The check counts aspects across all three of the player's lists. Any aspect
                    // already equipped, from any source, passes the check as soon as phase 21
                    // starts.
                    PassMessageWithIcon();
                    DisplayMessageWithIcon();
                    NextPhase();
                    Invoke("NextPhase", 1.6f);
                }
            }
            if (m_phase == 23)
            {
                // Spawn a wave of turrets in this room and let the player beat hell out them.
                SpawnEnemies();
                // Turrets spawn here because m_phase is 23. By the time AdjustHealth fires 0.1 s
                // later, the phase is 24, inside its range.
                NextPhase();
            }
            if (m_phase == 24)
            {
                // Wait until all the enemies are dead.
                if (m_enemy1 == null && m_enemy2 == null && m_enemy3 == null)
                {
                    // Spawn another wave of enemies.
                    SpawnEnemies();
                    // SpawnEnemies accepts phase 24 as well, so the second turret wave replaces
                    // the first in the same three slots before the phase moves to 25.
                    NextPhase();
                }
            }
            if (m_phase == 25)
            {
                // Wait until all the enemies are dead.
                if (m_enemy1 == null && m_enemy2 == null && m_enemy3 == null)
                {
                    // Player has finished tutorial.
                    NextPhase();
                }
            }
            #endregion

            if (m_phase == 26)
            {
                StartBlinkingArrow();

                // Clearing ForceLock is what lets the room unlock after the win sound.
                m_module.ForceLock = false;
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                PassMessage();
                DisplayMessage();
                NextPhase();
                Invoke("NextPhase", 2.0f);
            }

            if (m_phase == 27)
            {
                KillMessage();
                NextPhase();
            }
        }
    }

    /// <summary>
    /// Sums the aspects that are both non-null and not ASPECT_Invalid over the player, weapon and
    /// spell lists. For example, one valid player aspect, two null weapon slots and one invalid
    /// spell aspect give 1. Without a player, the count is 0.
    /// </summary>
    int NumEquippedAspects()
    {
        int l_numEquippedAspects = 0;

        // Get the player.
        if (m_player != null)
        {
            // Cycle through the player, weapon and spell aspects.
            foreach (Aspect l_playerAspect in m_player.PlayerAspects)
            {
                if (l_playerAspect != null)
                {
                    if (l_playerAspect.Type != Aspect.AspectType.ASPECT_Invalid)
                    {
                        ++l_numEquippedAspects;
                    }
                }
            }
            foreach (Aspect l_weaponAspect in m_player.WeaponAspects)
            {
                if (l_weaponAspect != null)
                {
                    if (l_weaponAspect.Type != Aspect.AspectType.ASPECT_Invalid)
                    {
                        ++l_numEquippedAspects;
                    }
                }
            }
            foreach (Aspect l_spellAspect in m_player.SpellAspects)
            {
                if (l_spellAspect != null)
                {
                    if (l_spellAspect.Type != Aspect.AspectType.ASPECT_Invalid)
                    {
                        ++l_numEquippedAspects;
                    }
                }
            }
        }

        return l_numEquippedAspects;
    }

    public void SpawnEnemies()
    {
        // The phase picks the wave. Phase 16 gives six stationary enemies of type 2 at difficulty
        // 0, and phases 23 and 24 give three moving enemies of type 0 at difficulty 3.
        if (m_phase == 16)
        {
            m_enemy1 = SpawnEnemy(m_Spawnpoint4, m_enemy1, 2, 0); // Hell Weenie
            m_enemy2 = SpawnEnemy(m_Spawnpoint5, m_enemy2, 2, 0); // Hell Weenie
            m_enemy3 = SpawnEnemy(m_Spawnpoint6, m_enemy3, 2, 0); // Hell Weenie
            m_enemy4 = SpawnEnemy(m_Spawnpoint7, m_enemy4, 2, 0); // Hell Weenie
            m_enemy5 = SpawnEnemy(m_Spawnpoint8, m_enemy5, 2, 0); // Hell Weenie
            m_enemy6 = SpawnEnemy(m_Spawnpoint9, m_enemy6, 2, 0); // Hell Weenie
        }
        if (m_phase == 23 || m_phase == 24)
        {
            m_enemy1 = SpawnEnemy(m_Spawnpoint1, m_enemy1, 0, 3, true); // CHAOS REIGN TURRET
            m_enemy2 = SpawnEnemy(m_Spawnpoint2, m_enemy2, 0, 3, true); // CHAOS REIGN TURRET
            m_enemy3 = SpawnEnemy(m_Spawnpoint3, m_enemy3, 0, 3, true); // CHAOS REIGN TURRET
        }

        // Adjust the health of the enemies.
        Invoke("AdjustHealth", 0.1f);
        // The sound plays once per wave, not once per enemy.
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
    }

    /// <summary>
    /// Instantiates m_enemies[a_enemyType] at the spawn point and registers it with the module's
    /// enemy count. The incoming a_spawnedEnemy value is replaced immediately, and the caller
    /// stores the returned reference.
    /// </summary>
    Enemy SpawnEnemy(Transform a_spawnPoint, Enemy a_spawnedEnemy, int a_enemyType, int a_difficulityLevel, bool a_canMove = false)
    {
        // Spawn the enemy at the set location.
        a_spawnedEnemy = (Instantiate(m_enemies[a_enemyType], a_spawnPoint.transform.position, Quaternion.identity) as GameObject).GetComponent<Enemy>();

        // Set their difficulty level.
        if (a_spawnedEnemy.GetComponent<Enemy>() != null && a_spawnedEnemy.GetComponent<Movement>() != null && a_spawnedEnemy.GetComponent<EnemyAI>() != null)
        {
            // Difficulty, target and movement are set only when the Enemy, Movement and EnemyAI
            // components are all present. The target is the player found by the trigger or by
            // RemoveDoorLock.
            a_spawnedEnemy.GetComponent<Enemy>().DifficultyLevel = a_difficulityLevel;
            a_spawnedEnemy.GetComponent<EnemyAI>().SetAttackTarget(m_player.transform.GetComponent<Character>());

            // Prevents the enemy from moving.
            if (!a_canMove)
            {
                // A speed of 0 keeps the enemy in place. This applies to the first wave only,
                // since the turret calls pass true.
                a_spawnedEnemy.GetComponent<Movement>().m_moveSpeed = 0.0f;
            }
        }

        // Spawn the particle effect.
        ParticleManager.SpawnEnemyPoofParticle(a_spawnedEnemy.collider.bounds.center);

        // Update the current enemy count in the module.
        m_module.UpdateCurrentEnemyRoomCount(a_spawnedEnemy.gameObject);

        return a_spawnedEnemy;
    }

    /// <summary>
    /// Brings each turret to 700 by passing the difference. A turret at 400 receives 300, and one
    /// at 900 receives -200. The phase range is checked because the same delayed call also follows
    /// the phase-16 wave.
    /// </summary>
    void AdjustHealth()
    {
        if (m_phase >= 22 && m_phase <= 25)
        {
            m_enemy1.AdjustHealth(700 - m_enemy1.CurrentHealth);
            m_enemy2.AdjustHealth(700 - m_enemy2.CurrentHealth);
            m_enemy3.AdjustHealth(700 - m_enemy3.CurrentHealth);
        }
    }

    void PassMessage()
    {
        if (m_phase == 0)
        {
            // Only phases 0, 11, 18 and 26 set a message. Any other phase leaves the previous text
            // in place.
            m_tutorialMessage = Localize.String("我看见有灵魂来帮你了…真是有趣。");
        }
        if (m_phase == 11)
        {
            m_tutorialMessage = Localize.String("当一切失去的时候，众神的吐息是最合适的。");
        }
        if (m_phase == 18)
        {
            m_tutorialMessage = Localize.String("这是众神的赐福。要合理使用。");
        }
        if (m_phase == 26)
        {
            m_tutorialMessage = Localize.String("Proceed.");
        }
    }

    void PassMessageWithIcon()
    {
        // Besides the text, the icon is chosen from the player's ControllerType, so m_player must
        // already be set by this phase.
        if (m_phase == 16)
        {
            m_tutorialMessage = Localize.String("\"使用吐息！\" " + '|' + " (一次使用)");
            m_icon = InputManager.GetUseItemIcon(m_player.ControllerType);
        }
        if (m_phase == 21)
        {
            m_tutorialMessage = Localize.String("\"战斗或死亡。杀掉所有的敌人然后离开。\" " + '|');
            m_icon = InputManager.GetMeleeIcon(m_player.ControllerType);
        }
    }

    void DisplayMessage()
    {
        m_gameManager.GUI.SendMessageText(m_tutorialMessage, true);
    }

    void DisplayMessageWithIcon()
    {
        // Create the list of texture2ds.
        List<Texture2D> l_icons = new List<Texture2D>() { m_icon };
        // The single icon is wrapped in a one-element list for SendMessageText.
        m_gameManager.GUI.SendMessageText(m_tutorialMessage, l_icons, true);
    }

    void KillMessage()
    {
        GameManager.GUI.KillMessageText(true);
    }

    void NextPhase()
    {
        m_phase++;
    }

    /// <summary>
    /// Disables every collider under m_ForwardExit except the one named ForwardExitSmall, then
    /// hides the lock meshes.
    /// </summary>
    void RemoveDoorLock()
    {
        // Remove the lock on the forward door.
        LockedDoor l_door = m_ForwardExit.GetComponentInChildren<LockedDoor>();
        // Turn off the colliders.
        foreach (Collider l_collider in m_ForwardExit.GetComponentsInChildren<Collider>())
        {
            if (l_collider.name != "ForwardExitSmall")
            {
                l_collider.enabled = false;
            }
        }
        // Turn off the lock's rendering.
        foreach (Renderer l_lockMesh in l_door.m_lock.GetComponentsInChildren<Renderer>())
        {
            l_lockMesh.enabled = false;
        }

        // Find the player in the scene.
        GameObject l_characterControllerPrefab = GameObject.FindGameObjectWithTag("Player");

        // Get the Player object.
        m_player = l_characterControllerPrefab.transform.GetComponentInChildren<Player>();
        // This also sets m_player before the trigger fires, through the tag lookup, and turns the
        // player's indicator off.
        m_player.Indicator(false);
    }

    /// <summary>
    /// The arrow comes on after 0.5 s. It then alternates between 1 s on and 0.5 s off, with no
    /// call that ends the cycle.
    /// </summary>
    void StartBlinkingArrow()
    {
        Invoke("TurnArrowOn", 0.5f);
    }

    void TurnArrowOn()
    {
        m_arrow.SetActive(true);
        Invoke("TurnArrowOff", 1.0f);
    }

    void TurnArrowOff()
    {
        m_arrow.SetActive(false);
        Invoke("TurnArrowOn", 0.5f);
    }
}
