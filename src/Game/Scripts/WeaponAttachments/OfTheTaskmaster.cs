/*
 * Gives the wielder a chance to turn a hostile Fly or SpitFly onto its side whenever the wielder's
 * weapon or spell hits one. OnWeaponHit and OnSpellHit run the same steps in the same order: a
 * null check, a type check, a random roll, an enemy check, and then the conversion. The conversion
 * changes the character's faction, minimap icon, difficulty level, material colours and AI target,
 * removes any Fire child, retags the character and has the current level module recount its
 * enemies. The constructor sets type, suffix placement, colours and a spirit icon that is loaded
 * once and then reused.
 */
using UnityEngine;
/*
 *************************************************
 * WeaponAttachment::THETASKMASTER
 * Chance to tame flies hit with weapon or spell
 *************************************************
 */
public class OfTheTaskmaster : WeaponAttachment 
{
	//CONSTANTS
	private const float CHANCE_TO_CONVERT	= 0.1f;

	/// <summary>
	/// Shared by every instance: the first constructor call loads it from Resources and later
	/// instances reuse the same texture.
	/// </summary>
	private static Texture2D s_spiritIcon;

	public OfTheTaskmaster()
	{
		m_type = AttachmentType.ATTACHMENT_TheTaskmaster;
		// Only a default, since weapons such as ItzliDagger and KeySword overwrite Fix when they
		// attach a pair.
		m_fix = AttachmentFix.FIX_Suf;
		m_innerColor = new Color(1, 0, 0.5f);
		m_outerColor = new Color(0.3f, 0.3f, 0.3f);
		if( s_spiritIcon == null )
		{
			s_spiritIcon = Resources.Load<Texture2D>( "SpiritIcons/spirit_taskmaster" );
		}
		m_spiritIcon = s_spiritIcon;
	}
		
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetPrefix()
	{ 
		return Localize.String("工头");
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetSuffix()
	{ 
		return Localize.String("工头");
	}
	
	/// <summary>
	/// Description of attachment
	/// </summary>
	public override string GetDescription()
	{
		return Localize.String("武器或法术命中时有几率转化苍蝇为你战斗。");
	}

	public override string GetShortDescription()
	{
		return Localize.String("驯服苍蝇");
	}

	/// <summary>
	/// Player weapon has hit enemy
	/// </summary>
	public override void OnWeaponHit(Character a_source, Character a_hitCharacter)
	{
		if( a_hitCharacter != null )
		{
			if( a_hitCharacter is Fly || a_hitCharacter is SpitFly ) 
			{
				// With float arguments Random.Range includes both ends, so any roll of 0.1 or less
				// converts, about one hit in ten; for example 0.07 converts and 0.42 does not.
				if( Random.Range(0.0f, 1.0f) <= CHANCE_TO_CONVERT )
				{
					// The roll happens before this check, so a fly that is already friendly still
					// takes a roll but is left unchanged.
					if( FactionManager.IsEnemy(a_source, a_hitCharacter) )
					{
						// The fly becomes faction 1, and the lines that follow bring its icon,
						// stats and look in line with that change.
						a_hitCharacter.Faction = 1; 
						a_hitCharacter.MapIcon.GetComponent<MinimapIcon>().Type = MinimapIcon.IconType.ICON_Ally;
						(a_hitCharacter as Enemy).DifficultyLevel = 8;
						ParticleManager.SpawnItemPoofParticle(a_hitCharacter.collider.bounds.center); 
						a_hitCharacter.transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", Color.white); 
						a_hitCharacter.transform.FindChild("Renderer").renderer.material.SetColor("_SecondaryColor", Color.white); 
						a_hitCharacter.transform.FindChild("Renderer").renderer.material.SetColor("_OutlineColor", new Color(0.0f, 0.5803922f, 0.0f));
						// Drops the target the fly picked while it was hostile.
						a_hitCharacter.GetComponent<EnemyAI>().ClearTarget();
						// Both removals reach their objects through the Fire component, so
						// FX_Firefly, a child of Fire's parent, has to be destroyed first, while
						// Fire is still there to find it.
						if (a_hitCharacter.GetComponentInChildren<Fire>() != null)
						{
							Object.Destroy(a_hitCharacter.GetComponentInChildren<Fire>().transform.parent.FindChild("FX_Firefly").gameObject);
							Object.Destroy(a_hitCharacter.GetComponentInChildren<Fire>().gameObject);
						}
						// The tag changes before the module recounts, so the recount already sees
						// the new tag.
						a_hitCharacter.tag = "CleanUp";
						GameObject.FindWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule.UpdateCurrentEnemyRoomCount();
					}
				}
			}
		}
	}

	/// <summary>
	/// Player spell has hit enemy
	/// </summary>
	public override void OnSpellHit(Character a_source, Character a_hitCharacter)
	{
		// Repeats the weapon-hit conversion step for step, so a change to one handler should also
		// be made in the other.
		if( a_hitCharacter != null )
		{
			if( a_hitCharacter is Fly || a_hitCharacter is SpitFly ) 
			{
				if( Random.Range(0.0f, 1.0f) <= CHANCE_TO_CONVERT )
				{
					if( FactionManager.IsEnemy(a_source, a_hitCharacter) )
					{
						a_hitCharacter.Faction = 1; 
						a_hitCharacter.MapIcon.GetComponent<MinimapIcon>().Type = MinimapIcon.IconType.ICON_Ally;
						(a_hitCharacter as Enemy).DifficultyLevel = 8;
						ParticleManager.SpawnItemPoofParticle(a_hitCharacter.collider.bounds.center); 
						a_hitCharacter.transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", Color.white); 
						a_hitCharacter.transform.FindChild("Renderer").renderer.material.SetColor("_SecondaryColor", Color.white); 
						a_hitCharacter.transform.FindChild("Renderer").renderer.material.SetColor("_OutlineColor", new Color(0.0f, 0.5803922f, 0.0f));
						a_hitCharacter.GetComponent<EnemyAI>().ClearTarget();
						if (a_hitCharacter.GetComponentInChildren<Fire>() != null)
						{
							Object.Destroy(a_hitCharacter.GetComponentInChildren<Fire>().transform.parent.FindChild("FX_Firefly").gameObject);
							Object.Destroy(a_hitCharacter.GetComponentInChildren<Fire>().gameObject);
						}
						a_hitCharacter.tag = "CleanUp";
						GameObject.FindWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule.UpdateCurrentEnemyRoomCount();
					}
				}
			}
		}
	} 
}
