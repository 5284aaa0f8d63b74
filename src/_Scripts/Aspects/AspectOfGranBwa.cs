/*
 * Gives a character three chance-based effects: a bigger heart pickup, a damaging patch spawned on
 * enemies hit by weapons, and a root spawned above non-boss enemies hit by spells. Each hook rolls
 * Random.Range(0,1) against a fixed base chance plus GetHitChanceIncrease for the attacker.
 * Spawned damage is scaled by GetDamageIncrease and rounded up. All tuning values are set in the
 * constructor, and the icon texture is cached in a static field shared by every instance and by
 * GetAspectIcon.
 */
using UnityEngine;
// 格兰巴瓦的赐福
public class AspectOfGranBwa : Aspect
{
    /// <summary>
    /// Shared across instances, so the icon asset is loaded from Resources only once as long as the
    /// load succeeds. A failed load leaves it null, and the next constructor or GetAspectIcon call
    /// tries again.
    /// </summary>
    private static Texture2D s_aspectIcon;
    // Player related
    // 玩家相关
    private float m_playerChanceToIncreaseHeartAmount;
    private int m_playerIncreasedHeartAmount;

    // Weapon related
    // 武器相关
    private float m_weaponChanceToSpawnPatch;
    private float m_weaponPatchLifetime;
    private float m_weaponPatchDamageRate;
    private int m_weaponPatchDamageAmount;

    // Spell related
    // 法术相关
    private float m_spellChanceToSpawnPatch;
    private float m_spellRootLifetime;
    private float m_spellRootDamageRate;
    private int m_spellRootDamageAmount;

    public AspectOfGranBwa()
    {
        m_type = AspectType.ASPECT_GranBwa;
        if (s_aspectIcon != null)
        {
            m_icon = s_aspectIcon;
        }
        else
        {
            m_icon = Resources.Load("AspectIcons/aspect_granBwa") as Texture2D;
            s_aspectIcon = m_icon;
        }

        m_playerChanceToIncreaseHeartAmount = 0.5f;
        m_playerIncreasedHeartAmount = 1;

        m_weaponChanceToSpawnPatch = 0.25f;
        m_weaponPatchLifetime = 10.0f;
        m_weaponPatchDamageRate = 0.2f;
        m_weaponPatchDamageAmount = 20;

        m_spellChanceToSpawnPatch = 0.25f;
        m_spellRootLifetime = 5.0f;
        m_spellRootDamageRate = 0.2f;
        m_spellRootDamageAmount = 10;
    }

    /// <summary>
    /// On a successful roll, adds a_baseAmount times m_playerIncreasedHeartAmount to a_total. With
    /// the multiplier of 1, a base of 2 on a total of 2 becomes 4. Returns true only when the bonus
    /// was applied.
    /// </summary>
    public override bool OnHealthPickup(Vector3 a_position, int a_baseAmount, ref int a_total)
    {
        // Random.Range with float bounds can return 1.0, so any chance of 1 or more always passes.
        if (Random.Range(0.0f, 1.0f) <= m_playerChanceToIncreaseHeartAmount)
        {
            a_total = a_total + (a_baseAmount * m_playerIncreasedHeartAmount);
            ParticleManager.SpawnGranBwaHealthBoost(a_position);

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GranBwaBody);

            return true;
        }
        return false;
    }


    public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
    {
        if (a_hitCharacter != null && a_owner != null && FactionManager.IsEnemy(a_owner, a_hitCharacter))
        {
            // With the base chance of 0.25 and no increase, a roll of 0.2 spawns a patch and a
            // roll of 0.3 does not.
            if (Random.Range(0.0f, 1.0f) <= m_weaponChanceToSpawnPatch + GetHitChanceIncrease(a_owner))
            {
                GranBwaWeapon granBwa = ParticleManager.SpawnGranBwaWeapon(a_hitCharacter.AilmentParticleSpawnPoint.position).GetComponent<GranBwaWeapon>();
                // The damage amount is 20 times the owner's damage increase, rounded up, so a
                // factor of 1.05 gives 21.
                granBwa.Initialize(a_owner, m_weaponPatchLifetime, m_weaponPatchDamageRate, Mathf.CeilToInt(m_weaponPatchDamageAmount * GetDamageIncrease(a_owner)));
            }
        }
    }

    public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
    {
        if (a_hitObject != null)
        {
            Character hitCharacter = a_hitObject.GetComponent<Character>();
            // Bosses are excluded here, but WeaponHit does not exclude them.
            if (hitCharacter != null && !hitCharacter.IsBoss && a_spell != null && a_spell.Caster != null && FactionManager.IsEnemy(a_spell.Caster, hitCharacter))
            {
                if (Random.Range(0.0f, 1.0f) <= m_spellChanceToSpawnPatch + GetHitChanceIncrease(a_spell.Caster))
                {
                    // The root is placed 3.5 units above the target's ailment spawn point.
                    GranBwaSpell patch = ParticleManager.SpawnGranBwaSpell(hitCharacter.AilmentParticleSpawnPoint.position + Vector3.up * 3.5f).GetComponent<GranBwaSpell>();
                    patch.Initialize(a_spell.Caster, hitCharacter, m_spellRootLifetime, m_spellRootDamageRate, Mathf.CeilToInt(m_spellRootDamageAmount * GetDamageIncrease(a_spell.Caster)));
                }
            }
        }
    }

    public override string GetAspectNameInfo()
    {
        return Localize.String("格兰巴瓦的赐福");
    }

    public override string GetAspectWeaponInfo()
    {
        return Localize.String("攻击会使敌人在树叶的激流中静止");
    }

    public override string GetAspectSpellInfo()
    {
        return Localize.String("法术会使敌人在树叶的激流中静止");
    }

    public override string GetAspectPlayerInfo()
    {
        return Localize.String("加倍心值的机会");
    }

    public override string GetAspectFlavorInfo()
    {
        return Localize.String("\"格兰巴瓦指引我生长和通向黑暗的旅程。\"");
    }


    public static Texture2D GetAspectIcon()
    {
        if (s_aspectIcon == null)
        {
            s_aspectIcon = Resources.Load("AspectIcons/aspect_granBwa") as Texture2D;
        }
        return s_aspectIcon;
    }
}
