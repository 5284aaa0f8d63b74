using System.Linq;
using UnityEngine;
using Xunit;

public class RoomsTests
{
    // Walking into Agni's altar burns 100 health for 40 influence; the first visit marks the
    // Agni room (bit 1<<1) in the event rooms visited
    [Fact]
    public void AgniAltarTradesHealthForInfluence()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("Agni");
        Assert.True(room.IsEventRoom);
        Assert.Equal(1 << 1, PlayerPrefs.GetInt("ERVK") & (1 << 1));
        Player hero = Play.Hero();
        hero.MaxHealth = 1000;
        hero.CurrentHealth = 1000;
        Play.WalkTo(Prefabs.EVENT_X, () => Player.CurrentInfluence > 0);
        Assert.Equal(40, Player.CurrentInfluence);
        Assert.Equal(900, hero.CurrentHealth);
        Assert.Contains("阿格尼很高兴", Host.ScreenText());
        // Thrown back, the hero walks in again: the influence stops at 999
        Player.CurrentInfluence = 980;
        Play.Frames(60);
        Play.WalkTo(Prefabs.EVENT_X, () => Player.CurrentInfluence > 980);
        Assert.Equal(999, Player.CurrentInfluence);
        Assert.Equal(800, hero.CurrentHealth);
    }

    // Lugh's altar heals 300 once, then closes (bit 1<<10 marks the room visited)
    [Fact]
    public void LughAltarHealsOnce()
    {
        Play.StartRun();
        Play.EnterEventRoom("Lugh");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Lugh));
        Player hero = Play.Hero();
        hero.MaxHealth = 1000;
        hero.CurrentHealth = 100;
        LughAltar altar = Object.FindObjectOfType<LughAltar>();
        Play.WalkTo(Prefabs.EVENT_X, () => hero.CurrentHealth > 100);
        Assert.Equal(400, hero.CurrentHealth);
        Assert.True(Play.Until(() => !altar.gameObject.activeSelf, 5));
        Assert.Contains("你的一些伤口愈合了", Host.ScreenText());
    }

    // A pull at the slot machine with 20 influence costs 5; when the reels stop, a pickup
    // appears at the machine's loot point or a trap enemy joins the room
    [Fact]
    public void CasinoPullCostsFiveAndPaysOut()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("CasinoRoom");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Casino));
        Player.CurrentInfluence = 20;
        int pickups = Object.FindObjectsOfType<Pickup>().Length;
        int enemies = room.EnemyCount;
        Play.WalkTo(Prefabs.EVENT_X);
        Assert.True(Play.TapUntil(KeyCode.Y, () => Player.CurrentInfluence == 15));
        Assert.True(Play.Until(() => Object.FindObjectsOfType<Pickup>().Length > pickups || room.EnemyCount > enemies, 150));
        Assert.Equal(15, Player.CurrentInfluence);
    }

    // Below 5 influence the machine refuses: the fail sound, no charge and nothing comes out
    [Fact]
    public void CasinoRefusesBelowFiveInfluence()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("CasinoRoom");
        Player.CurrentInfluence = 4;
        int pickups = Object.FindObjectsOfType<Pickup>().Length;
        Play.WalkTo(Prefabs.EVENT_X);
        Assert.True(Play.TapUntil(KeyCode.Y, () => Play.SoundGiven(SoundType.SOUND_Fail)));
        Play.Frames(150);
        Assert.Equal(4, Player.CurrentInfluence);
        Assert.Equal(pickups, Object.FindObjectsOfType<Pickup>().Length);
        Assert.Equal(0, room.EnemyCount);
    }

    // The blood casino refuses a hero whose health would not cover the 50 it costs: the fail
    // sound, no charge and nothing comes out
    [Fact]
    public void BloodCasinoRefusesBelowItsBloodCost()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("BloodCasinoRoom");
        Player hero = Play.Hero();
        hero.CurrentArmorHealth = 0;
        hero.CurrentHealth = 40;
        int pickups = Object.FindObjectsOfType<Pickup>().Length;
        Play.WalkTo(Prefabs.EVENT_X);
        Assert.True(Play.TapUntil(KeyCode.Y, () => Play.SoundGiven(SoundType.SOUND_Fail)));
        Play.Frames(150);
        Assert.Equal(40, hero.CurrentHealth);
        Assert.Equal(pickups, Object.FindObjectsOfType<Pickup>().Length);
        Assert.Equal(0, room.EnemyCount);
    }

    // In the three-chest room, opening one chest takes the other two away
    [Fact]
    public void ThreeChestRoomKeepsOnlyTheChosenChest()
    {
        Play.StartRun();
        Play.EnterEventRoom("ThreeChest");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_ToadRoom));
        Chest[] chests = Object.FindObjectsOfType<GenericRoomLootChest>();
        Assert.Equal(3, chests.Length);
        Chest chosen = chests.OrderBy(a_chest => a_chest.transform.position.x).Last();
        Play.WalkTo(chosen.transform.position.x);
        Play.Tap(KeyCode.Y);
        Assert.True(chosen.IsOpening());
        Play.Frames(2);
        Assert.Equal(new[] { chosen }, Object.FindObjectsOfType<GenericRoomLootChest>());
    }

    // In the floor's shop a melee press at an altar buys its item: with 50 influence the
    // 60-price heart is refused (SOUND_NoMoney), with 100 it is bought, leaving 40 and 60 spent
    [Fact]
    public void ShopAltarSellsForInfluence()
    {
        Play.StartRun();
        Play.UseShop("RealShop");
        Play.EnterShop();
        Assert.Equal(4, Object.FindObjectsOfType<Pickup>().Count(a_pickup => a_pickup.ForSale));
        Pickup heart = Play.ForSale(1);
        Assert.IsType<Pickup_Health>(heart);
        Player.CurrentInfluence = 50;
        int spent = GameStats.GetInfluenceSpentAsInt();
        Play.WalkTo(heart.transform.position.x);
        Assert.True(Play.TapUntil(KeyCode.Y, () => Play.SoundGiven(SoundType.SOUND_NoMoney)));
        Assert.Equal(50, Player.CurrentInfluence);
        Assert.True(heart.ForSale);
        Player.CurrentInfluence = 100;
        Assert.True(Play.TapUntil(KeyCode.Y, () => heart.Bought));
        Assert.Equal(40, Player.CurrentInfluence);
        Assert.Equal(spent + 60, GameStats.GetInfluenceSpentAsInt());
    }

    // The shop is stocked on the first visit only: back through the entrance, the unsold items
    // are where they were, still for sale on their altars
    [Fact]
    public void ShopIsStockedOnlyOnce()
    {
        Play.StartRun();
        Play.UseShop("RealShop");
        Module shop = Play.EnterShop();
        Pickup[] stock = Object.FindObjectsOfType<Pickup>().Where(a_pickup => a_pickup.ForSale).ToArray();
        Assert.True(Play.UseAltar(ExitPoints.TransitionType.TRANSITION_Return).IsShopRoomEntrance);
        Assert.Same(shop, Play.UseAltar(ExitPoints.TransitionType.TRANSITION_Shop));
        Pickup[] again = Object.FindObjectsOfType<Pickup>().Where(a_pickup => a_pickup.ForSale).ToArray();
        Assert.Equal(stock.OrderBy(a_pickup => a_pickup.GetInstanceID()), again.OrderBy(a_pickup => a_pickup.GetInstanceID()));
        // Their altars hold them again (an altar takes its pickup's collider off)
        Assert.All(again, a_pickup => Assert.False(a_pickup.collider.enabled));
    }

    // A blood shop's altar takes the price in health and counts the item bought
    [Fact]
    public void BloodShopAltarTakesHealth()
    {
        Play.StartRun();
        Play.UseShop("BloodShop");
        Play.EnterShop();
        Pickup item = Play.ForSale(2);
        item.m_bloodPrice = 100;
        Player hero = Play.Hero();
        int health = hero.CurrentHealth;
        Play.WalkTo(item.transform.position.x);
        Assert.True(Play.TapUntil(KeyCode.Y, () => item.Bought));
        Assert.Equal(health - 100, hero.CurrentHealth);
        Assert.False(item.ForBloodSale);
        Assert.Equal(1, Object.FindObjectOfType<BloodShopRoom>().NumItemsBought);
    }

    // The jackpot room's two chests: the winning one doubles the influence (one round: with the
    // blessing of Fortuna), the other takes it all; without influence no chests come
    [Fact]
    public void JackpotDoublesOrTakesAll()
    {
        Play.StartRun();
        Player.CurrentInfluence = 50;
        Play.EnterEventRoom("Jackpot");
        Chest[] chests = Object.FindObjectsOfType<Chest>().OrderBy(a_chest => a_chest.transform.position.x).ToArray();
        Assert.Equal(2, chests.Length);
        Play.WalkTo(chests[1].transform.position.x);
        Play.Tap(KeyCode.Y);
        Assert.True(chests[1].IsOpening());
        Play.Frames(2);
        bool won = Player.CurrentInfluence == 100;
        Assert.True(won || Player.CurrentInfluence == 0);
        Assert.Equal(won, Object.FindObjectsOfType<Pickup_Aspect>().Any(a_aspect => a_aspect.m_aspectType == Aspect.AspectType.ASPECT_Fortuna));
        Assert.Contains(won ? "Jackpot!" : "下次好运", Host.ScreenText());
        Assert.Single(Object.FindObjectsOfType<Chest>());
    }

    [Fact]
    public void JackpotWantsInfluence()
    {
        Play.StartRun();
        Play.EnterEventRoom("Jackpot");
        Play.Frames(10);
        Assert.Empty(Object.FindObjectsOfType<Chest>());
        Assert.Contains("你有影响力时再回来", Host.ScreenText());
    }

    // Hermes' trial takes the hero's blessings and spirits for the god's own power; reaching
    // its goal gives them back and sets down Hermes' blessing
    [Fact]
    public void TrialGoalGivesTheGodsBlessing()
    {
        Play.StartRun();
        Play.EnterEventRoom("Hermes");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Hermes));
        Player hero = Play.Hero();
        Assert.IsType<AspectOfHermes>(hero.EventAspect);
        Assert.False(hero.SpiritBuffsEnabled);
        Assert.Contains("试炼：赫耳墨斯用双重空中冲刺替代你的技能", Host.ScreenText());
        Play.WalkTo(Prefabs.EVENT_X, () => hero.AspectBuffsEnabled);
        Assert.True(hero.AspectBuffsEnabled && hero.SpiritBuffsEnabled);
        Assert.Single(Object.FindObjectsOfType<Pickup_Aspect>(), a_aspect => a_aspect.m_aspectType == Aspect.AspectType.ASPECT_Hermes);
    }

    // Hachiman's fight room locks behind the hero; the waves come once the hero steps in,
    // and when the last falls the doors open and the floor's reward (a tier II weapon) appears,
    // here (seed 8) with Hachiman's aspect from the 5% roll
    [Fact]
    public void FightRoomWonOpensTheDoorsWithAReward()
    {
        Play.StartRun();
        Module room = Play.EnterBeyondStart("Modules/SpecialRooms/LowDifficultyBack/BattleRoomBack_MB", Module.ModuleType.MODULE_LowDifficultyExitBack);
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Hachiman));
        Assert.False(room.RoomChangeAllowed());
        Play.StrongHero(1000);
        int weapons = Object.FindObjectsOfType<Pickup_Weapon>().Length;
        Play.WalkTo(Prefabs.EVENT_X);
        Random.seed = 8;
        Assert.Contains("给八幡证明你的实力", Host.ScreenText());
        Assert.True(Play.Until(() => room.EnemyCount == 2, 300));
        // Each round of swings ends in the power swing, which the shield Grunt does not stop
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed(), a_foe => true));
        Assert.Equal(weapons + 1, Object.FindObjectsOfType<Pickup_Weapon>().Length);
        Assert.Contains("八幡很满意。", Host.ScreenText());
        Assert.Single(Object.FindObjectsOfType<Pickup_Aspect>(), a_aspect => a_aspect.m_aspectType == Aspect.AspectType.ASPECT_Hachiman);
    }

    // Taking the trap room's bait brings the ambush: an enemy at each trap point
    [Fact]
    public void TakingTheBaitSpringsTheTrap()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("Trap");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_Trap));
        Pickup bait = Object.FindObjectsOfType<Pickup>().Single();
        Assert.Equal(0, room.EnemyCount);
        Play.WalkTo(bait.transform.position.x);
        Assert.True(Play.TapUntil(KeyCode.Y, () => bait.ItemActivated));
        // A spell or weapon bait first asks whether it takes the place of the hero's own
        if (Host.ScreenText().Contains("装备新"))
        {
            Play.Press(KeyCode.LeftShift);
        }
        Play.Frames(30);
        Assert.Equal(2, room.EnemyCount);
    }

    // The treasure room's chest is locked: a melee press with one key opens it for the key,
    // and the treasure comes out
    [Fact]
    public void TreasureChestOpensForAKey()
    {
        Play.StartRun();
        Play.EnterBeyondStart("Modules/SpecialRooms/TreasureBack/B_TreasureRoom", Module.ModuleType.MODULE_TreasureExitBack);
        TreasureRoomChest chest = Object.FindObjectOfType<TreasureRoomChest>();
        Player.CurrentKeys = 1;
        int pickups = Object.FindObjectsOfType<Pickup>().Length;
        Play.WalkTo(chest.transform.position.x);
        Assert.True(Play.TapUntil(KeyCode.Y, () => chest.IsOpening()));
        Assert.Equal(0, Player.CurrentKeys);
        Assert.True(Play.Until(() => Object.FindObjectsOfType<Pickup>().Length == pickups + 1, 120));
    }

    // Behind a hidden altar, the secret shop sells at half price (here a 60-influence heart for 30)
    [Fact]
    public void SecretShopSellsAtHalfPrice()
    {
        Play.StartRun();
        Module room = Play.EnterRoomHolding("BonusAltar");
        ((Module)room.LoadRoomData("EXITPOINT_SAVED_MODULE")).Prefab = Resources.Load("Modules/SpecialRooms/BonusRoom/SecretShop") as GameObject;
        Play.UseAltar(Play.Level.CurrentModule.BonusRoomExit);
        Pickup heart = Play.ForSale(1);
        Assert.Equal(30, heart.m_price);
        Player.CurrentInfluence = 100;
        Play.WalkTo(heart.transform.position.x);
        Assert.True(Play.TapUntil(KeyCode.Y, () => heart.Bought));
        Assert.Equal(70, Player.CurrentInfluence);
    }

    // Floor 1's start room lowers the hero in from high above; alone, the hero finds no
    // resurrection altar there (it removes itself in single player)
    [Fact]
    public void StartRoomLowersTheHeroInAndHasNoAltarAlone()
    {
        Play.Boot();
        GameManager manager = Play.ChooseHero(1, false);
        Assert.True(Play.Until(() => manager.LevelNum == 1 && manager.ActivePlayers != null && Play.Hero().transform.position.y > 100.0f, 600));
        Assert.Equal(CharacterStateMachine.CharacterState.STATE_Disabled, Play.Hero().StateMachine.CurrentState);
        Play.WaitForFloorOne();
        Assert.True(Play.Hero().transform.position.y < 1.0f);
        Assert.NotNull(Object.FindObjectOfType<StartRoomEvent>());
        Assert.Null(Object.FindObjectOfType<ResurrectionAltar>());
    }

    // Gran Bwa's binding roots the hero at the room's middle and two grunt mages appear; he
    // beats them with spells from where he stands, is let go, the doors open and the chest that
    // proves his strength appears
    [Fact]
    public void BoundHeroBeatsTheMagesFromWhereHeStands()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("Bound");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_GranBwa));
        Player hero = Play.StrongHero(50);
        hero.EquippedSpell.m_spellDamage = 1000;
        Play.WalkTo(Prefabs.EVENT_X, () => hero.CharacterMovement.Rooted);
        Assert.True(Play.Until(() => room.EnemyCount == 2, 300));
        foreach (KeyCode aim in new[] { KeyCode.LeftArrow, KeyCode.RightArrow })
        {
            hero.CurrentMana = hero.MaxMana;
            Play.Cast(aim);
            Play.Frames(30);
        }
        Assert.True(Play.Until(() => room.RoomChangeAllowed(), 60));
        Assert.False(hero.CharacterMovement.Rooted);
        Assert.NotNull(Object.FindObjectOfType<Event_ProveYourStrengthChest>());
    }

    // The shooting gallery sets its target far off and a pot beside its trigger; the pot the
    // hero knocks at the target fells it at the first try: the best prize, a spirit
    [Fact]
    public void GalleryTargetFelledByTheFirstPotGivesASpirit()
    {
        Play.StartRun();
        Module room = Play.EnterEventRoom("ShootingGallery");
        Assert.True(PersistentManager.GetEventRoomVisited(EventType.EVENT_ShootingGallery));
        Play.WalkTo(Prefabs.EVENT_X);
        Assert.True(Play.Until(() => room.EnemyCount == 1 && Object.FindObjectOfType<Pot>() != null, 120));
        Pot pot = Object.FindObjectOfType<Pot>();
        Transform target = Object.FindObjectOfType<Enemy>().transform;
        bool left = target.position.x < pot.transform.position.x;
        Play.WalkTo(pot.transform.position.x + (left ? 2.5f : -2.5f));
        Play.Tap(left ? KeyCode.LeftArrow : KeyCode.RightArrow);
        // The target comes at the hero: once it is near, a swing (which lands a moment after the
        // press; the first may only turn the hero) knocks the pot into it
        Assert.True(Play.Until(() => Mathf.Abs(target.position.x - pot.transform.position.x) < 8.0f, 300));
        for (int i = 0; i < 3 && pot != null; ++i)
        {
            Play.Tap(KeyCode.Y);
            Play.Until(() => pot == null, 40);
        }
        Assert.True(Play.Until(() => Host.ScreenText().Contains("神一般的出手！"), 120));
        Assert.Equal(0, room.EnemyCount);
        Assert.True(Play.Until(() => Object.FindObjectOfType<Pickup_Spirit>() != null, 60));
    }

    // Clearing a plain room runs the hooks of a cleared room: with Itzli's handblade in hand
    // the hero gains 25 armoured health when the last of its enemies falls
    [Fact]
    public void ClearingARoomGivesTheHandbladesArmour()
    {
        Play.StartRun();
        Play.Drop(Play.Loot("Loot/UniqueWeapons/ItzlisHandblade"));
        Play.Tap(KeyCode.Y);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("装备新武器？")));
        Play.Press(KeyCode.LeftShift);
        Player hero = Play.StrongHero(1000);
        Assert.IsType<ItzliDagger>(hero.EquippedMeleeWeapon);
        Play.GoThrough(Direction.DIRECTION_Forward);
        Module room = Play.Level.CurrentModule;
        Assert.True(Play.FightUntil(() => room.RoomChangeAllowed(), a_foe => true));
        Assert.True(Play.Until(() => hero.CurrentArmorHealth == 25, 30));
    }
}
