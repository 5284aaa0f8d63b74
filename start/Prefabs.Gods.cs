// The gods' event rooms (Gods area) under "Modules/SpecialRooms/<Low|Mid|High>Difficulty<Side>":
// Balor, Itzli, Kali, Kamoho, Lyssa, Osiris, Raijin, Serket, Shamash, Shiva, Tiamat and Tlaloc,
// each with the god's room event and its altar, built on the Rooms area's altar room and event
// objects with the children and fields their code reads. Art stays blank.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    // Where the god's blessing and the event's loot appear, either side of the altar
    public const float ASPECT_X = EVENT_X + 6.0f;
    public const float LOOT_X = EVENT_X - 6.0f;
    // Guessed: Kamoho's hungry come from the left, so the altar stands between them and the ways
    // in of the back and forward exits; Lyssa's where a plain room's enemies spawn, Serket's either side
    public static readonly float[] KAMOHO_SPAWN_X = { -30.0f, -20.0f };
    public static readonly float[] SERKET_SPAWN_X = { -20.0f, 20.0f };

    static partial void RegisterGods()
    {
        // Itzli's room, whose Left files are spelled "ItziLeft"
        Func<string, string, GameObject> itzli = (a_name, a_exit) => AltarRoom(a_name, a_exit, typeof(BloodForMetalRoom), typeof(BloodForMetalAltar), "m_bloodSpike");
        EventRooms(new Dictionary<string, Func<string, string, GameObject>>
        {
            { "Balor", BalorRoom },
            { "Itzli", itzli },
            { "Itzi", itzli },
            { "KaliTime", KaliTimeRoom },
            { "Kamoho", KamohoRoom },
            { "Lyssa", LyssaRoom },
            { "Osiris", OsirisRoom },
            { "Raijin", RaijinRoom },
            { "Serket", SerketRoom },
            { "Shamash", (a_name, a_exit) => AltarRoom(a_name, a_exit, typeof(ShamashRoom), typeof(ShamashAltar)) },
            { "Shiva", ShivaRoom },
            { "Tiamat", TiamatRoom },
            { "Tlaloc", (a_name, a_exit) => AltarRoom(a_name, a_exit, typeof(TlalocRoom), typeof(TlalocAltar)) },
        });
    }

    // Balor's trial: his eye over the altar (its body collider off until the event starts),
    // with the damage zone it strikes with, the animation it shoots with and the spell it casts
    // down: a spawner whose magic balls hop about until the event sweeps them up; where the spirit
    // and the blessing appear when the time is survived
    private static GameObject BalorRoom(string a_name, string a_exit)
    {
        GameObject room = AltarRoom(a_name, a_exit, typeof(BalorRoom), typeof(BalorEventEye), "m_eye");
        BalorRoom trial = room.GetComponentInChildren<BalorRoom>();
        BalorEventEye eye = trial.m_eye;
        // Guessed: the eye orbits 15 over the floor
        eye.transform.localPosition = new Vector3(EVENT_X, 15.0f, 0.0f);
        Scenes.Add<Animation>(eye.gameObject);
        eye.collider.enabled = false;
        GameObject zone = Child(eye.gameObject, "EyeCollisionDamageZone", typeof(SphereCollider), typeof(DamageZone));
        zone.collider.isTrigger = true;
        eye.m_eyeCollisionDamageZone = zone.GetComponent<DamageZone>();
        GameObject ball = Prefab("MagicBall", typeof(SphereCollider), typeof(Rigidbody), typeof(DancingSlimeball));
        ball.tag = "CleanUp";
        ball.GetComponent<DancingSlimeball>().m_magicBall = true;
        Child(ball, "DamageZone", typeof(SphereCollider), typeof(DamageZone)).collider.isTrigger = true;
        eye.m_balorSpell = Spell(typeof(Spell_Spawner));
        eye.m_balorSpell.GetComponent<Spell_Spawner>().SpawnObject = ball;
        // Guessed: a ball hits for half a heart
        eye.m_balorSpell.GetComponent<Spell>().m_spellDamage = 50;
        trial.m_normalLootSpawn = Point(trial.gameObject, "NormalLootSpawn", new Vector3(EVENT_X, 1.0f, 0.0f));
        trial.m_aspectSpawn = Point(trial.gameObject, "AspectSpawn", new Vector3(ASPECT_X, 1.0f, 0.0f));
        return room;
    }

    // Kali's clock: its altar shows the past, present or future clock the room draws
    private static GameObject KaliTimeRoom(string a_name, string a_exit)
    {
        GameObject room = AltarRoom(a_name, a_exit, typeof(KaliTimeRoom), typeof(KaliTimeAltar), "m_clock");
        KaliTimeAltar clock = room.GetComponentInChildren<KaliTimeRoom>().m_clock.GetComponent<KaliTimeAltar>();
        clock.m_pastClock = Child(clock.gameObject, "PastClock", typeof(MeshRenderer));
        clock.m_presentClock = Child(clock.gameObject, "PresentClock", typeof(MeshRenderer));
        clock.m_futureClock = Child(clock.gameObject, "FutureClock", typeof(MeshRenderer));
        foreach (GameObject face in new[] { clock.m_pastClock, clock.m_presentClock, clock.m_futureClock })
        {
            face.SetActive(false);
        }
        return room;
    }

    // Kamoho's altar, standing from the start (the event never raises it), and the hungry it is
    // fed; fed them all, the room gives a heart or an armoured one
    private static GameObject KamohoRoom(string a_name, string a_exit)
    {
        GameObject room = AltarRoom(a_name, a_exit, typeof(KamohoRoom), typeof(KamohoAltar));
        KamohoRoom feast = room.GetComponentInChildren<KamohoRoom>();
        feast.m_altar.gameObject.SetActive(true);
        Horde(feast, KAMOHO_SPAWN_X);
        feast.EventLoot = new[] { Resources.Load("Loot/Health") as GameObject, Resources.Load("Loot/ArmoredHealth") as GameObject };
        // Guessed: either heart as likely
        feast.EventLoot_Chances = new[] { 0.5f, 0.5f };
        return room;
    }

    // Lyssa's frenzy: the enemies that come again while the time runs, and the kill counts that
    // choose the reward
    private static GameObject LyssaRoom(string a_name, string a_exit)
    {
        GameObject room = Room(a_name, a_exit, false);
        LyssaRoom frenzy = Event<LyssaRoom>(room, "LyssaRoom");
        Horde(frenzy, ENEMY_SPAWN_X);
        // Guessed: up to 3 kills a breath, up to 7 a heart of more health, 8 and more a spirit
        frenzy.m_lowLootThreshold = 3;
        frenzy.m_mediumLootThreshold = 7;
        frenzy.m_highLootThreshold = 8;
        return room;
    }

    // Osiris's choice: three spirits, each at its spawn point with the glow it stands in
    private static GameObject OsirisRoom(string a_name, string a_exit)
    {
        GameObject room = Room(a_name, a_exit, false);
        OsirisRoom choice = Event<OsirisRoom>(room, "OsirisRoom");
        choice.m_itemSpawnPoints = Points(room, "SpiritSpawnPoint", 3);
        choice.m_particles = Array.ConvertAll(choice.m_itemSpawnPoints, a_point => Child(a_point.gameObject, "Glow", typeof(MeshRenderer)));
        return room;
    }

    // Raijin's trial: the goal the hero reaches without his blessings and spirits is the event's
    // own trigger at the altar's place; the waves in the way go, and his blessing appears there
    private static GameObject RaijinRoom(string a_name, string a_exit)
    {
        GameObject room = Room(a_name, a_exit, false);
        GameObject goal = TriggerBox(room, "RaijinRoom", EVENT_X, new Vector3(4.0f, 6.0f, 4.0f), typeof(RaijinRoom));
        goal.tag = "RoomEvent";
        RaijinRoom trial = goal.GetComponent<RaijinRoom>();
        trial.EventName = "RaijinRoom";
        trial.m_itemSpawnPoint = Point(goal, "ItemSpawnPoint", new Vector3(0.0f, 2.0f, 0.0f));
        trial.m_waves = Waves(room);
        return room;
    }

    // Serket's poison: waves of enemies while the hero is slowed
    private static GameObject SerketRoom(string a_name, string a_exit)
    {
        GameObject room = Room(a_name, a_exit, false);
        SerketRoom poison = Event<SerketRoom>(room, "SerketRoom");
        Horde(poison, SERKET_SPAWN_X);
        // Guessed: two waves
        poison.m_waveCount = 2;
        return room;
    }

    // Shiva's gift: two spells at their spawn points
    private static GameObject ShivaRoom(string a_name, string a_exit)
    {
        GameObject room = Room(a_name, a_exit, false);
        ShivaRoom gift = Event<ShivaRoom>(room, "ShivaRoom");
        Transform[] points = Points(room, "ItemSpawnPoint", 2);
        gift.m_itemSpawnPointOne = points[0];
        gift.m_itemSpawnPointTwo = points[1];
        return room;
    }

    // Tiamat's waters: the altar and the wave it raises when the room draws what it does
    private static GameObject TiamatRoom(string a_name, string a_exit)
    {
        GameObject room = AltarRoom(a_name, a_exit, typeof(TiamatRoom), typeof(TiamatAltar));
        TiamatAltar altar = room.GetComponentInChildren<TiamatRoom>().m_altar.GetComponent<TiamatAltar>();
        altar.m_waveParticle = Child(altar.gameObject, "WaveParticle", typeof(ParticleSystem));
        altar.m_waveParticle.SetActive(false);
        return room;
    }

    // The enemies a god sends (Grunts, guessed), where they appear, and where the event's loot and
    // the god's blessing do
    private static void Horde(RoomEvent a_event, float[] a_spawnX)
    {
        Type type = a_event.GetType();
        type.GetField("m_enemies").SetValue(a_event, new[] { Resources.Load(EnemyType.ENEMY_Grunt.ResourcePath()) as GameObject });
        type.GetField("m_enemySpawnPoints").SetValue(a_event, Array.ConvertAll(a_spawnX, a_x => Point(a_event.gameObject, "WaveSpawnPoint", new Vector3(a_x, 2.0f, 0.0f))));
        type.GetField("m_aspectSpawnPoint").SetValue(a_event, Point(a_event.gameObject, "AspectSpawnPoint", new Vector3(ASPECT_X, 1.0f, 0.0f)));
        a_event.EventLootSpawnPoint = Point(a_event.gameObject, "EventLootSpawnPoint", new Vector3(LOOT_X, 1.0f, 0.0f)).gameObject;
    }
}
