/*
 * Runs a slot machine that a player inside its trigger pays 50 health to spin. After a 1.5 second
 * roll it either drops a weighted favorable reward at the loot spawn point or spawns a weighted
 * enemy at a random enemy spawn point. The m_on and m_failed flags gate the trigger callbacks so
 * only one pull or fail animation runs at a time, and Invoke calls PullFinished or FailFinished to
 * clear them. The list of players inside the trigger drives their interaction indicators. One-time
 * rewards are marked LOOT_Invalid once given, and UnInitialize hands the array out so Initialize
 * can restore it on a revisit and those rewards stay gone.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodCasinoRoom : RoomEvent
{
    /// <summary>
    /// Health plus armor must be strictly greater than this to play, and the same amount is taken
    /// from health on each pull.
    /// </summary>
    private const int COST_TO_PLAY = 50;
    private const int INFLUENCE_DROP_AMOUNT = 20;
    /// <summary>
    /// Compared against a uniform roll minus the summed player luck, so any positive luck raises
    /// the win chance above 70 percent.
    /// </summary>
    private const float CHANCE_FOR_FAVORABLE_LOOT = 0.7f;
    /// <summary>
    /// Seconds of spin before PullFinished runs; FAIL_TIME is the lockout after a failed attempt.
    /// </summary>
    private const float ROLL_TIME = 1.5f;
    private const float FAIL_TIME = 0.67f;

    /// <summary>
    /// Parallel to m_favorableSpawnChances: entry i is picked with weight
    /// m_favorableSpawnChances[i], and entries set to LOOT_Invalid are never paid out again.
    /// </summary>
    public LootType[] m_favorableLoot;
    public float[] m_favorableSpawnChances;
    /// <summary>
    /// Enemy prefabs picked with the matching weight in m_unfavorableSpawnChances.
    /// </summary>
    public GameObject[] m_unfavorableLoot;
    public float[] m_unfavorableSpawnChances;

    public Transform m_lootSpawnPoint;
    public Transform[] m_enemySpawnPoints;

    /// <summary>
    /// True while a roll is in progress, as m_failed is during the fail animation; either one
    /// blocks new pulls and hides the indicators.
    /// </summary>
    private bool m_on;
    private bool m_failed;
    /// <summary>
    /// Players currently inside the machine trigger, used to switch their indicators on and off.
    /// </summary>
    private List<Player> m_insideMachineTrigger;

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        m_insideMachineTrigger = new List<Player>();
        PersistentManager.SetEventRoomVisited(EventType.EVENT_BloodCasino);
        if (a_previouslyVisited)
        {
            // On a revisit the saved array replaces the inspector one, so rewards already given
            // stay LOOT_Invalid.
            m_favorableLoot = a_savedData as LootType[];
        }


        m_on = false;
        m_failed = false;
    }

    public override object UnInitialize()
    {
        // Every tracked indicator is switched off before the list is dropped, so no player keeps
        // showing it after the room is left.
        for (int i = 0; i < m_insideMachineTrigger.Count; i++)
        {
            m_insideMachineTrigger[i].Indicator(false);
        }
        m_insideMachineTrigger.Clear();
        m_insideMachineTrigger = null;
        // Returned to the caller for saving and passed back as a_savedData on the next visit.
        return m_favorableLoot;
    }

    private void OnTriggerStay(Collider a_other)
    {
        Player player = a_other.GetComponent<Player>();
        // OnTriggerStay runs every physics step, so a held button would fire again; m_on and
        // m_failed stop a second pull until the Invoke callback clears them.
        if (m_gameManager.State == GameManager.GameState.STATE_Active && !m_on && !m_failed && m_module.RoomChangeTheoreticallyAllowed())
        {
            if (player != null)
            {
                if (InputManager.PressingMelee(player.ControllerType) || InputManager.PressingSpecial(player.ControllerType))
                {
                    player.StateMachine.Rumble = true;
                    // Strictly greater: 30 health plus 20 armor equals 50 and fails, while 31 plus
                    // 20 pulls.
                    if (player.CurrentHealth + player.CurrentArmorHealth > COST_TO_PLAY)
                    {
                        PullSlot(player);
                    }
                    else
                    {
                        FailSlot();
                    }
                }
            }
        }
        // Indicators show only while the machine can accept a pull; during a roll, a fail
        // animation, or while the module disallows room changes, all of them are switched off.
        if (!m_on && !m_failed && m_module.RoomChangeTheoreticallyAllowed() && player != null)
        {
            if (!m_insideMachineTrigger.Contains(player))
            {
                m_insideMachineTrigger.Add(player);
            }
            for (int i = 0; i < m_insideMachineTrigger.Count; i++)
            {
                m_insideMachineTrigger[i].Indicator(true);
            }
        }
        else
        {
            for (int i = 0; i < m_insideMachineTrigger.Count; i++)
            {
                m_insideMachineTrigger[i].Indicator(false);
            }
        }
    }

    private void OnTriggerEnter(Collider a_other)
    {
        Player player = a_other.GetComponent<Player>();
        if (player != null)
        {
            // The greeting shows only while the machine is idle, but the player is tracked below
            // either way.
            if (!m_on && !m_failed)
                this.GameManager.GUI.SendMessageText(Localize.String("测试你的命运…代价是鲜血。 "), false);
        }
        // Players are registered even while the machine is busy, so the indicator loop in
        // OnTriggerStay covers them once it is idle again.
        if (player != null)
        {
            if (!m_insideMachineTrigger.Contains(player))
            {
                m_insideMachineTrigger.Add(player);
            }
        }

    }

    private void OnTriggerExit(Collider a_other)
    {
        Player player = a_other.GetComponent<Player>();
        if (player != null)
        {
            if (m_insideMachineTrigger.Contains(player))
            {
                // The player is removed before its indicator is switched off, so a later
                // OnTriggerStay from another player cannot turn it back on.
                m_insideMachineTrigger.Remove(player);
                player.Indicator(false);
            }
        }
    }

    private void PullSlot(Player a_player)
    {
        animation.Play("CasinoAnim");
        m_on = true;

        // The cost comes from AdjustHealth alone; the TakeDamage call that follows passes zero
        // damage and zero force.
        a_player.AdjustHealth(-COST_TO_PLAY);
        a_player.TakeDamage(null, DamageType.DAMAGE_None, 0, 0, Vector3.zero, 0.25f, true, true);

        ParticleManager.SpawnBloodAltarParticle(transform.position + new Vector3(0, 9, 0));
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerWeaponHit);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GambleRolling);
        // Invoke finds the method by its name string, so renaming PullFinished breaks the callback
        // without a compile error.
        Invoke("PullFinished", ROLL_TIME);
    }

    private void PullFinished()
    {
        animation.Play("CasinoIdle");
        // Clearing m_on reopens the machine for the next pull.
        m_on = false;

        SpawnLoot();
    }

    private void FailSlot()
    {
        animation.Play("CasinoFail");
        m_failed = true;

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerWeaponHit);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail, 0.3f);

        // FailFinished is also called by name, and m_failed stays true until it runs.
        Invoke("FailFinished", FAIL_TIME);
    }

    private void FailFinished()
    {
        animation.Play("CasinoIdle");
        m_failed = false;
    }

    private void SpawnLoot()
    {
        // Luck is summed over all player-tagged objects, so every player's luck counts toward the
        // roll.
        float totalLuck = 0;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            Player player = p.GetComponent<Player>();
            if (player != null)
            {
                totalLuck += player.GetTotalLuck();
            }
        }

        // With a luck of 0.1, a roll of 0.75 gives 0.65, which is at most 0.7, so the reward
        // branch runs; with no luck, any roll above 0.7 spawns an enemy.
        float favorable = UnityEngine.Random.Range(0, 1.0f) - totalLuck;
        if (favorable <= CHANCE_FOR_FAVORABLE_LOOT)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
            ParticleManager.SpawnItemPoofParticle(m_lootSpawnPoint.position);
            this.GameManager.GUI.SendMessageText(Localize.String("财神向你们微笑。"), false);

            int lootIndex = 0;
            // This is a weighted pick over cumulative chances, and adding luck to r pushes it
            // toward later entries. With chances 0.5, 0.3 and 0.2 and r at 0.6, the running sum
            // first reaches r at 0.8, so index 1 is chosen.
            do
            {
                float r = UnityEngine.Random.Range(0, 1.0f) + totalLuck;
                float chanceIndex = 0;
                for (int i = 0; i < m_favorableSpawnChances.Length; i++)
                {
                    chanceIndex += m_favorableSpawnChances[i];
                    // Tracks the last valid entry seen, so if r exceeds the total of all chances
                    // the pick falls back to the last valid entry instead of index 0.
                    if (m_favorableLoot[i] != LootType.LOOT_Invalid)
                    {
                        lootIndex = i;
                    }
                    // A hit on an invalid entry still breaks here, and the do-while then rolls
                    // again.
                    if (r <= chanceIndex)
                    {
                        lootIndex = i;
                        break;
                    }
                }
            } while (m_favorableLoot[lootIndex] == LootType.LOOT_Invalid);

            // Hearts and influence can be won repeatedly; every other case marks its slot
            // LOOT_Invalid so it is won at most once.
            switch (m_favorableLoot[lootIndex])
            {
                case LootType.LOOT_HalfHeart:
                    {
                        LootManager.GetHalfHeart(m_lootSpawnPoint.position, false, false);
                        break;
                    }
                case LootType.LOOT_FullHeart:
                    {
                        LootManager.GetFullHeart(m_lootSpawnPoint.position, false, false);
                        break;
                    }
                case LootType.LOOT_ArmoredHeart:
                    {
                        LootManager.GetFullArmoredHeart(m_lootSpawnPoint.position, false, false);
                        break;
                    }
                case LootType.LOOT_GenericWeapon:
                    {
                        // Weapon and spell tier is LevelNum + 2, the same tier the blood shop
                        // uses.
                        LootManager.GetWeapon((m_gameManager.LevelNum) + 2, m_lootSpawnPoint.position, false, false);
                        m_favorableLoot[lootIndex] = LootType.LOOT_Invalid;
                        break;
                    }
                case LootType.LOOT_BreathOfFortuna:
                    {
                        LootManager.GetBreathOfFortuna(m_lootSpawnPoint.position);
                        m_favorableLoot[lootIndex] = LootType.LOOT_Invalid;
                        break;
                    }
                case LootType.LOOT_Influence:
                    {
                        LootManager.GetInfluence(m_lootSpawnPoint.position, INFLUENCE_DROP_AMOUNT);
                        break;
                    }
                case LootType.LOOT_GenericSpell:
                    {
                        LootManager.GetSpell((m_gameManager.LevelNum) + 2, m_lootSpawnPoint.position, false, false);
                        m_favorableLoot[lootIndex] = LootType.LOOT_Invalid;
                        break;
                    }
                case LootType.LOOT_Spirit:
                    {
                        LootManager.GetSpirit(m_lootSpawnPoint.position, false, false);
                        m_favorableLoot[lootIndex] = LootType.LOOT_Invalid;
                        break;
                    }
                case LootType.LOOT_AspectOfFortuna:
                    {
                        LootManager.GetFortuna(m_lootSpawnPoint.position, false, false);
                        m_favorableLoot[lootIndex] = LootType.LOOT_Invalid;
                        break;
                    }
                case LootType.LOOT_UniqueWeapon:
                    {
                        LootManager.GetUniqueWeapon(m_lootSpawnPoint.position, false, false);
                        m_favorableLoot[lootIndex] = LootType.LOOT_Invalid;
                        break;
                    }
                case LootType.LOOT_UniqueSpell:
                    {
                        LootManager.GetUniqueSpell(m_lootSpawnPoint.position, false, false);
                        m_favorableLoot[lootIndex] = LootType.LOOT_Invalid;
                        break;
                    }
            }
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so the result is always a valid index
            // into the spawn points.
            int spawnPoint = UnityEngine.Random.Range(0, m_enemySpawnPoints.Length);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail, 0.3f);
            ParticleManager.SpawnEnemyPoofParticle(m_enemySpawnPoints[spawnPoint].transform.position);
            this.GameManager.GUI.SendMessageText("你的贪婪将成为你的祸根。", false);
            // Uses the same cumulative weighting as the reward pick, but without luck. If chance
            // exceeds the summed weights, index stays 0 and the first prefab spawns.
            float chance = UnityEngine.Random.Range(0.0f, 1.0f);
            float totalIndexChance = 0;
            int index = 0;
            for (int i = 0; i < m_unfavorableSpawnChances.Length; i++)
            {
                totalIndexChance += m_unfavorableSpawnChances[i];
                if (chance <= totalIndexChance)
                {
                    index = i;
                    break;
                }
            }

            GameObject enemy = Instantiate(m_unfavorableLoot[index],
                                 m_enemySpawnPoints[spawnPoint].position,
                                 Quaternion.identity) as GameObject;

            // Fly enemies attack a player taken from a shuffled list, so the target is random,
            // while other enemies are placed with MoveToOptimalPosition instead. Both kinds get
            // the level number as difficulty and are added to the module's enemy count.
            if (enemy.GetComponentInChildren<Fly>() != null)
            {
                players = GameObject.FindGameObjectsWithTag("Player");
                players.Shuffle();
                for (int i = 0; i < players.Length; ++i)
                {
                    Player player = players[i].GetComponent<Player>();
                    if (player != null)
                    {
                        enemy.GetComponent<EnemyAI>().SetAttackTarget(player);
                        break;
                    }
                }
                enemy.GetComponentInChildren<Enemy>().DifficultyLevel = m_gameManager.LevelNum;
                m_module.UpdateCurrentEnemyRoomCount(enemy);
            }
            else if (enemy.GetComponentInChildren<Enemy>() != null)
            {
                enemy.GetComponent<Enemy>().MoveToOptimalPosition(m_enemySpawnPoints[spawnPoint].position, Direction.DIRECTION_None);
                m_module.UpdateCurrentEnemyRoomCount(enemy);
                enemy.GetComponentInChildren<Enemy>().DifficultyLevel = m_gameManager.LevelNum;
            }
        }
    }
}
