// The gods' event rooms: the hero walks from the start room into each god's room of the
// floor and takes, refuses or survives what the god offers, with the arrow keys and melee.
using System.Linq;
using UnityEngine;
using Xunit;

public class GodsTests
{
    // Shamash's altar covers the hero in three armoured hearts, then goes
    [Fact]
    public void ShamashAltarGivesArmour()
    {
        Play.StartRun();
        Play.EnterEventRoom("Shamash");
        // The visit is recorded as soon as the room is entered.
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Shamash));
        Player hero = Play.Hero();
        hero.MaxHealth = 1000;
        ShamashAltar altar = Object.FindObjectOfType<ShamashAltar>();
        // The walk stops as soon as any armour appears.
        Play.WalkTo(Prefabs.EVENT_X, () => hero.CurrentArmorHealth > 0);
        // Three hearts of 100 each give 300 armour.
        Assert.Equal(300, hero.CurrentArmorHealth);
        Assert.True(Play.Until(() => !altar.gameObject.activeSelf, 5));
        Assert.Contains("你得到铠甲", Host.ScreenText());
    }

    // Tlaloc's rain raises the most health by two hearts and leaves the health as it was
    [Fact]
    public void TlalocAltarRaisesMaxHealth()
    {
        Play.StartRun();
        Play.EnterEventRoom("Tlaloc");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Tlaloc));
        Player hero = Play.Hero();
        hero.MaxHealth = 500;
        hero.CurrentHealth = 300;
        TlalocAltar altar = Object.FindObjectOfType<TlalocAltar>();
        Play.WalkTo(Prefabs.EVENT_X, () => hero.MaxHealth > 500);
        // Two hearts of 100 raise 500 to 700.
        Assert.Equal(700, hero.MaxHealth);
        // Current health is left at 300.
        Assert.Equal(300, hero.CurrentHealth);
        Assert.True(Play.Until(() => !altar.gameObject.activeSelf, 5));
        Assert.Contains("提高最大健康值", Host.ScreenText());
    }

    // Itzli's blood spike takes 150 health for an armoured heart (a hero with 150 or less is
    // turned away: the spike goes)
    [Fact]
    public void ItzliSpikeTradesBloodForArmour()
    {
        Play.StartRun();
        Player hero = Play.Hero();
        // Health is set before entering, because the spike judges the hero on entry.
        hero.MaxHealth = 1000;
        hero.CurrentHealth = 1000;
        Play.EnterEventRoom("Itzli");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Itzli));
        Assert.Contains("金属换取鲜血", Host.ScreenText());
        Play.WalkTo(Prefabs.EVENT_X, () => hero.CurrentArmorHealth > 0);
        // 150 is taken, so 1000 becomes 850, and one armoured heart of 100 is given.
        Assert.Equal(850, hero.CurrentHealth);
        Assert.Equal(100, hero.CurrentArmorHealth);
    }

    // Kali's clock shows the past, present or future; touched, it gives that time's gift and goes
    [Fact]
    public void KaliClockGivesItsTimesGift()
    {
        Play.StartRun();
        Play.EnterEventRoom("KaliTime");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Kali));
        Player hero = Play.Hero();
        hero.MaxHealth = 600;
        hero.CurrentHealth = 500;
        KaliTimeAltar clock = Object.FindObjectOfType<KaliTimeAltar>();
        Play.WalkTo(Prefabs.EVENT_X, () => clock.ClockActivated);
        // Only one clock is shown, and the gift checked depends on which one.
        if (clock.m_pastClock.activeSelf)
        {
            // The past resets health to the hero's starting hearts of 100 each.
            Assert.Equal(hero.m_startingHearts * 100, hero.CurrentHealth);
        }
        else if (clock.m_presentClock.activeSelf)
        {
            Assert.Equal(200, hero.CurrentArmorHealth);
        }
        else
        {
            // The future adds 300 to the maximum (600 to 900) and leaves 100 health.
            Assert.Equal(900, hero.MaxHealth);
            Assert.Equal(100, hero.CurrentHealth);
        }
        Assert.True(Play.Until(() => !clock.gameObject.activeSelf, 5));
    }

    // Tiamat's altar pours one of its thirteen waters over the hero, once
    [Fact]
    public void TiamatAltarPoursChaos()
    {
        Play.StartRun();
        Play.EnterEventRoom("Tiamat");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Tiamat));
        Assert.Contains("提亚玛特引诱你", Host.ScreenText());
        TiamatAltar altar = Object.FindObjectOfType<TiamatAltar>();
        // The wave is showing before the altar is used.
        Assert.True(altar.m_waveParticle.activeSelf);
        Play.WalkTo(Prefabs.EVENT_X, () => altar.AltarActivated);
        Assert.True(Play.Until(() => !altar.gameObject.activeSelf, 30));
    }

    // Balor's eye shoots at the hero for thirty seconds while the room stays shut; survived, the
    // eye and its magic balls go, the room opens and a spirit appears
    [Fact]
    public void BalorEyeSurvived()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("Balor");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Balor));
        Player hero = Play.Hero();
        // Armour this large lets the hero outlast the thirty seconds.
        hero.CurrentArmorHealth = 100000;
        BalorEventEye eye = Object.FindObjectOfType<BalorRoom>().m_eye;
        Assert.True(Play.Until(() => eye.m_canFire, 300));
        // The room stays shut while the eye fires.
        Assert.False(room.RoomChangeAllowed());
        Assert.True(Play.Until(() => Host.ScreenText().Contains("做得好"), 1900));
        Assert.False(eye.gameObject.activeSelf);
        // The magic balls clear out only shortly after the eye goes.
        Assert.True(Play.Until(() => Object.FindObjectsOfType<DancingSlimeball>().Length == 0, 30));
        Assert.True(room.RoomChangeAllowed());
        Assert.Single(Object.FindObjectsOfType<Pickup_Spirit>());
    }

    // Osiris offers three spirits: the hero takes one and the other two go
    [Fact]
    public void OsirisSpiritChosen()
    {
        Play.StartRun();
        Play.EnterEventRoom("Osiris");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Osiris));
        Pickup_Spirit[] spirits = Object.FindObjectsOfType<Pickup_Spirit>().OrderBy(a_spirit => a_spirit.transform.position.x).ToArray();
        Assert.Equal(3, spirits.Length);
        Player hero = Play.Hero();
        // The rightmost spirit; sorting by x makes that choice the same on every run.
        Play.WalkTo(spirits[2].transform.position.x);
        Assert.True(Play.TapUntil(KeyCode.Y, () => hero.ConsumedSpirits.Count == 1));
        // Two frames are enough for the other two spirits to go.
        Play.Frames(2);
        Assert.Empty(Object.FindObjectsOfType<Pickup_Spirit>());
        Assert.Contains("好好使用", Host.ScreenText());
    }

    // Raijin takes the hero's blessings away until he reaches the altar; there Raijin's blessing appears
    [Fact]
    public void RaijinTrialReached()
    {
        Play.StartRun();
        Play.EnterEventRoom("Raijin");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Raijin));
        Player hero = Play.Hero();
        // Blessings are off from the moment he enters.
        Assert.False(hero.AspectBuffsEnabled);
        Play.WalkTo(Prefabs.EVENT_X, () => hero.AspectBuffsEnabled);
        Assert.True(hero.AspectBuffsEnabled);
        Assert.Contains(Object.FindObjectsOfType<Pickup_Aspect>(), a_aspect => a_aspect.m_aspectType == Aspect.AspectType.ASPECT_Raijin);
    }

    // Shiva gives two things to choose from: a spell, and another or (one time in twenty) her
    // blessing; the hero takes the first spell
    [Fact]
    public void ShivaSpellTaken()
    {
        Play.StartRun();
        Play.EnterEventRoom("Shiva");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Shiva));
        // Exactly two offers, whatever mix of spells and blessings.
        Assert.Equal(2, Object.FindObjectsOfType<Pickup_Spell>().Length + Object.FindObjectsOfType<Pickup_Aspect>().Length);
        float first = Object.FindObjectOfType<ShivaRoom>().m_itemSpawnPointOne.position.x;
        // Only x is compared, within one unit, because the offers bob up and down.
        Pickup_Spell offer = Object.FindObjectsOfType<Pickup_Spell>().First(a_spell => Mathf.Abs(a_spell.transform.position.x - first) < 1.0f);
        // The spell sits on the offer's root, and the equipped spell must be that same object.
        Spell spell = offer.transform.root.GetComponent<Spell>();
        Player hero = Play.Hero();
        Play.WalkTo(first);
        // The offers bob up and down: the hero reaches the spell as it comes down to him
        Assert.True(Play.Until(() => offer.transform.position.y < 3.0f, 120));
        Assert.True(Play.TapUntil(KeyCode.Y, () => Host.ScreenText().Contains("装备新法术？")));
        Play.Press(KeyCode.LeftShift);
        Play.Frames(5);
        Assert.Same(spell, hero.EquippedSpell);
    }

    // Kamoho's hungry come for the hero through the altar, which eats them all: Kamoho is
    // satisfied, the room opens and gives a heart
    [Fact]
    public void KamohoFedAll()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("Kamoho");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Kamoho));
        Play.Hero().CurrentArmorHealth = 100000;
        KamohoAltar altar = Object.FindObjectOfType<KamohoAltar>();
        // One hungry for each Kamoho spawn x.
        Assert.True(Play.Until(() => room.EnemyCount == Prefabs.KAMOHO_SPAWN_X.Length, 300));
        Assert.False(room.RoomChangeAllowed());
        Assert.True(Play.Until(() => Host.ScreenText().Contains("卡莫霍很满意"), 1200));
        Assert.Equal(Prefabs.KAMOHO_SPAWN_X.Length, altar.EatenCount());
        Assert.True(room.RoomChangeAllowed());
        // The heart may come as a health pickup or an armour pickup.
        Assert.True(Object.FindObjectsOfType<Pickup_Health>().Length + Object.FindObjectsOfType<Pickup_Armor>().Length > 0);
    }

    // Lyssa's frenzy: thirty seconds of enemies that come again; the hero who kills none gets a breath
    [Fact]
    public void LyssaFrenzyOutlasted()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("Lyssa");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Lyssa));
        Play.Hero().CurrentArmorHealth = 100000;
        // One enemy for each spawn x.
        Assert.True(Play.Until(() => room.EnemyCount == Prefabs.ENEMY_SPAWN_X.Length, 300));
        Assert.False(room.RoomChangeAllowed());
        Assert.True(Play.Until(() => Host.ScreenText().Contains("你的疯狂消退了"), 2000));
        // The summary reports no kills.
        Assert.Contains("0被杀", Host.ScreenText());
        Assert.Equal(0, room.EnemyCount);
        Assert.True(Play.Until(room.RoomChangeAllowed, 30));
        Assert.Single(Object.FindObjectsOfType<Pickup_Breath>());
    }

    // Serket slows the hero while two waves come; with both beaten the room opens
    [Fact]
    public void SerketWavesBeaten()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("Serket");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Serket));
        Player hero = Play.Hero();
        hero.CurrentArmorHealth = 100000;
        // Damage this large lets the fight below end both waves.
        hero.EquippedMeleeWeapon.m_damage = 10000;
        Assert.True(Play.Until(() => room.EnemyCount > 0, 300));
        // The slow is on while the enemies are there.
        Assert.True(hero.CharacterMovement.MoveSpeedModifier < 1.0f);
        Assert.True(Play.FightUntil(room.RoomChangeAllowed));
        Assert.Equal(0, room.EnemyCount);
    }

    // A spent altar stays spent: back in the room, the god has nothing more and its altar is gone
    [Fact]
    public void SpentAltarStaysSpentOnReturn()
    {
        Play.StartRun();
        Play.EnterEventRoom("Shamash");
        Player hero = Play.Hero();
        hero.MaxHealth = 1000;
        Play.WalkTo(Prefabs.EVENT_X, () => hero.CurrentArmorHealth > 0);
        Play.GoThrough(Direction.DIRECTION_Back);
        Play.GoThrough(Direction.DIRECTION_Forward);
        Assert.Contains("这里没你可做的事", Host.ScreenText());
        Assert.False(Object.FindObjectOfType<ShamashRoom>().m_altar.gameObject.activeSelf);
    }

    // Itzli turns away a hero with 150 health or less: the spike goes at once
    [Fact]
    public void ItzliSpikeGoesFromTheWeak()
    {
        Play.StartRun();
        Play.EnterEventRoom("Itzli");
        // The starting hero has 150 health or less here, so he is turned away.
        Assert.True(Play.Until(() => Host.ScreenText().Contains("为这样的牺牲你缺乏活力"), 5));
        Assert.False(Object.FindObjectOfType<BloodForMetalRoom>().m_bloodSpike.activeSelf);
    }
}
