/*
 * A fly variant that splits on the first damage it takes. It calls AdjustHealth with its maximum
 * health, hides part of its model, and spawns one enemy of m_spawnType that shares its target and
 * briefly has no colliders. The hurt-sound rules match the base fly but use a lovebug type table.
 */
using UnityEngine;

public class FlyLovebug : Fly 
{
    // Used for checking if the fly should split into more flys
    private bool m_isSplit;
    /// <summary>
    /// Enemy type whose resource is loaded and instantiated when the fly splits.
    /// </summary>
    public EnemyType m_spawnType;

    protected override void Awake()
    {
        base.Awake();
        m_isSplit = false;
    }

    // This function is called when taking damage.
    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

        // The split runs once, after the base has applied the first hit's damage.
        if (m_isSplit == false)
        {
            SplitFlys();
            m_isSplit = true;
        }
        if (m_currentHealth > 0)
        {
            if (!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || DamageTypeExtension.IsPersistant(a_type)))
            {
                m_damagedByEffect = true;
                Invoke("WaitForSFX", 1);
                
                PlayHitSound();

                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            else if (a_type == DamageType.DAMAGE_Melee ||  a_type == DamageType.DAMAGE_GenericLaunch || a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
            {
                PlayHitSound();
            }
            else if (a_type == DamageType.DAMAGE_Spell)
            {
                if (Random.Range(0.0f, 1.0f) > 0.7)
                {
                    PlayHitSound();
                }
            }
            else if (a_type == DamageType.DAMAGE_JumpPad)
            {
            }
        }
        else if (m_currentHealth <= 0)
        {
            if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || DamageTypeExtension.IsPersistant(a_type))
            {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
        }
    }

    /// <summary>
    /// Picks the hurt sound by lovebug type; any other type plays nothing.
    /// </summary>
    private void PlayHitSound()
    {
        switch(m_type)
        {
            case EnemyType.ENEMY_LovebugSmall:
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SmallFlyHurt);
                break;

            case EnemyType.ENEMY_Lovebug:
            case EnemyType.ENEMY_LovebugFire:
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FlyHurt);
                break;

            default:break;
        }
    }

    private void SplitFlys()
    {
        AdjustHealth(MaxHealth);

        // set the mommy egg -- invisible..
        transform.Find("joints/Hips/joints2").gameObject.SetActive(false);

        // Set the modifiers for the new flies
        GameObject spawnedFly = Instantiate(Resources.Load(EnemyTypeExtensions.ResourcePath(m_spawnType)), 
            transform.position, Quaternion.identity) as GameObject;

        // The spawned enemy's difficulty is the current level number. It is counted in the room,
        // keeps its colliders off for a while, and takes this fly's current target.
        spawnedFly.GetComponent<Enemy>().DifficultyLevel = m_gameManager.LevelNum;
        // Add to room count
        m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(spawnedFly);

        // Disable all colliders on the new flies for a while
        spawnedFly.GetComponent<Fly>().DelayedEnable(MANA_REGEN_RATE);

        // Give the new flies the same chasing position
        spawnedFly.GetComponent<EnemyAI>().SetAttackTarget(GetComponent<EnemyAI>().GetAttackTarget());

        m_isSplit = true;

        // Plays a death sound when splitting, with the small variant chosen by type.
        if (m_type == EnemyType.ENEMY_LovebugSmall)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SmallFlyDeath);
        }
        else
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FlyDeath);
        }
    }

    /// <summary>
    /// Runs one second after an effect hurt sound, allowing that sound to play again.
    /// </summary>
    void WaitForSFX()
    {
        m_damagedByEffect = false;
    }
}
