/*
 * Hosts all game audio as a scene singleton. It loads one prefab per SoundFile from Resources,
 * instantiates effect objects into a tracked list, and keeps a single BGM object outside that
 * list. InitializePrefabs must run before any Create call, and the prefab array index is the
 * caller's GameSoundName value. Each created object gets an InGameSoundObject that plays it and
 * later asks DestroySoundObject to remove it. Pause, resume, toggle and clear calls walk the list,
 * and the BGM is handled through its own methods.
 */
using System.Collections.Generic;
using UnityEngine;



public class SoundBase : MonoBehaviour
{
    public enum SoundPlayMode
    {
        BGM,
        ONESHOT,
        LOOP
    }

    public enum SoundType
    {
        BGM,
        PLAYER,
        ENVIRONMENT,
        SFX
    }

    private const string AUDIO_PREFAB_PATH = "Audio/Prefab/";

    /// <summary>
    /// BGM starts at 0.5 and InGameSoundObject fades it up to BGM_MAX_VOLUME; effects start at 0.9
    /// and are not faded in.
    /// </summary>
    private const float BGM_INITIAL_VOLUME = 0.5f;
    private const float SFX_INITIAL_VOLUME = 0.9f;
    public const float BGM_MAX_VOLUME = 0.6f;

    private static SoundBase s_soundSystem = null;

    private GameObject m_bgm;

    private bool m_bIsInitialized;

    private GameObject[] m_audioPrefabs;

    /// <summary>
    /// Indexed by the SoundType value (BGM 0, PLAYER 1, ENVIRONMENT 2, SFX 3), so its order must
    /// match that enum. The sound index is zero-padded to three digits.
    /// </summary>
    private string[] m_categoryConvention =
    {
		//BGM Audio Files
		"bg{0:d3}",

		//Player Audio Files
		"ch{0:d3}",

		//Environment Audio Files
		"en{0:d3}",

		//SFX Audio Files
		"se{0:d3}"
    };

    private List<GameObject> m_soundObjectList = new List<GameObject>();

    public static SoundBase Instance
    {
        get
        {
            return s_soundSystem;
        }
    }

    /// <summary>
    /// With no duplicate check, the last SoundBase to wake becomes Instance.
    /// </summary>
    void Awake()
    {
        s_soundSystem = this;
    }

    void OnApplicationQuit()
    {
        for (int i = 0; i < m_soundObjectList.Count; ++i)
        {
            Destroy(m_soundObjectList[i]);
            m_soundObjectList[i] = null;
        }

        for (int i = 0; m_audioPrefabs != null && i < m_audioPrefabs.Length; ++i)
        {
            m_audioPrefabs[i] = null;
        }

        m_soundObjectList.Clear();
        m_soundObjectList = null;
        m_audioPrefabs = null;

        if (m_bgm != null)
        {
            Destroy(m_bgm);
            m_bgm = null;
        }
    }

    /// <summary>
    /// Example: SoundFile(3, 4) formats "se{0:d3}" into "se004". A type outside 0 to 3 throws
    /// IndexOutOfRangeException.
    /// </summary>
    string _SoundIdToPrefabName(SoundFile soundID)
    {
        int soundType = soundID.SoundType;
        int soundIndex = soundID.SoundIndex;

        return string.Format(m_categoryConvention[soundType], soundIndex);
    }

    /// <summary>
    /// Logs and returns null for a missing prefab. That null stays in the array, so later Create
    /// calls for that index warn instead of playing.
    /// </summary>
    GameObject _LoadPrefab(string prefabName)
    {
        if (Resources.Load(AUDIO_PREFAB_PATH + prefabName) as GameObject != null)
        {
            return Resources.Load(AUDIO_PREFAB_PATH + prefabName) as GameObject;
        }
        else
        {
            Debug.LogError("Audio prefab with the name of " + prefabName + " doesn't exists.");
            return null;
        }
    }

    /// <summary>
    /// Rebuilds the array on each call and marks the system initialized even if some prefabs failed
    /// to load.
    /// </summary>
    public void InitializePrefabs(SoundFile[] soundArray)
    {
        m_audioPrefabs = new GameObject[soundArray.Length];
        for (int i = 0; i < soundArray.Length; ++i)
        {
            string prefabName = _SoundIdToPrefabName(soundArray[i]);
            m_audioPrefabs[i] = _LoadPrefab(prefabName);
        }

        m_bIsInitialized = true;
    }

    /// <summary>
    /// Volume is set before InitSoundObject so that method captures it as the starting volume: 0.9
    /// with effects on, 0 with them off. An index outside the prefab array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public InGameSoundObject CreateSoundObject(int audioPrefabIndex, SoundPlayMode playType, float timeToStart)
    {
        GameObject audioPrefab = m_audioPrefabs[audioPrefabIndex];
        if (audioPrefab != null)
        {
            //Create Gameobject variable to contain the instantiated object, then add all the needed components
            GameObject newInstance = Instantiate(audioPrefab) as GameObject;

            if (newInstance.GetComponent<AudioSource>() != null)
            {
                if (Main.Instance.SoundManager.ToggleSounds)
                {
                    newInstance.GetComponent<AudioSource>().volume = SFX_INITIAL_VOLUME;
                }
                else
                {
                    newInstance.GetComponent<AudioSource>().volume = 0f;
                }
            }

            newInstance.AddComponent<InGameSoundObject>().InitSoundObject(audioPrefab, playType, timeToStart);
            m_soundObjectList.Add(newInstance);

            return newInstance.GetComponent<InGameSoundObject>();
        }
        else
        {
            Debug.LogWarning("Audio prefab does not exist, you may have inputted the wrong index in GameSoundManager script");
            return null;
        }
    }

    public GameObject CreateBgmObject(int audioPrefabIndex, SoundPlayMode playType, float timeToStart, bool isLooping)
    {
        GameObject audioPrefab = m_audioPrefabs[audioPrefabIndex];
        if (audioPrefab != null)
        {
            // Only one BGM exists at a time: the previous one is destroyed at once, which cuts
            // short any fade-out in progress.
            if (m_bgm != null)
            {
                Destroy(m_bgm);
                m_bgm = null;
            }

            //Create Gameobject variable to contain the instantiated object, then add all the needed components
            m_bgm = Instantiate(audioPrefab) as GameObject;

            if (m_bgm.GetComponent<AudioSource>() != null)
            {
                if (Main.Instance.SoundManager.ToggleBGM)
                {
                    m_bgm.GetComponent<AudioSource>().volume = BGM_INITIAL_VOLUME;
                }
                else
                {
                    m_bgm.GetComponent<AudioSource>().volume = 0f;
                }
            }

            // BGMIsLoop is set before InitSoundObject so the looping choice is in place before the
            // first Update starts playback.
            m_bgm.AddComponent<InGameSoundObject>().BGMIsLoop = isLooping;
            m_bgm.GetComponent<InGameSoundObject>().InitSoundObject(audioPrefab, playType, timeToStart);
        }
        else
        {
            Debug.LogWarning("Audio prefab does not exist");
        }

        // If the prefab is missing, the previous BGM object is returned unchanged.
        return m_bgm;
    }

    /// <summary>
    /// Starts the fade-out. The BGM object later destroys itself, after which m_bgm compares equal
    /// to null under Unity's destroyed-object check.
    /// </summary>
    public void StopBGM()
    {
        if (m_bgm != null)
        {
            m_bgm.GetComponent<InGameSoundObject>().StopSound();
        }
        else
        {
            Debug.LogWarning("There's currently no BGM playing");
        }
    }

    public void PauseBGM()
    {
        if (m_bgm != null)
        {
            m_bgm.GetComponent<InGameSoundObject>().PauseSound();
        }
        else
        {
            Debug.LogWarning("There's currently no BGM playing");
        }
    }

    public void ResumeBGM()
    {
        if (m_bgm != null)
        {
            m_bgm.GetComponent<InGameSoundObject>().ResumeSound();
        }
        else
        {
            Debug.LogWarning("There's currently no BGM playing");
        }
    }

    /// <summary>
    /// The BGM is not in the list, so it is paused separately.
    /// </summary>
    public void PauseAllSounds()
    {
        foreach (GameObject soundObject in m_soundObjectList)
        {
            soundObject.GetComponent<InGameSoundObject>().PauseSound();
        }
        PauseBGM();
    }

    public void ResumeAllSounds()
    {
        foreach (GameObject soundObject in m_soundObjectList)
        {
            soundObject.GetComponent<InGameSoundObject>().ResumeSound();
        }
        ResumeBGM();
    }

    /// <summary>
    /// Turning BGM on jumps straight to BGM_MAX_VOLUME rather than the initial 0.5.
    /// </summary>
    public void ToggleBGM(bool state)
    {
        if (m_bgm != null)
        {
            if (state)
            {
                m_bgm.GetComponent<AudioSource>().volume = BGM_MAX_VOLUME;
            }
            else
            {
                m_bgm.GetComponent<AudioSource>().volume = 0f;
            }
        }
    }

    /// <summary>
    /// Only objects already in the list change; new ones read the toggle when they are created.
    /// </summary>
    public void ToggleSoundEffects(bool state)
    {
        foreach (GameObject soundObject in m_soundObjectList)
        {
            if (state)
            {
                soundObject.GetComponent<AudioSource>().volume = SFX_INITIAL_VOLUME;
            }
            else
            {
                soundObject.GetComponent<AudioSource>().volume = 0f;
            }
        }
    }

    /// <summary>
    /// Destroys effects at once, with no fade. The BGM object is not in the list and keeps playing.
    /// </summary>
    public void ClearAllSounds()
    {
        foreach (GameObject soundObject in m_soundObjectList)
        {
            Destroy(soundObject);
        }

        m_soundObjectList.Clear();
    }

    /// <summary>
    /// InGameSoundObject calls this when a sound finishes. The BGM object is not in the list, so
    /// Remove finds nothing for it before Destroy.
    /// </summary>
    public void DestroySoundObject(GameObject soundObjectToDestroy)
    {
        m_soundObjectList.Remove(soundObjectToDestroy);
        Destroy(soundObjectToDestroy);
    }

    public bool IsInitialized
    {
        get
        {
            return m_bIsInitialized;
        }
    }

    public GameObject BGMGameObject
    {
        get
        {
            return m_bgm;
        }
    }
}

/// <summary>
/// Pairs a SoundType value, which selects the name pattern, with the number formatted into that
/// pattern.
/// </summary>
public class SoundFile
{
    private int m_soundIndex;
    private int m_soundTypeID;

    public SoundFile(int soundType, int soundIndex)
    {
        m_soundTypeID = soundType;
        m_soundIndex = soundIndex;
    }

    public int SoundType
    {
        get
        {
            return m_soundTypeID;
        }
    }

    public int SoundIndex
    {
        get
        {
            return m_soundIndex;
        }
    }
}
