/*
 * Builds on fire in four ways. A dash gives the character a timed fire trail, and weapon hits set
 * launched enemies alight. A burning launched character spreads fire to enemies it hits in flight.
 * Spells have a chance to add the caster's base spell power as bonus damage. Spell casts also
 * attach a Shamash trail to the projectile, and damage values are scaled by GetDamageIncrease and
 * rounded up.
 */
using UnityEngine;
// 沙玛什的祝福
public class AspectOfShamash : Aspect
{
    private static Texture2D s_aspectIcon;

    // Player related
    // 玩家相关
    private float m_playerDashTrailLifetime;
    private float m_playerDashDamageRate;
    private int m_playerDashDamageAmount;

    // Weapon related
    // 武器相关
    private float m_weaponFireDOTLength;
    private float m_weaponFireDOTRate;
    private int m_weaponFireDOTDamage;

    // Spell related
    // 法术相关
    private float m_spellCritChance;

    public AspectOfShamash()
    {
        m_type = AspectType.ASPECT_Shamash;
        if (s_aspectIcon != null)
        {
            m_icon = s_aspectIcon;
        }
        else
        {
            m_icon = Resources.Load("AspectIcons/aspect_shamash") as Texture2D;
            s_aspectIcon = m_icon;
        }

        m_playerDashTrailLifetime = 5.0f;
        m_playerDashDamageRate = 0.1f;
        m_playerDashDamageAmount = 10;

        m_weaponFireDOTLength = 4.0f;
        m_weaponFireDOTRate = 1.0f;
        // The value is 125 damage at rate 1.0 over 4.0, before scaling, and it is shared by
        // WeaponHit and WeaponHitDuringLaunch.
        m_weaponFireDOTDamage = 125;

        // The base chance is 0.25, so with an increase of 0.25 the bonus lands whenever the roll
        // is 0.5 or lower.
        m_spellCritChance = 0.25f;
    }

    public override void OnDash(Character a_dashingCharacter, Character.ForwardDirection a_dashDirection)
    {
        if (a_dashingCharacter != null)
        {
            // Passes a lifetime of 5.0, a rate of 0.1 and an amount of 10 scaled. There is no
            // roll, so every dash does this.
            a_dashingCharacter.GiveShamashDashEffect(m_playerDashTrailLifetime, m_playerDashDamageRate, Mathf.CeilToInt(m_playerDashDamageAmount * GetDamageIncrease(a_dashingCharacter)));

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShamashLaunchIgnite);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShamashFire, 1.1f);
        }
    }

    public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
        if (a_hitCharacter != null && a_owner != null && FactionManager.IsEnemy(a_owner, a_hitCharacter))
        {
            // There is no chance roll: the ignite applies exactly when the target was launched,
            // and targets that were not launched take nothing extra.
            if (a_hitCharacter.WasLaunched)
            {
                a_hitCharacter.GiveFireDOTEffect(true, m_weaponFireDOTLength, m_weaponFireDOTRate, Mathf.CeilToInt(m_weaponFireDOTDamage * GetDamageIncrease(a_owner)));

                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShamashLaunchIgnite);
            }
        }
	}

    public override void WeaponHitDuringLaunch(Character a_launchedCharacter, Character a_hitCharacter)
    {
        // Requires the flying character to still be launched and already under a damage-over-time.
        // The enemy test uses WasLaunchedBy, so the launcher's faction decides who catches fire,
        // and the damage uses the launcher's increase.
        if (a_launchedCharacter != null && a_launchedCharacter.WasLaunched && a_launchedCharacter.EffectedByDOT && a_hitCharacter != null &&
            FactionManager.IsEnemy(a_launchedCharacter.WasLaunchedBy, a_hitCharacter))
        {
            a_hitCharacter.GiveFireDOTEffect(true, m_weaponFireDOTLength, m_weaponFireDOTRate, Mathf.CeilToInt(m_weaponFireDOTDamage * GetDamageIncrease(a_launchedCharacter.WasLaunchedBy)));
        }
    }

	public override void SpellCast(SpellMovement a_spellProjectle)
	{
		if (a_spellProjectle != null)
		{
			ParticleManager.SpawnShamashSpellTrail(a_spellProjectle.gameObject);
		}
	}

    public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
    {
        if (a_hitObject != null)
        {
            Character hitCharacter = a_hitObject.GetComponent<Character>();
            if (hitCharacter != null && a_spell != null && a_spell.Caster != null && FactionManager.IsEnemy(a_spell.Caster, hitCharacter))
            {
                if (Random.Range(0.0f, 1.0f) <= m_spellCritChance + GetHitChanceIncrease(a_spell.Caster))
                {
                    // Adds the caster's base spell power, scaled and rounded up, on top of the
                    // incoming damage. For example, 50 damage with a base power of 50 and a factor
                    // of 1.0 becomes 100.
                    a_damage = a_damage + Mathf.CeilToInt(a_spell.Caster.GetBaseSpellPower() * GetDamageIncrease(a_spell.Caster));

                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShivaDoubleDamage);
                }
            }
        }
    }

    public override string GetAspectNameInfo()
    {
        return Localize.String("沙玛什的祝福");
    }

    public override string GetAspectWeaponInfo()
    {
        return Localize.String("被击飞的敌人落地时产生大爆炸");
    }

    public override string GetAspectSpellInfo()
    {
        return Localize.String("法术有几率造成双倍伤害");
    }

    public override string GetAspectPlayerInfo()
    {
        return Localize.String("冲刺留下火焰之径");
    }

    public override string GetAspectFlavorInfo()
    {
        return Localize.String("\"沙玛什是驱逐黑暗的烈日，用光明审判非正义者。\"");
    }

    public static Texture2D GetAspectIcon()
    {
        if (s_aspectIcon == null)
        {
            s_aspectIcon = Resources.Load("AspectIcons/aspect_shamash") as Texture2D;
        }
        return s_aspectIcon;
    }
}
