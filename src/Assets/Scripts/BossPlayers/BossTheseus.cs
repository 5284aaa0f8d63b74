/*
 * Boss that heals by eating a summoned enemy. When no food exists, SpecialMove runs DoSpawnFood,
 * which plays a throw sequence, spawns a weakened shield grunt and hangs a sword above it through
 * MarkForDeath. Update then drives the sword every frame: it follows the food's x, sinks slowly
 * and drops fast in the last 0.3 seconds of a 10-second timer. At zero, the food is killed and the
 * boss heals 20% of max health. If the food disappears first, the sword is removed, and Killed
 * clears both sword and food.
 */
using UnityEngine;
using System.Collections;

public class BossTheseus : BossPlayer
{
    public enum SpecialStage
    {
        SPECIAL_SPAWN,
        SPECIAL_CONSUME,
    }
    private const float SPAWNFOOD_DELAY = 3.5f;
    private const float CONSUMEFOOD_DELAY = 0.5f;

    private const float HEAL_SCALER = 0.2f;
    private const float FOOD_DEATH_TIMER = 10.0f;

    private const float SPECIALMOVE_WINDUP_TIME = 1.0f;
    private const float SPECIALMOVE_WINDDOWN_TIME = 1.5f;

    // Specific Objects
    public GameObject m_swordPrefab;
    GameObject m_sword;

    // Specific Variables
    private float m_timer;

    /// <summary>
    /// Set to SPECIAL_CONSUME once food is spawned and back to SPECIAL_SPAWN when it is eaten.
    /// </summary>
    SpecialStage m_stage;
    Enemy m_food;

    public SpecialStage Stage
    {
        get { return m_stage; }
        set { m_stage = value; }
    }
    public bool HasFood
    {
        get { return m_food != null; }
    }

    protected override void Start()
    {
        base.Start();
        
        // Set Colors
        m_primaryColor = new Color(0.247f, 0.275f, 0.098f);
        m_secondaryColor = new Color(0.596f, 0.102f, 0.533f);

        m_stage = SpecialStage.SPECIAL_SPAWN;
        // Counts down only while both sword and food exist; Update resets it otherwise, so each
        // new sword gets the full 10 seconds.
        m_timer = FOOD_DEATH_TIMER;
    }

    protected override void Update()
    {
        base.Update();
        
        // If the food is destroyed before the sword get's to it
        if (m_food == null && m_sword != null)
        {
            // Destroyed Unity objects compare equal to null, so this also catches food killed by
            // the player while the sword hangs.
            ParticleManager.SpawnEnemyPoofParticle(m_sword.transform.position);
            GameObject.Destroy(m_sword);
        }

        // The sinking rate is per frame, not per second. At 60 fps, 10 seconds gives about 600 ×
        // 0.011 ≈ 6.6 units of slow descent. The last 0.3 seconds add about 18 × 0.35 ≈ 6.3 units.
        if (m_sword != null && m_food != null)
        {
            // Moving sword towards food
            m_sword.transform.position = new Vector3(m_food.transform.position.x, m_sword.transform.position.y, m_sword.transform.position.z);
            m_sword.transform.Translate(0, -0.011f, 0);

            // Run Timer
            m_timer -= Time.deltaTime;
            // Drop the sword quickly just before stabbing into the food
            if (m_timer <= 0.3f)
            {
                m_sword.transform.Translate(0, -0.35f, 0);
            }
            if (m_timer <= 0.0f)
            {
                // For example, with max health 1000, the heal is floor(1000 × 0.2) = 200. The
                // timer resets so the next food gets a full countdown.
                ParticleManager.SpawnTheseusBurst(m_food.collider.bounds.center);
                ParticleManager.SpawnTheseusBurst(this.collider.bounds.center);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpikeImpale);
                m_food.AdjustHealth(-100000000);
                m_stage = SpecialStage.SPECIAL_SPAWN;
                GameObject.Destroy(m_sword);
                AdjustHealth(Mathf.FloorToInt(MaxHealth * HEAL_SCALER));
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup, MANA_REGEN_RATE);
                m_timer = FOOD_DEATH_TIMER;
            }
        }
        else
            m_timer = FOOD_DEATH_TIMER;
    }

    public override void SpecialMove(System.Action a_callbackFunction)
    {
        // Food is spawned only when none exists; otherwise the callback runs at once and nothing
        // else happens.
        base.SpecialMove(a_callbackFunction);

        if (m_food == null)
        {
            StartCoroutine("DoSpawnFood", a_callbackFunction);
        }
        else
        {
            Callback(a_callbackFunction);
        }
    }


    IEnumerator DoSpawnFood(System.Action a_callbackFunction)
    {
        // Sword windup
        PlayCustomAnimation("attack_light2swing", 0.58f, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerParrySetup);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        // Sword winddown & sucking in sound
		PlayCustomAnimation("attack_light2recover", 0.42f, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerTheseusWindup);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        // Throw food
		PlayCustomAnimation("useItem", 1.05f, true);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }
        PlayCustomAnimation("useItemRecover", 0.45f, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerTheseusBreathExhale);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        // The x position is random between the two fire positions, y is one unit above the boss,
        // and z is 0.
        m_food = EnemyType.ENEMY_ShieldGrunt.Spawn(new Vector3(UnityEngine.Random.Range(m_leftFirePosition, m_rightFirePosition), transform.position.y + 1.0f, 0.0f));
        m_food.MoveToOptimalPosition(m_food.transform.position, Direction.DIRECTION_None);
        ParticleManager.SpawnEnemyPoofParticle(m_food.collider.bounds.center);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);

        // Set weak
        m_food.DifficultyLevel = 5;

        // Mark for death
        MarkForDeath(m_food, FOOD_DEATH_TIMER);

        // Update Enemy Count
        this.m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(m_food.gameObject);

        PlayCustomAnimation("idle_weak", 3.5f, false);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        // Marked only after the idle rest finishes, which is also when the callback is raised.
        m_stage = SpecialStage.SPECIAL_CONSUME;
        Callback(a_callbackFunction);
    }


    IEnumerator DoConsumeFood(System.Action a_callbackFunction)
    {
        // Assumes m_food is still set; on a null m_food, this call throws.
        m_food.AdjustHealth(-100000000);
        AdjustHealth(Mathf.FloorToInt(MaxHealth * HEAL_SCALER));

        yield return new WaitForSeconds(CONSUMEFOOD_DELAY);

        // Done
        m_stage = SpecialStage.SPECIAL_SPAWN;
        Callback(a_callbackFunction);
    }

    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
            if (m_sword != null)
            {
                ParticleManager.SpawnEnemyPoofParticle(m_sword.transform.position);
                GameObject.Destroy(m_sword);
            }

            if (m_food != null)
            {
                ParticleManager.SpawnEnemyPoofParticle(m_food.transform.position);
                GameObject.Destroy(m_food.gameObject);
            }

            StoryManager.SetDefeatedTheseusPlayer();

            return true;
        }
        return false;
    }

    /// <summary>
    /// The sword starts above the top of the food's collider by a_deathTimer units, so with
    /// FOOD_DEATH_TIMER it starts 10 units up. The timer length therefore also sets the starting
    /// height.
    /// </summary>
    private void MarkForDeath(Enemy a_parent, float a_deathTimer)
    {
        m_sword = Instantiate(m_swordPrefab, a_parent.transform.collider.bounds.max + Vector3.up * a_deathTimer,
                          Quaternion.identity) as GameObject;
        m_sword.transform.localRotation = new Quaternion(0.12608f, -0.03378f, 0.95767f, -0.2566f);
    }
}
