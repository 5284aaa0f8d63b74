/*
 * Gives a character Balor effects through the Aspect hook methods. A weapon swing spawns a
 * short-lived shockwave at the character. When a spell hits an enemy, a leach object spawns that
 * returns part of the spell's cost to the caster. A Player's dash restarts the EyeOfBalor
 * CastSpell coroutine toward the dash direction. Equipping and unequipping set the eye's
 * ActiveFromAspect flag, with a poof shown only when the eye's visible state changes. The icon and
 * both prefabs are static, loaded from Resources once and shared by every instance.
 */
using UnityEngine;

public class AspectOfBalor : Aspect
{
	/// <summary>
	/// Lifetime handed to each spawned shockwave's Initialize call.
	/// </summary>
	private const float PLAYER_SHOCKWAVE_LIFETIME = 0.5f;
	/// <summary>
	/// Share of a spell's Cost returned through the leach, before the per-type multiplier in
	/// SpellHit.
	/// </summary>
	private const float SPELL_RECOVER_PERCENTAGE = 0.35f;

	// Icon for this aspect
	private static Texture2D s_aspectIcon;

	// Private Global Variables
	private static GameObject s_shockwave;
	/// <summary>
	/// Shared by all instances and loaded only while still null, so later constructors skip the
	/// Resources call.
	/// </summary>
	private static GameObject s_manaLeach;
	
	// Constructor
	public AspectOfBalor()
	{
		// Set the name and type
		m_type = AspectType.ASPECT_Balor;
		
		// Set this aspects icon
		if (s_aspectIcon != null)
		{
			// Reuses the icon cached by an earlier instance or by GetAspectIcon, so the load
			// happens only once.
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load("AspectIcons/aspect_balor") as Texture2D;
			s_aspectIcon = m_icon;
		}

		// Set the shockwave
		if (s_shockwave == null)
		{
			s_shockwave = Resources.Load("AspectObjects/BalorShockwave") as GameObject;
		}

		// Set the mana leach
		if (s_manaLeach == null)
		{
			s_manaLeach = Resources.Load<GameObject>("AspectObjects/BalorManaLeach");
		}
	}

	//---------------------------------------------------------------------------------
	// WEAPON EFFECTS
	//---------------------------------------------------------------------------------
	public override void WeaponSwung(Character a_character)
	{
		// Spawn the shockwave
		if (a_character != null)
		{
			// Spawns at the character's position with no rotation and needs a BalorShockwave
			// component on the prefab.
			BalorShockwave shockWave = (GameObject.Instantiate(s_shockwave, a_character.transform.position, Quaternion.identity) as GameObject).GetComponent<BalorShockwave>();
			shockWave.Initialize(a_character, PLAYER_SHOCKWAVE_LIFETIME);
		}
	}

	//---------------------------------------------------------------------------------
	// PLAYER EASPECTS
	//---------------------------------------------------------------------------------
	public override void OnDash(Character a_dashingCharacter, Character.ForwardDirection a_dashDirection)
	{
		// Release spell
		if (a_dashingCharacter != null)
		{
			// Only a Player has an EyeOfBalor. Stopping the running CastSpell before starting it
			// again keeps a single cast going per dash. The direction argument is Vector3.left
			// scaled by the integer value of a_dashDirection.
			if (a_dashingCharacter is Player)
			{
				(a_dashingCharacter as Player).EyeOfBalor.GetComponent<EyeOfBalor>().StopCoroutine("CastSpell");
				(a_dashingCharacter as Player).EyeOfBalor.GetComponent<EyeOfBalor>().StartCoroutine("CastSpell", (Vector3.left * (int)a_dashDirection));
			}
		}
	}

	//---------------------------------------------------------------------------------
	// SPELL EFFECTS
	//---------------------------------------------------------------------------------
	public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
	{
		// Each guard in this chain must pass: a Character was hit, the spell and its Caster exist,
		// and the target is the caster's enemy.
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
						// Spawn the leach
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AstralTearExploding);
						// The leach spawns where the spell was when it hit.
						BalorSpellLeach leach = (GameObject.Instantiate(s_manaLeach, a_spell.transform.position, Quaternion.identity) as GameObject).GetComponent<BalorSpellLeach>();
						// Some spell types return a smaller share per hit. With Cost 20: Burst
						// gives round(20×0.35×0.2)=1, Shotgun gives round(2.1)=2, SpawnedBullet
						// gives round(0.7)=1, and any other type gives round(7)=7.
						switch (a_spell.Type)
						{
						case global::Spell.SpellType.SPELL_Burst: case global::Spell.SpellType.SPELL_Bursterang:
							leach.Initialize(a_spell.Caster, Mathf.RoundToInt(a_spell.Cost * SPELL_RECOVER_PERCENTAGE * 0.2f));
							break;
						case global::Spell.SpellType.SPELL_Shotgun: case global::Spell.SpellType.SPELL_Shotgunerang:
							leach.Initialize(a_spell.Caster, Mathf.RoundToInt(a_spell.Cost * SPELL_RECOVER_PERCENTAGE * 0.3f));
							break;
						case global::Spell.SpellType.SPELL_SpawnedBullet:
							leach.Initialize(a_spell.Caster, Mathf.RoundToInt(a_spell.Cost * SPELL_RECOVER_PERCENTAGE * 0.1f));
							break;
						default:
							leach.Initialize(a_spell.Caster, Mathf.RoundToInt(a_spell.Cost * SPELL_RECOVER_PERCENTAGE));
							break;
						}
					}
				}
			}
		}
	}

	//---------------------------------------------------------------------------------
	// META EFFECTS
	//---------------------------------------------------------------------------------
	public override void OnPlayerEquip(Character a_character)
	{
		// The poof plays only when the eye was off from both the aspect and the breath, so it
		// marks the eye appearing.
		if (a_character != null && a_character is Player)
		{
			if (!(a_character as Player).EyeOfBalor.GetComponent<EyeOfBalor>().ActiveFromAspect && 
			    !(a_character as Player).EyeOfBalor.GetComponent<EyeOfBalor>().ActiveFromBreath)
			{
				ParticleManager.SpawnSmallPoof((a_character as Player).EyeOfBalor.transform.position);
			}

			(a_character as Player).EyeOfBalor.GetComponent<EyeOfBalor>().ActiveFromAspect = true;
		}
	}

	/// <summary>
	/// Counts every AspectOfBalor in the player's slots. The flag is cleared only when that count
	/// is 1 or less, so while two copies sit in slots the eye stays on.
	/// </summary>
	public override void OnPlayerUnEquip(Character a_character)
	{
		// Remove the player effect
		if (a_character != null && a_character is Player)
		{
			// Check other aspect slots
			int balorCount = 0;
			for (int i = 0; i < a_character.PlayerAspectSlots; ++i)
			{
				if (a_character.PlayerAspects[i] != null && a_character.PlayerAspects[i] is AspectOfBalor)
				{
					balorCount++;
				}
			}
			
			// If that was the last Balor's Aspect, turn it off
			if (balorCount <= 1)
			{
				(a_character as Player).EyeOfBalor.GetComponent<EyeOfBalor>().ActiveFromAspect = false;

				// ActiveFromAspect was just cleared, so in effect this tests ActiveFromBreath: the
				// poof shows only if the eye really turns off.
				if (!(a_character as Player).EyeOfBalor.GetComponent<EyeOfBalor>().ActiveFromAspect &&
				    !(a_character as Player).EyeOfBalor.GetComponent<EyeOfBalor>().ActiveFromBreath)
				{
					ParticleManager.SpawnSmallPoof((a_character as Player).EyeOfBalor.transform.position);
				}
			}
		}
	}

	//---------------------------------------------------------------------------------
	// INFORMATION
	//---------------------------------------------------------------------------------
	public override string GetAspectNameInfo()
	{
		// Each info getter returns fixed text passed through Localize.String.
		return Localize.String("巴罗尔的赐福");
	}
	
	public override string GetAspectWeaponInfo()
	{
		return Localize.String("攻击会造成冲击波");
	}
	
	public override string GetAspectSpellInfo()
	{
		return Localize.String("攻击时法术会退还一些灵气");
	}
	
	public override string GetAspectPlayerInfo()
	{
		return Localize.String("冲击时施放法术");
	}
	
	public override string GetAspectFlavorInfo()
	{
		return Localize.String("\"邪恶之眼凝视着你。\"");
	}

	// Static Helper Getter
	public static Texture2D GetAspectIcon()
	{
		// Loads the same icon path as the constructor on first use and fills the shared cache, so
		// it works before any instance exists.
		if (s_aspectIcon == null)
		{
			s_aspectIcon = Resources.Load("AspectIcons/aspect_balor") as Texture2D;
		}
		
		return s_aspectIcon;
	}
}
