/*
 * Sets up a weapon attachment that turns the caller's current mana into a damage boost in
 * GetManaDamageBoost. The constructor sets the type, fix, colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheOcean : WeaponAttachment
{
	private const int BOOST_PER_INCREMENT = 1;
	private const int MANA_INCREMENT = 10;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheOcean()
    {
        m_type = AttachmentType.ATTACHMENT_TheOcean;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1, .5f, 0, 1);
		m_outerColor = new Color(0.0f, 0.0f, 0.0f, 1);
		
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_ocean");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("海洋"); }
    public override string GetSuffix() { return Localize.String("海洋"); }
	public override string GetDescription() { return Localize.String("根据当前法力提升伤害"); }
	
	public override string GetShortDescription() { return Localize.String("法力=伤害"); }
	
	/// <summary>
	/// The boost is one point per 10 mana, floored: 37 mana gives 3, 9 gives 0, and 100 gives 10.
	/// </summary>
	public override int GetManaDamageBoost(int a_currentMana) { return Mathf.FloorToInt((float)a_currentMana / MANA_INCREMENT * BOOST_PER_INCREMENT); }
}
