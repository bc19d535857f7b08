/*
 * Maps each GameSoundName to a SoundFile descriptor and forwards play, pause, stop and toggle
 * requests to the SoundBase singleton, which loads the prefabs and owns the live sound objects.
 * Initialize must run first so that SoundBase loads one prefab per array entry. After that, a
 * name's enum value indexes both this array and SoundBase's prefab array. Effects go through
 * PlaySoundOnce or PlayLoopSound and music through PlayBGM, and each refuses the other category by
 * checking the entry's SoundType.
 */
using UnityEngine;



public class GameSoundManager
{
    /// <summary>
    /// Values index m_soundArray and SoundBase's prefab array, so this order must match the array
    /// entries one for one: 0 to 4 are BGM, 5 to 21 are effects.
    /// </summary>
    public enum GameSoundName
    {
        MainMenu = 0,
        ResultSuccess,
        ResultFailed,
        BodyPartSuccess,
        InGame,
        ButtonClick,
        ButtonClickDisabled,
        WBCSpawn,
        EnemyDefeat,
        WBCDefeat,
        OutOfMana,
        XPBarTick,
        XPBarTickDown,
        PanelChange,
        BodyPartCleared,
        BodyPartFailed,
        LevelDown,
        LevelUp,
        PatientCured,
        PatientLost,
        SelectBodyPart,
        FailedSpawn,
    };

    private bool m_firstBGMPlay = true;
    /// <summary>
    /// The last two names passed to PlayBGM. When they are equal and this is not the first play
    /// since start or StopBGM, PlayBGM returns null instead of restarting the track.
    /// </summary>
    private GameSoundName m_prevBGM;
    private GameSoundName m_curBGM;

    /// <summary>
    /// SoundBase turns each pair into a prefab name, e.g. (BGM = 0, 1) gives "bg001" and (SFX = 3,
    /// 17) gives "se017".
    /// </summary>
    private SoundFile[] m_soundArray =
    {

        //BGM SoundFiles
        new SoundFile ((int)SoundBase.SoundType.BGM, 1), // MainMenu
		new SoundFile ((int)SoundBase.SoundType.BGM, 2), // ResultSuccess
		new SoundFile ((int)SoundBase.SoundType.BGM, 3), // ResultFailed
		new SoundFile ((int)SoundBase.SoundType.BGM, 4), // BodyPartSuccess
		new SoundFile ((int)SoundBase.SoundType.BGM, 5), // InGame

		//Sound Effects
		new SoundFile ((int)SoundBase.SoundType.SFX, 1), // ButtonClick
		new SoundFile ((int)SoundBase.SoundType.SFX, 2), // ButtonClickDisabled
		new SoundFile ((int)SoundBase.SoundType.SFX, 3), // WBCSpawn
		new SoundFile ((int)SoundBase.SoundType.SFX, 4), // EnemyDefeat
		new SoundFile ((int)SoundBase.SoundType.SFX, 5), // WBCDefeat
		new SoundFile ((int)SoundBase.SoundType.SFX, 6), // OutOfMana
		new SoundFile ((int)SoundBase.SoundType.SFX, 7), // XPBarTick
		new SoundFile ((int)SoundBase.SoundType.SFX, 8), // XPBarTickDown
		new SoundFile ((int)SoundBase.SoundType.SFX, 9), // PanelChange
		new SoundFile ((int)SoundBase.SoundType.SFX, 10), // BodyPartCleared
		new SoundFile ((int)SoundBase.SoundType.SFX, 11), // BodyPartFailed
		new SoundFile ((int)SoundBase.SoundType.SFX, 12), // LevelDown
		new SoundFile ((int)SoundBase.SoundType.SFX, 13), // LevelUp
		new SoundFile ((int)SoundBase.SoundType.SFX, 14), // PatientCured
		new SoundFile ((int)SoundBase.SoundType.SFX, 15), // PatientLost
		new SoundFile ((int)SoundBase.SoundType.SFX, 16), // SelectBodyPart
		new SoundFile ((int)SoundBase.SoundType.SFX, 17), // FailedSpawn
    };

    private bool m_toggleBGM = true;
    private bool m_toggleSoundEffects = true;

    public void Initialize()
    {
        if (SoundBase.Instance != null)
            SoundBase.Instance.InitializePrefabs(m_soundArray);

        m_toggleBGM = true;
        m_toggleSoundEffects = true;
        m_firstBGMPlay = true;
    }

    /// <summary>
    /// Returns the created object so the caller can stop it later, or null for a BGM entry or a
    /// missing prefab.
    /// </summary>
    public InGameSoundObject PlayLoopSound(GameSoundName soundName, float timeToStart)
    {
        SoundFile soundToPlay = SoundNameToSoundID(soundName);
        if (soundToPlay.SoundType != (int)SoundBase.SoundType.BGM)
        {
            return SoundBase.Instance.CreateSoundObject((int)soundName, SoundBase.SoundPlayMode.LOOP, timeToStart);
        }
        Debug.LogWarning("Playing a BGM using PlaySound function is not allowed");
        return null;
    }

    public InGameSoundObject PlaySoundOnce(GameSoundName soundName, float timeToStart = 0f)
    {
        SoundFile soundToPlay = SoundNameToSoundID(soundName);
        if (soundToPlay.SoundType != (int)SoundBase.SoundType.BGM)
        {
            return SoundBase.Instance.CreateSoundObject((int)soundName, SoundBase.SoundPlayMode.ONESHOT, timeToStart);
        }
        Debug.LogWarning("Playing a BGM using PlaySound function is not allowed");
        return null;
    }

    /// <summary>
    /// Example: MainMenu first sets prev = cur = MainMenu and creates it; InGame then replaces it;
    /// InGame again gives prev = cur = InGame and returns null, leaving that track playing.
    /// </summary>
    public GameObject PlayBGM(GameSoundName soundName, float timeToStart = 0f, bool isLooping = true)
    {
        if (m_firstBGMPlay)
        {
            m_prevBGM = soundName;
            m_curBGM = soundName;
        }
        else
        {
            m_prevBGM = m_curBGM;
            m_curBGM = soundName;
        }

        // The tracking fields shift before this type check, so a non-BGM name still becomes CurBGM
        // and clears m_firstBGMPlay even though nothing plays.
        SoundFile soundToPlay = SoundNameToSoundID(soundName);
        GameObject bgm = null;
        if (soundToPlay.SoundType == (int)SoundBase.SoundType.BGM)
        {
            if (!m_firstBGMPlay && m_prevBGM == m_curBGM)
            {
                return null;
            }
            else
            {
                bgm = SoundBase.Instance.CreateBgmObject((int)soundName, SoundBase.SoundPlayMode.BGM, timeToStart, isLooping);
            }
        }
        else
        {
            Debug.LogWarning("You can only play BGM using PlayBGM function");
        }

        m_firstBGMPlay = false;
        return bgm;
    }

    public void PauseBGM()
    {
        SoundBase.Instance.PauseBGM();
    }

    public void ResumeBGM()
    {
        SoundBase.Instance.ResumeBGM();
    }

    /// <summary>
    /// Lets the next PlayBGM start even the same track again; if it starts before the fade-out
    /// ends, SoundBase destroys the fading object at once.
    /// </summary>
    public void StopBGM()
    {
        SoundBase.Instance.StopBGM();
        m_firstBGMPlay = true;
    }

    public void PauseAllSounds()
    {
        SoundBase.Instance.PauseAllSounds();
    }

    public void ResumeAllSounds()
    {
        SoundBase.Instance.ResumeAllSounds();
    }

    public void ClearAllSounds()
    {
        SoundBase.Instance.ClearAllSounds();
    }

    /// <summary>
    /// Also sets the current BGM volume directly: BGM_MAX_VOLUME when on, 0 when off.
    /// </summary>
    public void ToggleBGMOnOff(bool toggle)
    {
        m_toggleBGM = toggle;
        SoundBase.Instance.ToggleBGM(m_toggleBGM);
    }

    public void ToggleSound(bool toggle)
    {
        m_toggleSoundEffects = toggle;
        SoundBase.Instance.ToggleSoundEffects(m_toggleSoundEffects);
    }

    /// <summary>
    /// There is no range check, so a value outside 0 to 21 throws IndexOutOfRangeException.
    /// </summary>
    public SoundFile SoundNameToSoundID(GameSoundName soundName)
    {
        return m_soundArray[(int)soundName];
    }

    /// <summary>
    /// Setting CurBGM to another name makes the next PlayBGM of the current track create it again.
    /// </summary>
    public GameSoundName PrevBGM
    {
        get
        {
            return m_prevBGM;
        }
        set
        {
            m_prevBGM = value;
        }
    }

    public GameSoundName CurBGM
    {
        get
        {
            return m_curBGM;
        }
        set
        {
            m_curBGM = value;
        }
    }

    public bool ToggleBGM
    {
        get
        {
            return m_toggleBGM;
        }
    }

    public bool ToggleSounds
    {
        get
        {
            return m_toggleSoundEffects;
        }
    }

    public bool IsInitialized
    {
        get
        {
            return SoundBase.Instance.IsInitialized;
        }
    }

    public GameObject BGMGameObject
    {
        get
        {
            return SoundBase.Instance.BGMGameObject;
        }
    }
}
