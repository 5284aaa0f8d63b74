// The tutorial (Tutorial area): its eight rooms (LevelManager.TutorialInitialize loads them from
// "Modules/SpecialRooms/TutorialRoom/..."), each a plain room with the exits its module type gives
// and its lesson, the tutorial's own room event, on a trigger over the room, with the text boxes,
// barriers, spawn points, arrows and exits the lesson's fields name, where the lesson uses them and
// active or hidden as it starts them; and the tutorial's own enemies under "Characters/Enemies/".
// Built from the game's own components, with blank art.
using UnityEngine;

public static partial class Prefabs
{
    private const string TUTORIAL = "Modules/SpecialRooms/TutorialRoom/";
    // Where a lesson stands: the hero's height over the floor, and the half width of the room's floor
    // the lesson boxes cover (a hero who comes in at a side exit walks into them)
    private const float TUTORIAL_Y = 0.0f;
    private const float LESSON_HALF_WIDTH = ROOM_HALF_WIDTH - 12.0f;

    private static GameObject s_tutorialGrunt;
    private static GameObject s_tutorialGruntNormal;
    private static GameObject s_tutorialBrainDead;
    private static GameObject s_tutorialMage;
    private static GameObject s_tutorialFly;
    private static GameObject s_tutorialWorm;

    static partial void RegisterTutorial()
    {
        // The tutorial's grunts. Guessed: health enough to be staggered before dying, and to outlast
        // the blow of a grunt launched into it; the normal one as the plain Grunt
        s_tutorialGrunt = TutorialGrunt("Tutorial Grunt", 1000, true);
        s_tutorialGruntNormal = TutorialGrunt("TutorialGruntNormal", 200, true);
        // A brain-dead grunt's AI is off: it stands as a target, and attacks only when a lesson makes it
        s_tutorialBrainDead = TutorialGrunt("TutorialBrainDeadGrunt", 500, false);
        TutorialGrunt("BrainDeadGrunt", 500, false);
        // The tutorial's mage, flier and worm: the Enemies area's families (health guessed as theirs,
        // but the mage's as the tutorial grunt's: the dash lesson's retry needs it alive after a parried bolt)
        s_tutorialMage = EnemyAt(GruntMagePrefab("TutorialGruntMage", EnemyType.ENEMY_GruntMage, 1000));
        // Guessed: the tutorial's mage casts at the hero's height, so the bolt it aims straight ahead
        // meets a hero who neither dashes nor parries
        s_tutorialMage.GetComponent<GruntMage>().m_castPoint.localPosition = new Vector3(0.0f, 1.0f, 1.5f);
        s_tutorialFly = EnemyAt(FlyPrefab("TutorialFlySmall", EnemyType.ENEMY_SmallFly, typeof(Fly), 60));
        s_tutorialWorm = EnemyAt(SpitWormPrefab("TutorialSpitWorm", 250, 1));

        MovementRoom();
        PotsRoom();
        CombatRoom();
        AdvancedCombatRoom();
        DashRoom();
        SpellAndParryRoom();
        BreathsRoom();
        GuiRoom();
    }

    // A tutorial grunt: the Level area's grunt, its AI on or off, registered under its name
    private static GameObject TutorialGrunt(string a_name, int a_health, bool a_withAI)
    {
        GameObject grunt = GruntPrefab(a_name, EnemyType.ENEMY_Grunt, a_health);
        grunt.GetComponent<AI_Grunt>().enabled = a_withAI;
        return EnemyAt(grunt);
    }

    // Room 1 [0,2]: the god speaks, then the hero walks right past the movement texts
    private static void MovementRoom()
    {
        GameObject room;
        TutorialMovement lesson = TutorialRoom<TutorialMovement>("1_Tutorial_Movement", "R", out room);
        Point(room, "PlayerSpawnPoint", new Vector3(-26.0f, TUTORIAL_Y, 0.0f)).tag = "PlayerSpawnPoint";
        lesson.m_god = Marker(room, "God", -20.0f, 0.0f, true);
        lesson.m_arrowByGod = Marker(room, "ArrowByGod", -20.0f, 8.0f, false);
        lesson.m_arrowExit = Marker(room, "ArrowExit", SIDE_EXIT_X - 4.0f, 4.0f, false);
        // The movement lessons along the way, each under its arrow: jump, jump high, dash, air dash, drop
        Tutorial texts = TutorialTexts(room);
        lesson.m_introText = texts.ParryTextBox.gameObject;
        PlayerEnterTriggerBox[] regions = { texts.JumpTextBox, texts.JumpBoostTextBox, texts.DashTextBox, texts.AirDashTextBox, texts.OneWayTextBox };
        GameObject[] arrows = new GameObject[regions.Length];
        for (int i = 0; i < regions.Length; ++i)
        {
            float x = -12.0f + 9.0f * i;
            Region(regions[i], x, 6.0f);
            arrows[i] = Marker(room, "Arrow" + (i + 1), x, 6.0f, false);
        }
        lesson.m_arrow1 = arrows[0];
        lesson.m_arrow2 = arrows[1];
        lesson.m_arrow3 = arrows[2];
        lesson.m_arrow4 = arrows[3];
        lesson.m_arrow5 = arrows[4];
    }

    // Room 2 [1,2]: pots drop at their spawn point for the hero to launch at a dummy, between
    // barriers that hold him until it breaks
    private static void PotsRoom()
    {
        GameObject room;
        TutorialPots lesson = TutorialRoom<TutorialPots>("2_Tutorial_Pots", "LR", out room);
        MainTrigger(room);
        Tutorial texts = TutorialTexts(room);
        lesson.m_launchText = texts.LaunchAttackBox.gameObject;
        lesson.m_launchText.SetActive(true);
        lesson.m_goodText = texts.AttackTextBox.gameObject;
        lesson.m_ammo = TutorialPotPrefab();
        lesson.m_potSpawnPoint = Point(room, "PotSpawnPoint", new Vector3(-16.0f, 2.0f, 0.0f)).gameObject;
        lesson.m_dummy = s_tutorialBrainDead;
        lesson.m_dummySpawnPoint = Point(room, "DummySpawnPoint", new Vector3(8.0f, TUTORIAL_Y, 0.0f)).gameObject;
        lesson.m_barrier1 = Barrier(room, "Barrier1", -35.5f);
        lesson.m_barrier2 = Barrier(room, "Barrier2", 31.0f);
        // The third rises before a hero who walks on past x 27 towards the exit
        lesson.m_barrier2a = Barrier(room, "Barrier2a", 29.0f);
        // Pots that fly past the dummy break there, and the next one drops. Guessed: after a second
        lesson.m_selfDestruct = TriggerBox(room, "SelfDestruct", 24.0f, new Vector3(12.0f, ROOM_HEIGHT, 20.0f), typeof(SelfDestructTrigger));
        lesson.m_selfDestruct.layer = 2;
        lesson.m_selfDestruct.GetComponent<SelfDestructTrigger>().m_destructTime = 1.0f;
        lesson.m_selfDestruct.SetActive(false);
        lesson.m_arrow = Marker(room, "Arrow", SIDE_EXIT_X - 4.0f, 4.0f, false);
        lesson.m_arrowUp = Marker(room, "ArrowUp", -16.0f, 6.0f, false);
    }

    // Room 3 [2,2]: attack, stagger and launch grunts; then, held in place by the bind trigger,
    // launch a staggered grunt into the ones behind it
    private static void CombatRoom()
    {
        GameObject room;
        TutorialCombat lesson = TutorialRoom<TutorialCombat>("3_Tutorial_Combat_&_Launching", "LF", out room);
        MainTrigger(room);
        lesson.m_leftExit = room.transform.FindChild("LeftExit_Normal").gameObject;
        lesson.m_PlayerFoundTrigger = LessonBox(room, "PlayerFoundTrigger", typeof(TutorialPlayerFoundTrigger)).GetComponent<TutorialPlayerFoundTrigger>();
        lesson.m_PlayerFoundTrigger.tag = "RoomEvent";
        lesson.m_PlayerFoundTrigger.EventName = "PlayerFoundTrigger";
        // The bind trigger: hidden until the lesson holds the hero at the bind position
        lesson.m_BoundTrigger = LessonBox(room, "BindTrigger", typeof(TutorialCombatRoomTrigger));
        lesson.m_BoundTrigger.SetActive(false);
        lesson.m_bindTrigger = lesson.m_BoundTrigger.GetComponent<TutorialCombatRoomTrigger>();
        lesson.m_bindTrigger.m_roomEvent = lesson;
        lesson.m_bindTrigger.m_bindPosition = Point(room, "BindPosition", new Vector3(-8.0f, TUTORIAL_Y, 0.0f));
        lesson.m_bindTrigger.m_bindParticle = Marker(room, "BindParticle", -8.0f, 0.0f, false);
        // The grunt to attack comes before the hero; the one to launch beside the bind position, the
        // ones to hit with it behind
        lesson.m_spawnPoint1 = Point(room, "SpawnPoint1", new Vector3(-20.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint2 = Point(room, "SpawnPoint2", new Vector3(-4.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint3 = Point(room, "SpawnPoint3", new Vector3(6.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint4 = Point(room, "SpawnPoint4", new Vector3(12.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint5 = Point(room, "SpawnPoint5", new Vector3(6.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint6 = Point(room, "SpawnPoint6", new Vector3(12.0f, TUTORIAL_Y, 0.0f));
        // [1] the grunt to stagger and launch, [2] the targets
        lesson.m_enemies = new[] { s_tutorialGruntNormal, s_tutorialGrunt, s_tutorialBrainDead };
        lesson.m_arrowGroup = Marker(room, "ArrowGroup", -DEPTH_EXIT_X, 8.0f, false);
    }

    // Room 4 [2,3]: three magnet attacks over the dash blockers, then a chest
    private static void AdvancedCombatRoom()
    {
        GameObject room;
        TutorialMagnetAttack lesson = TutorialRoom<TutorialMagnetAttack>("4_Tutorial_AdvCombat", "RB", out room);
        MainTrigger(room);
        lesson.m_backExit = room.transform.FindChild("BackExit_Normal").gameObject;
        Tutorial texts = TutorialTexts(room);
        lesson.m_magnetText = texts.MagnetTextBox.gameObject;
        lesson.m_chestText = texts.ChestTextBox.gameObject;
        lesson.m_enemy = s_tutorialBrainDead;
        lesson.m_enemySpawnPoint1 = Point(room, "EnemySpawnPoint1", new Vector3(0.0f, TUTORIAL_Y, 0.0f)).gameObject;
        lesson.m_enemySpawnPoint2 = Point(room, "EnemySpawnPoint2", new Vector3(24.0f, TUTORIAL_Y, 0.0f)).gameObject;
        // Low walls the hero cannot walk or dash over to the grunt; the magnet attack reaches over them
        lesson.m_barrierDashBlocker1 = Barrier(room, "DashBlocker1", 18.0f, 0.5f);
        lesson.m_barrierDashBlocker2 = Barrier(room, "DashBlocker2", 6.0f, 0.5f);
        lesson.m_chest = ChestPrefab(typeof(GenericRoomLootChest), false);
        lesson.m_chestSP = Point(room, "ChestSpawnPoint", new Vector3(-12.0f, TUTORIAL_Y, 0.0f)).gameObject;
    }

    // Room 4.5 [3,3]: held between barriers, the hero dashes through a mage's bolt, from the
    // left, the right and the left again
    private static void DashRoom()
    {
        GameObject room;
        TutorialDashing lesson = TutorialRoom<TutorialDashing>("4.5_Tutorial_Dash", "LR", out room);
        MainTrigger(room);
        lesson.m_leftExit = room.transform.FindChild("LeftExit_Normal").gameObject;
        lesson.m_enemy = s_tutorialMage;
        // Each side: where the hero is held, the barriers around the dash, the mage across the room
        lesson.m_bindPosition1 = Point(room, "BindPosition1", new Vector3(-16.0f, TUTORIAL_Y, 0.0f));
        lesson.m_barrier1 = Barrier(room, "Barrier1", -20.0f);
        lesson.m_barrier2 = Barrier(room, "Barrier2", -2.0f);
        lesson.m_spawnPoint2 = Point(room, "SpawnPoint2", new Vector3(8.0f, TUTORIAL_Y, 0.0f));
        lesson.m_bindPosition2 = Point(room, "BindPosition2", new Vector3(16.0f, TUTORIAL_Y, 0.0f));
        lesson.m_barrier3 = Barrier(room, "Barrier3", 2.0f);
        lesson.m_barrier4 = Barrier(room, "Barrier4", 20.0f);
        lesson.m_spawnPoint1 = Point(room, "SpawnPoint1", new Vector3(-8.0f, TUTORIAL_Y, 0.0f));
        lesson.m_arrowGroup = Marker(room, "ArrowGroup", SIDE_EXIT_X - 4.0f, 4.0f, false);
    }

    // Room 5 [4,3]: held by the bind trigger, the hero parries mages in bubbles, casts at the
    // bubbles' mages, the fliers and the worms, and parries the grunts on the floating land pieces
    private static void SpellAndParryRoom()
    {
        GameObject room;
        TutorialBoundRoom lesson = TutorialRoom<TutorialBoundRoom>("5_Tutorial_Spell_&_Parry", "LB", out room);
        lesson.m_leftExit = room.transform.FindChild("LeftExit_Normal").gameObject;
        GameObject bind = LessonBox(room, "BindTrigger", typeof(TutorialBoundRoomTrigger));
        lesson.m_bindTrigger = bind.GetComponent<TutorialBoundRoomTrigger>();
        lesson.m_bindTrigger.m_roomEvent = lesson;
        lesson.m_bindTrigger.m_bindPosition = Point(room, "BindPosition", new Vector3(-8.0f, TUTORIAL_Y, 0.0f));
        lesson.m_bindTrigger.m_bindParticle = Marker(room, "BindParticle", -8.0f, 0.0f, false);
        // Three bubbles before the hero, each a barrier around its spawn point; points 4 to 6 for the
        // fliers and worms; 7 and 8 on the land pieces beside the hero
        lesson.m_spawnPoint1 = Point(room, "SpawnPoint1", new Vector3(4.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint2 = Point(room, "SpawnPoint2", new Vector3(14.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint3 = Point(room, "SpawnPoint3", new Vector3(24.0f, TUTORIAL_Y, 0.0f));
        lesson.m_Barrier1 = Bubble(room, "Barrier1", 4.0f);
        lesson.m_Barrier2 = Bubble(room, "Barrier2", 14.0f);
        lesson.m_Barrier3 = Bubble(room, "Barrier3", 24.0f);
        lesson.m_Barrier1.SetActive(true);
        lesson.m_Barrier2.SetActive(true);
        lesson.m_Barrier3.SetActive(true);
        lesson.m_spawnPoint4 = Point(room, "SpawnPoint4", new Vector3(30.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint5 = Point(room, "SpawnPoint5", new Vector3(9.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint6 = Point(room, "SpawnPoint6", new Vector3(19.0f, TUTORIAL_Y, 0.0f));
        // The land pieces: the first at the hero's left (its grunt is knocked left), the second at his right
        lesson.m_spawnPoint7 = Point(room, "SpawnPoint7", new Vector3(-12.0f, TUTORIAL_Y, 0.0f));
        lesson.m_spawnPoint8 = Point(room, "SpawnPoint8", new Vector3(-4.0f, TUTORIAL_Y, 0.0f));
        lesson.m_landPiece1 = Marker(room, "LandPiece1", -12.0f, 0.0f, true);
        lesson.m_landPiece2 = Marker(room, "LandPiece2", -4.0f, 0.0f, true);
        // [0] the mage of a bubble, [1] and [2] the flier and the worm, [3] a mage that fights,
        // [4] the grunt of a land piece, which attacks when the lesson makes it
        lesson.m_enemies = new[] { s_tutorialMage, s_tutorialFly, s_tutorialWorm, s_tutorialMage, s_tutorialBrainDead };
        lesson.m_arrow = Marker(room, "Arrow", DEPTH_EXIT_X, 8.0f, false);
    }

    // Room 6 [4,2]: three spirits, the breath of Raijin against a swarm, the blessing of Agni
    // against two waves of grunts
    private static void BreathsRoom()
    {
        GameObject room;
        TutorialAspectsSpiritsBreaths lesson = TutorialRoom<TutorialAspectsSpiritsBreaths>("6_Tutorial_Breaths_Spirits_Aspects", "FB", out room);
        lesson.m_ForwardExit = room.transform.FindChild("ForwardExit_Normal").gameObject;
        // Where the items and the grunts come: three before the hero; the swarm around him
        lesson.m_Spawnpoint1 = Point(room, "Spawnpoint1", new Vector3(-4.0f, TUTORIAL_Y, 0.0f));
        lesson.m_Spawnpoint2 = Point(room, "Spawnpoint2", new Vector3(4.0f, TUTORIAL_Y, 0.0f));
        lesson.m_Spawnpoint3 = Point(room, "Spawnpoint3", new Vector3(20.0f, TUTORIAL_Y, 0.0f));
        lesson.m_Spawnpoint4 = Point(room, "Spawnpoint4", new Vector3(-24.0f, TUTORIAL_Y, 0.0f));
        lesson.m_Spawnpoint5 = Point(room, "Spawnpoint5", new Vector3(-16.0f, 6.0f, 0.0f));
        lesson.m_Spawnpoint6 = Point(room, "Spawnpoint6", new Vector3(-8.0f, TUTORIAL_Y, 0.0f));
        lesson.m_Spawnpoint7 = Point(room, "Spawnpoint7", new Vector3(8.0f, TUTORIAL_Y, 0.0f));
        lesson.m_Spawnpoint8 = Point(room, "Spawnpoint8", new Vector3(16.0f, 6.0f, 0.0f));
        lesson.m_Spawnpoint9 = Point(room, "Spawnpoint9", new Vector3(24.0f, TUTORIAL_Y, 0.0f));
        // [0] the grunts that fight, [2] the swarm
        lesson.m_enemies = new[] { s_tutorialGruntNormal, s_tutorialGrunt, s_tutorialFly };
        lesson.m_arrow = Marker(room, "Arrow", -DEPTH_EXIT_X, 8.0f, false);
    }

    // Room 7 [4,1]: the HUD shown piece by piece; then the exits to the title and into a run
    private static void GuiRoom()
    {
        GameObject room;
        TutorialGUI lesson = TutorialRoom<TutorialGUI>("7_Tutorial_GUI", "F", out room);
        lesson.m_ForwardExit = room.transform.FindChild("ForwardExit_Normal").gameObject;
        lesson.m_BreathStyle = new[] { new GUIStyle(), new GUIStyle(), new GUIStyle(), new GUIStyle() };
        lesson.m_arrow = Marker(room, "Arrow", 0.0f, 8.0f, false);
        // The two ways out, which the room's events turn to lead down
        Tutorial texts = TutorialTexts(room);
        texts.TitleExit = Exit(room, Direction.DIRECTION_Special, -SPECIAL_EXIT_X, ExitPoints.TransitionType.TRANSITION_Quit).transform.parent.parent.gameObject;
        texts.GameExit = Exit(room, Direction.DIRECTION_Special, SPECIAL_EXIT_X, ExitPoints.TransitionType.TRANSITION_Level).transform.parent.parent.gameObject;
        lesson.m_GameExit = texts.TitleExit;
    }

    // A tutorial room holding the lesson T on a trigger over the room, registered under its path
    private static T TutorialRoom<T>(string a_file, string a_exits, out GameObject a_room) where T : RoomEvent
    {
        a_room = Room("Room_" + a_file, a_exits, false);
        // A ceiling over the walls, so that no fighter leaves the lesson by jumping out
        GameObject ceiling = Child(a_room, "Ceiling", typeof(BoxCollider));
        ceiling.transform.localPosition = new Vector3(0.0f, ROOM_HEIGHT + 1.0f, 0.0f);
        ceiling.GetComponent<BoxCollider>().size = new Vector3(ROOM_HALF_WIDTH * 2.0f + 4.0f, 2.0f, 20.0f);
        Host.RegisterResource(TUTORIAL + a_file, a_room);
        T lesson = LessonBox(a_room, typeof(T).Name, typeof(T)).GetComponent<T>();
        lesson.tag = "RoomEvent";
        lesson.EventName = typeof(T).Name;
        return lesson;
    }

    // The trigger that keeps the hero alive (refilled when low) in a lesson that does not itself
    private static void MainTrigger(GameObject a_room)
    {
        TutorialMainTrigger trigger = LessonBox(a_room, "TutorialMainTrigger", typeof(TutorialMainTrigger)).GetComponent<TutorialMainTrigger>();
        trigger.tag = "RoomEvent";
        trigger.EventName = "TutorialMainTrigger";
    }

    // A trigger over the room's floor between its exits, out of the casts' way
    private static GameObject LessonBox(GameObject a_room, string a_name, System.Type a_component)
    {
        GameObject box = TriggerBox(a_room, a_name, 0.0f, new Vector3(LESSON_HALF_WIDTH * 2.0f, ROOM_HEIGHT, 20.0f), a_component);
        box.layer = 2;
        return box;
    }

    // The tutorial's text boxes: the room's Tutorial event and a box for each of its texts, hidden
    // over the room (a lesson shows one as its text); its exits are the last room's
    private static Tutorial TutorialTexts(GameObject a_room)
    {
        Tutorial texts = LessonBox(a_room, "Tutorial", typeof(Tutorial)).GetComponent<Tutorial>();
        texts.tag = "RoomEvent";
        texts.EventName = "Tutorial";
        texts.JumpTextBox = TextBox(texts, "JumpTextBox");
        texts.JumpBoostTextBox = TextBox(texts, "JumpBoostTextBox");
        texts.DashTextBox = TextBox(texts, "DashTextBox");
        texts.AirDashTextBox = TextBox(texts, "AirDashTextBox");
        texts.OneWayTextBox = TextBox(texts, "OneWayTextBox");
        texts.AttackTextBox = TextBox(texts, "AttackTextBox");
        texts.LaunchAttackBox = TextBox(texts, "LaunchAttackBox");
        texts.EnemyLaunchAttackBox = TextBox(texts, "EnemyLaunchAttackBox");
        texts.EnemyLaunchDamageAttackBox = TextBox(texts, "EnemyLaunchDamageAttackBox");
        texts.ParryTextBox = TextBox(texts, "ParryTextBox");
        texts.SpellTextBox = TextBox(texts, "SpellTextBox");
        texts.MagnetTextBox = TextBox(texts, "MagnetTextBox");
        texts.ChestTextBox = TextBox(texts, "ChestTextBox");
        texts.AspectTextBox = TextBox(texts, "AspectTextBox");
        texts.TutorialDoneBox = TextBox(texts, "TutorialDoneBox");
        return texts;
    }

    private static PlayerEnterTriggerBox TextBox(Tutorial a_texts, string a_name)
    {
        GameObject box = LessonBox(a_texts.transform.parent.gameObject, a_name, typeof(PlayerEnterTriggerBox));
        box.SetActive(false);
        return box.GetComponent<PlayerEnterTriggerBox>();
    }

    // A text box turned into a region of the floor the hero walks through, shown from the start
    private static void Region(PlayerEnterTriggerBox a_box, float a_x, float a_width)
    {
        a_box.transform.localPosition = new Vector3(a_x, 0.0f, 0.0f);
        a_box.GetComponent<BoxCollider>().size = new Vector3(a_width, ROOM_HEIGHT, 20.0f);
        a_box.gameObject.SetActive(true);
    }

    // What the hero only sees (the god, arrows, particles): shown or hidden as the lesson starts it
    private static GameObject Marker(GameObject a_room, string a_name, float a_x, float a_y, bool a_shown)
    {
        GameObject marker = Child(a_room, a_name, typeof(MeshRenderer));
        marker.transform.localPosition = new Vector3(a_x, a_y, 0.0f);
        marker.SetActive(a_shown);
        return marker;
    }

    // A bubble: a barrier around a spawn point at a_x, hidden until the lesson raises it
    private static GameObject Bubble(GameObject a_room, string a_name, float a_x)
    {
        GameObject bubble = Barrier(a_room, a_name, a_x, 6.0f);
        bubble.GetComponent<BoxCollider>().size = new Vector3(6.0f, 6.0f, 20.0f);
        return bubble;
    }

    // A barrier across the room at a_x, a_height tall (a wall by default), hidden until the lesson
    // raises it; on the Water layer, which the spells fly through
    private static GameObject Barrier(GameObject a_room, string a_name, float a_x, float a_height = ROOM_HEIGHT)
    {
        GameObject barrier = Child(a_room, a_name, typeof(BoxCollider), typeof(MeshRenderer));
        barrier.layer = 4;
        barrier.transform.localPosition = new Vector3(a_x, a_height / 2.0f, 0.0f);
        barrier.GetComponent<BoxCollider>().size = new Vector3(1.0f, a_height, 20.0f);
        barrier.SetActive(false);
        return barrier;
    }

    // A pot the tutorial drops for the hero to launch: its TutorialPot with a body that rests on the
    // floor and a wider trigger that meets what it flies into
    private static GameObject TutorialPotPrefab()
    {
        GameObject pot = Prefab("TutorialPot", typeof(Rigidbody), typeof(BoxCollider), typeof(BoxCollider), typeof(MeshRenderer), typeof(TutorialPot));
        pot.tag = "DynamicObject";
        BoxCollider[] colliders = pot.GetComponents<BoxCollider>();
        colliders[0].center = new Vector3(0.0f, 1.5f, 0.0f);
        colliders[0].size = new Vector3(2.0f, 3.0f, 2.0f);
        colliders[1].isTrigger = true;
        colliders[1].center = colliders[0].center;
        colliders[1].size = new Vector3(4.0f, 3.0f, 2.0f);
        return pot;
    }
}
