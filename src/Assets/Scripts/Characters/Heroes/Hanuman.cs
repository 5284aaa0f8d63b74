/*
 * Defines a playable hero with three slots of every kind. Start sets those counts before
 * base.Start, then assigns type, portrait and a black-and-white color pair. Icons are cached
 * statically the same way as for the other heroes.
 */
using System;
using UnityEngine;
public class Hanuman : Player
{   
    static Texture2D s_icon;
    static Texture2D s_lockedIcon;
    protected override void Awake()
    {
        m_name = "Hanuman";
        base.Awake();
    }
    protected override void Start()
    {
        // All three slot counts are 3, the highest of the heroes here. They are set before
        // base.Start so base setup uses them.
        m_weaponAspectSlots = 3;
        m_playerAspectSlots = 3;
        m_spellAspectSlots = 3;

        base.Start();
        m_playerType = PlayerType.PLAYER_Hanuman;

        if (m_characterPortrait == null)
        {
            // The loaded portrait is shared with the static s_icon cache.
            m_characterPortrait = Resources.Load("CharacterPortraits/Portrait_Hanuman") as Texture2D;
            s_icon = m_characterPortrait;
        }
        // Pure black for the primary color and pure white for the secondary.
        m_primaryColor = new Color(0f, 0f, 0f);
        m_secondaryColor = new Color(1f, 1f, 1f);
    }

    public override string GetPlayerDescriptionText()
    {
        return Localize.String(" +最大祝福插槽\n+所有武器熟练度\n-最大生命值不能超过7颗心 ");
    }

    public override string GetPlayerFlavorText()
    {
        return Localize.String ("\"向哈努曼屈服……\"");
    }

    public override string GetCurrentGodDesciptionText()
    {
        return Localize.String ("哈努曼控制这个世界。 ");
    }
    /// <summary>
    /// Loads on the first call only if Start has not already cached the portrait.
    /// </summary>
    public static Texture2D GetCharacterIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("CharacterPortraits/Portrait_Hanuman") as Texture2D;
        }
        return s_icon;

    }
    /// <summary>
    /// The greyed locked portrait is cached separately from the normal icon.
    /// </summary>
    public static Texture2D GetLockedCharacterIcon()
    {
        if (s_lockedIcon == null)
        {
            s_lockedIcon = Resources.Load("CharacterPortraits/GREY_Portrait_Hanuman") as Texture2D;
        }
        return s_lockedIcon;

    }
}
