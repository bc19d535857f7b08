/*
 * Runs the player side of a level: it builds the HUD from a prefab, turns HUD sprites into
 * TapButtons (cell selection, pause menu, sound toggles, panel toggle, spawn points), tracks the
 * ATP resource count, and spawns white blood cells where the player taps. After every cell
 * creation or destruction it checks for a win or loss, which can record the level result and leave
 * the scene. Awake publishes the singleton; Initialize must run next, then InitializeMap, because
 * spawn points are found under the HUD that Initialize creates. After that an outside caller
 * drives UpdateScript (zoom, camera, panel slide, fade, gauge) and UpdateButtons (button polling,
 * Escape) each frame with a deltaTime. Most state lives in fields shared across these paths, such
 * as m_currentCellType, m_isZoomed and m_isPanelShown.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour only for Awake; every other entry point is a public method that others call,
/// passing a deltaTime.
/// </summary>
public class PlayerManager : MonoBehaviour {

#region Member Variables
    
    //SINGLETON
    private static PlayerManager s_headsUpDisplay = null;
    /// <summary>
    /// Returns whichever PlayerManager ran Awake most recently; it stays null until one has.
    /// </summary>
    public static PlayerManager Instance {
        get { return s_headsUpDisplay; }
    }
	private const float HALF_HEIGHT = 3.9005f;
	private const float HALF_WIDTH = 0.57f;

    /// <summary>
    /// Resource paths in this block go to Resources.Load, so they are relative to a Resources
    /// folder and have no file extension.
    /// </summary>
    private const string CELL_PREFAB_PATH = "InGame/Cell";

    //STORE ALL SPRITE TYPES A CELL CAN HAVE
    private const string NEUTRO_SPRITE_PATH = "Graphics/Game/Character/NEUTRO";
    private const string EOS_SPRITE_PATH = "Graphics/Game/Character/EOS";
    private const string BASO_SPRITE_PATH = "Graphics/Game/Character/BASO";
    private const string LYMPHO_SPRITE_PATH = "Graphics/Game/Character/LYMPHO";
    private const string MONO_SPRITE_PATH = "Graphics/Game/Character/MONO";

    //PAUSE CONSTANTS
    private const string PAUSE_PREFAB_PATH = "Graphics/Menu/Pause/PauseScreen";
    /// <summary>
    /// Names of children under the instantiated pause prefab, looked up with FindChild instead of
    /// loaded from Resources.
    /// </summary>
    private const string PAUSE_SCREEN_PATH = "PauseObjects";
    private const string RESUME_BUTTON_PATH = "ResumeButton";
    private const string HOME_BUTTON_PATH = "HomeButton";

    //BGM CONSTANTS
    private const string BGM_BUTTON_PATH = "BGMButton";
    /// <summary>
    /// These sprites are swapped onto the BGM button renderer whenever its muted state changes.
    /// </summary>
    private const string BGM_OFF_SPRITE_PATH = "Graphics/Menu/Pause/UI_Pause_SFX_OFF";
    private const string BGM_ON_SPRITE_PATH = "Graphics/Menu/Pause/UI_Pause_SFX";

    //SFX CONSTANTS
    private const string SFX_BUTTON_PATH = "SFXButton";
    /// <summary>
    /// These sprites are swapped onto the SFX button renderer whenever its muted state changes.
    /// </summary>
    private const string SFX_OFF_SPRITE_PATH = "Graphics/Menu/Pause/UI_Pause_BGM_OFF";
    private const string SFX_ON_SPRITE_PATH = "Graphics/Menu/Pause/UI_Pause_BGM";

    //PAUSE POPUP
    private const string PAUSE_POPUP_PATH = "PopupObjects";
    /// <summary>
    /// Children of the give-up confirmation popup.
    /// </summary>
    private const string YES_BUTTON_PATH = "YesButton";
    private const string NO_BUTTON_PATH = "NoButton";

    /// <summary>
    /// Loaded and instantiated once per Initialize call as the root of the whole HUD, including the
    /// map.
    /// </summary>
    private const string PREFAB_HUD_PATH = "InGame/HUD";
    /// <summary>
    /// Local x the WBC panel slides to when hidden; _HideHUDPanel clamps to it exactly so the panel
    /// stops there.
    /// </summary>
    private const float m_hiddenPanelXPosition = -10f;
    /// <summary>
    /// Path under the HUD instance to the parent of the four gauge pieces (ForeLeft, ForeRight,
    /// BackLeft, BackRight).
    /// </summary>
    private const string GAUGE_ROOT_PATH = "Root/BG Root/BG/Resource BG/Root/Background";
    /// <summary>
    /// Degrees per second by which _AnimateGauge turns the active gauge piece; at 0.02 s per frame
    /// that is 2 degrees per frame.
    /// </summary>
    private const float GAUGE_ANIMATION_SPEED = 100f;
    private const string BLACK_COVER_PATH = "Root/BlackCover";
    /// <summary>
    /// Seconds over which the black cover fades from opaque to clear after Initialize.
    /// </summary>
    private const float LOADING_TIME = 0.5f;
    /// <summary>
    /// Local units per second for the panel slide; from x 0 to the hidden -10 at 0.02 s per frame
    /// takes 5 frames.
    /// </summary>
    private const float PANEL_MOVE_SPEED = 100f;
    /// <summary>
    /// Orthographic-size units per second for _UpdateZoom.
    /// </summary>
    private const float ZOOM_SPEED = 2f;
    /// <summary>
    /// The smaller orthographic size, so "max zoom" is the closest view; _InitializeHUD also uses
    /// this value as the HUD scale factor on narrow aspect ratios.
    /// </summary>
    private const float MAX_ZOOM = 0.7f;
    /// <summary>
    /// The larger orthographic size, the fully zoomed-out view; the camera starts here because
    /// m_currentZoom is initialised to it.
    /// </summary>
    private const float MIN_ZOOM = 3.2f;
    /// <summary>
    /// Sprites shown on map spawn points while a cell type is selected and while none is.
    /// </summary>
    private const string ENABLED_PATH = "InGame/Spawn";
    private const string DISABLED_PATH = "InGame/Spawn_Disabled";
    /// <summary>
    /// Step factor for easing: each frame moves distance × MOVE_SPEED × deltaTime, so a gap of 2 at
    /// 0.02 s per frame moves 0.048.
    /// </summary>
    private const float MOVE_SPEED = 1.2f;
    /// <summary>
    /// In _MoveMapToPosition an axis closer than this to its target gets no step.
    /// </summary>
    private const float MOVE_SENSITIVITY = 0.1f;
    private const float MOVE_ADJUSTMENT = 1.5f;
    /// <summary>
    /// A step whose magnitude is below this is enlarged by MOVE_ADJUSTMENT, e.g. 0.0008 becomes
    /// 0.0012.
    /// </summary>
    private const float ADJUSTMENT_THRESHOLD = 0.001f;
    private const float MAP_X_BOUNDS = 10f;
    private const float MAP_Y_BOUNDS = 10f;
    /// <summary>
    /// Duration in seconds of the SmoothStep map moves; m_smoothStepTime starts at this value, so
    /// those moves stay idle until the counter is lowered.
    /// </summary>
    private const float MOVE_TIME = 1.5f;


    /// <summary>
    /// ATP the player can still spend; seeded from LevelManager.AvailableResource and lowered only
    /// by _DecreaseResources. While it is 0, IsFinishedInitializing reports false.
    /// </summary>
    private int m_currentResources = 0;

    /// <summary>
    /// Read without null checks in _CreateCell, ZoomIn, ZoomOut and the win check, so those need
    /// Initialize to have run first.
    /// </summary>
    private TutorialManager m_tutorialManager = null;
    private LevelManager m_levelManager = null;
    private DataManager m_dataManager = null;
    /// <summary>
    /// Every sound helper checks this for null before playing, so missing sound only silences,
    /// while the pause, resume and toggle handlers call it directly.
    /// </summary>
    private GameSoundManager m_soundManager = null;

    //THIS 'PREFAB' IS USED WHEN CREATING A CELL
    private GameObject m_cellPrefab = null;

    //KEEPS TRACK OF ALL CELLS THAT HAS BEEN CREATED
    private List<GameObject> m_cellList = null;

    //KEEPS TRACK OF ALL SPRITES FOR ALL CELLS
    private Dictionary<CellController.CellTypes, Sprite> m_spriteDictionary = null;

    //MAP ROOT OF BODY
    private Transform m_mapRoot = null;

    //ENEMY ROOT
    private Transform m_enemyRoot = null;

    //ROOT FOR ALL SPAWN POINTS
    private Transform m_spawnRoot = null;

    //OBJECT USED TO HANDLE PAUSE
    private Transform m_pauseButton = null;
    /// <summary>
    /// Instantiated pause prefab, parented to this object and kept inactive while the game runs;
    /// _OnPauseButtonTap activates it.
    /// </summary>
    private GameObject m_pauseObj = null;

    //PAUSE SCREEN ELEMENTS
    private GameObject m_pauseScreenObject = null;
    /// <summary>
    /// Each pause-menu control keeps its Transform and the TapButton added to it; _Finalize nulls
    /// the TapButtons so the update loop and the tap handlers skip them.
    /// </summary>
    private Transform m_resumeButtonObj = null;
    private TapButton m_resumeButton = null;
    private Transform m_homeButtonObj = null;
    private TapButton m_homeButton = null;
    /// <summary>
    /// Loaded once in _InitializeBGMButton and swapped on each toggle.
    /// </summary>
    private Sprite m_bgmOnSprite = null;
    private Sprite m_bgmOffSprite = null;
    private SpriteRenderer m_bgmButtonRenderer = null;
    private Transform m_bgmButtonObj = null;
    private TapButton m_bgmButton = null;
    /// <summary>
    /// Mirrors DataManager.IsBGMMuted: read when the pause screen is built and written back with
    /// Save on every toggle.
    /// </summary>
    private bool m_bIsBGMMuted = false;
    private Sprite m_sfxOnSprite = null;
    private Sprite m_sfxOffSprite = null;
    private SpriteRenderer m_sfxButtonRenderer = null;
    private Transform m_sfxButtonObj = null;
    private TapButton m_sfxButton = null;
    /// <summary>
    /// Mirrors DataManager.IsSFXMuted in the same way as the BGM flag.
    /// </summary>
    private bool m_bIsSFXMuted = false;
    /// <summary>
    /// Popup that replaces the pause screen while asking to confirm giving up; _ShowPausePopScreen
    /// and _HidePausePopupScreen keep only one of them active.
    /// </summary>
    private GameObject m_pausePopupObject = null;
    private Transform m_yesButtonObj = null;
    private TapButton m_yesButton = null;
    private Transform m_noButtonObj = null;
    private TapButton m_noButton = null;

    //ROOT OBJECT FOR HUD
    private GameObject m_hudObj = null;

    //ROOT FOR ALL WBCS TO BE CREATED
    private Transform m_cellRoot = null;

    //ROOT FOR THE HUD PANEL. HUD PANEL WILL BE MOVING AROUND
    private Transform m_panelRoot = null;

    //PARENT OF OBJECTS THAT WILL BE HIDDEN WHEN TOGGLE HUD BUTTON IS CLICKED
    private GameObject m_panelToHide = null;

    //GET SPRITE COMPONENT IN ORDER TO HIDE THE OBJECT
    private SpriteRenderer m_spriteToHide = null;

    //VARIABLE USED TO KEEP TRACK OF WHERE WE SHOULD MOVE (OFF SCREEN OR BACK ON SCREEN)
    private float m_shownPanelXPosition = 0f;

    //TEXT THAT SHOWS THE NUMBER OF RESOURCES
    private TextMesh m_resourcesText = null;

    //HIGHLIGHT SHOWN OVER THE SELECTED CELL BUTTON
    private GameObject m_hudHighlight = null;

    //GAUGE ROOT
    private Transform m_gaugeParent;

    //GAUGE GEOMETRY PARENTS
    private Transform m_foreLeft;
    /// <summary>
    /// The four pieces of the resource gauge; only one fore piece rotates at a time, tracked by
    /// m_rotatingTransform.
    /// </summary>
    private Transform m_foreRight;
    private Transform m_backLeft;
    private Transform m_backRight;

    //GAUGE SPRITE RENDERERS
    private SpriteRenderer m_foreLeftRenderer;
    /// <summary>
    /// Sorting orders of these renderers are rewritten when the gauge passes its halfway switch,
    /// changing which piece is drawn on top.
    /// </summary>
    private SpriteRenderer m_foreRightRenderer;
    private SpriteRenderer m_backLeftRenderer;
    private SpriteRenderer m_backRightRenderer;

    //TRACKER FOR GAUGE. THIS WILL CHANGE UPON GAUGE DYNAMIC UPDATE
    private Transform m_rotatingTransform = null;

    //TIMER FOR HOW LONG THE GAME WILL PAUSE FROM TRANSITIONING TO THE ACTUAL GAME PLAY
    private float m_loadingTime = 0f;

    //ROOT FOR BLACK COVER
    private Transform m_blackCoverObj = null;

    //FLAG USED TO CHECK IF TIMER HAS STARTED
    private bool m_startTimer = false;

    //SPRITE RENDERER OF BLACK COVER
    private SpriteRenderer m_blackCoverRenderer = null;

    //GET COLOR OF BLACK COVER
    private Color m_blackCoverColor = Color.black;

    //OBJECT USED FOR PANEL EXPANSION
    private TapButton m_toggleHUDButton = null;

    //FLAG USED TO DETERMINE IF HUD PANEL IS SHOWN
    private bool m_isPanelShown = true;

    //ACITVE CELL RENDERER. CELL RENDERER FOR SELECTED CELL ON THE HUD PANEL
    private SpriteRenderer m_activeCellRenderer = null;

    //ACTIVE CELL NAME TEXT. TEXT FOR SELECTED CELL ON THE HUD PANEL
    private TextMesh m_activeCellNameText = null;

    //ACTIVE CELL CAPACITY TEXT. TEXT FOR SELECTED CELL ON THE HUD PANEL
    private TextMesh m_activeCellCapacityText = null;

    //SPRITE RENDERER FOR THE BUTTONS (CELL BUTTONS)
    private SpriteRenderer m_buttonOneRenderer = null;
    /// <summary>
    /// Besides the sprite, each renderer supplies the x position where the selection highlight is
    /// placed.
    /// </summary>
    private SpriteRenderer m_buttonTwoRenderer = null;
    private SpriteRenderer m_buttonThreeRenderer = null;
    private SpriteRenderer m_buttonFourRenderer = null;
    private SpriteRenderer m_buttonFiveRenderer = null;


    /// <summary>
    /// Created only for WBC slots that LevelManager reports unlocked; a locked slot leaves its
    /// button null, and every update and tap path checks for null.
    /// </summary>
    private TapButton m_cellOneButton = null;
    private TapButton m_cellTwoButton = null;
    private TapButton m_cellThreeButton = null;
    private TapButton m_cellFourButton = null;
    private TapButton m_cellFiveButton = null;

    //GET THE CURRENT CELL TYPE SELECTED
    private CellController.CellTypes m_currentCellType = CellController.CellTypes.NONE;

    //USED TO KEEP TRACK OF ZOOM LEVELS. USED FOR SMOOTHSTEP
    private float m_currentZoom = MIN_ZOOM;

    //TELLS US WHEN THE CAMERA IS ZOOMED IN (TRUE OR ZOOMING IN), ELSE ZOOMING OUT (FALSE)
    private bool m_isZoomed = false;
    /// <summary>
    /// Filled by _InitSpawnPointEnabling during InitializeMap; until then the enable and disable
    /// routines do nothing because the arrays are null.
    /// </summary>
    private Sprite m_enabledSprite = null;
    private Sprite m_disabledSprite = null;
    /// <summary>
    /// Renderers under the map's BG/SpawnPoints node, not the HUD spawn root used for the
    /// colliders.
    /// </summary>
    private SpriteRenderer[] m_spawnRenderers = null;
    private CircleCollider2D[] m_spawnColliders = null;

    // Vector2's used for handling the moving of the map (main body)
    private float m_smoothStepTime = MOVE_TIME;
    /// <summary>
    /// Interpolation state for the SmoothStep map moves: start, current and destination points.
    /// </summary>
    private Vector2 m_smoothStepCurPos = Vector2.zero;
    private Vector2 m_smoothStepLastPos = Vector2.zero;
    private Vector2 m_smoothDestPos = Vector2.zero;

    // Vector3 that will store the default position
    private Vector3 m_mapDefaultPos = Vector2.zero;

    // Vector2 used to store the point of screen center
    private Vector2 m_screenCenter = Vector2.zero;

#endregion

#region Member Functions

#region Provider Functions
    //RETURN THE MAP ROOT
    public Transform MapRoot { get { return m_mapRoot; } }

    //RETURN SPAWN ROOT
    public Transform SpawnRoot { get { return m_spawnRoot; } }

    //RETURN ENEMY ROOT
    public Transform EnemyRoot { get { return m_enemyRoot; } }

    //CHECKS IF THE CELL IS ON THE MIDDLE OF ZOOMING IN OR OUT
    public bool IsZooming { get { return m_currentZoom != MAX_ZOOM && m_currentZoom != MIN_ZOOM; } }

    //CHECKS IF THE CELL IS COMPLETELY ZOOMED IN FULLY
    public bool IsFinishedZoomingIn { get { return m_currentZoom == MAX_ZOOM; } }

    //CHECKS IF THE CELL IS COMPLETELY ZOOMED OUT FULLY
    public bool IsFinishedZoomingOut { get { return m_currentZoom == MIN_ZOOM; } }
#endregion

#region Initialization Functions
    /// <summary>
    /// Publishes this component as Instance; nothing else is initialised here, so Initialize must
    /// still be called.
    /// </summary>
    private void Awake() { s_headsUpDisplay = this; }

    //UPDATE FUNCTION TO INSURE ANIMATION WILL WORK
    public void UpdateScript(float deltaTime) {
        // Zoom runs first; follow and reset test HasActiveCell in opposite ways, so exactly one of
        // them steps the camera each frame, and likewise only one of hide and show moves the
        // panel, chosen by m_isPanelShown.
        _UpdateZoom(deltaTime);
        _FollowActiveCell(deltaTime);
        _ResetCameraToDefaultPosition(deltaTime);
        _HideHUDPanel(deltaTime);
        _ShowHUDPanel(deltaTime);
        _UpdateLoadingCover(deltaTime);
        _AnimateGauge(deltaTime);
    }

    /// <summary>
    /// Polls pause-menu buttons and HUD buttons, separate from UpdateScript so the caller can keep
    /// buttons responsive while the game is paused.
    /// </summary>
    public void UpdateButtons(float deltaTime) {
        _UpdatePauseButtons(deltaTime);
        _UpdateTapButtons(deltaTime);

        //THIS IS FOR PC
        //THIS IF STATEMENT WILL PAUSE THE HUD
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // Escape goes through the same handler as the on-screen button, so the tutorial pause
            // lock applies to it too.
            _OnPauseButtonTap();
        }
    }

    private void _InitializeDataManager() {
        m_dataManager = DataManager.Instance;
    }

    private void _InitializeSounds() {
        m_soundManager = Main.Instance.SoundManager;
    }

    /// <summary>
    /// Each sound helper plays one named clip once with a 0 argument and silently does nothing when
    /// no sound manager was found.
    /// </summary>
    private void _PlayCellSpawnSound() {
        if(m_soundManager != null) {
            m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.WBCSpawn, 0f);
        }
    }

    private void _PlayOutOfManaSound() {
        if(m_soundManager != null) {
            m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.OutOfMana, 0f);
        }
    }

    private void _PlayFailedSpawnSound() {
        if (m_soundManager != null) {
            m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.FailedSpawn, 0f);
        }
    }

    private void _PlayButtonClickSound() {
        if (m_soundManager == null) { return; }
        m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClick, 0f);
    }

    private void _PlayButtonDisabledClickSound() {
        if (m_soundManager == null) { return; }
        m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClickDisabled, 0f);
    }

    /// <summary>
    /// Order matters: DataManager must be ready before the pause screen reads mute flags, the HUD
    /// must exist before the black cover and pause button are found under it, and the level manager
    /// must be set before the HUD builds buttons from WBCList.
    /// </summary>
    public void Initialize() {
        if(m_levelManager == null) {
            m_levelManager = LevelManager.Instance;
        }

        _InitializeDataManager();
        _InitializeSounds();
        _InitializeCell();
        // Runs before _InitializeHUD, so m_resourcesText is still null here and the resource text
        // is written later by _InitializeGauge.
        _InitializeLevel();
        _InitializeHUD();
        _InitializeBlackCover();
        _ShowBlackCover();
        _InitializePause();
        _InitializePauseParentScreen();

        // The UI camera is located by object name; if it is missing, m_screenCenter stays at zero.
        GameObject uiCamera = GameObject.Find("UICamera");

        if(uiCamera != null) {
            Camera uiComponent = uiCamera.GetComponent<Camera>();
            if (uiComponent != null) {
                // Screen centre in UI-camera world coordinates, from the pixel point (width/2,
                // height/2).
                m_screenCenter = uiComponent.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f));
            }
        }

        // Fetched last, although cell creation, the zoom functions and the win check all read it
        // without a null check.
        if(m_tutorialManager == null)
            m_tutorialManager = TutorialManager.Instance;
    }

    /// <summary>
    /// Readiness test for the caller: false until the cell prefab, both containers, a nonzero
    /// resource count and the sound manager exist.
    /// </summary>
    public bool IsFinishedInitializing() {
        if (m_cellPrefab == null) { return false; }
        if (m_enemyRoot == null || m_cellRoot == null) { return false; }
        if (m_currentResources == 0) { return false; }
        if (m_soundManager == null) { return false; }

        return true;
    }

    /// <summary>
    /// Reloads the starting ATP from the level manager; called from Initialize, so every Initialize
    /// resets spending.
    /// </summary>
    private void _InitializeLevel() {
        if(m_levelManager == null) {
            m_levelManager = LevelManager.Instance;
        }

        if(m_levelManager != null) {
            //RESET THE CURRENT RESOURCE BASE ON THE LEVEL MANAGER AVAILABLE RESOURCES
            m_currentResources = m_levelManager.AvailableResource;
            
            if(m_resourcesText != null) {
                m_resourcesText.text = m_currentResources.ToString();
            }
        }
    }

    //THIS FUNCTION WILL TELL US IF WE ARE DEALING WITH THE FIRST CELL
    public bool IsFirstCell(CellController cell) {
        // Compares against the oldest cell still in m_cellList, so after that cell is destroyed
        // the next-oldest becomes the first; with an empty list the [0] index throws.
        if (cell == m_cellList[0].GetComponent<CellController>()) {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Maps the five cell types to their sprites; NONE has no entry, so any lookup with NONE would
    /// throw KeyNotFoundException, which is why _UpdateHUDCircleText checks for NONE first.
    /// </summary>
    private void _InitializeCell() {
        m_spriteDictionary = new Dictionary<CellController.CellTypes, Sprite>();
        m_spriteDictionary.Add(CellController.CellTypes.BAS, Resources.Load<Sprite>(BASO_SPRITE_PATH));
        m_spriteDictionary.Add(CellController.CellTypes.EOS, Resources.Load<Sprite>(EOS_SPRITE_PATH));
        m_spriteDictionary.Add(CellController.CellTypes.LYMPHO, Resources.Load<Sprite>(LYMPHO_SPRITE_PATH));
        m_spriteDictionary.Add(CellController.CellTypes.MONO, Resources.Load<Sprite>(MONO_SPRITE_PATH));
        m_spriteDictionary.Add(CellController.CellTypes.NEUTRO, Resources.Load<Sprite>(NEUTRO_SPRITE_PATH));
        m_cellPrefab = Resources.Load<GameObject>(CELL_PREFAB_PATH);

        // A fresh list on each Initialize; cells tracked from an earlier run are no longer
        // referenced here.
        m_cellList = new List<GameObject>();
    }

    //CREATE THE CELL USING THE CELL PREFAB
    private void _CreateCell(Vector2 cellPosition, CellController.CellTypes cellType) {
        // Spawns one cell of the given type at a world position, configures it, then rechecks win
        // and loss and zooms in; nothing happens if the prefab failed to load.
        if(m_cellPrefab != null) {
			GameObject cellInstance = Instantiate(m_cellPrefab) as GameObject;
            if(cellInstance != null) {
                cellInstance.transform.position = cellPosition;
                // The enum name becomes the object name and, below, the label text.
                cellInstance.name = cellType.ToString();
				// Parented under m_cellRoot, which sits under the map, so the cell moves with the
				// map.
				cellInstance.transform.parent = m_cellRoot;
                Transform spriteObj = cellInstance.transform.FindChild("Sprite");
                if(spriteObj != null) {
                    SpriteRenderer spriteRenderer = spriteObj.GetComponent<SpriteRenderer>();
                    if(spriteRenderer != null) {
                        // Indexes the sprite dictionary directly, so the type must be one of the
                        // five with a sprite.
                        spriteRenderer.sprite = m_spriteDictionary[cellType];
                    }
                }

                Transform nameObj = cellInstance.transform.FindChild("Name");
                if(nameObj != null) {
                    TextMesh text = nameObj.GetComponent<TextMesh>();
                    if (text != null) {
                        text.text = cellType.ToString();
                    }
                }

                // CellController is added at runtime instead of coming from the prefab, so its
                // settings must be assigned before Initialize below.
                CellController controller = cellInstance.AddComponent<CellController>();
				
				// Scaling to accommodate for large and small screens
				float cellScale = cellInstance.transform.localScale.x;
				// Multiplies the prefab's own x scale by the container's x scale and applies it to
				// all three axes, e.g. 1 × 0.8 gives a uniform 0.8.
				cellScale *= m_cellRoot.transform.localScale.x;
				cellInstance.transform.localScale = new Vector3(cellScale, cellScale, cellScale);

                if(controller != null) {
                    // Side is chosen by comparing the spawn x with the main camera's screen-centre
                    // x: greater is RIGHT, equal or less is LEFT, and with no main camera it stays
                    // NONE. The TORSO lose rules compare cells and enemies by this side.
                    Enemy.SpawnSide side = Enemy.SpawnSide.NONE;
                    if(Camera.main != null) {
                        Vector3 screenCenter = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
                        if(cellPosition.x > screenCenter.x) {
                            side = Enemy.SpawnSide.RIGHT;
                        }
                        else {
                            side = Enemy.SpawnSide.LEFT;
                        }
                    }
                    // SideSpawned and the type are set before Initialize so the controller can
                    // read them during its setup.
                    controller.SideSpawned = side;
                    controller.SetCellType(cellType);
                    controller.Initialize();
                }

                //PLAY CELL SPAWN SOUND
                _PlayCellSpawnSound();
            }

            // Recorded for the win and loss checks, IsFirstCell and DestroyCell.
            m_cellList.Add(cellInstance);
            if(GameManager.Instance != null) {
                GameManager.Instance.OnCellCreate(cellType);
            }

            // During tutorial step 14, spawning a cell advances the tutorial and disables input
            // through GameManager.
            if(m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_14) {
                m_tutorialManager.HideScreen();
                m_tutorialManager.NextState();
                m_tutorialManager.RevealScreen();

                GameManager.Instance.DisableInputTutorial();

            }

            // The condition check runs after the cell is listed, so a cell just placed counts
            // toward keeping the level alive; ZoomIn then hides the panel and disables spawn
            // points.
            CheckGameCondition();
            ZoomIn();
        }
    }

    //DESTROY CELL WHEN NEEDED
    public void DestroyCell(GameObject cell) {
        // Only cells this manager created are removed; an unknown or null object is ignored. After
        // removal the level may end, e.g. the last cell dying with under 5 ATP left is a loss.
        if(m_cellList.Contains(cell) && cell != null) {
            m_cellList.Remove(cell);
            Destroy(cell);

            CheckGameCondition();
        }
    }
    
    /// <summary>
    /// Makes each direct child of the HUD spawn root tappable; a tap reports a Vector2 position to
    /// _OnSpawnTap. Needs Initialize first, since m_spawnRoot is found by _InitializeHUD.
    /// </summary>
    public void InitializeMap() {
        if(m_spawnRoot != null) {
            foreach(Transform spawn in m_spawnRoot) {
                if(spawn != null) {
                    TapButton tap = spawn.gameObject.AddComponent<TapButton>();
                    tap.Initialize();
                    tap.SetParamDelegate(_OnSpawnTap);
                }
            }
        }

        // Loads the enabled and disabled spawn sprites and collects the renderers and colliders
        // toggled on selection.
        _InitSpawnPointEnabling();
    }

    private void _OnSpawnTap(Vector2 spawnPos) {
        _SpawnCell(spawnPos);
    }

    /// <summary>
    /// Finds the pause button under the HUD's Root/Buttons and hooks its start delegate to the
    /// pause handler.
    /// </summary>
    private void _InitializePause() {
        if(m_hudObj != null) {
            Transform buttonsRoot = m_hudObj.transform.FindChild("Root/Buttons");
            if(buttonsRoot != null) {
                m_pauseButton = buttonsRoot.FindChild("Pause_Button");
                if(m_pauseButton != null) {
                    // On aspect ratios below 1.5 the pause button is shrunk to 85% of its prefab
                    // scale, e.g. 1.0 becomes 0.85.
                    if (Main.Instance.CameraAspectRatio < 1.5f) {
                        Vector2 pauseScale = m_pauseButton.localScale;
                        pauseScale *= 0.85f;
                        m_pauseButton.localScale = pauseScale;
                    }
                    TapButton pauseTap = m_pauseButton.gameObject.AddComponent<TapButton>();
                    pauseTap.Initialize();
                    pauseTap.SetStartDelegate(_OnPauseButtonTap);
                }
            }
        }
    }

    /// <summary>
    /// Builds the pause UI once, leaving the pause screen active and the popup hidden inside a root
    /// that is itself inactive until pause.
    /// </summary>
    private void _InitializePauseParentScreen() {
        GameObject original = Resources.Load(PAUSE_PREFAB_PATH) as GameObject;
        if(original != null) {
            m_pauseObj = Instantiate(original) as GameObject;
            m_pauseObj.transform.parent = transform;

            _InitializePauseScreen();
            _InitializePausePopup();
            // Needs both the screen and popup objects found by the two calls above, because it
            // sets both of their active states.
            _HidePausePopupScreen();

            m_pauseObj.SetActive(false);
        }
    }

    //INITIALIZE BACKGROUND SCREEN OF PAUSE
    private void _InitializePauseScreen() {
        if(m_pauseObj != null) {
            // FindChild(...).gameObject throws if PauseObjects is missing from the prefab.
            m_pauseScreenObject = m_pauseObj.transform.FindChild(PAUSE_SCREEN_PATH).gameObject;

            _InitializeResumeButton();
            _InitializeHomeButton();
            _InitializeBGMButton();
            _InitializeSFXButton();
        }
    }

    //INITIALIZE RESUME BUTTON
    private void _InitializeResumeButton() {
        // Each pause button splits into a start delegate (click sound plus pressed visual) and an
        // end delegate that performs the action.
        if (m_pauseScreenObject == null) { return; }
        
        m_resumeButtonObj = m_pauseScreenObject.transform.FindChild(RESUME_BUTTON_PATH);
        if(m_resumeButtonObj != null) {
            m_resumeButton = m_resumeButtonObj.gameObject.AddComponent<TapButton>();

            if (m_resumeButton != null) {
                m_resumeButton.Initialize();
                m_resumeButton.SetStartDelegate(_OnResumeButtonTap);
                m_resumeButton.SetEndDelegate(_OnResumeButtonTapEnd);
            }
        }
    }

    private void _OnResumeButtonTap() {
        if (m_resumeButton == null) { return; }
        _PlayButtonClickSound();
        m_resumeButton.OnPress();
    }

    /// <summary>
    /// Undoes _OnPauseButtonTap: resumes the game, restores the pause button and resource display,
    /// hides the pause UI and resumes sounds.
    /// </summary>
    private void _OnResumeButtonTapEnd() {
        GameManager.Instance.OnResume();
        m_pauseButton.gameObject.SetActive(true);
        m_pauseObj.SetActive(false);
        m_resourcesText.transform.parent.gameObject.SetActive(true);

        //RESUME THE BACKGROUND MUSIC
        m_soundManager.ResumeAllSounds();
        // Refills the HUD circle that pausing cleared, but only if a cell on the map is still
        // active.
        UpdateHUDActiveCell();
    }

    //INITIALIZE HOME BUTTON
    private void _InitializeHomeButton() {
        if (m_pauseScreenObject == null) { return; }
        m_homeButtonObj = m_pauseScreenObject.transform.FindChild(HOME_BUTTON_PATH);
        if (m_homeButtonObj != null) {
            m_homeButton = m_homeButtonObj.gameObject.AddComponent<TapButton>();

            if (m_homeButton != null) {
                m_homeButton.Initialize();
                m_homeButton.SetStartDelegate(_OnGiveUpButtonTap);
                m_homeButton.SetEndDelegate(_OnGiveUpButtonTapEnd);
            }
        }
    }

    private void _OnGiveUpButtonTap() {
        if (m_homeButton == null) { return; }
        _PlayButtonClickSound();
        m_homeButton.OnPress();
    }

    /// <summary>
    /// Home does not leave at once; it swaps the pause screen for the confirmation popup.
    /// </summary>
    private void _OnGiveUpButtonTapEnd() {
        _ShowPausePopScreen();
    }

    //INITIALIZE BGM BUTTON
    private void _InitializeBGMButton() {
        if (m_pauseScreenObject == null) { return; }
        m_bgmButtonObj = m_pauseScreenObject.transform.FindChild(BGM_BUTTON_PATH);
        if (m_bgmButtonObj != null) {
            m_bgmOnSprite = Resources.Load<Sprite>(BGM_ON_SPRITE_PATH);
            m_bgmOffSprite = Resources.Load<Sprite>(BGM_OFF_SPRITE_PATH);
            m_bgmButtonRenderer = m_bgmButtonObj.GetComponent<SpriteRenderer>();
            m_bgmButton = m_bgmButtonObj.gameObject.AddComponent<TapButton>();

            //READ FROM THE DATA
            m_bIsBGMMuted = m_dataManager.IsBGMMuted;
            // The button sprite is set from the saved flag so it shows the current state when the
            // menu first opens.
            if(m_bIsBGMMuted) {
                m_bgmButtonRenderer.sprite = m_bgmOffSprite;
            }
            else {
                m_bgmButtonRenderer.sprite = m_bgmOnSprite;
            }

            if (m_bgmButton != null) {
                m_bgmButton.Initialize();
                m_bgmButton.SetStartDelegate(_OnBGMButtonTap);
                m_bgmButton.SetEndDelegate(_OnBGMButtonTapEnd);
            }
        }
    }

    private void _OnBGMButtonTap() {
        if (m_bgmButton == null) { return; }
        _PlayButtonClickSound();
        m_bgmButton.OnPress();
    }

    private void _OnBGMButtonTapEnd() {
        // Flips the flag and passes the "on" state, the opposite of muted, to the sound manager.
        m_bIsBGMMuted = !m_bIsBGMMuted;
        m_soundManager.ToggleBGMOnOff(!m_bIsBGMMuted);

        if (!m_bIsBGMMuted) {
            m_bgmButtonRenderer.sprite = m_bgmOnSprite;
        }
        else {
            m_bgmButtonRenderer.sprite = m_bgmOffSprite;
        }

        //SAVE DATA
        m_dataManager.IsBGMMuted = m_bIsBGMMuted;
        // Persists the new setting immediately on each toggle.
        m_dataManager.Save();
    }

    //INITIALIZE SFX BUTTON
    private void _InitializeSFXButton() {
        if (m_pauseScreenObject == null) { return; }
        m_sfxButtonObj = m_pauseScreenObject.transform.FindChild(SFX_BUTTON_PATH);
        if (m_sfxButtonObj != null) {
            m_sfxOnSprite = Resources.Load<Sprite>(SFX_ON_SPRITE_PATH);
            m_sfxOffSprite = Resources.Load<Sprite>(SFX_OFF_SPRITE_PATH);
            m_sfxButtonRenderer = m_sfxButtonObj.GetComponent<SpriteRenderer>();
            m_sfxButton = m_sfxButtonObj.gameObject.AddComponent<TapButton>();

            //READ FROM THE DATA
            m_bIsSFXMuted = m_dataManager.IsSFXMuted;
            // The SFX button shows the saved state in the same way as BGM.
            if (m_bIsSFXMuted) {
                m_sfxButtonRenderer.sprite = m_sfxOffSprite;
            }
            else {
                m_sfxButtonRenderer.sprite = m_sfxOnSprite;
            }

            if (m_sfxButton != null) {
                m_sfxButton.Initialize();
                m_sfxButton.SetStartDelegate(_OnSFXButtonTap);
                m_sfxButton.SetEndDelegate(_OnSFXButtonTapEnd);
            }
        }
    }

    private void _OnSFXButtonTap() {
        if (m_sfxButton == null) { return; }
        // Unlike the other buttons, no click sound is played on press; the end handler decides
        // whether to play one.
        m_sfxButton.OnPress();
    }

    private void _OnSFXButtonTapEnd() {
        // Without a data manager the toggle is ignored completely, including the sound change.
        if (m_dataManager == null) { return; }
        m_bIsSFXMuted = !m_bIsSFXMuted;
        m_soundManager.ToggleSound(!m_bIsSFXMuted);

        if (!m_bIsSFXMuted) {
            m_sfxButtonRenderer.sprite = m_sfxOnSprite;
            // The click is played only after ToggleSound has turned sound back on; muting plays
            // nothing.
            _PlayButtonClickSound();
        }
        else {
            m_sfxButtonRenderer.sprite = m_sfxOffSprite;
        }

        //SAVE DATA
        m_dataManager.IsSFXMuted = m_bIsSFXMuted;
        // Persists the SFX setting right after each toggle.
        m_dataManager.Save();
    }

    private void _InitializePausePopup() {
        if(m_pauseObj != null) {
            m_pausePopupObject = m_pauseObj.transform.FindChild(PAUSE_POPUP_PATH).gameObject;

            _InitializePopupYesButton();
            _InitializePopupNoButton();

            // The popup stays hidden until Home is tapped.
            m_pausePopupObject.SetActive(false);
        }
    }

    //INITIALIZE YES BUTTON
    private void _InitializePopupYesButton() {
        if (m_pausePopupObject == null) { return; }

        m_yesButtonObj = m_pausePopupObject.transform.FindChild(YES_BUTTON_PATH);
        if (m_yesButtonObj != null) {
            m_yesButton = m_yesButtonObj.gameObject.AddComponent<TapButton>();

            if (m_yesButton != null) {
                m_yesButton.Initialize();
                m_yesButton.SetStartDelegate(_OnYesButtonTap);
                m_yesButton.SetEndDelegate(_OnYesButtonTapEnd);
            }
        }
    }

    private void _OnYesButtonTap() {
        if (m_yesButton == null) { return; }
        _PlayButtonClickSound();
        m_yesButton.OnPress();
    }

    private void _OnYesButtonTapEnd() {
        if (GameManager.Instance != null) {
            // Giving up records achievements, then stores a failed result with the current ATP and
            // remaining enemies before switching to level select.
            GameManager.Instance.AchievementUpdate();
        }

        m_levelManager.UpdateMapStatus(false, m_currentResources, EnemyManager.Instance.EnemiesLeft, m_currentResources);
        if (SceneManager.Instance != null) {
            SceneManager.Instance.SetCurrentSceneChild(new LevelSelectScene());
        }
        // Nulls the HUD TapButtons and destroys the GameManager; this path switches scenes
        // directly, without _DestroyScene.
        _End();
    }

    //INITIALIZE NO BUTTON
    private void _InitializePopupNoButton() {
        if (m_pausePopupObject == null) { return; }
        m_noButtonObj = m_pausePopupObject.transform.FindChild(NO_BUTTON_PATH);
        if (m_noButtonObj != null) {
            m_noButton = m_noButtonObj.gameObject.AddComponent<TapButton>();

            if (m_noButton != null) {
                m_noButton.Initialize();
                m_noButton.SetStartDelegate(_OnNoButtonTap);
                m_noButton.SetEndDelegate(_OnNoButtonTapEnd);
            }
        }
    }

    private void _OnNoButtonTap() {
        if (m_noButton == null) { return; }
        _PlayButtonClickSound();
        m_noButton.OnPress();
    }

    /// <summary>
    /// Declining returns to the pause screen without resuming the game.
    /// </summary>
    private void _OnNoButtonTapEnd() {
        _HidePausePopupScreen();
    }

    //SHOW THE POP SCREEN
    private void _ShowPausePopScreen() {
        // The popup and pause screen are always toggled as a pair so exactly one is visible.
        m_pausePopupObject.SetActive(true);
        m_pauseScreenObject.SetActive(false);
    }

    private void _HidePausePopupScreen() {
        m_pausePopupObject.SetActive(false);
        m_pauseScreenObject.SetActive(true);
    }

    //PAUSE
    private void _OnPauseButtonTap() {
        // GameManager may block pausing during the tutorial; in that case nothing on screen
        // changes.
        if(GameManager.Instance != null) {
            //CHECK IF PAUSE IS DISABLED FOR TUTORIAL
            if(GameManager.Instance.IsPauseDisabled) {
                return;
            }
        }

        // Pausing also clears the cell selection and HUD circle and disables spawn points, so
        // after resuming no cell type is still selected.
        m_pauseObj.SetActive(true);
        m_pauseButton.gameObject.SetActive(false);
        _ClearHUDCircle();
        m_currentCellType = CellController.CellTypes.NONE;
        m_resourcesText.transform.parent.gameObject.SetActive(false);
        GameManager.Instance.OnPause();
        _DisableSpawnPoint();

        //PAUSE THE BACKGROUND MUSIC
        m_soundManager.PauseAllSounds();
        // Hides the highlight because the selection was cleared above.
        _HideHighlight();
    }

    /// <summary>
    /// Ends a level after a win or loss: stops all sounds and removes the black cover, then
    /// switches to level select and finalises only while the current scene's ToString is
    /// "GameScene".
    /// </summary>
    private void _DestroyScene() {
        if(SceneManager.Instance != null) {
            //TURN OF THE BACKGROUND MUSIC
            m_soundManager.ClearAllSounds();
            
            Destroy(m_blackCoverObj.gameObject);

            if(SceneManager.Instance.CurrentScene.ToString() != "GameScene") {
                return;
            }

            SceneManager.Instance.SetCurrentSceneChild(new LevelSelectScene());

            if (GameManager.Instance != null) {
                _End();
            }
        }
    }

    //FINALIZE MANAGERS LIKE GAMEMANAGER
    private void _End() {
        // Nulls the button references first so no TapButton is polled after GameManager tears
        // down.
        _Finalize();
        if (GameManager.Instance != null) {
            GameManager.Instance.DestroyManager();
        }
    }

    //FINALIZE 
    private void _Finalize() {
        // Clears the TapButtons polled by _UpdatePauseButtons and _UpdateTapButtons; afterwards
        // those loops skip them and the tap handlers return at their null checks.
        m_resumeButton = null;
        m_homeButton = null;
        m_bgmButton = null;
        m_sfxButton = null;
        m_yesButton = null;
        m_noButton = null;
        m_cellOneButton = null;
        m_cellTwoButton = null;
        m_cellThreeButton = null;
        m_cellFourButton = null;
        m_cellFiveButton = null;
    }

    //INITIALIZE HUD
    private void _InitializeHUD() {
        // Instantiates the HUD under this object, scales its background for the aspect ratio, then
        // builds text, buttons, gauge, highlight, the map and the containers.
        GameObject originalPrefab = Resources.Load<GameObject>(PREFAB_HUD_PATH);
        if(originalPrefab != null) {
            m_hudObj = Instantiate(originalPrefab) as GameObject;
            m_hudObj.transform.parent = transform;
			
            // Aspect below 1.5 scales BG Root to 0.7 of the HUD scale, 1.5 to 1.6 to 0.85, and
            // wider ratios keep the prefab scale; e.g. a 1.33 ratio with HUD scale 1 gives 0.7.
            if(Main.Instance.CameraAspectRatio < 1.5f) {
                Vector2 hudScale =  m_hudObj.transform.localScale;
                hudScale *= MAX_ZOOM;
                m_hudObj.transform.FindChild("Root/BG Root").localScale = hudScale;
            }
            else if(Main.Instance.CameraAspectRatio <= 1.6f) {
                Vector2 hudScale = m_hudObj.transform.localScale;
                hudScale *= 0.85f;
                m_hudObj.transform.FindChild("Root/BG Root").localScale = hudScale;
            }
        }

        if(m_hudObj == null) {
            Debug.LogError("Failed to load HUD prefab");
        }
        else {
            // _InitializeText must run before _InitializeGauge, which writes the resource count
            // into m_resourcesText.
            _PositionHUD();
            _InitializeText();
            _InitializeButtons();
            _InitializeGauge();
            _InitializeCellHighLight();
        }

        if(m_hudObj != null) {
            
            Transform mapRoot = null;
            if(GameManager.Instance != null) {
                // The map from GameManager is reparented under the HUD Root and renamed Body so
                // the FindChild("Root/Body") below finds it.
                mapRoot = GameManager.Instance.GetMap();
				mapRoot.parent = m_hudObj.transform.FindChild("Root");
				mapRoot.name = "Body";
            }
			
			m_mapRoot = m_hudObj.transform.FindChild("Root/Body");
			if(m_mapRoot != null) {
				// The map's world position right after reparenting is kept as the target of the
				// SmoothStep return move.
				m_mapDefaultPos = m_mapRoot.position;
			}

            m_panelRoot = m_hudObj.transform.FindChild("Root/BG Root/BG/WBC_Panels");
            if(m_panelRoot != null) {
                // The panel's prefab x is where _ShowHUDPanel brings it back to.
                m_shownPanelXPosition = m_panelRoot.transform.localPosition.x;
                m_spriteToHide = m_panelRoot.GetComponent<SpriteRenderer>();
                m_panelToHide = m_panelRoot.FindChild("NonButton").gameObject;
            }

            Transform toggleButton = m_hudObj.transform.FindChild("Root/BG Root/BG/ExpandButton");
            if(toggleButton != null) {
                m_toggleHUDButton = toggleButton.gameObject.AddComponent<TapButton>();
                m_toggleHUDButton.Initialize();
                m_toggleHUDButton.SetStartDelegate(_OnToggleHUDButtonTap);
                m_toggleHUDButton.SetEndDelegate(_OnToggleHUDButtonTapEnd);
            }

            // Parent of the tappable spawn points made in InitializeMap and of the colliders
            // toggled on selection.
            m_spawnRoot = m_hudObj.transform.FindChild("Root/Spawn Points");
        }

        // Cell and enemy containers are created under the map root so they move and scale with the
        // map.
        GameObject cellRoot       = new GameObject("Cells");
		cellRoot.transform.parent = m_mapRoot;
        m_cellRoot                = cellRoot.transform;
		
        GameObject enemyRoot       = new GameObject("Enemies");
		enemyRoot.transform.parent = m_mapRoot;
        m_enemyRoot                = enemyRoot.transform;
    }

    private void _InitializeCellHighLight() {
        if(m_hudObj != null) {
            Transform highlight = m_hudObj.transform.FindChild("Root/BG Root/BG/WBC_Panels/Highlight");
            if(highlight != null) {
                m_hudHighlight = highlight.gameObject;
                _HideHighlight();
            }
        }
    }

    /// <summary>
    /// Moves only the highlight's x, to the chosen button's world x; y and z stay as in the prefab.
    /// </summary>
    private void _ShowHighlight(float xPos) {
        if(m_hudHighlight != null) {
            Vector3 pos = m_hudHighlight.transform.position;
            pos.x = xPos;
            m_hudHighlight.transform.position = pos;
            m_hudHighlight.SetActive(true);
        }
    }

    private void _HideHighlight() {
        if(m_hudHighlight != null) {
            m_hudHighlight.SetActive(false);
        }
    }

    //INITIALIZE GAUGE
    private void _InitializeGauge() {
        // Collects the four gauge pieces and their renderers, then sets the full-gauge starting
        // layout.
        if(m_hudObj != null) {
            m_gaugeParent = m_hudObj.transform.FindChild(GAUGE_ROOT_PATH);
            if(m_gaugeParent != null) {
                m_foreLeft = m_gaugeParent.FindChild("ForeLeft");
                m_foreRight = m_gaugeParent.FindChild("ForeRight");
                m_backLeft = m_gaugeParent.FindChild("BackLeft");
                m_backRight = m_gaugeParent.FindChild("BackRight");

                if(m_foreLeft != null) {
                    m_foreLeftRenderer = m_foreLeft.GetComponent<SpriteRenderer>();
                }
                if(m_foreRight != null) {
                    m_foreRightRenderer = m_foreRight.GetComponent<SpriteRenderer>();
                }
                if(m_backLeft != null) {
                    m_backLeftRenderer = m_backLeft.GetComponent<SpriteRenderer>();
                }
                if(m_backRight != null) {
                    m_backRightRenderer = m_backRight.GetComponent<SpriteRenderer>();
                }

                _SetInitialGaugeLayers();

                //SET THE INITIAL RESOURCES BASED ON THE SELECTED MAP IN THE MAP MANAGER
                m_resourcesText.text = m_levelManager.AvailableResource.ToString();
            }
        }
    }

    //SET THE LAYER ORDER OF THE GAUGE RENDERERS. FRONT OF HUD AND BACK OF HUD ON RIGHT SIDE
    private void _SetInitialGaugeLayers() {
        // Full layout: both fore pieces unrotated and ForeRight as the piece that turns first. The
        // sorting orders 5, 4, 3, 2 stack ForeLeft, BackLeft, ForeRight, BackRight from front to
        // back.
        m_foreRight.eulerAngles = Vector3.zero;
        m_foreLeft.eulerAngles = Vector3.zero;
        m_rotatingTransform = m_foreRight;
        m_foreLeftRenderer.sortingOrder = 5;
        m_foreRightRenderer.sortingOrder = 3;
        m_backLeftRenderer.sortingOrder = 4;
        m_backRightRenderer.sortingOrder = 2;
    }

    //SET THE LAYER ORDER OF THE GAUGE RENDERERS. FRONT OF HUD AND BACK OF HUD ON LEFT SIDE
    private void _SetHalfGaugeLayers() {
        // Halfway layout: ForeLeft becomes the turning piece and BackRight (order 5) moves to the
        // front, so the right half stays as ForeRight left it.
        m_foreLeft.eulerAngles = Vector3.zero;
        m_rotatingTransform = m_foreLeft;
        m_foreLeftRenderer.sortingOrder = 4;
        m_foreRightRenderer.sortingOrder = 2;
        m_backLeftRenderer.sortingOrder = 3;
        m_backRightRenderer.sortingOrder = 5;
    }

    //GAUGE ANIMATION
    private void _AnimateGauge(float deltaTime) {
        // Fill is current ATP over starting ATP; at exactly 1 nothing moves, so the gauge only
        // animates after spending.
        float fillPercentage = (float)m_currentResources / (float)m_levelManager.AvailableResource;
        if(fillPercentage == 1f) {
            return;
        }

        // Target angle is negative and proportional to what was spent, e.g. fill 0.75 gives -90
        // and fill 0.25 gives -270.
        float targetZValue = 360f * (fillPercentage - 1f);

        Quaternion currentRotation = m_rotatingTransform.rotation;
        Vector3 eulerRotation = currentRotation.eulerAngles;
        // Unity reports eulerAngles.z in 0 to 360, so the checks below subtract 360 to compare it
        // with the negative target; a z of 270 means -90.
        float fromZValue = eulerRotation.z;

        // A piece at rest (z 0) would give 0 - 360 = -360 and never pass the first test, so
        // fromZValue == 0 lets rotation start. Otherwise the piece keeps turning while it is short
        // of the target.
        if(eulerRotation.z - 360f > targetZValue || fromZValue == 0f) {
            // ForeRight turns clockwise by speed × deltaTime; once past the target it is snapped
            // to the target, e.g. fill 0.75 stops it at -90, reported as 270.
            if(m_rotatingTransform.name == m_foreRight.name) {
                eulerRotation.z -= GAUGE_ANIMATION_SPEED * deltaTime;

                if(eulerRotation.z - 360f < targetZValue && fromZValue != 0f) {
                    eulerRotation.z = targetZValue;
                }
            }
            else {
                // ForeLeft turns only when more than half is spent, and only through the amount
                // beyond 180, e.g. a target of -270 becomes -90 for this piece.
                if(targetZValue < -180f) {
                    targetZValue += 180f;
                    eulerRotation.z -= GAUGE_ANIMATION_SPEED * deltaTime;

                    if(eulerRotation.z - 360f < targetZValue && fromZValue != 0f) {
                        eulerRotation.z = targetZValue;
                    }
                }
            }

            currentRotation.eulerAngles = eulerRotation;
            m_rotatingTransform.rotation = currentRotation;
        }
        else {
            // When ForeRight is at rest at or below 180 degrees (e.g. stopped at 90, i.e. -270),
            // the layout switches so ForeLeft takes over on the next frame.
            if(eulerRotation.z <= 180f && m_rotatingTransform.name == m_foreRight.name) {
                _SetHalfGaugeLayers();
            }
        }
    }

    //INITIALIZE BLACK COVER
    private void _InitializeBlackCover() {
        // The cover's prefab colour is kept so only its alpha changes during the fade.
        if(m_hudObj != null) {
            m_blackCoverObj = m_hudObj.transform.FindChild(BLACK_COVER_PATH);
            m_blackCoverRenderer = m_blackCoverObj.GetComponent<SpriteRenderer>();
            m_blackCoverColor = m_blackCoverRenderer.color;
        }
    }

    //SIMPLE SHOW/ENABLE BLACK SCREEN
    private void _ShowBlackCover() {
        // Starts the fade: cover shown and a LOADING_TIME countdown armed for _UpdateLoadingCover.
        if(m_blackCoverObj != null) {
            m_blackCoverObj.gameObject.SetActive(true);
            m_loadingTime = LOADING_TIME;
            m_startTimer = true;
        }
    }


    //SIMPLE HIDE/DISABLE BLACK SCREEN
    private void _HideBlackCover() {
        // Resets alpha to 1 while hidden so a later show starts fully opaque.
        if (m_blackCoverObj != null) {
            m_blackCoverObj.gameObject.SetActive(false);
            m_blackCoverColor.a = 1f;
            m_blackCoverRenderer.color = m_blackCoverColor;
        }
    }

    //UPDATE THE TIMER
    private void _UpdateLoadingCover(float deltaTime) {
        // Alpha is the remaining share of LOADING_TIME, e.g. 0.25 s left of 0.5 gives 0.5. The
        // frame after the timer reaches zero, the cover is hidden and the timer disarmed.
        if(m_startTimer) {
            if(m_loadingTime > 0f) {
                m_loadingTime -= deltaTime;
                m_blackCoverColor.a = (m_loadingTime / LOADING_TIME);
                m_blackCoverRenderer.color = m_blackCoverColor;
            }
            else {
                m_loadingTime = 0f;
                m_startTimer = false;
                _HideBlackCover();
            }
        }
    }

    //HIDE HUD PANEL
    private void _HideHUDPanel(float deltaTime) {
        // Slides the panel left by PANEL_MOVE_SPEED × deltaTime until it reaches the hidden x,
        // then clamps so it never overshoots.
        if(!m_isPanelShown) {
            if(m_panelRoot.localPosition.x > m_hiddenPanelXPosition) {
                Vector3 nextPos = m_panelRoot.localPosition;
                nextPos.x -= PANEL_MOVE_SPEED * deltaTime;

                if(nextPos.x <= m_hiddenPanelXPosition) {
                    nextPos.x = m_hiddenPanelXPosition;
                }

                m_panelRoot.localPosition = nextPos;
            }
        }
    }

    //SHOW HUD PANEL
    private void _ShowHUDPanel(float deltaTime) {
        // Mirror of the hide slide: moves right until the x saved from the prefab, clamped there.
        if (m_isPanelShown) {
            if (m_panelRoot.localPosition.x < m_shownPanelXPosition) {
                Vector3 nextPos = m_panelRoot.localPosition;
                nextPos.x += PANEL_MOVE_SPEED * deltaTime;

                if(nextPos.x >= m_shownPanelXPosition) {
                    nextPos.x = m_shownPanelXPosition;
                }

                m_panelRoot.localPosition = nextPos;
            }
        }
    }

    //ROTATES TOGGLE BUTTON
    private void _RotateRightToggleButton() {
        // "Right" is the prefab orientation; "left" resets to it and then turns 180 degrees about
        // z, so repeated calls never accumulate rotation.
        m_toggleHUDButton.transform.localRotation = Quaternion.identity;
    }

    //ROTATES THE TOGGLE BUTTON
    private void _RotateLeftToggleButton() {
        _RotateRightToggleButton();
        m_toggleHUDButton.transform.Rotate(0f, 0f, 180f);
    }

    //TOGGLE BUTTON TAP BEGAN
    private void _OnToggleHUDButtonTap() {

        // Ignored while the game is not running, e.g. during pause.
        if (m_toggleHUDButton == null || !GameManager.Instance.IsRunning) { return; }
        m_toggleHUDButton.OnPress();
    }

    private void _OnToggleHUDButtonTapEnd() {
        // Flipping the flag is enough to start the slide, because UpdateScript runs the hide or
        // show step every frame according to it.
        m_isPanelShown = !m_isPanelShown;
        m_spriteToHide.enabled = true;

        if (m_isPanelShown) {
            _RotateRightToggleButton();
        }
        else {
            _RotateLeftToggleButton();
        }
    }

    //INITIALIZE TEXTS
    private void _InitializeText() {
        // Places the resource display and collects the HUD text meshes, raising their draw order.
        if(m_hudObj != null) {
            Transform resourceBG = m_hudObj.transform.FindChild("Root/BG Root/BG/Resource BG");
            GameObject uiCamera = GameObject.Find("UICamera");

            if(uiCamera != null) {
                Camera uiCameraComponent = uiCamera.GetComponent<Camera>();
                if(uiCameraComponent != null) {
                    // Screen point (0, height) is the top-left corner, so the resource background
                    // is anchored there in UI-camera world space.
                    Vector3 pos = uiCameraComponent.ScreenToWorldPoint(new Vector3(0f, Screen.height, 0f));
                    pos.z = 0f;
                    resourceBG.position = pos;
                }
            }

            Transform resources = m_hudObj.transform.FindChild("Root/BG Root/BG/Resource BG/Root/Text/Resources");
            if(resources != null) {
                MeshRenderer renderer = resources.GetComponent<MeshRenderer>();
                if(renderer != null) {
                    // Order 8 on the UI layer puts the text above the gauge pieces, whose orders
                    // range from 2 to 5.
                    renderer.sortingLayerName = "UI";
                    renderer.sortingOrder = 8;
                }

                m_resourcesText = resources.GetComponent<TextMesh>();
            }

            Transform atp = m_hudObj.transform.FindChild("Root/BG Root/BG/Resource BG/Root/Text/ATP");
            if(atp != null) {
                MeshRenderer renderer = atp.GetComponent<MeshRenderer>();
                if(renderer != null) {
                    renderer.sortingLayerName = "UI";
                    renderer.sortingOrder = 8;
                }
            }


            // The HUD circle: a sprite plus name and capacity texts showing the selected button
            // type or the active map cell.
            Transform activeCell = m_hudObj.transform.FindChild("Root/BG Root/Cell Sprite");
            if(activeCell != null) {
                m_activeCellRenderer = activeCell.GetComponent<SpriteRenderer>();

                Transform capacityText = activeCell.FindChild("Capacity");
                if(capacityText != null) {
                    m_activeCellCapacityText = capacityText.GetComponent<TextMesh>();
                    MeshRenderer renderer = capacityText.GetComponent<MeshRenderer>();
                    if(renderer != null) {
                        renderer.sortingLayerName = "UI";
                        renderer.sortingOrder = 8;
                    }
                }

                Transform nameText = activeCell.FindChild("Name");
                if(nameText != null) {
                    m_activeCellNameText = nameText.GetComponent<TextMesh>();
                    MeshRenderer renderer = nameText.GetComponent<MeshRenderer>();
                    if (renderer != null) {
                        renderer.sortingLayerName = "UI";
                        renderer.sortingOrder = 8;
                    }
                }
            }
        }
    }

    public void UpdateHUDActiveCell() {
        // Shows the active map cell's name and sprite with the capacity line blank; with no active
        // cell it leaves the circle as it was.
        if(CellController.HasActiveCell) {
            if(m_activeCellCapacityText != null) {
                m_activeCellCapacityText.text = string.Empty;
            }
            if(m_activeCellNameText != null) {
                m_activeCellNameText.text = CellController.ActiveCellNameText();
            }
            if (m_activeCellRenderer != null) {
                m_activeCellRenderer.sprite = CellController.ActiveCellSprite();
            }
        }
    }

    /// <summary>
    /// Empties all three circle fields; ZoomOut and pausing call this.
    /// </summary>
    private void _ClearHUDCircle() {
        if(m_activeCellCapacityText != null) {
            m_activeCellCapacityText.text = string.Empty;
        }
        if (m_activeCellNameText != null) {
            m_activeCellNameText.text = string.Empty;
        }
        if(m_activeCellRenderer != null) {
            m_activeCellRenderer.sprite = null;
        }
    }

    //UPDATE THE RESOURCE TEXT DEPENDING ON THE CELL TYPE SELECTED
    private void _UpdateHUDCircleText() {
        // Clears first, so with NONE selected the circle is left empty; otherwise a cost of 10
        // would read "Cost: 10 ATP".
        _ClearHUDCircle();
        if (m_currentCellType != CellController.CellTypes.NONE) {
            if(m_activeCellCapacityText != null) {
                m_activeCellCapacityText.text = "Cost: " + CellController.CellResourceCost(m_currentCellType) + " ATP";
            }
            if(m_activeCellNameText != null) {
                m_activeCellNameText.text = CellController.CellTypeName(m_currentCellType);
            }
            if(m_activeCellRenderer != null) {
                m_activeCellRenderer.sprite = m_spriteDictionary[m_currentCellType];
            }
        }
    }

    //INITIALIZE POSITIONS OF HUD ELEMENTS
    private void _PositionHUD() {
        // Anchors HUD parts to screen positions through the UI camera; without one, the prefab
        // positions stay.
        Camera uiCamera = null;

        GameObject uiCameraObject = GameObject.Find("UICamera");
        if(uiCameraObject != null) {
            uiCamera = uiCameraObject.GetComponent<Camera>();
        }

        if(uiCamera != null) {
            Vector3 pos = m_hudObj.transform.position;
            // HUD root goes to the bottom-centre of the screen, at z 0.
            pos = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, 0f, 0f));
            m_hudObj.transform.position = new Vector3(pos.x, pos.y, 0f);

            Transform innerHUD = m_hudObj.transform.FindChild("Root/BG Root");
            if(innerHUD != null) {
                // Screen point (0,0) is the bottom-left corner, where the panel background is
                // anchored.
                Vector3 innerPos = uiCamera.ScreenToWorldPoint(Vector3.zero);
                innerPos.z = 0f;
                innerHUD.position = innerPos;
            }

            Transform buttons = m_hudObj.transform.FindChild("Root/Buttons");
            if(buttons != null) {
                // Screen point (width, height) is the top-right corner, where the pause button
                // group sits.
                Vector3 buttonsPos = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
                buttonsPos.z = 0f;
                buttons.position = buttonsPos;
            }
        }
    }

    //INITIALIZE BUTTONS ON HUD FOR SELECTING CELLS
    private void _InitializeButtons() {
        // Slots WBC_1 to WBC_5 map to NEUTRO, EOS, BAS, LYMPHO and MONO and to WBCList entries 0
        // to 4, so the list needs at least five entries. Locked slots get no TapButton and keep
        // their prefab sprite.
        if(m_hudObj != null) {
            Transform cellOneButtonTransform = m_hudObj.transform.FindChild("Root/BG Root/BG/WBC_Panels/NonButton/WBC_1");
            if(cellOneButtonTransform != null) {
                if(!m_levelManager.WBCList[0].IsLocked) {
                    m_cellOneButton = cellOneButtonTransform.gameObject.AddComponent<TapButton>();
                    m_cellOneButton.Initialize();
                    m_cellOneButton.SetStartDelegate(_OnCellOneButtonTap);
                    m_cellOneButton.SetEndDelegate(_OnCellOneTapEnd);
                    m_buttonOneRenderer = cellOneButtonTransform.gameObject.GetComponent<SpriteRenderer>();

                    if(m_buttonOneRenderer != null) {
                        // Order 1 keeps the button behind its cost label, which is drawn at order
                        // 4.
                        m_buttonOneRenderer.sprite = GameManager.Instance.GetSprite(CellController.CellTypes.NEUTRO);
                        m_buttonOneRenderer.sortingOrder = 1;
                    }

                    Transform costTransform = cellOneButtonTransform.FindChild("Cost");
                    if (costTransform != null) {
                        TextMesh costTextMesh = costTransform.GetComponent<TextMesh>();
                        if (costTextMesh != null) {
                            // Cost text is shown only for unlocked slots; the label object is
                            // activated here.
                            costTextMesh.text = "Cost: " + CellController.CellResourceCost(CellController.CellTypes.NEUTRO).ToString();
                            costTransform.gameObject.SetActive(true);
                        }

                        var renderer = costTransform.GetComponent<MeshRenderer>();
                        if (renderer != null) {
                            renderer.sortingLayerName = "UI";
                            renderer.sortingOrder = 4;
                        }

                        // The label is moved to the button's parent before scaling, so the 0.5
                        // scale is relative to the panel instead of the button.
                        costTransform.parent = cellOneButtonTransform.parent;
                        costTransform.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    }
                }
            }

            // Same setup as slot one, for EOS.
            Transform cellTwoButtonTransform = m_hudObj.transform.FindChild("Root/BG Root/BG/WBC_Panels/NonButton/WBC_2");
            if(cellTwoButtonTransform != null) {
                if(!m_levelManager.WBCList[1].IsLocked) {
                    m_cellTwoButton = cellTwoButtonTransform.gameObject.AddComponent<TapButton>();
                    m_cellTwoButton.Initialize();
                    m_cellTwoButton.SetStartDelegate(_OnCellTwoButtonTap);
                    m_cellTwoButton.SetEndDelegate(_OnCellTwoTapEnd);
                    m_buttonTwoRenderer = cellTwoButtonTransform.gameObject.GetComponent<SpriteRenderer>();

                    if (m_buttonTwoRenderer != null) {
                        m_buttonTwoRenderer.sprite = GameManager.Instance.GetSprite(CellController.CellTypes.EOS);
                        m_buttonTwoRenderer.sortingOrder = 1;
                    }

                    Transform costTransform = cellTwoButtonTransform.FindChild("Cost");
                    if (costTransform != null) {
                        TextMesh costTextMesh = costTransform.GetComponent<TextMesh>();
                        if (costTextMesh != null) {
                            costTextMesh.text = "Cost: " + CellController.CellResourceCost(CellController.CellTypes.EOS).ToString();
                            costTransform.gameObject.SetActive(true);
                        }

                        var renderer = costTransform.GetComponent<MeshRenderer>();
                        if (renderer != null) {
                            renderer.sortingLayerName = "UI";
                            renderer.sortingOrder = 4;
                        }

                        costTransform.parent = cellTwoButtonTransform.parent;
                        costTransform.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    }
                }
            }

            // Same setup, for BAS.
            Transform cellThreeButtonTransform = m_hudObj.transform.FindChild("Root/BG Root/BG/WBC_Panels/NonButton/WBC_3");
            if(cellThreeButtonTransform != null) {
                if(!m_levelManager.WBCList[2].IsLocked) {
                    m_cellThreeButton = cellThreeButtonTransform.gameObject.AddComponent<TapButton>();
                    m_cellThreeButton.Initialize();
                    m_cellThreeButton.SetStartDelegate(_OnCellThreeButtonTap);
                    m_cellThreeButton.SetEndDelegate(_OnCellThreeTapEnd);
                    m_buttonThreeRenderer = cellThreeButtonTransform.gameObject.GetComponent<SpriteRenderer>();

                    if (m_buttonThreeRenderer != null) {
                        m_buttonThreeRenderer.sprite = GameManager.Instance.GetSprite(CellController.CellTypes.BAS);
                        m_buttonThreeRenderer.sortingOrder = 1;
                    }

                    Transform costTransform = cellThreeButtonTransform.FindChild("Cost");
                    if (costTransform != null) {
                        TextMesh costTextMesh = costTransform.GetComponent<TextMesh>();
                        if (costTextMesh != null) {
                            costTextMesh.text = "Cost: " + CellController.CellResourceCost(CellController.CellTypes.BAS).ToString();
                            costTransform.gameObject.SetActive(true);
                        }

                        var renderer = costTransform.GetComponent<MeshRenderer>();
                        if (renderer != null) {
                            renderer.sortingLayerName = "UI";
                            renderer.sortingOrder = 4;
                        }

                        costTransform.parent = cellThreeButtonTransform.parent;
                        costTransform.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    }
                }
            }

            // Same setup, for LYMPHO.
            Transform cellFourButtonTransform = m_hudObj.transform.FindChild("Root/BG Root/BG/WBC_Panels/NonButton/WBC_4");
            if(cellFourButtonTransform != null) {
                if(!m_levelManager.WBCList[3].IsLocked) {
                    m_cellFourButton = cellFourButtonTransform.gameObject.AddComponent<TapButton>();
                    m_cellFourButton.Initialize();
                    m_cellFourButton.SetStartDelegate(_OnCellFourButtonTap);
                    m_cellFourButton.SetEndDelegate(_OnCellFourTapEnd);
                    m_buttonFourRenderer = cellFourButtonTransform.gameObject.GetComponent<SpriteRenderer>();

                    if (m_buttonFourRenderer != null) {
                        m_buttonFourRenderer.sprite = GameManager.Instance.GetSprite(CellController.CellTypes.LYMPHO);
                        m_buttonFourRenderer.sortingOrder = 1;
                    }

                    Transform costTransform = cellFourButtonTransform.FindChild("Cost");
                    if (costTransform != null) {
                        TextMesh costTextMesh = costTransform.GetComponent<TextMesh>();
                        if (costTextMesh != null) {
                            costTextMesh.text = "Cost: " + CellController.CellResourceCost(CellController.CellTypes.LYMPHO).ToString();
                            costTransform.gameObject.SetActive(true);
                        }

                        var renderer = costTransform.GetComponent<MeshRenderer>();
                        if (renderer != null) {
                            renderer.sortingLayerName = "UI";
                            renderer.sortingOrder = 4;
                        }

                        costTransform.parent = cellFourButtonTransform.parent;
                        costTransform.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    }
                }
            }

            // Same setup, for MONO.
            Transform cellFiveButtonTransform = m_hudObj.transform.FindChild("Root/BG Root/BG/WBC_Panels/NonButton/WBC_5");
            if(cellFiveButtonTransform != null) {
                if(!m_levelManager.WBCList[4].IsLocked) {
                    m_cellFiveButton = cellFiveButtonTransform.gameObject.AddComponent<TapButton>();
                    m_cellFiveButton.Initialize();
                    m_cellFiveButton.SetStartDelegate(_OnCellFiveButtonTap);
                    m_cellFiveButton.SetEndDelegate(_OnCellFiveTapEnd);
                    m_buttonFiveRenderer = cellFiveButtonTransform.gameObject.GetComponent<SpriteRenderer>();

                    if (m_buttonFiveRenderer != null) {
                        m_buttonFiveRenderer.sprite = GameManager.Instance.GetSprite(CellController.CellTypes.MONO);
                        m_buttonFiveRenderer.sortingOrder = 1;
                    }

                    Transform costTransform = cellFiveButtonTransform.FindChild("Cost");
                    if (costTransform != null) {
                        TextMesh costTextMesh = costTransform.GetComponent<TextMesh>();
                        if (costTextMesh != null) {
                            costTextMesh.text = "Cost: " + CellController.CellResourceCost(CellController.CellTypes.MONO).ToString();
                            costTransform.gameObject.SetActive(true);
                        }

                        var renderer = costTransform.GetComponent<MeshRenderer>();
                        if (renderer != null) {
                            renderer.sortingLayerName = "UI";
                            renderer.sortingOrder = 4;
                        }

                        costTransform.parent = cellFiveButtonTransform.parent;
                        costTransform.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    }
                }
            }
        }
    }

    //UPDATE THE PAUSE BUTTONS
    private void _UpdatePauseButtons(float deltaTime) {
        // TapButtons are polled here instead of updating themselves; a nulled or never-created
        // button is skipped.
        if (m_homeButton != null) {
            m_homeButton.UpdateButton(deltaTime);
        }

        if (m_resumeButton != null) {
            m_resumeButton.UpdateButton(deltaTime);
        }

        if (m_sfxButton != null) {
            m_sfxButton.UpdateButton(deltaTime);
        }

        if (m_bgmButton != null) {
            m_bgmButton.UpdateButton(deltaTime);
        }

        if(m_yesButton != null) {
            m_yesButton.UpdateButton(deltaTime);
        }

        if(m_noButton != null) {
            m_noButton.UpdateButton(deltaTime);
        }
    }

    //UPDATE THE TAP BUTTONS
    private void _UpdateTapButtons(float deltaTime) {
        // The panel toggle is polled with the cell buttons; locked cell slots are null and
        // skipped.
        if (m_toggleHUDButton != null) {
            m_toggleHUDButton.UpdateButton(deltaTime);
        }

        if(m_cellOneButton != null) {
            m_cellOneButton.UpdateButton(deltaTime);
        }
        if(m_cellTwoButton != null) {
            m_cellTwoButton.UpdateButton(deltaTime);
        }
        if(m_cellThreeButton != null) {
            m_cellThreeButton.UpdateButton(deltaTime);
        }
        if(m_cellFourButton != null) {
            m_cellFourButton.UpdateButton(deltaTime);
        }
        if(m_cellFiveButton != null) {
            m_cellFiveButton.UpdateButton(deltaTime);
        }
    }

    /// <summary>
    /// Ignored when not running or during the tutorial; otherwise any active map cell is deselected
    /// before the pressed visual, so the HUD circle can show the button type.
    /// </summary>
    private void _OnCellOneButtonTap() {
        if (m_cellOneButton == null || !GameManager.Instance.IsRunning) { return; }
        if(GameManager.Instance.IsDoingTutorial) { return; }
        CellController.ClearActiveCell();
        m_cellOneButton.OnPress();
    }

    private void _OnCellTwoButtonTap() {
        if (m_cellTwoButton == null || !GameManager.Instance.IsRunning) { return; }
        if(GameManager.Instance.IsDoingTutorial) { return; }
        CellController.ClearActiveCell();
        m_cellTwoButton.OnPress();
    }

    private void _OnCellThreeButtonTap() {
        if (m_cellThreeButton == null || !GameManager.Instance.IsRunning) { return; }
        if(GameManager.Instance.IsDoingTutorial) { return; }
        CellController.ClearActiveCell();
        m_cellThreeButton.OnPress();
    }

    private void _OnCellFourButtonTap() {
        if (m_cellFourButton == null || !GameManager.Instance.IsRunning) { return; }
        if(GameManager.Instance.IsDoingTutorial) { return; }
        CellController.ClearActiveCell();
        m_cellFourButton.OnPress();
    }

    private void _OnCellFiveButtonTap() {
        if (m_cellFiveButton == null || !GameManager.Instance.IsRunning) { return; }
        if(GameManager.Instance.IsDoingTutorial) { return; }
        CellController.ClearActiveCell();
        m_cellFiveButton.OnPress();
    }

    /// <summary>
    /// Each end handler passes its fixed type and its own renderer, whose x positions the
    /// highlight.
    /// </summary>
    private void _OnCellOneTapEnd() {
        _OnTapEnd(CellController.CellTypes.NEUTRO, m_buttonOneRenderer);
    }

    private void _OnCellTwoTapEnd() {
        _OnTapEnd(CellController.CellTypes.EOS, m_buttonTwoRenderer);
    }

    private void _OnCellThreeTapEnd() {
        _OnTapEnd(CellController.CellTypes.BAS, m_buttonThreeRenderer);
    }

    private void _OnCellFourTapEnd() {
        _OnTapEnd(CellController.CellTypes.LYMPHO, m_buttonFourRenderer);
    }

    private void _OnCellFiveTapEnd() {
        _OnTapEnd(CellController.CellTypes.MONO, m_buttonFiveRenderer);
    }

    //CHANGE TYPE OF CELL TO CREATE
    private void _OnTapEnd(CellController.CellTypes newCellType, SpriteRenderer buttonSprite) {
        // Tapping a new type selects it and moves the highlight; tapping the selected type again
        // clears it and disables spawn points. Spawn points are enabled whenever a type remains
        // selected.
        if(GameManager.Instance != null && !GameManager.Instance.IsRunning) { return; }
        if(GameManager.Instance.IsDoingTutorial) { return; }
        if (m_currentCellType != newCellType) {
            m_currentCellType = newCellType;
            _ShowHighlight(buttonSprite.transform.position.x);
        }
        else {
            m_currentCellType = CellController.CellTypes.NONE;
            _HideHighlight();
            _DisableSpawnPoint();
        }
        if(m_currentCellType != CellController.CellTypes.NONE) {
            _EnableSpawnPoint();
        }
        // ZoomOut clears the HUD circle, so the circle is refilled after it for the current
        // selection.
        ZoomOut();
        _UpdateHUDCircleText();
    }

    //DECREASES RESOURCES BASED ON CELL SELECTED
    private bool _DecreaseResources(int amount) {
        // Subtracts first and keeps the result only if it is not negative, e.g. 12 - 15 = -3 is
        // rolled back to 12 and returns false, while 12 - 12 leaves 0 and returns true.
        m_currentResources -= amount;
        if (m_currentResources >= 0) {
            // The display is updated only on success.
            m_resourcesText.text = m_currentResources.ToString();
            return true;
        }

        m_currentResources += amount;
        return false;
    }

#region Game Status Functions
    /// <summary>
    /// The lose check runs only when the win check returns false, so a level cannot end both ways
    /// in one call.
    /// </summary>
    public void CheckGameCondition() {
        if (!_CheckWinCondition()) {
            _CheckLoseCondition();
        }
    }

    //CHECK FOR WIN CONDITION
    private bool _CheckWinCondition() {
        // A win needs an enemy count of 0. Achievements are updated first, then the tutorial may
        // advance from step 21.
        if(EnemyManager.Instance != null && EnemyManager.Instance.EnemyCount == 0) {
            if (GameManager.Instance != null) {
                GameManager.Instance.AchievementUpdate();
            }

            if(m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_21) {
                m_tutorialManager.NextState();
                m_tutorialManager.RevealScreen();
            }

            // Outside the tutorial a win turns the tutorial off for good, saves, records the
            // result with current ATP and leaves the scene.
            if(!m_tutorialManager.IsEnabled) {
                DataManager.Instance.IsTutorialEnabled = false;
                DataManager.Instance.Save();
                m_levelManager.UpdateMapStatus(true, m_currentResources, EnemyManager.Instance.EnemiesLeft, m_currentResources);
                _DestroyScene();
                return true;
            }
        }

        // In tutorial step 22, zero enemies returns true without ending the level, which
        // suppresses the lose check.
        if(m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_22) {
            if(EnemyManager.Instance.EnemyCount == 0) {
                return true;
            }
        }

        return false;
    }


    //CHEKCS FOR LOSE CONDITION
    private void _CheckLoseCondition() {
        // Loss is only possible below 5 ATP. With no cells left it is immediate; otherwise the
        // level continues only while some cell type can still fight a matching enemy.
        if(m_currentResources < 5) {
            if(m_cellList.Count == 0) {
                if (GameManager.Instance != null) {
                    GameManager.Instance.AchievementUpdate();
                }
                m_levelManager.UpdateMapStatus(false, m_currentResources, EnemyManager.Instance.EnemiesLeft, m_currentResources);
                _DestroyScene();
            }
            else if(EnemyManager.Instance != null) {
                // Off the TORSO map matches are global: general cells against general enemies, and
                // EOS or BAS cells against specific enemies or an invasion.
                if(m_levelManager.ChosenMap != LevelManager.BODY.TORSO) {
                    if(_HasGeneralCell() && EnemyManager.Instance.HasGeneralCell()) {
                        return;
                    }
                    if(_HasSpecificCell() && EnemyManager.Instance.HasSpecificCell()) {
                        return;
                    }
                    if(_HasSpecificCell() && EnemyManager.Instance.HasInvasion()) {
                        return;
                    }
                }
                else {
                    // On TORSO each match must be on the same side, e.g. one EOS on LEFT with
                    // specific enemies only on RIGHT and 3 ATP is a loss.
                    if(_HasGeneralCell(Enemy.SpawnSide.LEFT) && EnemyManager.Instance.HasGeneralCell(Enemy.SpawnSide.LEFT)) {
                        return;
                    }
                    if(_HasGeneralCell(Enemy.SpawnSide.RIGHT) && EnemyManager.Instance.HasGeneralCell(Enemy.SpawnSide.RIGHT)) {
                        return;
                    }

                    if(_HasSpecificCell(Enemy.SpawnSide.LEFT) && EnemyManager.Instance.HasSpecificCell(Enemy.SpawnSide.LEFT)) {
                        return;
                    }
                    if(_HasSpecificCell(Enemy.SpawnSide.RIGHT) && EnemyManager.Instance.HasSpecificCell(Enemy.SpawnSide.RIGHT)) {
                        return;
                    }

                    if(_HasSpecificCell(Enemy.SpawnSide.LEFT) && EnemyManager.Instance.HasInvasion(Enemy.SpawnSide.LEFT)) {
                        return;
                    }

                    if(_HasSpecificCell(Enemy.SpawnSide.RIGHT) && EnemyManager.Instance.HasInvasion(Enemy.SpawnSide.RIGHT)) {
                        return;
                    }
                }
                // Reached when no match kept the level going: record a failed result and leave the
                // scene.
                if (GameManager.Instance != null) {
                    GameManager.Instance.AchievementUpdate();
                }
                m_levelManager.UpdateMapStatus(false, m_currentResources, EnemyManager.Instance.EnemiesLeft, m_currentResources);
                _DestroyScene();
            }
        }
    }

    /// <summary>
    /// With NONE as the side, any side counts.
    /// </summary>
    private bool _HasSpecificCell() {
        return _HasSpecificCell(Enemy.SpawnSide.NONE);
    }

    /// <summary>
    /// True if any listed cell is EOS or BAS and, unless the side is NONE, was spawned on that
    /// side.
    /// </summary>
    private bool _HasSpecificCell(Enemy.SpawnSide spawnSide) {
        for(int i = 0; i< m_cellList.Count; i++) {
            var controller = m_cellList[i].GetComponent<CellController>();
            if(controller != null) {
                if(_IsSpecificCell(controller.CellType)) {
                    if(spawnSide == Enemy.SpawnSide.NONE) {
                        return true;
                    }
                    else if(controller.SideSpawned == spawnSide) {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    private bool _HasGeneralCell() {
        return _HasGeneralCell(Enemy.SpawnSide.NONE);
    }

    /// <summary>
    /// General means any type other than EOS, BAS or NONE; the side filter works as in
    /// _HasSpecificCell.
    /// </summary>
    private bool _HasGeneralCell(Enemy.SpawnSide spawnSide) {
        for (int i = 0; i < m_cellList.Count; i++) {
            var controller = m_cellList[i].GetComponent<CellController>();
            if (controller != null) {
                if (!_IsSpecificCell(controller.CellType) && controller.CellType != CellController.CellTypes.NONE) {
                    if (spawnSide == Enemy.SpawnSide.NONE) {
                        return true;
                    }
                    else if (controller.SideSpawned == spawnSide) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only EOS and BAS count as specific; every other type, including NONE, returns false.
    /// </summary>
    private bool _IsSpecificCell(CellController.CellTypes cellType) {
        if(cellType == CellController.CellTypes.EOS) {
            return true;
        }

        if(cellType == CellController.CellTypes.BAS) {
            return true;
        }

        return false;
    }
#endregion

    /// <summary>
    /// True while a cell type button is selected and a spawn tap would try to create a cell.
    /// </summary>
    public bool HasSelectedCell {
        get {
            return m_currentCellType != CellController.CellTypes.NONE;
        }
    }

    //SPAWN A CELL
    private void _SpawnCell(Vector2 position) {
        // With no selection a spawn tap only plays the failed-spawn sound.
        if (m_currentCellType != CellController.CellTypes.NONE) {
            // Cost is deducted before creating; if ATP is short the out-of-mana sound plays and
            // the selection stays, so the player can still pick another point.
            if(!_DecreaseResources(CellController.CellResourceCost(m_currentCellType))) {
                _PlayOutOfManaSound();
                return;
            }
            // After a successful spawn the selection and highlight are cleared, so each cell needs
            // a new button tap.
            _CreateCell(position, m_currentCellType);
            m_currentCellType = CellController.CellTypes.NONE;
            _HideHighlight();
        } 
        else {
            _PlayFailedSpawnSound();
        }
    }

    /// <summary>
    /// Clears the selection and highlight but leaves the spawn point state as it is.
    /// </summary>
    public void RemoveHUDCurrentCellSelected() {
        m_currentCellType = CellController.CellTypes.NONE;
        _HideHighlight();
    }

#region Camera Zoom Functions
    //UPDATE THE ZOOM, USING SMOOTHSTEP
    private bool _UpdateZoom(float deltaTime) {
        // The camera gets the previous frame's zoom value before it is stepped, so it trails the
        // computed value by one frame.
        if (Camera.main != null && Camera.main.orthographicSize != m_currentZoom) {
            Camera.main.orthographicSize = m_currentZoom;
        }

        float delta = ZOOM_SPEED * deltaTime;
        // Zoomed in shrinks the size toward 0.7; otherwise it grows toward 3.2. At 2 units per
        // second the 2.5-unit range takes 1.25 s.
        if (m_isZoomed) {
            if (m_currentZoom > MAX_ZOOM) {
                m_currentZoom -= delta;
                return false;
            }
            
            // The last step may overshoot 0.7; the next frame snaps to it exactly, so
            // IsFinishedZoomingIn and IsZooming can see the end value.
            m_currentZoom = MAX_ZOOM;
            return true;
        }

        if(m_currentZoom < MIN_ZOOM) {
            m_currentZoom += delta;
            return false;
        }

        // The same exact snap at 3.2 for zooming out.
        m_currentZoom = MIN_ZOOM;
        return true;
    }

    //ZOOM IN THE "CAMERA"
    public void ZoomIn() {
        // In tutorial step 16, zooming in advances the tutorial and re-enables input.
        if(m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_16) {
            m_tutorialManager.HideScreen();
            m_tutorialManager.NextState();
            m_tutorialManager.RevealScreen();
            GameManager.Instance.EnableInputTutorial();
        }

        // Zooming in also hides the panel, points the toggle left and disables spawn points, so no
        // cell can be placed while zoomed.
        m_isZoomed = true;
        m_isPanelShown = false;
        _RotateLeftToggleButton();
        _DisableSpawnPoint();
    }

    //ZOOM OUT THE "CAMERA"
    public void ZoomOut() {
        // In tutorial step 17, zooming out advances the tutorial and disables input.
        if(m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_17) {
            m_tutorialManager.HideScreen();
            m_tutorialManager.NextState();
            m_tutorialManager.RevealScreen();
            GameManager.Instance.DisableInputTutorial();
        }

        // Zooming out shows the panel and clears the HUD circle; spawn points are left as they
        // are, to be enabled by a selection.
        m_isZoomed = false;
        m_isPanelShown = true;
        _RotateRightToggleButton();
        _ClearHUDCircle();
        m_spriteToHide.enabled = true;
    }
#endregion

#region Spawn Enabler + Spawn Disabler
    /// <summary>
    /// Does nothing until both the renderers and the enabled sprite were loaded.
    /// </summary>
    private void _EnableSpawnPoint() {
        if(m_spawnRenderers != null && m_enabledSprite != null) {
            foreach(var spawnRenderer in m_spawnRenderers) {
                // Renderers directly under a node named SpawnPoints swap sprites; deeper renderers
                // are shown or hidden instead.
                if(spawnRenderer.transform.parent.name == "SpawnPoints") {
                    spawnRenderer.sprite = m_enabledSprite;
                }
                else {
                    spawnRenderer.gameObject.SetActive(true);
                }
            }

            // Colliders under the HUD spawn root are toggled along with the sprites, which gates
            // whether taps on spawn points register.
            for(int i = 0; i< m_spawnColliders.Length; i++) {
                m_spawnColliders[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// Exact mirror of _EnableSpawnPoint, using the disabled sprite and hiding the deeper
    /// renderers.
    /// </summary>
    private void _DisableSpawnPoint() {
        if (m_spawnRenderers != null && m_disabledSprite != null) {
            foreach (var spawnRenderer in m_spawnRenderers) {
                if(spawnRenderer.transform.parent.name == "SpawnPoints") {
                    spawnRenderer.sprite = m_disabledSprite;
                }
                else {
                    spawnRenderer.gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < m_spawnColliders.Length; i++) {
                m_spawnColliders[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Sprites load by type; a missing asset leaves the field null, which turns both toggles into
    /// no-ops.
    /// </summary>
    private void _InitSpawnPointEnabling() {
        m_enabledSprite = Resources.Load(ENABLED_PATH, typeof(Sprite)) as Sprite;
        m_disabledSprite = Resources.Load(DISABLED_PATH, typeof(Sprite)) as Sprite;

        if(MapRoot != null) {
            // FindChild(...).gameObject throws if the map has no BG/SpawnPoints child.
            GameObject spawnPointRoot = MapRoot.FindChild("BG/SpawnPoints").gameObject;
            m_spawnRenderers = spawnPointRoot.GetComponentsInChildren<SpriteRenderer>();
        }

        if(m_hudObj != null && m_spawnRoot != null) {
            m_spawnColliders = m_spawnRoot.GetComponentsInChildren<CircleCollider2D>();
        }
    }
#endregion

#region Smoothstepping Functions
    //SMOOTHSTEP TO DEFAULT MAP CENTER
    private void _SmoothStepMapToDefaultPosition(float deltaTime) {
        // Moves the map back to its default spot while zoomed out. The counter grows by deltaTime
        // / MOVE_TIME, so the SmoothStep factor reaches 1 after MOVE_TIME seconds, and the
        // position holds there until the counter reaches MOVE_TIME.
        if(m_mapRoot != null && m_smoothStepTime < MOVE_TIME && !m_isZoomed) {
            m_smoothStepTime += deltaTime / MOVE_TIME;
            // Mathf.SmoothStep eases from the saved start to the end with zero speed at both ends.
            m_smoothStepCurPos.x = Mathf.SmoothStep(m_smoothStepLastPos.x, m_mapDefaultPos.x, m_smoothStepTime);
            m_smoothStepCurPos.y = Mathf.SmoothStep(m_smoothStepLastPos.y, m_mapDefaultPos.y, m_smoothStepTime);
            m_mapRoot.position = m_smoothStepCurPos;
        }
    }

    //SMOOTHSTEP TO ACTIVE CELL
    private void _SmoothStepMapToActiveCell(float deltaTime) {
        // Zoomed-in counterpart that moves the map toward m_smoothDestPos, and only while a map
        // cell is active.
        if(m_mapRoot != null && CellController.HasActiveCell && m_smoothStepTime < MOVE_TIME && m_isZoomed) {
            m_smoothStepTime += deltaTime / MOVE_TIME;
            m_smoothStepCurPos.x = Mathf.SmoothStep(m_smoothStepLastPos.x, m_smoothDestPos.x, m_smoothStepTime);
            m_smoothStepCurPos.y = Mathf.SmoothStep(m_smoothStepLastPos.y, m_smoothDestPos.y, m_smoothStepTime);
            m_mapRoot.position = m_smoothStepCurPos;
        }
    }

    //MOVE BODY TO A POINT
    private bool _MoveMapToPosition(Vector3 startPoint, Vector2 endPoint, float deltaTime) {
        // One proportional step toward the end point, returning whether the map moved.
        float delta = MOVE_SPEED * deltaTime;
        float distanceX = Mathf.Abs(endPoint.x - startPoint.x);
        float distanceY = Mathf.Abs(endPoint.y - startPoint.y);

        float mvmtX = 0f;
        float mvmtY = 0f;

        // Axes closer than MOVE_SENSITIVITY get no step. The map moves when either axis has a
        // step.
        if(distanceX > MOVE_SENSITIVITY) {
            // The step is the remaining gap times MOVE_SPEED × deltaTime, signed toward the
            // target, e.g. a gap of 1 at 0.02 s gives 0.024.
            if(endPoint.x > startPoint.x) {
                mvmtX = distanceX * delta;
            }
            else if(endPoint.x < startPoint.x) {
                mvmtX = distanceX * -delta;
            }

            // Steps below 0.001 are enlarged 1.5× to speed up the tail of the approach.
            if(Mathf.Abs(mvmtX) < ADJUSTMENT_THRESHOLD) {
                mvmtX *= MOVE_ADJUSTMENT;
            }
        }


        if(distanceY > MOVE_SENSITIVITY) {
            if (endPoint.y > startPoint.y) {
                mvmtY = distanceY * delta;
            }
            else if (endPoint.y < startPoint.y) {
                mvmtY = distanceY * -delta;
            }

            if(Mathf.Abs(mvmtY) < ADJUSTMENT_THRESHOLD) {
                mvmtY *= MOVE_ADJUSTMENT;
            }
        }

        // Returns false once both axes are within MOVE_SENSITIVITY, letting a caller stop
        // stepping.
        if (mvmtX != 0f || mvmtY != 0f) {
            _MoveMap(mvmtX, mvmtY);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds the offsets to the map's world position; z is unchanged.
    /// </summary>
    private void _MoveMap(float xMovement, float yMovement) {
        Vector3 pos = m_mapRoot.transform.position;
        float currentScale = m_mapRoot.transform.localScale.x;
        pos.x += xMovement;
        pos.y += yMovement;

        float xLimit = MAP_X_BOUNDS * (currentScale - 1f);
        float yLimit = MAP_Y_BOUNDS * (currentScale - 1f);

        m_mapRoot.transform.position = pos;
    }
#endregion

#region Move Camera
    //FOLLOW THE CENTER OF THE ACTIVE CELL
    private void _FollowActiveCell(float deltaTime) {
        // Eases the main camera toward the active cell's position every frame while one exists.
        if(CellController.HasActiveCell) {
            _MoveCameraToPosition(Camera.main.transform.position, CellController.ActiveCellPosition, deltaTime);
        }
    }

    //MOVE CAMERA TO DEFAULT SPOT (CENTER OF MAP)
    private void _ResetCameraToDefaultPosition(float deltaTime) {
        // With no active cell the camera eases back to world x 0, y 0; z is never touched.
        if(!CellController.HasActiveCell) {
            _MoveCameraToPosition(Camera.main.transform.position, Vector3.zero, deltaTime);
        }
    }

    //RUN A SINGLE ITERATION OF MOVING TO SPECIFIED POSITION
    private void _MoveCameraToPosition(Vector3 startPoint, Vector2 endPoint, float deltaTime) {
        // Like _MoveMapToPosition but without a dead zone, so the camera keeps closing a fixed
        // share of the gap each frame, e.g. 1.2 / 60 = 2% per frame at 60 fps.
        float delta = MOVE_SPEED * deltaTime;
        float distanceX = Mathf.Abs(endPoint.x - startPoint.x);
        float distanceY = Mathf.Abs(endPoint.y - startPoint.y);

        float mvmtX = 0f;
        float mvmtY = 0f;

        // When start and end are exactly equal on an axis, that axis step stays 0.
        if(endPoint.x > startPoint.x) {
            mvmtX = distanceX * delta;
        }
        else if (endPoint.x < startPoint.x) {
            mvmtX = distanceX * -delta;
        }

        // Small steps are enlarged 1.5× here as well.
        if(Mathf.Abs(mvmtX) < ADJUSTMENT_THRESHOLD) {
            mvmtX *= MOVE_ADJUSTMENT;
        }

        if(endPoint.y > startPoint.y) {
            mvmtY = distanceY * delta;
        }
        else if(endPoint.y < startPoint.y) {
            mvmtY = distanceY * -delta;
        }

        if(Mathf.Abs(mvmtY) < ADJUSTMENT_THRESHOLD) {
            mvmtY *= MOVE_ADJUSTMENT;
        }

        // The camera moves on frames where either axis has a nonzero step.
        if(mvmtX != 0f || mvmtY != 0f) {
            _MoveMainCamera(mvmtX, mvmtY);
        }
    }

    /// <summary>
    /// Shifts only x and y, keeping the camera's z so the orthographic view depth stays the same.
    /// </summary>
    private void _MoveMainCamera(float deltaX, float deltaY) {
        Vector3 pos = Camera.main.transform.position;
        pos.x += deltaX;
        pos.y += deltaY;

        Camera.main.transform.position = pos;
    }
#endregion

#endregion

#endregion
}
