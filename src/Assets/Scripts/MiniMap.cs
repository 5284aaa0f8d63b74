/*
 * Draws an on-screen map of the level's module grid in the middle third of the screen, showing
 * only cells flagged as previously visited. A LevelManager must be supplied first, through
 * Initialize or the SetLevelManager setter, because CalcMapSize divides the map rectangle by the
 * grid's width and height to get the room, gap, connection and icon sizes. DrawMap uses Unity's
 * GUI calls, which only work during an OnGUI pass. It opens a group over the map rectangle and
 * calls DrawRoom for each visited cell, which paints the room, its exits and the marker from those
 * cached sizes.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// CalcMapSize copies these textures into GUIStyle backgrounds, so later changes take effect
    /// only after it runs again. The room texture also serves for connection stubs.
    /// </summary>
    public Texture2D    m_mapBackgroundStyle;
    public Texture2D    m_fullRoomTex;
    public Texture2D    m_playerLocationTex;
    public Texture2D    m_bossLocationTex;

    /// <summary>
    /// This setter only stores the reference and does not recompute sizes, so call CalcMapSize
    /// afterwards if the grid dimensions differ.
    /// </summary>
    public LevelManager SetLevelManager
    {
        set
        {
            m_levelManager = value;
        }
    }

    private LevelManager    m_levelManager;

    private GUIStyle    m_mapStyle;
    private GUIStyle    m_roomStyle;
    private GUIStyle    m_connectionStyle;
    /// <summary>
    /// The player and boss markers share this style, and DrawRoom sets its background texture
    /// before each use.
    /// </summary>
    private GUIStyle    m_playerLocationStyle;

    /// <summary>
    /// This is the map area in screen pixels, fixed from the screen size when CalcMapSize ran. A
    /// resolution change needs another CalcMapSize call.
    /// </summary>
    private Rect        m_totalMapSize;
    private float       m_horizontalRoomSize;
    private float       m_horizontalBuffer;
    private float       m_verticalRoomSize;
    private float       m_verticalBuffer;
    private float       m_horizontalConnectionWidth;
    private float       m_horizontalConnectionHeight;
    private float       m_verticalConnectionWidth;
    private float       m_verticalConnectionHeight;
    private float       m_playerIconSize;

    /// <summary>
    /// This must run before DrawMap, since the styles and sizes only exist once CalcMapSize has
    /// built them.
    /// </summary>
    public void     Initialize              ( LevelManager a_levelManager )
    {
        m_levelManager      = a_levelManager;
        CalcMapSize();
    }

    public void     CalcMapSize             ()
    {
        m_mapStyle                                          = new GUIStyle();
        m_mapStyle.normal.background                        = m_mapBackgroundStyle;

        m_roomStyle                                         = new GUIStyle();
        m_roomStyle.normal.background                       = m_fullRoomTex;

        m_connectionStyle                                   = new GUIStyle();
        m_connectionStyle.normal.background                 = m_fullRoomTex;

        m_playerLocationStyle                               = new GUIStyle();
        m_playerLocationStyle.normal.background             = m_playerLocationTex;

        //Set the total map Rect, our map is the center area of the screen
        m_totalMapSize                                      = new Rect( Screen.width / 3.0f, Screen.height / 3.0f, Screen.width / 3.0f, Screen.height / 3.0f );

        //Figure out the sizes for our map now

        //Horizontal
        float horizontalCellSizeWithBuffer                  = m_totalMapSize.width / m_levelManager.LEVEL_WIDTH;
        // Splits the width so LEVEL_WIDTH rooms and LEVEL_WIDTH+1 gaps fill it exactly. For width
        // 300 and 5 columns: cell 60, this value 30, combined gaps 30, room (300-30)/5 = 54, gap
        // 30/6 = 5, and 5*54 + 6*5 = 300.
        float horizontalBufferSize                          = m_totalMapSize.width / ( m_levelManager.LEVEL_WIDTH + 5 );
        float horizontalCombinedBufferSize                  = horizontalCellSizeWithBuffer - horizontalBufferSize;

        m_horizontalRoomSize                                = ( m_totalMapSize.width - horizontalCombinedBufferSize ) / m_levelManager.LEVEL_WIDTH;
        m_horizontalBuffer                                  = horizontalCombinedBufferSize / ( m_levelManager.LEVEL_WIDTH + 1 );

        //Vertical
        float verticalCellSizeWithBuffer                    = m_totalMapSize.height / m_levelManager.LEVEL_HEIGHT;
        // The same split is applied to the height, leaving a gap below the bottom row, above the
        // top row and between rows.
        float verticalBufferSize                            = m_totalMapSize.height / ( m_levelManager.LEVEL_HEIGHT + 5 );
        float verticalCombinedBufferSize                    = verticalCellSizeWithBuffer - verticalBufferSize;

        m_verticalRoomSize                                  = ( m_totalMapSize.height - verticalCombinedBufferSize ) / m_levelManager.LEVEL_HEIGHT;
        m_verticalBuffer                                    = verticalCombinedBufferSize / ( m_levelManager.LEVEL_HEIGHT + 1 );

        //Connections point between rooms
        m_horizontalConnectionWidth                         = m_horizontalBuffer;
        // Stubs fill the gap between neighbouring rooms. In both directions their thickness is a
        // quarter of the room height.
        m_horizontalConnectionHeight                        = m_verticalRoomSize / 4.0f;
        m_verticalConnectionWidth                           = m_verticalRoomSize / 4.0f;
        m_verticalConnectionHeight                          = m_verticalBuffer;

        //PlayerIcon
        m_playerIconSize                                    = m_verticalRoomSize / 2.0f;
    }

    /// <summary>
    /// Positions inside the group are relative to the map rectangle. Column i starts at i*room +
    /// (i+1)*gap, and rows are flipped so j = 0 is at the bottom. With height 300, room 54 and gap
    /// 5, row 0 gets top 300-54-5 = 241 and row 1 gets 182.
    /// </summary>
    public void     DrawMap                 ()
    {
        //Draw Overall Map
        GUI.BeginGroup( new Rect( m_totalMapSize.x, m_totalMapSize.y, m_totalMapSize.width, m_totalMapSize.height ) );
        // This empty label paints the background across the whole map and is drawn first so rooms
        // land on top.
        GUI.Label(      new Rect( 0, 0, m_totalMapSize.width, m_totalMapSize.height ), string.Empty, m_mapStyle );

        //Draw the Rooms to the Map
        for( int i = 0; i < m_levelManager.LEVEL_WIDTH; i++ )
        {
            for( int j = 0; j < m_levelManager.LEVEL_HEIGHT; j++ )
            {
                // Unvisited cells are skipped entirely, so neither the room nor its stubs show.
                if( m_levelManager.Modules[ i, j ].PreviouslyVisitedRoom )
                    DrawRoom( ( i * m_horizontalRoomSize ) + ( ( i + 1 ) * m_horizontalBuffer ), m_totalMapSize.height - m_verticalRoomSize + ( -j * m_verticalRoomSize ) - ( ( j + 1 ) * m_verticalBuffer ), i, j );
            }
        }

        //End Overall Map Drawing
        GUI.EndGroup();
    }

    /// <summary>
    /// The boss branch is tested first, so a boss room shows only its tile and the boss icon, with
    /// no stubs and no player marker even when the player is in it. Other rooms draw only when
    /// their Type is not MODULE_None.
    /// </summary>
    private void    DrawRoom                ( float a_leftXPosition, float a_topYPosition, int a_xIndex, int a_yIndex )
    {
        //Boss Room Gets Special Treatment
        if( m_levelManager.Modules[ a_xIndex, a_yIndex ].IsBossRoom )
        {
            // This overwrites the shared marker style, and the other branch puts the player
            // texture back before drawing.
            m_playerLocationStyle.normal.background = m_bossLocationTex;
            GUI.Label(  new Rect(   a_leftXPosition, a_topYPosition, m_horizontalRoomSize, m_verticalRoomSize ), string.Empty, m_roomStyle );
            // Centres the square icon by offsetting half of (room size minus icon size) on each
            // axis.
            GUI.Label(  new Rect(   a_leftXPosition + ( ( m_horizontalRoomSize - m_playerIconSize ) / 2.0f ), a_topYPosition + ( ( m_verticalRoomSize - m_playerIconSize ) / 2.0f ), m_playerIconSize, m_playerIconSize ), string.Empty, m_playerLocationStyle );
        }
        //Draw All other Specific Rooms
        else if( m_levelManager.Modules[ a_xIndex, a_yIndex ].Type != Module.ModuleType.MODULE_None )
        {
            // Restores the player texture that a boss room drawn earlier may have replaced.
            m_playerLocationStyle.normal.background = m_playerLocationTex;
            //DRAW ROOMS
            GUI.Label(  new Rect(   a_leftXPosition, a_topYPosition, m_horizontalRoomSize, m_verticalRoomSize), string.Empty, m_roomStyle );
            //DRAW CONNECTIONS
            //LEFT
            if( m_levelManager.Modules[ a_xIndex, a_yIndex ].HasExitLeft )
            {
                // Each stub sits in the gap outside the matching room edge. Left and right stubs
                // are centred vertically, forward goes above and back below, so with the flipped
                // rows forward points toward a larger j.
                GUI.Label(  new Rect(   a_leftXPosition - m_horizontalConnectionWidth, a_topYPosition + ( ( m_verticalRoomSize - m_horizontalConnectionHeight ) / 2.0f ), m_horizontalConnectionWidth, m_horizontalConnectionHeight), string.Empty, m_connectionStyle );
            }
            //FORWARD
            if( m_levelManager.Modules[ a_xIndex, a_yIndex ].HasExitForward )
            {
                GUI.Label(  new Rect(   a_leftXPosition + ( ( m_horizontalRoomSize - m_verticalConnectionWidth ) / 2.0f ), a_topYPosition - m_verticalConnectionHeight, m_verticalConnectionWidth, m_verticalConnectionHeight), string.Empty, m_connectionStyle );
            }
            //RIGHT
            if( m_levelManager.Modules[ a_xIndex, a_yIndex ].HasExitRight )
            {
                GUI.Label(  new Rect(   a_leftXPosition + m_horizontalRoomSize, a_topYPosition + ( ( m_verticalRoomSize - m_horizontalConnectionHeight ) / 2.0f ), m_horizontalConnectionWidth, m_horizontalConnectionHeight), string.Empty, m_connectionStyle );
            }
            //BACK
            if( m_levelManager.Modules[ a_xIndex, a_yIndex ].HasExitBack )
            {
                GUI.Label(  new Rect(   a_leftXPosition + ( ( m_horizontalRoomSize - m_verticalConnectionWidth ) / 2.0f ), a_topYPosition + m_verticalRoomSize, m_verticalConnectionWidth, m_verticalConnectionHeight), string.Empty, m_connectionStyle );
            }

            //Mark Player Current Room
            if( m_levelManager.CurrentModule.X == a_xIndex && m_levelManager.CurrentModule.Z == a_yIndex )
            {
                // CurrentModule's X and Z are compared with the column and row indices, so the
                // grid's second index is matched against Z.
                GUI.Label(  new Rect(   a_leftXPosition + ( ( m_horizontalRoomSize - m_playerIconSize ) / 2.0f ), a_topYPosition + ( ( m_verticalRoomSize - m_playerIconSize ) / 2.0f ), m_playerIconSize, m_playerIconSize), string.Empty, m_playerLocationStyle );
            }
        }
    }
}
