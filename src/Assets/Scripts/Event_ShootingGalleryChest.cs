/*
 * Shooting gallery chest whose loot depends on the rank set through Rank; Start resets the rank to
 * none after the base start.
 */
using UnityEngine;

public class Event_ShootingGalleryChest : Chest
{
	public enum ChestRank {
		RANK_None	= 0,

		/// <summary>
		/// Gold shares the value 0 with RANK_None, so a gold chest takes the RANK_None case.
		/// </summary>
		RANK_Gold	= 0,
		RANK_Silver = 1,
		RANK_Bronze = 2,
		RANK_Max
	}

	private ChestRank m_chestRank;

	public Event_ShootingGalleryChest() {}

	protected override void Start() {
		base.Start();
		m_chestRank = ChestRank.RANK_None;
	}

	protected override void LoadLoot() {

	}

	protected override void DispenseLoot() {
		if (!m_dispensedLoot)
		{
			base.DispenseLoot();

			// None or Gold gives a tier III stat, Silver a tier II stat and Bronze 25 influence;
			// RANK_Max gives nothing.
			switch(m_chestRank) {
			case ChestRank.RANK_None:
				LootManager.GetTierIIIStat(transform.position + Vector3.up * 2.0f);
				break;
			case ChestRank.RANK_Silver:
				LootManager.GetTierIIStat(transform.position + Vector3.up * 2.0f);
				break;
			case ChestRank.RANK_Bronze:
				LootManager.GetInfluence(transform.position + Vector3.up * 2.0f, 25);
				break;
			}
		}
	}

	public ChestRank Rank {
		get {
			return m_chestRank;
		}
		set {
			m_chestRank = value;
		}
	}
}
