/*
 * Weapon attachment that can spawn a FrozenOrb fighting for the player when a weapon or spell hits
 * an enemy, with a roughly 5% chance per qualifying hit. The constructor fills the shared static
 * orb prefab and icon, then copies the icon into the instance. OnWeaponHit and OnSpellHit run the
 * same roll and spawn steps. The static GetIcon returns the icon without creating an instance.
 */
using UnityEngine;


public class OfHumbaba : WeaponAttachment
{
    /***********************************************/
    private const float CHANCE_TO_SPAWN = 0.05f;
    /// <summary>
    /// Seconds before each spawned orb is destroyed, passed to Object.Destroy as its delay.
    /// </summary>
    private const float ORB_LIFETIME = 45.0f;

    /// <summary>
    /// Prefab shared by all instances; the hit handlers instantiate from it and rely on a
    /// constructor having loaded it first.
    /// </summary>
    private static GameObject s_orb;
    private static Texture2D s_spiritIcon;
    /***********************************************/
    public OfHumbaba()
    {
        m_type = AttachmentType.ATTACHMENT_Humbaba;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color (0.0f, 0.5f, 1.0f, 1.0f);
        m_outerColor = new Color (0.35f, 0.0f, 0.4f, 1.0f);

        // Each static is filled only once, by whichever constructor or GetIcon call runs first
        // while it is still null.
        if (s_orb == null)
        {
            s_orb = Resources.Load<GameObject>("Characters/Enemies/FrozenOrb");
        }

        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_humbaba");
        }
        m_spiritIcon = s_spiritIcon;
    }
    /***********************************************/
    public override string GetPrefix()
    {
        return Localize.String("汉巴巴");
    }
    /***********************************************/
    public override string GetSuffix()
    {
        return Localize.String("汉巴巴");
    }
    /***********************************************/
    public override string GetDescription()
    {
        return Localize.String("武器或法术命中时有几率召唤冰封球助战");
    }
    /***********************************************/
    public override string GetShortDescription()
    {
        return Localize.String("命中时召唤冰封球");
    }
    /***********************************************/
    public static Texture2D GetIcon()
    {
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_humbaba");
        }
        return s_spiritIcon;
    }    
    /***********************************************/
    public override void OnWeaponHit(Character a_source, Character a_hitCharacter)
    {
        // Fires only for two non-null characters on hostile factions. The float Random.Range
        // includes both ends, so a roll of 0.05 or below spawns an orb: 0.03 spawns and 0.2 does
        // not.
        if (a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && Random.Range(0.0f, 1.0f) <= CHANCE_TO_SPAWN)
        {
            // The orb spawns one unit above the top corner of the target's collider bounds: a
            // bounds max of (2, 3, 1) gives (2, 4, 1).
            FrozenOrb orb = ((GameObject)Object.Instantiate(s_orb, a_hitCharacter.collider.bounds.max + Vector3.up, Quaternion.identity)).GetComponent<FrozenOrb>();
            Object.Destroy(orb.gameObject, ORB_LIFETIME);

            // The start spell's damage becomes 200 only when the orb has a start spell carrying a
            // Spell component; otherwise the prefab's setup stays as it is.
            if (orb.m_startSpell != null && orb.m_startSpell.GetComponent<Spell>() != null)
            {
                orb.m_startSpell.GetComponent<Spell>().m_spellDamage = 200;
            }
            // The player's faction and an ally minimap icon turn the enemy prefab into a helper,
            // tagged CleanUp like the other spawned allies.
            orb.Faction = FactionManager.PlayerOneFaction;
            orb.MinimapIconObject.GetComponent<MinimapIcon>().Type = MinimapIcon.IconType.ICON_Ally;
            orb.tag = "CleanUp";
        }
    }
    /***********************************************/
    public override void OnSpellHit(Character a_source, Character a_hitCharacter)
    {
        // Same roll and spawn steps as OnWeaponHit, so a change to one should be mirrored in the
        // other.
        if (a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && Random.Range(0.0f, 1.0f) <= CHANCE_TO_SPAWN)
        {
            FrozenOrb orb = ((GameObject)Object.Instantiate(s_orb, a_hitCharacter.collider.bounds.max + Vector3.up, Quaternion.identity)).GetComponent<FrozenOrb>();
            Object.Destroy(orb.gameObject, ORB_LIFETIME);

            if (orb.m_startSpell != null && orb.m_startSpell.GetComponent<Spell>() != null)
            {
                orb.m_startSpell.GetComponent<Spell>().m_spellDamage = 200;
            }
            orb.Faction = FactionManager.PlayerOneFaction;
            orb.MinimapIconObject.GetComponent<MinimapIcon>().Type = MinimapIcon.IconType.ICON_Ally;
            orb.tag = "CleanUp";
        }
    }
    /***********************************************/


}
