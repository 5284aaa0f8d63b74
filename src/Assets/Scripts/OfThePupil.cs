/*
 * Sets up a weapon attachment that, in OnPickupStatBoost, heals the given character by 25 and
 * plays the half-health pickup sound. The constructor sets the type, fix, colors and a cached
 * icon.
 */
using UnityEngine;

public class OfThePupil : WeaponAttachment
{
	private const int HEAL_AMOUNT = 25;
    private static Texture2D s_spiritIcon = null;
    
    public OfThePupil()
    {
        m_type = AttachmentType.ATTACHMENT_ThePupil;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0, 0, 1, 1);
		m_outerColor = new Color(.3f, .3f, .3f, 1);
		
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_pupil");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("学生"); }
    public override string GetSuffix() { return Localize.String("学生"); }
	public override string GetDescription() { return Localize.String("获得状态强化时恢复四分之一格生命"); }
	
	public override string GetShortDescription() { return Localize.String("状态提升治疗生命"); }
	
	public override void OnPickupStatBoost(Character a_character)
	{
		// A null character skips both the heal and the sound.
		if (a_character != null)
		{
			// The amount is half the jailor's 50, yet the same sound clip is played.
			a_character.AdjustHealth(HEAL_AMOUNT);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HalfHealthPickup);
		}
	}
}
