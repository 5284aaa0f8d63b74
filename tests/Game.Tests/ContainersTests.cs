using System.Linq;
using UnityEngine;
using Xunit;

public class ContainersTests
{
    // Midas (whose luck makes every pot give) swings at a pot the room's spawn point set
    // on the floor: it breaks into its loot and the run counts it
    [Fact]
    public void APotBreaksIntoItsLoot()
    {
        Play.StartLootRun(5);
        Play.EnterRoomHolding("Pot");
        Pot pot = Object.FindObjectOfType<Pot>();
        // The pot stands on the floor: its root's height is 0 to two decimal places.
        Assert.Equal(0.0f, pot.transform.root.position.y, 2);
        // Counted before the swing, so any pickup the broken pot drops shows as a rise.
        int pickups = Play.CountPickups();
        // The hero stops two units off the pot's x, which the swings below rely on reaching it
        // from.
        Play.WalkTo(pot.transform.position.x + 2.0f);
        // A destroyed Unity object compares equal to null, so this waits until the pot is gone.
        Assert.True(Play.PressUntil(KeyCode.Y, () => pot == null));
        Assert.True(Play.Until(() => Play.CountPickups() > pickups, 30));
        // The stat comes back as text; exactly one pot is counted.
        Assert.Equal("1", GameStats.GetPotsDestroyed(0));
    }

    // What the spawn points picked stays with the room: back in it, the pot left standing is
    // there again and the broken one is not rolled anew
    [Fact]
    public void ARoomKeepsItsContainersButNotItsBrokenPots()
    {
        Play.StartRun();
        Play.EnterRoomHolding("Pot", "Pot");
        // Sorted by x so that index 0 and index 1 name the same pots on every run.
        Pot[] pots = Object.FindObjectsOfType<Pot>().OrderBy(a_pot => a_pot.transform.position.x).ToArray();
        Play.WalkTo(pots[1].transform.position.x + 2.0f);
        Assert.True(Play.PressUntil(KeyCode.Y, () => pots[1] == null));
        Play.GoThrough(Direction.DIRECTION_Back);
        // Leaving the room deactivates its objects without destroying them, so the reference still
        // holds.
        Assert.False(pots[0].gameObject.activeInHierarchy);
        Play.GoThrough(Direction.DIRECTION_Forward);
        // Only the same standing pot is found: the broken one is not rolled again and no new one
        // appears.
        Assert.Equal(new[] { pots[0] }, Object.FindObjectsOfType<Pot>());
        Assert.True(pots[0].gameObject.activeInHierarchy);
    }

    // A plain room's one-way platform lets a hero jumping from under it through, and holds
    // him up once he comes down on it
    [Fact]
    public void AHeroJumpsUpThroughAOneWayPlatformOntoIt()
    {
        Play.StartRun();
        Play.EnterBeyondStart("Modules/E1_B/B_1", Module.ModuleType.MODULE_IntersectionBack);
        Play.ClearRoom();
        Player hero = Play.Hero();
        // Beside what the spawn point over the platform set down there
        Play.WalkTo(Prefabs.PLATFORM_X - 4.0f);
        // A jump starts when the key is down in a physics step
        Host.SetKey(KeyCode.LeftShift, true);
        // Rising past 1 shows that the jump has started before the key is let go.
        Assert.True(Play.Until(() => hero.transform.position.y > 1.0f, 10));
        Host.SetKey(KeyCode.LeftShift, false);
        // Climbing above the platform's top means the hero passed up through it from below.
        Assert.True(Play.Until(() => hero.transform.position.y > Prefabs.PLATFORM_TOP, 60));
        // A hero's jump is a long one
        Assert.True(Play.Until(() => hero.CharacterMovement.Controller.isGrounded, 900));
        // He lands on the platform, not on the floor under it: his height equals its top to one
        // decimal place.
        Assert.Equal(Prefabs.PLATFORM_TOP, hero.transform.position.y, 1);
    }

    // A room chest the spawn point set: the hero presses melee in it, it opens and gives
    // room loot
    [Fact]
    public void ARoomChestFromASpawnPointOpensIntoLoot()
    {
        Play.StartRun();
        Play.EnterRoomHolding("ChestRandom");
        GenericRoomLootChest chest = Object.FindObjectOfType<GenericRoomLootChest>();
        int pickups = Play.CountPickups();
        Play.WalkTo(chest.transform.position.x);
        // Opening has started; the loot only follows after it.
        Assert.True(Play.TapUntil(KeyCode.Y, () => chest.IsOpening()));
        Assert.True(Play.Until(() => Play.CountPickups() > pickups, 120));
    }

    // The spike trap the spawn point set raises its spikes under a hero who stays on it
    [Fact]
    public void ASpikeTrapHurtsTheHeroStandingOnIt()
    {
        Play.StartRun();
        Play.EnterRoomHolding("Spike");
        Player hero = Play.Hero();
        int health = hero.CurrentHealth;
        Play.WalkTo(Prefabs.CONTAINER_X[2]);
        Assert.True(Play.Until(() => hero.CurrentHealth < health, 150));
        // The wait ends at the first loss of health, so this is one hit: 100.
        Assert.Equal(health - 100, hero.CurrentHealth);
        // The spikes stand out of the floor
        Assert.True(Object.FindObjectOfType<Spikes>().collider.bounds.max.y > 0.0f);
    }

    // The altar a spawn point set leads to a bonus room made once for its room and kept;
    // going back in finds the same room, and its healing rain heals only the first time
    [Fact]
    public void ABonusAltarLeadsToAKeptBonusRoom()
    {
        GameManager manager = Play.StartRun();
        Module room = Play.EnterRoomHolding("BonusAltar");
        // The bonus room already exists and is saved under this key before the altar is ever used.
        Module bonus = (Module)room.LoadRoomData("EXITPOINT_SAVED_MODULE");
        Assert.Equal(Module.ModuleType.MODULE_BonusRoom, bonus.Type);
        // Fixes which prefab the saved room builds from; the heal checks below depend on that
        // room.
        bonus.Prefab = Resources.Load("Modules/SpecialRooms/BonusRoom/SecretShop 1") as GameObject;
        Player hero = Play.Hero();
        // Losing 50 first makes the heal visible.
        hero.AdjustHealth(-50);
        Assert.Same(bonus, Play.UseAltar(Play.Level.CurrentModule.BonusRoomExit));
        Assert.Equal(hero.GetTotalMaxHealth(), hero.CurrentHealth);
        Assert.Same(room, Play.UseAltar(ExitPoints.TransitionType.TRANSITION_Return));
        // Back in the room, the hero stands at the altar's x to the whole unit.
        Assert.Equal(room.BonusRoomExit.transform.position.x, hero.transform.position.x, 0);
        hero.AdjustHealth(-50);
        Assert.Same(bonus, Play.UseAltar(Play.Level.CurrentModule.BonusRoomExit));
        // The second visit reuses the kept room instead of making a new one.
        Assert.Same(bonus, room.LoadRoomData("EXITPOINT_SAVED_MODULE"));
        // No heal the second time: health stays at max minus 50.
        Assert.Equal(hero.GetTotalMaxHealth() - 50, hero.CurrentHealth);
    }

    // A wave of Raijin's trial, sweeping the room, hurts the hero it meets and pushes him
    // on the way it goes
    [Fact]
    public void ARaijinWaveHurtsAndPushesTheHero()
    {
        Play.StartRun();
        Play.EnterEventRoom("Raijin");
        Player hero = Play.Hero();
        // 1000 health keeps one hit from killing and makes its size readable.
        hero.MaxHealth = 1000;
        hero.CurrentHealth = 1000;
        float x = hero.transform.position.x;
        Assert.True(Play.Until(() => hero.CurrentHealth < 1000, 300));
        // One wave hit takes 100: 1000 becomes 900.
        Assert.Equal(900, hero.CurrentHealth);
        // The push moves him more than one unit toward lower x within a short wait after the hit.
        Assert.True(Play.Until(() => hero.transform.position.x < x - 1.0f, 30));
    }
}
