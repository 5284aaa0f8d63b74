/*
 * Adds stagger damage to enemies that a dashing character hits. Weapon or spell hits also have a
 * chance to spawn a RaijinChain, initialized with the attacker, the hit enemy and a damage value.
 * Chances are base values plus GetHitChanceIncrease, and chain damage is the base times
 * GetDamageIncrease, rounded up. The chain prefab and icon are loaded once into static fields
 * shared by all instances.
 */
using UnityEngine;
// 雷神的祝福
public class AspectOfRaijin : Aspect
{
    private static Texture2D s_aspectIcon;

    // Player related
    // 玩家相关
    private int m_playerDashStaggerDamage;

    // Weapon related
    // 武器相关
    private float m_weaponChainChance;
    private int m_weaponChainDamage;

    // Spell related
    // 法术相关
    private float m_spellChainChance;
    private int m_spellChainDamage;

    /// <summary>
    /// The prefab is loaded on first construction, and both hit hooks instantiate their chains from
    /// it.
    /// </summary>
    private static GameObject s_chainObject;	

	public AspectOfRaijin()
    {
        m_type = AspectType.ASPECT_Raijin;
        if (s_aspectIcon != null)
        {
            m_icon = s_aspectIcon;
        }
        else
        {
            m_icon = Resources.Load("AspectIcons/aspect_raijin") as Texture2D;
            s_aspectIcon = m_icon;
        }

        m_playerDashStaggerDamage = 500;

        m_weaponChainChance = 0.1f;
        m_weaponChainDamage = 200;

        m_spellChainChance = 0.1f;
        m_spellChainDamage = 150;

        if (s_chainObject == null)
        {
            s_chainObject = Resources.Load("AspectObjects/RaijinChain") as GameObject;
        }
    }

    /// <summary>
    /// Applies a fixed 500 stagger damage, with no roll and no damage scaling, credited to the
    /// dashing character. The lightning spawns at the hit character's ailment point and is also
    /// handed its GameObject.
    /// </summary>
    public override void OnDashHit(Character a_dashingCharacter, Character a_hitCharacter)
    {
        if (a_dashingCharacter != null && a_hitCharacter != null && FactionManager.IsEnemy(a_dashingCharacter, a_hitCharacter))
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaiginBody);

            a_hitCharacter.TakeStaggerDamage(a_dashingCharacter, m_playerDashStaggerDamage);
            ParticleManager.SpawnRaijinLightning(a_hitCharacter.AilmentParticleSpawnPoint.position, a_hitCharacter.gameObject);
        }
    }

    public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
    {
        if (a_owner != null && a_hitCharacter != null && FactionManager.IsEnemy(a_owner, a_hitCharacter))
        {
            if (Random.Range(0.0f, 1.0f) <= m_weaponChainChance + GetHitChanceIncrease(a_owner))
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaijinZap);
                // Weapon chains start at the hit character's position.
                RaijinChain chain = (MonoBehaviour.Instantiate(s_chainObject, a_hitCharacter.transform.position, Quaternion.identity) as GameObject).GetComponent<RaijinChain>();
                // The damage is 200 times the owner's damage increase, rounded up, so a factor of
                // 1.25 gives 250.
                chain.Initialize(a_owner, a_hitCharacter, Mathf.CeilToInt(m_weaponChainDamage * GetDamageIncrease(a_owner)));
            }
        }
    }

    public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
    {
        if (a_hitObject != null)
        {
            Character hitCharacter = a_hitObject.GetComponent<Character>();
            if (a_spell != null && a_spell.Caster != null && hitCharacter != null && FactionManager.IsEnemy(a_spell.Caster, hitCharacter))
            {
                if (Random.Range(0.0f, 1.0f) <= m_spellChainChance + GetHitChanceIncrease(a_spell.Caster))
                {
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaijinZap);
                    // Spell chains are created at the world origin, and only Initialize receives
                    // the target.
                    RaijinChain chain = (MonoBehaviour.Instantiate(s_chainObject, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<RaijinChain>();
                    // The damage is 150 times the increase, rounded up, so a factor of 1.25 gives
                    // 187.5, which becomes 188.
                    chain.Initialize(a_spell.Caster, hitCharacter, Mathf.CeilToInt(m_spellChainDamage * GetDamageIncrease(a_spell.Caster)));
                }
            }
        }
    }

    public override string GetAspectNameInfo()
    {
        return Localize.String("雷神的祝福");
    }

    public override string GetAspectWeaponInfo()
    {
        return Localize.String("攻击有几率召唤连锁闪电");
    }

    public override string GetAspectSpellInfo()
    {
        return Localize.String("法术有几率召唤连锁闪电");
    }

    public override string GetAspectPlayerInfo()
    {
        return Localize.String("冲刺穿过敌人造成动摇伤害。");
    }

    public override string GetAspectFlavorInfo()
    {
        return Localize.String("\"被闪电击中者听不到雷声。\"");
    }

    public static Texture2D GetAspectIcon()
    {
        if (s_aspectIcon == null)
        {
            s_aspectIcon = Resources.Load("AspectIcons/aspect_raijin") as Texture2D;
        }
        return s_aspectIcon;
    }
}
