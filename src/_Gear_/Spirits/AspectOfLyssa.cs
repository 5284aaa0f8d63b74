/*
 * Defines the Lyssa aspect, whose hooks raise the player's damage according to missing health, may
 * grant the owner a buff on weapon hits, and may drive enemies mad on spell hits. Equipping adds a
 * player effect to the character and unequipping removes it. The icon is cached in a static field
 * that is filled by whichever of the constructor and GetAspectIcon loads it first.
 */
using UnityEngine;

public class AspectOfLyssa : Aspect
{
    private static Texture2D s_aspectIcon;

    /// <summary>
    /// Fraction of base damage added for each full 25 points of missing health.
    /// </summary>
    private float m_playerDamagePercBoost;
    /// <summary>
    /// The base chances are probabilities from 0 to 1, to which GetHitChanceIncrease adds a bonus
    /// for the owner or caster.
    /// </summary>
    private float m_weaponChanceToBuff;
    private float m_spellChanceToMad;
    private float m_spellMadTime;


    public AspectOfLyssa()
        : base()
    {
        m_type = AspectType.ASPECT_Lyssa;

        if (s_aspectIcon != null)
        {
            m_icon = s_aspectIcon;
        }
        else
        {
            m_icon = Resources.Load("AspectIcons/aspect_lyssa") as Texture2D;
            s_aspectIcon = m_icon;
        }
        
        m_playerDamagePercBoost = 0.05f;
        m_weaponChanceToBuff    = 0.5f;
        m_spellChanceToMad      = 0.7f;
        m_spellMadTime          = 10.0f;
    }


    public override void DamageBuff(Character a_character, int a_baseDamage, ref int a_damage)
    {
        if (a_character != null)
        {
                  // For every 25 HP missing, add [modifier]% to a_baseDamage . (25 is used instead of 20 to account for armor)
            int healthDifference = (a_character.GetTotalMaxHealth() - a_character.CurrentHealth) / 25;
            // Integer division drops partial steps: max 100 and current 40 leave 60 missing, which
            // is 2 steps, so 0.10 of a base of 30 adds 3 to the damage; 24 missing adds nothing.
            float percBoost = healthDifference * m_playerDamagePercBoost;

            a_damage += Mathf.RoundToInt(a_baseDamage * percBoost);
        }
    }
    public override void OnPlayerEquip(Character a_character)
    {
        if (a_character != null)
        {
            a_character.GiveLyssaPlayerEffect();
            SoundManager.PlayOneShotAudioClip(SoundType.SOUnD_LyssaBody);
        }
    }

    public override void OnPlayerUnEquip(Character a_character)
    {
        if (a_character != null)
        {
            a_character.RemoveLyssaPlayerEffect();
        }
    }

    public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
    {
        // A roll at or below 0.5 plus the owner's bonus grants the buff; the damage itself is left
        // unchanged.
        if (a_owner != null && a_hitCharacter != null && FactionManager.IsEnemy(a_owner, a_hitCharacter) && Random.Range(0.0f, 1.0f) <= m_weaponChanceToBuff + GetHitChanceIncrease(a_owner))
        {
            a_owner.GiveLyssaPlayerBuff();
        }
    }

    public override void SpellHit(   SpellMovement a_spell, 
                                  GameObject       a_hitObject, 
                                 ref int           a_damage, 
                                 ref int           a_staggerDamage, 
                                 ref Vector3       a_launchDirection     )
    {
        if (a_hitObject != null)
        {
            Character character = a_hitObject.GetComponent<Character>();

            // Only enemies of the spell's caster can turn mad, for 10 seconds, with a chance of
            // 0.7 plus the caster's bonus; damage, stagger and launch direction pass through
            // unchanged.
            if (character != null && a_spell != null && a_spell.Caster != null && FactionManager.IsEnemy(a_spell.Caster, character) && Random.Range(0.0f, 1.0f) <= m_spellChanceToMad + GetHitChanceIncrease(a_spell.Caster))
            {
                character.GiveMadEffect(m_spellMadTime);
            }
        }
    }

    public override string GetAspectNameInfo()
    {
        return Localize.String("丽萨的祝福");  // Lyssa's Blessing
    }

    public override string GetAspectWeaponInfo()
    {
        return Localize.String("攻击提高攻击和移动速度");  //Hits grant bonuses to attack and movement speed.
    }
    
    public override string GetAspectSpellInfo()
    {
        return Localize.String("法术能让敌人自相残杀");  //Spells make your enemies kill each other.
    }

    public override string GetAspectPlayerInfo()
    {
        return Localize.String("根据损失的生命值获得额外伤害");  //Gain bonus damage for missing health.
    }

    public override string GetAspectFlavorInfo()
    {
        return Localize.String("\"陷入疯狂后唯一的出路就是沉浸其中。\"");  //"The only way out is in."
    }

    /// <summary>
    /// Lets callers fetch the icon without creating an instance.
    /// </summary>
    public static Texture2D GetAspectIcon()
    {
        if (s_aspectIcon == null)
        {
            s_aspectIcon = Resources.Load("AspectIcons/aspect_lyssa") as Texture2D;
        }

        return s_aspectIcon;
    }
}
