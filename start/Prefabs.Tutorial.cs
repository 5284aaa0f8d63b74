// The tutorial's eight rooms (LevelManager.TutorialInitialize loads them from
// "Modules/SpecialRooms/TutorialRoom/..."): plain rooms with the exits their module types give,
// each holding the tutorial's own room event, its trigger over the room, and the children,
// points, exits and prefabs the event's fields name. Built from the game's own components, with blank art.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Prefabs
{
    private const string TUTORIAL = "Modules/SpecialRooms/TutorialRoom/";

    static partial void RegisterTutorial()
    {
        GameObject movement = TutorialRoom<TutorialMovement>("1_Tutorial_Movement", "R");
        GameObject spawn = Child(movement, "PlayerSpawnPoint");
        spawn.tag = "PlayerSpawnPoint";
        spawn.transform.localPosition = new Vector3(-SIDE_EXIT_X + 6.0f, 1.0f, 0.0f);

        TutorialPots pots = TutorialEvent<TutorialPots>(TutorialRoom<TutorialPots>("2_Tutorial_Pots", "LR"));
        pots.m_launchText.SetActive(true);

        TutorialCombat combat = TutorialEvent<TutorialCombat>(TutorialRoom<TutorialCombat>("3_Tutorial_Combat_&_Launching", "LF"));
        combat.m_bindTrigger.m_roomEvent = combat;

        TutorialRoom<TutorialMagnetAttack>("4_Tutorial_AdvCombat", "RB");
        TutorialRoom<TutorialDashing>("4.5_Tutorial_Dash", "LR");

        TutorialBoundRoom bound = TutorialEvent<TutorialBoundRoom>(TutorialRoom<TutorialBoundRoom>("5_Tutorial_Spell_&_Parry", "LB"));
        bound.m_bindTrigger.m_roomEvent = bound;

        TutorialRoom<TutorialAspectsSpiritsBreaths>("6_Tutorial_Breaths_Spirits_Aspects", "FB");

        // The last room: the way back, and the exits to the title and into a run that its events set up
        GameObject gui = TutorialRoom<TutorialGUI>("7_Tutorial_GUI", "F");
        GameObject titleExit = Exit(gui, Direction.DIRECTION_Special, -SPECIAL_EXIT_X, ExitPoints.TransitionType.TRANSITION_Quit).transform.parent.parent.gameObject;
        GameObject gameExit = Exit(gui, Direction.DIRECTION_Special, SPECIAL_EXIT_X, ExitPoints.TransitionType.TRANSITION_Level).transform.parent.parent.gameObject;
        TutorialEvent<TutorialGUI>(gui).m_GameExit = titleExit;
        Tutorial tutorial = TutorialEvent(gui, typeof(Tutorial)).GetComponent<Tutorial>();
        tutorial.TitleExit = titleExit;
        tutorial.GameExit = gameExit;
    }

    // A tutorial room holding the event T, registered under its path
    private static GameObject TutorialRoom<T>(string a_file, string a_exits) where T : RoomEvent
    {
        GameObject room = Room("Room_" + a_file, a_exits, false);
        TutorialEvent(room, typeof(T));
        Host.RegisterResource(TUTORIAL + a_file, room);
        return room;
    }

    private static T TutorialEvent<T>(GameObject a_room) where T : RoomEvent
    {
        return a_room.transform.FindChild(typeof(T).Name).GetComponent<T>();
    }

    // The event tagged RoomEvent on a trigger over the whole room, its fields filled
    private static GameObject TutorialEvent(GameObject a_room, Type a_type)
    {
        GameObject events = Child(a_room, a_type.Name, typeof(BoxCollider), a_type);
        events.tag = "RoomEvent";
        events.layer = 2;
        BoxCollider trigger = events.GetComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = new Vector3(0.0f, ROOM_HEIGHT / 2.0f, 0.0f);
        trigger.size = new Vector3(ROOM_HALF_WIDTH * 2.0f, ROOM_HEIGHT, 20.0f);
        RoomEvent roomEvent = events.GetComponent<RoomEvent>();
        roomEvent.EventName = a_type.Name;
        TutorialFields(roomEvent, a_room);
        return events;
    }

    // The event's own fields: the room's exits, enemy, pot and chest prefabs, points, trigger
    // boxes and hidden children (texts, arrows, barriers) named after the field
    private static void TutorialFields(Component a_target, GameObject a_room)
    {
        float x = -ROOM_HALF_WIDTH + 8.0f;
        foreach (FieldInfo field in a_target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (field.GetValue(a_target) != null && !field.FieldType.IsValueType)
            {
                continue;
            }
            string name = field.Name;
            Type type = field.FieldType;
            x = x >= ROOM_HALF_WIDTH - 8.0f ? -ROOM_HALF_WIDTH + 8.0f : x + 4.0f;
            if (type == typeof(GameObject) && RoomExit(a_room, name) != null)
            {
                field.SetValue(a_target, RoomExit(a_room, name));
            }
            else if (type == typeof(GameObject) && (name == "m_enemy" || name == "m_dummy" || name == "m_launchEnemy"))
            {
                field.SetValue(a_target, s_grunt);
            }
            else if (type == typeof(GameObject[]) && name == "m_enemies")
            {
                field.SetValue(a_target, new[] { s_grunt, s_grunt, s_grunt, s_grunt, s_grunt });
            }
            else if (type == typeof(GameObject) && (name == "m_ammo" || name == "m_pot"))
            {
                field.SetValue(a_target, TutorialPotPrefab());
            }
            else if (type == typeof(GameObject) && name == "m_chest")
            {
                field.SetValue(a_target, ChestPrefab(typeof(GenericRoomLootChest), false));
            }
            else if (type == typeof(GameObject))
            {
                GameObject child = Child(a_room, name);
                child.transform.localPosition = new Vector3(x, 2.0f, 0.0f);
                child.SetActive(false);
                field.SetValue(a_target, child);
            }
            else if (type == typeof(Transform))
            {
                Transform point = Child(a_room, name).transform;
                point.localPosition = new Vector3(x, 2.0f, 0.0f);
                field.SetValue(a_target, point);
            }
            else if (type == typeof(GUIStyle[]))
            {
                field.SetValue(a_target, new[] { new GUIStyle(), new GUIStyle(), new GUIStyle(), new GUIStyle(), new GUIStyle() });
            }
            else if (typeof(Component).IsAssignableFrom(type) && name != "m_roomEvent")
            {
                // Trigger boxes: the text boxes, and the triggers that find and bind the player
                GameObject box = Child(a_room, name, typeof(BoxCollider), type);
                box.layer = 2;
                box.transform.localPosition = new Vector3(x, 2.0f, 0.0f);
                box.GetComponent<BoxCollider>().isTrigger = true;
                box.GetComponent<BoxCollider>().size = new Vector3(4.0f, 4.0f, 20.0f);
                if (typeof(RoomEvent).IsAssignableFrom(type))
                {
                    box.tag = "RoomEvent";
                    box.GetComponent<RoomEvent>().EventName = name;
                }
                TutorialFields(box.GetComponent(type), a_room);
                field.SetValue(a_target, box.GetComponent(type));
            }
        }
    }

    // m_leftExit, m_backExit, m_ForwardExit: the room's exit on that side
    private static GameObject RoomExit(GameObject a_room, string a_field)
    {
        foreach (string side in new[] { "Left", "Right", "Forward", "Back" })
        {
            if (string.Equals(a_field, "m_" + side + "Exit", StringComparison.OrdinalIgnoreCase))
            {
                return a_room.transform.FindChild(side + "Exit_Normal").gameObject;
            }
        }
        return null;
    }

    // A pot the tutorial drops for the hero to launch: its TutorialPot with body and trigger
    private static GameObject TutorialPotPrefab()
    {
        GameObject pot = Prefab("TutorialPot", typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(TutorialPot));
        pot.GetComponent<BoxCollider>().isTrigger = true;
        pot.GetComponent<BoxCollider>().size = new Vector3(2.0f, 3.0f, 2.0f);
        return pot;
    }
}
