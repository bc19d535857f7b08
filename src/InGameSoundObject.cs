/*
 * Drives one instantiated audio prefab frame by frame according to its play mode. One-shots play
 * and remove themselves after their clip length, loops repeat until stopped, and BGM fades in
 * toward SoundBase.BGM_MAX_VOLUME and fades out when stopped. SoundBase adds this component and
 * calls InitSoundObject, which finds the AudioSource, halts it and marks the object READY; Update
 * then starts playback on the next frame. Pause, resume and stop only set flags that the per-mode
 * routines act on. Removal from this code goes through SoundBase.DestroySoundObject so its
 * tracking list stays in step.
 */
using UnityEngine;



public class InGameSoundObject : MonoBehaviour
{
    public enum STATE
    {
        INSTANTIATING,
        READY
    };

    /// <summary>
    /// Durations are in seconds; StopSound uses the loop value for every mode.
    /// </summary>
    private const float SOUND_FADE_IN_TIME = 0.5f;
    private const float SOUND_FADE_OUT_TIME = 0.5f;
    private const float LOOP_SOUND_FADE_OUT_TIME = 0.5f;

    private SoundBase.SoundPlayMode m_playType;
    private AudioSource m_audioSource;
    private STATE m_state;

    private bool m_hasPlayed;
    private bool m_hasStopped;
    private bool m_isPaused;

    private bool m_bgmIsLooping;

    private float m_clipLength;
    private float m_fadeOutTime;
    private float m_fadeInTime;
    private float m_initialVolume;

    /// <summary>
    /// Nothing runs until InitSoundObject sets READY. The default state is INSTANTIATING, so a
    /// prefab without an AudioSource stays silent.
    /// </summary>
    void Update()
    {
        if (m_state == STATE.READY)
        {
            switch (m_playType)
            {
                case SoundBase.SoundPlayMode.ONESHOT:
                    _ProcessOneShotSound();
                    break;

                case SoundBase.SoundPlayMode.BGM:
                    _ProcessBGM();
                    break;

                case SoundBase.SoundPlayMode.LOOP:
                    _ProcessLoopSound();
                    break;
            }
        }
    }

    void OnDestroy()
    {
        m_audioSource = null;
    }

    /// <summary>
    /// Plays on the first unpaused frame, then counts the full clip length down by frame time and
    /// destroys the object at zero; e.g. a 2 s clip at 60 fps lasts about 120 frames after Play.
    /// While paused the countdown stops, and clearing m_hasPlayed makes resume call Play again.
    /// </summary>
    void _ProcessOneShotSound()
    {
        if (m_audioSource != null)
        {
            if (!m_isPaused)
            {
                if (!m_hasPlayed)
                {
                    // With effects toggled off, Play is skipped but the countdown still runs, so
                    // the object is removed on schedule.
                    if (Main.Instance.SoundManager.ToggleSounds)
                        m_audioSource.Play();
                    m_hasPlayed = true;
                }
                else
                {
                    if (m_clipLength > 0)
                    {
                        m_clipLength -= Time.deltaTime;
                    }
                    else
                    {
                        SoundBase.Instance.DestroySoundObject(gameObject);
                    }
                }
            }
            else
            {
                m_audioSource.Pause();
                m_hasPlayed = false;
            }
        }
    }

    void _ProcessLoopSound()
    {
        if (m_audioSource != null)
        {
            if (!m_isPaused)
            {
                // After a pause the source is not playing and m_hasPlayed is false, so this branch
                // starts it again. Once StopSound has run, every frame goes to the fade-out
                // instead.
                if (!m_audioSource.isPlaying && !m_hasStopped)
                {
                    if (!m_hasPlayed)
                    {
                        if (Main.Instance.SoundManager.ToggleSounds)
                            m_audioSource.Play();
                        m_audioSource.loop = true;
                        m_hasPlayed = true;
                    }
                }
                else
                {
                    if (m_hasStopped)
                    {
                        _DecreaseVolume();
                    }
                }
            }
            else
            {
                m_audioSource.Pause();
                m_hasPlayed = false;
            }
        }
    }

    void _ProcessBGM()
    {
        if (m_audioSource != null)
        {
            if (!m_isPaused)
            {
                if (!m_audioSource.isPlaying && !m_hasStopped)
                {
                    if (!m_hasPlayed)
                    {
                        if (Main.Instance.SoundManager.ToggleBGM)
                            m_audioSource.Play();


                        // Looping is set only here, from BGMIsLoop, which SoundBase sets before
                        // InitSoundObject.
                        if (m_bgmIsLooping)
                        {
                            m_audioSource.loop = true;
                        }

                        m_hasPlayed = true;
                    }
                }
                else
                {
                    // Fades run only while the BGM toggle is on. The fade-in continues until
                    // m_fadeInTime, started in InitSoundObject, reaches zero.
                    if (Main.Instance.SoundManager.ToggleBGM)
                    {
                        if (m_hasStopped)
                        {
                            _DecreaseVolume();
                        }
                        else
                        {
                            _IncreaseVolume();
                        }
                    }
                }
            }
            else
            {
                m_audioSource.Pause();
                m_hasPlayed = false;
            }
        }
    }

    /// <summary>
    /// When the timer runs out, the object is destroyed through SoundBase. Example: a start volume
    /// of 0.6 with 0.25 s left gives 0.3 on the way down.
    /// </summary>
    void _DecreaseVolume()
    {
        if (m_fadeOutTime > 0)
        {
            m_fadeOutTime -= Time.deltaTime;
            // Volume falls linearly from its value at StopSound to zero over the 0.5 s of fade.
            m_audioSource.volume = m_initialVolume * (m_fadeOutTime / SOUND_FADE_OUT_TIME);
        }
        else
        {
            m_fadeOutTime = 0;
            SoundBase.Instance.DestroySoundObject(gameObject);
        }
    }

    void _IncreaseVolume()
    {
        if (m_fadeInTime > 0)
        {
            m_fadeInTime -= Time.deltaTime;
            // Volume rises linearly from the initial volume to the maximum. With an initial volume
            // of 0.5 and half the fade left, this gives 0.5 + (0.6 − 0.5) × 0.5 = 0.55.
            m_audioSource.volume = m_initialVolume + ((SoundBase.BGM_MAX_VOLUME - m_initialVolume) * (1.0f - (m_fadeInTime / SOUND_FADE_IN_TIME)));
        }
        else
        {
            m_fadeInTime = 0;
            m_audioSource.volume = SoundBase.BGM_MAX_VOLUME;
        }
    }

    /// <summary>
    /// The AudioSource must have a clip, since its length is read directly. The volume captured
    /// here is what SoundBase assigned just before (0.5 for BGM, 0.9 for effects, or 0 when toggled
    /// off), and it becomes the fade-in start. Stopping the source and disabling playOnAwake leave
    /// Update as the only place playback begins, at offset timeToStart.
    /// </summary>
    public void InitSoundObject(GameObject audioPrefab, SoundBase.SoundPlayMode playType, float timeToStart)
    {
        m_playType = playType;
        //Find the Audio Source and configure all variables

        if (gameObject.GetComponent<AudioSource>() != null)
        {
            m_audioSource = gameObject.GetComponent<AudioSource>();
            if (m_audioSource != null)
            {
                m_clipLength = m_audioSource.clip.length;
                m_audioSource.time = timeToStart;
                m_initialVolume = m_audioSource.volume;
                m_fadeInTime = SOUND_FADE_IN_TIME;
                m_audioSource.playOnAwake = false;
                m_audioSource.Stop();
            }

            transform.parent = SoundBase.Instance.transform;

            m_state = STATE.READY;
        }
        else
        {
            Debug.LogError("No audio source found in prefab");
        }
    }

    public void PauseSound()
    {
        if (!m_isPaused)
        {
            m_isPaused = true;
        }
    }

    /// <summary>
    /// Clearing m_hasPlayed makes the mode routine call Play again on the next frame.
    /// </summary>
    public void ResumeSound()
    {
        if (m_isPaused)
        {
            m_isPaused = false;
            m_hasPlayed = false;
        }
    }

    /// <summary>
    /// Runs only once. The current volume becomes the fade-out start, and the LOOP and BGM routines
    /// then fade the sound out over 0.5 s and destroy it; the one-shot routine does not read this
    /// flag.
    /// </summary>
    public void StopSound()
    {
        if (!m_hasStopped)
        {
            m_hasStopped = true;
            if (m_playType == SoundBase.SoundPlayMode.LOOP)
            {
                m_fadeOutTime = LOOP_SOUND_FADE_OUT_TIME;
            }
            else
            {
                m_fadeOutTime = LOOP_SOUND_FADE_OUT_TIME;
            }
            m_initialVolume = m_audioSource.volume;
        }
    }

    /// <summary>
    /// Removes the object immediately, with no fade.
    /// </summary>
    public void ForceStopSound()
    {
        SoundBase.Instance.DestroySoundObject(gameObject);
    }

    /// <summary>
    /// Takes effect only if set before the first READY Update starts playback.
    /// </summary>
    public bool BGMIsLoop
    {
        set
        {
            m_bgmIsLooping = value;
        }
    }
}
