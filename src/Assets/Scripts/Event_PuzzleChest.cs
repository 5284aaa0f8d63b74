/*
 * Reward chest for a puzzle event: on its first dispense it runs the base dispense and then drops
 * the aspect named by m_puzzleType. Unlike the other chests in these files, it does not override
 * LoadLoot, so the base LoadLoot stays in effect.
 */
using UnityEngine;

public class Event_PuzzleChest : Chest
{
	/// <summary>
	/// Chooses which aspect the chest drops; a type with no case below drops nothing beyond the
	/// base dispense.
	/// </summary>
	public Aspect.AspectType m_puzzleType;

	public Event_PuzzleChest() {}
	
	protected override void DispenseLoot() {
		// Skipped once m_dispensedLoot is set, so the aspect is not dropped again.
		if (!m_dispensedLoot)
		{
			base.DispenseLoot();

			// Agni, Fortuna, GranBwa and Hachiman spawn two units above the chest; every other
			// listed aspect spawns one unit above it.
			switch(m_puzzleType)
			{
			case Aspect.AspectType.ASPECT_Agni:
				LootManager.GetAgni(transform.position + Vector3.up * 2.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Fortuna:
				LootManager.GetFortuna(transform.position + Vector3.up * 2.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_GranBwa:
				LootManager.GetGranBwa(transform.position + Vector3.up * 2.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Hachiman:
				LootManager.GetHachiman(transform.position + Vector3.up * 2.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Hermes:
				LootManager.GetHermes(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Itzli:
				LootManager.GetItzli(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Kali:
				LootManager.GetKali(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Kamoho:
				LootManager.GetKamoho(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Loki:
				LootManager.GetLoki(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Lyssa:
				LootManager.GetLyssa(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Raijin:
				LootManager.GetRaijin(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Serket:
				LootManager.GetSerket(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Shamash:
				LootManager.GetShamash(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Shiva:
				LootManager.GetShiva(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Skadi:
				LootManager.GetSkadi(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Tiamat:
				LootManager.GetTiamat(transform.position + Vector3.up * 1.0f, false, false);
				break;
			case Aspect.AspectType.ASPECT_Zephyrus:
				LootManager.GetZephyrus(transform.position + Vector3.up * 1.0f, false, false);
				break;
			}
		}
	}
}
