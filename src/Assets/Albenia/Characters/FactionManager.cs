/*
	FactionManager.cs

	This is a static-class used to manage friendly-ness, neutrality, and enemy-ness. 
*/

using UnityEngine;

public static class FactionManager {

	public const int NeutralFaction = 0;
	public const int PlayerOneFaction = 1;
	public const int PlayerTwoFaction = 2;
	public const int EnemyFaction = 3;

	/// <summary>
	/// gets the <see cref="Temperment"/> between two factions
	/// </summary>
	/// <returns>
	/// the temperment between two factions.
	/// </returns>
	public static Temperment GetTempermentBetween(int a_sourceFaction, int a_targetFaction) {

		// Neutral is checked before equality, so two neutral factions are Neutral, not Friendly.
		if (a_sourceFaction == NeutralFaction || a_targetFaction == NeutralFaction) {
			return Temperment.TEMPERMENT_Neutral;
		}

		if (a_sourceFaction == a_targetFaction) {
			return Temperment.TEMPERMENT_Friendly;
		}

		// Any two different non-neutral factions are enemies, so PlayerOneFaction (1) and
		// PlayerTwoFaction (2) are enemies, and so are unlisted values such as 7 against 3.
		return Temperment.TEMPERMENT_Enemy;
	}

	/// <summary>
	/// determines whether one faction views another faction as friendly.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the faction is friendly; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='a_sourceFaction'>
	/// source faction.
	/// </param>
	/// <param name='a_targetFaction'>
	/// target faction.
	/// </param>
	public static bool IsFriendly(int a_sourceFaction, int a_targetFaction) {
		return GetTempermentBetween(a_sourceFaction, a_targetFaction) == Temperment.TEMPERMENT_Friendly;
	}

	/// <summary>
	/// determines whether one faction views another faction as neutral.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the faction is neutral; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='a_sourceFaction'>
	/// source faction.
	/// </param>
	/// <param name='a_targetFaction'>
	/// target faction.
	/// </param>
	public static bool IsNeutral(int a_sourceFaction, int a_targetFaction) {
		return GetTempermentBetween(a_sourceFaction, a_targetFaction) == Temperment.TEMPERMENT_Neutral;
	}

	/// <summary>
	/// determines whether one faction views another faction as an enemy.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the faction is an enemy; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='a_sourceFaction'>
	/// source faction.
	/// </param>
	/// <param name='a_targetFaction'>
	/// target faction.
	/// </param>
	public static bool IsEnemy(int a_sourceFaction, int a_targetFaction) {
		return GetTempermentBetween(a_sourceFaction, a_targetFaction) == Temperment.TEMPERMENT_Enemy;
	}

	/// <summary>
	/// Determines whether one character views another character as enemy.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the character is an enemy; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='a_sourceCharacter'>
	/// Source character.
	/// </param>
	/// <param name='a_targetCharacter'>
	/// Target character.
	/// </param>
	public static bool IsEnemy(Character a_sourceCharacter, Character a_targetCharacter) {

		// A null on either side counts as an enemy.
		if (a_sourceCharacter == null || a_targetCharacter == null) {
			return true;
		}

		// A character is never its own enemy, even when confused, because this check comes before
		// the confusion check.
		if (a_sourceCharacter == a_targetCharacter) {
			return false;
		}

		// A confused source treats every other character as an enemy, whatever its faction.
		if (a_sourceCharacter.IsConfused) {
			return true;
		}

		return IsEnemy(a_sourceCharacter.Faction, a_targetCharacter.Faction);
	}

	/// <summary>
	/// Used to determine the temperment between two factions.
	/// </summary>
	public enum Temperment {
		TEMPERMENT_Enemy,
		TEMPERMENT_Neutral,
		TEMPERMENT_Friendly
	};
}
