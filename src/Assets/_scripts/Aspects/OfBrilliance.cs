/*
 * Weapon suffix that raises spell damage by a fifth of the holder's base spell power. Its icon
 * loads once into a static field shared by the constructor and GetIcon.
 */
using UnityEngine;

public class OfBrilliance : WeaponAttachment
{
	private static Texture2D s_spiritIcon;

	private const float SPELL_DAMAGE_BOOST = 0.20f;

	public OfBrilliance()
	{
		m_type = AttachmentType.ATTACHMENT_Brilliance;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(0.281f, 0.734f, 0.324f, 1.0f);
		m_outerColor = new Color(0.746f, 0.218f, 0.094f, 1.0f);

		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_brilliance");
		}
		
		m_spiritIcon = s_spiritIcon;
	}
	
	public override string GetPrefix()
	{
		return Localize.String("灿烂");
	}
	
	public override string GetSuffix()
	{
		return Localize.String("灿烂");
	}
	
	public override string GetDescription()
	{
		// The shown percentage comes from the same constant, so 0.20 displays as 20.
		return string.Format(Localize.String("法术造成{0}%额外伤害"), (SPELL_DAMAGE_BOOST * 100.0f));
	}

	public override string GetShortDescription()
	{
		return Localize.String("法术伤害提升");
	}

	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_brilliance");
		}
		
		return s_spiritIcon;
	}

	public override int GetSpellDamageBoost(Character a_source)
	{
		if(a_source != null)
		{
			// Rounded to the nearest int: a base spell power of 37 gives 7.4, so 7. A null source
			// gives 0.
			return Mathf.RoundToInt(a_source.GetBaseSpellPower() * SPELL_DAMAGE_BOOST);
		}
		return 0;
	}
}
