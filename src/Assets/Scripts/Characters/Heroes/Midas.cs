/*
 * Defines a playable hero with two weapon slots, three player slots and two spell slots. After
 * base.Start it sets a luck value of 1 and gold-toned colors. Portrait and locked icon are loaded
 * lazily into static fields shared across instances.
 */
using System;
using UnityEngine;

public class Midas : Player
{
    static Texture2D s_icon;
    static Texture2D s_lockedIcon;
    protected override void Awake()
    {
        m_name = "Midas";
        base.Awake();
    }
    protected override void Start()
    {
        // These slot counts must be in place before base.Start, so they are assigned first.
        m_weaponAspectSlots = 2;
        m_playerAspectSlots = 3;
        m_spellAspectSlots = 2;

        base.Start();
        m_playerType = PlayerType.PLAYER_Midas;

        // Loading the portrait here also seeds s_icon for later static calls.
        if (m_characterPortrait == null)
        {
            m_characterPortrait = Resources.Load("CharacterPortraits/Portrait_Midas") as Texture2D;
            s_icon = m_characterPortrait;
        }
        // Written after base.Start, so this value replaces any luck set during base setup.
        m_luck = 1;
        m_primaryColor = new Color(.700f, .540f, 0f);
        m_secondaryColor = new Color(.500f, .340f, 0f);
    }

    public override string GetPlayerDescriptionText()
    {
        return Localize.String(" +双重星币收益\n+幸运值\n-数据提升会影响星币");
    }

    public override string GetPlayerFlavorText()
    {
        return Localize.String ("\"举起他的手并向天空挥舞手臂，迈达斯诅咒众神。\"");
    }

    public override string GetCurrentGodDesciptionText()
    {
        return Localize.String ("当控制这个世界时，麦达斯削减你的星币收益到一半。在迈达斯统治时，事件房间变得更加常见了。 ");
    }

    /// <summary>
    /// Returns the cached icon, loading it only when neither Start nor an earlier call has done so.
    /// </summary>
    public static Texture2D GetCharacterIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("CharacterPortraits/Portrait_Midas") as Texture2D;
        }
        return s_icon;

    }
    /// <summary>
    /// Loads the greyed locked icon once and caches it.
    /// </summary>
    public static Texture2D GetLockedCharacterIcon()
    {
        if (s_lockedIcon == null)
        {
            s_lockedIcon = Resources.Load("CharacterPortraits/GREY_Portrait_Midas") as Texture2D;
        }
        return s_lockedIcon;

    }
}
