/*
 * Defines a playable hero with one weapon slot, two player slots and three spell slots, plus a
 * ranged power value of 10. Start applies these around base.Start and sets its colors, including a
 * translucent particle color. The hero also reports slowed spell-stance descent, and its icons are
 * cached in static fields.
 */
using System;
using UnityEngine;
public class Ghat : Player
{
    static Texture2D s_icon;
    static Texture2D s_lockedIcon;
    protected override void Awake()
    {
        m_name = "Ghat";
        base.Awake();
    }
    protected override void Start()
    {
        // Slot counts are set before base.Start so base setup sees them.
        m_weaponAspectSlots = 1;
        m_playerAspectSlots = 2;
        m_spellAspectSlots = 3;

        base.Start();
        m_playerType = PlayerType.PLAYER_Ghat;

        if (m_characterPortrait == null)
        {
            m_characterPortrait = Resources.Load("CharacterPortraits/Portrait_Ghat") as Texture2D;
            s_icon = m_characterPortrait;
        }
        // Assigned after base.Start returns, so this value replaces any set during base setup.
        m_rangedPower = 10;
        m_primaryColor = new Color(.281f, .734f, .324f);
        m_secondaryColor = new Color(.281f, .734f, .324f);
        // The fourth component is alpha, so the particle tint is partly transparent.
        m_particleTextureColor = new Color(.737f, .737f,.737f, .471f);
    }

    public override string GetPlayerDescriptionText()
    {
        return Localize.String(" +增加法术伤害\n +当投掷时缓慢降落\n-敌人可能造成双倍伤害");
    }

    public override string GetPlayerFlavorText()
    {
        return Localize.String ("\"加特，拥有无情的实力和愤怒的眼睛，高高飙到天空大笑……\"");
    }

    public override string GetCurrentGodDesciptionText()
    {
        return Localize.String ("当控制这个世界之时，加特的法术伤害拥有加成。当处于加特统治下时，在商店中发现的法术都是免费的。 ");
    }

    /// <summary>
    /// Fixed at true for this hero, with no condition.
    /// </summary>
    public override bool GetSlowedSpellStanceDescent()
    {
        return true;
    }

    /// <summary>
    /// Loaded on first use unless Start already cached the portrait. The greyed variant below is
    /// handled the same way.
    /// </summary>
    public static Texture2D GetCharacterIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("CharacterPortraits/Portrait_Ghat") as Texture2D;
        }
        return s_icon;

    }
    public static Texture2D GetLockedCharacterIcon()
    {
        if (s_lockedIcon == null)
        {
            s_lockedIcon = Resources.Load("CharacterPortraits/GREY_Portrait_Ghat") as Texture2D;
        }
        return s_lockedIcon;

    }
}
