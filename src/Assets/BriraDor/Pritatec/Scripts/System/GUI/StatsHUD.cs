/*
 * Draws a map overlay with Unity's immediate-mode GUI: a panel covering 80% of the screen that
 * holds a grid map of the level's modules, a title banner, a season banner and two legend columns.
 * Initialize must run first to create the styles, and ActivateHUD must then supply the player and
 * level manager that UpdateHUD and DrawHUD read. UpdateHUD closes the overlay when that player
 * releases select, which clears both references and notifies the GUIManager. DrawMap paints the
 * grid in four layered passes (exit stubs, room tiles, icons, locked-door markers), and what each
 * pass shows depends on visited and adjacency flags and on whether any character or the
 * MinimapManager reveals rooms. All textured labels share m_mapStyle, and all text shares
 * m_textStyle, so each draw sets the fields it depends on just before drawing.
 */
using UnityEngine;

public class StatsHUD : MonoBehaviour
{
    public Texture2D m_backgroundTexture;
    /// <summary>
    /// Drawn behind the "Map" title on the map's top edge; the big variant is drawn behind the
    /// season name on the bottom edge.
    /// </summary>
    public Texture2D m_parchmentOverlayTextureSmall;
    public Texture2D m_parchmentOverlayTextureBig;
    public Texture2D m_mapOverlayTexture;
    public Texture2D m_borderTexture;
    public Texture2D m_roomTexture;
    public Texture2D m_adjacentRoomTexture;
    public Texture2D m_doorTexture;
    public Texture2D m_lockedDoorTexture;
    public Texture2D m_playerIcon;
    public Texture2D m_bossIcon;
    public Texture2D m_shopIcon;
    public Texture2D m_heartIcon;
    public Texture2D m_keyIcon;
    public Texture2D m_influenceIcon;
    public Texture2D m_passiveIcon;
    public Texture2D m_aspectIcon;
    public Texture2D m_weaponIcon;
    public Texture2D m_spellIcon;
    public Texture2D m_treasureIcon;
    public Texture2D m_eventIcon;
    public Texture2D m_breathIcon;
    public Texture2D m_spiritIcon;
    /// <summary>
    /// Shared by every text label and changed in place. Font size, alignment and colour are
    /// overwritten before each group of labels, so any new label must set all three rather than
    /// rely on an earlier setting.
    /// </summary>
    public GUIStyle m_textStyle;

    /// <summary>
    /// Created in Initialize. Its background is reassigned from GUIManager.m_backgroundLarge on
    /// every DrawHUD call.
    /// </summary>
    private GUIStyle m_backgroundStyle;
    /// <summary>
    /// Reused for every textured label. Its background is swapped just before each GUI.Label, so a
    /// label shows whatever texture was assigned last.
    /// </summary>
    private GUIStyle m_mapStyle;
    private Rect m_outerRect;
    /// <summary>
    /// Recomputed on every DrawHUD call. DrawMap reads its size to lay out the grid, so DrawMap is
    /// only valid after DrawHUD has set it in the same frame.
    /// </summary>
    private Rect m_mapRect;

    private GUIManager m_guiManager;
    private LevelManager m_levelManager;
    private Player m_player;

    /// <summary>
    /// Must run before DrawHUD, because the two styles it creates are dereferenced there. Level and
    /// player are cleared, so the HUD stays inert until ActivateHUD supplies them.
    /// </summary>
    public void Initialize(GUIManager a_manager)
    {
        m_guiManager = a_manager;
        m_levelManager = null;
        m_player = null;

        m_backgroundStyle = new GUIStyle();
        m_mapStyle = new GUIStyle();
    }

    void OnDestroy()
    {
        if (m_backgroundStyle != null)
        {
            m_backgroundStyle = null;
        }
        if (m_mapStyle != null)
        {
            m_mapStyle = null;
        }
    }

    /// <summary>
    /// Both arguments must be non-null before UpdateHUD or DrawHUD runs. UpdateHUD polls this
    /// player's controller, and DrawHUD reads modules and the season name from this level manager.
    /// </summary>
    public void ActivateHUD(Player a_player, LevelManager a_manager)
    {
        m_levelManager = a_manager;
        m_player = a_player;
    }

    /// <summary>
    /// After this call the player and level manager are null, so ActivateHUD is needed again before
    /// UpdateHUD or DrawHUD is used.
    /// </summary>
    void DeactivateHUD()
    {
        m_levelManager = null;
        m_player = null;

        m_guiManager.DeactivateStatsHUD();
    }

    public void UpdateHUD()
    {
        // The overlay closes on the release of select from this player's controller type, not on
        // the press.
        if (InputManager.ReleasingSelect(m_player.ControllerType))
        {
            DeactivateHUD();
        }
    }

    public void DrawHUD()
    {
        m_backgroundStyle.normal.background = m_guiManager.m_backgroundLarge;

        // Centred panel with a 10% margin on each side. For example, a 1920x1080 screen gives x
        // 192, y 108, width 1536 and height 864.
        m_outerRect = new Rect(0.1f * Screen.width, 0.1f * Screen.height, 0.8f * Screen.width, 0.8f * Screen.height);

        GUI.BeginGroup(m_outerRect, m_backgroundStyle);

        // The margins on all four sides are 5% of the outer height, so they stay equal in pixels.
        // With height 864 the margin is 43.2, giving an inner rect of 1449.6 x 777.6, relative to
        // the outer group.
        Rect innerRect = new Rect(0.05f * m_outerRect.height, 0.05f * m_outerRect.height, m_outerRect.width - 0.1f * m_outerRect.height, 0.9f * m_outerRect.height);

        GUI.BeginGroup(innerRect);

        // Horizontal values scale with the inner width, but vertical values scale with the outer
        // height. Continuing the example: x 398.64, y 151.2, width 652.32, height 475.2.
        m_mapRect = new Rect(0.275f * innerRect.width, 0.175f * m_outerRect.height, 0.45f * innerRect.width, 0.55f * m_outerRect.height);

        GUI.BeginGroup(m_mapRect);
        // The group is opened and closed whether or not the guard passes, which keeps BeginGroup
        // and EndGroup paired.
        if (m_guiManager.GameManager != null && m_guiManager.GameManager.Level != null && m_guiManager.GameManager.Level.Modules != null)
        {
            DrawMap();
        }
        GUI.EndGroup();

        m_mapStyle.normal.background = m_parchmentOverlayTextureSmall;
        // The banner starts 5% of the outer height above the map's top edge and is 10% tall, so it
        // is centred on that edge. The text label below reuses the same rect to sit on the
        // parchment.
        GUI.Label(new Rect(m_mapRect.xMin + 0.3f * m_mapRect.width, m_mapRect.yMin - 0.05f * m_outerRect.height, 0.4f * m_mapRect.width, 0.1f * m_outerRect.height), string.Empty, m_mapStyle);

        // The font size comes from the GUIManager for a base size of 44. Alignment and colour must
        // be reset here because the legend methods leave the style white and left-aligned from the
        // previous frame.
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(44);
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        m_textStyle.normal.textColor = Color.black;
        GUI.Label(new Rect(m_mapRect.xMin + 0.3f * m_mapRect.width, m_mapRect.yMin - 0.05f * m_outerRect.height, 0.4f * m_mapRect.width, 0.1f * m_outerRect.height), Localize.String("Map"), m_textStyle);

        m_mapStyle.normal.background = m_parchmentOverlayTextureBig;
        // Same straddling layout as the title, but on the map's bottom edge and 80% of the map
        // width.
        GUI.Label(new Rect(m_mapRect.xMin + 0.1f * m_mapRect.width, m_mapRect.yMax - 0.05f * m_outerRect.height, 0.8f * m_mapRect.width, 0.1f * m_outerRect.height), string.Empty, m_mapStyle);

        m_textStyle.normal.textColor = Color.black;
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(40);
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        // Sits outside the map guard, so it needs m_levelManager from ActivateHUD even when
        // GameManager.Level is absent.
        GUI.Label(new Rect(m_mapRect.xMin + 0.1f * m_mapRect.width, m_mapRect.yMax - 0.05f * m_outerRect.height, 0.8f * m_mapRect.width, 0.1f * m_outerRect.height), m_levelManager.GetSeasonName(), m_textStyle);

        // Left legend column. Continuing the example: width 0.3 * 1449.6 - 0.1 * 777.6 = 357.12,
        // height 699.84, starting 38.88 down.
        Rect legendRoomsRect = new Rect(0.0f * innerRect.height, 0.05f * innerRect.height, 0.3f * innerRect.width - 0.1f * innerRect.height, 0.9f * innerRect.height);

        GUI.BeginGroup(legendRoomsRect);

        // The rect is passed only for its size. Inside the group, drawing uses coordinates
        // relative to the group.
        DrawLegendRooms(legendRoomsRect);

        GUI.EndGroup();

        // Right legend column, starting at the map's right edge (72.5% of the inner width) plus a
        // margin of 5% of the inner height.
        Rect legendIconsRect = new Rect(0.725f * innerRect.width + 0.05f * innerRect.height, 0.05f * innerRect.height, 0.275f * innerRect.width - 0.1f * innerRect.height, 0.9f * innerRect.height);

        GUI.BeginGroup(legendIconsRect);

        DrawLegendPickups(legendIconsRect);

        GUI.EndGroup();

        // Closes the inner group, and the next call closes the outer one. Every BeginGroup in this
        // method must be matched in reverse order.
        GUI.EndGroup();

        GUI.EndGroup();
    }

    private void DrawMap()
    {
        // Fills the whole map group with the overlay texture before any room is drawn.
        m_mapStyle.normal.background = m_mapOverlayTexture;
        GUI.Label(new Rect(0, 0, m_mapRect.width, m_mapRect.height), string.Empty, m_mapStyle);

        // all in pixels
        float exitSpacingWidth = Mathf.Floor(0.925f * m_mapRect.width / 6);
        // Each cell is floored to whole pixels. In the running example: 0.925 * 652.32 / 6 gives
        // 100, 0.775 * 475.2 / 6 gives 61, and the gaps are 100 / 6 = 16 and 61 / 4 = 15.
        float exitSpacingHeight = Mathf.Floor(0.775f * m_mapRect.height / 6);
        float roomSpacingWidth = Mathf.Floor(exitSpacingWidth / 6);
        float roomSpacingHeight = Mathf.Floor(exitSpacingHeight / 4);
        // The operators apply left to right, so each term is half the remainder left by flooring,
        // which centres the grid. Example: (108.72 % 100) * 6 / 2 = 26.16, plus (16.67 % 16) * 6 /
        // 2 = 2, plus 16 gives 44.16.
        float roomOffset = m_mapRect.width / 6 % exitSpacingWidth * 6 / 2 + exitSpacingWidth / 6 % roomSpacingWidth * 6 / 2 + roomSpacingWidth;
        // Vertical centring uses the same method. Example: (79.2 % 61) * 4 wait — (79.2 % 61) * 6
        // / 2 = 54.6, plus (15.25 % 15) * 4 / 2 = 0.5, gives 55.1.
        float iconOffset = m_mapRect.height / 6 % exitSpacingHeight * 6 / 2 + exitSpacingHeight / 4 % roomSpacingHeight * 4 / 2;

        // door room background
        for (int x = 0; x < m_levelManager.LEVEL_WIDTH; x++)
        {
            for (int z = 0; z < m_levelManager.LEVEL_HEIGHT; z++)
            {
                // First pass, exit stubs. These are shown for visited modules, or for every module
                // while a map reveal is active; boss rooms never get stubs.
                if (m_levelManager.Modules[x, z].PreviouslyVisitedRoom || RevealMapRooms())
                {
                    if (!m_levelManager.Modules[x, z].IsBossRoom)
                    {
                        // Column pitch is 116 pixels and row pitch is 76. Rows are flipped so z
                        // grows upward: z = 0 gives y = 475.2 - (61 + 55.1) = 359.1, and a cell is
                        // 100 x 61.
                        Rect exitRect = new Rect(x * exitSpacingWidth + x * roomSpacingWidth + roomOffset, m_mapRect.height - ((z + 1) * exitSpacingHeight + z * roomSpacingHeight + iconOffset), exitSpacingWidth, exitSpacingHeight);
                        DrawRoomExits(exitRect, x, z);
                    }
                }
            }
        }


        // door room
        for (int x = 0; x < m_levelManager.LEVEL_WIDTH; x++)
        {
            for (int z = 0; z < m_levelManager.LEVEL_HEIGHT; z++)
            {
                // Second pass, room tiles. Visited modules get the room tile, or the player icon
                // for the current module. Otherwise the dimmer unvisited tile is drawn if the
                // module is adjacent to a visited one, is special under a special reveal, or is on
                // the map under a map reveal.
                if (m_levelManager.Modules[x, z].PreviouslyVisitedRoom)
                {
                    Rect roomRect = new Rect(x * exitSpacingWidth + x * roomSpacingWidth + roomOffset, m_mapRect.height - ((z + 1) * exitSpacingHeight + z * roomSpacingHeight + iconOffset), exitSpacingWidth, exitSpacingHeight);
                    DrawRoom(roomRect, x, z);
                }
                else if (m_levelManager.Modules[x, z].IsAdjacentToVisistedRoom || (RevealSpecialRooms() && m_levelManager.Modules[x, z].IsSpecialRoom) || (RevealMapRooms() && m_levelManager.Modules[x, z].IsOnMap))
                {
                    Rect adjacentRoomRect = new Rect(x * exitSpacingWidth + x * roomSpacingWidth + roomOffset, m_mapRect.height - ((z + 1) * exitSpacingHeight + z * roomSpacingHeight + iconOffset), exitSpacingWidth, exitSpacingHeight);
                    DrawAdjacenetRoom(adjacentRoomRect, x, z);
                }
            }
        }

        // room icons
        for (int x = 0; x < m_levelManager.LEVEL_WIDTH; x++)
        {
            for (int z = 0; z < m_levelManager.LEVEL_HEIGHT; z++)
            {
                // Third pass, icons. RevealMapRooms is absent here, so a full-map reveal shows
                // tiles but icons only for visited, adjacent, or revealed special modules.
                if (m_levelManager.Modules[x, z].PreviouslyVisitedRoom || m_levelManager.Modules[x, z].IsAdjacentToVisistedRoom || (RevealSpecialRooms() && m_levelManager.Modules[x, z].IsSpecialRoom))
                {
                    Rect roomIconRect = new Rect(x * exitSpacingWidth + x * roomSpacingWidth + roomOffset, m_mapRect.height - ((z + 1) * exitSpacingHeight + z * roomSpacingHeight + iconOffset), exitSpacingWidth, exitSpacingHeight);
                    DrawRoomIcons(roomIconRect, x, z);
                }
            }
        }

        // Locked-door markers are skipped entirely when LevelNum is 0.
        if (m_guiManager.GameManager.LevelNum != 0)
        {
            // locked exits
            for (int x = 0; x < m_levelManager.LEVEL_WIDTH; x++)
            {
                for (int z = 0; z < m_levelManager.LEVEL_HEIGHT; z++)
                {
                    // Markers need adjacency to a visited module, or both reveals active at once;
                    // boss rooms are excluded below.
                    if (m_levelManager.Modules[x, z].IsAdjacentToVisistedRoom || (RevealMapRooms() && RevealSpecialRooms()))
                    {
                        if (!m_levelManager.Modules[x, z].IsBossRoom)
                        {
                            Rect exitIconRect = new Rect(x * exitSpacingWidth + x * roomSpacingWidth + roomOffset, m_mapRect.height - ((z + 1) * exitSpacingHeight + z * roomSpacingHeight + iconOffset), exitSpacingWidth, exitSpacingHeight);
                            DrawLockedDoors(exitIconRect, x, z);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stubs sit just outside the cell edges, 25% of the cell width deep and 30% of the cell height
    /// across. For a 100 x 61 cell, the left stub spans x - 25 to x at y + 21.35. Forward draws
    /// above the cell and back draws below it, using the same two sizes swapped.
    /// </summary>
    private void DrawRoomExits(Rect a_exitRect, int a_xIndex, int a_yIndex)
    {
        float width = 0.25f * a_exitRect.width;
        float height = 0.3f * a_exitRect.height;
        float depth = height;
        float unit = width;

        m_mapStyle.normal.background = m_doorTexture;

        if (m_levelManager.Modules[a_xIndex, a_yIndex].HasExitLeft)
        {
            GUI.Label(new Rect(a_exitRect.xMin - width, a_exitRect.yMin + (a_exitRect.height - height) / 2, width, height), string.Empty, m_mapStyle);
        }
        if (m_levelManager.Modules[a_xIndex, a_yIndex].HasExitForward)
        {
            GUI.Label(new Rect(a_exitRect.xMin + (a_exitRect.width - depth) / 2, a_exitRect.yMin - unit, depth, unit), string.Empty, m_mapStyle);
        }
        if (m_levelManager.Modules[a_xIndex, a_yIndex].HasExitRight)
        {
            GUI.Label(new Rect(a_exitRect.xMin + a_exitRect.width, a_exitRect.yMin + (a_exitRect.height - height) / 2, width, height), string.Empty, m_mapStyle);
        }
        if (m_levelManager.Modules[a_xIndex, a_yIndex].HasExitBack)
        {
            GUI.Label(new Rect(a_exitRect.xMin + (a_exitRect.width - depth) / 2, a_exitRect.yMin + a_exitRect.height, depth, unit), string.Empty, m_mapStyle);
        }
    }

    private void DrawRoom(Rect a_roomRect, int a_xIndex, int a_yIndex)
    {
        // The current module is recognised by matching CurrentModule's X and Z to the grid
        // indices; a_yIndex carries the module's z index.
        if (m_levelManager.CurrentModule.X == a_xIndex && m_levelManager.CurrentModule.Z == a_yIndex)
        {
            m_mapStyle.normal.background = m_playerIcon;
        }
        else
        {
            m_mapStyle.normal.background = m_roomTexture;
        }
        GUI.Label(a_roomRect, string.Empty, m_mapStyle);
    }

    /// <summary>
    /// Every unvisited tile looks the same, so the indices are not read.
    /// </summary>
    private void DrawAdjacenetRoom(Rect a_roomRect, int a_xIndex, int a_yIndex)
    {
        m_mapStyle.normal.background = m_adjacentRoomTexture;
        GUI.Label(a_roomRect, string.Empty, m_mapStyle);
    }

    /// <summary>
    /// The first matching branch wins, so each module shows at most one icon and the order sets
    /// priority: boss, shop entrance, breath, then health or armor (both heart), spirit, key,
    /// influence, stat boost, aspect, weapon, spell, treasure, event.
    /// </summary>
    private void DrawRoomIcons(Rect a_iconRect, int a_xIndex, int a_yIndex)
    {
        // Non-boss icons are squares 60% of the cell height, centred. For a 100 x 61 cell the side
        // is 36.6 and the x offset is 31.7.
        float unit = 0.6f * a_iconRect.height;
        if (m_levelManager.Modules[a_xIndex, a_yIndex].IsBossRoom)
        {
            m_mapStyle.normal.background = m_bossIcon;
            // The boss icon is wider than the others, 80% of the cell width by 60% of its height.
            GUI.Label(new Rect(a_iconRect.xMin + (0.1f * a_iconRect.width), a_iconRect.yMin + 0.2f * a_iconRect.height, 0.8f * a_iconRect.width, 0.6f*a_iconRect.height), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].IsShopRoomEntrance)
        {
            m_mapStyle.normal.background = m_shopIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Breath))
        {
            m_mapStyle.normal.background = m_breathIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Health) || m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Armor))
        {
            m_mapStyle.normal.background = m_heartIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Spirit))
        {
            m_mapStyle.normal.background = m_spiritIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Key))
        {
            m_mapStyle.normal.background = m_keyIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Influence))
        {
            m_mapStyle.normal.background = m_influenceIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_StatBoost))
        {
            m_mapStyle.normal.background = m_passiveIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Aspect))
        {
            m_mapStyle.normal.background = m_aspectIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Weapon))
        {
            m_mapStyle.normal.background = m_weaponIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].ContainsItemType(Pickup.PickupType.PICKUP_Spell))
        {
            m_mapStyle.normal.background = m_spellIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].IsTreasureRoom)
        {
            m_mapStyle.normal.background = m_treasureIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
        else if (m_levelManager.Modules[a_xIndex, a_yIndex].IsEventRoom)
        {
            m_mapStyle.normal.background = m_eventIcon;
            GUI.Label(new Rect(a_iconRect.xMin + (a_iconRect.width - unit) / 2, a_iconRect.yMin + (a_iconRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
        }
    }

    /// <summary>
    /// Draws nothing unless the module is locked; otherwise one marker is drawn per existing exit.
    /// </summary>
    private void DrawLockedDoors(Rect a_lockRect, int a_xIndex, int a_yIndex)
    {
        if (m_levelManager.Modules[a_xIndex, a_yIndex].IsLocked)
        {
            // Markers are squares 35% of the cell width, about 35 pixels for a 100-wide cell. Left
            // and forward markers sit 70% outside the edge, and right and back markers extend 70%
            // beyond it.
            float unit = 0.35f * a_lockRect.width;

            m_mapStyle.normal.background = m_lockedDoorTexture;

            if (m_levelManager.Modules[a_xIndex, a_yIndex].HasExitLeft)
            {
                GUI.Label(new Rect(a_lockRect.xMin - 0.7f * unit, a_lockRect.yMin + (a_lockRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
            }
            if (m_levelManager.Modules[a_xIndex, a_yIndex].HasExitForward)
            {
                GUI.Label(new Rect(a_lockRect.xMin + (a_lockRect.width - unit) / 2, a_lockRect.yMin - 0.7f * unit, unit, unit), string.Empty, m_mapStyle);
            }
            if (m_levelManager.Modules[a_xIndex, a_yIndex].HasExitRight)
            {
                GUI.Label(new Rect(a_lockRect.xMin + a_lockRect.width - 0.3f * unit, a_lockRect.yMin + (a_lockRect.height - unit) / 2, unit, unit), string.Empty, m_mapStyle);
            }
            if (m_levelManager.Modules[a_xIndex, a_yIndex].HasExitBack)
            {
                GUI.Label(new Rect(a_lockRect.xMin + (a_lockRect.width - unit) / 2, a_lockRect.yMin + a_lockRect.height - 0.3f * unit, unit, unit), string.Empty, m_mapStyle);
            }
        }
    }

    private void DrawLegendRooms(Rect a_rect)
    {
        // Rows are unit tall and start unit + spacing = 2.2 units apart, beginning at 1.7 units.
        // With the height split into 20 units, the eighth row ends at 18.1 units and fits.
        float unit = a_rect.height / 20;
        float spacing = unit + unit / 5;
        float yOffset = unit / 2 + spacing;

        // These settings persist after this method, which is why DrawHUD resets size, alignment
        // and colour before its own labels on the next frame.
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(26);
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        m_textStyle.normal.textColor = Color.white;

        m_mapStyle.normal.background = m_playerIcon;
        // Room textures are 1.5 units wide to match the cell shape; icon rows below use 1-unit
        // squares indented by 0.25 units.
        GUI.Label(new Rect(0, yOffset, 1.5f * unit, unit), string.Empty, m_mapStyle);
        // The argument is a localization key passed to Localize.String.
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("当前房间"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_roomTexture;
        GUI.Label(new Rect(0, yOffset, 1.5f * unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("拜访过的房间"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_adjacentRoomTexture;
        GUI.Label(new Rect(0f, yOffset, 1.5f * unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("未拜访的房间"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_bossIcon;
        GUI.Label(new Rect(0, yOffset, 1.5f * unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("首领室"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_shopIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("商铺"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_treasureIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("藏宝室"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_eventIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("事件房"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_lockedDoorTexture;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("锁上的门"), m_textStyle);
    }

    private void DrawLegendPickups(Rect a_rect)
    {
        // The start is 0.6 units instead of 1.7. The nine rows then end at 0.6 + 8 * 2.2 + 1 =
        // 19.2 units, within the 20 available.
        float unit = a_rect.height / 20;
        float spacing = unit + unit / 5;
        float yOffset = 0.5f * spacing;

        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(26);
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        m_textStyle.normal.textColor = Color.white;

        // The heart entry stands for both the health and armor pickups, matching DrawRoomIcons.
        m_mapStyle.normal.background = m_heartIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("Heart"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_keyIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("钥匙"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_influenceIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("星币"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_passiveIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("Stat"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_aspectIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("Aspect"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_weaponIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("Weapon"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_spellIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("Spell"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_breathIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("Breath"), m_textStyle);

        yOffset += unit + spacing;

        m_mapStyle.normal.background = m_spiritIcon;
        GUI.Label(new Rect(0.25f * unit, yOffset, unit, unit), string.Empty, m_mapStyle);
        GUI.Label(new Rect(2f * unit, yOffset, a_rect.width - 2f * unit, unit), Localize.String("灵魂"), m_textStyle);
    }

    /// <summary>
    /// Returns true as soon as any active player's Character reports RevealMap, or when the global
    /// MinimapManager flag is set. Null players and objects without a Character are skipped. The
    /// loop reads indices up to NumPlayers, so ActivePlayers must hold at least that many entries.
    /// </summary>
    private bool RevealMapRooms()
    {
        if (m_guiManager.GameManager.ActivePlayers != null)
        {
            for (int i = 0; i < m_guiManager.GameManager.NumPlayers; ++i)
            {
                if (m_guiManager.GameManager.ActivePlayers[i] != null)
                {
                    Character character = m_guiManager.GameManager.ActivePlayers[i].GetComponent<Character>();
                    if (character != null)
                    {
                        if (character.RevealMap())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        if (MinimapManager.RevealEntireMap)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same scan as RevealMapRooms but asks ShowLocationOfSpecialRooms. The global
    /// reveal-entire-map flag also counts as revealing special rooms.
    /// </summary>
    private bool RevealSpecialRooms()
    {
        if (m_guiManager.GameManager.ActivePlayers != null)
        {
            for (int i = 0; i < m_guiManager.GameManager.NumPlayers; ++i)
            {
                if (m_guiManager.GameManager.ActivePlayers[i] != null)
                {
                    Character character = m_guiManager.GameManager.ActivePlayers[i].GetComponent<Character>();
                    if (character != null)
                    {
                        if (character.ShowLocationOfSpecialRooms())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        if (MinimapManager.RevealEntireMap)
        {
            return true;
        }
        return false;
    }
}
