/*
 * Draws the HUD for one or two players plus the shared key and influence counters with Unity's
 * immediate-mode GUI. Initialize must run first: it finds the GameManager on the root transform,
 * allocates the per-player caches, computes every position and size from the current screen in
 * CalcHUDRect and builds the GUIStyles. UpdateHUD copies each player's health, armor, mana and
 * breath icon into the caches. DrawHUD, which must be called during an OnGUI pass, renders only
 * from those caches, so shown values lag until UpdateHUD runs again. Hearts, armor and mana share
 * a few GUIStyles whose background is reassigned just before each draw.
 */
using UnityEngine;

public class PlayerHUD : MonoBehaviour
{
    /// <summary>
    /// Indexed by fill level: 0 empty, 1 to 3 the 25/50/75 quarter states, 4 full. InitializeStyles
    /// reads index 4, so at least five entries are needed.
    /// </summary>
    public Texture2D[] m_heartContainers;
    /// <summary>
    /// Armor overlays use 0 to 2 for 25/50/75 and 3 for a full armored heart.
    /// </summary>
    public Texture2D[] m_armoredHearts;
	/// <summary>
	/// Index 0 is the bar background and index 1 the fill texture, which is cropped to the current
	/// mana.
	/// </summary>
	public Texture2D[]	m_manaBar;
	public Texture2D	m_key;
	public Texture2D	m_currency;
	public Texture2D	m_resourceBackground;
    /// <summary>
    /// DrawKeys and DrawCurrency overwrite fontSize on every draw, so a size set elsewhere is
    /// replaced.
    /// </summary>
    public GUIStyle     m_textStyle;
    private GameManager m_gameManager;
    private GUIManager  m_guiManager;

    /// <summary>
    /// Per-player cache filled by UpdateHUD, with the row as the player index. Columns: 1 armor, 2
    /// current mana, 3 max mana, 4 current health, 5 max health. Health and armor count 100 per
    /// heart and 25 per quarter.
    /// </summary>
    private int[,] m_playerHUDCounts;

    private GUIStyle    m_backgroundStyle;
    private GUIStyle    m_heartStyle;
	private GUIStyle	m_manaStyle;
	private GUIStyle	m_keyStyle;
	private GUIStyle	m_currencyStyle;
    private GUIStyle    m_breathStyle;

	private float m_heartSize;
    private float m_maxManaBarSize;
    private float m_manaBarHeight;

    private float m_p1HeartXStartPoint;
    private float m_p1HeartYStartPoint;
    private float m_p1ManaXStartPoint;
    private float m_p1ManaYStartPoint;
    private float m_p1BreathXStartPoint;
    private float m_p1BreathYStartPoint;

    private float m_p2HeartXStartPoint;
    private float m_p2HeartYStartPoint;
    private float m_p2ManaXStartPoint;
    private float m_p2ManaYStartPoint;
    private float m_p2BreathXStartPoint;
    private float m_p2BreathYStartPoint;

	private float m_keyXStartPoint;
	private float m_keyYStartPoint;
	private float m_keyWidth;
	private float m_keyHeight;

    private float m_influenceXStartPoint;
    private float m_influenceYStartPoint;
    private float m_influeceWidth;
    private float m_influeceHeight;

    /// <summary>
    /// Holds one equipped breath icon per player, in a single slot in the second dimension.
    /// </summary>
    private Texture2D[,]    m_playerBreathIcons;
    private Texture2D       m_emptyBreath;
    private float           m_breathSize;

    /// <summary>
    /// Hearts past this count wrap to a second row, and the mana bar is this many hearts wide.
    /// </summary>
    private const int       MAX_HEARTS_PER_ROW = 7;

    /// <summary>
    /// m_emptyBreath is loaded before InitializeStyles because that method uses it as the breath
    /// style's first texture. Sizes follow the screen at this moment, so a resolution change needs
    /// another CalcHUDRect call.
    /// </summary>
    public void     Initialize                  ()
    {
        m_gameManager           = transform.root.GetComponent< GameManager >();
        m_guiManager            = m_gameManager.GUI;
        m_playerHUDCounts       = new int[ 2, 6 ];
        m_playerBreathIcons     = new Texture2D[ 2, 1 ];
        m_emptyBreath           = Resources.Load( "BreathIcons/BreathBottleIcon" ) as Texture2D;
        CalcHUDRect();
        InitializeStyles();
    }

    public void     CalcHUDRect                 ()
    {
        //Heart Size = 3% of screen width
        m_heartSize     = 0.03f * Screen.width;
        // The mana bar is seven hearts wide, matching MAX_HEARTS_PER_ROW. At 1920 wide: heart
        // 57.6, bar 403.2 by 37.44, breath icon 72.
        m_maxManaBarSize  = m_heartSize * 7;
        m_manaBarHeight = m_heartSize * 0.65f;

        m_breathSize    = m_heartSize * 1.25f;

        //P1 Hearts
        m_p1HeartXStartPoint    = 0.015f * Screen.width;
        m_p1HeartYStartPoint    = 0.01f * Screen.height;
        //Mana
        m_p1ManaXStartPoint     = m_p1HeartXStartPoint;
        // Places the mana bar under two heart rows plus half a percent of screen height, and
        // DrawManaBar lifts it one heart when only one row is used. At 1080 high: 10.8 + 115.2 +
        // 5.4 = 131.4.
        m_p1ManaYStartPoint     = m_p1HeartYStartPoint + ( m_heartSize * 2 ) + ( 0.005f * Screen.height );
        //Breath
        m_p1BreathXStartPoint   = m_p1HeartXStartPoint + m_maxManaBarSize + ( 0.35f * m_heartSize );
        // The breath icon sits 0.35 heart past the mana bar's span and is centred on the two-row
        // heart block: 10.8 + (115.2 - 72)/2 = 32.4 at 1920x1080.
        m_p1BreathYStartPoint   = m_p1HeartYStartPoint + ( 0.5f * ( ( m_heartSize * 2 ) - m_breathSize ) );

        //P2 Hearts
        m_p2HeartXStartPoint    = m_p1HeartXStartPoint + m_maxManaBarSize + ( m_heartSize * 3 );
        // Player 2's block starts three hearts past the end of player 1's bar span, at 604.8 at
        // 1920 wide, and reuses player 1's rows.
        m_p2HeartYStartPoint    = m_p1HeartYStartPoint;
        //Mana
        m_p2ManaXStartPoint     = m_p2HeartXStartPoint;
        m_p2ManaYStartPoint     = m_p1ManaYStartPoint;
        //Breath
        m_p2BreathXStartPoint   = m_p2HeartXStartPoint + m_maxManaBarSize + ( 0.35f * m_heartSize );
        m_p2BreathYStartPoint   = m_p2HeartYStartPoint + ( 0.5f * ( ( m_heartSize * 2 ) - m_breathSize ) );

		//Keys
        m_keyXStartPoint = -( 0.01f * Screen.width );
		// The key panel's x above is negative, so its background begins past the left screen edge.
		// It sits 1.5 bar heights under the bar's unshifted position, whatever the heart rows are.
		m_keyYStartPoint = m_p1ManaYStartPoint + ( m_manaBarHeight * 1.5f );
		m_keyWidth = 0.11f * Screen.width;
		m_keyHeight = m_heartSize * 0.65f;

        //Influence
		m_influenceXStartPoint = m_keyXStartPoint;
        // The influence panel shares the key panel's x and sits one heart height lower.
        m_influenceYStartPoint = m_keyYStartPoint + m_heartSize;
        m_influeceWidth = 0.12f * Screen.width;
        m_influeceHeight = m_keyHeight;
    }

    /// <summary>
    /// These styles are built once and reused every frame, and the draw methods only swap their
    /// backgrounds.
    /// </summary>
    void InitializeStyles()
    {
        m_backgroundStyle                                       = new GUIStyle();
        m_backgroundStyle.normal.background                     = m_resourceBackground;

        m_heartStyle                                            = new GUIStyle();
        m_heartStyle.normal.background                          = m_heartContainers[ 4 ];

        m_manaStyle = new GUIStyle();
        m_manaStyle.normal.background                           = m_manaBar[ 0 ];

        m_keyStyle = new GUIStyle();
        m_keyStyle.normal.background                            = m_key;

        m_currencyStyle = new GUIStyle();
        m_currencyStyle.normal.background                       = m_currency;

        m_breathStyle                                           = new GUIStyle();
        m_breathStyle.normal.background                         = m_emptyBreath;
    }

	/// <summary>
	/// Drops the references to the styles built in InitializeStyles.
	/// </summary>
	void OnDestroy()
	{
		if( m_backgroundStyle != null )
		{
			m_backgroundStyle = null;
		}
		if( m_heartStyle != null )
		{
			m_heartStyle = null;
		}
		if( m_manaStyle != null )
		{
			m_manaStyle = null;
		}
		if( m_keyStyle != null )
		{
			m_keyStyle = null;
		}
		if( m_currencyStyle!= null )
		{
			m_currencyStyle = null;
		}
	}

    /// <summary>
    /// Call this before DrawHUD so the caches are current. If a player object or its Player
    /// component is missing, only armor and current health are zeroed. Mana, max values and the
    /// breath icon keep their last values, so max health still shows as empty containers.
    /// </summary>
    public void UpdateHUD()
    {
        //PLAYER 1
        if( m_gameManager.ActivePlayers[ 0 ] != null && m_gameManager.ActivePlayers[ 0 ].GetComponent< Player >() != null )
        {
            if( m_gameManager.ActivePlayers[ 0 ].GetComponent< Player >().EquippedBreath != null )
            {
                // An equipped breath supplies the icon, and with none equipped the bottle icon
                // loaded in Initialize is shown.
                m_playerBreathIcons[ 0, 0 ] = m_gameManager.ActivePlayers[ 0 ].GetComponent< Player >().EquippedBreath.GetIcon();
            }
            else
            {
                m_playerBreathIcons[ 0, 0 ] = m_emptyBreath;
            }
            //Armor Health
            m_playerHUDCounts[ 0, 1 ]   = m_gameManager.ActivePlayers[ 0 ].GetComponent< Player >().CurrentArmorHealth;
            //Current Mana
            m_playerHUDCounts[ 0, 2 ]   = m_gameManager.ActivePlayers[ 0 ].GetComponent< Player >().CurrentMana;
            //Max Mana
            m_playerHUDCounts[ 0, 3 ]   = m_gameManager.ActivePlayers[ 0 ].GetComponent< Player >().GetTotalMaxMana();
            //Current Health
            m_playerHUDCounts[ 0, 4 ]   = m_gameManager.ActivePlayers[ 0 ].GetComponent< Player >().CurrentHealth;
            //Max Health
            m_playerHUDCounts[ 0, 5 ]   = m_gameManager.ActivePlayers[ 0 ].GetComponent< Player >().GetTotalMaxHealth();
        }
        else
        {
            m_playerHUDCounts[ 0, 1 ]   = 0;
            m_playerHUDCounts[ 0, 4 ]   = 0;
        }

        // Player 2's slots refresh only in a two-player game, and DrawHUD applies the same check
        // before drawing them.
        if( m_gameManager.NumPlayers == 2 )
        {
            //PLAYER 2
            if( m_gameManager.ActivePlayers[ 1 ] != null && m_gameManager.ActivePlayers[ 1 ].GetComponent< Player >() != null )
            {
                if( m_gameManager.ActivePlayers[ 1 ].GetComponent< Player >().EquippedBreath != null )
                {
                    m_playerBreathIcons[ 1, 0 ] = m_gameManager.ActivePlayers[ 1 ].GetComponent< Player >().EquippedBreath.GetIcon();
                }
                else
                {
                    m_playerBreathIcons[ 1, 0 ] = m_emptyBreath;
                }

                //Armor Health
                m_playerHUDCounts[ 1, 1 ] = m_gameManager.ActivePlayers[ 1 ].GetComponent< Player >().CurrentArmorHealth;
                //Current Mana
                m_playerHUDCounts[ 1, 2 ] = m_gameManager.ActivePlayers[ 1 ].GetComponent< Player >().CurrentMana;
                //Max Mana
                m_playerHUDCounts[ 1, 3 ] = m_gameManager.ActivePlayers[ 1 ].GetComponent< Player >().GetTotalMaxMana();
                //Current Health
                m_playerHUDCounts[ 1, 4 ] = m_gameManager.ActivePlayers[ 1 ].GetComponent< Player >().CurrentHealth;
                //Max Health
                m_playerHUDCounts[ 1, 5 ] = m_gameManager.ActivePlayers[ 1 ].GetComponent< Player >().GetTotalMaxHealth();
            }
            else
            {
                m_playerHUDCounts[ 1, 1 ] = 0;
                m_playerHUDCounts[ 1, 4 ] = 0;
            }
        }
    }

    /// <summary>
    /// Keys and influence are drawn once from Player's static counters, not once per player.
    /// </summary>
    public void     DrawHUD                     ()
    {
        DrawPlayerHUD( 0 );

        if( m_gameManager.NumPlayers == 2 )
            DrawPlayerHUD( 1 );
        DrawKeys();
        DrawCurrency();
    }

    //a_playerIndex = 0 for player 1, and 1 for player 2
    private void    DrawPlayerHUD               ( int a_playerIndex )
    {
        // useEmpty lives outside the loop and carries into the next heart unless a branch resets
        // it. It is passed to DrawHeart as the pulse flag, so it marks the last filled heart.
        bool    shiftHearts         = false;
        bool    useEmpty            = false;
        // The integer division runs before the cast, so the floor is already taken: max health 550
        // gives 5 containers.
        int     totalHearts         = Mathf.FloorToInt( (float)( m_playerHUDCounts[ a_playerIndex, 5 ] / 100 ) );
        int     health              = Mathf.FloorToInt( (float)( m_playerHUDCounts[ a_playerIndex, 4 ] / 100 ) );
        int     armor               = Mathf.FloorToInt( (float)( m_playerHUDCounts[ a_playerIndex, 1 ] / 100 ) );

        //Determine if we start shifting hearts
        if( totalHearts > MAX_HEARTS_PER_ROW )                              shiftHearts     = true;

        for( int i = 0; i < totalHearts; i++ )
        {
            //Normal Heart Icon
            int heartIndex = 0;
            //Cull Empty Hearts
            if( i < health )
            {
                // The last full heart pulses when every container is full or health is a whole
                // number of hearts. For health 200 of 500, health is 2, so heart 1 pulses full and
                // heart 2 falls to case 0, empty.
                if( ( health == totalHearts && i == health-1 ) || ( i == health-1 && m_playerHUDCounts[ a_playerIndex, 4 ] % 100 == 0 ) )
                {
                    useEmpty            = true;
                }

                heartIndex              = 4;
            }
            else if( i == health )
            {
                // The heart after the full ones shows the quarter remainder and pulses: for health
                // 275, heart 2 gets index 3. Remainders that are not multiples of 25 hit default
                // and draw an empty container.
                switch( m_playerHUDCounts[ a_playerIndex, 4 ] % 100 )
                {
                case 0:
                    heartIndex          = 0;
                    useEmpty            = false;
                    break;
                case 25:
                    heartIndex          = 1;
                    useEmpty            = true;
                    break;
                case 50:
                    heartIndex          = 2;
                    useEmpty            = true;
                    break;
                case 75:
                    heartIndex          = 3;
                    useEmpty            = true;
                    break;
                default:
                    heartIndex          = 0;
                    useEmpty            = false;
                    break;
                }
            }
            else
            {
                // Hearts beyond current health are empty containers and never pulse.
                useEmpty                = false;
                heartIndex              = 0;
            }

            //Draw Armored Heart at Same Spot
            bool useArmor   = false;
            int armorIndex  = 0;
            // Armor overlays the same containers, and when armor exceeds health the pulse moves to
            // the last armor heart. For health 200 and armor 350 of 500, hearts 0 to 2 get full
            // armor without pulsing, which clears heart 1's health pulse. Heart 3 gets half armor
            // (index 1) and pulses.
            if( m_playerHUDCounts[ a_playerIndex, 1 ] > 0 )
            {
                if( i < armor )
                {
                    useArmor    = true;
                    armorIndex  = 3;
                    // The last full armor heart pulses when armor fills every container, or when
                    // armor is a whole number of hearts and exceeds health. If armor is not above
                    // health, the health pass's choice stands.
                    if( ( armor == totalHearts && i == armor-1 ) || ( i == armor-1 && m_playerHUDCounts[ a_playerIndex, 1 ] % 100 == 0 && m_playerHUDCounts[ a_playerIndex, 1 ] > m_playerHUDCounts[ a_playerIndex, 4 ] ) )
                    {
                        useEmpty   = true;
                    }
                    else if( m_playerHUDCounts[ a_playerIndex, 1 ] > m_playerHUDCounts[ a_playerIndex, 4 ] )   useEmpty = false;
                }
                else if( i == armor )
                {
                    useArmor    = true;
                    // A zero or non-quarter remainder means there is no partial armor heart here,
                    // so no overlay is drawn.
                    switch( m_playerHUDCounts[ a_playerIndex, 1 ] % 100 )
                    {
                    case 0:
                        useArmor    = false;
                        break;
                    case 25:
                        armorIndex  = 0;
                        if( m_playerHUDCounts[ a_playerIndex, 1 ] > m_playerHUDCounts[ a_playerIndex, 4 ] )     useEmpty  = true;
                        break;
                    case 50:
                        armorIndex  = 1;
                        if( m_playerHUDCounts[ a_playerIndex, 1 ] > m_playerHUDCounts[ a_playerIndex, 4 ] )     useEmpty = true;
                        break;
                    case 75:
                        armorIndex  = 2;
                        if( m_playerHUDCounts[ a_playerIndex, 1 ] > m_playerHUDCounts[ a_playerIndex, 4 ] )     useEmpty = true;
                        break;
                    default:
                        useArmor    = false;
                        break;
                    }
                }
                else
                {
                    useArmor = false;
                }
            }

            //Horizontal hearts
            if( i < MAX_HEARTS_PER_ROW )
            {
                // Hearts 0 to 6 form the top row. The armor overlay is drawn second at the same
                // spot with the same pulse flag, so it scales with the heart beneath.
                if( a_playerIndex == 0 )
                {
                    DrawHeart( m_p1HeartXStartPoint + ( i * m_heartSize ), m_p1HeartYStartPoint , heartIndex, useEmpty );
                    if( useArmor )
                        DrawHeart( m_p1HeartXStartPoint + ( i * m_heartSize ), m_p1HeartYStartPoint , armorIndex, useEmpty, true );
                }
                else
                {
                    DrawHeart( m_p2HeartXStartPoint + ( i * m_heartSize ), m_p2HeartYStartPoint , heartIndex, useEmpty );
                    if( useArmor )
                        DrawHeart( m_p2HeartXStartPoint + ( i * m_heartSize ), m_p2HeartYStartPoint , armorIndex, useEmpty, true );
                }
            }
            //Vertical shift hearts
            else
            {
                if( a_playerIndex == 0 )
                {
                    // Heart i from 7 on goes one heart lower, at column i-7.
                    DrawHeart( m_p1HeartXStartPoint + ( ( i-MAX_HEARTS_PER_ROW ) * m_heartSize ), m_p1HeartYStartPoint + m_heartSize, heartIndex, useEmpty );
                    if( useArmor )
                        DrawHeart( m_p1HeartXStartPoint + ( ( i-MAX_HEARTS_PER_ROW ) * m_heartSize ), m_p1HeartYStartPoint + m_heartSize, armorIndex, useEmpty, true );
                }
                else
                {
                    DrawHeart( m_p2HeartXStartPoint + ( ( i-MAX_HEARTS_PER_ROW ) * m_heartSize ), m_p2HeartYStartPoint + m_heartSize, heartIndex, useEmpty );
                    if( useArmor )
                        DrawHeart( m_p2HeartXStartPoint + ( ( i-MAX_HEARTS_PER_ROW ) * m_heartSize ), m_p2HeartYStartPoint + m_heartSize, armorIndex, useEmpty, true );
                }
            }
        }

        // shiftHearts lets the mana bar rise a heart row when only one row of hearts exists.
        DrawManaBar( a_playerIndex, shiftHearts );
        DrawBreath( a_playerIndex );
    }

    /// <summary>
    /// The pulsing draw sets the GUI matrix to move to the heart's corner and scale by 1 to 1.1.
    /// Time.time/10 ping-pongs over 0.1, giving one swell and shrink every two seconds, and the
    /// heart grows from its top-left corner because the label is at the origin.
    /// </summary>
    void    DrawHeart                           ( float _leftPosition, float _topPosition, int _containerIndex, bool a_isFinalHeart, bool a_isArmored = false )
    {
        if( a_isArmored )
            m_heartStyle.normal.background  = m_armoredHearts[ _containerIndex ];
        else
            m_heartStyle.normal.background  = m_heartContainers[ _containerIndex ];

        if( a_isFinalHeart )
        {
            GUI.matrix      = Matrix4x4.TRS( new Vector3( _leftPosition, _topPosition, 0 ), Quaternion.identity,
                                 new Vector3( 1.0f + Mathf.PingPong( Time.time / 10, 0.1f ), 1.0f + Mathf.PingPong( Time.time / 10, 0.1f ), 1 ) );

            GUI.Label(  new Rect( 0, 0, m_heartSize, m_heartSize ), string.Empty, m_heartStyle );

            // Resetting the matrix keeps later GUI calls from being moved and scaled.
            GUI.matrix      = Matrix4x4.identity;;
        }
        else
        {
            GUI.Label(  new Rect( _leftPosition, _topPosition, m_heartSize, m_heartSize ), string.Empty, m_heartStyle );
        }
    }

    void    DrawManaBar                         ( int a_playerIndex, bool a_shifted )
    {
        // Fill width is the mana fraction of the full bar: 30 of 120 mana at 1920 wide gives 0.25
        // * 403.2 = 100.8 pixels.
        float currentManaWidth    = ( (float)m_playerHUDCounts[ a_playerIndex, 2 ] / (float)m_playerHUDCounts[ a_playerIndex, 3 ] ) * m_maxManaBarSize;

		// Unshifted bars are drawn one heart higher to close the gap left by the unused second
		// heart row.
		if( a_shifted )
		{
            if( a_playerIndex == 0 )
            {
                m_manaStyle.normal.background   = m_manaBar[ 0 ];
                GUI.Label(  new Rect( m_p1ManaXStartPoint,  m_p1ManaYStartPoint, m_maxManaBarSize, m_manaBarHeight), string.Empty, m_manaStyle );
                // The group clips to the fill width while the fill is drawn at full bar width
                // inside it, so the texture is cropped rather than squeezed.
                GUI.BeginGroup( new Rect(  m_p1ManaXStartPoint,  m_p1ManaYStartPoint, currentManaWidth, m_manaBarHeight ) );
                m_manaStyle.normal.background   = m_manaBar[ 1 ];
                GUI.Label( new Rect( 0, 0, m_maxManaBarSize, m_manaBarHeight), string.Empty, m_manaStyle );
                GUI.EndGroup();
            }
            else
            {
                m_manaStyle.normal.background   = m_manaBar[ 0 ];
                GUI.Label(  new Rect( m_p2ManaXStartPoint,  m_p2ManaYStartPoint, m_maxManaBarSize, m_manaBarHeight), string.Empty, m_manaStyle );
                GUI.BeginGroup( new Rect(  m_p2ManaXStartPoint,  m_p2ManaYStartPoint, currentManaWidth, m_manaBarHeight ) );
                m_manaStyle.normal.background   = m_manaBar[ 1 ];
                GUI.Label( new Rect( 0, 0, m_maxManaBarSize, m_manaBarHeight), string.Empty, m_manaStyle );
                GUI.EndGroup();
            }
		}
		else
		{
            if( a_playerIndex == 0 )
            {
                m_manaStyle.normal.background   = m_manaBar[ 0 ];
                GUI.Label(  new Rect( m_p1ManaXStartPoint, m_p1ManaYStartPoint - m_heartSize, m_maxManaBarSize, m_manaBarHeight), string.Empty, m_manaStyle );
                GUI.BeginGroup( new Rect(  m_p1ManaXStartPoint, m_p1ManaYStartPoint - m_heartSize, currentManaWidth, m_manaBarHeight ) );
                m_manaStyle.normal.background = m_manaBar[ 1 ];
                GUI.Label( new Rect( 0, 0, m_maxManaBarSize, m_manaBarHeight), string.Empty, m_manaStyle );
                GUI.EndGroup();
            }
            else
            {
                m_manaStyle.normal.background   = m_manaBar[ 0 ];
                GUI.Label(  new Rect( m_p2ManaXStartPoint, m_p2ManaYStartPoint - m_heartSize, m_maxManaBarSize, m_manaBarHeight), string.Empty, m_manaStyle );
                GUI.BeginGroup( new Rect(  m_p2ManaXStartPoint, m_p2ManaYStartPoint - m_heartSize, currentManaWidth, m_manaBarHeight ) );
                m_manaStyle.normal.background = m_manaBar[ 1 ];
                GUI.Label( new Rect( 0, 0, m_maxManaBarSize, m_manaBarHeight), string.Empty, m_manaStyle );
                GUI.EndGroup();
            }
		}
    }

    /// <summary>
    /// Draws whatever icon UpdateHUD last cached for this player.
    /// </summary>
    private void DrawBreath( int a_playerIndex )
    {
        if( a_playerIndex == 0 )
        {
            m_breathStyle.normal.background = m_playerBreathIcons[ 0, 0 ];
            GUI.Label(  new Rect( m_p1BreathXStartPoint, m_p1BreathYStartPoint, m_breathSize, m_breathSize), string.Empty, m_breathStyle );
        }
        else
        {
            m_breathStyle.normal.background = m_playerBreathIcons[ 1, 0 ];
            GUI.Label(  new Rect( m_p2BreathXStartPoint, m_p2BreathYStartPoint, m_breathSize, m_breathSize), string.Empty, m_breathStyle );
        }
    }

	/// <summary>
	/// The key icon is centred vertically in the panel at half the heart start x. The count text
	/// fills the panel after the icon, narrowed by twice the heart start x.
	/// </summary>
	void DrawKeys()
	{
		//Background
		GUI.Label( new Rect(  m_keyXStartPoint, m_keyYStartPoint, m_keyWidth, m_keyHeight), string.Empty, m_backgroundStyle );

        //Key Icon
		GUI.Label( new Rect(  0.5f * m_p1HeartXStartPoint, m_keyYStartPoint + 0.5f * m_keyHeight - 0.5f * m_heartSize, m_heartSize, m_heartSize), string.Empty, m_keyStyle );

		// Setting the size here changes the shared m_textStyle for every later use as well.
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 25 );
        //Key Text
        GUI.Label( new Rect(  m_p1HeartXStartPoint + m_heartSize, m_keyYStartPoint, m_keyWidth - ( 2.0f * m_p1HeartXStartPoint ) - m_heartSize, m_keyHeight), Player.CurrentKeys.ToString(), m_textStyle );
	}

    /// <summary>
    /// Uses the same layout as DrawKeys one panel lower and shows Player's static influence count.
    /// </summary>
    void DrawCurrency()
    {
        //Background
        GUI.Label( new Rect(  m_influenceXStartPoint, m_influenceYStartPoint, m_influeceWidth, m_influeceHeight ), string.Empty, m_backgroundStyle );
        
        //Influence Icon
        GUI.Label( new Rect(  0.5f * m_p1HeartXStartPoint, m_influenceYStartPoint + 0.5f * m_influeceHeight - 0.5f * m_heartSize, m_heartSize, m_heartSize ), string.Empty, m_currencyStyle );
        
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 25 );
        //Influence Text
        GUI.Label( new Rect(  m_p1HeartXStartPoint + m_heartSize, m_influenceYStartPoint, m_influeceWidth - ( 2.0f * m_p1HeartXStartPoint ) - m_heartSize, m_influeceHeight), Player.CurrentInfluence.ToString(), m_textStyle );
    }
}
