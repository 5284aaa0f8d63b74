/*
 * Weapon suffix that, when its holder takes positive damage, has a 40% chance to spawn a shield
 * grunt on the holder's faction. The spawn comes with a poof particle and two sounds. The icon
 * loads once into a static field shared by the constructor and GetIcon.
 */
using System;
using UnityEngine;

public class OfGrunty : WeaponAttachment
{
	static Texture2D s_spiritIcon;

	const float CHANCE_TO_SPAWN = 0.4f;

	public OfGrunty()
	{
		m_type = AttachmentType.ATTACHMENT_Grunty;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		m_outerColor = new Color(0.35f, 0.0f, CHANCE_TO_SPAWN, 1.0f);
		
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_grunty");
		}
		
		m_spiritIcon = s_spiritIcon;
	}

	public override string GetPrefix()
	{
		return Localize.String("低劣");
	}

	public override string GetSuffix()
	{
		return Localize.String("低劣");
	}

	public override string GetDescription()
	{
		return Localize.String("受到伤害时有几率召唤grunt随从");
	}

	public override string GetShortDescription()
	{
		return Localize.String("被击中时召唤随从");
	}
	
	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_grunty");
		}
		
		return s_spiritIcon;
	}

	public override void OnDamaged(Character a_character, int a_damageAmount, Vector3 a_position)
	{
		// Zero or negative damage never triggers. The roll passes when a uniform value from 0 to 1
		// is at or below 0.4.
		if(a_character != null && a_damageAmount > 0 && UnityEngine.Random.Range(0.0f, 1.0f) <= CHANCE_TO_SPAWN)
		{
			Vector3 spawnPosition = Vector3.zero;
			// A player spawns the grunt at its left hand; any other character spawns it at its own
			// position.
			if(a_character is Player)
			{
				spawnPosition = (a_character as Player).m_leftHand.position;
			}
			else
			{
				spawnPosition = a_character.transform.position;
			}

			string gruntPrefabName = string.Empty;
			// The integer Random.Range excludes its upper bound, so this yields 0 or 1 and each
			// prefab is picked half the time.
			if(UnityEngine.Random.Range(0, 2) == 0)
			{
				gruntPrefabName = "Characters/Enemies/ShieldGruntMageTiamat";
			}
			else
			{
				gruntPrefabName = "Characters/Enemies/ShieldGruntTiamat";
			}

			ParticleManager.SpawnEnemyPoofParticle(spawnPosition);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailBirth);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt, 0.12f);

			Enemy enemy = ((GameObject.Instantiate(Resources.Load<GameObject>(gruntPrefabName), spawnPosition, Quaternion.identity) as GameObject).GetComponent<Enemy>());
			// The grunt gets difficulty 8 and the damaged character's faction, and its minimap
			// icon is set to the ally type.
			enemy.DifficultyLevel = 8;
			enemy.Faction = a_character.Faction;
			
			enemy.MapIcon.GetComponent<MinimapIcon>().Type = MinimapIcon.IconType.ICON_Ally;
		}
	}
}
