/*
 * Weapon attachment with no hit behaviour: the constructor sets its type, colours and shared icon,
 * and ArmorUp answers true while playing a sound.
 */
using UnityEngine;

public class OfTheHermit : WeaponAttachment
{
    /***********************************************/
    private static Texture2D s_spiritIcon;
    /***********************************************/
    public OfTheHermit()
    {
        m_type = AttachmentType.ATTACHMENT_TheHermit;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color (1.0f, 0.0f, 0.0f, 1.0f);
        m_outerColor = new Color (0.35f, 0.0f, 0.4f, 1.0f);
        
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_hermit");
        }
        m_spiritIcon = s_spiritIcon;
    }
    /***********************************************/
    public override string GetPrefix()
    {
        return Localize.String("隐士");
    }
    /***********************************************/
    public override string GetSuffix()
    {
        return Localize.String("隐士");
    }
    /***********************************************/
    public override string GetDescription()
    {
        return Localize.String("护甲生命拾取物给你额外护甲");
    }
    /***********************************************/
    public override string GetShortDescription()
    {
        return Localize.String("额外护甲");
    }
    /***********************************************/
    public static Texture2D GetIcon()
    {
        // Lazily loads the shared icon so it can be shown without constructing the attachment.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_hermit");
        }
        return s_spiritIcon;
    }    
    /***********************************************/
    public override bool ArmorUp()
    {
        // Each call plays the armor sound with 0.5 as its second argument and then returns true,
        // so a caller checking ArmorUp always gets a positive answer from this attachment.
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts, 0.5f);
        return true;
    }
    /***********************************************/


}
