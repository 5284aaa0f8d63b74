/*
 * Sets up a weapon attachment that, in OnPickupKey, adds 25 armored health to the given character
 * and plays an armor sound. The constructor sets the type, fix, colors and a cached icon.
 */
using UnityEngine;

public class OfThePackrat : WeaponAttachment
{
	private const int HEAL_AMOUNT = 25;
    private static Texture2D s_spiritIcon = null;
    
    public OfThePackrat()
    {
        m_type = AttachmentType.ATTACHMENT_ThePackrat;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1, 1, 0, 1);
		m_outerColor = new Color(.3f, .3f, .3f, 1);
		
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_packrat");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("林鼠"); }
    public override string GetSuffix() { return Localize.String("林鼠"); }
	public override string GetDescription() { return Localize.String("拾取钥匙时获得四分之一格护甲"); }
	
	public override string GetShortDescription() { return Localize.String("钥匙=护甲"); }
	
	public override void OnPickupKey(Character a_character)
	{
		// A null character means no armor change and no sound.
		if (a_character != null)
		{
			// This calls AdjustArmoredHealth, not AdjustHealth as the jailor and pupil attachments
			// do.
			a_character.AdjustArmoredHealth(HEAL_AMOUNT);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts);
		}
	}
}
