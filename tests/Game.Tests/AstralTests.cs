// The late bosses in their rooms ("BossRooms/Level_N", which the astral
// floor's boss rooms hold too), each met in a run, landing a blow on the hero, and beaten by the
// hero's moves driven by keys.
using UnityEngine;
using Xunit;

public class AstralTests
{
    // The brute brothers lock their room and show their bar, throw rocks at the hero and fall to
    // the hero's sword; the barrier goes, the chest drops and the level exit shows
    [Fact]
    public void TheBruteBrothersFallToTheHerosSword()
    {
        Module room = EnterLockedRoom("Level_8/BruteBoss", 400);
        Assert.True(Play.HitWhileWaiting());
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed()));
        AssertRoomEnded(room);
        Assert.False(Play.Manager.GUI.ActiveBossBar);
        // Null means no child of that name is left under the room's geometry, so the barrier was
        // removed.
        Assert.Null(room.GeometryInstance.transform.FindChild("FinishBarrier"));
    }

    // The brute king punishes the platforms, hitting the hero who waits under the edge of one,
    // and falls to the hero's sword; the pads show and his loot drops
    [Fact]
    public void TheBruteKingFallsToTheHerosSword()
    {
        Play.StartRun();
        Module room = Play.EnterBossRoom("Level_7/BruteKing", 100000, 100);
        // Unlike EnterLockedRoom, only that the room cannot be left is asserted here, not
        // ForceLock or the boss bar.
        Assert.False(room.RoomChangeAllowed());
        // Three units past the platform's x puts the hero under the edge of one, where the king's
        // blow is to land.
        Play.WalkTo(Prefabs.BRUTE_KING_PLATFORM_X + 3.0f);
        // Waits up to 2400 here; the brothers' test relies on the default.
        Assert.True(Play.HitWhileWaiting(2400));
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed()));
        AssertRoomEnded(room);
    }

    // The stalker locks its room and comes dashing at the hero (who blocks the dash: in the
    // stand-in, characters do not pass through each other) and falls to the hero's sword; the
    // barrier goes, the chest drops and the level exit shows
    [Fact]
    public void TheStalkerFallsToTheHerosSword()
    {
        Module room = EnterLockedRoom("Level_8/BossStalker", 100);
        Player hero = Play.Hero();
        BossStalker stalker = Object.FindObjectOfType<BossStalker>();
        // Counts only a dash aimed at the hero: Forward as an int must equal the sign of the
        // hero's x offset from the stalker.
        Assert.True(Play.Until(() => stalker.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_DashAttack && (int)stalker.Forward == System.Math.Sign(hero.transform.position.x - stalker.transform.position.x)));
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed()));
        AssertRoomEnded(room);
    }

    // A run's way into a late boss's room (under Modules/BossRooms), the hero strong with a weapon
    // of a_damage; the room locks and the boss bar shows
    private static Module EnterLockedRoom(string a_file, int a_damage)
    {
        Play.StartRun();
        Module room = Play.EnterBossRoom(a_file, 100000, a_damage);
        Assert.True(room.ForceLock);
        Assert.True(Play.Manager.GUI.ActiveBossBar);
        return room;
    }

    // The end of a late boss's room: it is open, its chest dropped and its level exit shown
    private static void AssertRoomEnded(Module a_room)
    {
        Assert.False(a_room.ForceLock);
        Assert.NotNull(Object.FindObjectOfType<BossChest>());
        Assert.True(Play.FloorExit(Direction.DIRECTION_Special, ExitPoints.TransitionType.TRANSITION_Level).gameObject.activeInHierarchy);
    }
}
