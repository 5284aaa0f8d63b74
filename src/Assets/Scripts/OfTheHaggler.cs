/*
 * Sets up a weapon attachment whose PurchaseDiscount returns the constant 0.8. Its constructor
 * marks it FIX_Pre rather than FIX_Suf and assigns colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheHaggler : WeaponAttachment
{
	private const float DISCOUNT = .8f;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheHaggler()
    {
        m_type = AttachmentType.ATTACHMENT_TheHaggler;
        m_fix = AttachmentFix.FIX_Pre;
        m_innerColor = new Color(0, 1, .5f, 1);
		m_outerColor = new Color(1f, 1f, 1f, 1);
		
		// The icon texture is shared by all instances through the static field and is loaded only
		// while that field is null.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_haggler");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("讨价还价");}
    public override string GetSuffix() { return Localize.String("讨价还价"); }
	public override string GetDescription() { return Localize.String("商店售价降低"); }
	
	public override string GetShortDescription() { return Localize.String("商店折扣"); }
	
	public override float PurchaseDiscount() { return DISCOUNT; }
}
