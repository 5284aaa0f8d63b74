/*
 * Routes all game audio through pools of AudioSource components on one persistent holder object,
 * created when the static class is first used. Clips come from s_soundCache, which LoadAll or
 * SetSoundCache fills, keyed by the path strings that SoundType returns. Two music channels
 * cross-fade. Effect channels compete by priority, where a smaller number wins: an outranked
 * effect moves to a twin channel that keeps playing at volume 0, so UpdateSound can move it back
 * at the same playback time once a slot frees. UpdateSound must be called every frame, because
 * fades, slot release and promotion happen only there.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public static class SoundManager
{
    /// <summary>
    /// Pool sizes for each channel group. The fixed arrays are sized from these, and the two
    /// external limits cap the lists only through ExternalSourceAvailable and
    /// MutedExternalSourceAvailable.
    /// </summary>
    private const int TOTAL_BGM_CHANNELS = 2;
    private const int TOTAL_AUDIO_CHANNELS = 10;
    private const int TOTAL_MUTED_AUDIO_CHANNELS = 6;
    private const int TOTAL_EXTERNAL_SOURCES = 6;
    private const int TOTAL_MUTED_EXTERNAL_SOURCES = 4;
    private const int TOTAL_MENU_CHANNELS = 4;
    /// <summary>
    /// Length in seconds of each music fade-out and fade-in. A full switch can take twice this,
    /// because a channel fading in waits for the other to finish fading out.
    /// </summary>
    public const float BGM_TRANSITION_TIME = 0.75f;

    //Channel References
    private static ManagedBGM[] s_bgmChannels;
    /// <summary>
    /// Effect channels the player hears; a slot counts as empty when its Source.clip is null.
    /// </summary>
    private static ManagedAudio[] s_audioChannels;
    /// <summary>
    /// Channels held at volume 0 for effects that lost their audible slot or never got one; they
    /// keep playing so they can be promoted mid-clip.
    /// </summary>
    private static ManagedAudio[] s_mutedAudioChannels;
    /// <summary>
    /// Channels for menu sounds, with no priority rules; UpdateSound frees them in every game
    /// state.
    /// </summary>
    private static ManagedAudio[] s_menuAudioChannels;

    /// <summary>
    /// Audible sources handed out by PlayInterruptibleAudioClip. Each entry owns an AudioSource
    /// component added for it, and the caller may destroy that component to end the sound.
    /// </summary>
    private static List<ManagedAudio> s_externalAudioSources;
    /// <summary>
    /// Interruptible sources pushed out of the audible list, held at volume 0 until an audible
    /// entry is freed.
    /// </summary>
    private static List<ManagedAudio> s_mutedExternalAudioSources;

    //SoundCache
    private static Dictionary<string, AudioClip> s_soundCache;

    //Audio Source Object
    private static GameObject s_audioSourceObject;

    //GameManager
    private static GameManager s_gameManager;

    //Music Override
    private static bool s_bgmOverrideActive;


    //
    //Methods--------------------------------------------------------------------------------
    //
    static SoundManager()
    {
        //Initializations
        s_soundCache = new Dictionary<string, AudioClip>();

        // Runs on first use of the class. A GameObject tagged GameManager must already exist at
        // that moment, or the lookup further down throws and the type fails to initialize.
        s_bgmChannels = new ManagedBGM[TOTAL_BGM_CHANNELS];
        s_audioChannels = new ManagedAudio[TOTAL_AUDIO_CHANNELS];
        s_mutedAudioChannels = new ManagedAudio[TOTAL_MUTED_AUDIO_CHANNELS];
        s_menuAudioChannels = new ManagedAudio[TOTAL_MENU_CHANNELS];

        s_externalAudioSources = new List<ManagedAudio>();
        s_externalAudioSources.Capacity = TOTAL_EXTERNAL_SOURCES;
        s_mutedExternalAudioSources = new List<ManagedAudio>();
        s_externalAudioSources.Capacity = TOTAL_MUTED_EXTERNAL_SOURCES;

        //Create audio holder object that will not destory on load
        s_audioSourceObject = new GameObject("__AudioSourceHolder");
        // The holder survives scene loads, so every pooled AudioSource, and any sound playing on
        // it, carries across scenes.
        UnityEngine.Object.DontDestroyOnLoad(s_audioSourceObject);

        //Assign audio sources to managed channels
        for (int i = 0; i < TOTAL_BGM_CHANNELS; ++i)
        {
            // Both music channels start silent; UpdateSound raises their volume only through a
            // fade-in.
            s_bgmChannels[i] = new ManagedBGM(s_audioSourceObject.AddComponent<AudioSource>());
            s_bgmChannels[i].Source.volume = 0.0f;
        }
        for (int i = 0; i < TOTAL_AUDIO_CHANNELS; ++i)
        {
            s_audioChannels[i] = new ManagedAudio();
            s_audioChannels[i].Source = s_audioSourceObject.AddComponent<AudioSource>();
        }
        for (int i = 0; i < TOTAL_MUTED_AUDIO_CHANNELS; ++i)
        {
            s_mutedAudioChannels[i] = new ManagedAudio();
            s_mutedAudioChannels[i].Source = s_audioSourceObject.AddComponent<AudioSource>();
            // Muted channels get no nonzero volume here or in SetSFXVolume; they are heard only
            // after their clip is copied to an audible channel.
            s_mutedAudioChannels[i].Source.volume = 0.0f;
        }
        for (int i = 0; i < TOTAL_MENU_CHANNELS; ++i)
        {
            s_menuAudioChannels[i] = new ManagedAudio();
            s_menuAudioChannels[i].Source = s_audioSourceObject.AddComponent<AudioSource>();
        }

        //GameManager
        s_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        //Initialize Music Overrieds
        s_bgmOverrideActive = false;
    }
    /// <summary>
    /// Replaces the whole cache with the caller's dictionary, so clips loaded earlier are dropped
    /// unless it holds them; later LoadAll calls add into this dictionary.
    /// </summary>
    public static void SetSoundCache(Dictionary<string, AudioClip> a_cache)
    {
        s_soundCache = a_cache;
    }
    /// <summary>
    /// Loads every clip under the effect and music resource folders into the cache, keyed by its
    /// path. That key must match what GetSFXPath and GetBGMPath return, or the cache lookups
    /// elsewhere throw.
    /// </summary>
    public static void LoadAll()
    {
        foreach(string clipName in ResourcePaths.FilepathsInDirectoryRecursive("Audio/SFX/"))
        {
            try
            {
                // Dictionary.Add throws on a key already present, so a second LoadAll on the same
                // cache, or one after SetSoundCache with overlapping keys, ends in the rethrow
                // below. A path that does not load as an AudioClip is stored as null instead of
                // throwing.
                s_soundCache.Add(clipName, Resources.Load(clipName) as AudioClip);
            }
            catch
            {
                throw new Exception(" Failed to load " + clipName + ". You probably failed to add this file to perforce (or you deleted it and forgot to update paths).");
            }
        }

        foreach (string clipName in ResourcePaths.FilepathsInDirectoryRecursive("Audio/BGM"))
        {
            try
            {
                s_soundCache.Add(clipName, Resources.Load(clipName) as AudioClip);
            }
            catch
            {
                throw new Exception(" Failed to load " + clipName + ". You probably failed to add this file to perforce (or you deleted it and forgot to update paths).");
            }
        }
    }
    /// <summary>
    /// Advances music fades, frees finished channels and promotes waiting sounds. It must run once
    /// per frame, because every fade step uses Time.deltaTime.
    /// </summary>
    public static void UpdateSound()
    {
        //BGM Updates
        for (int i = 0; i < TOTAL_BGM_CHANNELS; ++i)
        {
            if (s_bgmChannels[i].State == ManagedBGM.ChannelState.STATE_TransitionOut)
            {
                // Fade-out lowers volume linearly from the current music setting to 0. With the
                // 0.75 s transition, a timer of 0.375 gives half the setting.
                s_bgmChannels[i].TransitionTimer += Time.deltaTime;
                s_bgmChannels[i].Source.volume = Mathf.Lerp(SettingsManager.MusicVolume, 0.0f, s_bgmChannels[i].TransitionTimer / BGM_TRANSITION_TIME);
                if (s_bgmChannels[i].TransitionTimer >= BGM_TRANSITION_TIME)
                {
                    s_bgmChannels[i].Source.volume = 0.0f;
                    // Emptying the channel once its fade ends is what lets a waiting fade-in on
                    // the other channel begin.
                    s_bgmChannels[i].ClearAudio();
                }
            }
            // A fade-in stays at its start until the other channel, found by (i + 1) % 2, stops
            // fading out, so the outgoing and incoming tracks fade one after the other rather than
            // overlapping.
            if (s_bgmChannels[i].State == ManagedBGM.ChannelState.STATE_TransitionIn && s_bgmChannels[(i + 1) % TOTAL_BGM_CHANNELS].State != ManagedBGM.ChannelState.STATE_TransitionOut)
            {
                s_bgmChannels[i].TransitionTimer += Time.deltaTime;
                s_bgmChannels[i].Source.volume = Mathf.Lerp(0.0f, SettingsManager.MusicVolume, s_bgmChannels[i].TransitionTimer / BGM_TRANSITION_TIME);
                if (s_bgmChannels[i].TransitionTimer >= BGM_TRANSITION_TIME)
                {
                    s_bgmChannels[i].Source.volume = SettingsManager.MusicVolume;
                    // The volume snaps to the current setting before the state changes, because
                    // after this point only SetBGMVolume changes an Active channel's volume.
                    s_bgmChannels[i].State = ManagedBGM.ChannelState.STATE_Active;
                }
            }
            // An Active track that is no longer playing has reached its end.
            if (s_bgmChannels[i].State == ManagedBGM.ChannelState.STATE_Active && !s_bgmChannels[i].Source.isPlaying)
            {
                // A rotating playlist moves to its next clip and fades it in from silence; a
                // channel without rotation is freed.
                if(s_bgmChannels[i].LoopRotation)
                {
                    s_bgmChannels[i].Source.volume = 0.0f;
                    s_bgmChannels[i].PlayNextClip(ManagedBGM.ChannelState.STATE_TransitionIn);
                }
                else
                {
                    s_bgmChannels[i].ClearAudio();
                }
            }
        }

        //SE Updates
        if(s_gameManager.State != GameManager.GameState.STATE_ActiveHUD)
        {
            //Audio Channels
            for (int i = 0; i < TOTAL_AUDIO_CHANNELS; ++i)
            {
                // This step and the ones below run only when the game state is not
                // STATE_ActiveHUD; in that state, finished effect channels keep their clips and
                // still count as busy.
                if (s_audioChannels[i].Source.clip != null && !s_audioChannels[i].Source.isPlaying)
                {
                    s_audioChannels[i].ClearAudio();

                    // A freed audible slot takes the best-ranked muted effect that is still
                    // playing. It copies that effect's priority, clip and type and resumes at its
                    // playback time, so the sound continues from where it had reached.
                    int availableSlot = HighestPriorityMutedInternalSource();
                    if(availableSlot != -1)
                    {
                        s_audioChannels[i].SetAudio(s_mutedAudioChannels[availableSlot].Priority, s_soundCache[s_mutedAudioChannels[availableSlot].Type.GetSFXPath()], s_mutedAudioChannels[availableSlot].Type);
                        s_audioChannels[i].Source.time = s_mutedAudioChannels[availableSlot].Source.time;
                        s_audioChannels[i].Source.Play();
                        // The muted copy is cleared so the same sound is not promoted twice.
                        s_mutedAudioChannels[availableSlot].ClearAudio();
                    }
                }
            }
            for (int i = 0; i < TOTAL_MUTED_AUDIO_CHANNELS; ++i)
            {
                // Muted effects that end before a slot opens are discarded.
                if (s_mutedAudioChannels[i].Source.clip != null && !s_mutedAudioChannels[i].Source.isPlaying)
                {
                    s_mutedAudioChannels[i].ClearAudio();
                }
            }

            // The loop walks backward so RemoveAt does not skip entries. A Source compares equal
            // to null once its component is destroyed, which is how a caller signals that an
            // interruptible sound is done.
            for (int i = s_externalAudioSources.Count - 1; i >= 0; --i)
            {
                if (s_externalAudioSources[i].Source == null)
                {
                    s_externalAudioSources[i] = null;
                    s_externalAudioSources.RemoveAt(i);
                    // Each freed audible entry promotes at most one muted source, the last live
                    // one in the list, and restores it to the effect volume.
                    for (int j = s_mutedExternalAudioSources.Count - 1; j >= 0; --j)
                    {
                        if (s_mutedExternalAudioSources[j].Source != null)
                        {
                            s_mutedExternalAudioSources[j].Source.volume = SettingsManager.SFXVolume;
                            s_externalAudioSources.Add(s_mutedExternalAudioSources[j]);
                            s_mutedExternalAudioSources.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
            // Drops muted entries whose components were destroyed while they waited.
            for (int i = s_mutedExternalAudioSources.Count - 1; i >= 0; --i)
            {
                if (s_mutedExternalAudioSources[i].Source == null)
                {
                    s_mutedExternalAudioSources[i] = null;
                    s_mutedExternalAudioSources.RemoveAt(i);
                }
            }
        }

        //Menu SE
        for (int i = 0; i < TOTAL_MENU_CHANNELS; ++i)
        {
            // Menu channels are freed in every game state, including STATE_ActiveHUD.
            if (s_menuAudioChannels[i].Source.clip != null && !s_menuAudioChannels[i].Source.isPlaying)
            {
                s_menuAudioChannels[i].ClearAudio();
            }
        }
    }
    /// <summary>
    /// Starts one music track with a cross-fade. It does nothing while the override is active, so
    /// an override track keeps playing until BGMOverrideActive is set to false.
    /// </summary>
    public static void PlayBGMAudio(SoundType a_type, bool a_loop, bool a_overrideAll = false)
    {
        if (!s_bgmOverrideActive)
        {
            // Whichever channel is Active fades out, and the other is reset to fade in the new
            // clip. The new clip starts playing now, but UpdateSound holds its fade-in until the
            // fade-out ends.
            if (s_bgmChannels[0].State == ManagedBGM.ChannelState.STATE_Active)
            {
                s_bgmChannels[0].TransitionTimer = 0.0f;
                s_bgmChannels[0].State = ManagedBGM.ChannelState.STATE_TransitionOut;

                s_bgmChannels[1].ClearAudio();
                s_bgmChannels[1].SetAudio(ManagedBGM.ChannelState.STATE_TransitionIn, s_soundCache[a_type.GetBGMPath()], a_loop);
                s_bgmChannels[1].Source.Play();
            }
            else if (s_bgmChannels[1].State == ManagedBGM.ChannelState.STATE_Active)
            {
                s_bgmChannels[1].TransitionTimer = 0.0f;
                s_bgmChannels[1].State = ManagedBGM.ChannelState.STATE_TransitionOut;

                s_bgmChannels[0].ClearAudio();
                s_bgmChannels[0].SetAudio(ManagedBGM.ChannelState.STATE_TransitionIn, s_soundCache[a_type.GetBGMPath()], a_loop);
                s_bgmChannels[0].Source.Play();
            }
            else
            {
                // With no Active channel, anything fading on either channel is cut off and channel
                // 0 takes the new track.
                s_bgmChannels[0].ClearAudio();
                s_bgmChannels[1].ClearAudio();
                s_bgmChannels[0].SetAudio(ManagedBGM.ChannelState.STATE_TransitionIn, s_soundCache[a_type.GetBGMPath()], a_loop);
                s_bgmChannels[0].Source.Play();
            }
            // Passing a_overrideAll as true locks music to this track: later calls to this
            // overload and to StopBGMAudio return without effect. The list overload below does not
            // check the flag.
            s_bgmOverrideActive = a_overrideAll;
        }
    }
    /// <summary>
    /// Plays a list of tracks on one channel, using the same cross-fade choice as the single-track
    /// overload. Every type must have a cached clip, or the lookup throws before any channel
    /// changes. The override flag is neither checked nor changed here.
    /// </summary>
    public static void PlayBGMAudio(List<SoundType> a_types, bool a_loop)
    {
        List<AudioClip> clips = new List<AudioClip>();
        for(int i = 0; i < a_types.Count; ++i)
        {
            clips.Add(s_soundCache[a_types[i].GetBGMPath()]);
        }

        if (s_bgmChannels[0].State == ManagedBGM.ChannelState.STATE_Active)
        {
            s_bgmChannels[0].TransitionTimer = 0.0f;
            s_bgmChannels[0].State = ManagedBGM.ChannelState.STATE_TransitionOut;

            s_bgmChannels[1].ClearAudio();
            s_bgmChannels[1].SetAudio(ManagedBGM.ChannelState.STATE_TransitionIn, clips, a_loop);
            s_bgmChannels[1].Source.Play();
        }
        else if (s_bgmChannels[1].State == ManagedBGM.ChannelState.STATE_Active)
        {
            s_bgmChannels[1].TransitionTimer = 0.0f;
            s_bgmChannels[1].State = ManagedBGM.ChannelState.STATE_TransitionOut;

            s_bgmChannels[0].ClearAudio();
            s_bgmChannels[0].SetAudio(ManagedBGM.ChannelState.STATE_TransitionIn, clips, a_loop);
            s_bgmChannels[0].Source.Play();
        }
        else
        {
            s_bgmChannels[0].ClearAudio();
            s_bgmChannels[1].ClearAudio();
            s_bgmChannels[0].SetAudio(ManagedBGM.ChannelState.STATE_TransitionIn, clips, a_loop);
            s_bgmChannels[0].Source.Play();
        }

        clips.Clear();
        clips = null;
    }
    /// <summary>
    /// Fades out any Active channel and immediately clears a channel that is fading or idle. It is
    /// ignored while the override is active.
    /// </summary>
    public static void StopBGMAudio()
    {
        if (!s_bgmOverrideActive)
        {
            for (int i = 0; i < TOTAL_BGM_CHANNELS; ++i)
            {
                if (s_bgmChannels[i].State == ManagedBGM.ChannelState.STATE_Active)
                {
                    s_bgmChannels[i].TransitionTimer = 0.0f;
                    s_bgmChannels[i].State = ManagedBGM.ChannelState.STATE_TransitionOut;
                }
                else
                {
                    s_bgmChannels[i].ClearAudio();
                }
            }
        }
    }

    /// <summary>
    /// A menu sound takes the first empty menu channel and is dropped, not queued, when all four
    /// are busy.
    /// </summary>
    public static void PlayOneShotMenuAudio(SoundType a_type)
    {
        int availableSlot = MenuSourceAvailable();
        if(availableSlot != -1)
        {
            s_menuAudioChannels[availableSlot].SetAudio(a_type.GetPriority(), s_soundCache[a_type.GetSFXPath()], a_type);
            s_menuAudioChannels[availableSlot].Source.Play();
        }
    }
    /// <summary>
    /// Plays an effect by priority, where a smaller value outranks a larger one. It takes an empty
    /// audible channel or evicts a sound it outranks. The evicted sound moves to a muted channel at
    /// the same time position, so UpdateSound can bring it back later.
    /// </summary>
    public static void PlayOneShotAudioClip(SoundType a_type)
    {
        int priority = a_type.GetPriority();
        int availableSlot = InternalSourceAvailable(priority);
        if (availableSlot != -1)
        {
            // The chosen slot is occupied only when InternalSourceAvailable found no empty channel
            // and picked an outranked sound.
            if (s_audioChannels[availableSlot].Source.clip != null)
            {
                // The displaced sound needs an empty muted slot or one it outranks; otherwise it
                // is lost.
                int availableMutedSlot = MutedInternalSourceAvailable(s_audioChannels[availableSlot].Priority);
                if (availableMutedSlot != -1)
                {
                    s_mutedAudioChannels[availableMutedSlot].Source.Stop();
                    s_mutedAudioChannels[availableMutedSlot].SetAudio(s_audioChannels[availableSlot].Priority, s_soundCache[s_audioChannels[availableSlot].Type.GetSFXPath()], s_audioChannels[availableSlot].Type);
                    // Copying the time keeps the muted copy in step with where the evicted sound
                    // had reached.
                    s_mutedAudioChannels[availableMutedSlot].Source.time = s_audioChannels[availableSlot].Source.time;
                    s_mutedAudioChannels[availableMutedSlot].Source.Play();
                }
            }
            s_audioChannels[availableSlot].ClearAudio();
            s_audioChannels[availableSlot].SetAudio(priority, s_soundCache[a_type.GetSFXPath()], a_type);
            s_audioChannels[availableSlot].Source.Play();
        }
        else
        {
            // When no audible slot can be taken, the effect starts silently on a muted channel and
            // is heard only if promoted before it ends. If no muted slot is free or outranked, the
            // effect is dropped.
            availableSlot = MutedInternalSourceAvailable(priority);
            if (availableSlot != -1)
            {
                s_mutedAudioChannels[availableSlot].ClearAudio();
                s_mutedAudioChannels[availableSlot].SetAudio(priority, s_soundCache[a_type.GetSFXPath()], a_type);
                s_mutedAudioChannels[availableSlot].Source.Play();
            }
        }
    }
    /// <summary>
    /// Places the effect the same way as the overload above, but playback starts after a_delay
    /// seconds; the displaced sound's muted copy also starts through PlayDelayed(a_delay).
    /// </summary>
    public static void PlayOneShotAudioClip(SoundType a_type, float a_delay)
    {
        int priority = a_type.GetPriority();
        int availableSlot = InternalSourceAvailable(priority);
        if (availableSlot != -1)
        {
            if (s_audioChannels[availableSlot].Source.clip != null)
            {
                int availableMutedSlot = MutedInternalSourceAvailable(s_audioChannels[availableSlot].Priority);
                if (availableMutedSlot != -1)
                {
                    s_mutedAudioChannels[availableMutedSlot].Source.Stop();
                    s_mutedAudioChannels[availableMutedSlot].SetAudio(s_audioChannels[availableSlot].Priority, s_soundCache[s_audioChannels[availableSlot].Type.GetSFXPath()], s_audioChannels[availableSlot].Type);
                    s_mutedAudioChannels[availableMutedSlot].Source.time = s_audioChannels[availableSlot].Source.time;
                    s_mutedAudioChannels[availableMutedSlot].Source.PlayDelayed(a_delay);
                }
            }
            s_audioChannels[availableSlot].ClearAudio();
            s_audioChannels[availableSlot].SetAudio(priority, s_soundCache[a_type.GetSFXPath()], a_type);
            s_audioChannels[availableSlot].Source.PlayDelayed(a_delay);
        }
        else
        {
            availableSlot = MutedInternalSourceAvailable(priority);
            if (availableSlot != -1)
            {
                s_mutedAudioChannels[availableSlot].ClearAudio();
                s_mutedAudioChannels[availableSlot].SetAudio(priority, s_soundCache[a_type.GetSFXPath()], a_type);
                s_mutedAudioChannels[availableSlot].Source.PlayDelayed(a_delay);
            }
        }
    }

    /// <summary>
    /// Plays an effect on a newly added AudioSource and returns it so the caller can stop or
    /// destroy it; UpdateSound detects a destroyed source and frees its entry. Returns null when
    /// the sound finds no room in either list and outranks no entry in them.
    /// </summary>
    public static AudioSource PlayInterruptibleAudioClip(SoundType a_type)
    {
        int priority = a_type.GetPriority();
        int availableSlot = ExternalSourceAvailable(priority);
        // A return of TOTAL_EXTERNAL_SOURCES means the audible list has room, so the new sound is
        // simply appended.
        if (availableSlot == TOTAL_EXTERNAL_SOURCES)
        {
            ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
            audio.Source.volume = SettingsManager.SFXVolume;
            audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
            audio.Source.Play();
            s_externalAudioSources.Add(audio);
            return audio.Source;
        }
        else if (availableSlot != -1)
        {
            // An outranked audible entry must make way. Whether it survives silently depends on
            // whether the muted list can take it.
            int availableMutedSlot = MutedExternalSourceAvailable(s_externalAudioSources[availableSlot].Priority);
            if (availableMutedSlot == TOTAL_MUTED_EXTERNAL_SOURCES)
            {
                // The demoted entry keeps playing at volume 0 and keeps its component, so
                // UpdateSound can restore it later.
                s_externalAudioSources[availableSlot].Source.volume = 0.0f;
                s_mutedExternalAudioSources.Add(s_externalAudioSources[availableSlot]);
                s_externalAudioSources.RemoveAt(availableSlot);

                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = SettingsManager.SFXVolume;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.Play();
                s_externalAudioSources.Add(audio);
                return audio.Source;
            }
            else if (availableMutedSlot != -1)
            {
                // The muted list is full, so the muted entry that the demoted sound outranks is
                // destroyed to make room.
                s_mutedExternalAudioSources[availableMutedSlot].ClearAudio();
                UnityEngine.Object.Destroy(s_mutedExternalAudioSources[availableMutedSlot].Source);
                s_mutedExternalAudioSources[availableMutedSlot] = null;
                s_mutedExternalAudioSources.RemoveAt(availableMutedSlot);

                s_externalAudioSources[availableSlot].Source.volume = 0.0f;
                s_mutedExternalAudioSources.Add(s_externalAudioSources[availableSlot]);
                s_externalAudioSources.RemoveAt(availableSlot);

                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = SettingsManager.SFXVolume;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.Play();
                s_externalAudioSources.Add(audio);
                return audio.Source;
            }
            else
            {
                // The demoted sound outranks no muted entry, so it is stopped and its component
                // destroyed.
                s_externalAudioSources[availableSlot].ClearAudio();
                UnityEngine.Object.Destroy(s_externalAudioSources[availableSlot].Source);
                s_externalAudioSources[availableSlot] = null;
                s_externalAudioSources.RemoveAt(availableSlot);

                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = SettingsManager.SFXVolume;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.Play();
                s_externalAudioSources.Add(audio);
                return audio.Source;
            }
        }
        else
        {
            // The new sound outranks no audible entry, so it starts silently in the muted list.
            // The caller still gets a source, which stays at volume 0 unless promoted.
            availableSlot = MutedExternalSourceAvailable(priority);
            if (availableSlot == TOTAL_MUTED_EXTERNAL_SOURCES)
            {
                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = 0.0f;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.Play();
                s_mutedExternalAudioSources.Add(audio);
                return audio.Source;
            }
            else if (availableSlot != -1)
            {
                s_mutedExternalAudioSources[availableSlot].ClearAudio();
                UnityEngine.Object.Destroy(s_mutedExternalAudioSources[availableSlot].Source);
                s_mutedExternalAudioSources[availableSlot] = null;
                s_mutedExternalAudioSources.RemoveAt(availableSlot);

                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = 0.0f;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.Play();
                s_mutedExternalAudioSources.Add(audio);
                return audio.Source;
            }
        }
        // Reached only when the sound can be placed in neither list; in that case no component has
        // been created.
        return null;
    }
    /// <summary>
    /// Places the sound the same way as the method above in every branch, except that playback
    /// starts after a_delay seconds.
    /// </summary>
    public static AudioSource PlayInterruptibleAudioClip(SoundType a_type, float a_delay)
    {
        int priority = a_type.GetPriority();
        int availableSlot = ExternalSourceAvailable(priority);
        if (availableSlot == TOTAL_EXTERNAL_SOURCES)
        {
            ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
            audio.Source.volume = SettingsManager.SFXVolume;
            audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
            audio.Source.PlayDelayed(a_delay);
            s_externalAudioSources.Add(audio);
            return audio.Source;
        }
        else if (availableSlot != -1)
        {
            int availableMutedSlot = MutedExternalSourceAvailable(s_externalAudioSources[availableSlot].Priority);
            if (availableMutedSlot == TOTAL_MUTED_EXTERNAL_SOURCES)
            {
                s_externalAudioSources[availableSlot].Source.volume = 0.0f;
                s_mutedExternalAudioSources.Add(s_externalAudioSources[availableSlot]);
                s_externalAudioSources.RemoveAt(availableSlot);

                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = SettingsManager.SFXVolume;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.PlayDelayed(a_delay);
                s_externalAudioSources.Add(audio);
                return audio.Source;
            }
            else if (availableMutedSlot != -1)
            {
                s_mutedExternalAudioSources[availableMutedSlot].ClearAudio();
                UnityEngine.Object.Destroy(s_mutedExternalAudioSources[availableMutedSlot].Source);
                s_mutedExternalAudioSources[availableMutedSlot] = null;
                s_mutedExternalAudioSources.RemoveAt(availableMutedSlot);
                
                s_externalAudioSources[availableSlot].Source.volume = 0.0f;
                s_mutedExternalAudioSources.Add(s_externalAudioSources[availableSlot]);
                s_externalAudioSources.RemoveAt(availableSlot);

                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = SettingsManager.SFXVolume;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.PlayDelayed(a_delay);
                s_externalAudioSources.Add(audio);
                return audio.Source;
            }
            else
            {
                s_externalAudioSources[availableSlot].ClearAudio();
                UnityEngine.Object.Destroy(s_externalAudioSources[availableSlot].Source);
                s_externalAudioSources[availableSlot] = null;
                s_externalAudioSources.RemoveAt(availableSlot);

                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = SettingsManager.SFXVolume;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.PlayDelayed(a_delay);
                s_externalAudioSources.Add(audio);
                return audio.Source;
            }
        }
        else
        {
            availableSlot = MutedExternalSourceAvailable(priority);
            if (availableSlot == TOTAL_MUTED_EXTERNAL_SOURCES)
            {
                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = 0.0f;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.PlayDelayed(a_delay);
                s_mutedExternalAudioSources.Add(audio);
                return audio.Source;
            }
            else if (availableSlot != -1)
            {
                s_mutedExternalAudioSources[availableSlot].ClearAudio();
                UnityEngine.Object.Destroy(s_mutedExternalAudioSources[availableSlot].Source);
                s_mutedExternalAudioSources[availableSlot] = null;
                s_mutedExternalAudioSources.RemoveAt(availableSlot);

                ManagedAudio audio = new ManagedAudio(priority, s_audioSourceObject.AddComponent<AudioSource>(), a_type);
                audio.Source.volume = 0.0f;
                audio.Source.clip = s_soundCache[a_type.GetSFXPath()];
                audio.Source.PlayDelayed(a_delay);
                s_mutedExternalAudioSources.Add(audio);
                return audio.Source;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first channel with no clip. If all channels are busy, it returns the last
    /// channel whose priority value is greater than a_priority, which is not necessarily the
    /// weakest one. With busy priorities 3, 5, 4 and a_priority 2, it returns index 2. It returns
    /// -1 when nothing is outranked; equal priorities do not count.
    /// </summary>
    private static int InternalSourceAvailable(int a_priority)
    {
        int highestPrioritySlot = -1;

        for (int i = 0; i < TOTAL_AUDIO_CHANNELS; ++i)
        {
            if (s_audioChannels[i].Source.clip == null)
            {
                return i;
            }
            else
            {
                if (a_priority < s_audioChannels[i].Priority)
                    highestPrioritySlot = i;
            }
        }
        return highestPrioritySlot;
    }
    /// <summary>
    /// Applies the same rule as InternalSourceAvailable to the muted channels.
    /// </summary>
    private static int MutedInternalSourceAvailable(int a_priority)
    {
        int highestPrioritySlot = -1;

        for (int i = 0; i < TOTAL_MUTED_AUDIO_CHANNELS; ++i)
        {
            if (s_mutedAudioChannels[i].Source.clip == null)
            {
                return i;
            }
            else
            {
                if (a_priority < s_mutedAudioChannels[i].Priority)
                    highestPrioritySlot = i;
            }
        }
        return highestPrioritySlot;
    }
    /// <summary>
    /// Picks the muted channel that is still playing with the smallest priority value, taking the
    /// earliest index on ties. A channel with priority 13 or more is never chosen, and -1 means
    /// none qualify.
    /// </summary>
    private static int HighestPriorityMutedInternalSource()
    {
        int highestPrioritySlot = -1;
        int lowestPriority = 13;

        for (int i = 0; i < TOTAL_MUTED_AUDIO_CHANNELS; ++i)
        {
            if (s_mutedAudioChannels[i].Source.clip != null)
            {
                if (s_mutedAudioChannels[i].Source.isPlaying)
                {
                    if (s_mutedAudioChannels[i].Priority < lowestPriority)
                    {
                        highestPrioritySlot = i;
                        lowestPriority = s_mutedAudioChannels[i].Priority;
                    }
                }
            }
        }
        return highestPrioritySlot;
    }
    /// <summary>
    /// Because this list grows through Add, room is signalled by returning TOTAL_EXTERNAL_SOURCES
    /// rather than an index. Otherwise it returns the last outranked index, or -1.
    /// </summary>
    private static int ExternalSourceAvailable(int a_priority)
    {
        if (s_externalAudioSources.Count < TOTAL_EXTERNAL_SOURCES)
        {
            return TOTAL_EXTERNAL_SOURCES;
        }
        else
        {
            int highestPrioritySlot = -1;

            for (int i = 0; i < s_externalAudioSources.Count; ++i)
            {
                if(s_externalAudioSources[i] != null)
                {
                    if (a_priority < s_externalAudioSources[i].Priority)
                        highestPrioritySlot = i;
                }
            }
            return highestPrioritySlot;
        }
    }
    /// <summary>
    /// Muted counterpart of ExternalSourceAvailable; it returns TOTAL_MUTED_EXTERNAL_SOURCES when
    /// the muted list has room.
    /// </summary>
    private static int MutedExternalSourceAvailable(int a_priority)
    {
        if (s_mutedExternalAudioSources.Count < TOTAL_MUTED_EXTERNAL_SOURCES)
        {
            return TOTAL_MUTED_EXTERNAL_SOURCES;
        }
        else
        {
            int highestPrioritySlot = -1;

            for (int i = 0; i < s_mutedExternalAudioSources.Count; ++i)
            {
                if (s_mutedExternalAudioSources[i] != null)
                {
                    if (a_priority < s_mutedExternalAudioSources[i].Priority)
                        highestPrioritySlot = i;
                }
            }
            return highestPrioritySlot;
        }
    }

    private static int MenuSourceAvailable()
    {
        for (int i = 0; i < TOTAL_MENU_CHANNELS; ++i)
        {
            if (s_menuAudioChannels[i].Source.clip == null)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Sets the effect volume on the audible, menu and audible interruptible sources. Muted
    /// channels and muted interruptible sources stay at 0, so they remain silent until promoted.
    /// </summary>
    public static void SetSFXVolume(float a_volume)
    {
        //Channels
        for (int i = 0; i < TOTAL_AUDIO_CHANNELS; ++i)
        {
            s_audioChannels[i].Source.volume = a_volume;
        }
        for (int i = 0; i < TOTAL_MENU_CHANNELS; ++i)
        {
            s_menuAudioChannels[i].Source.volume = a_volume;
        }
        for (int i = 0; i < s_externalAudioSources.Count; ++i)
        {
            if(s_externalAudioSources[i].Source != null)
            {
                s_externalAudioSources[i].Source.volume = a_volume;
            }
        }
    }

    /// <summary>
    /// Stops every effect. Pooled channels are emptied but kept, while every interruptible source
    /// has its component destroyed and both lists are emptied. Music and the override flag are
    /// untouched.
    /// </summary>
    public static void ResetAudioSources()
    {
        for (int i = 0; i < TOTAL_AUDIO_CHANNELS; ++i)
        {
            s_audioChannels[i].ClearAudio();
        }
        for (int i = 0; i < TOTAL_MUTED_AUDIO_CHANNELS; ++i)
        {
            s_mutedAudioChannels[i].ClearAudio();
        }
        for (int i = 0; i < TOTAL_MENU_CHANNELS; ++i)
        {
            s_menuAudioChannels[i].ClearAudio();
        }
        for (int i = s_externalAudioSources.Count - 1; i >= 0; --i)
        {
            s_externalAudioSources[i].ClearAudio();
            UnityEngine.Object.Destroy(s_externalAudioSources[i].Source);
            s_externalAudioSources[i] = null;
        }
        s_externalAudioSources.Clear();
        for (int i = s_mutedExternalAudioSources.Count - 1; i >= 0; --i)
        {
            s_mutedExternalAudioSources[i].ClearAudio();
            UnityEngine.Object.Destroy(s_mutedExternalAudioSources[i].Source);
            s_mutedExternalAudioSources[i] = null;
        }
        s_mutedExternalAudioSources.Clear();
    }
    /// <summary>
    /// Pauses every effect group except the menu channels; music channels are not paused.
    /// </summary>
    public static void PauseAudio()
    {
        for (int i = 0; i < TOTAL_AUDIO_CHANNELS; ++i)
        {
            s_audioChannels[i].Source.Pause();
        }
        for (int i = 0; i < TOTAL_MUTED_AUDIO_CHANNELS; ++i)
        {
            s_mutedAudioChannels[i].Source.Pause();
        }
        for (int i = 0; i < s_externalAudioSources.Count; ++i)
        {
            if(s_externalAudioSources[i].Source != null)
            {
                s_externalAudioSources[i].Source.Pause();
            }
        }
        for (int i = 0; i < s_mutedExternalAudioSources.Count; ++i)
        {
            if (s_mutedExternalAudioSources[i].Source != null)
            {
                s_mutedExternalAudioSources[i].Source.Pause();
            }
        }
    }
    /// <summary>
    /// Calls Play on the same groups that PauseAudio pauses, including pooled channels that hold no
    /// clip.
    /// </summary>
    public static void UnpauseAudio()
    {
        for (int i = 0; i < TOTAL_AUDIO_CHANNELS; ++i)
        {
            s_audioChannels[i].Source.Play();
        }
        for (int i = 0; i < TOTAL_MUTED_AUDIO_CHANNELS; ++i)
        {
            s_mutedAudioChannels[i].Source.Play();
        }
        for (int i = 0; i < s_externalAudioSources.Count; ++i)
        {
            if(s_externalAudioSources[i].Source != null)
            {
                s_externalAudioSources[i].Source.Play();
            }
        }
        for (int i = 0; i < s_mutedExternalAudioSources.Count; ++i)
        {
            if (s_mutedExternalAudioSources[i].Source != null)
            {
                s_mutedExternalAudioSources[i].Source.Play();
            }
        }
    }

    /// <summary>
    /// Changes only an Active music channel. A channel that is fading reads
    /// SettingsManager.MusicVolume every frame in UpdateSound, so its fade ends at whatever that
    /// setting then holds.
    /// </summary>
    public static void SetBGMVolume(float a_volume)
    {
        for (int i = 0; i < TOTAL_BGM_CHANNELS; ++i)
        {
            if(s_bgmChannels[i].State == ManagedBGM.ChannelState.STATE_Active)
            {
                s_bgmChannels[i].Source.volume = a_volume;
            }
        }
    }


    //
    //Accessors--------------------------------------------------------------------------------
    //
    public static bool BGMOverrideActive
    {
        // Lets callers set or clear directly the music lock that PlayBGMAudio sets through
        // a_overrideAll.
        get { return s_bgmOverrideActive; }
        set { s_bgmOverrideActive = value; }
    }
}
