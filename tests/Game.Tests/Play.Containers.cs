// Test helper of the Containers area: walks the hero into a room (beyond the start room) whose
// one container spawn point holds the given container for sure.
using UnityEngine;
using Xunit;

public static partial class Play
{
    public static Module EnterRoomHolding(string a_container)
    {
        GameObject room = Prefabs.Room("Room_" + a_container, "B", false);
        Prefabs.ContainerSpawnPoint(room, Prefabs.CONTAINER_X[2], 2.0f, a_container, 1.0f);
        Host.RegisterResource("Modules/Tests/" + a_container, room);
        return EnterBeyondStart("Modules/Tests/" + a_container, Module.ModuleType.MODULE_IntersectionBack);
    }

    // Walks to the room's bonus altar and presses melee there; the bonus room once it plays
    public static Module UseBonusAltar()
    {
        Module from = Level.CurrentModule;
        WalkTo(from.BonusRoomExit.transform.position.x);
        Assert.True(TapUntil(KeyCode.Y, () => Hero().StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_RoomTransition));
        Assert.True(Until(() => Level.CurrentModule != from && Manager.State == GameManager.GameState.STATE_Active, 600), "the altar did not lead on");
        return Level.CurrentModule;
    }
}
