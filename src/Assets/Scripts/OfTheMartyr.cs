/*
 * Sets up a weapon attachment that, in OnDamaged, converts the damage taken into influence spawned
 * through LootManager at the given position.
 */
using UnityEngine;

public class OfTheMartyr : WeaponAttachment
{
	private const int INFLUENCE_AMOUNT = 5;
	private const int DAMAGE_INCREMENT = 25;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheMartyr()
    {
        m_type = AttachmentType.ATTACHMENT_TheMartyr;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1, 1, 1, 1);
		m_outerColor = new Color(0.0f, 0.0f, 0.0f, 1);
		
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_martyr");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("烈士"); }
    public override string GetSuffix() { return Localize.String("烈士"); }
	public override string GetDescription() { return Localize.String("受到伤害时获得星币"); }
	
	public override string GetShortDescription() { return Localize.String("痛苦=星币"); }
	
	public override void OnDamaged(Character a_character, int a_damageAmount, Vector3 a_position)
	{
		// The rate is five influence per 25 damage, floored: 60 damage gives 60 / 25 * 5 = 12, 30
		// gives 6, and anything under 5 gives 0. The float cast keeps the fraction until the
		// floor, and a zero or negative result is skipped by the check below.
		int influence = Mathf.FloorToInt((float)a_damageAmount / DAMAGE_INCREMENT * INFLUENCE_AMOUNT);
		if (influence > 0)
		{
			LootManager.GetInfluence(a_position, influence);
		}
	}
}
