/*
 * Draws the minimap panel in the top-right corner of the screen. Awake and Start bind the attached
 * camera to a screen-sized RenderTexture. Update re-renders that texture each frame while
 * Config.s_minimapEnabled is set. OnGUI, gated on the same flag, shows either that texture (room
 * map) or the level's module grid (level map), chosen by SettingsManager.MinimapState, which
 * ToggleState cycles. The grid is drawn in four passes, each painting over the last: exits, room
 * tiles, icons and then locked doors. Static getters load icon textures and per-level materials
 * through Resources for other callers.
 */
using UnityEngine;

public class MinimapManager : MonoBehaviour {
    /// <summary>
    /// Prefix under a Resources folder for every icon getter; each getter appends a subfolder and
    /// file name such as "Player/player".
    /// </summary>
    private const string ICON_PATH = "Minimap/MinimapIcons/";

    /// <summary>
    /// ToggleState steps through these in declared order and wraps at STATE_Max back to
    /// STATE_RoomMap, so the cycle is RoomMap, LevelMap, Off and STATE_Invalid is never reached by
    /// toggling. OnGUI has no case for STATE_Off, so that state draws nothing. A value added before
    /// STATE_Max joins the cycle.
    /// </summary>
    public enum MinimapState
    {
        STATE_Invalid,
        STATE_RoomMap,
        STATE_LevelMap,
        STATE_Off,

        STATE_Max
    }

    /// <summary>
    /// Holds only the most recent GetMinimapMaterial result; each call overwrites it.
    /// </summary>
    private static Material s_minimapMaterial = null;

    // Ally
    private static Texture2D s_allyIcon = null;

    // Player
    private static Texture2D s_playerIcon = null;
    /// <summary>
    /// Each directional field caches its own reference, filled by its own getter.
    /// </summary>
    private static Texture2D s_playerUp = null;
    private static Texture2D s_playerDown = null;
    private static Texture2D s_playerRight = null;
    private static Texture2D s_playerLeft = null;

    // Enemy
    private static Texture2D s_enemyIcon = null;
    private static Texture2D s_enemyUp = null;
    private static Texture2D s_enemyDown = null;
    private static Texture2D s_enemyRight = null;
    private static Texture2D s_enemyLeft = null;

    // Gate
    private static Texture2D s_gateIcon = null;
    private static Texture2D s_gateUp = null;
    private static Texture2D s_gateDown = null;
    private static Texture2D s_gateRight = null;
    private static Texture2D s_gateLeft = null;

    // Room Information
    public Texture2D m_background = null;
    /// <summary>
    /// Inspector-assigned textures: the panel background and border are used by OnGUI, and the rest
    /// are swapped into m_mapStyle for tiles, exit stubs, icons and lock markers.
    /// </summary>
    public Texture2D m_border = null;
    public Texture2D m_visitedRoomTexture = null;
    public Texture2D m_adjacentRoomTexture = null;
    public Texture2D m_currentRoomTexture = null;
    public Texture2D m_doorwayTexture = null;
    public Texture2D m_bossRoomTexture = null;
    public Texture2D m_shopRoomTexture = null;
    public Texture2D m_heartTexture = null;
    public Texture2D m_keyTexture = null;
    public Texture2D m_influeceTexture = null;
    public Texture2D m_statBoostTexture = null;
    public Texture2D m_aspectTexture = null;
    public Texture2D m_weaponTexture = null;
    public Texture2D m_spellTexture = null;
    public Texture2D m_treasureRoomTexture = null;
    public Texture2D m_eventRoomTexture = null;
    public Texture2D m_breathTexture = null;
    public Texture2D m_spiritTexture = null;
    public Texture2D m_lockedDoorTexture = null;
    /// <summary>
    /// Static, so setting it through RevealEntireMap affects every MinimapManager and makes both
    /// RevealMapRooms and RevealSpecialRooms return true.
    /// </summary>
    private static bool s_revealEntireMap = false;
    private static Character s_character = null;

    /// <summary>
    /// The camera on this same GameObject; Start points it at m_map so its output goes to that
    /// texture rather than the screen.
    /// </summary>
    private Camera      m_mapCamera = null;
    private RenderTexture m_map = null;

    /// <summary>
    /// Both styles are reused for every draw call: the code sets normal.background right before
    /// each GUI call, so a call shows whatever texture was assigned last.
    /// </summary>
    private GUIStyle    m_borderStyle = null;
    private GUIStyle    m_mapStyle = null;
    private GameManager m_gameManager = null;

    private float m_borderWidth = 0.0f;
    private float m_borderHeight = 0.0f;
    private float m_borderXStart = 0.0f;
    private float m_borderYStart = 0.0f;

    private float m_mapWidth = 0.0f;
    private float m_mapHeight = 0.0f;
    private float m_mapXStart = 0.0f;
    private float m_mapYStart = 0.0f;

    void Awake()
    {
        // Fetched in Awake so they exist before Start and OnGUI use them. FindGameObjectWithTag
        // returns null when no object carries the tag, and GetComponent on that null then throws,
        // so an object tagged GameManager must be in the scene by now.
        m_mapCamera = GetComponent<Camera>();
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    // Use this for initialization
    void Start ()
    {
        // Starts with m_background, though OnGUI reassigns it every frame before use.
        m_borderStyle = new GUIStyle();
        m_borderStyle.normal.background = m_background;

        m_mapStyle = new GUIStyle();

        // Sized to the screen at startup with a 24-bit depth buffer; it keeps this size if the
        // window later changes.
        m_map = new RenderTexture(Screen.width, Screen.height, 24);
        m_map.Create();

        m_mapCamera.targetTexture = m_map;
    }

    /**
     * Toggle between states for the minimap when the button is pressed to toggle it
     */
    public void ToggleState()
    {
        // The enum is stepped by adding 1 to its underlying int; see MinimapState for the wrap
        // order.
        SettingsManager.MinimapState = SettingsManager.MinimapState + 1;

        if (SettingsManager.MinimapState == MinimapState.STATE_Max)
        {
            SettingsManager.MinimapState = MinimapState.STATE_RoomMap;
        }
    }

    void Update()
    {
        if (Config.s_minimapEnabled)
        {
            // A RenderTexture's contents can be lost, for example when the graphics device is
            // reset, so it is recreated here before rendering rather than only in Start.
            if (m_map.IsCreated() == false)
            {
                m_map.Create();
            }

            // Makes m_map the active render target before the manual render.
            RenderTexture.active = m_map;

            // Renders the camera into m_map; the room map in OnGUI then displays the result
            // through the camera's targetTexture.
            m_mapCamera.Render();
        }
    }

    void OnGUI()
    {
        if (Config.s_minimapEnabled)
        {
            // Panel rectangle as screen fractions: starting 84.5% across and 1% down, 15% wide and
            // 16.75% high. At 1920×1080 that is x 1622.4, y 10.8, 288 by 180.9 pixels.
            Rect minimap = new Rect(Screen.width - 0.155f*Screen.width, 0.01f*Screen.height, 0.15f * Screen.width, 0.1675f*Screen.height);

            switch (SettingsManager.MinimapState)
            {
                case MinimapState.STATE_RoomMap:
                    {
                        // m_borderStyle serves both the group background and the inner border, and
                        // the previous frame left it on m_border, so it is reset to m_background
                        // before BeginGroup.
                        m_borderStyle.normal.background = m_background;

                        GUI.BeginGroup(minimap, m_borderStyle);

                        m_borderStyle.normal.background = m_border;
                        // The inner border inset is measured from the panel height on both axes:
                        // 6.5% of the height from the left, with the width reduced by 13% so the
                        // right margin matches. With height 180.9 that inset is about 11.8 pixels.
                        GUI.Label(new Rect(0.065f*minimap.height, 0.06f*minimap.height, minimap.width - 0.13f * minimap.height, 0.875f*minimap.height), string.Empty, m_borderStyle);

                        // Both offsets use 5% of the panel width. Coordinates inside a group are
                        // relative to it, and anything past the group's edges is clipped.
                        DrawRoom(new Rect(0.05f * minimap.width, 0.05f * minimap.width, 0.9f * minimap.width, minimap.height));

                        GUI.EndGroup();
                    } break;
                case MinimapState.STATE_LevelMap:
                    {
                        m_borderStyle.normal.background = m_background;

                        GUI.BeginGroup(minimap, m_borderStyle);

                        m_borderStyle.normal.background = m_border;
                        GUI.Label(new Rect(0.065f * minimap.height, 0.06f*minimap.height, minimap.width - 0.13f * minimap.height, 0.875f * minimap.height), string.Empty, m_borderStyle);

                        // DrawMap indexes Modules with no further checks, so the manager, its
                        // level and the module array must all exist before it is called.
                        if (m_gameManager != null && m_gameManager.Level != null && m_gameManager.Level.Modules != null)
                        {
                            // Height minus 10% of the width leaves a bottom margin equal to the
                            // 5%-of-width top offset. With the 288 by 180.9 panel this passes a
                            // 259.2 by 152.1 rectangle.
                            DrawMap(new Rect(0.05f * minimap.width, 0.05f * minimap.width, 0.9f * minimap.width, minimap.height - 0.10f*minimap.width));
                        }

                        GUI.EndGroup();
                    } break;
            }  
        }
    }

    /// <summary>
    /// Shows the camera's RenderTexture, filled in Update, scaled into the given rectangle.
    /// </summary>
    private void DrawRoom(Rect a_rect)
    {
        GUI.Label(a_rect, m_mapCamera.targetTexture);
    }

    /**
     * This will draw the layout of the rooms of the level. The rooms will only be drawn if the room has been visited
     * or if it's adjacent to a room that was visited
     */
    private void DrawMap(Rect a_rect)
    {
        // Start a group to make controlling the layout easier
        GUI.BeginGroup(a_rect);

        // Layout of the rooms and exits
        float roomWidth = Mathf.Floor(a_rect.width / 6.0f);
        // Each tile is a sixth of the rect, floored to whole units; gaps are a sixth of a tile
        // across and a quarter of a tile down, also floored. A rect under 6 units on either axis
        // floors the tile to 0, and the % by zero in the Extra terms then gives NaN.
        float roomHeight = Mathf.Floor(a_rect.height / 6.0f);

        float gapWidth = Mathf.Floor(roomWidth / 6.0f);
        float gapHeight = Mathf.Floor(roomHeight / 4.0f);

        // Centres the grid: half of what flooring six tiles lost, plus half of what flooring the
        // gap lost, plus one gap as a left margin. Width 259.2: 259.2/6 = 43.2, so tile 43 and
        // 0.2*6/2 = 0.6; 43/6 ≈ 7.17, so gap 7 and 0.17*6/2 = 0.5; xExtra = 0.6 + 0.5 + 7 = 8.1.
        float xExtra = (((a_rect.width / 6.0f) % roomWidth) * 6.0f) / 2.0f + ((roomWidth / 6.0f) % gapWidth) * 6.0f / 2.0f + gapWidth;
        // Same idea vertically, using four gaps and no gap margin. Height 152.1: tile 25 (0.35*6/2
        // = 1.05), gap 6 (0.25*4/2 = 0.5), so yExtra = 1.55.
        float yExtra = (((a_rect.height / 6.0f) % roomHeight) * 6.0f) / 2.0f + ((roomHeight / 4.0f) % gapHeight) * 4.0f / 2.0f;

        // Draw the exits for the rooms
        for (int x = 0; x < m_gameManager.Level.LEVEL_WIDTH; ++x)
        {
            for (int z = 0; z < m_gameManager.Level.LEVEL_HEIGHT; ++z)
            {
                // Exits are drawn before tiles because each stub is longer than the gap and
                // reaches into the neighbouring tile, which the tile pass paints over when that
                // neighbour is drawn. Full reveal shows exits of unvisited rooms too; boss rooms
                // never get exit stubs.
                if ((m_gameManager.Level.Modules[x, z].PreviouslyVisitedRoom) || (RevealMapRooms()))
                {
                    if (!m_gameManager.Level.Modules[x, z].IsBossRoom)
                    {
                        // Column x moves right by tile plus gap. Row z is measured up from the
                        // bottom and flipped, since GUI y grows downward, so z = 0 is the bottom
                        // row. With height 152.1, tile 25, gap 6 and yExtra 1.55, z = 0 gives y
                        // 125.55 and z = 1 gives 94.55, 31 apart.
                        Rect roomRect = new Rect(x * roomWidth + x * gapWidth + xExtra, a_rect.height - ((z + 1) * roomHeight + z * gapHeight + yExtra), roomWidth, roomHeight);
                        DrawRoomExits(roomRect, x, z);
                    }
                }
            }
        }

        // Draw the rooms
        for (int x = 0; x < m_gameManager.Level.LEVEL_WIDTH; ++x)
        {
            for (int z = 0; z < m_gameManager.Level.LEVEL_HEIGHT; ++z)
            {
                // A visited room takes precedence over every reveal rule. Otherwise adjacency,
                // special-room reveal for IsSpecialRoom, or full reveal for IsOnMap draws it with
                // the adjacent-room texture.
                if (m_gameManager.Level.Modules[x, z].PreviouslyVisitedRoom)
                {
                    Rect roomRect = new Rect(x * roomWidth + x * gapWidth + xExtra, a_rect.height - ((z + 1) * roomHeight + z * gapHeight + yExtra), roomWidth, roomHeight);
                    DrawVisitedRoom(roomRect, x, z);
                }
                else if ((m_gameManager.Level.Modules[x, z].IsAdjacentToVisistedRoom) || (RevealSpecialRooms() && m_gameManager.Level.Modules[x, z].IsSpecialRoom) || (RevealMapRooms() && m_gameManager.Level.Modules[x, z].IsOnMap)) 
                {
                    // Draw adjacent rooms
                    Rect roomRect = new Rect(x * roomWidth + x * gapWidth + xExtra, a_rect.height - ((z + 1) * roomHeight + z * gapHeight + yExtra), roomWidth, roomHeight);
                    DrawAdjacentRoom(roomRect, x, z);
                }
            }
        }

        // Room icons
        for (int x = 0; x < m_gameManager.Level.LEVEL_WIDTH; ++x)
        {
            for (int z = 0; z < m_gameManager.Level.LEVEL_HEIGHT; ++z)
            {
                // Icons follow the visited, adjacent and special-room rules but not full map
                // reveal, so a room shown only through RevealMapRooms has no icon.
                if ((m_gameManager.Level.Modules[x, z].PreviouslyVisitedRoom) || (m_gameManager.Level.Modules[x, z].IsAdjacentToVisistedRoom) || (RevealSpecialRooms() && m_gameManager.Level.Modules[x, z].IsSpecialRoom))
                {
                    Rect roomRect = new Rect(x * roomWidth + x * gapWidth + xExtra, a_rect.height - ((z + 1) * roomHeight + z * gapHeight + yExtra), roomWidth, roomHeight);
                    DrawRoomIcons(roomRect, x, z);
                }
            }
        }

        // Locked doors are not drawn when LevelNum is 0.
        if (m_gameManager.LevelNum != 0)
        {

            // Locked doors
            for (int x = 0; x < m_gameManager.Level.LEVEL_WIDTH; ++x)
            {
                for (int z = 0; z < m_gameManager.Level.LEVEL_HEIGHT; ++z)
                {
                    // Drawn last so lock markers sit over tiles and icons. Markers are shown for
                    // rooms next to a visited one, or everywhere only when both reveal checks
                    // hold; boss rooms are skipped.
                    if ((m_gameManager.Level.Modules[x, z].IsAdjacentToVisistedRoom) || (RevealMapRooms() && RevealSpecialRooms()))
                    {
                        if (!m_gameManager.Level.Modules[x, z].IsBossRoom)
                        {
                            Rect roomRect = new Rect(x * roomWidth + x * gapWidth + xExtra, a_rect.height - ((z + 1) * roomHeight + z * gapHeight + yExtra), roomWidth, roomHeight);
                            DrawLockedDoors(roomRect, x, z);
                        }
                    }
                }
            }
        }

        // End drawing the map
        GUI.EndGroup();
    }

    /// <summary>
    /// Only visited rooms reach here; the tile whose indices match Level.CurrentModule's X and Z
    /// gets the current-room texture. a_yIndex receives the grid's z index.
    /// </summary>
    private void DrawVisitedRoom(Rect a_roomRect, int a_xIndex, int a_yIndex)
    {
        // Is this the room the player is in currently
        if(m_gameManager.Level.CurrentModule.X == a_xIndex && m_gameManager.Level.CurrentModule.Z == a_yIndex)
        {
            m_mapStyle.normal.background = m_currentRoomTexture;
        }
        else
        {
            m_mapStyle.normal.background = m_visitedRoomTexture;
        }

        GUI.Label(a_roomRect, string.Empty, m_mapStyle);
    }

    private void DrawAdjacentRoom(Rect a_roomRect, int a_xIndex, int a_yIndex)
    {
        m_mapStyle.normal.background = m_adjacentRoomTexture;
        GUI.Label(a_roomRect, string.Empty, m_mapStyle);
    }

    private void DrawRoomExits(Rect a_exitRect, int a_xIndex, int a_yIndex)
    {
        // The inidicator is this much smaller than the room texture
        float width = 0.25f * a_exitRect.width;
        float height = 0.30f * a_exitRect.height;
        float cachedHeight = height;
        float cachedWidth = width;

        // Stub sizes come from the tile, at 25% of its width and 30% of its height. Left and right
        // stubs are that width by height, vertically centred just outside the tile. Forward and
        // back stubs swap the two sizes so the same shape stands upright, centred above and below.
        // A 43 by 25 tile gives 10.75 by 7.5 side stubs and 7.5 by 10.75 upright ones; against
        // gaps of 7 and 6 they reach 3.75 and 4.75 into the neighbour.
        m_mapStyle.normal.background = m_doorwayTexture;

        if(m_gameManager.Level.Modules[a_xIndex, a_yIndex].HasExitLeft)
        {
            GUI.Label(new Rect(a_exitRect.xMin - width, a_exitRect.yMin + (a_exitRect.height - height) / 2.0f, width, height), string.Empty, m_mapStyle);
        }

        if(m_gameManager.Level.Modules[a_xIndex, a_yIndex].HasExitForward)
        {
            GUI.Label(new Rect(a_exitRect.xMin + (a_exitRect.width - cachedHeight) / 2.0f, a_exitRect.yMin - cachedWidth, cachedHeight, cachedWidth), string.Empty, m_mapStyle);
        }

        if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].HasExitRight)
        {
            GUI.Label(new Rect(a_exitRect.xMin + a_exitRect.width, a_exitRect.yMin + (a_exitRect.height - height) / 2.0f, width, height), string.Empty, m_mapStyle);
        }

        if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].HasExitBack)
        {
            GUI.Label(new Rect(a_exitRect.xMin + (a_exitRect.width - cachedHeight) / 2.0f, a_exitRect.yMin + a_exitRect.height, cachedHeight, cachedWidth), string.Empty, m_mapStyle);
        }
    }

    /**
     * Handles drawing icons that can be in a room. Only some of the icons will be drawn in this version of the game,
     * but more can be added later if needed
     */
    private void DrawRoomIcons(Rect a_iconRect, int a_xIndex, int a_yIndex)
    {
        // A room shows at most one icon: the first matching test in this chain wins, so branch
        // order is display priority. Non-boss icons are a square 90% of the tile height, centred;
        // on a 43 by 25 tile that is 22.5 square at offset (10.25, 1.25).
        float size = 0.9f * a_iconRect.height;
        // The boss marker instead fills 90% of the tile on both axes with a 5% inset, so it is not
        // square.
        if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].IsBossRoom)
        {
            m_mapStyle.normal.background = m_bossRoomTexture;
            GUI.Label(new Rect(a_iconRect.xMin + 0.05f * a_iconRect.width, a_iconRect.yMin + 0.05f * a_iconRect.height, 0.9f * a_iconRect.width, 0.9f * a_iconRect.height), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].IsShopRoomEntrance)
        {
            m_mapStyle.normal.background = m_shopRoomTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Breath))
        {
            m_mapStyle.normal.background = m_breathTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if ((m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Health)) || (m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Armor)))
        {
            // Health and armor pickups share the heart icon.
            m_mapStyle.normal.background = m_heartTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Spirit))
        {
            m_mapStyle.normal.background = m_spiritTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Key))
        {
            m_mapStyle.normal.background = m_keyTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Influence))
        {
            m_mapStyle.normal.background = m_influeceTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_StatBoost))
        {
            m_mapStyle.normal.background = m_statBoostTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Aspect))
        {
            m_mapStyle.normal.background = m_aspectTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Weapon))
        {
            m_mapStyle.normal.background = m_weaponTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Spell))
        {
            m_mapStyle.normal.background = m_spellTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].IsTreasureRoom)
        {
            m_mapStyle.normal.background = m_treasureRoomTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
        else if (m_gameManager.Level.Modules[a_xIndex, a_yIndex].IsEventRoom)
        {
            m_mapStyle.normal.background = m_eventRoomTexture;
            GUI.Label(new Rect(a_iconRect.xMin + ((a_iconRect.width - size) / 2.0f), a_iconRect.yMin + ((a_iconRect.height - size) / 2.0f), size, size), string.Empty, m_mapStyle);
        }
    }

    private void DrawLockedDoors(Rect a_lockRect, int a_xIndex, int a_yIndex)
    {
        if(m_gameManager.Level.Modules[a_xIndex, a_yIndex].IsLocked)
        {
            // The lock marker is a square 35% of the tile width, placed on each exit side of a
            // locked room. Left and top markers are shifted out by 70% of their size, while right
            // and bottom markers start 30% of their size inside the far edge, so on every side 30%
            // overlaps the tile. Tile width 43 gives size 15.05 and a left offset of −10.535.
            float size = 0.35f * a_lockRect.width;
            m_mapStyle.normal.background = m_lockedDoorTexture;
            if(m_gameManager.Level.Modules[a_xIndex, a_yIndex].HasExitLeft)
            {
                GUI.Label(new Rect(a_lockRect.xMin - 0.7f * size, a_lockRect.yMin + (a_lockRect.height - size) / 2.0f, size, size), string.Empty, m_mapStyle);
            }

            if(m_gameManager.Level.Modules[a_xIndex, a_yIndex].HasExitForward)
            {
                GUI.Label(new Rect(a_lockRect.xMin + (a_lockRect.width - size) / 2.0f, a_lockRect.yMin - 0.7f * size, size, size), string.Empty, m_mapStyle);
            }

            if(m_gameManager.Level.Modules[a_xIndex, a_yIndex].HasExitRight)
            {
                GUI.Label(new Rect(a_lockRect.xMin + a_lockRect.width - 0.3f * size, a_lockRect.yMin + (a_lockRect.height - size) / 2.0f, size, size), string.Empty, m_mapStyle);
            }
            
            if(m_gameManager.Level.Modules[a_xIndex, a_yIndex].HasExitBack)
            {
                GUI.Label(new Rect(a_lockRect.xMin + (a_lockRect.width - size) / 2.0f, a_lockRect.yMin + a_lockRect.height - 0.3f * size, size, size), string.Empty, m_mapStyle);
            }
        }
    }

    /**
     * Determines if the map should reveal the entire room visited status of the map
     */
    private bool RevealMapRooms()
    {

        // True if any of the first NumPlayers entries in ActivePlayers has a Character whose
        // RevealMap() is true, or if the static override is set. The loop indexes up to
        // NumPlayers, so ActivePlayers must hold at least that many entries; null entries and
        // objects without a Character are skipped.
        if (m_gameManager.ActivePlayers != null)
        {
            for (int i = 0; i < m_gameManager.NumPlayers; ++i)
            {
                if (m_gameManager.ActivePlayers[i] != null && m_gameManager.ActivePlayers[i].GetComponent<Character>() != null && m_gameManager.ActivePlayers[i].GetComponent<Character>().RevealMap() == true)
                {
                    return true;
                }
            }
        }

        if (s_revealEntireMap == true)
        {
            return true;
        }

        return false;
    }

    /**
     * Determines if the map should reveal the general locations of some rooms
     */
    private bool RevealSpecialRooms()
    {
        // Same scan as RevealMapRooms, but it asks ShowLocationOfSpecialRooms(); the static
        // override also turns this on.
        if (m_gameManager.ActivePlayers != null)
        {
            for (int i = 0; i < m_gameManager.NumPlayers; ++i)
            {
                if (m_gameManager.ActivePlayers[i] != null && m_gameManager.ActivePlayers[i].GetComponent<Character>() != null && m_gameManager.ActivePlayers[i].GetComponent<Character>().ShowLocationOfSpecialRooms() == true)
                {
                    return true;
                }
            }
        }

        if (s_revealEntireMap == true)
        {
            return true;
        }

        return false;
    }

    public static Material GetMinimapMaterial(LevelManager.LevelType a_season)
    {
        // Each call reloads from Resources rather than reusing s_minimapMaterial. The seasonal and
        // astral level types each get their own material, and any other value falls back to
        // MinimapGeometry. The as cast yields null if the asset is missing or is not a Material.
        switch (a_season)
        {
            case LevelManager.LevelType.LEVEL_Astral:
                s_minimapMaterial = Resources.Load("Minimap/Materials/MiniMap_Astral") as Material;
                break;
            case LevelManager.LevelType.LEVEL_Spring:
                s_minimapMaterial = Resources.Load("Minimap/Materials/MiniMap_Spring") as Material;
                break;
            case LevelManager.LevelType.LEVEL_Summer:
                s_minimapMaterial = Resources.Load("Minimap/Materials/MiniMap_Summer") as Material;
                break;
            case LevelManager.LevelType.LEVEL_Fall:
                s_minimapMaterial = Resources.Load("Minimap/Materials/MiniMap_Fall") as Material;
                break;
            case LevelManager.LevelType.LEVEL_Winter:
                s_minimapMaterial = Resources.Load("Minimap/Materials/MiniMap_Winter") as Material;
                break;
            default:
                s_minimapMaterial = Resources.Load("Minimap/Materials/MinimapGeometry") as Material;
                break;
        }

        return s_minimapMaterial;
    }

    public static Texture2D GetAllyIcon()
    {
        // Loaded on the first call and cached in the static field; if the load returns null, the
        // next call tries again. This is the only getter using the generic Load<Texture2D>.
        if(s_allyIcon == null)
        {
            s_allyIcon = Resources.Load<Texture2D>(MinimapManager.ICON_PATH + "Ally/ally");
        }

        return s_allyIcon;
    }

    public static Texture2D GetPlayerIcon()
    {
        if (s_playerIcon == null)
        {
            // The other getters cast with as, so an asset of another type also leaves the field
            // null and is retried on the next call.
            s_playerIcon = Resources.Load(MinimapManager.ICON_PATH + "Player/player") as Texture2D;
        }

        return s_playerIcon;
    }

    public static Texture2D GetPlayerUpIcon()
    {
        if (s_playerUp == null)
        {
            // Every directional player getter loads the same Player/player asset as GetPlayerIcon.
            s_playerUp = Resources.Load(MinimapManager.ICON_PATH + "Player/player") as Texture2D;
        }

        return s_playerUp;
    }

    public static Texture2D GetPlayerDownIcon()
    {
        if (s_playerDown == null)
        {
            s_playerDown = Resources.Load(MinimapManager.ICON_PATH + "Player/player") as Texture2D;
        }

        return s_playerDown;
    }

    public static Texture2D GetPlayerRightIcon()
    {
        if (s_playerRight == null)
        {
            s_playerRight = Resources.Load(MinimapManager.ICON_PATH + "Player/player") as Texture2D;
        }

        return s_playerRight;
    }

    public static Texture2D GetPlayerLeftIcon()
    {
        if (s_playerLeft == null)
        {
            s_playerLeft = Resources.Load(MinimapManager.ICON_PATH + "Player/player") as Texture2D;
        }

        return s_playerLeft;
    }

    public static Texture2D GetEnemyIcon()
    {
        if (s_enemyIcon == null)
        {
            s_enemyIcon = Resources.Load(MinimapManager.ICON_PATH + "Enemy/enemy") as Texture2D;
        }

        return s_enemyIcon;
    }

    public static Texture2D GetEnemyUpIcon()
    {
        if (s_enemyUp == null)
        {
            // Every directional enemy getter loads the same Enemy/enemy asset as GetEnemyIcon.
            s_enemyUp = Resources.Load(MinimapManager.ICON_PATH + "Enemy/enemy") as Texture2D;
        }

        return s_enemyUp;
    }

    public static Texture2D GetEnemyDownIcon()
    {
        if (s_enemyDown == null)
        {
            s_enemyDown = Resources.Load(MinimapManager.ICON_PATH + "Enemy/enemy") as Texture2D;
        }

        return s_enemyDown;
    }

    public static Texture2D GetEnemyRightIcon()
    {
        if (s_enemyRight == null)
        {
            s_enemyRight = Resources.Load(MinimapManager.ICON_PATH + "Enemy/enemy") as Texture2D;
        }

        return s_enemyRight;
    }

    public static Texture2D GetEnemyLeftIcon()
    {
        if (s_enemyLeft == null)
        {
            s_enemyLeft = Resources.Load(MinimapManager.ICON_PATH + "Enemy/enemy") as Texture2D;
        }

        return s_enemyLeft;
    }

    public static Texture2D GetGateIcon()
    {
        if (s_gateIcon == null)
        {
            s_gateIcon = Resources.Load(MinimapManager.ICON_PATH + "Gate/gate") as Texture2D;
        }

        return s_gateIcon;
    }

    public static Texture2D GetGateUpIcon()
    {
        if (s_gateUp == null)
        {
            // Every directional gate getter loads the same Gate/gate asset as GetGateIcon.
            s_gateUp = Resources.Load(MinimapManager.ICON_PATH + "Gate/gate") as Texture2D;
        }

        return s_gateUp;
    }

    public static Texture2D GetGateDownIcon()
    {
        if (s_gateDown == null)
        {
            s_gateDown = Resources.Load(MinimapManager.ICON_PATH + "Gate/gate") as Texture2D;
        }

        return s_gateDown;
    }

    public static Texture2D GetGateRightIcon()
    {
        if (s_gateRight == null)
        {
            s_gateRight = Resources.Load(MinimapManager.ICON_PATH + "Gate/gate") as Texture2D;
        }

        return s_gateRight;
    }

    public static Texture2D GetGateLeftIcon()
    {
        if (s_gateLeft == null)
        {
            s_gateLeft = Resources.Load(MinimapManager.ICON_PATH + "Gate/gate") as Texture2D;
        }

        return s_gateLeft;
    }

    /// <summary>
    /// Static switch read by both reveal methods and shared by every instance.
    /// </summary>
    public static bool RevealEntireMap { get { return s_revealEntireMap; } set { s_revealEntireMap = value; } }
}
