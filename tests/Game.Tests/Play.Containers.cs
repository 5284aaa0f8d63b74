// Test helper of the Containers area: walks the hero into a room beyond the start room whose
// container spawn points hold the given containers for sure (the first at CONTAINER_X[2], the
// others further left); uses a room's bonus altar.
using UnityEngine;

public static partial class Play
{
    public static Module EnterRoomHolding(params string[] a_containers)
    {
        GameObject room = Prefabs.Room("Room_" + a_containers[0], "B", false);
        for (int i = 0; i < a_containers.Length; ++i)
        {
            // Points take CONTAINER_X indices 2, 1 and 0 in turn, so at most three containers fit.
            // A fourth would read index -1.
            Prefabs.ContainerSpawnPoint(room, Prefabs.CONTAINER_X[2 - i], 2.0f, a_containers[i], 1.0f);
        }
        // The room is registered at the path that EnterBeyondStart then loads as the forward
        // room's prefab.
        Host.RegisterResource("Modules/Tests/" + a_containers[0], room);
        return EnterBeyondStart("Modules/Tests/" + a_containers[0], Module.ModuleType.MODULE_IntersectionBack);
    }
}
