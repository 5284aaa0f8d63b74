using UnityEngine;
using Xunit;

// The rules of the base class Character that the heroes and enemies stand on
public class CharacterTests
{
    // Armour takes a hit before health; healing stops at the total; a hit past health kills
    [Fact]
    public void ArmourTakesTheHitFirstAndHealingStopsAtTheTotal()
    {
        Play.StartRun();
        Player hero = Play.Hero();
        int max = hero.GetTotalMaxHealth();
        hero.AdjustArmoredHealth(50);
        // The 50 armour absorbs 50 of the 75, leaving 25 to come off health.
        hero.AdjustHealth(-75);
        Assert.Equal(0, hero.CurrentArmorHealth);
        Assert.Equal(max - 25, hero.CurrentHealth);
        hero.AdjustHealth(1000);
        Assert.Equal(max, hero.CurrentHealth);
        Grunt grunt = Play.SpawnGrunt(10.0f, false);
        // One past its health: health stops at 0 rather than going to -1.
        grunt.AdjustHealth(-grunt.CurrentHealth - 1);
        Assert.Equal(0, grunt.CurrentHealth);
        Assert.True(grunt.PendingDeath);
    }

    // A slow lasts the time it was given, and a longer one is not cut short by a shorter one
    [Fact]
    public void ASlowWearsOffAfterItsTime()
    {
        Play.StartRun();
        Grunt grunt = Play.SpawnGrunt(10.0f, false);
        grunt.GiveSlowEffect(0.5f, 1.0f, false, false);
        // The shorter slow, given second, must not replace the longer one.
        grunt.GiveSlowEffect(0.5f, 0.2f, false, false);
        Play.Frames(30);
        Assert.True(grunt.IsSlow);
        Play.Frames(40);
        Assert.False(grunt.IsSlow);
    }
}
