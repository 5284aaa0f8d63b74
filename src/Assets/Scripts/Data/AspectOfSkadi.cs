/*
 * Defines the Skadi ice aspect as a set of Aspect overrides. Spell projectiles get a trail when
 * cast, spell hits slow eligible enemies, weapon launch hits freeze non-boss characters,
 * SlowedSpellStanceDescent reports true, and the Get* methods return localized display text. The
 * icon texture is loaded from Resources once and shared through a static field by both the
 * constructor and GetAspectIcon.
 */
using UnityEngine;
using System;

public class AspectOfSkadi : Aspect 
{
    private static Texture2D s_aspectIcon;

    private float m_spellHitSlowChance;
    private float m_spellHitMoveSpeedModifier;
    private float m_spellHitMoveSpeedModTime;
    private float m_weaponHitOnLaunchDamageModifier;

	public AspectOfSkadi() 
	{
		this.m_type = AspectType.ASPECT_Skadi;
        this.m_elementType = AspectElementType.ELEMENT_Ice;
        // Only the first instance, or GetAspectIcon, loads the texture; later instances reuse the
        // cached one.
        if (s_aspectIcon != null) {
            this.m_icon = s_aspectIcon;
        } else {
            this.m_icon = Resources.Load("AspectIcons/aspect_skadi") as Texture2D;
            s_aspectIcon = this.m_icon;
        }
        // With no hit-chance increase, a chance of 1.0 makes the roll in SpellHit always pass,
        // since Random.Range(0f, 1f) returns at most 1.
        this.m_spellHitSlowChance = 1.0f;
        this.m_spellHitMoveSpeedModifier = 0.35f;
        this.m_spellHitMoveSpeedModTime = 3.0f;
        this.m_weaponHitOnLaunchDamageModifier = 2.0f;
    }

    public override void SpellCast(SpellMovement a_spellProjectle)
    {
        if (a_spellProjectle != null)
        {
            ParticleManager.SpawnSkadiTrail(a_spellProjectle.gameObject);
        }
    }

    //--------------------------------------------------------------------------------// 
    public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, 
	                              ref int a_staggerDamage, ref Vector3 a_launchDirection)
    {
        if( a_hitObject == null )
        {
            return;
        }

		Character enemyCharacter = a_hitObject.GetComponent<Character>();
		
		//If enemy detected
		if( enemyCharacter != null && a_spell != null
                && a_spell.Caster != null && FactionManager.IsEnemy(a_spell.Caster, enemyCharacter) && !enemyCharacter.IsSlow
                && !enemyCharacter.IsBoss
            && UnityEngine.Random.Range(0f, 1f) <= (this.m_spellHitSlowChance + this.GetHitChanceIncrease(a_spell.Caster)) )
		{
            // Passes the 0.35 modifier and 3 s duration. Damage, stagger and launch direction are
            // left unchanged.
            enemyCharacter.GiveSlowEffect(this.m_spellHitMoveSpeedModifier, this.m_spellHitMoveSpeedModTime, true, false);
            SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SkadiSword);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SkadiSword, 0.2f);
		}
    }

    //--------------------------------------------------------------------------------// 
    public override void WeaponHitOnLaunch(Character a_hitCharacter)
    {
        if (a_hitCharacter != null && !a_hitCharacter.IsBoss)
        {
			// Non-boss characters are frozen, using the 2.0 value held in
			// m_weaponHitOnLaunchDamageModifier.
			a_hitCharacter.FreezeCharacter(this.m_weaponHitOnLaunchDamageModifier);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SkadiSword);
        }
    }

    //--------------------------------------------------------------------------------// 
    public override bool SlowedSpellStanceDescent()
    {
        return true;
    }

    //--------------------------------------------------------------------------------// 
    public override string GetAspectNameInfo()
    {
        return Localize.String("斯嘉蒂的祝福");
    }

    //--------------------------------------------------------------------------------// 
    public override string GetAspectWeaponInfo()
    {
        return Localize.String("被击飞的敌人落地时冻结周围区域");
    }

    //--------------------------------------------------------------------------------// 
    public override string GetAspectSpellInfo()
    {
        return Localize.String("法术可冰冻并减速敌人");
    }

    //--------------------------------------------------------------------------------// 
    public override string GetAspectPlayerInfo()
    {
        return Localize.String("施法时大大减慢空气温度");
    }

    //--------------------------------------------------------------------------------// 
    public override string GetAspectFlavorInfo()
    {
        return Localize.String("\"暴风雪像万千饿狼般呼啸，而斯嘉蒂巍然不动。\"");
    }

    //--------------------------------------------------------------------------------// 
    public static Texture2D GetAspectIcon()
    {
        // Static so the icon can be fetched without an instance; it is loaded and cached on first
        // use.
        if (s_aspectIcon == null)
        {
            s_aspectIcon = Resources.Load("AspectIcons/aspect_skadi") as Texture2D;
        }
        return s_aspectIcon;
    }
}
