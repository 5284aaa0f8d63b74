/*
 * Defines a playable hero with two weapon slots, two player slots and one spell slot. Unlike some
 * other heroes, it sets no stat field after base.Start, only type, portrait and colors. Its icons
 * are cached in static fields that the portrait load in Start can also fill.
 */
using System;
using UnityEngine;
public class Memnon : Player
{
    static Texture2D s_icon;
    static Texture2D s_lockedIcon;
    protected override void Awake()
    {
        // The name is a string literal assigned before base.Awake, not passed through
        // Localize.String.
        m_name = "门农";
        base.Awake();
    }
    protected override void Start()
    {
        // Set before base.Start so the slot counts are already in place for base setup.
        m_weaponAspectSlots = 2;
        m_playerAspectSlots = 2;
        m_spellAspectSlots = 1;

        base.Start();
        m_playerType = PlayerType.PLAYER_Memnon;

        // The portrait loads only once per instance, and the same texture is reused for the static
        // icon.
        if (m_characterPortrait == null)
        {
            m_characterPortrait = Resources.Load("CharacterPortraits/Portrait_Memnon") as Texture2D;
            s_icon = m_characterPortrait;
        }
        m_primaryColor = new Color(.746f, .218f, .094f);
        m_secondaryColor = new Color(.863f, .340f, .215f);
    }

    public override string GetPlayerDescriptionText()
    {
        return Localize.String(" +生命值\n-无缺点");
    }

    public override string GetPlayerFlavorText()
    {
        return Localize.String ("\"……所以门农一直在杀戮；击溃他的敌人让其恐慌逃窜。\"");
    }

    public override string GetCurrentGodDesciptionText()
    {
        return Localize.String ("当控制这个世界时，增加门农医疗补助给他的追随者。生命皮卡会愈合的额外而门农的规则。 ");
    }

    /// <summary>
    /// This static getter can run without any instance; it loads the portrait on demand.
    /// </summary>
    public static Texture2D GetCharacterIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("CharacterPortraits/Portrait_Memnon") as Texture2D;
        }
        return s_icon;

    }
    /// <summary>
    /// Cached after the first load, so repeated calls return the same texture.
    /// </summary>
    public static Texture2D GetLockedCharacterIcon()
    {
        if (s_lockedIcon == null)
        {
            s_lockedIcon = Resources.Load("CharacterPortraits/GREY_Portrait_Memnon") as Texture2D;
        }
        return s_lockedIcon;

    }
}
