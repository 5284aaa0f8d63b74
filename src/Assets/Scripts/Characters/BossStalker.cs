using UnityEngine;

public class BossStalker : Stalker
{
    // Set by StalkerBossEvent from the room's markers
    public Vector3[] OmniDashEyePositions;
    public Vector3[] OmniDashPositions;
    public Vector3[] ShieldStalkerSpawns;

    protected override void Start()
    {
        base.Start();
        m_isBoss = true;
    }
}
