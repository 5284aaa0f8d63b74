/*
 * Treasure room chest that, on its first dispense, runs the base dispense and drops treasure loot
 * for the current level number two units above itself.
 */
using UnityEngine;

public class TreasureRoomChest : Chest
{
	public TreasureRoomChest() {}
	
	protected override void LoadLoot() {
	}
	
	protected override void DispenseLoot() {
		if (!m_dispensedLoot)
		{
			base.DispenseLoot();
			
			LootManager.GetTreasureRoomLoot(m_gameManager.LevelNum, transform.position + Vector3.up * 2.0f);
		}
	}
}
