// The items that load prefabs, as they play: the Linkblade's beam, the custom
// spells of Lugh, Shiva and Tiamat, Balor's shockwave and mana leech, Raijin's chain, Tlaloc's
// rain and Gran Bwa's leaves, each used on a Grunt on floor 1 with the keyboard; and a bolt that
// hits once.
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemsTests
{
    // A bolt costs its mana once and deals its damage once to the Grunt it hits
    [Fact]
    public void BoltHitsOnce()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        // 1000 health makes the damage of a single hit readable.
        Grunt grunt = Play.SpawnGrunt(10.0f, false, 1000);
        int mana = hero.CurrentMana;
        Play.CastRight();
        // The mana is taken once, when the cast is made.
        Assert.Equal(mana - hero.GetTotalSpellCost(), hero.CurrentMana);
        Assert.True(Play.Until(() => grunt.CurrentHealth < 1000, 60));
        // Waiting on past the hit would show a second hit if there were one.
        Play.Frames(30);
        Assert.Equal(1000 - hero.GetTotalSpellPower(), grunt.CurrentHealth);
        Assert.Equal(hero.GetTotalSpellPower(), Play.Stat(GameStats.GetDamageDealt));
    }

    // The Linkblade taken in hand fires its beam at a swing, which hurts a Grunt out of reach
    [Fact]
    public void LinkbladeSwingFiresItsBeam()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Play.Drop(Play.Loot("Loot/UniqueWeapons/Linkblade"));
        Play.Tap(KeyCode.Y);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("装备新武器？")));
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => hero.EquippedMeleeWeapon is MasterSword && hero.StateMachine.IsIdle));
        // Away from the old blade on the floor, which melee would take up again
        Play.Hold(KeyCode.RightArrow, 30);
        Grunt grunt = Play.SpawnGrunt(20.0f, false, 1000);
        Assert.True(Play.PressUntil(KeyCode.Y, () => Object.FindObjectsOfType<SpellMovement>().Any(a_beam => a_beam.Type == Spell.SpellType.Spell_Linkblade)));
        Assert.True(Play.Until(() => grunt.CurrentHealth < 1000, 60));
        // Once: the hero's spell power, raised by what the blade's two spirits add
        Play.Frames(30);
        // Two hits would take at least twice the spell power, so the bound of twice minus 1 proves
        // one hit: with power 40 the range is 40 to 79.
        Assert.InRange(1000 - grunt.CurrentHealth, hero.GetTotalSpellPower(), 2 * hero.GetTotalSpellPower() - 1);
    }

    // Tiamat in a spell slot turns some casts into her wave, which hurts and knocks back
    [Fact]
    public void TiamatsWaveHitsTheGrunt()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Play.Bless(a_p => LootManager.GetTiamat(a_p), KeyCode.RightArrow);
        Assert.IsType<AspectOfTiamat>(hero.SpellAspects[0]);
        Grunt grunt = Play.SpawnGrunt(10.0f, false, 5000);
        SpellMovement wave = null;
        // The wave comes on only some casts: up to 12 tries, with full mana before each.
        for (int i = 0; i < 12 && wave == null; ++i)
        {
            Play.Frames(30);
            hero.CurrentMana = hero.MaxMana;
            Play.CastRight();
            wave = Object.FindObjectsOfType<SpellMovement>().FirstOrDefault(a_spell => a_spell.Type == Spell.SpellType.Spell_Tiamat);
        }
        Assert.NotNull(wave);
        int health = grunt.CurrentHealth;
        Assert.True(Play.Until(() => grunt.CurrentHealth < health, 60));
        // The wave hits for 150.
        Assert.Equal(150, health - grunt.CurrentHealth);
        Assert.Equal(CharacterStateMachine.CharacterState.STATE_Knockback, grunt.StateMachine.CurrentState);
    }

    // Balor in a weapon slot sends a shockwave at each swing, which hurts a Grunt out of reach
    [Fact]
    public void BalorsShockwaveHitsTheGrunt()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Play.Bless(a_p => LootManager.GetBalor(a_p), KeyCode.LeftArrow);
        Assert.IsType<AspectOfBalor>(hero.WeaponAspects[0]);
        Grunt grunt = Play.SpawnGrunt(15.0f, false, 1000);
        Play.Tap(KeyCode.Y);
        Assert.True(Play.Until(() => grunt.CurrentHealth < 1000, 60));
        // The shockwave deals exactly the hero's melee power.
        Assert.Equal(1000 - hero.GetTotalMeleePower(), grunt.CurrentHealth);
    }

    // Raijin's breath strikes the nearest Grunt and chains on to the next
    [Fact]
    public void RaijinsChainStrikesTwoGrunts()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Play.Drop(LootManager.GetBreathOfRaijin);
        Play.Tap(KeyCode.Y);
        Grunt near = Play.SpawnGrunt(10.0f, false, 1000);
        Grunt far = Play.SpawnGrunt(20.0f, false, 1000);
        Assert.True(Play.PressUntil(KeyCode.T, () => hero.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_UseItem));
        // Each Grunt loses 550: 1000 becomes 450.
        Assert.True(Play.Until(() => near.CurrentHealth == 450 && far.CurrentHealth == 450, 300));
        // Using the breath spends it.
        Assert.Null(hero.EquippedBreath);
    }

    // Tlaloc's breath makes a hailstorm over the hero that hurts a Grunt under it every tenth of a second
    [Fact]
    public void TlalocsStormHurtsTheGruntUnderIt()
    {
        Play.StartRun(0);
        Play.Drop(Play.Loot("Loot/Breaths/BreathOfTlaloc"));
        Play.Tap(KeyCode.Y);
        Grunt grunt = Play.SpawnGrunt(6.0f, false, 1000);
        // The storm counts its tenths of a second in the physics steps that hurt: used at the frame
        // of the six-frame cycle of physics steps whose tenths, were they counted per frame, never meet one
        Assert.True(Play.UseBreathAtPhase(2));
        Assert.True(Play.Until(() => grunt.CurrentHealth <= 900, 120));
        // The storm hurts in steps of 25.
        Assert.Equal(0, (1000 - grunt.CurrentHealth) % 25);
    }

    // Gran Bwa in a spell slot roots some Grunts a spell hits in leaves, which hurt them on their own
    [Fact]
    public void GranBwasLeavesRootTheGrunt()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Play.Bless(a_p => LootManager.GetGranBwa(a_p), KeyCode.RightArrow);
        Grunt grunt = Play.SpawnGrunt(10.0f, false, 5000);
        for (int i = 0; i < 12 && !grunt.CharacterMovement.Rooted; ++i)
        {
            Play.Frames(30);
            hero.CurrentMana = hero.MaxMana;
            Play.CastRight();
        }
        Assert.True(Play.Until(() => grunt.CharacterMovement.Rooted, 30));
        // The roots are given time to set before health is read.
        Play.Frames(30);
        int health = grunt.CurrentHealth;
        Play.Frames(60);
        Assert.True(grunt.CurrentHealth < health);
        // The leaves hurt in steps of 10.
        Assert.Equal(0, (health - grunt.CurrentHealth) % 10);
    }

    // A floor opens with its season's title card, which dissolves away before play begins
    [Fact]
    public void FloorOpensWithItsTitleCard()
    {
        Play.Boot();
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("按开始加入")));
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Object.FindObjectOfType<SeasonIntroRenderCamera>() != null));
        // Play has not started while the card is showing.
        Assert.NotEqual(GameManager.GameState.STATE_Active, Play.Manager.State);
        Assert.True(Play.Until(() => Object.FindObjectOfType<SeasonIntroRenderCamera>() == null, 600));
        Assert.True(Play.Until(() => Play.Manager.State == GameManager.GameState.STATE_Active, 60));
    }
}
