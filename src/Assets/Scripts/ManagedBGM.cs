using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ManagedBGM.
/// Helper class that manages a AudioSource's state.
/// </summary>
public class ManagedBGM
{
	/// <summary>
	/// The parameterless constructor leaves a channel at STATE_Invalid with no source. The
	/// AudioSource constructor starts it at STATE_Inactive.
	/// </summary>
	public enum ChannelState
	{
		STATE_Invalid = 0, 
		STATE_Active,
		STATE_Inactive,
		STATE_TransitionIn,
		STATE_TransitionOut,
		STATE_Max,
	}
	
	private ChannelState m_currentState = ChannelState.STATE_Invalid;
	/// <summary>
	/// This is null after the parameterless constructor. Source must be set before calling
	/// SetAudio, PlayNextClip or ClearAudio, because they all dereference it.
	/// </summary>
	private AudioSource m_source = null;
	private List<AudioClip> m_audioRotation = null;
	private int m_currentClipIndex = 0;
	private float m_transitionTimer = 0.0f;
	private bool m_loopRotation = false;
	
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ManagedBGM"/> class.
	/// </summary>
	public ManagedBGM()
	{
		m_currentState = ChannelState.STATE_Invalid;
		m_source = null;
		m_audioRotation = new List<AudioClip>();
		m_currentClipIndex = 0;
		m_transitionTimer = 0.0f;
		m_loopRotation = false;
	}
	
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ManagedBGM"/> class.
	/// </summary>
	public ManagedBGM( AudioSource a_source )
	{
		m_currentState = ChannelState.STATE_Inactive;
		m_source = a_source;
		m_audioRotation = new List<AudioClip>();
		m_currentClipIndex = 0;
		m_transitionTimer = 0.0f;
		m_loopRotation = false;
	}
	
	
	/// <summary>
	/// Sets the audio on this instance.
	/// </summary>
	/// <param name="a_clip">A_clip.</param>
	public void SetAudio( ChannelState a_state, AudioClip a_clip, bool a_loop )
	{
		m_currentState = a_state;
		m_source.clip = null;
		m_source.time = 0.0f;
		// With a single clip, the AudioSource loops it by itself.
		m_source.loop = a_loop;
		
		m_audioRotation.Clear();
		m_audioRotation.Add( a_clip );
		
		m_currentClipIndex = 0;
		m_source.clip = a_clip;
		m_transitionTimer = 0.0f;
		m_loopRotation = a_loop;
	}
	
	
	/// <summary>
	/// Sets the audio.
	/// </summary>
	/// <param name="a_state">A_state.</param>
	/// <param name="a_clips">A_clips.</param>
	/// <param name="a_loop">If set to <c>true</c> a_loop.</param>
	public void SetAudio( ChannelState a_state, List<AudioClip> a_clips, bool a_loop )
	{
		m_currentState = a_state;
		m_source.clip = null;
		m_source.time = 0.0f;
		// With a list, the source never loops on its own. a_loop is only kept in LoopRotation, and
		// moving on to the next clip is left to PlayNextClip.
		m_source.loop = false;
		
		m_audioRotation.Clear();
		m_audioRotation.AddRange( a_clips );
		
		m_currentClipIndex = 0;
		// a_clips must hold at least one clip; an empty list throws here.
		m_source.clip = a_clips[ 0 ];
		m_transitionTimer = 0.0f;
		m_loopRotation = a_loop;
	}
	
	
	/// <summary>
	/// Plays the next clip.
	/// </summary>
	/// <param name="a_state">A_state.</param>
	public void PlayNextClip( ChannelState a_state )
	{
		m_currentState = a_state;
		m_source.clip = null;
		m_source.time = 0.0f;
		m_source.loop = false;
		m_transitionTimer = 0.0f;
		
		// This wraps to the first clip regardless of LoopRotation, e.g. 3 clips at index 2 go back
		// to 0. An empty rotation throws DivideByZeroException.
		m_currentClipIndex = ( m_currentClipIndex + 1 ) % m_audioRotation.Count;
		m_source.clip = m_audioRotation[ m_currentClipIndex ];
		
		// Unlike SetAudio, this starts playback at once.
		m_source.Play();
	}
	
	
	public void ClearAudio()
	{
		m_currentState = ChannelState.STATE_Inactive;
		m_source.clip = null;
		m_source.time = 0.0f;
		m_source.loop = false;
		
		m_audioRotation.Clear();
		
		m_currentClipIndex = 0;
		m_transitionTimer = 0.0f;
		m_loopRotation = false;
	}
	
	
	public ChannelState State
	{
		get { return m_currentState; }
		set { m_currentState = value; }
	}
	
	public AudioSource Source
	{
		get { return m_source; }
		set { m_source = value; }
	}
	
	public int CurrentClipIndex 
	{
		get { return m_currentClipIndex; }
		set { m_currentClipIndex = value; }
	}
	
	public float TransitionTimer
	{
		get { return m_transitionTimer; }
		set { m_transitionTimer = value; }
	}
	
	public bool LoopRotation
	{
		get { return m_loopRotation; }
	}
}
