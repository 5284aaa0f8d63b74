/*
 * Gives a character Osiris effects through the Aspect hooks. A weapon hit that will bring a
 * non-boss enemy to zero health attaches an OsirisWeaponCounter, which is set up with damage based
 * on the victim's max health. Spells deal bonus damage based on health the target has already
 * lost. Every eighth completed room spawns a spirit. m_roomCount belongs to the instance, so a new
 * aspect object starts the room cycle from zero.
 */
using UnityEngine;

public class AspectOfOsiris : Aspect
{
	/// <summary>
	/// Fraction of the victim's max health used for the counter's damage.
	/// </summary>
	private const float WEAPON_DAMAGE_PERCENTAGE = 0.5f;
	private const float WEAPON_EXPOLISION_TIME = 4f;
	private const float WEAPON_EXPLOSION_RADIUS = 15f;
	/// <summary>
	/// Number of room completions between spirit rewards.
	/// </summary>
	private const int PLAYER_ROOM_CLEARS = 8;
	/// <summary>
	/// Share of an enemy's missing health added to each spell hit.
	/// </summary>
	private const float SPELL_DAMAGE_PERCENTAGE = 0.02f;

	// Icon for this aspect
	private static Texture2D s_aspectIcon;
	
	// Private Global Variables
	private int m_roomCount;

	// Constructor
	public AspectOfOsiris()
	{
		// Set the name and type
		m_type = AspectType.ASPECT_Osiris;

		// Set this aspects icon
		if (s_aspectIcon != null)
		{
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load("AspectIcons/aspect_osiris") as Texture2D;
			s_aspectIcon = m_icon;
		}
		
		// Set the global variables
		m_roomCount = 0;
	}

	//---------------------------------------------------------------------------------
	// WEAPON EFFECTS
	//---------------------------------------------------------------------------------
	public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
		// Make sure to not already have this effect on the character
		if (a_hitCharacter != null && !a_hitCharacter.IsBoss && a_owner != null)
		{
			// Check faction
			if (FactionManager.IsEnemy(a_owner, a_hitCharacter) && a_hitCharacter.CurrentHealth - a_damage <= 0)
			{
				// Add component
				OsirisWeaponCounter exploder = a_hitCharacter.AilmentParticleSpawnPoint.gameObject.AddComponent<OsirisWeaponCounter>() as OsirisWeaponCounter;
				// Lethality is judged from the current a_damage, so earlier modifiers count. For
				// example, a 200-max-health victim with increase 1 gives 100 damage, along with
				// time 4 and radius 15. The component goes on the victim's
				// AilmentParticleSpawnPoint object.
				exploder.Initialize(a_owner, a_hitCharacter, WEAPON_EXPOLISION_TIME, 
				                    Mathf.RoundToInt(a_hitCharacter.GetTotalMaxHealth() * WEAPON_DAMAGE_PERCENTAGE * GetDamageIncrease(a_owner)),
									WEAPON_EXPLOSION_RADIUS);
			}
		}
	}

	//---------------------------------------------------------------------------------
	// META EFFECTS
	//---------------------------------------------------------------------------------
	public override void UpdateRoomCompletionCount(Character a_character)
	{
		// Update count
		m_roomCount++;
		// The counter goes up before the check, so rewards come on clears 8, 16, 24 and so on.
		if (m_roomCount % PLAYER_ROOM_CLEARS == 0)
		{
			// Spawn rewards
			ParticleManager.SpawnOsirisGetSpirit(a_character.collider.bounds.center);
			// The spirit spawns 5 units above the character's center.
			LootManager.GetSpirit(a_character.collider.bounds.center + Vector3.up * 5f, false, false);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ItemPoofIn);
		}
	}
	
	//---------------------------------------------------------------------------------
	// SPELL EFFECTS
	//---------------------------------------------------------------------------------
	public override void SpellCast(SpellMovement a_spellProjectle)
	{
		// Is there a spell
		if (a_spellProjectle != null)
		{
			// Shadow trail
			ParticleManager.SpawnOsirisTrail(a_spellProjectle.gameObject);
		}
	}
	
	public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
	{
		if (a_hitObject != null)
		{
			// Make sure we hit a character
			Character chr = a_hitObject.GetComponent<Character>();
			// The bonus is 2% of missing health times GetDamageIncrease. For example, an enemy at
			// 300 of 500 max health is missing 200, which adds round(4)=4 with increase 1.
			if (chr != null)
			{
				// Validate spell
				if (a_spell != null && a_spell.Caster != null)
				{
					// Validate faction
					if (FactionManager.IsEnemy(a_spell.Caster, chr))
					{
						// Calculate health already lost
						int damageLost = chr.GetTotalMaxHealth() - chr.CurrentHealth;

						// Increase damage
						a_damage += Mathf.RoundToInt(damageLost * SPELL_DAMAGE_PERCENTAGE * GetDamageIncrease(a_spell.Caster));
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
		return Localize.String("欧西里斯的祝福");
	}
	
	public override string GetAspectWeaponInfo()
	{
		return Localize.String("你用武器杀死的敌人会爆炸");
	}
	
	public override string GetAspectSpellInfo()
	{
		return Localize.String("法术对受伤的敌人造成更多伤害。");
	}
	
	public override string GetAspectPlayerInfo()
	{
		return Localize.String("房间完成后偶尔会给你一个灵魂");
	}
	
	public override string GetAspectFlavorInfo()
	{
		return Localize.String("\"很多灵魂下了地狱，但只有正直的灵魂才能陪伴沉默之王。\"");
	}

	// Static Helper Getter
	public static Texture2D GetAspectIcon()
	{
		if (s_aspectIcon == null)
		{
			s_aspectIcon = Resources.Load("AspectIcons/aspect_osiris") as Texture2D;
		}
		
		return s_aspectIcon;
	}
}
