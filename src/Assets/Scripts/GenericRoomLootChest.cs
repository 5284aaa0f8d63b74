/*
 * A chest that, on its first dispense, runs the base dispense and then drops room loot two units
 * above itself.
 */
using UnityEngine;

public class GenericRoomLootChest : Chest
{
	public GenericRoomLootChest() {}

	protected override void LoadLoot() {

	}
	

	protected override void DispenseLoot() {
		if (!m_dispensedLoot)
		{
			base.DispenseLoot();

			LootManager.GetRoomLoot(transform.position + Vector3.up * 2.0f);
		}
	}
}
