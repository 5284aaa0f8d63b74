/*
 * Defines a pre-fix weapon attachment that shrinks the player and raises jumping by a fixed 5 to
 * make up for the smaller size, and supplies localized name and description text.
 */
using UnityEngine;

public class OfTheDwarf : WeaponAttachment
{
    private const float JUMP_HEIGHT_COMPENSANTION = 5.0f;

    private static Texture2D s_spiritIcon;


    public OfTheDwarf()
    {
        m_type = AttachmentType.ATTACHMENT_TheDwarf;
        m_fix = AttachmentFix.FIX_Pre;
        m_innerColor = new Color(0.0f, 1.0f, 1.0f, 1.0f);
        m_outerColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // The icon is loaded once and then shared by every instance through the static field.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_dwarf");
        }
        m_spiritIcon = s_spiritIcon;
    }


    public override string GetPrefix()
    {
        return Localize.String("矮人");  // The Dwarf
    }

    public override string GetSuffix()
    {
        return Localize.String("矮人");  // The Dwarf
    }

    public override string GetDescription()
    {
        return Localize.String("Shrinkage");
    }

    public override string GetShortDescription()
    {
        return Localize.String("一切都变大了?");  // Everything is bigger?
    }


    public override bool ShrinkPlayer()
    {
        return true;
    }

    public override float JumpModifier()
    {
        return JUMP_HEIGHT_COMPENSANTION;
    }
}
