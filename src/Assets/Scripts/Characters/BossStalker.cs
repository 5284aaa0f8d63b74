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

    // The stalker shows off no entrance: the boss bar's intro hands the fight over at once
    public override void CinematicDoneMessage(System.Action a_callbackFunction)
    {
        base.CinematicDoneMessage(a_callbackFunction);
        a_callbackFunction();
    }
}
