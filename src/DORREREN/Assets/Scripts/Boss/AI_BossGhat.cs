/*
 * Boss AI variant whose only change is deciding the special move by calling DravalixMath.OneIn(5).
 */
using UnityEngine;

public class AI_BossGhat : AI_BossPlayer 
{
    protected override bool CheckDoSpecial()
    {
        return DravalixMath.OneIn(5);
    }
}
