/*
 * Covers the screen with a full-screen GUI label whose alpha moves between 0 and 1 to fade in or
 * out. FadeIn, FadeOut and CoFadeOut set the fade length, the starting alpha and a callback, then
 * use Invoke to raise the fade-in or fade-out flag after the delay. Update steps the alpha by
 * deltaTime / fadeTime each frame until the timer passes the fade time, snaps it to its end value
 * and runs the callback once. FadeIn and FadeOut share one Callback property, so a newer call
 * replaces a pending callback.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour
{
    public GUIStyle m_fadeStyle;
    /// <summary>
    /// Per-frame time cap used when a fade is not marked important to finish; at 30 fps each frame
    /// adds 0.0167 instead of about 0.033, so the fade takes about twice as long in real time.
    /// </summary>
    private const float MAX_DELTA_TIME = 0.0167f;
    private bool m_fadeIn, m_fadeOut;
    private float m_fadeTime, m_fadeTimer, m_alphaLevel, m_fadeDelayTime;
    public delegate void FadeCallback();
    public delegate IEnumerator FadingCallback();
    /// <summary>
    /// When true, the full Time.deltaTime is used so the fade ends on schedule even on slow frames.
    /// </summary>
    private bool m_importantToFinish = false;


    private FadeCallback Callback { get; set; }
    private FadingCallback CallingBack { get; set; }

    void Update()
    {
        if (m_fadeIn)//fading in
        {
            //increment the time
            if (m_importantToFinish)
            {
                m_fadeTimer += Time.deltaTime;
                // For example, with fadeTime 0.5 and deltaTime 0.02, alpha drops by 0.04 per
                // frame; Clamp01 only caps each step at 1, and the timer check below snaps alpha
                // to exactly 0.
                m_alphaLevel -= Mathf.Clamp01(Time.deltaTime / m_fadeTime);
            }
            else
            {
                m_fadeTimer += Mathf.Min(MAX_DELTA_TIME, Time.deltaTime);
                m_alphaLevel -= Mathf.Clamp01(Mathf.Min(MAX_DELTA_TIME, Time.deltaTime) / m_fadeTime);
            }

            if (m_fadeTimer > m_fadeTime)//when reach the fade time
            {
                //reset the alpha level
                m_alphaLevel = 0.0f;
                m_fadeIn = false;

                if (Callback != null)
                {
                    Callback();
                    Callback = null;
                }
            }
        }
        if (m_fadeOut)//fading out
        {
            //increment the time
            if (m_importantToFinish)
            {
                m_fadeTimer += Time.deltaTime;
                m_alphaLevel += Mathf.Clamp01(Time.deltaTime / m_fadeTime);
            }
            else
            {
                m_fadeTimer += Mathf.Min(MAX_DELTA_TIME, Time.deltaTime);
                m_alphaLevel += Mathf.Clamp01(Mathf.Min(MAX_DELTA_TIME, Time.deltaTime) / m_fadeTime);
            }

            if (m_fadeTimer > m_fadeTime)//when reach the fade time
            {
                //reset the time and alpha level
                m_fadeTimer = 0.0f;
                m_alphaLevel = 1.0f;
                m_fadeOut = false;

                if (Callback != null)
                {
                    Callback();
                    Callback = null;
                }
                else if ( CallingBack != null )
                {
                    // The coroutine callback runs only when no plain Callback is set; it is
                    // started before CallingBack is cleared because RunCoroutine reads it.
                    StartCoroutine("RunCoroutine");
                    CallingBack = null;
                }
            }
        }
    }

    //set the boolean flags to fade in
    void FadeInDelay()
    {
        m_fadeIn = true;
        m_fadeOut = false;
    }

    //set the boolean flags to fade out
    void FadeOutDelay()
    {
        m_fadeIn = false;
        m_fadeOut = true;
    }

    private IEnumerator RunCoroutine()
    {
        // Returns the callback's own enumerator, so StartCoroutine drives the caller's coroutine
        // directly.
        return CallingBack.Invoke();
    }

    void OnGUI()
    {
        // A lower depth draws on top, so -10 puts the fade over GUI drawn at higher depths.
        GUI.depth = -10;
        DrawFade();
    }

    void DrawFade()
    {
        //calculate the alpha values
        GUI.color = new Color(1.0f, 1.0f, 1.0f, m_alphaLevel);
        //draw the Texture
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, m_fadeStyle);
    }

    //fade in function
    public void FadeIn(float a_fadeTime = 0.5f, FadeCallback a_callback = null, float a_fadeDelayTime = 0.0f, bool a_importantToFinish = true)
    {
        Callback = a_callback;
        m_fadeTime = a_fadeTime;
        m_alphaLevel = 1.0f;
        m_fadeDelayTime = a_fadeDelayTime;
        m_fadeIn = false;
        m_fadeOut = false;
        m_importantToFinish = a_importantToFinish;
        // Until the delayed Invoke fires, both flags are false and alpha stays at 1, so the screen
        // stays fully covered through the delay.
        Invoke("FadeInDelay", m_fadeDelayTime);
        m_fadeTimer = 0;        
    }

    //fade out function
    public void FadeOut(float a_fadeTime = 0.5f, FadeCallback a_callback = null, float a_fadeDelayTime = 0.0f, bool a_importantToFinish = true)
    {
        Callback = a_callback;
        m_fadeTime = a_fadeTime;
        // Starts transparent; Update raises alpha to 1.
        m_alphaLevel = 0.0f;
        m_fadeDelayTime = a_fadeDelayTime;
        m_fadeIn = false;
        m_fadeOut = false;
        m_importantToFinish = a_importantToFinish;
        Invoke("FadeOutDelay", m_fadeDelayTime);
        m_fadeTimer = 0;
    }

    public void CoFadeOut(float a_fadeTime = 0.5f, FadingCallback a_callback = null, float a_fadeDelayTime = 0.0f, bool a_importantToFinish = true)
    {
        // Sets only CallingBack; a Callback left by an earlier FadeIn or FadeOut is still set and
        // would run instead at the end.
        CallingBack = a_callback;
        m_fadeTime = a_fadeTime;
        m_alphaLevel = 0.0f;
        m_fadeDelayTime = a_fadeDelayTime;
        m_fadeIn = false;
        m_fadeOut = false;
        
        Invoke("FadeOutDelay", m_fadeDelayTime);
        m_importantToFinish = a_importantToFinish;
        m_fadeTimer = 0;
    }

    public void SetFadeTexture(Texture2D a_texture)
    {
        m_fadeStyle.normal.background = a_texture;
    }

    public float AlphaLevel
    {
        get { return m_alphaLevel; }
        set { m_alphaLevel = value; }
    }
}
