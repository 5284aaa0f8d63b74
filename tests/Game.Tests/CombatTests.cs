// Melee and movement, and spells: a hero on floor 1 against a Grunt, driven with
// the keyboard's default bindings (arrows, Y melee, Z launch, LeftShift jump, W/R dash, A parry,
// V spell stance).
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    private const CharacterStateMachine.CharacterState SWING = CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack;
    private const CharacterStateMachine.CharacterState WIND_UP = CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack;

    // The five-swing combo takes from a Grunt's health exactly what the run counts as dealt,
    // and the fifth swing knocks it back
    [Fact]
    public void ComboLowersGruntHealthByTheDamageDealt()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Grunt grunt = Play.SpawnGrunt(4.0f, false, 1000);
        // Read before the combo so only its damage is compared.
        int dealt = Play.Stat(GameStats.GetDamageDealt);
        for (int i = 0; i < 5; ++i)
        {
            Play.Tap(KeyCode.Y);
            Play.Frames(20);
        }
        Assert.Equal(5, hero.StateMachine.CurrentComboNum);
        Assert.Equal(CharacterStateMachine.CharacterState.STATE_Knockback, grunt.StateMachine.CurrentState);
        Assert.Equal(1000 - grunt.CurrentHealth, Play.Stat(GameStats.GetDamageDealt) - dealt);
        // Each swing adds half the weapon's damage to the one before: 50, 75, 100, 125, 150
        Assert.Equal(500, 1000 - grunt.CurrentHealth);
        // The fifth swing's 150 is the run's highest single hit; the five sum to 500.
        Assert.Equal(150, Play.Stat(GameStats.GetHighestDamage));
    }

    // The power swing knocks a steady Grunt away, but launches it only once the combo staggered it
    [Fact]
    public void PowerSwingLaunchesOnlyAStaggeredGrunt()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Grunt grunt = Play.SpawnGrunt(4.0f, false, 1000);
        Play.Tap(KeyCode.Z);
        Assert.True(Play.Until(() => grunt.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Knockback, 30));
        // Knocked back but not launched: this grunt was not staggered.
        Assert.False(grunt.WasLaunched);

        // Once both have landed and the hero is idle, the grunt is put back 4 units in front of
        // him.
        Assert.True(Play.Until(() => grunt.CharacterMovement.Controller.isGrounded && hero.StateMachine.IsIdle, 900));
        grunt.transform.position = hero.transform.position + Vector3.right * 4.0f;
        // Four swings only: the fifth would knock it back, as the combo test shows.
        for (int i = 0; i < 4; ++i)
        {
            Play.Tap(KeyCode.Y);
            Play.Frames(20);
        }
        Assert.True(grunt.IsStaggered);
        Play.Frames(30);
        Play.Tap(KeyCode.Z);
        Assert.True(Play.Until(() => grunt.WasLaunched, 30));
        Assert.Same(hero, grunt.WasLaunchedBy);
        Assert.Equal(CharacterStateMachine.CharacterState.STATE_Knockback, grunt.StateMachine.CurrentState);
    }

    // A parry as the Grunt's swing comes enters the counter, is counted, and the hero takes no hit
    [Fact]
    public void TimedParryCountersTheGruntsSwing()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Grunt grunt = Play.SpawnGrunt(4.0f);
        Assert.True(Play.Until(() => grunt.StateMachine.CurrentState == SWING, 900), "the Grunt did not swing");
        // The parry is tapped once the swing has begun, not at the wind-up.
        Play.Tap(KeyCode.A);
        Assert.True(Play.Until(() => hero.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter, 20));
        Assert.Equal(1, Play.Stat(GameStats.GetParrySuccess));
        Assert.Equal(hero.MaxHealth, hero.CurrentHealth);
        // The counter staggers the Grunt and strikes back
        Assert.True(Play.Until(() => grunt.WasParried, 10));
        Assert.True(grunt.CurrentHealth < grunt.MaxHealth);
        // Paused in the counter's slow motion, time stays stopped
        Play.Press(KeyCode.Escape);
        Play.Frames(90);
        Assert.Equal(0.0f, Time.timeScale);
    }

    // A parry made at the wind-up has closed when the swing lands: the hero is hit, nothing counted
    [Fact]
    public void EarlyParryTakesTheHit()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Grunt grunt = Play.SpawnGrunt(4.0f);
        // The parry comes one state earlier here, at the wind-up, than in the timed test.
        Assert.True(Play.Until(() => grunt.StateMachine.CurrentState == WIND_UP, 900), "the Grunt did not swing");
        Play.Tap(KeyCode.A);
        Assert.True(Play.Until(() => hero.CurrentHealth < hero.MaxHealth, 60));
        Assert.Equal(0, Play.Stat(GameStats.GetParrySuccess));
        Assert.Equal(CharacterStateMachine.CharacterState.STATE_Hit, hero.StateMachine.CurrentState);
    }

    // A Grunt brought to 0 health dies once: one kill for the hero, one enemy less in the room
    [Fact]
    public void KillingAGruntCountsOneKill()
    {
        GameManager manager = Play.StartRun(0);
        Grunt grunt = Play.SpawnGrunt(4.0f, false, 100);
        Module room = manager.Level.CurrentModule;
        // Read after the spawn, so the count includes this grunt.
        int enemies = room.EnemyCount;
        // Two swings of 50 and 75 make 125 against 100 health; only the 100 taken counts as dealt.
        Play.Tap(KeyCode.Y);
        Play.Frames(20);
        Play.Tap(KeyCode.Y);
        Play.Frames(20);
        Assert.Equal(0, grunt.CurrentHealth);
        Assert.True(grunt.PendingDeath);
        Assert.Same(Play.Hero(), grunt.KilledBy);
        Assert.Equal(1, Play.Stat(GameStats.GetKills));
        Assert.Equal(enemies - 1, room.EnemyCount);
        Assert.Equal(100, Play.Stat(GameStats.GetDamageDealt));
    }

    // Walking, jumping and dashing move the hero as Movement's speeds say
    [Fact]
    public void WalkJumpAndDashMoveTheHero()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Movement movement = hero.CharacterMovement;
        Vector3 start = hero.transform.position;
        Play.Hold(KeyCode.RightArrow, 30);
        // The expected distance takes 30 held frames as half a second, to one decimal place.
        Assert.Equal(movement.m_moveSpeed * 0.5f, hero.transform.position.x - start.x, 1);
        Assert.Equal(Character.ForwardDirection.FORWARD_Right, hero.Forward);

        start = hero.transform.position;
        // W dashes to the left: the expected x offset is negative though the hero faces right.
        Play.Hold(KeyCode.W, 2);
        Play.Frames(30);
        // A dash lasts its time less the recovery at its end
        Assert.Equal(-movement.m_dashSpeed * (hero.GetTotalDashTime() - hero.EndOfDashRecover), hero.transform.position.x - start.x, 1);
        // The dash keeps the hero's height, to two decimal places.
        Assert.Equal(start.y, hero.transform.position.y, 2);

        start = hero.transform.position;
        Play.Tap(KeyCode.LeftShift);
        Play.Frames(30);
        Assert.True(hero.transform.position.y > start.y + 5.0f);
        Assert.True(Play.Until(() => movement.Controller.isGrounded, 600));
        Assert.Equal(start.y, hero.transform.position.y, 2);
    }

    // A cast in spell stance costs the spell's mana and fires one projectile, which hurts the
    // Grunt it reaches by what the run counts as dealt; the mana then comes back to full
    [Fact]
    public void CastCostsManaAndItsProjectileHurtsTheGrunt()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        Grunt grunt = Play.SpawnGrunt(10.0f, false);
        int health = grunt.CurrentHealth;
        int dealt = Play.Stat(GameStats.GetDamageDealt);
        int mana = hero.CurrentMana;
        SpellMovement spell = Cast(true, KeyCode.RightArrow);
        Assert.Equal(mana - hero.GetTotalSpellCost(), hero.CurrentMana);
        Assert.NotNull(spell);
        Assert.True(Play.Until(() => grunt.CurrentHealth < health, 60));
        Assert.Equal(health - grunt.CurrentHealth, Play.Stat(GameStats.GetDamageDealt) - dealt);
        Assert.True(Play.Until(() => hero.CurrentMana == hero.MaxMana, 120));
        Play.Frames(10);
        // Ten more frames show the mana stays at its maximum rather than passing it.
        Assert.Equal(hero.MaxMana, hero.CurrentMana);
    }

    // With less mana than the spell costs the cast does nothing
    [Fact]
    public void TooLittleManaCastsNothing()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        // One short of the cost.
        hero.CurrentMana = hero.GetTotalSpellCost() - 1;
        Assert.Null(Cast(false));
        Assert.Equal(hero.GetTotalSpellCost() - 1, hero.CurrentMana);
        // The hero is left in spell stance even though nothing was cast.
        Assert.Equal(CharacterStateMachine.CharacterState.STATE_SpellStance, hero.StateMachine.CurrentState);
    }

    // With eight-way aiming the direction keys aim (up and right: the diagonal); without it
    // the keyboard player aims at the mouse
    [Fact]
    public void AimFollowsTheKeysOrTheMouse()
    {
        Play.StartRun(0);
        Player hero = Play.Hero();
        // Away from the door the hero came in by, where up would take him out
        Play.Hold(KeyCode.RightArrow, 60);
        Vector3 direction = Flight(Cast(true, KeyCode.UpArrow, KeyCode.RightArrow));
        // Up and right together: each part is √0.5 ≈ 0.71, to two decimal places.
        Assert.Equal(Mathf.Sqrt(0.5f), direction.x, 2);
        Assert.Equal(Mathf.Sqrt(0.5f), direction.y, 2);

        Assert.True(Play.Until(() => hero.StateMachine.IsIdle, 120));
        // The mouse at the screen's top left corner: the hero turns to it and casts up and left
        Host.Click(0.0f, 0.0f);
        Play.Frames(2);
        direction = Flight(Cast(false));
        Assert.Equal(Character.ForwardDirection.FORWARD_Left, hero.Forward);
        // Only the quarter is checked: x below -0.5 and y above 0.3.
        Assert.True(direction.x < -0.5f && direction.y > 0.3f, "cast towards " + direction);
    }

    // Holds spell stance (and a_aim), taps melee to cast; the projectile cast, if any
    private static SpellMovement Cast(bool a_eightWay, params KeyCode[] a_aim)
    {
        SettingsManager.SetEightWayAiming(a_eightWay);
        // Projectiles already present are noted so Except leaves only the new one; FirstOrDefault
        // gives null when none was cast.
        SpellMovement[] before = Object.FindObjectsOfType<SpellMovement>();
        Host.SetKey(KeyCode.V, true);
        foreach (KeyCode key in a_aim)
        {
            Host.SetKey(key, true);
        }
        Play.Frames(3);
        Play.Tap(KeyCode.Y);
        SpellMovement spell = Object.FindObjectsOfType<SpellMovement>().Except(before).FirstOrDefault();
        // Keys are released only after the lookup, so stance and aim stay held through the tap.
        Host.ReleaseAllInput();
        return spell;
    }

    // The way a projectile flies over a few frames
    private static Vector3 Flight(SpellMovement a_spell)
    {
        Vector3 start = a_spell.transform.position;
        Play.Frames(3);
        // Only the direction is returned, so the projectile's speed does not matter.
        return (a_spell.transform.position - start).normalized;
    }
}
