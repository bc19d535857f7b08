/*
 * Shows an animated splash for two seconds, then replaces itself with the title scene. Initialize
 * loads the sprite frames, the splash prefab and the sound manager reference. The first Update
 * builds the splash, fits it to the screen and instantiates the menu and body-part prefabs. Later
 * Updates cycle the Cubey child's frames and count time. The prefab copies are destroyed just
 * before the switch to the title scene.
 */
using UnityEngine;

public class SplashScene : Scene
{
	private const string CUBEY_SPRITE_PATH = "Graphics/SplashScreen/Source/splash_cubey";
	private const string SPLASH_PREFAB_PATH = "Graphics/SplashScreen/SplashScreenLandscape";
	private const string CUBEY_NAME = "Cubey";
	private const string BACKGROUND_NAME = "BackGround";
	/// <summary>
	/// Two seconds on screen; the Cubey frame changes every 0.1 s across 4 frames, so one full loop
	/// takes 0.4 s.
	/// </summary>
	private const float LOAD_TIME = 2.0f;
	private const float SEC_PER_FRAMES = 0.1f;
	private const int FRAMES = 4;

    // image pregenerate adjust
	private const string TITLE_SCREEN_PATH = "Graphics/Menu/TitleScreen/TitleScreen";
	private const string LEVEL_SELECT_SCREEN = "Graphics/Menu/Body/LevelSelectScreen";
	private const string HEAD_PATH = "InGame/Body part prefabs/HEAD";
	private const string TORSO_PATH = "InGame/Body part prefabs/TORSO";
	private const string LEFT_ARM_PATH = "InGame/Body part prefabs/LEFT_ARM";
	private const string RIGHT_ARM_PATH = "InGame/Body part prefabs/RIGHT_ARM";
	private const string LEFT_LEG_PATH = "InGame/Body part prefabs/LEFT_LEG";
	private const string RIGHT_LEG_PATH = "InGame/Body part prefabs/RIGHT_LEG";

	enum State
	{
		NONE,
		INITIALIZED,
		RUN,
		END
	}
	
	private State m_state = State.NONE;
	
	private Sprite[] m_arrSplashSprite = null;
	
	private GameSoundManager m_soundManager = null;
	
	private GameObject m_splashPrefab = null;
	private GameObject m_splashObj = null;
	
	private SpriteRenderer m_splashRenderer = null;
	
	private float m_time = 0.0f;
	private float m_frameTime = 0.0f;
	private int m_frameIndex = 0;
	
	// Prefab collection
	private GameObject[] m_prefabList;
	private bool m_bHasInstantiate = false;
	
	public override bool IsInitialized
	{
		get
		{
			return m_state != State.NONE;
		}
	}
	
	public override void Initialize()
	{
		// Each load runs only while its field is empty, so a second Initialize reuses what was
		// already loaded.
		if(m_arrSplashSprite == null)
		{
			m_arrSplashSprite = Resources.LoadAll<Sprite>(CUBEY_SPRITE_PATH);
		}
		
		if(m_splashPrefab == null)
		{
			m_splashPrefab = Resources.Load<GameObject>(SPLASH_PREFAB_PATH);
		}
		
		if(m_soundManager == null)
		{
			m_soundManager = Main.Instance.SoundManager;
		}
		
		m_state = State.INITIALIZED;
	}
	
	public override void OnExit()
	{
		// Only the splash object is destroyed here; the prefab copies are destroyed in
		// AnimateSplashScreen before the switch.
		ResourceLib.SafeDestroy(ref m_splashObj);
	}

	// Create Assets
	private void CreateAssets()
	{
		if(m_splashPrefab != null)
		{
			m_splashObj = Object.Instantiate(m_splashPrefab) as GameObject;
			
			if(m_splashObj != null)
			{
				// Screens narrower than 3:2, such as 4:3 (about 1.33), get the splash at 90
				// percent scale.
				if(Main.Instance.CameraAspectRatio < 1.5f)
				{
					Vector3 splashScale = m_splashObj.transform.localScale;
					splashScale *= 0.9f;
					m_splashObj.transform.localScale = splashScale;
				}
				
				GameObject backgroundObj = m_splashObj.transform.FindChild(BACKGROUND_NAME).gameObject;
				
				// Viewport x 0 and 1 along the bottom edge, at the camera's distance from the z=0
				// plane, give the world-space width visible on screen.
				Vector3 minWorld = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z));
				Vector3 maxWorld = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, -Camera.main.transform.position.z));
				
				float bgWidth = backgroundObj.renderer.bounds.extents.x * 2;
				float screenWidth = (maxWorld - minWorld).x;
				
				// The background only grows. Example: a 10-unit background under a 12-unit view is
				// scaled by 1.2, and a wider one is left as is.
				if(bgWidth < screenWidth)
				{
					backgroundObj.transform.localScale *= screenWidth / bgWidth;
				}
				
				Transform tfCubey = m_splashObj.transform.FindChild(CUBEY_NAME);
				
				if(tfCubey != null)
				{
					m_splashRenderer = tfCubey.renderer as SpriteRenderer;
				}
			}
			
			_InitialInstantiate();
		}
		
		m_time = 0.0f;
		// RUN is set even when the splash prefab failed to load, so the timer still leads to the
		// title scene.
		m_state = State.RUN;
	}
	
	public override void Update(float deltaTime)
	{
		switch(m_state)
		{
			case State.INITIALIZED :
			{
				CreateAssets();
				break;
			}
			
			case State.RUN :
			{
				AnimateSplashScreen(deltaTime);
				break;
			}
		}
	}
	
	private void _InitialInstantiate()
	{
		if (m_bHasInstantiate == false) 
		{
			// Eight slots, one for each path. A path that fails to load leaves its slot null.
			m_prefabList = new GameObject[8];
			m_prefabList[0] = _InstantiatePrefab (TITLE_SCREEN_PATH);
			m_prefabList[1] = _InstantiatePrefab (LEVEL_SELECT_SCREEN);
			m_prefabList[2] = _InstantiatePrefab (HEAD_PATH);
			m_prefabList[3] = _InstantiatePrefab (TORSO_PATH);
			m_prefabList[4] = _InstantiatePrefab (LEFT_ARM_PATH);
			m_prefabList[5] = _InstantiatePrefab (RIGHT_ARM_PATH);
			m_prefabList[6] = _InstantiatePrefab (LEFT_LEG_PATH);
			m_prefabList[7] = _InstantiatePrefab (RIGHT_LEG_PATH);
		}
	}

	private void _DestroyAllPrefabs()
	{
		for (int i = 0; i < m_prefabList.Length; i++) 
		{
			ResourceLib.SafeDestroy(ref m_prefabList[i]);
			m_prefabList[i] = null;
		}
	}

	private GameObject _InstantiatePrefab(string path)
	{
		// Returns null when the path does not load as a GameObject.
		GameObject prefab = Resources.Load(path) as GameObject;

		if(prefab != null)
		{
			return Object.Instantiate(prefab) as GameObject;
		}
		
		return null;
	}
	
	// Splash Screen Animation
	private void AnimateSplashScreen(float deltaTime)
	{
		m_time += deltaTime;
		m_frameTime += deltaTime;
		
		// Time counts from CreateAssets, not from Initialize. The rest of this method still runs
		// in the switching frame, so the sprite may advance once more.
		if(m_time >= LOAD_TIME)
		{
			_DestroyAllPrefabs();
			
			SceneManager manager = SceneManager.Instance;
			
			if(manager != null)
			{
				manager.ReplaceCurrentScene(new TitleScene());
			}
		}
		
		if(m_splashRenderer != null && m_arrSplashSprite != null && m_frameTime >= SEC_PER_FRAMES)
		{	
			// Reset to zero instead of reduced by the interval, so each frame lasts at least 0.1
			// s.
			m_frameTime = 0.0f;
			// Needs at least FRAMES sprites loaded. Example: index 3 wraps to 0, so frames play 1,
			// 2, 3, 0, 1, and the prefab's own sprite shows until the first change.
			m_frameIndex = (m_frameIndex + 1) % FRAMES;
			m_splashRenderer.sprite = m_arrSplashSprite[m_frameIndex];
		}
	}
}
