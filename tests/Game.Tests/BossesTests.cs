// The floor bosses: each boss room entered in a run, the boss fighting the hero, and the
// hero beating it with keys (melee, launching, spells) until the room ends.
using System.Linq;
using UnityEngine;
using Xunit;

public class BossesTests
{
    // Grunty sits out of reach on his hut and sends his grunts; the hero launches them into
    // the hut until it falls, then beats Grunty, who swings at him; the room ends: Grunty's bit
    // is set, the room opens, the bar goes, his chest drops and the level exit shows
    [Fact]
    public void GruntyFallsWithHisHutAndIsBeaten()
    {
        GameManager manager = Play.StartRun();
        // Launches fly straight ahead when no arrow aims them (the mouse aims them otherwise)
        SettingsManager.SetEightWayAiming(true);
        Module room = Play.EnterBossRoom("Grunty", 5000, 50);
        BossGrunt grunty = Object.FindObjectOfType<BossGrunt>();
        Player hero = Play.Hero();
        Assert.True(room.ForceLock);
        Assert.True(manager.GUI.ActiveBossBar);
        Assert.Equal(0, PlayerPrefs.GetInt("BDFK") & (1 << 2));
        // His grunts come between the hero and the hut: launched into it, they tilt it
        Bounds tower = grunty.transform.FindChild("ShittyTower").collider.bounds;
        Vector3 hut = new Vector3(tower.max.x, tower.center.y, 0.0f);
        Assert.True(Play.FightUntil(() => grunty.GetComponent<AI_Grunt>() != null, a_foe => Play.Beyond(a_foe, hut, 20.0f) ? true : (bool?)null, a_foe => a_foe != grunty));
        // Off his hut he fights like a grunt, once his grunts are beaten
        Assert.True(Play.FightUntil(() => Object.FindObjectsOfType<Enemy>().All(a_foe => a_foe == grunty || a_foe.CurrentHealth <= 0), null, a_foe => a_foe != grunty));
        Play.WalkTo(grunty.transform.position.x + 3.0f);
        Assert.True(Play.Until(() => grunty.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack, 900));
        hero.EquippedMeleeWeapon.m_damage = 2000;
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed()));
        Assert.Equal(1 << 2, PlayerPrefs.GetInt("BDFK") & (1 << 2));
        Play.AssertBossRoomEnded(room, BossType.BOSS_Grunty, BossType.BOSS_Grunty);
    }

    // The Automaton shoots, sprays fire and sweeps its laser at the hero; its shield holds
    // off his blows a while after the first lands, but he beats it before it rises
    [Fact]
    public void TheAutomatonIsBeatenBeforeItsShieldRises()
    {
        Play.StartRun();
        Module room = Play.EnterBossRoom("Automaton", 100000, 1000);
        Assert.True(Play.Until(() => GameStats.GetNemesis(0) == EnemyType.ENEMY_Turret.EnemyName(), 600));
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed()));
        Play.AssertBossRoomEnded(room, BossType.BOSS_Automaton, BossType.BOSS_AutomatonAlt);
    }

    // Son of Grunty flies from side to side throwing and spitting at the hero; his fly's
    // shield holds off blows but when it drops after a charge along the floor, where the hero
    // beats him
    [Fact]
    public void SonOfGruntyIsBeatenWhenHisShieldDrops()
    {
        Play.StartRun();
        Module room = Play.EnterBossRoom("SonOfGrunty", 100000, 3000);
        SonOfGrunty son = Object.FindObjectOfType<SonOfGrunty>();
        Assert.True(Play.FightUntil(() => GameStats.GetNemesis(0) == EnemyType.ENEMY_SonOfGrunty.EnemyName()));
        Assert.Equal(son.MaxHealth, son.CurrentHealth);
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed()));
        Play.AssertBossRoomEnded(room, BossType.BOSS_SonOfGrunty, BossType.BOSS_SonOfGruntyAlt);
    }

    // The Burrower bursts through its room along its paths and drops grunts off; only what
    // flies into it hurts it: the hero launches its grunts into its pieces until its head dies,
    // then beats the grunts left
    [Fact]
    public void TheBurrowerIsBeatenWithItsOwnGrunts()
    {
        Play.StartRun();
        SettingsManager.SetEightWayAiming(true);
        Module room = Play.EnterBossRoom("Burrower", 100000, 5);
        DragonPiece head = Object.FindObjectsOfType<DragonPiece>().Single(a_piece => a_piece.IsHead);
        Assert.True(Play.Until(() => GameStats.GetNemesis(0) == EnemyType.ENEMY_Dragon.EnemyName(), 600));
        // Grunts held staggered till a piece comes by low in front of them
        Assert.True(Play.FightUntil(() => head == null, a_foe => Object.FindObjectsOfType<DragonPiece>().Any(a_piece => Play.Beyond(a_foe, a_piece.transform.position, 35.0f)), a_foe => !(a_foe is DragonPiece), 1000));
        Play.Hero().EquippedMeleeWeapon.m_damage = 2000;
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed()));
        Play.AssertBossRoomEnded(room, BossType.BOSS_Burrower, BossType.BOSS_BurrowerAlt);
    }

    // The Hermit swipes, vomits and sends slime round its room; beaten low it hides in its
    // shell, safe from blows, until a rock it brings down from the roof strikes the shell
    [Fact]
    public void TheHermitIsBeatenInAndOutOfItsShell()
    {
        Play.StartRun();
        Module room = Play.EnterBossRoom("Hermit", 100000, 300);
        Snail hermit = Object.FindObjectOfType<Snail>();
        bool hid = false;
        Assert.True(Play.FightUntil(() => GameStats.GetNemesis(0) == EnemyType.ENEMY_Snail.EnemyName()));
        Assert.True(Play.FightUntil(() => (hid |= hermit != null && hermit.Hidden) && room.RoomChangeAllowed()));
        Play.AssertBossRoomEnded(room, BossType.BOSS_Hermit, BossType.BOSS_HermitAlt);
    }

    // The Master Alchemist throws his pots from behind his shield, open to blows only while
    // he laughs; beaten low he hides and sends his lab assistants, then comes back for more
    [Fact]
    public void TheMasterAlchemistIsBeatenWhileHeLaughs()
    {
        Play.StartRun();
        Module room = Play.EnterBossRoom("Alchemist", 100000, 300);
        Assert.True(Play.FightUntil(() => GameStats.GetNemesis(0) == EnemyType.ENEMY_BossAlchemist.EnemyName()));
        bool assistants = false;
        Assert.True(Play.FightUntil(() => (assistants |= Object.FindObjectsOfType<Grunt>().Length > 0) && room.RoomChangeAllowed()));
        Play.AssertBossRoomEnded(room, BossType.BOSS_Alchemist, BossType.BOSS_AlchemistAlt);
    }

    // The Sisters fly high out of reach and lay eggs that hatch flies at the hero; his
    // spells cast up at them bring them down
    [Fact]
    public void TheSistersAreShotDownWithSpells()
    {
        Play.StartRun();
        SettingsManager.SetEightWayAiming(true);
        Module room = Play.EnterBossRoom("Sisters", 100000, 300);
        Play.Hero().EquippedSpell.m_spellDamage = 1000;
        Assert.True(Play.Until(() => Object.FindObjectOfType<Egg>() != null, 900));
        Assert.True(Play.FightUntil(() => Object.FindObjectsOfType<SisterFly>().Length == 0, null, a_foe => a_foe is SisterFly, 1000, true));
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed()));
        Play.AssertBossRoomEnded(room, BossType.BOSS_Sisters, BossType.BOSS_SistersAlt);
    }

    // Humbaba freezes the floor into pillars, calls frozen orbs and the ice age; beaten low
    // he roars three times (spiked platforms, the floor's spikes, a tear to the astral), out of
    // reach of blows, before he can be beaten
    [Fact]
    public void HumbabaIsBeatenAfterHisThreeRoars()
    {
        Play.StartRun();
        SettingsManager.SetEightWayAiming(true);
        Module room = Play.EnterBossRoom("Humbaba", 100000, 600);
        Play.Hero().EquippedSpell.m_spellDamage = 1000;
        Humbaba humbaba = Object.FindObjectOfType<Humbaba>();
        int roars = 0;
        Assert.True(Play.FightUntil(() => GameStats.GetNemesis(0) == EnemyType.ENEMY_Humbaba.EnemyName()));
        Assert.True(Play.FightUntil(() => (roars = humbaba != null ? humbaba.WintersRoarStage : roars) == 3 && room.RoomChangeAllowed(), null, null, 1000, true));
        Play.AssertBossRoomEnded(room, BossType.BOSS_Humbaba, BossType.BOSS_Humbaba);
    }

    // The Maw comes up at either side of its room and spits at the hero; beaten low it
    // hides, out of reach, till its spitting appendages are beaten, then comes up again
    [Fact]
    public void TheMawIsBeatenOnceItsAppendagesAre()
    {
        Play.StartRun();
        Module room = Play.EnterBossRoom("Maw", 100000, 1);
        BossWorm maw = Object.FindObjectOfType<BossWorm>();
        Assert.True(Play.FightUntil(() => Object.FindObjectsOfType<SpellMovement>().Any(a_spit => a_spit.Caster == maw) || Object.FindObjectsOfType<WormSpit>().Any(a_spit => a_spit.Caster == maw)));
        Play.Hero().EquippedMeleeWeapon.m_damage = 1500;
        bool appendages = false;
        Assert.True(Play.FightUntil(() => (appendages |= Object.FindObjectOfType<SpitWorm>() != null) && room.RoomChangeAllowed()));
        Play.AssertBossRoomEnded(room, BossType.BOSS_Maw, BossType.BOSS_MawAlt);
    }

    // The Maw's spread shot fans its spit from the first direction to the last in even steps,
    // none past the last
    [Fact]
    public void TheMawsSpreadFansEvenlyUpToItsEnd()
    {
        Vector3[] fan = DravalixMath.GetLegacyConeVectors(Vector3.right, Vector3.up, 3);
        Assert.Equal(5, fan.Length);
        for (int i = 0; i < fan.Length; ++i)
        {
            Assert.Equal(22.5f * i, Vector3.Angle(Vector3.right, fan[i]), 2);
        }
    }
}
