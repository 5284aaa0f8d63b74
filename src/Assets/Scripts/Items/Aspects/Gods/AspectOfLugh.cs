/*
 * Gives a character Lugh effects through the Aspect hooks. An enemy weapon hit can launch a spear
 * from the struck enemy toward another enemy that has an unblocked line. Dashing into enemies
 * deals melee damage, and the dash is replaced by combo five. Spells get a trail and deal more
 * damage the longer they have flown. The spear projectile comes from the Spell component on a
 * prefab loaded once into a static, is instantiated, and is then set up through
 * SpellMovement.InitializeProjectile.
 */
using UnityEngine;

public class AspectOfLugh : Aspect
{
	/// <summary>
	/// Base spear chance per hit, before GetHitChanceIncrease is added.
	/// </summary>
	private const float PLAYER_CHANCE_FOR_SPEAR = 0.15f;
	/// <summary>
	/// Radius searched around the struck enemy, which is also where the spear starts.
	/// </summary>
	private const float PLAYER_SEARCH_RADIUS = 25f;
	/// <summary>
	/// Flight seconds that double a spell's damage in SpellHit.
	/// </summary>
	private const float SPELL_TIME_BASE = 2f;

	// Icon for this aspect
	private static Texture2D s_aspectIcon;

	// Private Global Variables
	private static GameObject s_playerProjectile;

	// Constructor
	public AspectOfLugh()
	{
		// Set the name and type
		m_type = AspectType.ASPECT_Lugh;

		// Set this aspects icon
		if (s_aspectIcon != null)
		{
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load("AspectIcons/aspect_lugh") as Texture2D;
			s_aspectIcon = m_icon;
		}

		// Projectile
		if (s_playerProjectile == null)
		{
			s_playerProjectile = Resources.Load("CustomSpells/Spell_LughSpear") as GameObject;
		}
	}

	//---------------------------------------------------------------------------------
	// WEAPON EFFECTS
	//---------------------------------------------------------------------------------
	public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
		// When we hit someone
		if (a_owner != null && a_hitCharacter != null)
		{
			// Roll for chance
			if (FactionManager.IsEnemy(a_owner, a_hitCharacter) && Random.Range(0f, 1f) <= PLAYER_CHANCE_FOR_SPEAR + GetHitChanceIncrease(a_owner))
			{
				// The colliders are shuffled before the loop takes the first valid enemy, so the
				// target is random rather than the nearest.
				Collider[] hitColliders = Physics.OverlapSphere(a_hitCharacter.collider.bounds.center, PLAYER_SEARCH_RADIUS);

				// Add some randomization to this
				hitColliders.Shuffle();

				// Search for nearest enemy
				for (int i = 0; i < hitColliders.Length; ++i)
				{
					// Check if we hit a character
					Character curChar = hitColliders[i].GetComponent<Character>();
					if (curChar != null && curChar != a_hitCharacter)
					{
						// Make sure we are dealing damage only to enemies
						if (FactionManager.IsEnemy(a_owner, curChar))
						{
							// Check for obstructions
							RaycastHit[] hits =  Physics.RaycastAll(a_hitCharacter.collider.bounds.center, 
							                                        (curChar.collider.bounds.center - a_hitCharacter.collider.bounds.center).normalized, 
							                                        Vector3.Distance(a_hitCharacter.collider.bounds.center, curChar.collider.bounds.center));
							
							// Check for obstructions
							bool valid = true;
							// A ray runs the full distance between the two centers. Any hit tagged
							// Seasonal or OneWay, or whose tag contains Boundary, blocks the
							// throw, and the loop moves on to the next candidate.
							for (int j = 0; j < hits.Length; ++j)
							{
								if (hits[j].collider.CompareTag("Seasonal") || hits[j].collider.CompareTag("OneWay") || hits[j].collider.tag.Contains("Boundary"))
								{
									valid = false;
									break;
								}
							}
							
							// The break at the end means at most one spear per weapon hit.
							if (valid)
							{
								// Get the direction
								Vector3 direction = (curChar.collider.bounds.center - a_hitCharacter.collider.bounds.center).normalized;

								// Spawn the spear
								GameObject spearProj = GameObject.Instantiate(s_playerProjectile.GetComponent<Spell>().Projectile, 
								                                              a_hitCharacter.collider.bounds.center, 
								                                              Quaternion.LookRotation(direction) * s_playerProjectile.GetComponent<Spell>().Projectile.transform.rotation) as GameObject;
								
								// Special Case Rotations
								if (direction.Equals(Vector3.up))
								{
									// Vector3.Equals compares exactly, so only a perfectly
									// vertical direction gets this extra 90-degree turn about
									// world X, signed by the integer value of the struck enemy's
									// Forward.
									spearProj.transform.Rotate(Vector3.right, 
									                           -90f * (int)a_hitCharacter.Forward, 
									                           Space.World);
								}
								else if (direction.Equals(Vector3.down))
								{
									spearProj.transform.Rotate(Vector3.right, 
									                           90f * (int)a_hitCharacter.Forward, 
									                           Space.World);
								}
								
								// Setup the projectile
								if (spearProj.GetComponent<SpellMovement>() != null)
								{
									// The owner is the caster and the struck enemy is passed last.
									// A spawned object without SpellMovement is destroyed instead
									// of being left idle.
									spearProj.GetComponent<SpellMovement>().InitializeProjectile(a_owner, 
									                                                             Spell.SpellType.Spell_LughSpear, 
									                                                             direction, 
									                                                             s_playerProjectile.GetComponent<Spell>().Projectile,
									                                                             s_playerProjectile.GetComponent<Spell>(),
									                                                             a_hitCharacter);
								}
								else
								{
									GameObject.Destroy(spearProj);
								}
								
								// Break;
								break;
							}
						}
					}
				}
			}
		}
	}

	//---------------------------------------------------------------------------------
	// PLAYER EASPECTS
	//---------------------------------------------------------------------------------
	public override void OnDashHit(Character a_dashingCharacter, Character a_hitCharacter)
	{
		if (a_dashingCharacter != null && a_hitCharacter != null)
		{
			if (FactionManager.IsEnemy(a_dashingCharacter, a_hitCharacter))
			{
				// Dash damage is total melee power times GetDamageIncrease, rounded. For example,
				// 40 power with a 1.5 increase deals 60.
				a_dashingCharacter.DealMeleeDamage(a_hitCharacter, 
				                                   DamageType.DAMAGE_Melee, 
				                                   Mathf.RoundToInt(a_dashingCharacter.GetTotalMeleePower() * GetDamageIncrease(a_dashingCharacter)), 
				                                   0, 
				                                   Vector3.zero, 
				                                   0.25f, 
				                                   true, 
				                                   true);
				ParticleManager.SpawnLughHitParticle(a_hitCharacter.collider.bounds.center);
			}
		}
	}
	
	/// <summary>
	/// Returns true no matter the character or state.
	/// </summary>
	public override bool ReplaceDashWithComboFive()
	{
		return true;
	}

	//---------------------------------------------------------------------------------
	// SPELL EFFECTS
	//---------------------------------------------------------------------------------
	public override void SpellCast(SpellMovement a_spellProjectle)
	{
		// Is there a spell
		if (a_spellProjectle != null)
		{
			// Spell trail
			ParticleManager.SpawnLughSpellTrail(a_spellProjectle.gameObject);
		}
	}
	
	public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
	{
		if (a_hitObject != null)
		{
			// Make sure we hit a character
			Character chr = a_hitObject.GetComponent<Character>();
			if (chr != null)
			{
				// Validate spell
				if (a_spell != null && a_spell.Caster != null)
				{
					// Validate faction
					if (FactionManager.IsEnemy(a_spell.Caster, chr))
					{
						// Increase damage
						float timeSeconds = Time.realtimeSinceStartup - a_spell.TimeAtStart;
						// The bonus is damage × seconds ÷ 2, capped at the damage itself. With 20
						// damage, 1 second adds 10. At 3 seconds it would add 30, but the cap
						// holds it to 20, for 40 in total. The time is measured with
						// realtimeSinceStartup, which ignores timeScale.
						a_damage += Mathf.RoundToInt(Mathf.Min(a_damage, ((timeSeconds / SPELL_TIME_BASE) * a_damage)));
					}
				}
			}
		}
	}
	
	//---------------------------------------------------------------------------------
	// INFORMATION
	//---------------------------------------------------------------------------------
	public override string GetAspectNameInfo()
	{
		return Localize.String("卢格的祝福");
	}
	
	public override string GetAspectWeaponInfo()
	{
		return Localize.String("攻击有几率向附近敌人发射长矛");
	}
	
	public override string GetAspectSpellInfo()
	{
		return Localize.String("法术飞行时间越久，伤害越高");
	}
	
	public override string GetAspectPlayerInfo()
	{
		return Localize.String("攻击你冲刺穿过的敌人");
	}
	
	public override string GetAspectFlavorInfo()
	{
		return Localize.String("\"卢格一击便刺穿了敌人的邪眼和头骨。\"");
	}

	// Static Helper Getter
	public static Texture2D GetAspectIcon()
	{
		if (s_aspectIcon == null)
		{
			s_aspectIcon = Resources.Load("AspectIcons/aspect_lugh") as Texture2D;
		}
		
		return s_aspectIcon;
	}
}
