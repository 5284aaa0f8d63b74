/*
 * Drives a camera rig that follows one or two player characters each frame, zooming out as they
 * move apart and keeping its view inside the current room's edges. LateUpdate picks characters
 * through FindPlayerToTarget and derives a lean point between them. It then asks the nested
 * CameraParameters for target zoom values, eases the live ortho size, follow distance and edge
 * buffers toward them, and applies the room constraints and any active shake. The room edges are
 * shared state set by FindRoomEdges, either from tagged boundary objects in Start or from a Module
 * passed to AdjustCameraFocus and ResetCameraFocus. A level ModuleChanged event snaps zoom back to
 * its minimum, and an object named MinimapCamera skips the zoom easing and keeps its own fixed
 * buffers.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private const float TRANSITION_TIME     = 1.0f;
    private const float ORTHO_SIZE_MIN      = 20.0f;
    private const float ORTHO_SIZE_MAX      = 32.0f;
    private const float FOLLOW_DISTANCE_MIN = 35.0f;
    private const float FOLLOW_DISTANCE_MAX = 56.0f;
    private const float VERTICAL_BUFFER_MIN = 16.0f;
    private const float VERTICAL_BUFFER_MAX = 25.6f;
    private const float HORIZONTAL_BUFFER_MIN = 38.0f;
    private const float HORIZONTAL_BUFFER_MAX = 56.5f;
    /// <summary>
    /// Separation band between the two focus points over which CameraParameters blends from the MIN
    /// values to the MAX values.
    /// </summary>
    private const float CHARACTER_DISTANCE_MIN = 15.0f;
    private const float CHARACTER_DISTANCE_MAX = 50.0f;
    private const float CAMERA_ZOOM_SPEED   = 3.0f;
    private const float CAMERA_LEAN_SPEED   = 15.0f;
    /// <summary>
    /// The focus leans 25% of the way toward the second player, but never more than
    /// MAX_LEAN_DISTANCE.
    /// </summary>
    private const float LEAN_TOWARD_PERC    = 0.25f;
    private const float MAX_LEAN_DISTANCE   = 13.5f;
    /// <summary>
    /// Caps each frame's zoom step at 5.01% of the remaining gap; at 60 fps deltaTime times
    /// CAMERA_ZOOM_SPEED is about 0.05, so this cap mainly bites on slower frames.
    /// </summary>
    private const float MAX_ZOOM_PERC       = 0.0501f;

    private GameManager m_gameManager;
    private Character m_cameraTarget;
    private Character m_externalTarget;
    private CameraParameters m_cameraParameters;
    /// <summary>
    /// Focus point the camera centres on before room clamping: the followed character's position or
    /// the lean point.
    /// </summary>
    private Vector3 m_target;
    /// <summary>
    /// While true, LateUpdate stops easing zoom toward CameraParameters; it is set when the room is
    /// narrower than the current horizontal view.
    /// </summary>
    private bool m_reachedMaxZoom;
    /// <summary>
    /// False after leaning, so that when the second player goes away the focus eases back instead
    /// of snapping.
    /// </summary>
    private bool m_reachedTarget;
    
    //Room edge variables
    private float m_leftRoomEdge;
    /// <summary>
    /// Left and right are world X values, top and bottom are world Y values; they stay 0 until
    /// FindRoomEdges runs.
    /// </summary>
    private float m_rightRoomEdge;
    private float m_topRoomEdge;
    private float m_bottomRoomEdge;

    //Transition/lerp variables
    private bool m_transitionToNewPlayer;
    /// <summary>
    /// Timer runs from 0 to TRANSITION_TIME while the camera slides from m_transitionStart to a
    /// newly chosen player.
    /// </summary>
    private float m_transitionTimer;
    private Vector3 m_transitionStart;

    //Camera shake (tweening) variables
    private bool m_useCameraShake;
    private float m_cameraShakeDuration;
    private float m_cameraShakeTimer;
    private float m_cameraShakeIntensity;

    //Variables for original camera focus, orthographic size, and how many players are in the game
    private float m_originalFollowDistance;
    /// <summary>
    /// Captured in Start and restored by ResetCameraFocus.
    /// </summary>
    private float m_originalVerticalBuffer;
    private float m_originalHorizontalBuffer;
    private float m_originalOrthoSize;

    /// <summary>
    /// Only assigned in Start (to 1); it gates AdjustCameraFocus and ResetCameraFocus.
    /// </summary>
    private int m_numPlayers;

    /// <summary>
    /// Subtracted from the focus Z, so the camera sits this far behind the focus along -Z.
    /// </summary>
    public float m_followDistanceOffset = 35.0f;    //This value through experimenting looks like it's a little better than 40.0f
    /// <summary>
    /// Half-height kept between the focus and the top and bottom room edges; the horizontal buffer
    /// below does the same for left and right.
    /// </summary>
    public float m_verticalEdgeBuffer   = 20.0f;
    public float m_horizontalEdgeBuffer = 28.0f;

    // Use this for initialization
    void Awake()
    {
        // The level's ModuleChanged event is subscribed here and unsubscribed in OnDestroy.
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        if (m_gameManager != null && m_gameManager.Level != null)
        {
            m_gameManager.Level.ModuleChanged += Level_ModuleChanged;
        }
        // For non-minimap cameras LateUpdate refills these values every frame before reading them.
        m_cameraParameters = new CameraParameters();
        m_target = transform.position;
        m_reachedMaxZoom = false;
        // Starts as reached so the first frame snaps to the character instead of easing.
        m_reachedTarget = true;
    }


    private void Level_ModuleChanged()
    {
        // The minimap keeps the fixed buffers set in Start, so a room change leaves it alone.
        if (!name.Equals("MinimapCamera"))
        {
            foreach (Camera cam in GetComponentsInChildren<Camera>())
            {
                // Only orthographic cameras whose culling mask is not exactly the GUI layer bit
                // are resized; a GUI-only camera keeps its size.
                if (cam.isOrthoGraphic && cam.cullingMask != 1 << Layer.MainCameraGui)
                {
                    cam.orthographicSize = ORTHO_SIZE_MIN;
                }
            }
            m_followDistanceOffset = FOLLOW_DISTANCE_MIN;
            m_verticalEdgeBuffer = VERTICAL_BUFFER_MIN;
            m_horizontalEdgeBuffer = HORIZONTAL_BUFFER_MIN;
            // Clearing the flag lets LateUpdate resume easing from these minimum values.
            m_reachedMaxZoom = false;

        }
    }

    void OnDestroy()
    {
        if (m_gameManager != null && m_gameManager.Level != null)
        {
            // Unsubscribing stops the level from calling the handler after this component is
            // destroyed.
            m_gameManager.Level.ModuleChanged -= Level_ModuleChanged;
        }
    }

    void Start()
    {
        // Battle room scenes read the edges from tagged boundary objects; elsewhere the edges stay
        // 0 until FindRoomEdges is called with a module.
        if (Application.loadedLevelName.Contains("BattleRoom"))
        {
            FindRoomEdges();
        }
        m_transitionToNewPlayer = false;
        m_transitionTimer = 0.0f;
        m_transitionStart = Vector3.zero;
        m_externalTarget = null;
        // Passing true means no slide transition starts at startup.
        FindPlayerToTarget(true);

        //Store the original values for whenever the focus is adjusted (such as a boss die)
        m_originalFollowDistance = m_followDistanceOffset;
        // These are stored before the minimap override below, so ResetCameraFocus on the minimap
        // restores the inspector values, not 35/35/66.
        m_originalVerticalBuffer = m_verticalEdgeBuffer;
        m_originalHorizontalBuffer = m_horizontalEdgeBuffer;
        // Only the first matching child camera's size is stored; every matching camera is later
        // reset to this one value.
        foreach (var cam in GetComponentsInChildren<Camera>())
        {
            if (cam.isOrthoGraphic && cam.cullingMask != 1 << Layer.MainCameraGui)
            {
                m_originalOrthoSize = cam.orthographicSize;
                break;
            }
        }
        m_numPlayers = 1;

        // The minimap skips the easing block in LateUpdate, so these overrides stay fixed; its
        // vertical buffer also sets how far above the bottom edge it sits in a locked boss room.
        if (this.name.Equals("MinimapCamera"))
        {
            m_followDistanceOffset = FOLLOW_DISTANCE_MIN;
            m_verticalEdgeBuffer = FOLLOW_DISTANCE_MIN;
            m_horizontalEdgeBuffer = 66.0f;
        }

        m_useCameraShake = false;
        m_cameraShakeDuration = 0.0f;
        m_cameraShakeTimer = 0.0f;
        m_cameraShakeIntensity = 0.0f;
    }

    public void FindRoomEdges(Module a_module = null)
    {
        if (a_module == null)
        {
            // Each edge comes from the position of the object carrying the tag: X for left and
            // right, Y for top and bottom.
            GameObject leftCameraBoundary = GameObject.FindGameObjectWithTag("LeftCameraBoundary");    //Level module's boundaries
            GameObject rightCameraBoundary = GameObject.FindGameObjectWithTag("RightCameraBoundary");
            GameObject topCameraBoundary = GameObject.FindGameObjectWithTag("TopCameraBoundary");
            GameObject bottomCameraBoundary = GameObject.FindGameObjectWithTag("BottomCameraBoundary");
            m_leftRoomEdge = leftCameraBoundary.transform.position.x;           //Left x level module's boundary
            m_rightRoomEdge = rightCameraBoundary.transform.position.x;         //Right x level module's boundary
            m_topRoomEdge = topCameraBoundary.transform.position.y;             //Top y level module's boundary
            m_bottomRoomEdge = bottomCameraBoundary.transform.position.y;       //Bottom y level module's boundary
        }
        else
        {
            // A supplied module's boundary values replace the scene-tag lookup.
            m_leftRoomEdge = a_module.LeftBoundary;
            m_rightRoomEdge = a_module.RightBoundary;
            m_topRoomEdge = a_module.TopBoundary;
            m_bottomRoomEdge = a_module.BottomBoundary;
        }
    }

    public void AdjustCameraFocus(float a_multiplier, Module a_currentModule, bool a_fillHorizontal = false)
    {
        if (m_numPlayers == 1)  //Can't be used in multiplayership...will need to rethink this if we want to do this for multiplayership.
        {
            // Example: a multiplier of 1.5 turns a 35 follow distance into 52.5; while
            // m_reachedMaxZoom is false, LateUpdate then eases these live values back toward
            // CameraParameters.
            m_followDistanceOffset *= a_multiplier;
            m_verticalEdgeBuffer *= a_multiplier;
            if (a_fillHorizontal)
            {
                // A buffer of 1000 makes the narrow-room test width < 2000, so LateUpdate centres
                // X on the room and sets m_reachedMaxZoom, which freezes the easing.
                m_horizontalEdgeBuffer = 1000.0f;
            }
            else
            {
                m_horizontalEdgeBuffer *= a_multiplier;
            }
            foreach (var cam in GetComponentsInChildren<Camera>())
            {
                if (cam.isOrthoGraphic && cam.cullingMask != 1 << Layer.MainCameraGui)
                {
                    cam.orthographicSize *= a_multiplier;
                }
            }
            // The edges are re-read from the module because the adjusted view is clamped against
            // them.
            FindRoomEdges(a_currentModule);
        }
    }

    public void ResetCameraFocus(Module a_currentModule)
    {
        if (m_numPlayers == 1)  //Same rule as above
        {
            // Restores the values captured in Start; ortho size uses the single stored size for
            // every matching camera.
            m_followDistanceOffset = m_originalFollowDistance;
            m_verticalEdgeBuffer = m_originalVerticalBuffer;
            m_horizontalEdgeBuffer = m_originalHorizontalBuffer;
            foreach (var cam in GetComponentsInChildren<Camera>())
            {
                if (cam.isOrthoGraphic && cam.cullingMask != 1 << Layer.MainCameraGui)
                {
                    cam.orthographicSize = m_originalOrthoSize;
                }
            }
            FindRoomEdges(a_currentModule);
        } 
    }

    void LateUpdate()
    {
        // While paused the camera freezes entirely, including the transition and shake timers.
        if (Time.timeScale == 0)
        {
            return;
        }
        // With no character to follow, it searches again with a transition and skips the rest of
        // this frame.
        if (m_cameraTarget == null)
        {
            FindPlayerToTarget(false);
            return;
        }

        if (m_externalTarget == null)
        {
            // Re-searches each frame while there is no second player so one that joins is picked
            // up; true avoids restarting the transition. In single player this also resets
            // m_target to the character's position.
            FindPlayerToTarget(true);
        }

        if (m_externalTarget != null)
        {
            Vector3 toExternalTarget = (m_externalTarget.transform.position - m_cameraTarget.transform.position).normalized;
            // Example: players 40 apart lean 10 units; 60 apart would be 15 but is capped to 13.5.
            float cameraLeanDistance = Mathf.Min(MAX_LEAN_DISTANCE, Vector3.Distance(m_cameraTarget.transform.position, m_externalTarget.transform.position) * LEAN_TOWARD_PERC);
            m_target = m_cameraTarget.transform.position + (toExternalTarget * cameraLeanDistance);
            // Marked unreached so that losing the external target triggers the ease-back branch
            // below.
            m_reachedTarget = false;
        }
        else if(!m_reachedTarget && Vector3.Distance(m_target, m_cameraTarget.transform.position) > 0.1f)
        {
            // Eases back at 15 units per second until within 0.1, after which the else branch
            // snaps and marks it reached.
            m_target = Vector3.MoveTowards(m_target, m_cameraTarget.transform.position, CAMERA_LEAN_SPEED * Time.deltaTime);
        }
        else
        {
            m_target = m_cameraTarget.transform.position;
            m_reachedTarget = true;
        }

        if (!this.name.Equals("MinimapCamera"))
        {
            // In a boss room that cannot yet be left, zoom follows room width instead of player
            // spacing.
            if(m_gameManager.Level.CurrentModule != null && m_gameManager.Level.CurrentModule.IsBossRoom
                && !m_gameManager.Level.CurrentModule.RoomChangeAllowed())
            {
                // Two points on the X axis make the measured distance equal the room width; a
                // width of 40 gives (40-15)/35 ≈ 0.714 and an ortho size of about 28.6.
                m_cameraParameters.Update(new Vector3(m_leftRoomEdge, 0.0f, 0.0f), new Vector3(m_rightRoomEdge, 0.0f, 0.0f));
            }
            else if (m_externalTarget != null)
            {
                // The distance is measured from the lean point, not the character: players 40
                // apart lean 10, giving 30, a ratio of 0.4286, ortho 25.1 and follow distance 44.
                m_cameraParameters.Update(m_target, m_externalTarget.transform.position);
            }
            else
            {
                // A lone player gets the minimum zoom values.
                m_cameraParameters.Update(m_target);
            }

            // Easing is frozen while the room is narrower than the view; the wide-room branch
            // below clears the flag again.
            if (!m_reachedMaxZoom)
            {
                foreach (var cam in GetComponentsInChildren<Camera>())
                {
                    if (cam.isOrthoGraphic && cam.cullingMask != 1 << Layer.MainCameraGui)
                    {
                        // Step = min(gap × 0.0501, gap × deltaTime × 3), so it approaches
                        // geometrically and never overshoots; a gap of 12 at deltaTime 0.02 gives
                        // min(0.601, 0.72), moving 20 to about 20.6.
                        cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, m_cameraParameters.orthoSize,
                            Mathf.Min(Mathf.Abs(m_cameraParameters.orthoSize - cam.orthographicSize) * MAX_ZOOM_PERC,
                                  Mathf.Abs(m_cameraParameters.orthoSize - cam.orthographicSize) * Time.deltaTime * CAMERA_ZOOM_SPEED));
                    }
                }
                // Follow distance and both edge buffers ease by the same rule so the view, its Z
                // and the clamp margins stay in step.
                m_followDistanceOffset = Mathf.MoveTowards(m_followDistanceOffset, m_cameraParameters.followDistance,
                                                            Mathf.Min(Mathf.Abs(m_cameraParameters.followDistance - m_followDistanceOffset) * MAX_ZOOM_PERC,
                                                                  Mathf.Abs(m_cameraParameters.followDistance - m_followDistanceOffset) * Time.deltaTime * CAMERA_ZOOM_SPEED));
                m_verticalEdgeBuffer = Mathf.MoveTowards(m_verticalEdgeBuffer, m_cameraParameters.verticalBuffer,
                                                          Mathf.Min(Mathf.Abs(m_cameraParameters.verticalBuffer - m_verticalEdgeBuffer) * MAX_ZOOM_PERC,
                                                                  Mathf.Abs(m_cameraParameters.verticalBuffer - m_verticalEdgeBuffer) * Time.deltaTime * CAMERA_ZOOM_SPEED));
                m_horizontalEdgeBuffer = Mathf.MoveTowards(m_horizontalEdgeBuffer, m_cameraParameters.horizontalBuffer,
                                                            Mathf.Min(Mathf.Abs(m_cameraParameters.horizontalBuffer - m_horizontalEdgeBuffer) * MAX_ZOOM_PERC,
                                                                  Mathf.Abs(m_cameraParameters.horizontalBuffer - m_horizontalEdgeBuffer) * Time.deltaTime * CAMERA_ZOOM_SPEED));
            }
            
        }
        

        float targetPositionX;
        float targetPositionY;
        float targetPositionZ;

        if (m_transitionToNewPlayer)
        {
            m_transitionTimer += Time.deltaTime;
            // Mathf.Lerp clamps t to 0..1, so X and Y reach the target exactly at one second;
            // halfway through they sit at the midpoint. Z is not blended.
            targetPositionX = Mathf.Lerp(m_transitionStart.x, m_target.x, m_transitionTimer / TRANSITION_TIME);
            targetPositionY = Mathf.Lerp(m_transitionStart.y, m_target.y, m_transitionTimer / TRANSITION_TIME);
            targetPositionZ = m_target.z - m_followDistanceOffset;
            // The flag clears on the frame the timer passes one second, after the position has
            // already landed on the target.
            if (m_transitionTimer >= TRANSITION_TIME)
            {
                m_transitionToNewPlayer = false;
            }
        }
        else //no transition
        {
            targetPositionX = m_target.x;
            targetPositionY = m_target.y;
            targetPositionZ = m_target.z - m_followDistanceOffset;
        }

        //********************************** Begin Room Constraints Code Here *************************************
        if (this.name.Equals("MinimapCamera") && m_gameManager.Level.CurrentModule != null 
            && m_gameManager.Level.CurrentModule.IsBossRoom && !m_gameManager.Level.CurrentModule.RoomChangeAllowed())
        {
            // The minimap in a locked boss room sits at the room's centre X and its vertical
            // buffer above the bottom edge, with no further clamping.
            targetPositionX = m_leftRoomEdge + (m_rightRoomEdge - m_leftRoomEdge) / 2.0f;
            targetPositionY = m_bottomRoomEdge + m_verticalEdgeBuffer;
            this.transform.position = new Vector3(targetPositionX, targetPositionY, targetPositionZ);
        }
        else
        {
            // Runs only while easing is frozen, and compares against the target buffer, not the
            // live one: once the room is wider than the target view, X is centred for one frame
            // and easing resumes.
            if (!this.name.Equals("MinimapCamera") && m_reachedMaxZoom && m_rightRoomEdge - m_leftRoomEdge > m_cameraParameters.horizontalBuffer * 2)   //Horizontally wide rooms
            {
                targetPositionX = m_leftRoomEdge + (m_rightRoomEdge - m_leftRoomEdge) / 2.0f;
                m_reachedMaxZoom = false;
            }
            else if (m_rightRoomEdge - m_leftRoomEdge < m_horizontalEdgeBuffer * 2)     //Horizontally narrow rooms
            {
                // The room is narrower than the view width (twice the live buffer); for example
                // width 60 with buffer 38 gives 60 < 76, so X becomes left + 30 and easing
                // freezes.
                targetPositionX = m_leftRoomEdge + (m_rightRoomEdge - m_leftRoomEdge) / 2.0f;
                m_reachedMaxZoom = true;
            }
            else if (targetPositionX < m_leftRoomEdge + m_horizontalEdgeBuffer)
            {
                // Keeps the view's left side (focus minus buffer) on the left edge; with left 0
                // and buffer 38, a focus of 10 becomes 38. Hitting either side clears the freeze.
                targetPositionX = m_leftRoomEdge + m_horizontalEdgeBuffer;                      //Left boundary
                m_reachedMaxZoom = false;
            }
            else if (targetPositionX > m_rightRoomEdge - m_horizontalEdgeBuffer)
            {
                targetPositionX = m_rightRoomEdge - m_horizontalEdgeBuffer;                     //Right boundary
                m_reachedMaxZoom = false;
            }
            
            // Vertical clamping mirrors the horizontal rules but never touches m_reachedMaxZoom.
            if (m_topRoomEdge - m_bottomRoomEdge < m_verticalEdgeBuffer * 2)            //Vertically narrow rooms
            {
                targetPositionY = m_bottomRoomEdge + (m_topRoomEdge - m_bottomRoomEdge) / 2.0f;
            }
            else if (targetPositionY > m_topRoomEdge - m_verticalEdgeBuffer)            //Use vertical boundary if it's taller than camera viewing height
            {
                targetPositionY = m_topRoomEdge - m_verticalEdgeBuffer;                 //Top boundary
            }
            else if (targetPositionY < m_bottomRoomEdge + m_verticalEdgeBuffer)
            {
                targetPositionY = m_bottomRoomEdge + m_verticalEdgeBuffer;              //Bottom boundary
            }
            //********************************** End Room Constraints Code *************************************

            this.transform.position = new Vector3(targetPositionX, targetPositionY, targetPositionZ);
        }

        // The offset is added after clamping, so a shake can push the view slightly past the room
        // edges.
        if (m_useCameraShake)
        {
            m_cameraShakeTimer += Time.deltaTime;

            // Shake ends once the timer reaches the duration, but this last frame still applies an
            // offset.
            if(m_cameraShakeTimer >= m_cameraShakeDuration)
            {
                m_useCameraShake = false;
            }

            // Mathf.PerlinNoise returns values of roughly 0 to 1, so each offset mostly ranges
            // from 0 to the intensity toward +X and +Y; every Random.insideUnitCircle call draws a
            // fresh point.
            this.transform.position = new Vector3(targetPositionX + (Mathf.PerlinNoise(Random.insideUnitCircle.x, Random.insideUnitCircle.y) * m_cameraShakeIntensity),
                                                  targetPositionY + (Mathf.PerlinNoise(Random.insideUnitCircle.x, Random.insideUnitCircle.y) * m_cameraShakeIntensity),
                                                  targetPositionZ);
        }
    }

    // Select which player/character the camera will focus on based on gameManager's list of active players (updated whenever a player disconnects or a new player connects
    private void FindPlayerToTarget(bool a_fromStart)
    {
        // With no player list, both targets are cleared and the transition block below is skipped.
        if (m_gameManager.ActivePlayers != null)
        {
            if (m_gameManager.NumPlayers == 1)
            {
                if (m_gameManager.ActivePlayers[0] != null && m_gameManager.ActivePlayers[0].GetComponent<Character>() != null)
                {
                    m_cameraTarget = m_gameManager.ActivePlayers[0].GetComponent<Character>();
                    // m_target jumps to the character so no lean easing runs.
                    m_target = m_cameraTarget.transform.position;
                    m_externalTarget = null;
                }
                else
                {
                    m_cameraTarget = null;
                    // With no valid character, the focus stays where the camera already is.
                    m_target = transform.position;
                    m_externalTarget = null;
                }
            }
            else    //More than one player
            {
                //If camera target is NOT null (so the camera is already following a player), then check the other players to look for a switch
                if (m_cameraTarget != null)
                {
                    //If the first player in the list is not null, doesn't have a null character controller, exists, and
                    //  another conditional statement is satisfied...
                    if (m_gameManager.ActivePlayers[0] != null && m_gameManager.ActivePlayers[0].GetComponent<Character>() != null
                        && m_gameManager.ActivePlayers[0].GetComponent<Character>() != m_cameraTarget)
                    {
                        // Player 0 is preferred: if the camera follows anyone else, it switches to
                        // player 0 and player 1 becomes the external target. m_target is left as
                        // is for the next lean step to recompute.
                        m_cameraTarget = m_gameManager.ActivePlayers[0].GetComponent<Character>();
                        if (m_gameManager.ActivePlayers[1] != null && m_gameManager.ActivePlayers[1].GetComponent<Character>() != null)
                        {
                            m_externalTarget = m_gameManager.ActivePlayers[1].GetComponent<Character>();
                        }
                        else
                        {
                            m_externalTarget = null;
                        }
                    }
                    else if (m_gameManager.ActivePlayers[1] != null && m_gameManager.ActivePlayers[1].GetComponent<Character>() != null
                    && m_gameManager.ActivePlayers[1].GetComponent<Character>() != m_cameraTarget)
                    {
                        // The camera already follows player 0, or player 0 is missing, so only the
                        // external target is picked.
                        m_externalTarget = m_gameManager.ActivePlayers[1].GetComponent<Character>();
                    }
                    else
                    {
                        m_externalTarget = null;
                    }
                }
                //The camera is not following any player:
                else if (m_gameManager.ActivePlayers[0] != null && m_gameManager.ActivePlayers[0].GetComponent<Character>() != null)
                {
                    // When the camera follows no one, player 0 becomes the main target and player
                    // 1, if valid, the external one.
                    m_cameraTarget = m_gameManager.ActivePlayers[0].GetComponent<Character>();
                    m_target = m_cameraTarget.transform.position;

                    if (m_gameManager.ActivePlayers[1] != null && m_gameManager.ActivePlayers[1].GetComponent<Character>() != null)
                    {
                        m_externalTarget = m_gameManager.ActivePlayers[1].GetComponent<Character>();
                    }
                    else
                    {
                        m_externalTarget = null;
                    }
                }
                else if (m_gameManager.ActivePlayers[1] != null && m_gameManager.ActivePlayers[1].GetComponent<Character>() != null)
                {
                    // If player 0 is missing, player 1 is followed alone.
                    m_cameraTarget = m_gameManager.ActivePlayers[1].GetComponent<Character>();
                    m_target = m_cameraTarget.transform.position;
                    m_externalTarget = null;
                }
                else
                {
                    m_cameraTarget = null;
                    m_target = transform.position;
                    m_externalTarget = null;
                }
            }

            // Runtime re-targets slide from the camera's current position over TRANSITION_TIME;
            // startup searches do not.
            if (!a_fromStart)
            {
                m_transitionTimer = 0.0f;
                m_transitionToNewPlayer = true;
                m_transitionStart = this.transform.position;
            }
        }
        else
        {
            m_cameraTarget = null; //In training mode, or when waiting for all players to connect and the host isn't ready yet
            m_externalTarget = null;
        }
    }

    /// <summary>
    /// The next LateUpdate sees no target and re-searches, starting a slide to whichever player it
    /// finds.
    /// </summary>
    public void RemoveTargetCharacter()
    {
        m_cameraTarget = null;
    }

    public void InitializeCameraShake(float a_duration, float a_intensity, bool a_hasPriority = false)
    {
        // A new shake starts only when none is running, unless it has priority, which restarts the
        // timer with the new duration and intensity.
        if (a_hasPriority || !m_useCameraShake)
        {
            m_cameraShakeDuration = a_duration;
            m_cameraShakeIntensity = a_intensity;
            m_cameraShakeTimer = 0.0f;
            m_useCameraShake = true;
        }
    }

    public Character ControllingPlayer { get { return m_cameraTarget; } }

    /// <summary>
    /// Setting false stops shaking at once; setting true resumes with the old timer and duration.
    /// </summary>
    public bool CameraShake { get { return m_useCameraShake; } set { m_useCameraShake = value; } }

    /// <summary>
    /// Target zoom values derived from the distance between two points; LateUpdate eases the live
    /// values toward these.
    /// </summary>
    private struct CameraParameters
    {
        public float orthoSize;
        public float followDistance;
        public float verticalBuffer;
        public float horizontalBuffer;

        public CameraParameters(bool a_true = true)
        {
            // Sets each field to its minimum value.
            this.orthoSize = ORTHO_SIZE_MIN;
            this.followDistance = FOLLOW_DISTANCE_MIN;
            this.verticalBuffer = VERTICAL_BUFFER_MIN;
            this.horizontalBuffer = HORIZONTAL_BUFFER_MIN;
        }

        public void Update(Vector3 a_cameraTarget, Vector3 a_externalTarget)
        {
            // At 15 units or less, the minimum values apply.
            if (Vector3.Distance(a_cameraTarget, a_externalTarget) <= CHARACTER_DISTANCE_MIN)
            {
                this.orthoSize = ORTHO_SIZE_MIN;
                this.followDistance = FOLLOW_DISTANCE_MIN;
                this.verticalBuffer = VERTICAL_BUFFER_MIN;
                this.horizontalBuffer = HORIZONTAL_BUFFER_MIN;
            }
            else if (Vector3.Distance(a_cameraTarget, a_externalTarget) >= CHARACTER_DISTANCE_MAX)
            {
                // At 50 units or more, the maximum values apply.
                this.orthoSize = ORTHO_SIZE_MAX;
                this.followDistance = FOLLOW_DISTANCE_MAX;
                this.verticalBuffer = VERTICAL_BUFFER_MAX;
                this.horizontalBuffer = HORIZONTAL_BUFFER_MAX;
            }
            else
            {
                // The divisor 35 equals 50 − 15, so the ratio runs 0..1 across the band; 32.5
                // gives 0.5, ortho 26, follow 45.5, vertical 20.8 and horizontal 47.25.
                float distancePercentage = (Vector3.Distance(a_cameraTarget, a_externalTarget) - CHARACTER_DISTANCE_MIN) / FOLLOW_DISTANCE_MIN;
                this.orthoSize = ORTHO_SIZE_MIN + ((ORTHO_SIZE_MAX - ORTHO_SIZE_MIN) * distancePercentage);
                this.followDistance = FOLLOW_DISTANCE_MIN + ((FOLLOW_DISTANCE_MAX - FOLLOW_DISTANCE_MIN) * distancePercentage);
                this.verticalBuffer = VERTICAL_BUFFER_MIN + ((VERTICAL_BUFFER_MAX - VERTICAL_BUFFER_MIN) * distancePercentage);
                this.horizontalBuffer = HORIZONTAL_BUFFER_MIN + ((HORIZONTAL_BUFFER_MAX - HORIZONTAL_BUFFER_MIN) * distancePercentage);
            }
        }

        public void Update(Vector3 a_cameraTarget)
        {
            // Sets the minimum values whatever position is passed in.
            this.orthoSize = ORTHO_SIZE_MIN;
            this.followDistance = FOLLOW_DISTANCE_MIN;
            this.verticalBuffer = VERTICAL_BUFFER_MIN;
            this.horizontalBuffer = HORIZONTAL_BUFFER_MIN;
        }
    }
}
