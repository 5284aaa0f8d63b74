/*
 * Weapon suffix that gives weapon and spell hits on enemies a 7% chance to drop an egg at the
 * target, split evenly between a fly egg and a poison egg. Each spawned egg is tinted white, given
 * EggFaction 1 and a hatch timer of 0.5, with birth and egg-break sounds around the spawn. Both
 * prefabs and the icon are cached in static fields by the first constructor call, and the icon is
 * also cached by GetIcon.
 */
using System;
using UnityEngine;

public class OfTheSisters : WeaponAttachment
{
	private static Texture2D s_spiritIcon;

	const float CHANCE_TO_SPAWN = 0.07f;
	
	/// <summary>
	/// Filled only by the constructor, so an instance must have been created before a hit handler
	/// instantiates either egg.
	/// </summary>
	static GameObject s_flyEgg = null;
	static GameObject s_poisonEgg = null;

	public OfTheSisters()
	{
		m_type = AttachmentType.ATTACHMENT_TheSisters;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(1.0f, 0.5f, 0.5f, 1.0f);
		m_outerColor = new Color(0.35f, 0.0f, 0.4f, 1.0f);
		
		if(s_flyEgg == null)
		{
			s_flyEgg = Resources.Load<GameObject>("CustomSpells/SisterEgg");
		}

		if(s_poisonEgg == null)
		{
			s_poisonEgg = Resources.Load<GameObject>("CustomSpells/SisterEggPoison");
		}

		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_sisters");
		}
		
		m_spiritIcon = s_spiritIcon;
	}
	
	public override string GetPrefix()
	{
		return Localize.String("姐妹");
	}
	
	public override string GetSuffix()
	{
		return Localize.String("姐妹");
	}
	
	public override string GetDescription()
	{
		return Localize.String("武器或法术命中后有几率掉落一个蛋，孵出苍蝇或毒云为你战斗。");
	}

	public override string GetShortDescription()
	{
		return Localize.String("你的胃疼");
	}

	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_sisters");
		}
		
		return s_spiritIcon;
	}
	
	public override void OnWeaponHit(Character a_source, Character a_hitCharacter)
	{
		// Passes only for non-null characters that are enemies of the source, when a uniform roll
		// from 0 to 1 is at or below 0.07.
		if(a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && UnityEngine.Random.Range(0.0f, 1.0f) <= CHANCE_TO_SPAWN)
		{
			GameObject gob = null;
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailBirth);
			
			// DravalixMath.FiftyFifty picks the prefab. In this handler the fly branch also plays
			// the fly-hurt sound.
			if(DravalixMath.FiftyFifty())
			{
				gob = GameObject.Instantiate(s_flyEgg, a_hitCharacter.collider.bounds.center, Quaternion.identity) as GameObject;
				
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FlyHurt, 0.12f);
			}
			else
			{
				gob = GameObject.Instantiate(s_poisonEgg, a_hitCharacter.collider.bounds.center, Quaternion.identity) as GameObject;
			}
			
			// These overrides apply to the spawned copy, replacing whatever colour, faction and
			// hatch timer the prefab carries.
			gob.renderer.material.SetColor("_Color", Color.white);
			gob.GetComponent<Egg>().EggFaction = 1;
			gob.GetComponent<Egg>().m_hatchTimer = 0.5f;
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EggBreak);
		}
	}
	
	/// <summary>
	/// Same roll and egg setup as OnWeaponHit, for spell hits. Here the fly egg spawns without the
	/// fly-hurt sound.
	/// </summary>
	public override void OnSpellHit(Character a_source, Character a_hitCharacter)
	{
		if(a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && UnityEngine.Random.Range(0.0f, 1.0f) <= CHANCE_TO_SPAWN)
		{
			GameObject gob = null;
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailBirth);
			
			if(DravalixMath.FiftyFifty())
			{
				gob = GameObject.Instantiate(s_flyEgg, a_hitCharacter.collider.bounds.center, Quaternion.identity) as GameObject;
			}
			else
			{
				gob = GameObject.Instantiate(s_poisonEgg, a_hitCharacter.collider.bounds.center, Quaternion.identity) as GameObject;
			}
			
			gob.renderer.material.SetColor("_Color", Color.white);
			gob.GetComponent<Egg>().EggFaction = 1;
			gob.GetComponent<Egg>().m_hatchTimer = 0.5f;
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EggBreak);
		}
	}
}
