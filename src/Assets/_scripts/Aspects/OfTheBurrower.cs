/*
 * Weapon suffix that reacts when its holder dashes through a character. It applies a zero-damage
 * hit to non-boss enemies and plays a weapon-hit sound. Its icon is cached in a static field
 * shared by the constructor and GetIcon.
 */
using System;
using UnityEngine;

public class OfTheBurrower : WeaponAttachment
{
	static Texture2D s_spiritIcon;

	public OfTheBurrower()
	{
		m_type = AttachmentType.ATTACHMENT_TheBurrower;
		m_fix = AttachmentFix.FIX_Suf;

		m_innerColor = new Color(0.5f, 1.0f, 1.0f, 1.0f);
		m_outerColor = new Color(0.35f, 0.0f, 0.4f, 1.0f);

		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_burrower");
		}

		m_spiritIcon = s_spiritIcon;
	}

	public override string GetPrefix()
	{
		return Localize.String("挖洞者");
	}

	public override string GetSuffix()
	{
		return Localize.String("挖洞者");
	}

	public override string GetDescription()
	{
		return Localize.String("冲刺穿过敌人时令其恐慌");
	}

	public override string GetShortDescription()
	{
		return Localize.String("冲刺令敌人恐慌");
	}

	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_burrower");
		}

		return s_spiritIcon;
	}

	public override void OnDashHit(Character a_source, Character a_target)
	{
		// Bosses, non-enemies and null characters are skipped. TakeDamage receives 0 damage, so
		// any effect on the target comes from its other arguments.
		if(a_source != null && a_target != null && !a_target.IsBoss && FactionManager.IsEnemy(a_source, a_target))
		{
			a_target.TakeDamage(	a_source, DamageType.DAMAGE_None, 0,
			                     0, Vector3.zero, 0.25f, true, true);
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyWeaponHit);
		}
	}
}
