// Issue 19 (second half): the late bosses in their rooms ("BossRooms/Level_N", the astral floor's
// boss rooms), each met in a run, hitting the hero, and beaten by the hero's moves driven by keys.
using System.Linq;
using UnityEngine;
using Xunit;

public class AstralTests
{
    // The brute brothers lock their room and show their bar, throw rocks at the hero and fall to
    // the hero's sword; the barrier goes, the chest drops and the level exit shows
    [Fact]
    public void TheBruteBrothersFallToTheHerosSword()
    {
        GameManager manager = Play.StartRun();
        Module room = Play.EnterBeyondStart("Modules/BossRooms/Level_8/BruteBoss", Module.ModuleType.MODULE_BossLevelEight);
        Assert.True(room.ForceLock);
        Assert.True(manager.GUI.ActiveBossBar);
        Play.StrongHero(400);
        bool hurt;
        Assert.True(Play.Fight(() => Object.FindObjectsOfType<BossBrute>().FirstOrDefault(a_brute => a_brute.CurrentHealth > 0), out hurt));
        Assert.True(hurt);
        Assert.True(Play.Until(() => room.RoomChangeAllowed(), 300));
        Assert.False(room.ForceLock);
        Assert.False(manager.GUI.ActiveBossBar);
        Assert.NotNull(Object.FindObjectOfType<BossChest>());
        Assert.Null(room.GeometryInstance.transform.FindChild("FinishBarrier"));
        Assert.True(Play.FloorExit(Direction.DIRECTION_Special, ExitPoints.TransitionType.TRANSITION_Level).gameObject.activeInHierarchy);
    }
}
