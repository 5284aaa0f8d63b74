// Every enemy family: an enemy spawn point of the room (the game's ArchetypeSpawner)
// spawns the family on the floor it first comes up on, and its AI goes for the hero, who walks
// off the start room's exit to the middle of the room and waits there, until it hurts him.
using UnityEngine;
using Xunit;

public class EnemiesTests
{
    [Theory]
    [InlineData(ArchetypeSpawner.Archetype.Fly, 1)]
    [InlineData(ArchetypeSpawner.Archetype.Worm, 1)]
    [InlineData(ArchetypeSpawner.Archetype.Suicide, 1)]
    [InlineData(ArchetypeSpawner.Archetype.GruntMage, 1)]
    [InlineData(ArchetypeSpawner.Archetype.DemonPot, 2)]
    [InlineData(ArchetypeSpawner.Archetype.Stalker, 3)]
    [InlineData(ArchetypeSpawner.Archetype.Brute, 4)]
    [InlineData(ArchetypeSpawner.Archetype.Alchemist, 5)]
    public void AnEnemyFamilySpawnsAndHurtsTheHero(ArchetypeSpawner.Archetype a_family, int a_floor)
    {
        GameManager manager = Play.StartRun();
        Module room = manager.Level.CurrentModule;
        Player hero = Play.Hero();
        // A large pool keeps the hero alive through the long wait below.
        hero.MaxHealth = 1000;
        hero.CurrentHealth = 1000;
        Play.WalkTo(0.0f);
        // The point is set 15 units to one side of the hero and 2 units up.
        GameObject point = Prefabs.EnemySpawnPoint(room.GeometryInstance, new Vector3(15.0f, 2.0f, 0.0f), a_family);
        // One frame lets the new spawner run its own setup before it is used.
        Play.Frames(1);
        point.GetComponent<ArchetypeSpawner>().SpawnEnemy(room, a_floor, 1.0f);
        // The room counts exactly the one spawned enemy.
        Assert.Equal(1, room.EnemyCount);
        // The family name goes in the message so a failing case is easy to spot.
        Assert.True(Play.Until(() => hero.CurrentHealth < 1000, 1200), a_family + " did not hurt the hero");
    }

    // The lightning alchemist's storm strikes for a second, then is gone
    [Fact]
    public void TheLightningAlchemistsStormPasses()
    {
        GameManager manager = Play.StartRun();
        Player hero = Play.Hero();
        hero.MaxHealth = 1000;
        hero.CurrentHealth = 1000;
        GameObject alchemist = Object.Instantiate(Resources.Load("Characters/Enemies/LightningAlchemist"), hero.transform.position + Vector3.right * 10.0f, Quaternion.identity) as GameObject;
        // An instantiated enemy is not counted by the room until it is handed to it here.
        manager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(alchemist);
        GameObject storm = alchemist.GetComponent<LightningAlchemist>().m_damageZone;
        Assert.True(Play.Until(() => storm.activeSelf, 1200));
        // Once shown, the storm must be gone within the short wait.
        Assert.True(Play.Until(() => !storm.activeSelf, 90));
    }
}
