/*
 * Projects a tracked transform onto the minimap camera's viewport each frame and shows it as a
 * GUITexture picked by icon type. Initialize must run after Awake to set the target, type and
 * pixel offset; until then the null target makes Update destroy the icon. Update hides the icon
 * while an attached CharacterController is disabled and finds the minimap camera lazily. It then
 * clamps the position to a fixed viewport box and swaps in edge-arrow textures for anything
 * outside it. The icon persists across scene loads until its target is gone.
 */
using UnityEngine;

public class MinimapIcon : MonoBehaviour
{
    public enum IconType
    {
        ICON_None = 0,
        ICON_Player,
        ICON_Enemy,
        ICON_Gate,
        ICON_Item,
        ICON_Ally,

        ICON_Max,
    }

    private IconType m_iconType;
    private Camera m_minimapCamera;
    private Transform m_target;
    private GUITexture m_guiTexture;
    /// <summary>
    /// Optional; while it is disabled the icon is hidden instead of moved.
    /// </summary>
    private CharacterController m_controller;
    /// <summary>
    /// Used only in Initialize to pick the gate icon's pixel offset.
    /// </summary>
    private Direction m_direction;

    private void Awake()
    {
        m_guiTexture = GetComponent<GUITexture>();
    }
    public void Initialize(Transform a_target, IconType a_iconType, CharacterController a_controller = null, Direction a_direction = Direction.DIRECTION_None)
    {
        // Without a tagged minimap camera the icon destroys itself. Destroy takes effect at the
        // end of the frame, so the rest of Initialize still runs.
        if (GameObject.FindGameObjectWithTag("MinimapCamera") != null)
        {
            m_minimapCamera = GameObject.FindGameObjectWithTag("MinimapCamera").camera;
        }
        else
        {
            Destroy(gameObject);
        }

        // Kept across scene loads; Update destroys it once the target transform is gone.
        DontDestroyOnLoad(gameObject);

        m_target = a_target;
        m_iconType = a_iconType;
        m_controller = a_controller;
        m_direction = a_direction;

        // pixelInset sets the drawn size and pixel offset around the viewport point: 45 px for
        // characters, 80 px for gates (offset by gate direction) and 6 px for items. ICON_None and
        // ICON_Max leave the inset unchanged.
        switch (m_iconType)
        {
            case IconType.ICON_Player:
            case IconType.ICON_Enemy:
            case IconType.ICON_Ally:
                {
                    m_guiTexture.pixelInset = new Rect(0.0f, 25.0f, 45.0f, 45.0f);
                    break;
                }
            case IconType.ICON_Gate:
                {
                    switch (m_direction)
                    {
                        case Direction.DIRECTION_Left:
                            {
                                m_guiTexture.pixelInset = new Rect(-60.0f, -50.0f, 80.0f, 80.0f);
                                break;
                            }
                        case Direction.DIRECTION_Right:
                            {
                                m_guiTexture.pixelInset = new Rect(0.0f, -36.0f, 80.0f, 80.0f);
                                break;
                            }
                        case Direction.DIRECTION_Forward:
                            {
                                m_guiTexture.pixelInset = new Rect(8.0f, -30.0f, 80.0f, 80.0f);
                                break;
                            }
                        case Direction.DIRECTION_Back:
                            {
                                m_guiTexture.pixelInset = new Rect(13.0f, 30.0f, 80.0f, 80.0f);
                                break;
                            }
                        default:
                            {
                                m_guiTexture.pixelInset = new Rect(0.0f, 0.0f, 80.0f, 80.0f);
                                break;
                            }
                    }
                    break;
                }
            case IconType.ICON_Item:
                {
                    m_guiTexture.pixelInset = new Rect(0.0f, 15.0f, 6.0f, 6.0f);
                    break;
                }
        }
    }

    private void Update()
    {
        if (m_target == null)
        {
            Destroy(gameObject);
            return;
        }

        // A disabled controller hides the icon and skips positioning; the icon reappears once the
        // controller is enabled again.
        if (m_controller != null && !m_controller.enabled)
        {
            m_guiTexture.enabled = false;
            return;
        }
        else if (!m_guiTexture.enabled)
        {
            m_guiTexture.enabled = true;
        }
        
        // The camera may appear after Initialize, so it is searched for again each frame until
        // found. Until then the icon is not moved.
        if (m_minimapCamera == null && GameObject.FindGameObjectWithTag("MinimapCamera") != null)
        {
            m_minimapCamera = GameObject.FindGameObjectWithTag("MinimapCamera").camera;
        }
        else if (m_minimapCamera == null)
        {
            return;
        }

        // Each type is projected from a different world z, from player at 4 down to gate at 0, so
        // types differ in the z of the resulting point. The x and y are viewport coordinates from
        // 0 to 1, checked by the clamps below.
        switch (m_iconType)
        {
            case IconType.ICON_Player:
                transform.position = m_minimapCamera.WorldToViewportPoint(new Vector3(m_target.position.x, m_target.position.y, 4.0f));
                break;
            case IconType.ICON_Enemy:
                transform.position = m_minimapCamera.WorldToViewportPoint(new Vector3(m_target.position.x, m_target.position.y, 3.0f));
                break;
            case IconType.ICON_Ally:
                transform.position = m_minimapCamera.WorldToViewportPoint(new Vector3(m_target.position.x, m_target.position.y, 2.0f));
                break;
            case IconType.ICON_Item:
                transform.position = m_minimapCamera.WorldToViewportPoint(new Vector3(m_target.position.x, m_target.position.y, 1.0f));
                break;
            case IconType.ICON_Gate:
                transform.position = m_minimapCamera.WorldToViewportPoint(new Vector3(m_target.position.x, m_target.position.y, 0.0f));
                break;
            default:
                transform.position = m_minimapCamera.WorldToViewportPoint(m_target.position);
                break;
        }

        // icon types
        switch (m_iconType)
        {
            // Resets to the in-view texture every frame, so an icon that re-enters the box loses
            // its edge arrow. Item icons keep whatever texture they already have.
            case IconType.ICON_Player:
                m_guiTexture.texture = MinimapManager.GetPlayerIcon();
                break;
            case IconType.ICON_Enemy:
                m_guiTexture.texture = MinimapManager.GetEnemyIcon();
                break;
            case IconType.ICON_Gate:
                m_guiTexture.texture = MinimapManager.GetGateIcon();
                break;
            case IconType.ICON_Ally:
                m_guiTexture.texture = MinimapManager.GetAllyIcon();
                break;
            case IconType.ICON_Item:
                break;
        }

        //------------------------------------------------
        // Do not go off the map!
        //------------------------------------------------
        if (transform.position.x < 0.04f)
        {
            // Clamps x to between 0.04 and 0.94 and shows a left or right arrow; for example,
            // viewport x of -0.3 becomes 0.04 with the left icon. Any clamp also sets z to 0, and
            // allies keep the plain ally icon.
            transform.position = new Vector3(0.04f, transform.position.y, 0.0f);
            switch (m_iconType)
            {
                case IconType.ICON_Player:
                    m_guiTexture.texture = MinimapManager.GetPlayerLeftIcon();
                    break;
                case IconType.ICON_Enemy:
                    m_guiTexture.texture = MinimapManager.GetEnemyLeftIcon();
                    break;
                case IconType.ICON_Gate:
                    m_guiTexture.texture = MinimapManager.GetGateLeftIcon();
                    break;
                case IconType.ICON_Ally:
                    m_guiTexture.texture = MinimapManager.GetAllyIcon();
                    break;
                case IconType.ICON_Item:
                    break;
            }
        }
        else if (transform.position.x > 0.94f)
        {
            transform.position = new Vector3(0.94f, transform.position.y, 0.0f);
            switch (m_iconType)
            {
                case IconType.ICON_Player:
                    m_guiTexture.texture = MinimapManager.GetPlayerRightIcon();
                    break;
                case IconType.ICON_Enemy:
                    m_guiTexture.texture = MinimapManager.GetEnemyRightIcon();
                    break;
                case IconType.ICON_Gate:
                    m_guiTexture.texture = MinimapManager.GetGateRightIcon();
                    break;
                case IconType.ICON_Ally:
                    m_guiTexture.texture = MinimapManager.GetAllyIcon();
                    break;
                case IconType.ICON_Item:
                    break;
            }
        }
        
        // The vertical check runs after the horizontal one, so at a corner the up or down texture
        // replaces the left or right one. y is held between 0.05 and 0.895.
        if (transform.position.y < 0.05f)
        {
            transform.position = new Vector3(transform.position.x, 0.05f, 0.0f);
            switch (m_iconType)
            {
                case IconType.ICON_Player:
                    m_guiTexture.texture = MinimapManager.GetPlayerDownIcon();
                    break;
                case IconType.ICON_Enemy:
                    m_guiTexture.texture = MinimapManager.GetEnemyDownIcon();
                    break;
                case IconType.ICON_Gate:
                    m_guiTexture.texture = MinimapManager.GetGateDownIcon();
                    break;
                case IconType.ICON_Ally:
                    m_guiTexture.texture = MinimapManager.GetAllyIcon();
                    break;
                case IconType.ICON_Item:
                    break;
            }
        }
        else if (transform.position.y > 0.895f)
        {
            transform.position = new Vector3(transform.position.x, 0.895f, 0.0f);
            switch (m_iconType)
            {
                case IconType.ICON_Player:
                    m_guiTexture.texture = MinimapManager.GetPlayerUpIcon();
                    break;
                case IconType.ICON_Enemy:
                    m_guiTexture.texture = MinimapManager.GetEnemyUpIcon();
                    break;
                case IconType.ICON_Gate:
                    m_guiTexture.texture = MinimapManager.GetGateUpIcon();
                    break;
                case IconType.ICON_Ally:
                    m_guiTexture.texture = MinimapManager.GetAllyIcon();
                    break;
                case IconType.ICON_Item:
                    break;
            }
        }
    }

    /// <summary>
    /// Changing the type switches texture and projection depth on the next Update but keeps the
    /// pixelInset chosen in Initialize.
    /// </summary>
    public IconType Type
    {
        get { return m_iconType; }
        set { m_iconType = value; }
    }
}
