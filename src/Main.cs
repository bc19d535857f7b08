/*
 * Boots the game and drives it each frame through a small state machine. The first Update after
 * Start creates the managers in a fixed order. Following Updates wait until each required manager
 * exists and the sound manager reports it is initialized. Then the splash scene goes to the scene
 * manager, and every later frame is passed to the scene manager's Update. Most managers are built
 * by ResourceLib.CreateManager under a fixed object name; their components are kept here and
 * exposed through properties on the static Instance. CreateManager<T> lets other code rebuild one
 * manager by type.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
	private const int TARGET_FRAME_RATE = 60;

    private const string AD_MANAGER_NAME = "AdManager";
    private const string SFX_MANAGER_NAME = "SfxManager";
	private const string UI_MANAGER_NAME = "UIManager";
	private const string SOUND_BASE_NAME = "SoundBase";
	private const string DATA_MANAGER_NAME = "DataManager";
	private const string FACEBOOK_MANAGER_NAME = "FacebookManager";
	private const string SOCIAL_MANAGER_NAME = "SocialManager";
	private const string ACHIEVEMENT_TRACKER_NAME = "AchievementTracker";
	private const string LEVEL_MANAGER_NAME = "LevelManager";
	private const string TUTORIAL_MANAGER_NAME = "TutorialManager";

	private const float FRAME_CHECK_INTERVAL = 1.0f;

	/// <summary>
	/// NONE until Start, INIT for the creation frame, WAIT_INIT while dependencies are checked, and
	/// RUNNING once the splash scene is set.
	/// </summary>
	enum State
	{
		NONE,
		INIT,
		WAIT_INIT,
		RUNNING
	}

	private State m_state = State.NONE;

	/// <summary>
	/// Long side over short side of the screen, so at least 1 for any non-empty screen. Example:
	/// 1136x640 gives 1.775.
	/// </summary>
	private float m_aspectRatio = 0.0f;                       

    // SFX
    private GameObject m_adManagerObj = null;
    private AdManager m_adManager = null;
    private SFXManager m_sfxManager = null;
    private GameObject m_sfxManagerObj = null;

	// UI Manager
	private UIManager m_uiManager = null;
	private GameObject m_uiManagerObj = null;
	
	// Sound Base
	private GameSoundManager m_soundManager = null;
	private SoundBase m_soundBase = null;
	private GameObject m_soundBaseObj = null;
	
	private SceneManager m_sceneManager = null;
	private InputHandler m_inputHandler = null;

	// Data Manager
	private GameObject m_dataManagerObj = null;
	private DataManager m_dataManager = null;
	
	// FaceBook
	private GameObject m_facebookManagerObj = null;
	private FacebookManager m_facebookManager = null;
	
	// Social Native
	private GameObject m_socialManagerObj = null;
	private SocialManager m_socialManager = null;
	
	// Achievement Tracker
	private GameObject m_achievementTrackerObj = null;
	private AchievementTracker m_achievementTracker = null;
	
	// LevelManager
	private GameObject m_levelManagerObj = null;
	private LevelManager m_levelManager = null;
	
	// TutorialManager
	private GameObject m_tutorialManagerObj = null;
	private TutorialManager m_tutorialManager = null;
	// Frame Rate
	private int m_frameCount = 0;
	private float m_timeCount = 0.0f;
	private float m_aveFPS = 0.0f;
	private int m_frameFreq = 30;

	/// <summary>
	/// Set in Awake, so other components can reach Main once this object has woken; cleared in
	/// OnDestroy.
	/// </summary>
	private static Main s_instance = null;
	public static Main Instance { get { return s_instance; } }

	// Use this for initialization
	void Start()
	{
		// Creation waits for the first Update rather than running here, so objects in the loaded
		// scene have already woken and started.
		m_state = State.INIT;
	}

	// Update is called once per frame
	void Update()
	{
		float deltaTime = Time.deltaTime;

		switch(m_state)
		{
		case State.INIT :
			_Initialize();
			break;
		case State.WAIT_INIT :
			_WaitInitialize();
			break;
		case State.RUNNING :
			_Update(deltaTime);
			break;
		}
	}

	#region [Monobehaviour Function]
	void Awake()
	{
		s_instance = this;
	}
	
	void OnDestroy()
	{
		s_instance = null;
	}
	#endregion

	private void _Initialize()
	{
		Application.targetFrameRate = TARGET_FRAME_RATE;
		
		// Read before forcing landscape, so the longer side is taken as the width even on a device
		// held upright.
		m_aspectRatio = (float)Mathf.Max(Screen.width, Screen.height) / (float)Mathf.Min(Screen.width, Screen.height);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// Managers initialize in the order they are created here. DataManager has loaded its data
		// before any later manager's Initialize runs.
		_CreateDataManager();
		
		_CreateSoundManager();
		_CreateUIManager();
		
		_CreateSfxManager();
		_CreateAdManager();
		
		_CreateSceneManager();
		_CreateInputHandler();

		_CreateFacebookManager();
		_CreateSocialManager();
		_CreateAchievementTracker();
		_CreateLevelManager();
		_CreateTutorialManager();

		// All creation happens in this one frame. If a manager fails to appear, WAIT_INIT keeps
		// re-checking and logging every frame and the game never starts.
		m_state = State.WAIT_INIT;
	}
	
	private void _WaitInitialize()
	{
		// Checks run in order and stop at the first missing piece, so at most one message is
		// logged per frame. UIManager, AdManager and SocialManager are not checked.
		if(m_dataManager == null)
		{
			Debug.Log("Data Error");
			return;
		}

		if(m_soundBase == null)
		{
			Debug.Log("Sound Base Error");
			return;
		}
		
		if(m_soundManager == null)
		{
			Debug.Log("Sound Error");
			return;
		}

		// The only check that can pass later on its own; the other checks test objects made once
		// in _Initialize.
		if(m_soundManager.IsInitialized == false)
		{
			Debug.Log("Sound Manager is initializing");
			return;
		}

        // SFXManager counts as missing only when its object was created without the component; a
        // missing object passes this check.
        if (m_sfxManagerObj != null && m_sfxManager == null)
		{
			Debug.Log("Ad Error");
			return;
		}
		
		if(m_sceneManager == null)
		{
			Debug.Log("Scene Error");
			return;
		}
		
		if(m_inputHandler == null)
		{
			Debug.Log("Input Error");
            return;
		}

        if (m_facebookManager == null)
        {
            Debug.Log("Facebook Error");
            return;
        }
		
		if(m_achievementTracker == null)
		{
			Debug.Log("Tracker Error");
			return;
		}

		if(m_levelManager == null)
		{
			Debug.Log("LevelManager Error");
			return;
		}

		if(m_tutorialManager == null)
		{
			Debug.Log("TutorialManager Error");
			return;
		}
		// The splash scene is handed over only after every check passes, so it can read
		// Main.Instance.SoundManager and CameraAspectRatio.
		m_sceneManager.SetCurrentSceneChild(new SplashScene());
		m_state = State.RUNNING;
	}
	
	private void _Update(float deltaTime)
	{
		_UpdateSceneManager(deltaTime);
	}

	private void _CreateAdManager()
	{
        // The component is fetched and initialized only when ResourceLib.CreateManager returns
        // true and has filled the object by reference; otherwise the fields stay as they were. The
        // other create methods follow the same pattern.
        if (ResourceLib.CreateManager<AdManager>(ref m_adManagerObj, AD_MANAGER_NAME))
        {
            m_adManager = m_adManagerObj.GetComponent<AdManager>();
            m_adManager.Initialize();
        }
    }

	private void _CreateSfxManager()
	{	
		if (ResourceLib.CreateManager<SFXManager>(ref m_sfxManagerObj, SFX_MANAGER_NAME))
		{
			m_sfxManager = m_sfxManagerObj.GetComponent<SFXManager>();
			m_sfxManager.Reset();
		}
	}
	
	// UI Manager
	private void _CreateUIManager()
	{
		if(ResourceLib.CreateManager<UIManager>(ref m_uiManagerObj, UI_MANAGER_NAME))
		{
			m_uiManager = m_uiManagerObj.GetComponent<UIManager>();
		}
	}
	
	// Sound
	private void _CreateSoundManager()
    {
        if (ResourceLib.CreateManager<SoundBase>(ref m_soundBaseObj, SOUND_BASE_NAME))
        {
            m_soundBase = m_soundBaseObj.GetComponent<SoundBase>();
        }
		
		// GameSoundManager is a plain object, not a component, and is made only once.
		// _WaitInitialize waits for its IsInitialized.
		if(m_soundManager == null)
		{
			m_soundManager = new GameSoundManager();
			m_soundManager.Initialize();
		}
    }

	private void _CreateSceneManager()
	{
		// The field only caches SceneManager.Instance after CreateInstance.
		SceneManager.CreateInstance();

		m_sceneManager = SceneManager.Instance;
	}
	
	private void _UpdateSceneManager(float deltaTime)
	{
		if(m_sceneManager != null)
		{
			m_sceneManager.Update(deltaTime);
		}
	}

	private void _CreateInputHandler()
	{
		// Added to this Main object itself, so its Update runs alongside this one.
		m_inputHandler = gameObject.AddComponent<InputHandler>();
	}

	// Data
	private void _CreateDataManager()
	{
		if(ResourceLib.CreateManager<DataManager>(ref m_dataManagerObj, DATA_MANAGER_NAME))
		{
			m_dataManager = m_dataManagerObj.GetComponent<DataManager>();
			m_dataManager.Initialize();
			m_dataManager.Load();
		}
	}

	// Facebook
	private void _CreateFacebookManager()
	{
		// Returns early when a FacebookManager is already held, so CreateManager<FacebookManager>
		// does not build a second one.
		if(m_facebookManager != null)
		{
			return;
		}
		
		if(ResourceLib.CreateManager<FacebookManager>(ref m_facebookManagerObj, FACEBOOK_MANAGER_NAME))
		{
			m_facebookManager = m_facebookManagerObj.GetComponent<FacebookManager>();
			m_facebookManager.Initialize();
		}
	}	
	
	// Social Native
	private void _CreateSocialManager()
	{
		if(m_socialManager != null)
		{
			return;
		}
		
		if(ResourceLib.CreateManager<SocialManager>(ref m_socialManagerObj, SOCIAL_MANAGER_NAME))
		{
			m_socialManager = m_socialManagerObj.GetComponent<SocialManager>();
			// Authentication starts as soon as the social manager exists.
			m_socialManager.Authenticate();
		}
	}
	
	// Achievement Tracker
	private void _CreateAchievementTracker()
	{
		if(m_achievementTracker != null)
		{
			return;
		}
		
		if(ResourceLib.CreateManager<AchievementTracker>(ref m_achievementTrackerObj, ACHIEVEMENT_TRACKER_NAME))
		{
			m_achievementTracker = m_achievementTrackerObj.GetComponent<AchievementTracker>();
		}
	}

	// Level Manager
	private void _CreateLevelManager()
	{
		if(m_levelManager != null)
		{
			return;
		}
		
		if(ResourceLib.CreateManager<LevelManager>(ref m_levelManagerObj, LEVEL_MANAGER_NAME))
		{
			m_levelManager = m_levelManagerObj.GetComponent<LevelManager>();
			m_levelManager.Initialize();
		}
	}

	// Tutorial Manager
	private void _CreateTutorialManager()
	{
		if(m_tutorialManager != null)
		{
			return;
		}
		
		if(ResourceLib.CreateManager<TutorialManager>(ref m_tutorialManagerObj, TUTORIAL_MANAGER_NAME))
		{
			m_tutorialManager = m_tutorialManagerObj.GetComponent<TutorialManager>();
			m_tutorialManager.Initialize();
		}
	}

	// Destroy Functions
	private void _DestroyDataManager()
	{
		// The destroy helpers release their object through ResourceLib.SafeDestroy by reference,
		// and most also clear the cached component.
		ResourceLib.SafeDestroy(ref m_dataManagerObj);
		m_dataManager = null;
	}

	private void _DestroyAdManager()
    {
        ResourceLib.SafeDestroy(ref m_adManagerObj);
        m_adManager = null;
    }

	private void _DestroyFaceBookManager()
	{
		ResourceLib.SafeDestroy(ref m_facebookManagerObj);
		m_facebookManager = null;
	}

	private void _DestroySceneManager()
	{
		// SceneManager goes through SafeDispose rather than SafeDestroy.
		ResourceLib.SafeDispose<SceneManager>(ref m_sceneManager);
		m_sceneManager = null;
	}

	private void _DestroySFXManager()
	{
		ResourceLib.SafeDestroy(ref m_sfxManagerObj);
		m_sfxManager = null;
	}

	private void _DestroySoundManager()
	{
		// GameSoundManager has no object to destroy, so dropping the reference is all this does.
		m_soundManager = null;
	}
	
	private void _DestroySoundBase()
	{
		ResourceLib.SafeDestroy(ref m_soundBaseObj);
		m_soundBase = null;
	}

	private void _DestroyLevelManager()
	{
		ResourceLib.SafeDestroy(ref m_levelManagerObj);
	}

	private void _DestroyTutorialManager()
	{
		ResourceLib.SafeDestroy(ref m_tutorialManagerObj);
		m_tutorialManager = null;
	}
	
	private void _DestroyUIManager()
	{
		ResourceLib.SafeDestroy(ref m_uiManagerObj);
	}

	private void _DestroyAchievementTracker()
	{
		ResourceLib.SafeDestroy(ref m_achievementTrackerObj);
		m_achievementTracker = null;
	}

	/// <summary>
	/// Counts frames in one-second windows and averages each window's rate with the previous
	/// average. Example: from 0, a 60-frame window gives 30 and the next gives 45. Subtracting the
	/// interval instead of zeroing carries the overshoot into the next window. A zero deltaTime
	/// frame is not counted.
	/// </summary>
	private void _CheckFPS(float deltaTime)
	{
		if(deltaTime > 0.0f)
		{
			m_frameCount++;
			m_timeCount += deltaTime;
			
			if(m_timeCount >= FRAME_CHECK_INTERVAL)
			{
				float nowFPS = m_frameCount / FRAME_CHECK_INTERVAL;
				m_aveFPS = (m_aveFPS + nowFPS) * 0.5F;
				
				m_frameCount = 0;
				m_timeCount -= FRAME_CHECK_INTERVAL;
			}
		}
	}
	
	/// <summary>
	/// Dispatches on the type argument to the matching create method; a type not listed does
	/// nothing. The Facebook, level and tutorial paths return early when their component is already
	/// held, while the others always go on to ResourceLib or AddComponent. GameSoundManager also
	/// rebuilds SoundBase, since both come from _CreateSoundManager.
	/// </summary>
	public void CreateManager<T>()
	{
		if(typeof(T) == typeof(FacebookManager))
		{
			_CreateFacebookManager();
		}
		else if(typeof(T) == typeof(AdManager))
		{
			_CreateAdManager();
		}
		else if(typeof(T) == typeof(DataManager))
		{
			_CreateDataManager();
		}

		else if(typeof(T) == typeof(InputHandler))
		{
            _CreateInputHandler();
		}

		else if(typeof(T) == typeof(SceneManager))
		{
            _CreateSceneManager();
        }

        else if(typeof(T) == typeof(SFXManager))
        {
            _CreateSfxManager();
        }
		
        else if(typeof(T) == typeof(GameSoundManager))
		{
            _CreateSoundManager();
        }
		
		else if(typeof(T) == typeof(UIManager))
		{
			_CreateUIManager();
		}
		else if(typeof(T) == typeof(LevelManager))
		{
			_CreateLevelManager();
		}
		else if(typeof(T) == typeof(TutorialManager))
		{
			_CreateTutorialManager();
		}
	}
	
	public SFXManager SfxManager { get { return m_sfxManager; } }
	public AdManager AdManager { get { return m_adManager; } }
	public GameSoundManager SoundManager { get { return m_soundManager; } }
	public SoundBase SoundBase { get { return m_soundBase; } }
	public TutorialManager TutorialManager { get { return m_tutorialManager; } }
	public DataManager DataManager { get { return m_dataManager; } }
	public LevelManager LevelManager { get {return m_levelManager; } }
	/// <summary>
	/// Taken at start-up before landscape is forced; SplashScene shrinks its art when it is under
	/// 1.5.
	/// </summary>
	public float CameraAspectRatio { get { return m_aspectRatio; } }
}
