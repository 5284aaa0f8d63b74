/*
 * Defines a playable hero that keeps a larger attack bonus the more health it is missing. Awake
 * sets the name before base.Awake. Start sets slot counts before base.Start, then sets type,
 * portrait and colors after it. Static icon fields are filled either by Start or on the first call
 * to the icon getters.
 */
using System;
using UnityEngine;



public class Chulainn : Player
{
    static Texture2D s_icon;
    static Texture2D s_lockedIcon;

    protected override void Awake()
    {
        // Assigned before base.Awake, so the name is already in place during the base setup.
        m_name = "Chulainn";
        base.Awake();
    }
    protected override void Start()
    {
        // Weapon, player and spell slot counts are set before base.Start so they are in effect
        // while it runs.
        m_weaponAspectSlots = 3;
        m_playerAspectSlots = 1;
        m_spellAspectSlots = 3;

        base.Start();
        m_playerType = PlayerType.PLAYER_Chulainn;

        // The portrait is loaded only if none is set yet. The same texture also fills the static
        // s_icon, so GetCharacterIcon finds it cached.
        if (m_characterPortrait == null)
        {
            m_characterPortrait = Resources.Load("CharacterPortraits/Portrait_Chulainn") as Texture2D;
            s_icon = m_characterPortrait;
        }
        m_primaryColor = new Color(.434f, .066f, .422f);
        m_secondaryColor = new Color(.504f, .215f, .863f);
    }

    public override string GetPlayerDescriptionText()
    {
        return Localize.String ("他越接近死亡时及越能+获得伤害\n被击中时就越能-伤害防御");
    }

    public override string GetPlayerFlavorText()
    {
        return Localize.String ("\"库夫林……阿尔斯特的猎犬，一只可怕的怪物，其形状不固定且闻所未闻。\"");
    }

    public override string GetCurrentGodDesciptionText()
    {
        return Localize.String ("当控制这个世界之时，库夫林降低了从获得物品中获得的生命值。当处于库夫林统治下，装甲生命物品将给予护甲加成。 ");
    }
    /// <summary>
    /// The total starts from the base class total, and the health bonus is taken only from base
    /// melee power, so other boosts don't compound. For example, with 50 health missing, 50/25 = 2
    /// steps, giving a 0.10 boost; a base power of 30 adds RoundToInt(3.0) = 3. At full health the
    /// bonus is 0.
    /// </summary>
    public override int GetTotalMeleePower()
    {
        int num = GetBaseMeleePower();
        int numBoosts = base.GetTotalMeleePower();

        float percentBoost = .05f * ((GetTotalMaxHealth() - m_currentHealth) / 25);
       
        numBoosts += Mathf.RoundToInt((float)num * percentBoost);


        return numBoosts;
    }
    /// <summary>
    /// Same missing-health formula as melee, applied to base spell power and added to the base
    /// class's spell total.
    /// </summary>
    public override int GetTotalSpellPower()
    {
        int num = GetBaseSpellPower();
        int numBoosts = base.GetTotalSpellPower();

        float percentBoost = .05f * ((GetTotalMaxHealth() - m_currentHealth) / 25);

        numBoosts += Mathf.RoundToInt((float)num * percentBoost);
        return numBoosts;
    }
    /// <summary>
    /// Static and loaded once, so every caller shares one texture. It can be filled earlier by
    /// Start.
    /// </summary>
    public static Texture2D GetCharacterIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("CharacterPortraits/Portrait_Chulainn") as Texture2D;
        }
        return s_icon;

    }
    /// <summary>
    /// The grey variant is used for the locked state, loaded on the first call and cached after
    /// that.
    /// </summary>
    public static Texture2D GetLockedCharacterIcon()
    {
        if (s_lockedIcon == null)
        {
            s_lockedIcon = Resources.Load("CharacterPortraits/GREY_Portrait_Chulainn") as Texture2D;
        }
        return s_lockedIcon;

    }
}
