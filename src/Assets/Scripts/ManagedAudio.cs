using UnityEngine;
using System;

/// <summary>
/// A priority of -1 with SOUND_Invalid marks an empty slot.
/// </summary>
public class ManagedAudio {

	private int m_priority;//does not update back to source.priority, instead just used as a reference to overwrite lowest priority sounds

	private AudioSource m_source;

	private SoundType m_type;


	//default constructor, nothing
	public ManagedAudio() {
		m_priority = -1;
		m_source = null;
		m_type = SoundType.SOUND_Invalid;
	}

	//constructor with params
	public ManagedAudio(int a_priority, AudioSource a_source, SoundType a_type) {
		m_priority = a_priority;
		m_source = a_source;
		m_type = a_type;
	}

	//replaces the audiosource with priority, clip and sound type
	public void SetAudio(int a_priority, AudioClip a_clip, SoundType a_type) {
		m_priority = a_priority;
		m_source.clip = (AudioClip)null;
		m_source.time = 0;
		m_source.clip = a_clip;
		m_type = a_type;
	}

	//kills off the audiosource - resets priority, clip and sound type
	public void ClearAudio() {
		m_priority = -1;
		m_source.clip = null;
		m_source.time = 0;
		m_type = SoundType.SOUND_Invalid;
	}

	public int Priority {
		get {
			return m_priority;
		}
		set {
			m_priority = value;
		}
	}

	public AudioSource Source {
		get {
			return m_source;
		}
		set {
			m_source = value;
		}
	}

	public SoundType Type {
		get {
			return m_type;
		}
		set {
			m_type = value;
		}
	}




}
