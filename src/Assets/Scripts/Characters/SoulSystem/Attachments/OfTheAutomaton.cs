/*
 * Weapon attachment that, when a weapon or spell hits an enemy, has a 7% chance to start a
 * ShivaBreathEffect component on the attacker. This code gives an attacker at most one such
 * component: a new trigger while one exists calls ResetTimer on it instead of adding another. The
 * constructor sets the type, colours and shared icon.
 */
using UnityEngine;

public class OfTheAutomaton : WeaponAttachment
{
    /***********************************************/
    private const float CHANCE_TO_SPAWN = 0.07f;
    /// <summary>
    /// Duration handed to ShivaBreathEffect.Initialize when a new component is added.
    /// </summary>
    private const float LASER_TIME = 4.0f;
    private const float DAMAGE_RATE = 0.1f;
    /// <summary>
    /// Passed with DAMAGE_RATE to Initialize. Neither value reaches an existing component, which
    /// only gets ResetTimer.
    /// </summary>
    private const int DAMAGE_AMOUNT = 40;

    private static Texture2D s_spiritIcon;
    /***********************************************/
    public OfTheAutomaton()
    {
        m_type = AttachmentType.ATTACHMENT_TheAutomaton;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color (0.0f, 0.0f, 1.0f, 1.0f);
        m_outerColor = new Color (0.35f, 0.0f, 0.4f, 1.0f);

        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_automaton");
        }
        m_spiritIcon = s_spiritIcon;
    }
    /***********************************************/
    public override string GetPrefix()
    {
        return Localize.String("机器人");
    }
    /***********************************************/
    public override string GetSuffix()
    {
        return Localize.String("机器人");
    }
    /***********************************************/
    public override string GetDescription()
    {
        return Localize.String("武器或法术命中时有几率召唤激光攻击敌人");
    }
    /***********************************************/
    public override string GetShortDescription()
    {
        // Unlike the other descriptions, this passes an English literal to Localize.String as its
        // key.
        return Localize.String("Lasers!");
    }
    /***********************************************/
    public static Texture2D GetIcon()
    {
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_automaton");
        }
        return s_spiritIcon;
    }    
    /***********************************************/
    public override void OnWeaponHit(Character a_source, Character a_hitCharacter)
    {
        // Only a non-null attacker and target on hostile factions qualify; a float roll of 0.07 or
        // below triggers.
        if (a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && Random.Range(0.0f, 1.0f) <= CHANCE_TO_SPAWN)
        {

            // Repeated triggers go to ResetTimer on the existing component instead of stacking a
            // second one.
            if (a_source.GetComponent<ShivaBreathEffect>() != null)
            {
                a_source.GetComponent<ShivaBreathEffect>().ResetTimer();
            }
            else
            {
                // The new component goes on the attacker's GameObject and is initialized at once
                // with the attacker, 4 seconds, 0.1 and 40.
                ShivaBreathEffect effect = a_source.gameObject.AddComponent<ShivaBreathEffect>();
                effect.Initialize(a_source, LASER_TIME, DAMAGE_RATE, DAMAGE_AMOUNT);
            }
        }
    }
    /***********************************************/
    public override void OnSpellHit(Character a_source, Character a_hitCharacter)
    {
        // Same steps as OnWeaponHit, applied to spell hits.
        if (a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && Random.Range(0.0f, 1.0f) <= CHANCE_TO_SPAWN)
        {

            if (a_source.GetComponent<ShivaBreathEffect>() != null)
            {
                a_source.GetComponent<ShivaBreathEffect>().ResetTimer();
            }
            else
            {
                ShivaBreathEffect effect = a_source.gameObject.AddComponent<ShivaBreathEffect>();
                effect.Initialize(a_source, LASER_TIME, DAMAGE_RATE, DAMAGE_AMOUNT);
            }
        }
    }
    /***********************************************/


}
