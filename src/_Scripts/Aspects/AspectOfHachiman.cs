/*
 * Grants a chance to dodge incoming attacks, plus buffs that cross between attack types. An enemy
 * hit by a weapon may give the owner a timed spell buff, and an enemy hit by a spell may give the
 * caster a timed weapon buff. Both hit hooks reuse m_weaponChanceForBuff and m_weaponBuffTime, so
 * changing either field changes both paths. The icon is cached statically, as in the other
 * aspects.
 */
using UnityEngine;
// 八幡神的祝福
public class AspectOfHachiman : Aspect
{
    private static Texture2D s_aspectIcon;

    // Player related
    // 玩家相关
    private float m_playerDodgeAttackChance;

    // Weapon related
    // 武器相关
    private float m_weaponChanceForBuff;
    private float m_weaponBuffTime;

    public AspectOfHachiman()
    {
        m_type = AspectType.ASPECT_Hachiman;
        if (s_aspectIcon != null)
        {
            m_icon = s_aspectIcon;
        }
        else
        {
            m_icon = Resources.Load("AspectIcons/aspect_hachiman") as Texture2D;
            s_aspectIcon = m_icon;
        }

        m_playerDodgeAttackChance = 0.33f;

        m_weaponChanceForBuff = 0.1f;
        m_weaponBuffTime = 6.0f;
    }

    /// <summary>
    /// Rolls once per call, and a true result means the attack is dodged. At 0.33, this succeeds
    /// roughly one time in three.
    /// </summary>
    public override bool DodgeAttack()
    {
        if (Random.Range(0.0f, 1.0f) <= m_playerDodgeAttackChance)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HachimanDodge);
            return true;
        }

        return false;
    }

    public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
    {
        if (a_owner != null && a_hitCharacter != null && FactionManager.IsEnemy(a_owner, a_hitCharacter))
        {
            // The chance is the base 0.1 plus the owner's hit-chance increase, so an increase of
            // 0.05 gives 0.15.
            if (Random.Range(0.0f, 1.0f) <= m_weaponChanceForBuff + GetHitChanceIncrease(a_owner))
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HachimanSpellUp);
                // Weapon hits buff spells, not weapons.
                a_owner.GiveHachimanSpellBuffEffect(m_weaponBuffTime);
            }
        }
    }

    public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
    {
        if (a_hitObject != null)
        {
            Character hitCharacter = a_hitObject.GetComponent<Character>();
            if (hitCharacter != null && a_spell != null && a_spell.Caster != null && FactionManager.IsEnemy(a_spell.Caster, hitCharacter))
            {
                // Uses the weapon chance and buff time fields, since there is no separate spell
                // chance.
                if (Random.Range(0.0f, 1.0f) <= m_weaponChanceForBuff + GetHitChanceIncrease(a_spell.Caster))
                {
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HachimanMeleeUp);
                    a_spell.Caster.GiveHachimanWeaponBuffEffect(m_weaponBuffTime);
                }
            }
        }
    }

    public override string GetAspectNameInfo()
    {
        return Localize.String("八幡神的赐福");
    }

    public override string GetAspectWeaponInfo()
    {
        return Localize.String("攻击会造成暂时的成倍法术伤害");
    }

    public override string GetAspectSpellInfo()
    {
        return Localize.String("法术会造成暂时的成倍近地伤害");
    }

    public override string GetAspectPlayerInfo()
    {
        return Localize.String("赐予一次躲避进攻的机会");
    }

    public override string GetAspectFlavorInfo()
    {
        return Localize.String("\"我没有父母；我以天地为父母。我没有剑；出神就是我的剑。\"");
    }

    public static Texture2D GetAspectIcon()
    {
        if (s_aspectIcon == null)
        {
            s_aspectIcon = Resources.Load("AspectIcons/aspect_hachiman") as Texture2D;
        }
        return s_aspectIcon;
    }
}
