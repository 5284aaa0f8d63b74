/*
 * Frames an orthographic minimap camera on one room from the boundaries of the module passed to
 * FindRoomEdges.
 */
using UnityEngine;

public class Minimap : MonoBehaviour {

    float m_leftRoomEdge;
    float m_rightRoomEdge;
    float m_bottomRoomEdge;
    float m_horizontalAdjustment;

    // Use this for initialization
    void Start () {
        GetComponent<Camera>().aspect = 1.0f;
        GetComponent<Camera>().ResetAspect();
    }
	
	// Update is called once per frame
	void Update () {	
	}

    /// <summary>
    /// Half the room width becomes the orthographic size, so the view is as tall as the room is
    /// wide, centred that far from the left and bottom edges. Left 0, right 20, bottom 0 gives size
    /// 10 at (10, 10), keeping z.
    /// </summary>
    public void FindRoomEdges(Module a_module)
    {
        m_leftRoomEdge = a_module.LeftBoundary;
        m_rightRoomEdge = a_module.RightBoundary;
        m_bottomRoomEdge = a_module.BottomBoundary;

        m_horizontalAdjustment = (m_rightRoomEdge - m_leftRoomEdge) / 2.0f;

        GetComponent<Camera>().orthographicSize = m_horizontalAdjustment;

        transform.position = new Vector3(m_leftRoomEdge + m_horizontalAdjustment, m_bottomRoomEdge + m_horizontalAdjustment, transform.position.z);
    }

    public float HorizontalAdjustment
    {
        get { return m_horizontalAdjustment; }
    }
}
