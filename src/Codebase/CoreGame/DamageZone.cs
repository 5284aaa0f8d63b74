using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A collider that damages Characters within it. A Character will take (damage) damage of type (type) each frame. If (source) is not set, the zone is considered an "environment" hazard.
/// </summary>
public class DamageZone : MonoBehaviour
{
    /// <summary>
    /// Any Characters current within this damage zone
    /// </summary>
    protected List<Character> m_affectedCharacters;
    
    /// <summary>
    /// The character that is the source of this damage
    /// </summary>
    private Character m_source;

    /// <summary>
    /// The type of damage this zone does
    /// </summary>
    public DamageType m_type;

    /// <summary>
    /// The amount of damage this zone does
    /// </summary>
    private int m_damage;
    
    /// <summary>
    /// The faction of this damage zone (important if m_source is null)
    /// </summary>
    private int m_damageZoneFaction;

    /// <summary>
    /// The sound this zone makes when it does damage. 
    /// </summary>
    private SoundType m_hitSound;

    /// <summary>
    /// The amount of momentum imparted on the target when impacted, default zero
    /// </summary>
    private Vector3 m_momentum;

    /// <summary>
    /// Cache of the GameManager
    /// </summary>
    private GameManager m_gameManager;

    /// <summary>
    /// Set only by SetDamageZoneFaction, so that Start keeps that faction instead of applying the
    /// default when there is no Source.
    /// </summary>
    private bool m_factionSet = false;
    /// <summary>
    /// Initialize necessary vars.
    /// </summary>
    public virtual void Awake()
    {
        m_affectedCharacters = new List<Character>();
        // Momentum must be assigned after Awake, or it is reset to zero here.
        m_momentum = Vector3.zero;
    }

    public virtual void Start()
    {
        // Requires an object tagged GameManager in the scene; without one, GetComponent is called
        // on null and this throws.
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // A Source's faction always wins, even over a faction given through SetDamageZoneFaction
        // before Start.
        if (m_source != null)
        {
            m_damageZoneFaction = m_source.Faction;
        }
        else if (m_source == null && !m_factionSet)
        {
            // With no Source and no explicit faction, the zone falls back to the fixed faction 3.
            m_damageZoneFaction = 3;
        }
    }

    /// <summary>
    /// Damage characters within us.
    /// </summary>
    public virtual void Update()
    {
        // Only do this if we're within the game.
        if (m_gameManager.State == GameManager.GameState.STATE_Active)
        {
            /// Do this for all affected characters (in reverse, so that we handle the dying correctly).
            for (int i = m_affectedCharacters.Count - 1; i >= 0; i--)
            {
                // If the character is still within the zone, is not invulnerable, and is an enemy of this zone...
                if (i < m_affectedCharacters.Count && m_affectedCharacters[i] != null  && !m_affectedCharacters[i].IsInvulnerable && FactionManager.IsEnemy(m_damageZoneFaction, m_affectedCharacters[i].Faction))
                {
                    // If we have a sound to play, play it.
                    if (m_hitSound != SoundType.SOUND_Invalid)
                    {
                        // The sound is skipped for a Player who is parry-invulnerable, but the
                        // TakeDamage call below still runs for them. The index bound above is
                        // re-checked because an earlier damage call in this loop may have
                        // shortened the list.
                        if (!(m_affectedCharacters[i] is Player) || !(m_affectedCharacters[i] as Player).IsParryInvulnerable)
                        {
                            SoundManager.PlayOneShotAudioClip(m_hitSound);
                        }
                    }
                    
                    // Damage the character!
                    m_affectedCharacters[i].TakeDamage(this, m_type, m_damage, 0, m_momentum, 0.0f);
                }
            }
        }
    }

    /// <summary>
    /// Add the character to our list of affected Characters.
    /// </summary>
    /// <param name="a_other">The object that has entered us.</param>
    public virtual void OnTriggerEnter(Collider a_other)
    {
        Character lOther = (a_other.gameObject).GetComponent<Character>();
        
        // Without the Contains check, a character with several colliders would be listed more than
        // once and damaged more than once per frame.
        if(lOther != null && !m_affectedCharacters.Contains(lOther))
        {
            m_affectedCharacters.Add(lOther);
        }
    }

    /// <summary>
    /// Remove the character from our list of affected Characters.
    /// </summary>
    /// <param name="a_other">The object that has left us.</param>
    public virtual void OnTriggerExit(Collider a_other)
    {
        Character lOther = (a_other.gameObject).GetComponent<Character>();
        if(lOther != null)
        {
            // A character with several colliders is removed as soon as any one of them leaves,
            // even if others are still inside.
            m_affectedCharacters.Remove(lOther);
        }
    }

    /// <summary>
    /// If we're disabled, empty our trigger list.
    /// </summary>
    public virtual void OnDisable()
    {
        // Guard in case the list was never created.
        if (m_affectedCharacters != null)
            m_affectedCharacters.Clear();
    }

    /// <summary>
    /// After Start this still works, because it writes the faction directly; the flag only matters
    /// before Start runs.
    /// </summary>
    public void SetDamageZoneFaction(int a_faction)
    {
        m_factionSet = true;
        m_damageZoneFaction = a_faction;
    }

    #region Accessors
    public Character Source { get { return m_source; } set { m_source = value; } }
    public DamageType DamageType { get { return m_type; } set {m_type = value; } }
    public int Damage { get { return m_damage; } set {m_damage = value; } }
    public Vector3 Momentum { get { return m_momentum; } set {m_momentum = value; } }
    public SoundType HitSound { get { return m_hitSound; } set {m_hitSound = value; } }
    /// <summary>
    /// This setter does not set m_factionSet. A value assigned here before Start is overwritten by
    /// Start when Source is null.
    /// </summary>
    public int DZFaction { get { return m_damageZoneFaction; } set { m_damageZoneFaction = value; } }
    #endregion
}
