/*
 * Defines a playable hero with one weapon slot, two player slots and two spell slots. Start sets
 * the slots before base.Start, then sets type, portrait and colors. The portrait and locked icon
 * are cached in static fields.
 */
using System;
using UnityEngine;
public class Theseus : Player
{
    static Texture2D s_icon;
    static Texture2D s_lockedIcon;
    protected override void Awake()
    {
        // A string literal not passed through Localize.String, set before base.Awake runs.
        m_name = "提修斯";
        base.Awake();
    }
    protected override void Start()
    {
        // Slot counts must be set before base.Start, which runs next.
        m_weaponAspectSlots = 1;
        m_playerAspectSlots = 2;
        m_spellAspectSlots = 2;

        base.Start();
        m_playerType = PlayerType.PLAYER_Theseus;

        // Only loads the portrait when none is assigned; the result also fills the static icon
        // cache.
        if (m_characterPortrait == null)
        {
            m_characterPortrait = Resources.Load("CharacterPortraits/Portrait_Theseus") as Texture2D;
            s_icon = m_characterPortrait;
        }
        m_primaryColor = new Color(.247f, .275f, .098f);
        m_secondaryColor = new Color(.596f, .102f, .533f);
    }

    public override string GetPlayerDescriptionText()
    {
        return Localize.String(" +杀死BOSS后获得治疗\n-被击退得更远");
    }

    public override string GetPlayerFlavorText()
    {
        return Localize.String ("\"我有没有告诉过你我是如何得到这些角的?\"");
    }

    public override string GetCurrentGodDesciptionText()
    {
        return Localize.String ("当控制这个世界时，忒修斯使boss获得生命值加成。杀死这些boss你将获得生命值增长。 ");
    }

    /// <summary>
    /// Loads on first use and returns the cached texture after that.
    /// </summary>
    public static Texture2D GetCharacterIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("CharacterPortraits/Portrait_Theseus") as Texture2D;
        }
        return s_icon;

    }
    /// <summary>
    /// The greyed locked variant, cached separately from the normal icon.
    /// </summary>
    public static Texture2D GetLockedCharacterIcon()
    {
        if (s_lockedIcon == null)
        {
            s_lockedIcon = Resources.Load("CharacterPortraits/GREY_Portrait_Theseus") as Texture2D;
        }
        return s_lockedIcon;

    }
}
