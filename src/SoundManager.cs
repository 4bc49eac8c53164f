/*
 * Plays sound effects by clip index through a singleton that owns two equal-size pools of
 * AudioSource components on its own GameObject, a normal pool and a force pool. Play maps the
 * index to a clip loaded once from m_parameters and sends it to the force pool when
 * Parameters.force is set, otherwise to the normal pool. PlaySound then applies loop, volume,
 * pitch and optional fade-in before starting the source. Stop and the unique check look only at
 * the normal pool, and SoundsEnabled mutes both pools and makes Play and Stop return early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Per-call options; passing null uses these defaults: no loop, not unique, no fade, normal
    /// pool, pitch and volume 1.
    /// </summary>
    public class Parameters
    {
        public bool loop = false;
        /// <summary>
        /// Unique skips playback when the same clip is already playing in the normal pool.
        /// </summary>
        public bool unique = false;
        public bool fadeIn = false;
        /// <summary>
        /// Force routes the sound to the separate pool, so it competes only with other forced
        /// sounds for a source.
        /// </summary>
        public bool force = false;

        public float pitch = 1.0f;
        public float volume = 1.0f;
    }

    private Parameters defaultParameters = new Parameters ();
    private List<AudioSource> m_sources = new List<AudioSource> ();
    private List<AudioSource> m_forceSources = new List<AudioSource> ();
    public SoundParameters m_parameters;
    /// <summary>
    /// Size of each pool, so the component ends up with twice this many AudioSources.
    /// </summary>
    public int m_nbMaxAudioSources = 4;
    /// <summary>
    /// Where the next search in each pool starts; it moves only when the source there is busy.
    /// </summary>
    private int m_indexNextSource = 0;
    private int m_indexForceNextSource = 0;
    private AudioClip[] m_clips;

    /// <summary>
    /// Set by the first SoundManager to wake; any later one destroys its whole GameObject.
    /// </summary>
    public static SoundManager Instance;

    public int NbMaxAudioSources
    {
        get { return m_nbMaxAudioSources; }
        // Changing the count replaces the AudioSource components with a fresh set.
        set
        {
            m_nbMaxAudioSources = value;
            InitAudioSources ();
        }
    }

    private bool m_soundEnabled = true;

    private const string PLAYER_PREF_SOUNDS = "SoundsEnabled";

    /// <summary>
    /// Measured with Time.time, so fades follow Time.timeScale.
    /// </summary>
    private const float FADE_DURATION = 0.2f;

    public bool SoundsEnabled
    {
        get { return m_soundEnabled; }
        set
        {
            if ( m_soundEnabled != value )
            {
                m_soundEnabled = value;
                // Both lists are built to the same length, so one index serves both.
                for ( int i = 0; i < m_sources.Count; i++ )
                {
                    m_sources [ i ].mute = !value;
                    m_forceSources [ i ].mute = !value;
                }
            }
        }
    }

    private void Awake ()
    {
        if ( Instance != null )
        {
            Destroy ( gameObject );
            return;
        }
        Instance = this;
        InitAudioSources ();
        // Indices passed to Play and Stop index into this array.
        m_clips = m_parameters.GetSources ();
        SoundsEnabled = true;
    }

    private void InitAudioSources ()
    {
        // Destroying the components cuts off anything they were playing.
        foreach ( AudioSource source in m_sources ) Destroy ( source );
        foreach ( AudioSource source in m_forceSources ) Destroy ( source );
        m_sources.Clear ();
        m_forceSources.Clear ();
        for ( int i = 0; i < m_nbMaxAudioSources; i++ )
        {
            AudioSource source = gameObject.AddComponent<AudioSource> ();
            m_sources.Add ( source );
        }
        for ( int i = 0; i < m_nbMaxAudioSources; i++ )
        {
            AudioSource source = gameObject.AddComponent<AudioSource> ();
            m_forceSources.Add ( source );
        }
    }

    private AudioClip GetClip ( int clipIndex )
    {
        // An empty array logs an error and plays nothing; an index past the end quietly gives
        // null.
        if ( m_clips.Length == 0 )
        {
            Debug.LogError ( "SoundManager ::: SoundParameters not affected or empty. See Tools > Sounds for more details." );
            return null;
        }
        if ( clipIndex < m_clips.Length )
        {
            return m_clips [ clipIndex ];
        }
        return null;
    }

    public void Play ( int clipIndex, Parameters parameters = null )
    {
        AudioClip clip = GetClip ( clipIndex );
        if ( clip != null )
        {
            // Without parameters a sound always goes to the normal pool.
            if ( parameters != null && parameters.force )
            {
                PlayForce ( clip, parameters );
            }
            else
            {
                Play ( clip, parameters );
            }
        }
    }

    private void Play ( AudioClip clip, Parameters parameters = null )
    {
        if ( !m_soundEnabled ) { return; }

        //Find first free AudioSource
        AudioSource src = m_sources [ m_indexNextSource ];
        // Busy start slot: scan at most one lap for an idle source. With 4 sources, start 2,
        // sources 2 and 3 busy and 0 idle, the search picks 0 and the start moves to 0.
        if ( src.isPlaying )
        {
            int i = m_indexNextSource;
            for ( int j = 0; j < m_nbMaxAudioSources; ++j )
            {
                if ( !m_sources [ i ].isPlaying )
                {
                    src = m_sources [ i ];
                    break;
                }
                i = ( i + 1 ) % m_nbMaxAudioSources;
            }
            // If every source is busy the lap ends back at the start, so src is still that busy
            // source and its sound is replaced.
            m_indexNextSource = i;
        }
        PlaySound ( src, clip, parameters );
    }

    private void PlayForce ( AudioClip clip, Parameters parameters = null )
    {
        if ( !m_soundEnabled ) { return; }

        //Find first free AudioSource
        AudioSource src = m_forceSources [ m_indexForceNextSource ];
        // Same search as the normal pool, using the force pool and its own start index.
        if ( src.isPlaying )
        {
            int i = m_indexForceNextSource;
            for ( int j = 0; j < m_nbMaxAudioSources; ++j )
            {
                if ( !m_forceSources [ i ].isPlaying )
                {
                    src = m_forceSources [ i ];
                    break;
                }
                i = ( i + 1 ) % m_nbMaxAudioSources;
            }
            m_indexForceNextSource = i;
        }
        PlaySound ( src, clip, parameters );
    }

    public void PlaySound ( AudioSource src, AudioClip clip, Parameters parameters = null )
    {
        if ( src != null )
        {
            src.clip = clip;
            if ( parameters == null )
            {
                parameters = defaultParameters;
            }
            // Only the normal pool is checked, so a forced copy of the clip does not block it; a
            // match returns before loop, volume or pitch change.
            if ( parameters.unique )
            {
                for ( int i = 0; i < m_nbMaxAudioSources; ++i )
                {
                    if ( m_sources [ i ].clip == clip && m_sources [ i ].isPlaying )
                    {
                        return;
                    }
                }
            }

            src.loop = parameters.loop;

            src.volume = parameters.volume;
            src.pitch = parameters.pitch;

            src.Play ();

            // Started after Play, the fade takes the volume from 0 back up to parameters.volume
            // over FADE_DURATION.
            if ( parameters.fadeIn )
            {
                StartCoroutine ( StartWithFadeCoroutine ( src, FADE_DURATION ) );
            }
        }
    }

    /// <summary>
    /// Stops each normal-pool source playing the clip; forced sources are left running.
    /// </summary>
    public void Stop ( int clipIndex, bool fade = false )
    {
        if ( !m_soundEnabled )
        {
            return;
        }
        AudioClip clip = GetClip ( clipIndex );
        if ( clip != null )
        {
            for ( int i = 0; i < m_nbMaxAudioSources; ++i )
            {
                if ( m_sources [ i ].clip == clip && m_sources [ i ].isPlaying )
                {
                    if ( fade )
                    {
                        StartCoroutine ( StopWithFadeCoroutine ( m_sources [ i ], FADE_DURATION ) );
                    }
                    else
                    {
                        m_sources [ i ].Stop ();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lowers the volume linearly to 0, one step per frame, then stops the source; e.g. start 0.8,
    /// at 0.1 s of 0.2 s it is 0.4. The volume stays at 0 until PlaySound sets it again.
    /// </summary>
    private IEnumerator StopWithFadeCoroutine ( AudioSource source, float duration )
    {
        float time = Time.time;
        // Elapsed begins at 0, so the loop body runs at least once.
        float elapsed = Time.time - time;

        float startVolume = source.volume;
        while ( elapsed < duration )
        {
            elapsed = Time.time - time;
            source.volume = startVolume * Mathf.Clamp01 ( 1.0f - ( elapsed / duration ) );
            yield return null;
        }
        source.Stop ();
    }

    /// <summary>
    /// Raises the volume from 0 to its starting value; the first step runs in the same frame as
    /// Play, giving 0. For a target of 1, at 0.05 s of 0.2 s the volume is 0.25.
    /// </summary>
    private IEnumerator StartWithFadeCoroutine ( AudioSource source, float duration )
    {
        float time = Time.time;
        float elapsed = Time.time - time;

        float startVolume = source.volume;
        while ( elapsed < duration )
        {
            elapsed = Time.time - time;
            source.volume = startVolume * Mathf.Clamp01 ( elapsed / duration );
            yield return null;
        }
    }
}
