/*
 * Extension methods on BossType that map each of seven story bosses to its unlock entry and to the
 * colour used for its name title.
 */
using UnityEngine;
using System;

public static class BossTypeExtension
{
	//******************
	//*
	//* ConvertToUnlockType
	//* Given a boss type it returns the unlock type
	
	public static UnlockType ConvertToUnlockType(this BossType a_type)
	{
		switch (a_type)
		{
		case BossType.BOSS_Memnon:
			return UnlockType.UNLOCK_Memnon;
		case BossType.BOSS_Theseus:
			return UnlockType.UNLOCK_Theseus;
		case BossType.BOSS_Gilgamesh:
			return UnlockType.UNLOCK_Gilgamesh;
		case BossType.BOSS_Chulainn:
			return UnlockType.UNLOCK_Chulainn;
		case BossType.BOSS_Ghat:
			return UnlockType.UNLOCK_Ghat;
		case BossType.BOSS_Midas:
			return UnlockType.UNLOCK_Midas;
		case BossType.BOSS_Hanuman:
			return UnlockType.UNLOCK_Hanuman;
		default:
			// Any boss outside the seven listed, including the invalid value, throws with the type
			// in the message, so callers may pass only these.
			throw(new Exception("No unlock conversion type available for: " + a_type));
		}
	}
	
	//******************
	//*
	//* TitleColor
	//* Returns the correct color associated with the boss types name
	
	public static Color TitleColor(this BossType a_type)
	{
		// Colours are RGBA with components from 0 to 1; any unlisted boss falls back to white, the
		// same value Hanuman gets explicitly.
		switch (a_type)
		{
		case BossType.BOSS_Memnon:
			return(new Color(1, 0.53f, 0, 1));
		case BossType.BOSS_Theseus:
			return(new Color(1, 0.227f, 0.902f, 1));
		case BossType.BOSS_Gilgamesh:
			return(new Color(0.369f, 0.286f, 1, 1));
		case BossType.BOSS_Chulainn:
			return(new Color(1, 0, 1, 1));
		case BossType.BOSS_Ghat:
			return(new Color(0.278f, 0.847f, 0.588f, 1));
		case BossType.BOSS_Midas:
			return(new Color(1, 0.933f, 0, 1));
		case BossType.BOSS_Hanuman:
			return(new Color(1, 1, 1, 1));
		default:
			return(Color.white);
		}
	}
}
