/*
 * Applies poison in three ways. A dash gives the dashing character a timed effect that bundles a
 * trail, a speed modifier and a damage-over-time. Weapon hits may burst into a group of poison
 * clouds that poison every enemy in range, and spell hits poison the target. Spell casts also
 * attach a Serket trail to the projectile. Damage values are scaled by GetDamageIncrease and
 * rounded up, chances add GetHitChanceIncrease, and the icon is cached statically.
 */
using UnityEngine;
// 赛尔凯特的祝福
public class AspectOfSerket : Aspect
{
    private static Texture2D s_aspectIcon;
    // Player related
    // 玩家相关
    private float m_playerDashTrailTime;
    private float m_playerSpeedModifier;
    private float m_playerSpeedModTime;
    private float m_playerDOTTotalTime;
    private float m_playerDOTRate;
    private int m_playerDOTDamage;

    // Weapon related
    // 武器相关
    private float m_weaponChanceToCauseAOE;
    private float m_weaponAOERange;
    private float m_weaponDOTTotalTime;
    private float m_weaponDOTRate;
    private int m_weaponDOTDamage;

    // Spell related
    // 法术相关
    private float m_spellHitDOTChance;
    private float m_spellHitDOTTotalTime;
    private float m_spellHitDOTRate;
    private int m_spellHitDOTDamage;

    public AspectOfSerket()
    {
        m_type = AspectType.ASPECT_Serket;
        if (s_aspectIcon != null)
        {
            m_icon = s_aspectIcon;
        }
        else
        {
            m_icon = Resources.Load("AspectIcons/aspect_serket") as Texture2D;
            s_aspectIcon = m_icon;
        }

        m_playerDashTrailTime = 3.0f;
        m_playerSpeedModifier = 0.5f;
        m_playerSpeedModTime = 3.0f;
        m_playerDOTTotalTime = 3.0f;
        m_playerDOTRate = 0.5f;
        m_playerDOTDamage = 20;
		

        m_weaponChanceToCauseAOE = 0.15f;
        m_weaponAOERange = 30.0f;
        m_weaponDOTTotalTime = 3.0f;
        m_weaponDOTRate = 0.2f;
        m_weaponDOTDamage = 20;
		

        // At 1.0, the spell roll always passes, since Random.Range(0,1) never exceeds 1.
        m_spellHitDOTChance = 1.0f;
        m_spellHitDOTTotalTime = 6.0f;
        m_spellHitDOTRate = 0.2f;
        m_spellHitDOTDamage = 2;
    }

    public override void OnDash(Character a_dashingCharacter, Character.ForwardDirection a_dashDirection)
    {
        if (a_dashingCharacter != null)
        {
            // Every dash applies this effect with no roll. Only the damage is scaled, so 20 with a
            // factor of 1.1 becomes 22.
            a_dashingCharacter.GiveSerketDashEffect(m_playerDashTrailTime, m_playerSpeedModifier, m_playerSpeedModTime, m_playerDOTTotalTime, m_playerDOTRate, Mathf.CeilToInt(m_playerDOTDamage * GetDamageIncrease(a_dashingCharacter)));
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SerketBody, 0.3f);
        }
    }

    public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
        if (a_hitCharacter != null && a_owner != null && FactionManager.IsEnemy(a_owner, a_hitCharacter))
        {
            if (Random.Range(0.0f, 1.0f) <= m_weaponChanceToCauseAOE + GetHitChanceIncrease(a_owner))
            {
                // All clouds and the overlap test are centered on the hit character's controller
                // bounds, not on the owner.
                Vector3 localSpawnPoint = a_hitCharacter.CharacterMovement.Controller.bounds.center;
                ParticleManager.SpawnSerketPoisonCloud(localSpawnPoint);
                // The four extra clouds sit diagonally, 10 units up or down and 10 units left or
                // right of the center, forming an X around the first cloud.
                ParticleManager.SpawnSerketPoisonCloud(localSpawnPoint + Vector3.up * 10.0f + Vector3.right * 10.0f);
                ParticleManager.SpawnSerketPoisonCloud(localSpawnPoint + Vector3.up * 10.0f + Vector3.left * 10.0f);
                ParticleManager.SpawnSerketPoisonCloud(localSpawnPoint + Vector3.down * 10.0f + Vector3.right * 10.0f);
                ParticleManager.SpawnSerketPoisonCloud(localSpawnPoint + Vector3.down * 10.0f + Vector3.left * 10.0f);

                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SerketSword);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SerketSword, 0.08f);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SerketSpell, 0.12f);
                
                // A radius of 30 covers the diagonal clouds, which are about 14.1 units from the
                // center. Colliders whose Character is not an enemy of the owner, according to
                // FactionManager, are skipped below.
                Collider[] cols = Physics.OverlapSphere(localSpawnPoint, m_weaponAOERange);
                foreach (Collider col in cols)
                {
                    Character character = col.GetComponent<Character>();
                    if (character != null && FactionManager.IsEnemy(a_owner, character))
                    {
                        // Arguments are rate 0.2, damage 20 scaled by the owner's increase, and
                        // total time 3.0.
                        character.GivePoisonDOTEffect(m_weaponDOTRate, Mathf.CeilToInt(m_weaponDOTDamage * GetDamageIncrease(a_owner)), m_weaponDOTTotalTime);
                    }
                }
            }
        }
	}

	public override void SpellCast(SpellMovement a_spellProjectle)
	{
		if (a_spellProjectle != null)
		{
			// Unlike Kamoho's trail, this does not check for a caster.
			ParticleManager.SpawnSerketTrail(a_spellProjectle.gameObject);
		}
	}

    public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
    {
        if (a_hitObject != null)
        {
            Character hitCharacter = a_hitObject.GetComponent<Character>();
            if (hitCharacter != null && a_spell != null && a_spell.Caster != null && FactionManager.IsEnemy(a_spell.Caster, hitCharacter))
            {
                if (Random.Range(0.0f, 1.0f) <= m_spellHitDOTChance + GetHitChanceIncrease(a_spell.Caster))
                {
                    // Applies 2 damage at rate 0.2 for 6.0. A damage factor of 1.2 gives 2.4,
                    // which is rounded up to 3.
                    hitCharacter.GivePoisonDOTEffect(m_spellHitDOTRate, Mathf.CeilToInt(m_spellHitDOTDamage * GetDamageIncrease(a_spell.Caster)), m_spellHitDOTTotalTime);
                }
            }
        }
    }

    public override string GetAspectNameInfo()
    {
        return Localize.String("塞尔凯特的祝福");
    }

    public override string GetAspectWeaponInfo()
    {
        return Localize.String("攻击可产生一片毒云");
    }

    public override string GetAspectSpellInfo()
    {
        return Localize.String("每击能让敌人中毒越来越深");
    }

    public override string GetAspectPlayerInfo()
    {
        return Localize.String("冲刺可留下毒素之径");
    }

    public override string GetAspectFlavorInfo()
    {
        return Localize.String("\"塞尔凯特毒杀恶者。\"");
    }

    public static Texture2D GetAspectIcon()
    {
        if (s_aspectIcon == null)
        {
            s_aspectIcon = Resources.Load("AspectIcons/aspect_serket") as Texture2D;
        }
        return s_aspectIcon;
    }
}
