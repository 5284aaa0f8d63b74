/*
 * Defines a playable hero weighted toward weapons, with three weapon slots, two player slots and
 * one spell slot. After base.Start it sets its melee power, knockback boost and colors. Its
 * portrait and greyed locked icon are cached in static fields shared by all instances.
 */
using System;
using UnityEngine;

public class Gilgamesh : Player
{
    static Texture2D s_icon;
    static Texture2D s_lockedIcon;
    protected override void Awake()
    {
        m_name = "Gilgamesh";
        base.Awake();
    }
    protected override void Start()
    {
        // Set before base.Start so the slot counts are in place during base setup.
        m_weaponAspectSlots = 3;
        m_playerAspectSlots = 2;
        m_spellAspectSlots = 1;

        base.Start();
        m_playerType = PlayerType.PLAYER_Gilgamesh;

        // This branch also seeds s_icon, so GetCharacterIcon can skip its own load.
        if (m_characterPortrait == null)
        {
            m_characterPortrait = Resources.Load("CharacterPortraits/Portrait_Gilgamesh") as Texture2D;
            s_icon = m_characterPortrait;
        }
        // Both values are written after base.Start returns, so they replace whatever base setup
        // left there.
        m_meleePower = 5;
        m_knockbackBoost = 5;
        m_primaryColor = new Color(.195f, .266f, .625f);
        m_secondaryColor = new Color(.281f, .734f, .324f);
    }

    public override string GetPlayerDescriptionText()
    {
        return Localize.String(" +增加近战伤害\n +对崩溃敌人的伤害\n-生命物品可能化为尘土");
    }

    public override string GetPlayerFlavorText()
    {
        return Localize.String ("\"吉尔伽美什看到了无底深渊。超越了一切国王，他已经走遍了整个世界寻找生命。\"");
    }

    public override string GetCurrentGodDesciptionText()
    {
        return Localize.String ("当控制这个世界时，吉尔伽美拥有近战伤害加成。当在吉尔伽美什统治时，独特物品的出现更加频繁。 ");
    }
    /// <summary>
    /// Loads lazily and caches statically, so the texture is loaded at most once unless Start
    /// already supplied it.
    /// </summary>
    public static Texture2D GetCharacterIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("CharacterPortraits/Portrait_Gilgamesh") as Texture2D;
        }
        return s_icon;

    }
    public static Texture2D GetLockedCharacterIcon()
    {
        if (s_lockedIcon == null)
        {
            s_lockedIcon = Resources.Load("CharacterPortraits/GREY_Portrait_Gilgamesh") as Texture2D;
        }
        return s_lockedIcon;

    }
}
