/*
 * A chest that, on its first dispense, runs the base dispense and then drops an aspect two units
 * above itself.
 */
using UnityEngine;

public class BossChest : Chest
{
	public BossChest() {}

	protected override void LoadLoot() {

	}

	protected override void DispenseLoot() {
		if (!m_dispensedLoot)
		{
			base.DispenseLoot();

			LootManager.GetAspect(transform.position + Vector3.up * 2.0f, false, false);
		}
	}
}
