/*
 * Weapon attachment that, when a weapon or spell hits an enemy, has a 7% chance to give the
 * attacker a timed damage effect and play a sound. The constructor sets the type, colours and
 * shared icon, and both hit handlers run the same check and call.
 */
using UnityEngine;


public class OfTheAlchemist : WeaponAttachment
{
    /***********************************************/
    private const float CHANCE_TO_SPAWN = 0.07f;
    /// <summary>
    /// Seconds the effect lasts, passed as the third argument of GiveShivaPlayerEffect.
    /// </summary>
    private const float AURA_LIFETIME = 5.0f;
    private const float DAMAGE_RATE = 0.1f;
    /// <summary>
    /// Passed through Mathf.CeilToInt, which leaves a whole number unchanged, so the effect
    /// receives 25.
    /// </summary>
    private const int DAMAGE_AMOUNT = 25;
    
    /// <summary>
    /// Shared by all instances and loaded once; the constructor and GetIcon both fill it when it is
    /// empty.
    /// </summary>
    private static Texture2D s_spiritIcon;
    /***********************************************/
    public OfTheAlchemist()
    {
        m_type = AttachmentType.ATTACHMENT_TheAlchemist;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color (1.0f, 0.0f, 1.0f, 1.0f);
        m_outerColor = new Color (0.35f, 0.0f, 0.4f, 1.0f);
        
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_alchemist");
        }
        m_spiritIcon = s_spiritIcon;
    }
    /***********************************************/
    public override string GetPrefix()
    {
        return Localize.String("炼金师");
    }
    /***********************************************/
    public override string GetSuffix()
    {
        return Localize.String("炼金师");
    }
    /***********************************************/
    public override string GetDescription()
    {
        return Localize.String("武器或法术命中时有几率召唤闪电伤害光环");
    }
    /***********************************************/
    public override string GetShortDescription()
    {
        return Localize.String("命中时召唤闪电光环");
    }
    /***********************************************/
    public static Texture2D GetIcon()
    {
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_alchemist");
        }
        return s_spiritIcon;
    }    
    /***********************************************/
    public override void OnWeaponHit(Character a_source, Character a_hitCharacter)
    {
        // Requires both characters to be non-null and on hostile factions. A float roll of 0.07 or
        // below triggers, roughly one qualifying hit in fourteen.
        if (a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && Random.Range(0.0f, 1.0f) <= CHANCE_TO_SPAWN)
        {
            // The effect goes on the attacker, not on the hit character, with rate 0.1, amount 25
            // and lifetime 5.
            a_source.GiveShivaPlayerEffect(DAMAGE_RATE, Mathf.CeilToInt(DAMAGE_AMOUNT), AURA_LIFETIME, true);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaiginBody);
        }
    }
    /***********************************************/
    public override void OnSpellHit(Character a_source, Character a_hitCharacter)
    {
        // Mirrors OnWeaponHit exactly, so spell hits trigger at the same 7% rate.
        if (a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && Random.Range(0.0f, 1.0f) <= CHANCE_TO_SPAWN)
        {
            a_source.GiveShivaPlayerEffect(DAMAGE_RATE, Mathf.CeilToInt(DAMAGE_AMOUNT), AURA_LIFETIME, true);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaiginBody);
        }
    }
    /***********************************************/
}
