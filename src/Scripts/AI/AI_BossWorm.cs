using UnityEngine;

public class AI_BossWorm : AI_Worm
{
}
