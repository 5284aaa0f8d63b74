/*
 * A chest that, on its first dispense, runs the base dispense and then drops a stat for the
 * current level number two units above itself.
 */
using UnityEngine;

public class Event_ProveYourStrengthChest : Chest
{
	public Event_ProveYourStrengthChest() {}

	protected override void LoadLoot() {

	}

	protected override void DispenseLoot() {
		if (!m_dispensedLoot)
		{
			base.DispenseLoot();

			LootManager.GetStat(m_gameManager.LevelNum, transform.position + Vector3.up * 2.0f);
		}
	}
}
