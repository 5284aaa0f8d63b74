// Job J11 for every enemy family: an enemy spawn point of the room (the game's ArchetypeSpawner)
// spawns the family on the floor it first comes up on, and its AI goes for the hero, who stands
// and waits, until it hurts him.
using UnityEngine;
using Xunit;

public class EnemiesTests
{
    [Theory]
    [InlineData(ArchetypeSpawner.Archetype.Fly, 1)]
    [InlineData(ArchetypeSpawner.Archetype.Worm, 1)]
    [InlineData(ArchetypeSpawner.Archetype.Suicide, 1)]
    public void AnEnemyFamilySpawnsAndHurtsTheHero(ArchetypeSpawner.Archetype a_family, int a_floor)
    {
        GameManager manager = Play.StartRun();
        Module room = manager.Level.CurrentModule;
        Player hero = Play.Hero();
        hero.MaxHealth = 1000;
        hero.CurrentHealth = 1000;
        GameObject point = Prefabs.EnemySpawnPoint(room.GeometryInstance, new Vector3(hero.transform.position.x > 0.0f ? hero.transform.position.x - 15.0f : hero.transform.position.x + 15.0f, 2.0f, 0.0f), a_family);
        Play.Frames(1);
        Assert.NotEqual(0, point.GetComponent<ArchetypeSpawner>().SpawnEnemy(room, a_floor, 1.0f));
        Assert.Equal(1, room.EnemyCount);
        Assert.True(Play.Until(() => hero.CurrentHealth < 1000, 1800), a_family + " did not hurt the hero");
    }
}
