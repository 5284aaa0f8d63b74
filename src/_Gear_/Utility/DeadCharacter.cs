/*
 * Holds a dead player's gear so it can be handed to a resurrected player. The capturing
 * constructor keeps the aspect arrays and breath the dead player returns, reparents the breath,
 * weapon and spell objects under a holder transform, replaces each consumed spirit with a fresh
 * hidden spirit of the same attachment class, and records the stat boost types. Resurrect, run as
 * a coroutine, equips all of this onto the new player, moves that player, and splits the living
 * player's health and armor with it. ClearDeadCharacter drops the references and destroys the held
 * objects when asked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeadCharacter
{
    private Transform m_parent;
    private PlayerType m_playerType;

    private Aspect[] m_weaponAspects;
    private Aspect[] m_playerAspects;
    private Aspect[] m_spellAspects;

    private Breath m_breath;
    private GameObject m_breathObject;

    private List<Spirit> m_spirits;
    private GameObject m_weapon;
    private GameObject m_spell;

    private List<StatBoost.BoostType> m_statBoosts;

    /// <summary>
    /// Starts empty, with an invalid player type and three empty slots for each kind of aspect.
    /// </summary>
    public DeadCharacter(Transform a_parent)
    {
        m_parent         = a_parent;
        m_playerType     = PlayerType.PLAYER_Invalid;
        m_weaponAspects  = new Aspect[3];
        m_playerAspects  = new Aspect[3];
        m_spellAspects   = new Aspect[3];
        
        m_breath         = null;
        m_breathObject   = null;
        m_spirits        = new List<Spirit>();
        m_weapon         = null;
        m_spell          = null;
        m_statBoosts     = new List<StatBoost.BoostType>();
    }

    public DeadCharacter(Transform a_parent, Player a_deadCharacter)
    {
        GameManager gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        m_parent = a_parent;

        m_playerType = a_deadCharacter.TypeOfPlayer;
        m_weaponAspects = a_deadCharacter.WeaponAspects;
        m_playerAspects = a_deadCharacter.PlayerAspects;
        m_spellAspects = a_deadCharacter.SpellAspects;

        //separate the Breath object from all of its script components
        if (a_deadCharacter.EquippedBreathObject != null)
        {
            m_breath = a_deadCharacter.EquippedBreath;
            m_breathObject = a_deadCharacter.EquippedBreathObject;
            
            // Reparenting under the holder moves the breath object out of the dead player's
            // hierarchy.
            m_breathObject.transform.parent = m_parent;
        }
        else
        {
            m_breath = null;
            m_breathObject = null;
        }

        m_spirits = new List<Spirit>(a_deadCharacter.ConsumedSpirits.Count);

        foreach(Spirit spirit in a_deadCharacter.ConsumedSpirits)
        {
            try
            {
                //need to make sure the loot type corresponds to the same attachment type
                Spirit newSpirit = LootManager.GetSpirit(m_parent.position, false, false).GetComponent<Spirit>();
                // The class name comes from the attachment enum name, so ATTACHMENT_TheDwarf
                // becomes OfTheDwarf. A name with no matching class gives a null type, creating
                // the instance then throws, and the catch below skips that spirit with a warning.
                System.Type attachmentType = System.Type.GetType("Of" + spirit.Attachment.Type.ToString().Substring("ATTACHMENT_".Length));
                newSpirit.SetToType((WeaponAttachment)System.Activator.CreateInstance(attachmentType));

                m_spirits.Add(newSpirit);

                // While it is held, the new spirit is taken out of the module's persistent
                // objects, parented under the holder and hidden until Resurrect brings it back.
                gameManager.Level.CurrentModule.UpdatePersistentObjectList(newSpirit.gameObject, false);

                newSpirit.transform.parent = m_parent;
                newSpirit.gameObject.SetActive(false);
            }
            catch
            {
                Debug.LogWarning("在死亡角色形态下无法产生灵魂： " + spirit.Attachment.Type);  // Couldn't spawn spirit in the dead character form: 
            }
        }

        // The weapon's parent object is what gets held, so the whole weapon hierarchy moves
        // together.
        m_weapon = a_deadCharacter.EquippedMeleeWeapon.transform.parent.gameObject;
        m_weapon.transform.parent = m_parent;
        m_weapon.SetActive(false);

        m_spell = a_deadCharacter.EquippedSpell.gameObject;
        m_spell.transform.parent = m_parent;
        m_spell.SetActive(false);

        m_statBoosts = new List<StatBoost.BoostType>(a_deadCharacter.ConsumedStatBoosts.Count);

        foreach (StatBoost boost in a_deadCharacter.ConsumedStatBoosts)
        {
            // Only the boost type is kept, and Resurrect consumes one of each again.
            m_statBoosts.Add(boost.StatBoostType);
        }
    }

    public IEnumerator Resurrect(   Player a_resurrectedPlayer, 
                                    Player a_alivePlayer,
                                    Vector3 a_position      )
    {
        yield return null; //to make sure things are resurrected after they have had their Awake() called

        GameManager gameManager;

        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        // Slot counts come from the resurrected player, so each loop reads that many entries from
        // the stored arrays.
        for (int i = 0; i < a_resurrectedPlayer.WeaponAspectSlots; i++)
        {
            a_resurrectedPlayer.WeaponAspects[i] = m_weaponAspects[i];
        }

        for (int i = 0; i < a_resurrectedPlayer.PlayerAspectSlots; i++)
        {
            a_resurrectedPlayer.PlayerAspects[i] = m_playerAspects[i];
        }

        for (int i = 0; i < a_resurrectedPlayer.SpellAspectSlots; i++)
        {
            a_resurrectedPlayer.SpellAspects[i] = m_spellAspects[i];
        }

        if (m_breath != null && m_breathObject != null)
        {
            a_resurrectedPlayer.EquipBreath(m_breathObject, m_breath);
        }

        foreach (Spirit spirit in m_spirits)
        {
            spirit.gameObject.SetActive(true);
            // Each spirit is shown, unparented and put back on the persistent list before the
            // player consumes it.
            spirit.transform.parent = null;
            gameManager.Level.CurrentModule.UpdatePersistentObjectList(spirit.gameObject, true);

            a_resurrectedPlayer.ConsumeSpirit(spirit.gameObject);
        }

        // The old weapon must be read before EquipWeapon replaces it; it is then removed from the
        // persistent list and destroyed. The spell below follows the same order.
        GameObject oldWeapon = a_resurrectedPlayer.EquippedMeleeWeapon.transform.parent.gameObject;
        m_weapon.SetActive(true);
        a_resurrectedPlayer.EquipWeapon(m_weapon, true);       
        gameManager.Level.CurrentModule.UpdatePersistentObjectList(oldWeapon, false);
        Object.Destroy(oldWeapon);

        GameObject oldSpell = a_resurrectedPlayer.EquippedSpell.gameObject;
        m_spell.SetActive(true);
        a_resurrectedPlayer.EquipSpell(m_spell, true);
        gameManager.Level.CurrentModule.UpdatePersistentObjectList(oldSpell, false);
        Object.Destroy(oldSpell);

        foreach(StatBoost.BoostType boost in m_statBoosts)
        {
            a_resurrectedPlayer.ConsumeStatBoost(boost, 1);
        }

        //make sure that Awake is already called on this
        a_resurrectedPlayer.transform.position = a_position;

        // The held objects now belong to the resurrected player, so the references are dropped
        // without destroying anything.
        ClearDeadCharacter(false);

        int health = a_alivePlayer.CurrentHealth;
        int armor = a_alivePlayer.CurrentArmorHealth;

        // Takes half of the living player's health plus armor, rounded up, and passes it to
        // RoundToNearestIncrement with 25: health 100 and armor 50 give 75.
        int halfHealth = DravalixMath.RoundToNearestIncrement(25, Mathf.CeilToInt((health + armor) / 2.0f));

        a_resurrectedPlayer.SetHealthTo(halfHealth);

        if (armor > 0)
        {
            // Armor pays the cost first: with armor 50 and 75 taken, excessHealth is -25, and
            // health drops from 100 to 75.
            a_alivePlayer.SetArmorTo(armor - halfHealth);

            int excessHealth = armor - halfHealth;

            if (excessHealth < 0)
            {
                a_alivePlayer.SetHealthTo(health + excessHealth); //remember, excessHealth is negative here
            }
        }
        else
        {
            // With no armor, the cost comes from health alone, so a half of 50 takes 100 down to
            // 50.
            a_alivePlayer.SetHealthTo(health - halfHealth);
        }

        PlayResurrectSound();
    }

    public void ClearDeadCharacter(bool a_destroyReferences)
    {
        m_weaponAspects = null;
        m_playerAspects = null;
        m_spellAspects = null;

        m_breath = null;
        // With true, the held breath, weapon and spell objects are destroyed as well; the spirit
        // list is cleared either way.
        if (a_destroyReferences) { Object.Destroy(m_breathObject); }
        m_breathObject = null;
        
        if (m_spirits != null)
        {
            m_spirits.Clear();
            m_spirits = null;
        }
        
        if (a_destroyReferences) { Object.Destroy(m_weapon); }
        m_weapon = null;
        
        if (a_destroyReferences) { Object.Destroy(m_spell); }
        m_spell = null;

        if (m_statBoosts != null)
        {
            m_statBoosts.Clear();
            m_statBoosts = null;
        }
    }

    public PlayerType PlayerType
    {
        get { return m_playerType; }
    }

    public void PlayResurrectSound()
    {
    }
}
