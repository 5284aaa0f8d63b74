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

    static partial void RegisterBosses()
    {
        Host.RegisterResource("Characters/Enemies/Bosses/BossGrunt", BossGrunt());
        Host.RegisterResource("Modules/BossRooms/Grunty", GruntyRoom());
    }

    // A floor boss's room, entered from behind: its event with the fields every boss event reads
    // that it has: where the boss spawns, the barrier over the way in that drops, the jump pads
    // (here level exits) shown when the boss dies, the boss chest and where it drops
    public static T BossRoom<T>(string a_name, Vector3 a_bossPosition, out GameObject a_room) where T : RoomEvent
    {
        a_room = Room("Room_" + a_name, "B", false);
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
            Exit(pad, Direction.DIRECTION_Special, i == 0 ? SPECIAL_EXIT_X : -SPECIAL_EXIT_X, ExitPoints.TransitionType.TRANSITION_Level);
            pad.SetActive(false);
            SetField(fight, pads[i], pad);
        }
        return fight;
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
