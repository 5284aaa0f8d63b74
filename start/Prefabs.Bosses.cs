// The floor bosses (Bosses area): the rooms "Modules/BossRooms/<Name>" that BossManager loads, each
// with its boss event and the points, hazards and children the event reads, and the bosses under
// "Characters/Enemies/Bosses/*" that the events spawn, with their AIs, parts, spells and
// projectiles; built from the game's own components with blank art.
using System;
using UnityEngine;

public static partial class Prefabs
{
    // Where Grunty's hut stands, left of the way in with room to fall, and where his minions
    // spawn: the first two between the hut and the way in, the others (once the hut leans far)
    // right of the way in
    public const float GRUNTY_X = -8.0f;
    public static readonly float[] GRUNTY_MINION_X = { 2.0f, 6.0f, 24.0f, 32.0f };
    // Where the Automaton stands, at the far right facing the room
    public const float AUTOMATON_X = 30.0f;
    // Where the Hermit comes out, at the right facing the room
    public const float HERMIT_X = 28.0f;
    // Where Son of Grunty flies: at either side, high and along the floor
    public const float SON_X = 28.0f;
    public const float SON_HIGH = 22.0f;
    public const float SON_LOW = 1.0f;
    // How many pieces follow the Burrower's head
    public const int DRAGON_BODY = 4;
    // Where the two Sisters come in, one at either side, high up
    public const float SISTERS_X = 20.0f;
    public const float SISTERS_Y = 20.0f;
    // Where the Master Alchemist stands and brews, at the right
    public const float ALCHEMIST_X = 28.0f;
    // Where Humbaba stands, at the right
    public const float HUMBABA_X = 30.0f;
    // Where the Maw comes up, at either side of its room
    public const float MAW_X = 20.0f;

    static partial void RegisterBosses()
    {
        Host.RegisterResource("Characters/Enemies/Bosses/BossGrunt", BossGrunt());
        Host.RegisterResource("Modules/BossRooms/Grunty", GruntyRoom());
        Host.RegisterResource(EnemyType.ENEMY_Turret.ResourcePath(), Turret().gameObject);
        GameObject automaton;
        BossRoom<TurretBossEvent>("Automaton", new Vector3(AUTOMATON_X, 0.0f, 0.0f), out automaton);
        Host.RegisterResource("Modules/BossRooms/Automaton", automaton);
        Host.RegisterResource(EnemyType.ENEMY_Snail.ResourcePath(), Snail().gameObject);
        Host.RegisterResource("Modules/BossRooms/Hermit", HermitRoom());
        Host.RegisterResource("CustomSpells/DancingSlimeball", DancingSlimeball("DancingSlimeball"));
        Host.RegisterResource(EnemyType.ENEMY_SonOfGrunty.ResourcePath(), SonOfGrunty().gameObject);
        Host.RegisterResource("Modules/BossRooms/SonOfGrunty", SonOfGruntyRoom());
        Host.RegisterResource(EnemyType.ENEMY_Dragon.ResourcePath(), DragonPiece(DRAGON_BODY, true));
        Host.RegisterResource("Modules/BossRooms/Burrower", BurrowerRoom());
        Host.RegisterResource("Modules/BossRooms/Sisters", SistersRoom("B"));
        Host.RegisterResource(EnemyType.ENEMY_BossAlchemist.ResourcePath(), BossAlchemist().gameObject);
        Host.RegisterResource("Modules/BossRooms/Alchemist", AlchemistRoom());
        Host.RegisterResource(EnemyType.ENEMY_Humbaba.ResourcePath(), Humbaba().gameObject);
        Host.RegisterResource("Modules/BossRooms/Humbaba", HumbabaRoom());
        GameObject appendage = SpitWormPrefab("BossWormAppendage", 250, 1);
        appendage.GetComponent<Enemy>().m_type = EnemyType.ENEMY_WormBossAppendage;
        // It takes a while to go under and come up
        Clips(appendage.transform, "hide", 0.8f, "unhide", 0.5f);
        Host.RegisterResource(EnemyType.ENEMY_WormBossAppendage.ResourcePath(), appendage);
        BossWorm worm = BossWorm();
        Host.RegisterResource(EnemyType.ENEMY_BossWorm.ResourcePath(), worm.gameObject);
        Host.RegisterResource("CustomSpells/LivingSpitSlimeball", worm.m_startSpell.GetComponent<Spell_LivingSpit>().SpawnObject);
        // The Sisters' eggs the spirit of the Sisters lays: a fly's, and a poison cloud's
        Host.RegisterResource("CustomSpells/SisterEgg", EggPrefab("SisterEgg", Resources.Load(EnemyType.ENEMY_Fly.ResourcePath()) as GameObject));
        Host.RegisterResource("CustomSpells/SisterEggPoison", EggPrefab("SisterEggPoison", PoisonCloudPrefab()));
        GameObject maw;
        WormBossEvent mawFight = BossRoom<WormBossEvent>("Maw", Vector3.zero, out maw);
        mawFight.LeftEmergePoint = Point(maw, "LeftEmergePoint", new Vector3(-MAW_X, 0.0f, 0.0f));
        mawFight.RightEmergePoint = Point(maw, "RightEmergePoint", new Vector3(MAW_X, 0.0f, 0.0f));
        // The tunnels it comes up through (their first piece holds the parts)
        mawFight.m_extensionsForLayerChange = new[] { Child(maw, "Tunnels") };
        Child(Child(mawFight.m_extensionsForLayerChange[0], "Tunnel"), "Piece", typeof(MeshRenderer));
        Host.RegisterResource("Modules/BossRooms/Maw", maw);
    }

    // The Sisters' room, entered from a_entry (see BossRoom): where each comes in
    public static GameObject SistersRoom(string a_entry)
    {
        GameObject sisters;
        SistersBossEvent flies = BossRoom<SistersBossEvent>("Sisters", new Vector3(-SISTERS_X, SISTERS_Y, 0.0f), out sisters, a_entry);
        flies.BossSpawnPosition2 = Point(sisters, "BossSpawnPosition2", new Vector3(SISTERS_X, SISTERS_Y, 0.0f)).gameObject;
        return sisters;
    }

    // A floor boss's room, entered from behind: its event with the fields every boss event reads
    // that it has: where the boss spawns, the barrier over the way in that drops, the jump pads
    // (here level exits) shown when the boss dies, the boss chest and where it drops. An astral
    // boss room is entered from the side a_entry names, and its pads lead on to the room ahead.
    public static T BossRoom<T>(string a_name, Vector3 a_bossPosition, out GameObject a_room, string a_entry = "B") where T : RoomEvent
    {
        bool astral = a_entry != "B";
        a_room = Room("Room_" + a_name, a_entry, false);
        T fight = Event<T>(a_room, a_name);
        SetField(fight, "BossSpawnPosition", Point(a_room, "BossSpawnPosition", a_bossPosition).gameObject);
        // The barrier stands in the back door, behind the floor the fight is on
        GameObject barrier = Child(a_room, "FinishBarrier", typeof(BoxCollider));
        barrier.transform.localPosition = new Vector3(DEPTH_EXIT_X, 3.0f, 8.0f);
        barrier.GetComponent<BoxCollider>().size = new Vector3(6.0f, 6.0f, 2.0f);
        SetField(fight, "FinishBarrier", barrier);
        SetField(fight, "LootSpawnPoint", Point(a_room, "LootSpawnPoint", new Vector3(-6.0f, 1.0f, 0.0f)).gameObject);
        SetField(fight, "Loot", BossChest());
        string[] pads = { "JumpPad", "OtherJumpPad" };
        for (int i = 0; i < pads.Length; ++i)
        {
            GameObject pad = Child(a_room, pads[i]);
            Exit(pad, astral ? Direction.DIRECTION_Forward : Direction.DIRECTION_Special, i == 0 ? SPECIAL_EXIT_X : -SPECIAL_EXIT_X, astral ? ExitPoints.TransitionType.TRANSITION_Astral : ExitPoints.TransitionType.TRANSITION_Level);
            pad.SetActive(false);
            SetField(fight, pads[i], pad);
        }
        return fight;
    }

    // A boss: its class, type and AI on an enemy body (named after its path) with the animation its attacks play, the designer's
    // health, and its start spell
    private static T Boss<T>(EnemyType a_type, Type a_aiType, int a_health, GameObject a_startSpell) where T : Enemy
    {
        string path = a_type.ResourcePath();
        GameObject body = EnemyPrefab(path.Substring(path.LastIndexOf('/') + 1), typeof(T), a_aiType ?? typeof(Animation));
        if (a_aiType != null)
        {
            body.AddComponent<Animation>();
        }
        T boss = body.GetComponent<T>();
        boss.m_type = a_type;
        SetField(boss, "m_eMaxHealth", a_health);
        boss.m_startSpell = a_startSpell;
        return boss;
    }

    // The clips of a body's animation that take time, in pairs of name and seconds (guessed)
    private static void Clips(Component a_body, params object[] a_clips)
    {
        for (int i = 0; i < a_clips.Length; i += 2)
        {
            a_body.GetComponent<Animation>().AddClip(Host.Clip((float)a_clips[i + 1]), (string)a_clips[i]);
        }
    }

    // A point a_parent carries (a bone, a muzzle), at a_position in its own space
    private static Transform Bone(Component a_parent, string a_name, Vector3 a_position)
    {
        return Point(a_parent.gameObject, a_name, a_position);
    }

    // Something thrown or falling: a body of a_components (its solid part behind the line the
    // characters walk, so that it lands without blocking them) and a trigger around it
    private static GameObject Thrown(string a_name, params Type[] a_components)
    {
        GameObject thrown = Prefab(a_name, typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer));
        thrown.GetComponent<SphereCollider>().center = new Vector3(0.0f, 0.0f, 2.0f);
        foreach (Type type in a_components)
        {
            Scenes.Blank(thrown.AddComponent(type));
        }
        TriggerBox(thrown, "Trigger", 0.0f, new Vector3(2.0f, 2.0f, 2.0f)).transform.localPosition = Vector3.down;
        return thrown;
    }

    // A fire that burns the hero it touches, for a_life seconds
    private static GameObject FirePrefab(string a_name, float a_life)
    {
        GameObject fire = Thrown(a_name, typeof(Fire), typeof(ParticleSystem));
        fire.tag = "CleanUp";
        fire.GetComponent<Fire>().m_lifetime = a_life;
        return fire;
    }

    // The Automaton: a turret that shoots bouncing bolts (or, in its other mode, exploding ones),
    // lobs bombs, sprays fire from its two exhaust pipes, sweeps a laser, and hides in its shield;
    // its head and pipes point the way it shoots (it looks left, its pipes out behind)
    private static Turret Turret()
    {
        Turret turret = Boss<Turret>(EnemyType.ENEMY_Turret, typeof(AI_Turret), 3000, Spell(typeof(Spell_Bounce)));
        // Guessed: its build, what it shoots and how
        turret.m_eMeleePower = 50;
        turret.m_eKnockbackTime = 0.5f;
        turret.m_eDashTime = 0.3f;
        turret.m_turretBase = Bone(turret, "TurretBase", new Vector3(0.0f, 1.5f, 0.0f));
        turret.m_turretHead = Bone(turret.m_turretBase, "TurretHead", new Vector3(0.0f, 0.0f, 2.0f));
        turret.m_upperPipeBase = Bone(turret, "UpperPipeBase", new Vector3(0.0f, 5.0f, 0.0f));
        turret.m_upperPipeHead = Bone(turret.m_upperPipeBase, "UpperPipeHead", new Vector3(0.0f, 1.0f, -1.0f));
        turret.m_lowerPipeBase = Bone(turret, "LowerPipeBase", new Vector3(0.0f, 1.0f, 0.0f));
        turret.m_lowerPipeHead = Bone(turret.m_lowerPipeBase, "LowerPipeHead", new Vector3(0.0f, -0.2f, -1.0f));
        turret.m_shield = Child(turret.gameObject, "Shield", typeof(MeshRenderer), typeof(Shield)).GetComponent<Shield>();
        turret.m_shield.m_fullShield = true;
        turret.m_laserObject = Child(turret.m_turretHead.gameObject, "Laser", typeof(MeshRenderer));
        turret.m_exhaustSprayPrefab = FirePrefab("ExhaustSpray", 5.0f);
        turret.m_altModeCarpetBomb = FirePrefab("FireBomb", 5.0f);
        turret.m_carpetBombPrefab = Thrown("CarpetBomb", typeof(Barrel));
        turret.m_carpetBombPrefab.GetComponent<DynamicObject>().m_health = 1;
        turret.m_altModeSpell = Spell(typeof(Spell_Explode));
        Spell_Explode explode = turret.m_altModeSpell.GetComponent<Spell_Explode>();
        explode.m_numSpawnedProjectiles = 6;
        explode.m_spawnedProjectilePrefab = explode.m_spellProjectile;
        foreach (Spell spell in new[] { turret.m_startSpell.GetComponent<Spell>(), explode })
        {
            spell.m_spellDamage = 50;
            spell.m_speed = 30.0f;
        }
        turret.flipTranslationCurveX = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));
        turret.flipTranslationCurveY = turret.flipTranslationCurveX;
        turret.rotationCurveX = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 180.0f));
        return turret;
    }

    // A zone that hurts whom it touches (the boss sets the damage), on a body when a_falls
    private static GameObject DamageZonePrefab(string a_name, float a_size, bool a_falls)
    {
        GameObject zone = Prefab(a_name, typeof(SphereCollider), typeof(MeshRenderer), typeof(DamageZone));
        zone.GetComponent<SphereCollider>().isTrigger = true;
        zone.GetComponent<SphereCollider>().radius = a_size;
        if (a_falls)
        {
            zone.AddComponent<Rigidbody>().useGravity = false;
        }
        return zone;
    }

    // The Hermit: a snail whose shell hides it; from under the shell it sends slime round the
    // room, spits parasites and brings rocks down from the roof (a rock that strikes the shell
    // brings it out); out of it, it swipes with its claw and vomits. It looks left.
    private static Snail Snail()
    {
        Snail snail = Boss<Snail>(EnemyType.ENEMY_Snail, typeof(AI_Snail), 4000, null);
        // The Renderer's two materials (body and shell)
        snail.transform.FindChild("Renderer").GetComponent<Renderer>().sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
        Transform hips = Bone(snail, "Hips", new Vector3(0.0f, 3.0f, 0.0f));
        // The claw reaches down before it, to the floor a few units ahead
        Transform claw = Bone(Bone(Bone(hips, "R_TopArm", Vector3.zero), "R_TopArm1", Vector3.zero), "R_TopArm2", new Vector3(0.0f, 0.0f, 2.0f));
        Bone(claw, "R_TopArmEnd", new Vector3(0.0f, -2.5f, 3.0f));
        Transform shell = Bone(hips, "Shell", new Vector3(0.0f, 2.0f, -1.0f));
        Bone(shell, "FlySpawnPosition", new Vector3(0.0f, 3.0f, 0.0f));
        Bone(Bone(Bone(Bone(Bone(hips, "Spine", Vector3.zero), "Spine1", Vector3.zero), "Spine2", Vector3.zero), "Head", new Vector3(0.0f, 1.0f, 2.0f)), "Tooth4", Vector3.zero);
        snail.m_secretionPoint = Bone(shell, "SecretionPoint", new Vector3(0.0f, 3.0f, 0.0f));
        TriggerBox(snail.gameObject, "ChildCollider", 0.0f, new Vector3(4.0f, 4.0f, 4.0f), typeof(EnemyLaunchCollider));
        TriggerBox(shell.gameObject, "ShellCollider", 0.0f, new Vector3(6.0f, 5.0f, 4.0f));
        // Guessed: the slime's pace and sting, its parasites (small and common flies), the rock
        // rain (four seconds of a rock each fifth of one) and the vomit
        snail.m_slimeballPrefab = DamageZonePrefab("Slimeball", 1.5f, false);
        snail.m_slimeballSpeed = 30.0f;
        snail.m_slimeballDamage = 50;
        snail.m_parasiteTypes = new[] { EnemyType.ENEMY_SmallFly, EnemyType.ENEMY_Fly };
        snail.m_parasiteOdds = new[] { 0.7f, 0.3f };
        snail.m_parasiteSpawns = 3;
        snail.m_rockPrefab = Thrown("FallingRock", typeof(FallingRock));
        snail.m_rockPrefab.GetComponent<FallingRock>().m_damage = 50;
        snail.m_rainLength = 4.0f;
        snail.m_timeBetweenRainRocks = 0.2f;
        snail.m_vomitCollisionPrefab = DamageZonePrefab("VomitCollision", 1.5f, true);
        return snail;
    }

    // The Hermit's room: where the snail comes out (the right, facing the room), the corners its
    // slime goes round (SlimeCorners) and the roof its rocks fall from (RockZone)
    private static GameObject HermitRoom()
    {
        GameObject room;
        BossRoom<SnailBossEvent>("Hermit", new Vector3(HERMIT_X, 0.0f, 0.0f), out room);
        GameObject corners = Child(room, "SlimeCorners");
        Point(corners, "TopRight", new Vector3(ROOM_HALF_WIDTH - 2.0f, ROOM_HEIGHT - 2.0f, 0.0f));
        Point(corners, "TopLeft", new Vector3(2.0f - ROOM_HALF_WIDTH, ROOM_HEIGHT - 2.0f, 0.0f));
        Point(corners, "BottomLeft", new Vector3(2.0f - ROOM_HALF_WIDTH, 1.0f, 0.0f));
        Point(corners, "BottomRight", new Vector3(ROOM_HALF_WIDTH - 2.0f, 1.0f, 0.0f));
        GameObject rocks = Child(room, "RockZone");
        Point(rocks, "Leftbound", new Vector3(-20.0f, ROOM_HEIGHT - 2.0f, 0.0f));
        Point(rocks, "Rightbound", new Vector3(HERMIT_X + 4.0f, ROOM_HEIGHT - 2.0f, 0.0f));
        return room;
    }

    // A slimeball that hops about, hurting whom it touches
    private static GameObject DancingSlimeball(string a_name)
    {
        GameObject ball = Thrown(a_name, typeof(DancingSlimeball));
        ball.tag = "CleanUp";
        Scenes.Blank(ball.transform.FindChild("Trigger").gameObject.AddComponent<DamageZone>());
        return ball;
    }

    // Son of Grunty: Grunty's son riding a great fly from one side of the room to the other; he
    // throws bombs and fire, the fly spits and lays eggs on bombing runs, and charges along the
    // floor (its damage zone); its shield holds off blows but after a charge
    private static SonOfGrunty SonOfGrunty()
    {
        SonOfGrunty son = Boss<SonOfGrunty>(EnemyType.ENEMY_SonOfGrunty, typeof(AI_SonOfGrunty), 2500, Spell(typeof(Spell_Bullet)));
        // The fly carries itself
        son.GetComponent<Movement>().m_gravity = 0.0f;
        GameObject junior = Child(son.gameObject, "GruntyJunior", typeof(Grunt), typeof(Animation));
        Child(junior, "Renderer", typeof(SkinnedMeshRenderer));
        son.m_gruntyJuniorHand = Bone(junior.transform, "Hand", new Vector3(0.0f, 5.0f, 1.0f));
        son.m_birthPoint = Bone(son, "BirthPoint", new Vector3(0.0f, -0.5f, 0.0f));
        son.m_castPoint = Bone(son, "CastPoint", new Vector3(0.0f, 1.0f, 1.5f));
        son.m_shield = Child(son.gameObject, "Shield", typeof(MeshRenderer));
        TriggerBox(son.m_shield, "ShieldCollider", 0.0f, new Vector3(5.0f, 6.0f, 4.0f));
        son.m_flyChargeDamageZone = TriggerBox(son.gameObject, "FlyChargeZone", 0.0f, new Vector3(4.0f, 4.0f, 4.0f), typeof(DamageZone)).GetComponent<DamageZone>();
        son.m_hardModeParticle = Child(son.gameObject, "HardModeParticle", typeof(ParticleSystem));
        son.m_hardModeParticle.SetActive(false);
        son.m_hardModeSpell = Spell(typeof(Spell_SpawnBounce));
        son.m_hardModeSpell.GetComponent<Spell_SpawnBounce>().SpawnObject = DancingSlimeball("SonOfGruntySlimeball");
        // Guessed: a bomb and a fire to throw, and the egg the fly lays
        son.m_throwProjectiles = new[] { Thrown("ThrownBomb", typeof(Barrel)), FirePrefab("ThrownFire", 5.0f) };
        son.m_egg = Thrown("FlyEgg", typeof(Egg));
        son.m_egg.tag = "SeasonalContainer";
        son.m_egg.GetComponent<Egg>().m_hatchling = Resources.Load(EnemyType.ENEMY_SmallFly.ResourcePath()) as GameObject;
        return son;
    }

    // Son of Grunty's room: where he flies high at either side and low along the floor, and two
    // jump pads (level exits)
    private static GameObject SonOfGruntyRoom()
    {
        GameObject room;
        SonOfGruntyEvent fight = BossRoom<SonOfGruntyEvent>("SonOfGrunty", new Vector3(0.0f, SON_HIGH, 0.0f), out room);
        fight.MovePositionLeft = Point(room, "MovePositionLeft", new Vector3(-SON_X, SON_HIGH, 0.0f));
        fight.MovePositionRight = Point(room, "MovePositionRight", new Vector3(SON_X, SON_HIGH, 0.0f));
        fight.MovePositionBottomLeft = Point(room, "MovePositionBottomLeft", new Vector3(-SON_X, SON_LOW, 0.0f));
        fight.MovePositionBottomRight = Point(room, "MovePositionBottomRight", new Vector3(SON_X, SON_LOW, 0.0f));
        return room;
    }

    // The Burrower, a piece of it and the pieces behind it (a_behind of them), the last its tail:
    // each burrows along the paths of its room (iTween) after the one before, hurting whom it
    // touches (its damage zone); launched foes hurt it, nothing else; the head carries grunts
    // (at its grab points) into the room and has the AI
    private static GameObject DragonPiece(int a_behind, bool a_head)
    {
        DragonPiece piece = Boss<DragonPiece>(EnemyType.ENEMY_Dragon, a_head ? typeof(AI_Dragon) : null, a_head ? 4000 : 50, null);
        piece.name = a_head ? "DragonHead" : "DragonBody" + a_behind;
        // Guessed: its bulk, pace along the paths, the gap between pieces and the hurt it deals;
        // the health of its pieces (a launched grunt kills one, and costs the head 2000)
        CharacterController controller = piece.GetComponent<CharacterController>();
        controller.radius = 1.5f;
        controller.height = 3.0f;
        controller.center = Vector3.zero;
        piece.GetComponent<Movement>().m_gravity = 0.0f;
        piece.GetComponent<Movement>().m_moveSpeed = 18.0f;
        piece.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        piece.m_initialOffset = 4.0f;
        piece.m_damage = 50;
        piece.m_damageType = DamageType.DAMAGE_Impact;
        piece.m_damageZone = TriggerBox(piece.gameObject, "DamageZone", 0.0f, new Vector3(3.5f, 3.5f, 3.5f), typeof(DamageZone));
        piece.m_damageZone.transform.localPosition = new Vector3(0.0f, -1.75f, 0.0f);
        piece.m_gruntGrabPoints = new Transform[a_head ? 2 : 0];
        for (int i = 0; i < piece.m_gruntGrabPoints.Length; ++i)
        {
            piece.m_gruntGrabPoints[i] = Bone(piece, "GruntGrabPoint" + i, new Vector3(0.0f, 2.0f, 2.0f * i - 1.0f));
        }
        piece.m_nextDragonPiecePrefab = a_behind > 0 ? DragonPiece(a_behind - 1, false) : null;
        return piece.gameObject;
    }

    // The Burrower's paths through its room (nodes in the room's space; it enters at the first):
    // a rush through the middle, one along the floor, leaps in and out of the floor; all low
    // enough for a launched grunt to reach
    private static readonly System.Collections.Generic.Dictionary<string, Vector3[]> DRAGON_PATHS = new System.Collections.Generic.Dictionary<string, Vector3[]>
    {
        { "MidRush", new[] { new Vector3(-48.0f, 4.0f, 0.0f), new Vector3(-20.0f, 6.0f, 0.0f), new Vector3(0.0f, 7.0f, 0.0f), new Vector3(20.0f, 6.0f, 0.0f), new Vector3(48.0f, 4.0f, 0.0f) } },
        { "GroundRush", new[] { new Vector3(-48.0f, -8.0f, 0.0f), new Vector3(-30.0f, 1.5f, 0.0f), new Vector3(0.0f, 2.0f, 0.0f), new Vector3(30.0f, 1.5f, 0.0f), new Vector3(48.0f, -8.0f, 0.0f) } },
        { "Shark", new[] { new Vector3(-44.0f, -8.0f, 0.0f), new Vector3(-28.0f, 10.0f, 0.0f), new Vector3(-12.0f, -8.0f, 0.0f), new Vector3(0.0f, 10.0f, 0.0f), new Vector3(12.0f, -8.0f, 0.0f), new Vector3(28.0f, 10.0f, 0.0f), new Vector3(44.0f, -8.0f, 0.0f) } },
    };

    // The Burrower's room: its paths and where each comes out (forward and reversed), the walls,
    // floor and roof it burrows through (their dust and rumble), and the tunnels beyond the walls
    private static GameObject BurrowerRoom()
    {
        GameObject room;
        DragonBossEvent fight = BossRoom<DragonBossEvent>("Burrower", new Vector3(-48.0f, 4.0f, 0.0f), out room);
        System.Collections.Generic.List<Transform> warnings = new System.Collections.Generic.List<Transform>();
        foreach (System.Collections.Generic.KeyValuePair<string, Vector3[]> path in DRAGON_PATHS)
        {
            iTweenPath tween = Child(room, path.Key + "Path", typeof(iTweenPath)).GetComponent<iTweenPath>();
            tween.pathName = path.Key;
            tween.nodes.AddRange(path.Value);
            warnings.Add(Point(room, path.Key, Surface(path.Value[0], path.Value[1])));
            warnings.Add(Point(room, path.Key + "Reversed", Surface(path.Value[path.Value.Length - 1], path.Value[path.Value.Length - 2])));
        }
        fight.m_pathWarningPositions = warnings.ToArray();
        foreach (DragonRumbleTrigger.RumbleSide side in Enum.GetValues(typeof(DragonRumbleTrigger.RumbleSide)))
        {
            bool wall = side == DragonRumbleTrigger.RumbleSide.Leftwall || side == DragonRumbleTrigger.RumbleSide.Rightwall;
            float x = side == DragonRumbleTrigger.RumbleSide.Leftwall ? -ROOM_HALF_WIDTH - 2.0f : side == DragonRumbleTrigger.RumbleSide.Rightwall ? ROOM_HALF_WIDTH + 2.0f : 0.0f;
            GameObject crust = TriggerBox(room, side.ToString(), x, wall ? new Vector3(4.0f, ROOM_HEIGHT, 20.0f) : new Vector3(ROOM_HALF_WIDTH * 2.0f, 4.0f, 20.0f), typeof(DragonParticleTrigger), typeof(DragonRumbleTrigger));
            crust.transform.localPosition += side == DragonRumbleTrigger.RumbleSide.Floor ? Vector3.down * 4.0f : side == DragonRumbleTrigger.RumbleSide.Ceiling ? Vector3.up * ROOM_HEIGHT : Vector3.zero;
            crust.GetComponent<DragonParticleTrigger>().m_rumbleSide = side;
            crust.GetComponent<DragonRumbleTrigger>().m_Direction = side;
        }
        fight.Extensions = new[] { Child(room, "Tunnels", typeof(MeshRenderer)) };
        return room;
    }

    // Where a path from a_outside to a_inside breaks through the room's floor or walls
    private static Vector3 Surface(Vector3 a_outside, Vector3 a_inside)
    {
        float t = a_outside.y < 0.0f ? -a_outside.y / (a_inside.y - a_outside.y) : (Mathf.Abs(a_outside.x) - ROOM_HALF_WIDTH) / Mathf.Abs(a_inside.x - a_outside.x);
        return Vector3.Lerp(a_outside, a_inside, t);
    }

    // The Master Alchemist: brews at his cauldron behind his shield, throws fire pots (his spell:
    // bolts that leave fire pillars), ice pots (the floor's spikes rise), poison pots (rain over
    // a stretch of the room), rushes about as lightning, and hides while his lab assistants fight
    private static BossAlchemist BossAlchemist()
    {
        GameObject pillar = Prefab("FirePillar", typeof(BoxCollider), typeof(FirePillar));
        pillar.GetComponent<BoxCollider>().isTrigger = true;
        pillar.GetComponent<BoxCollider>().size = new Vector3(3.0f, 3.0f, 1.0f);
        GameObject spell = Spell(typeof(Spell_Spawner));
        spell.GetComponent<Spell_Spawner>().SpawnObject = pillar;
        BossAlchemist alchemist = Boss<BossAlchemist>(EnemyType.ENEMY_BossAlchemist, typeof(AI_BossAlchemist), 3000, spell);
        // Guessed: his pace, throws and blows
        alchemist.m_eMeleePower = 50;
        alchemist.m_eKnockbackTime = 0.5f;
        alchemist.m_eDashTime = 0.3f;
        alchemist.m_throwSpeed = 30.0f;
        alchemist.m_throwOrigin = Bone(alchemist, "ThrowOrigin", new Vector3(0.0f, 4.0f, 1.0f));
        // He laughs (open to blows) and winds up his throws and drinks for a while
        Clips(alchemist, "Laugh", 2.0f, "psychicThrowWindup", 0.6f, "psychicThrowAndToIdle", 0.6f, "Drink", 1.5f, "hide", 0.5f);
        alchemist.m_shield = Child(alchemist.gameObject, "Shield", typeof(SphereCollider), typeof(MeshRenderer));
        alchemist.m_shield.GetComponent<SphereCollider>().radius = 3.0f;
        alchemist.m_drinkPot = Child(alchemist.gameObject, "DrinkPot", typeof(MeshRenderer));
        alchemist.m_LightningField = Child(alchemist.gameObject, "LightningField", typeof(SphereCollider), typeof(DamageZone));
        alchemist.m_LightningField.GetComponent<SphereCollider>().isTrigger = true;
        alchemist.m_LightningField.GetComponent<SphereCollider>().radius = 3.0f;
        alchemist.m_LightningField.SetActive(false);
        alchemist.m_launchCollider = TriggerBox(alchemist.gameObject, "ChildCollider", 0.0f, new Vector3(2.0f, 4.0f, 2.0f), typeof(EnemyLaunchCollider));
        TriggerBox(alchemist.gameObject, "Head", 0.0f, new Vector3(2.0f, 2.0f, 2.0f), typeof(EnemyHead)).transform.localPosition = new Vector3(0.0f, 3.5f, 0.0f);
        string[] doodads = { "m_doodad1", "m_doodad2", "m_doodad3", "m_doodad4" };
        foreach (string doodad in doodads)
        {
            SetField(alchemist, doodad, Child(alchemist.gameObject, doodad.Substring(2), typeof(MeshRenderer)));
        }
        // The pot he brews: it breaks where it lands; its first child (and that one's) the glow
        alchemist.m_potPrefab = Thrown("AlchemistPot", typeof(Pot), typeof(Animation));
        Child(alchemist.m_potPrefab.transform.GetChild(0).gameObject, "Glow");
        return alchemist;
    }

    // The Master Alchemist's room: where he stands and brews (his cauldron and spoon, hidden
    // till he comes), where his pots appear, his lightning's two paths, the ice spikes along the
    // floor, five stretches of poison rain and the spots his lab assistants come from
    private static GameObject AlchemistRoom()
    {
        GameObject room;
        AlchBossEvent fight = BossRoom<AlchBossEvent>("Alchemist", Vector3.zero, out room);
        fight.NeutralPosition = Point(room, "NeutralPosition", new Vector3(ALCHEMIST_X, 0.0f, 0.0f));
        fight.Cauldron = Child(room, "Cauldron", typeof(MeshRenderer), typeof(Animation));
        fight.Cauldron.transform.localPosition = new Vector3(ALCHEMIST_X + 4.0f, 0.0f, 2.0f);
        fight.Cauldron.SetActive(false);
        fight.CauldronSpoon = Child(fight.Cauldron, "CauldronSpoon", typeof(MeshRenderer));
        fight.PotSpawnPoint = Point(room, "PotSpawnPoint", new Vector3(ALCHEMIST_X + 4.0f, 8.0f, 0.0f)).gameObject;
        fight.LightningPath = Child(room, "LightningPath");
        Vector3[][] lightning = { new[] { new Vector3(ALCHEMIST_X, 2.0f, 0.0f), new Vector3(10.0f, 12.0f, 0.0f), new Vector3(-10.0f, 2.0f, 0.0f), new Vector3(-30.0f, 12.0f, 0.0f), new Vector3(ALCHEMIST_X, 2.0f, 0.0f) }, new[] { new Vector3(ALCHEMIST_X, 2.0f, 0.0f), new Vector3(0.0f, 20.0f, 0.0f), new Vector3(-30.0f, 2.0f, 0.0f), new Vector3(0.0f, 2.0f, 0.0f), new Vector3(ALCHEMIST_X, 2.0f, 0.0f) } };
        string[] names = { "LightningRush", "LightningCircle" };
        for (int i = 0; i < names.Length; ++i)
        {
            iTweenPath path = Child(fight.LightningPath, names[i], typeof(iTweenPath)).GetComponent<iTweenPath>();
            path.pathName = names[i];
            path.nodes.AddRange(lightning[i]);
        }
        fight.SpikesObject = IceSpikes(room);
        fight.PoisonRainZones = new GameObject[5];
        fight.PoisonRainParticles = new GameObject[5];
        for (int i = 0; i < fight.PoisonRainZones.Length; ++i)
        {
            float x = -ROOM_HALF_WIDTH + 8.0f + 16.0f * i;
            GameObject zone = TriggerBox(room, "PoisonRainZone" + i, x, new Vector3(16.0f, ROOM_HEIGHT, 4.0f), typeof(PoisonRain));
            // Guessed: how fast the rain falls and how long it stays
            zone.GetComponent<PoisonRain>().RainSpeed = 2.0f;
            zone.GetComponent<PoisonRain>().RainPersistance = 3.0f;
            fight.PoisonRainZones[i] = zone;
            fight.PoisonRainParticles[i] = Point(room, "PoisonRainParticle" + i, new Vector3(x, ROOM_HEIGHT, 0.0f)).gameObject;
            fight.PoisonRainParticles[i].AddComponent<ParticleSystem>();
        }
        fight.LabAssistantSpawns = Array.ConvertAll(Points(room, "LabAssistantSpawn", 3), a_point => a_point.gameObject);
        return room;
    }

    // Ice spikes along the floor of a room: the spikes' art and the hurt boxes that rise with it
    private static GameObject IceSpikes(GameObject a_room)
    {
        IceSpikes spikes = Child(a_room, "IceSpikes", typeof(IceSpikes)).GetComponent<IceSpikes>();
        spikes.spikeArt = new[] { Child(spikes.gameObject, "SpikeArt", typeof(MeshRenderer)) };
        spikes.hurtboxes = new[] { TriggerBox(spikes.gameObject, "SpikeHurtbox", 0.0f, new Vector3(ROOM_HALF_WIDTH * 2.0f, 1.5f, 4.0f), typeof(Spikes)) };
        spikes.hurtboxes[0].GetComponent<Spikes>().isGroundSpike = true;
        return spikes.gameObject;
    }

    // Humbaba, the winter giant: slams the floor so ice pillars burst up one after another towards
    // the hero, calls frozen orbs from his staff, raises the ice age (pillars all along the floor
    // but for a gap), and roars: spiked platforms rise, the floor's ice spikes rise, a tear to
    // the astral opens. He looks left.
    private static Humbaba Humbaba()
    {
        Humbaba humbaba = Boss<Humbaba>(EnemyType.ENEMY_Humbaba, typeof(AI_Humbaba), 5000, Spell(typeof(Spell_HumbabaShard)));
        // Guessed: his bulk, where his staff calls orbs, and his pillars' size
        CharacterController controller = humbaba.GetComponent<CharacterController>();
        controller.radius = 2.0f;
        controller.height = 8.0f;
        controller.center = new Vector3(0.0f, 4.0f, 0.0f);
        Bone(humbaba, "OrbSpawnPosition", new Vector3(0.0f, 10.0f, 3.0f));
        humbaba.m_icePillarPrefab = IcePillar("IcePillar");
        humbaba.m_iceAgePrefabs = new[] { IcePillar("IceAgePillar"), IcePillar("IceAgeShard") };
        return humbaba;
    }

    // An ice pillar that bursts up out of the floor, hurting whom it strikes
    private static GameObject IcePillar(string a_name)
    {
        GameObject pillar = Prefab(a_name, typeof(BoxCollider), typeof(MeshRenderer), typeof(IcePillar));
        pillar.GetComponent<BoxCollider>().isTrigger = true;
        pillar.GetComponent<BoxCollider>().size = new Vector3(2.0f, 8.0f, 4.0f);
        return pillar;
    }

    // Humbaba's room: where he stands (the right, facing the room), the stretch his slam freezes,
    // the spots of the ice age along the floor, the floor's ice spikes, the spiked platforms his
    // first roar raises (hidden, on the layer characters pass through till they are up), where
    // the astral tear opens, and the winter's rocks floating by
    private static GameObject HumbabaRoom()
    {
        GameObject room;
        HumbabaBossEvent fight = BossRoom<HumbabaBossEvent>("Humbaba", new Vector3(HUMBABA_X, 0.0f, 0.0f), out room);
        fight.FloorSpikesObject = IceSpikes(room);
        fight.FlashFreezeLeft = Point(room, "FlashFreezeLeft", new Vector3(2.0f - ROOM_HALF_WIDTH, 0.0f, 0.0f)).gameObject;
        fight.FlashFreezeRight = Point(room, "FlashFreezeRight", new Vector3(HUMBABA_X - 4.0f, 0.0f, 0.0f)).gameObject;
        fight.SpikeLaunchPositions = new Transform[13];
        for (int i = 0; i < fight.SpikeLaunchPositions.Length; ++i)
        {
            fight.SpikeLaunchPositions[i] = Point(room, "SpikeLaunchPosition" + i, new Vector3(4.0f - ROOM_HALF_WIDTH + 5.0f * i, 0.0f, 0.0f));
        }
        fight.AstralTearSpawnPoint = Point(room, "AstralTearSpawnPoint", new Vector3(0.0f, 20.0f, 0.0f)).gameObject;
        fight.SpikedPlatforms = new GameObject[2];
        for (int i = 0; i < fight.SpikedPlatforms.Length; ++i)
        {
            GameObject platform = Child(room, "SpikedPlatform" + i, typeof(BoxCollider), typeof(Rigidbody), typeof(MeshRenderer));
            platform.transform.localPosition = new Vector3(-20.0f + 16.0f * i, 4.0f, 0.0f);
            platform.GetComponent<BoxCollider>().size = new Vector3(8.0f, 1.0f, 20.0f);
            platform.GetComponent<BoxCollider>().enabled = false;
            platform.GetComponent<Rigidbody>().isKinematic = true;
            platform.layer = 12;
            TriggerBox(platform, "DamageZone", 0.0f, new Vector3(8.0f, 4.0f, 4.0f), typeof(SpikedPlatform)).transform.localPosition = Vector3.down * 4.0f;
            platform.SetActive(false);
            fight.SpikedPlatforms[i] = platform;
        }
        // Guessed: how the rocks drift and turn
        foreach (float x in new[] { -30.0f, 10.0f })
        {
            WinterRock rock = Child(room, "WinterRock", typeof(MeshRenderer), typeof(WinterRock)).GetComponent<WinterRock>();
            rock.transform.localPosition = new Vector3(x, 30.0f, 8.0f);
            rock.xRotationSpeed = rock.yRotationSpeed = rock.zRotationSpeed = 0.2f;
            rock.xTranslationSpeed = rock.yTranslationSpeed = rock.zTranslationSpeed = 0.5f;
        }
        return room;
    }

    // The Maw: a giant worm that burrows and comes up at either side of its room, swings, spits a
    // living slimeball (its spell) or a fan of spit; beaten low it hides and sends its spitting
    // appendages (BossWormAppendage), and its teeth around it fall away
    private static BossWorm BossWorm()
    {
        GameObject spit = Spell(typeof(Spell_LivingSpit));
        spit.GetComponent<Spell_LivingSpit>().SpawnObject = DancingSlimeball("LivingSpitSlimeball");
        BossWorm worm = Boss<BossWorm>(EnemyType.ENEMY_BossWorm, typeof(AI_BossWorm), 3000, spit);
        // Guessed: its bulk and where it spits from
        CharacterController controller = worm.GetComponent<CharacterController>();
        controller.radius = 2.0f;
        controller.height = 8.0f;
        controller.center = new Vector3(0.0f, 4.0f, 0.0f);
        worm.m_spitCastPoint = Bone(worm, "SpitCastPoint", new Vector3(0.0f, 2.0f, 2.0f));
        // It takes a while to go under and come up, and to wind up and swing
        Clips(worm, "hide", 0.8f, "unhide", 0.5f, "windUp", 0.5f, "swing", 0.4f, "spitWindUp", 0.5f, "spitSwing", 0.4f);
        worm.m_spitProjectile = Resources.Load(ProjectileType.PROJECTILE_WormSpit.ResourcePath()) as GameObject;
        LaunchCollider(worm.gameObject);
        worm.m_appendages = new GameObject[3];
        for (int i = 0; i < worm.m_appendages.Length; ++i)
        {
            worm.m_appendages[i] = Child(worm.gameObject, "Appendage" + i, typeof(Animation), typeof(AppendageAnimRandom));
            worm.m_appendages[i].transform.localPosition = new Vector3(-3.0f + 3.0f * i, 0.0f, -2.0f);
            Child(worm.m_appendages[i], "Renderer", typeof(MeshRenderer));
        }
        return worm;
    }

    // Sets a public field by name, when the object's class has it
    private static void SetField(object a_object, string a_field, object a_value)
    {
        System.Reflection.FieldInfo field = a_object.GetType().GetField(a_field);
        if (field != null)
        {
            field.SetValue(a_object, a_value);
        }
    }
    // Grunty on his hut (ShittyTower) with his crown, cast point and the child collider he
    // fights with once the hut falls
    private static GameObject BossGrunt()
    {
        GameObject boss = EnemyPrefab("BossGrunt", typeof(BossGrunt), typeof(AI_BossGrunt));
        boss.AddComponent<Animation>();
        BossGrunt grunty = boss.GetComponent<BossGrunt>();
        grunty.m_type = EnemyType.ENEMY_BossGrunt;
        grunty.m_eMaxHealth = 1500;
        grunty.m_eMeleePower = 50;
        grunty.m_eKnockbackTime = 0.5f;
        grunty.m_eDashTime = 0.3f;
        grunty.m_startSpell = Spell(typeof(Spell_Bullet));
        // His staff, a grunt's with his melee power (guessed)
        Weapon staff = Child(boss, "Staff", typeof(Weapon)).GetComponent<Weapon>();
        staff.m_weaponType = global::Weapon.WeaponType.TYPE_Staff;
        staff.m_damage = grunty.m_eMeleePower;
        staff.m_range = 6.0f;
        staff.m_windUpTime = 0.5f;
        staff.m_swingTime = 0.3f;
        staff.m_followUpTime = 0.4f;
        GameObject hut = Child(boss, "ShittyTower", typeof(BoxCollider), typeof(BossGruntHutCollider));
        hut.tag = "Seasonal";
        hut.transform.localPosition = new Vector3(0.0f, -6.0f, 0.0f);
        hut.GetComponent<BoxCollider>().size = new Vector3(8.0f, 12.0f, 4.0f);
        Child(hut, "HutPiece", typeof(MeshRenderer));
        Child(boss, "ChildCollider", typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(2.0f, 4.0f, 2.0f);
        grunty.m_crown = Child(boss, "Crown", typeof(BoxCollider), typeof(Rigidbody), typeof(MeshRenderer));
        grunty.m_crown.transform.localPosition = new Vector3(0.0f, 4.5f, 0.0f);
        grunty.m_castPoint = Child(boss, "CastPoint").transform;
        grunty.m_castPoint.localPosition = new Vector3(0.0f, 3.0f, 0.0f);
        Child(grunty.m_castPoint.gameObject, "ThrowPile", typeof(MeshRenderer)).SetActive(false);
        return boss;
    }

    // Grunty's room: his event, high up where he sits on his hut, and where his minions spawn
    private static GameObject GruntyRoom()
    {
        GameObject room;
        BossGruntEvent fight = BossRoom<BossGruntEvent>("Grunty", new Vector3(GRUNTY_X, 12.0f, 0.0f), out room);
        fight.MinionSpawnPoints = new Transform[GRUNTY_MINION_X.Length];
        for (int i = 0; i < GRUNTY_MINION_X.Length; ++i)
        {
            fight.MinionSpawnPoints[i] = Point(room, "MinionSpawnPoint" + i, new Vector3(GRUNTY_MINION_X[i], 2.0f, 0.0f));
        }
        return room;
    }
}
