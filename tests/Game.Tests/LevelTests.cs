using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // Floor 2 has its 10 rooms with the start at the front; walking out through a right exit
    // enters the room to the right and counts it as visited
    [Fact]
    public void WalkingThroughARightExitEntersTheNextRoom()
    {
        GameManager manager = Play.StartRun();
        Play.NextFloor();
        LevelManager level = manager.Level;
        // Modules is a grid; cells of type MODULE_None are empty slots, so only real rooms are
        // counted.
        Module[] rooms = level.Modules.Cast<Module>().Where(a_room => a_room.Type != Module.ModuleType.MODULE_None).ToArray();
        Assert.Equal(10, rooms.Length);
        Module start = Assert.Single(rooms, a_room => a_room.Type == Module.ModuleType.MODULE_Start);
        // Z is the row, and row 0 is the front row the start must sit in.
        Assert.Equal(0, start.Z);
        // The chosen room needs an unvisited, unlocked room to its right. A visited one would not
        // raise the count, and a locked one would not open.
        Module from = Play.WalkToRoom(a_room => a_room.HasExitRight && !level.Modules[a_room.X + 1, a_room.Z].PreviouslyVisitedRoom && !level.Modules[a_room.X + 1, a_room.Z].IsLocked);
        // The count is read before the step, so the final check measures this one room.
        // GetRoomsVisited returns a number as a string, so it is parsed.
        string visited = GameStats.GetRoomsVisited();
        // Exits stay shut while enemies live, so the room is cleared before the walk out.
        Play.ClearRoom();
        Play.GoThrough(Direction.DIRECTION_Right);
        Assert.Equal(from.X + 1, level.CurrentModule.X);
        Assert.Equal(from.Z, level.CurrentModule.Z);
        Assert.Equal(int.Parse(visited) + 1, int.Parse(GameStats.GetRoomsVisited()));
    }

    // The generator gives every floor its room count, one start in the front row, one boss
    // room and one shop entrance, and every exit of a room opens onto a room with the way back
    [Fact]
    public void GeneratedFloorsAreWholeAndTheirExitsMatch()
    {
        GameManager manager = Play.StartRun();
        for (int floor = 1; floor <= 8; ++floor)
        {
            for (int seed = 1; seed <= 4; ++seed)
            {
                // Each floor and pass gets its own fixed seed, so a failure repeats. Floor stays
                // below 7919, so no two pairs share a seed: floor 2 pass 1 gives 7921, floor 1
                // pass 2 gives 15839.
                Random.seed = seed * 7919 + floor;
                LevelManager level = new LevelManager(manager);
                bool built = false;
                // Initialize reports the finished build through the callback. It may take several
                // frames, so the test waits up to 200.
                level.Initialize(floor, () => built = true);
                Assert.True(Play.Until(() => built, 200));
                Module[] rooms = level.Modules.Cast<Module>().Where(a_room => a_room.Type != Module.ModuleType.MODULE_None).ToArray();
                // Two more rooms per floor: floor 1 has 8, floor 2 has 10, floor 8 has 8 + 2 * 7 =
                // 22.
                Assert.Equal(8 + 2 * (floor - 1), rooms.Length);
                Assert.Equal(0, Assert.Single(rooms, a_room => a_room.Type == Module.ModuleType.MODULE_Start).Z);
                Assert.Single(rooms, a_room => a_room.IsBossRoom);
                Assert.Single(rooms, a_room => a_room.IsShopRoomEntrance);
                // Types from MODULE_BitfieldMax up are left out of the prefab and exit checks.
                foreach (Module room in rooms.Where(a_room => a_room.Type < Module.ModuleType.MODULE_BitfieldMax))
                {
                    Assert.NotNull(room.Prefab);
                    AssertLeadsBack(level, room, room.HasExitLeft, -1, 0, a_other => a_other.HasExitRight);
                    AssertLeadsBack(level, room, room.HasExitRight, 1, 0, a_other => a_other.HasExitLeft);
                    // A forward exit may also open onto the boss room even when that room has no
                    // back exit.
                    AssertLeadsBack(level, room, room.HasExitForward, 0, 1, a_other => a_other.HasExitBack || a_other.IsBossRoom);
                    AssertLeadsBack(level, room, room.HasExitBack, 0, -1, a_other => a_other.HasExitForward);
                }
                // Every pass builds its own LevelManager and shuts it down before the next seed.
                level.Shutdown();
            }
        }
    }

    private static void AssertLeadsBack(LevelManager a_level, Module a_room, bool a_hasExit, int a_dx, int a_dz, System.Func<Module, bool> a_wayBack)
    {
        if (a_hasExit)
        {
            Module other = a_level.Modules[a_room.X + a_dx, a_room.Z + a_dz];
            // The message names the room, its cell and what it opens onto, so a failing seed can
            // be traced.
            Assert.True(other.Type != Module.ModuleType.MODULE_None && a_wayBack(other), a_room.Type + " at " + a_room.X + "," + a_room.Z + " opens onto " + other.Type);
        }
    }

    // The locked door to the shop refuses a hero without a key, and opens for one key
    [Fact]
    public void ALockedDoorTakesAKey()
    {
        GameManager manager = Play.StartRun();
        LevelManager level = manager.Level;
        // The generator makes exactly one shop entrance per floor, so Single holds.
        Module shop = level.Modules.Cast<Module>().Single(a_room => a_room.IsShopRoomEntrance);
        Assert.True(shop.IsLocked);
        // Walks to a room from which DirectionTo finds a way to the shop.
        Play.WalkToRoom(a_room => Play.DirectionTo(a_room, shop) != Direction.DIRECTION_None);
        Play.ClearRoom();
        Direction toShop = Play.DirectionTo(level.CurrentModule, shop);
        ExitPoints exit = Play.FloorExit(toShop);
        // The hero stops once inside the exit's collider, where Y acts on the door.
        Play.WalkOnto(exit, () => exit.collider.bounds.Contains(Play.Hero().transform.position));
        Play.Frames(10);
        Assert.Equal(0, Player.CurrentKeys);
        // The refusal shows as the locked-chest sound.
        Assert.True(Play.PressUntil(KeyCode.Y, () => Play.EffectGiven(SoundType.SOUND_LockedChest)));
        // After 100 frames the door must neither be unlocking nor open, and the shop must still be
        // locked.
        Play.Frames(100);
        Assert.False(exit.m_portcullis.Unlocking);
        Assert.True(exit.m_portcullis.Locked);
        Assert.True(shop.IsLocked);
        // One key is all the door takes; the count goes back to 0 below.
        Player.CurrentKeys = 1;
        Assert.True(Play.PressUntil(KeyCode.Y, () => exit.m_portcullis.Unlocking));
        // The portcullis opens over time, so this waits up to 300 frames.
        Assert.True(Play.Until(() => !exit.m_portcullis.Locked, 300));
        Assert.Equal(0, Player.CurrentKeys);
        Assert.False(shop.IsLocked);
        Play.GoThrough(toShop);
        Assert.Same(shop, level.CurrentModule);
    }

    // A room's enemies move and keep the exits shut; when the last dies the exits
    // open, the minimap shows the floor again and the room's loot, here influence, drops worth 10
    [Fact]
    public void ClearingARoomOpensItsExits()
    {
        GameManager manager = Play.StartRun();
        LevelManager level = manager.Level;
        Play.GoThrough(Direction.DIRECTION_Forward);
        Module room = level.CurrentModule;
        // On entry, EnemyCount matches the list of spawned enemies.
        Assert.Equal(room.EnemyList.Count, room.EnemyCount);
        Assert.False(room.RoomChangeAllowed());
        // While enemies live, the minimap shows only the room.
        Assert.Equal(MinimapManager.MinimapState.STATE_RoomMap, SettingsManager.MinimapState);
        Enemy[] grunts = room.EnemyList.Select(a_enemy => a_enemy.GetComponent<Enemy>()).ToArray();
        Player hero = Play.Hero();
        Vector3[] before = grunts.Select(a_grunt => a_grunt.transform.position).ToArray();
        // All chance goes to the second entry, so the loot dropped is the influence looked for
        // below.
        UnityEngine.Object.FindObjectOfType<SpawnLootOnCompletion>().m_spawnChances = new[] { 0.0f, 1.0f, 0.0f };
        Play.Frames(60);
        // Passes if at least one grunt moved within 60 frames.
        Assert.True(grunts.Where((a_grunt, i) => a_grunt.transform.position != before[i]).Any());
        // One at a time, as long as any is left (a love bug splits off a fly when hit)
        for (int i = 0; i < 10 && room.EnemyCount > 0; ++i)
        {
            Assert.False(room.RoomChangeAllowed());
            // Entries may be destroyed (null) or already dead. The first living one takes far more
            // damage than any health.
            room.EnemyList.Select(a_enemy => a_enemy == null ? null : a_enemy.GetComponent<Enemy>()).First(a_enemy => a_enemy != null && a_enemy.CurrentHealth > 0).TakeDamage(hero, DamageType.DAMAGE_Melee, 100000, 0, Vector3.zero, 0.0f);
            // 15 frames let the death, and any split, register before the count is read again.
            Play.Frames(15);
        }
        Assert.True(room.RoomChangeAllowed());
        Assert.Equal(0, room.EnemyCount);
        Assert.Equal(MinimapManager.MinimapState.STATE_LevelMap, SettingsManager.MinimapState);
        Pickup_Influence influence = null;
        // The loot appears some frames after the clear, so it is caught as soon as it exists.
        Assert.True(Play.Until(() => (influence = UnityEngine.Object.FindObjectOfType<Pickup_Influence>()) != null));
        Play.WalkTo(influence.transform.position.x);
        Assert.True(Play.Until(() => Player.CurrentInfluence > 0));
        Assert.Equal(10, Player.CurrentInfluence);
    }

    // A room spawns enemies at its spawn points until the floor's budget is spent: 15 + 5 per
    // floor, times the room size (1.4 for a large room)
    [Fact]
    public void ARoomSpawnsItsEnemyBudget()
    {
        GameManager manager = Play.StartRun();
        LevelManager level = manager.Level;
        // A large room with 20 spawn points along x from -38 to 38, 4 apart (i = 19 gives 38).
        GameObject large = Prefabs.Room("Room_Large", "B", false);
        large.GetComponent<ModuleInfo>().m_moduleSize = ModuleInfo.Size.SIZE_Large;
        for (int i = 0; i < 20; ++i)
        {
            Prefabs.EnemySpawnPoint(large, new Vector3(-38.0f + 4.0f * i, 2.0f, 0.0f), ArchetypeSpawner.Archetype.Grunt);
        }
        // Replaces the prefab of the row 1 room in the start's column, which is the room entered
        // going forward.
        level.Modules[level.CurrentModule.X, 1].Prefab = large;
        Play.GoThrough(Direction.DIRECTION_Forward);
        int budget = Mathf.FloorToInt(15 + 5 * 1 * 1.4f);
        // Each enemy costs 3 plus its difficulty level.
        int[] costs = level.CurrentModule.EnemyList.Select(a_enemy => 3 + a_enemy.GetComponent<Enemy>().DifficultyLevel).ToArray();
        // Fewer enemies than spawn points shows that the budget, not the points, stopped spawning.
        Assert.True(costs.Length < 20);
        Assert.True(costs.Sum() >= budget);
        // Spawning stops with the first enemy that reaches the budget: the sum reaches it, and the
        // sum without the last falls short.
        Assert.True(costs.Sum() - costs.Last() < budget);
    }

    // A floor's boss comes from the floor's pool, never twice in a run: the three draws on
    // floor 3 are the Sisters, Grunty and Maw, each with its room
    [Fact]
    public void EachBossOfAFloorsPoolComesOnce()
    {
        Play.Boot();
        // Clears the bosses already drawn, so three draws give floor 3's whole pool.
        BossManager.Reset();
        // Sorted, so the order of the draws does not matter.
        string[] rooms = Enumerable.Range(0, 3).Select(a_draw => BossManager.GetBoss(3).name).OrderBy(a_name => a_name).ToArray();
        Assert.Equal(new[] { "Room_Grunty", "Room_Maw", "Room_Sisters" }, rooms);
    }

    // The level exit of floor 2 leads to floor 3, early summer, with the summer music
    [Fact]
    public void TheLevelExitOfFloorTwoLeadsToSummer()
    {
        GameManager manager = Play.StartRun();
        Play.NextFloor();
        Assert.Equal(2, manager.LevelNum);
        // The floor's boss is out of the way: its room is one with the level exit open
        manager.Level.Modules.Cast<Module>().Single(a_room => a_room.IsBossRoom).Prefab = Prefabs.Room("Room_LevelExit", "B", false, ExitPoints.TransitionType.TRANSITION_Level);
        Play.WalkToRoom(a_room => a_room.IsBossRoom);
        ExitPoints exit = Play.FloorExit(Direction.DIRECTION_Special, ExitPoints.TransitionType.TRANSITION_Level);
        Play.WalkOnto(exit, () => exit.collider.bounds.Contains(Play.Hero().transform.position));
        Play.Frames(10);
        // Y at the exit is pressed until the hero enters the room transition state.
        Assert.True(Play.PressUntil(KeyCode.Y, () => Play.Hero().StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_RoomTransition));
        // The floor change takes many frames, so this waits up to 3000.
        Assert.True(Play.Until(() => manager.LevelNum == 3 && manager.State == GameManager.GameState.STATE_Active, 3000));
        Assert.Equal(LevelManager.LevelType.LEVEL_Summer, manager.Level.LevelTheme);
        Assert.Equal("初夏", manager.Level.GetSeasonName());
        Assert.True(Play.MusicPlaying(SoundType.SOUND_Summer));
    }

    // On a fresh save the rival on floor 7 is Gilgamesh; beating him and hearing him out
    // marks him beaten and ends the run as a victory
    [Fact]
    public void BeatingGilgameshOnFloorSevenWinsTheRun()
    {
        GameManager manager = Play.StartRun();
        // Six NextFloor calls from floor 1 reach floor 7.
        for (int floor = 2; floor <= 7; ++floor)
        {
            Play.NextFloor();
        }
        Assert.Equal(LevelManager.LevelType.LEVEL_Winter, manager.Level.LevelTheme);
        // With Theseus alone in play and a fresh save, the rival is Gilgamesh.
        Assert.Equal(BossType.BOSS_Gilgamesh, StoryManager.GetWinterOneBoss(BossType.BOSS_Theseus, BossType.BOSS_Invalid));
        // Enough health to walk past what the cleared rooms leave behind (bombs, poison, spit)
        Play.Hero().MaxHealth = 100000;
        Play.Hero().CurrentHealth = 100000;
        Play.WalkToRoom(a_room => a_room.IsBossRoom);
        BossGilgamesh rival = Object.FindObjectOfType<BossGilgamesh>();
        Assert.NotNull(rival);
        // Reads through the intro until play resumes with the boss bar up.
        Assert.True(Play.ReadUntil(() => manager.State == GameManager.GameState.STATE_Active && manager.GUI.ActiveBossBar));
        Assert.IsType<AI_BossGilgamesh>(rival.GetComponent<EnemyAI>());
        Play.Hero().EquippedMeleeWeapon.m_damage = 400;
        // The rival's first blow is awaited before the hero fights back.
        Assert.True(Play.HitWhileWaiting());
        // Checks null first, since the rival may already be destroyed.
        Assert.True(Play.FightUntil(() => rival == null || rival.CurrentHealth <= 0));
        Assert.True(Play.Until(() => Object.FindObjectOfType<GilgameshBossCutscene>() != null, 600));
        // GMSK is still 0 while the cutscene runs and is 1 by the time GameOver loads.
        Assert.Equal(0, PlayerPrefs.GetInt("GMSK"));
        Assert.True(Play.ReadUntil(() => Application.loadedLevelName == "GameOver"));
        Assert.Equal(1, PlayerPrefs.GetInt("GMSK"));
        Assert.False(manager.LostToDeath);
        // The game over screen shows Gilgamesh unlocked as a hero
        Assert.True(Play.ReadUntil(() => PlayerPrefs.GetInt("GPMUK") == 1 && PlayerPrefs.GetInt("GMUK") == 1));
    }

    // After Gilgamesh comes Chulainn; once both are beaten the rival is drawn from the other
    // heroes, never one in play nor the reigning god (Hanuman on a fresh save)
    [Fact]
    public void TheRivalSkipsHeroesInPlayAndTheGod()
    {
        Play.Boot();
        StoryManager.SetDefeatedGilgameshPlayer();
        Assert.Equal(BossType.BOSS_Chulainn, StoryManager.GetWinterOneBoss(BossType.BOSS_Theseus));
        StoryManager.SetDefeatedChulainnPlayer();
        System.Collections.Generic.HashSet<BossType> drawn = new System.Collections.Generic.HashSet<BossType>();
        for (int i = 0; i < 300; ++i)
        {
            // Theseus and Midas are in play, and Hanuman is the god, which leaves these four. Over
            // 300 draws, missing one of four has odds below 4 × 0.75^300, about 1e-37.
            drawn.Add(StoryManager.GetWinterOneBoss(BossType.BOSS_Theseus, BossType.BOSS_Midas));
        }
        // Both sides are sorted, so this compares sets.
        Assert.Equal(new[] { BossType.BOSS_Memnon, BossType.BOSS_Gilgamesh, BossType.BOSS_Chulainn, BossType.BOSS_Ghat }.OrderBy(a_boss => a_boss), drawn.OrderBy(a_boss => a_boss));
    }

    // Floor 9 is the astral layout; the god's weapon, spell and blessing come at the hero,
    // who breaks them and strikes the god while its shield is down, twice as it rises once; as
    // Theseus this crowns him: the god becomes Theseus, the win is saved, and the next title
    // wears his colour and locks him
    [Fact]
    public void DethroningTheGodAsTheseusCrownsHim()
    {
        GameManager manager = Play.StartRun();
        // Eight NextFloor calls from floor 1 reach floor 9.
        for (int floor = 2; floor <= 9; ++floor)
        {
            Play.NextFloor();
        }
        LevelManager level = manager.Level;
        Assert.Equal(LevelManager.LevelType.LEVEL_Astral, level.LevelTheme);
        // The astral floor starts the hero at cell 0,0, with the final boss at 4,4.
        Assert.Same(level.Modules[0, 0], level.CurrentModule);
        Assert.Equal(Module.ModuleType.MODULE_AstralFinalBoss, level.Modules[4, 4].Type);
        Module[] rooms = level.Modules.Cast<Module>().ToArray();
        Assert.Equal(4, rooms.Count(a_room => a_room.Type == Module.ModuleType.MODULE_AstralLeftBoss || a_room.Type == Module.ModuleType.MODULE_AstralRightBoss));
        Assert.Equal(15, rooms.Count(a_room => a_room.Type == Module.ModuleType.MODULE_AstralLeftRight));
        // Enough health to walk past what the cleared rooms leave behind (bombs, poison, spit)
        Play.Hero().MaxHealth = 100000;
        Play.Hero().CurrentHealth = 100000;
        Play.WalkToRoom(a_room => a_room.Type == Module.ModuleType.MODULE_AstralFinalBoss);
        BossFinal god = Object.FindObjectOfType<BossFinal>();
        Assert.True(Play.ReadUntil(() => manager.GUI.ActiveBossBar));
        Play.Hero().EquippedMeleeWeapon.m_damage = 1000;
        // Walks to x = 0 before waiting for the god's first blow.
        Play.WalkTo(0.0f);
        Assert.True(Play.HitWhileWaiting());
        // The god's items are targeted first; the god itself only once all of them are broken. No
        // launch rule is given, and the fight ends when CGSK reaches 24.
        Assert.True(Play.FightUntil(() => PlayerPrefs.GetInt("CGSK") == 24, null, a_foe => a_foe is BossFinalItem || Object.FindObjectsOfType<BossFinalItem>().All(a_item => a_item.CurrentHealth <= 0), 2000));
        Assert.Equal(24, PlayerPrefs.GetInt("CGSK"));
        // Only bit 2 of DGWK is checked; the other bits may be anything.
        Assert.Equal(1 << 2, PlayerPrefs.GetInt("DGWK") & (1 << 2));
        Assert.Equal(1, PlayerPrefs.GetInt("GDLK"));
        Assert.True(Play.ReadUntil(() => Application.loadedLevelName == "GameOver"));
        Assert.False(manager.LostToDeath);
        // The title counts as back once its menu text shows.
        Assert.True(Play.ReadUntil(() => Application.loadedLevelName == "Title" && Host.ScreenText().Contains("开始游戏")));
        Assert.Equal(BossTypeExtension.TitleColor(BossType.BOSS_Theseus), Play.Title.m_logo.renderer.material.GetColor("_Color"));
        Assert.False(PersistentManager.GetTheseusUnlocked());
    }
}
