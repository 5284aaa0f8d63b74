/*
 * Applies one random blessing or curse to the first player who touches the altar. The effect
 * depends on the room type set through SetAltarType. OnTriggerEnter switches on that type to
 * change health, armored health, influence, keys, consumed spirits or stat boosts, or it starts a
 * coroutine that swaps in a newly spawned weapon, spell or stat. It then rolls a small chance to
 * spawn an extra Tiamat pickup and sets m_used, so the altar acts only once. The owning room reads
 * AltarActivated to learn that the effect has happened.
 */
using UnityEngine;
using System.Collections;

public class TiamatAltar : MonoBehaviour 
{	
	/// <summary>
	/// Switched on by SetAltarType when the altar is given its effect.
	/// </summary>
	public GameObject m_waveParticle; 
	
	/// <summary>
	/// Set after the first effect. It blocks any further triggers and is exposed through
	/// AltarActivated.
	/// </summary>
	private bool m_used;
	private GameManager m_gameManager;	
    /// <summary>
    /// Stays -1 until SetAltarType runs. Any value outside 0 to 12 matches no case, so the trigger
    /// still plays the wave sound, burst and Tiamat roll but changes nothing on the player.
    /// </summary>
    private int m_roomType = -1;
	
	void Awake()
	{
		// An object tagged GameManager with a GameManager component must exist when the altar
		// wakes.
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}

	private void OnTriggerEnter(Collider a_collider)
	{
		Player player = a_collider.GetComponent<Player>();
        // Colliders without a Player component, an altar that is already spent and the
        // transitioning game state are all ignored.
        if (player != null && !m_used && m_gameManager.State != GameManager.GameState.STATE_Transitioning)
		{
			// play a sound here
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_TimatWave);

            switch (m_roomType)
            {
                case 0: // lose hit points
                    // Integer Random.Range excludes its upper bound, so the multiplier is 1 to 3,
                    // giving a loss of 100, 200 or 300. The gain cases below use the same range.
                    player.AdjustHealth(-100 * Random.Range(1, 4));
                    // The health loss has already been applied above; this call passes zero for
                    // its numeric amounts.
                    player.TakeDamage(null, DamageType.DAMAGE_None, 0, 0, Vector3.zero, 0.25f, true, true);
                    break;
                case 1: // gain hp
                    player.AdjustHealth(100 * Random.Range(1, 4));
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup);
                    break;
                case 2: // gain armored health
                    player.AdjustArmoredHealth(100 * Random.Range(1, 4));
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts);
                    break;
                case 3: //gain influence
                    // Capped at 999; for example, 950 becomes 999, not 1050.
                    Player.CurrentInfluence = Mathf.Min(999, Player.CurrentInfluence + 100);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_InfluencePickup);
                    break;
                case 4: // lose influence
                    // Floored at 0; for example, 60 becomes 0, not -40.
                    Player.CurrentInfluence = Mathf.Max(0, Player.CurrentInfluence - 100);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
                    break;
                case 5: // gain keys
                    // Capped at 99; for example, 97 keys become 99.
                    Player.CurrentKeys = Mathf.Min(99, Player.CurrentKeys + 5);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KeyPickup);
                    break;
                case 6: // lose keys
                    Player.CurrentKeys = Mathf.Max(0, Player.CurrentKeys - 5);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
                    break;
                case 7: // new weapon
                    {
                        // StartCoroutine with a string finds the method by name, so renaming
                        // EquipNewWeapon breaks this without a compile error. The same holds for
                        // EquipNewSpell and EquipNewStat.
                        StartCoroutine("EquipNewWeapon", player);
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerParrySuccess);
                    }
                    break;
                case 8: // new spell
                    {
                        StartCoroutine("EquipNewSpell", player);
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell);
                    }
                    break;
                case 9: // new enemy soul
                    {
                        // The spirit is spawned at the origin only to get an object to pass to
                        // ConsumeSpirit.
                        GameObject soul = LootManager.GetSpirit(Vector3.zero).gameObject;
                                      
                        player.ConsumeSpirit(soul);

                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_InfluencePickup);
                    }
                    break;
                case 10: // lose an enemy soul
                    // Guards the empty list; the removed index is drawn from 0 to Count - 1.
                    if (player.ConsumedSpirits.Count > 0)
                    {
                        player.ConsumedSpirits.RemoveAt(Random.Range(0, player.ConsumedSpirits.Count));                        
                    }

                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
                    break;
                case 11: // gain new stat
                    {
                        StartCoroutine("EquipNewStat", player);
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_StatPickup);
                    }
                    break;
                case 12: // lose a stat
                    {
                        // The bound Random.Range(1, 4) is drawn again on every check, so the
                        // number of passes is not fixed in advance. Each pass removes at most one
                        // boost and does nothing once the list is empty.
                        for (int i = 0; i < Random.Range(1, 4); i++)
                        {
                            if (player.ConsumedStatBoosts.Count > 0)
                            {
                                int statNum = Random.Range(0, player.ConsumedStatBoosts.Count);
                                // Removing a max-health boost ends the loop after this pass by
                                // pushing i past any bound.
                                if (player.ConsumedStatBoosts[statNum].StatBoostType == StatBoost.BoostType.BOOST_MaxHealth)
                                {
                                    //force exit
                                    i = 10;

                                    // Each branch leaves current health 100 below the total max
                                    // read here. For example, max 400 with current 350 (a gap of
                                    // 50) subtracts 50 to reach 300. Any other gap leaves health
                                    // unchanged.
                                    if (player.GetTotalMaxHealth() - player.CurrentHealth == 0)
                                    {
                                        player.AdjustHealth(-100);
                                    }
                                    else if (player.GetTotalMaxHealth() - player.CurrentHealth == 75)
                                    {
                                        player.AdjustHealth(-25);
                                    }
                                    else if (player.GetTotalMaxHealth() - player.CurrentHealth == 50)
                                    {
                                        player.AdjustHealth(-50);
                                    }
                                    else if (player.GetTotalMaxHealth() - player.CurrentHealth == 25)
                                    {
                                        player.AdjustHealth(-75);
                                    }
                                }
                                if (player.ConsumedStatBoosts[statNum].StatBoostType == StatBoost.BoostType.BOOST_MaxMana)
                                {
                                    // Losing a max-mana boost empties current mana.
                                    player.CurrentMana = 0;
                                }
                                player.ConsumedStatBoosts.RemoveAt(statNum);

                            }
                        }
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
                    }
                    break;					
            }

            //5% chance: goth tiamat appears
            float tiamatSpawnChance = Random.Range(0.0f, 1.0f);
            // Float Random.Range includes both ends, so values up to 0.05 give about a 5% chance.
            if (tiamatSpawnChance <= 0.05f) 
		    {		
			    ParticleManager.SpawnItemPoofParticle(transform.position);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                LootManager.GetTiamat(transform.position);
                
		    }

			// The burst plays at the player's collider centre on every activation, whatever the
			// type.
			ParticleManager.SpawnTiamatBurstParticle(player.collider.bounds.center);

            // Marks the altar spent; TiamatRoom polls this through AltarActivated to hide the
            // altar.
            m_used = true;
        }
    }

    /// <summary>
    /// Spawns a weapon for the current level far outside the play area, waits a frame, then equips
    /// it. After another frame it drops the old weapon's root object from the module's persistent
    /// list and destroys it. The old weapon is read before EquipWeapon runs, so the reference still
    /// points at the replaced weapon.
    /// </summary>
    private IEnumerator EquipNewWeapon(Player a_player)
    {
        m_gameManager.EquippedWeaponThisRun = true;
        Weapon m_oldWeapon = a_player.EquippedMeleeWeapon;
        GameObject m_newWeapon = (LootManager.GetWeapon(m_gameManager.LevelNum, new Vector3(50000, 0, 50000))).transform.root.gameObject;

        yield return null;

        a_player.EquipWeapon(m_newWeapon, true);

        yield return null;

        m_gameManager.Level.CurrentModule.UpdatePersistentObjectList(m_oldWeapon.transform.root.gameObject, false);
        Destroy(m_oldWeapon.transform.root.gameObject);
    }

    /// <summary>
    /// Follows the same frame-spaced sequence as EquipNewWeapon, for the equipped spell.
    /// </summary>
    private IEnumerator EquipNewSpell(Player a_player)
    {
        m_gameManager.EquippedSpellThisRun = true;
        Spell m_oldSpell = a_player.EquippedSpell;
        GameObject m_newSpell = (LootManager.GetSpell(m_gameManager.LevelNum, new Vector3(50000, 0, 50000))).transform.root.gameObject;

        yield return null;

        a_player.EquipSpell(m_newSpell, true);

        yield return null;

        m_gameManager.Level.CurrentModule.UpdatePersistentObjectList(m_oldSpell.transform.root.gameObject, false);
        Destroy(m_oldSpell.transform.root.gameObject);
    }
   
    /// <summary>
    /// Spawns a random stat pickup away from the room and waits a frame. It then applies the
    /// pickup's boost type and amount to the player, and unregisters and destroys the pickup so it
    /// is not left in the level.
    /// </summary>
    private IEnumerator EquipNewStat(Player a_player)
    {
        //get stat randomly
        Pickup_StatBoost statBoost = LootManager.GetStat(m_gameManager.LevelNum, new Vector3(50000, 0, 0)) as Pickup_StatBoost;

        yield return null;

        //add stat on player
        a_player.ConsumeStatBoost(statBoost.m_boostType, statBoost.m_boostAmount);

        //adjust persistence manager
        m_gameManager.Level.CurrentModule.UpdatePersistentObjectList(statBoost.gameObject, false);

        //destroy stat
        Destroy(statBoost.gameObject);
    }
	
	/// <summary>
	/// Must run before a player can trigger the altar. TiamatRoom calls it during Initialize, and
	/// it also turns on the wave particle.
	/// </summary>
	public void SetAltarType(int a_type)
	{
        m_roomType = a_type;
		m_waveParticle.SetActive(true);
	}
	
	public bool AltarActivated
	{
		get { return m_used; }
	}
}
