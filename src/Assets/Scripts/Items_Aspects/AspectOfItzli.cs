/*
 * Defines an earth-element aspect whose effects are reported through the Aspect overrides: spells
 * cast with it get a trail particle and pierce, weapon hits can stun non-boss enemies, and the
 * holder is immune to spikes. The icon texture is loaded from Resources once and kept in a static
 * field shared by every instance and by the static getter, so either path may be the one that
 * loads it first.
 */
using UnityEngine;

public class AspectOfItzli : Aspect 
{
	private static Texture2D s_aspectIcon;
    private float m_weaponHitStunChance;
    private float m_weaponHitStunTime;

    public AspectOfItzli()
    {
        m_type = AspectType.ASPECT_Itzli;
        m_elementType = AspectElementType.ELEMENT_Earth;
        if( s_aspectIcon != null )
        {
            m_icon = s_aspectIcon;
        }
        else
        {
            m_icon = Resources.Load("AspectIcons/aspect_itzli") as Texture2D;
            s_aspectIcon = m_icon;
        }
        // Base stun chance per hit; WeaponHit adds the owner's GetHitChanceIncrease, so an
        // increase of 0.1 gives 0.2 + 0.1 = 0.3, about a 30% chance.
        m_weaponHitStunChance = 0.2f;
        m_weaponHitStunTime = 3f;
    }

    public override void SpellCast(SpellMovement a_spellProjectle)
    {
        if(a_spellProjectle != null)
        {
            ParticleManager.SpawnItzliTrail(a_spellProjectle.gameObject);
        }
    }
    
    public override bool Pierces()
    {
        return true;
    }

    public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
    {
        // Only enemy, non-boss targets are rolled; a_damage is left unchanged, so the stun comes
        // on top of the normal damage.
        if (a_owner != null &&
            a_hitCharacter != null &&
            !a_hitCharacter.IsBoss &&
            FactionManager.IsEnemy(a_owner, a_hitCharacter) &&
            Random.Range(0f,1f) <= m_weaponHitStunChance + GetHitChanceIncrease(a_owner))
        {
            a_hitCharacter.GiveStunEffect(m_weaponHitStunTime, true);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ItzliSword);
        }
    }
	
	public override bool ImmuneToSpikes()
	{
		return true;
	}

    public override string GetAspectNameInfo()
    {
        return Localize.String("伊慈利的赐福");
    }

    public override string GetAspectWeaponInfo()
    {
        return Localize.String("攻击会石化敌人");
    }

    public override string GetAspectSpellInfo()
    {
        return Localize.String("法术刺穿敌人");
    }

    public override string GetAspectPlayerInfo()
    {
        return Localize.String("赐予金属锥刀枪不入的能力"); 
    }

    public override string GetAspectFlavorInfo()
    {
        return Localize.String("\"伊慈利为石头，刀赐福，伊慈利刺穿肉体，夺走生命。\"");
    }
	
	public static Texture2D GetAspectIcon()
	{	
		if( s_aspectIcon == null )
        {
            s_aspectIcon = Resources.Load("AspectIcons/aspect_itzli") as Texture2D;
        }
		return s_aspectIcon;
	}
}
