/*
 * Sets up a weapon attachment that reacts to OnUnlock by healing the given character by 50 and
 * playing a pickup sound. The constructor assigns the type, fix, colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheJailor : WeaponAttachment
{
	private const int HEAL_AMOUNT = 50;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheJailor()
    {
        m_type = AttachmentType.ATTACHMENT_TheJailor;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0, 1, 0, 1);
		m_outerColor = new Color(.3f, .3f, .3f, 1);
		
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_jailor");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("狱卒"); }
    public override string GetSuffix() { return Localize.String("狱卒"); }
	public override string GetDescription() { return Localize.String("解锁门或箱子时获得半格生命"); }
	
	public override string GetShortDescription() { return Localize.String("开锁时治疗生命"); }
	
	public override void OnUnlock(Character a_character)
	{
		// A null character skips both the heal and the sound, so no effect plays without a target.
		if (a_character != null)
		{
			a_character.AdjustHealth(HEAL_AMOUNT);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HalfHealthPickup);
		}
	}
}
