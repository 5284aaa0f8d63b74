/*
 * Overrides the special-move check so that DravalixMath.OneIn(5) decides it on every action
 * choice.
 */
using UnityEngine;

public class AI_BossGilgamesh : AI_BossPlayer
{
	protected override bool CheckDoSpecial()
	{
		return DravalixMath.OneIn(5);
	}
}
