using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owner of one round. Builds the map of the body part chosen in the level select, its graph, the
/// player and enemy managers and the level's pathogens, then runs the round each frame for GameScene:
/// the HUD, the tutorial's in-round steps and the dragging of the selected cell. It also collects
/// what the achievements need and tears the round down at its end.
/// </summary>
public class GameManager : MonoBehaviour {

#region Member Variables

    //SINGLETON
    private static GameManager s_instance = null;
    public static GameManager Instance {
        get { return s_instance; }
    }

    private const string MAP_PREFAB_PATH = "InGame/Body part prefabs/";
    private const string SPAWN_POINTS_PATH = "BG/SpawnPoints";
    private const string PLAYER_MANAGER_NAME = "PlayerManager";
    private const string ENEMY_MANAGER_NAME = "EnemyManager";
    private const float SPAWN_TAP_RADIUS = 0.4f;

    //CELL ICONS, THE SAME ONES THE HUD AND THE BESTIARY USE
    private const string NEUTRO_SPRITE_PATH = "Graphics/Game/Character/NEUTRO";
    private const string EOS_SPRITE_PATH = "Graphics/Game/Character/EOS";
    private const string BASO_SPRITE_PATH = "Graphics/Game/Character/BASO";
    private const string LYMPHO_SPRITE_PATH = "Graphics/Game/Character/LYMPHO";
    private const string MONO_SPRITE_PATH = "Graphics/Game/Character/MONO";

    //SUMMON CODES AS LevelManager.AddConsecWBCSummoned READS THEM
    private const int NEUTRO_CODE = 1;
    private const int LYMPHO_CODE = 2;
    private const int BASO_CODE = 3;
    private const int EOS_CODE = 4;
    private const int MONO_CODE = 5;
    private const int WBC_TYPE_COUNT = 5;

    enum State {
        NONE,
        WAIT_INIT,
        RUNNING,
        FINISHED
    }

    private State m_state = State.NONE;

    private LevelManager m_levelManager = null;
    private TutorialManager m_tutorialManager = null;

    //MAP OF THE CHOSEN BODY PART AND ITS GRAPH
    private GameObject m_mapObj = null;
    private Graph m_graph = null;

    //IN-GAME MANAGERS, CHILDREN OF THIS OBJECT
    private GameObject m_playerManagerObj = null;
    private PlayerManager m_playerManager = null;
    private GameObject m_enemyManagerObj = null;
    private EnemyManager m_enemyManager = null;

    private Dictionary<CellController.CellTypes, Sprite> m_spriteDictionary = null;

    //ROUND FLAGS
    private bool m_isPaused = false;
    private bool m_isTutorialInputDisabled = false;

    //TUTORIAL TAP TRACKING: THE STEP SHOWN AT THE LAST UPDATE, AND WHEN THE CURRENT TOUCH BEGAN
    private bool m_isTutorialTouch = false;
    private TutorialManager.TUTORIAL_STATE m_tutorialLastState = TutorialManager.TUTORIAL_STATE.TUTORIAL_1;
    private TutorialManager.TUTORIAL_STATE m_tutorialTouchState = TutorialManager.TUTORIAL_STATE.TUTORIAL_1;

    //DRAGGING OF THE SELECTED CELL
    private bool m_isDragging = false;

    //WHAT THE ACHIEVEMENTS NEED FROM THIS ROUND
    private Queue<int> m_summonedCodes = new Queue<int>();
    private Queue<int> m_killedCodes = new Queue<int>();
    private List<CellController.CellTypes> m_usedCellTypes = new List<CellController.CellTypes>();
    private int m_cellsSummoned = 0;
    private int m_enemiesSpawned = 0;

    //MAIN CAMERA AS THE ROUND FOUND IT. PLAYERMANAGER ZOOMS AND MOVES IT
    private Vector3 m_cameraPosition = Vector3.zero;
    private float m_cameraSize = 0f;

#endregion

#region Member Functions

#region Provider Functions
    /// <summary>
    /// True once the round has been built and while it is not paused.
    /// </summary>
    public bool IsRunning {
        get { return !m_isPaused && m_state == State.RUNNING; }
    }

    /// <summary>
    /// True while a tutorial step shows an explanation: the cell buttons and battles wait for it.
    /// </summary>
    public bool IsDoingTutorial {
        get { return m_isTutorialInputDisabled; }
    }

    /// <summary>
    /// The round played as part of the tutorial cannot be paused.
    /// </summary>
    public bool IsPauseDisabled {
        get { return m_tutorialManager != null && m_tutorialManager.IsEnabled; }
    }

    public Transform GetMap() {
        if (m_mapObj == null) { return null; }
        return m_mapObj.transform;
    }

    public Graph GetGraph() {
        return m_graph;
    }

    //ICON OF A CELL TYPE; NONE HAS NONE
    public Sprite GetSprite(CellController.CellTypes type) {
        if (m_spriteDictionary != null && m_spriteDictionary.ContainsKey(type)) {
            return m_spriteDictionary[type];
        }
        return null;
    }
#endregion

#region Initialization Functions
    /// <summary>
    /// The latest instance replaces the static one.
    /// </summary>
    private void Awake() { s_instance = this; }

    private void OnDestroy() {
        if (s_instance == this) {
            s_instance = null;
        }
    }

    /// <summary>
    /// Builds what the managers need before they initialize: the round's enemy and cell lists, the
    /// map and its graph. The rest waits in UpdateManager until both managers are ready.
    /// </summary>
    public void Initialize() {
        m_levelManager = LevelManager.Instance;
        m_tutorialManager = TutorialManager.Instance;

        // The round's WBC list and enemy list are made here, before the HUD reads the locks.
        m_levelManager.NotifyStartRound();

        _InitializeSprites();
        _InitializeMap();
        _StoreCamera();

        // PlayerManager asks for the map while it builds the HUD, so the map must exist first.
        _CreatePlayerManager();
        _CreateEnemyManager();

        m_state = State.WAIT_INIT;
    }

    private void _InitializeSprites() {
        m_spriteDictionary = new Dictionary<CellController.CellTypes, Sprite>();
        m_spriteDictionary.Add(CellController.CellTypes.NEUTRO, Resources.Load<Sprite>(NEUTRO_SPRITE_PATH));
        m_spriteDictionary.Add(CellController.CellTypes.EOS, Resources.Load<Sprite>(EOS_SPRITE_PATH));
        m_spriteDictionary.Add(CellController.CellTypes.BAS, Resources.Load<Sprite>(BASO_SPRITE_PATH));
        m_spriteDictionary.Add(CellController.CellTypes.LYMPHO, Resources.Load<Sprite>(LYMPHO_SPRITE_PATH));
        m_spriteDictionary.Add(CellController.CellTypes.MONO, Resources.Load<Sprite>(MONO_SPRITE_PATH));
    }

    //THE MAP PREFAB IS NAMED AFTER THE BODY PART, E.G. "LEFT_ARM"
    private void _InitializeMap() {
        LevelManager.BODY bodyPart = m_levelManager.ChosenMap;
        GameObject original = Resources.Load(MAP_PREFAB_PATH + bodyPart.ToString()) as GameObject;
        if (original == null) {
            Debug.LogError("Failed to load map of " + bodyPart.ToString());
            return;
        }

        m_mapObj = Instantiate(original) as GameObject;
        m_graph = new Graph(_GetGraphBodyPart(bodyPart), m_mapObj.transform);
    }

    private Graph.BodyPart _GetGraphBodyPart(LevelManager.BODY bodyPart) {
        switch (bodyPart) {
            case LevelManager.BODY.TORSO:
                return Graph.BodyPart.TORSO;
            case LevelManager.BODY.LEFT_ARM:
                return Graph.BodyPart.LEFT_ARM;
            case LevelManager.BODY.RIGHT_ARM:
                return Graph.BodyPart.RIGHT_ARM;
            case LevelManager.BODY.LEFT_LEG:
                return Graph.BodyPart.LEFT_LEG;
            case LevelManager.BODY.RIGHT_LEG:
                return Graph.BodyPart.RIGHT_LEG;
        }
        return Graph.BodyPart.HEAD;
    }

    private void _CreatePlayerManager() {
        if (ResourceLib.CreateManager<PlayerManager>(ref m_playerManagerObj, PLAYER_MANAGER_NAME)) {
            m_playerManagerObj.transform.parent = transform;
            m_playerManager = m_playerManagerObj.GetComponent<PlayerManager>();
            m_playerManager.Initialize();
        }
    }

    private void _CreateEnemyManager() {
        if (ResourceLib.CreateManager<EnemyManager>(ref m_enemyManagerObj, ENEMY_MANAGER_NAME)) {
            m_enemyManagerObj.transform.parent = transform;
            m_enemyManager = m_enemyManagerObj.GetComponent<EnemyManager>();
            m_enemyManager.Initialize();
        }
    }

    /// <summary>
    /// Polled every frame until both managers report ready; then the spawn points, the pathogens
    /// and the tutorial are set up and the round starts.
    /// </summary>
    private void _WaitInitialize() {
        if (m_playerManager == null || !m_playerManager.IsFinishedInitializing()) { return; }
        if (m_enemyManager == null || !m_enemyManager.IsFinishedInitializing()) { return; }

        // Tap targets must exist before InitializeMap gives each of them its TapButton.
        _InitializeSpawnPoints();
        m_playerManager.InitializeMap();

        _SpawnEnemies();
        _StartTutorial();

        m_state = State.RUNNING;

        // The level select stopped the menu music; the round plays its own.
        Main.Instance.SoundManager.PlayBGM(GameSoundManager.GameSoundName.InGame);
    }

    /// <summary>
    /// Each spawn point of the map gets a tap target under the HUD's spawn root, at the same world
    /// position and drawn by the same camera as the point.
    /// </summary>
    private void _InitializeSpawnPoints() {
        Transform spawnRoot = m_playerManager.SpawnRoot;
        Transform map = GetMap();
        if (spawnRoot == null || map == null) { return; }

        Transform spawnPoints = map.FindChild(SPAWN_POINTS_PATH);
        if (spawnPoints == null) { return; }

        foreach (Transform spawnPoint in spawnPoints) {
            GameObject tapTarget = new GameObject(spawnPoint.name);
            tapTarget.layer = spawnPoint.gameObject.layer;
            tapTarget.transform.parent = spawnRoot;
            tapTarget.transform.position = spawnPoint.position;

            CircleCollider2D tapCollider = tapTarget.AddComponent<CircleCollider2D>();
            tapCollider.radius = SPAWN_TAP_RADIUS;
            tapCollider.isTrigger = true;
        }
    }

    //EVERY PATHOGEN OF THE LEVEL. THE GRAPH PICKS THE ROUTE OF EACH
    private void _SpawnEnemies() {
        Dictionary<Enemy.EnemyTypes, int> enemyList = m_levelManager.EnemyList;
        if (enemyList == null) { return; }

        foreach (KeyValuePair<Enemy.EnemyTypes, int> entry in enemyList) {
            for (int i = 0; i < entry.Value; i++) {
                m_enemyManager.SpawnEnemy(entry.Key);
            }
        }

        m_enemiesSpawned = m_enemyManager.EnemyCount;
    }

    private void _StoreCamera() {
        if (Camera.main != null) {
            m_cameraPosition = Camera.main.transform.position;
            m_cameraSize = Camera.main.orthographicSize;
        }
    }

    private void _RestoreCamera() {
        if (Camera.main != null && m_cameraSize > 0f) {
            Camera.main.transform.position = m_cameraPosition;
            Camera.main.orthographicSize = m_cameraSize;
        }
    }
#endregion

#region Update Functions
    /// <summary>
    /// Called by GameScene every frame.
    /// </summary>
    public void UpdateManager(float deltaTime) {
        switch (m_state) {
            case State.WAIT_INIT:
                _WaitInitialize();
                break;
            case State.RUNNING:
                _UpdateRound(deltaTime);
                break;
        }
    }

    private void _UpdateRound(float deltaTime) {
        m_playerManager.UpdateScript(deltaTime);
        m_playerManager.UpdateButtons(deltaTime);

        // A give-up on the pause screen ends the round inside UpdateButtons.
        if (m_state != State.RUNNING) { return; }

        _UpdateTutorial();
        _UpdateCellDrag();
    }

    /// <summary>
    /// While the round is running and no tutorial explanation is showing, a touch that begins on no
    /// button and moves drags the selected cell by the distance the finger moved in the world.
    /// </summary>
    private void _UpdateCellDrag() {
        if (!IsRunning || IsDoingTutorial || !CellController.HasActiveCell || Camera.main == null) {
            m_isDragging = false;
            return;
        }

        if (InputHandler.TouchCount == 0) { return; }

        InputHandler.Touch touch = InputHandler.GetTouch(0);
        switch (touch.phase) {
            case TouchPhase.Began:
                // A touch on a button (a cell, the HUD, a spawn point) is that button's.
                m_isDragging = (UIManager.Instance == null || UIManager.Instance.GetButton(touch.position) == null);
                break;
            case TouchPhase.Moved:
                if (m_isDragging) {
                    Vector2 previous = touch.position - touch.deltaPosition;
                    Vector3 from = Camera.main.ScreenToWorldPoint(new Vector3(previous.x, previous.y, 0f));
                    Vector3 to = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0f));
                    Vector2 movement = new Vector2(to.x - from.x, to.y - from.y);
                    CellController.MoveActiveCell(CellController.ActiveCellPosition + movement);
                }
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                m_isDragging = false;
                break;
        }
    }
#endregion

#region Pause Functions
    public void OnPause() {
        m_isPaused = true;
        m_isDragging = false;
    }

    public void OnResume() {
        m_isPaused = false;
    }
#endregion

#region Tutorial Functions
    // The in-round steps of the tutorial. Play is pressed at step 10; the round opens step 11.
    // Steps 11, 12, 13, 15, 20 and 22 are explanations that a tap moves on. The others wait for an
    // action that PlayerManager or CellController reports: 14 spawning a cell, 16 zooming in, 17
    // zooming out, 19 selecting the first cell and 21 winning the round. Input (the cell buttons and
    // battles) is open only at 14, 17 and 21; PlayerManager closes it again after 14 and 17.

    public void EnableInputTutorial() {
        m_isTutorialInputDisabled = false;
    }

    public void DisableInputTutorial() {
        m_isTutorialInputDisabled = true;
    }

    private bool _IsTutorialRunning() {
        return m_tutorialManager != null && m_tutorialManager.IsEnabled;
    }

    private void _StartTutorial() {
        if (!_IsTutorialRunning()) { return; }

        if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_10) {
            m_tutorialManager.NextState();
        }
        m_tutorialManager.RevealScreen();
        m_tutorialLastState = m_tutorialManager.currentState;
        DisableInputTutorial();
    }

    private bool _IsExplanationStep(TutorialManager.TUTORIAL_STATE state) {
        switch (state) {
            case TutorialManager.TUTORIAL_STATE.TUTORIAL_11:
            case TutorialManager.TUTORIAL_STATE.TUTORIAL_12:
            case TutorialManager.TUTORIAL_STATE.TUTORIAL_13:
            case TutorialManager.TUTORIAL_STATE.TUTORIAL_15:
            case TutorialManager.TUTORIAL_STATE.TUTORIAL_20:
            case TutorialManager.TUTORIAL_STATE.TUTORIAL_22:
                return true;
        }
        return false;
    }

    /// <summary>
    /// A tap moves an explanation step on when it is released on the same step it began on, so the
    /// touch that completes an action step does not also skip the explanation that follows. The
    /// touch is read here one frame after the buttons have acted on it, so the step it began on is
    /// the one seen at the previous update.
    /// </summary>
    private void _UpdateTutorial() {
        if (!_IsTutorialRunning()) { return; }

        TutorialManager.TUTORIAL_STATE state = m_tutorialManager.currentState;
        TutorialManager.TUTORIAL_STATE lastState = m_tutorialLastState;
        m_tutorialLastState = state;

        if (InputHandler.TouchCount == 0) { return; }

        InputHandler.Touch touch = InputHandler.GetTouch(0);
        if (touch.phase == TouchPhase.Began) {
            m_isTutorialTouch = true;
            m_tutorialTouchState = lastState;
            return;
        }

        if (touch.phase != TouchPhase.Ended || !m_isTutorialTouch) { return; }
        m_isTutorialTouch = false;

        if (state != m_tutorialTouchState || !_IsExplanationStep(state)) { return; }

        if (state == TutorialManager.TUTORIAL_STATE.TUTORIAL_22) {
            _FinishTutorial();
            return;
        }

        m_tutorialManager.HideScreen();
        m_tutorialManager.NextState();
        m_tutorialManager.RevealScreen();
        m_tutorialLastState = m_tutorialManager.currentState;

        // The steps that follow an explanation and ask the player to act.
        if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_14 ||
            m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_21) {
            EnableInputTutorial();
        }
    }

    /// <summary>
    /// The last step closes the tutorial; the round, already won, then ends as any won round does:
    /// PlayerManager saves the tutorial as done and returns to the level select.
    /// </summary>
    private void _FinishTutorial() {
        m_tutorialManager.HideScreen();
        m_tutorialManager.NextState();
        m_tutorialManager.IsEnabled = false;
        EnableInputTutorial();

        if (m_playerManager != null) {
            m_playerManager.CheckGameCondition();
        }
    }
#endregion

#region Achievement Functions
    //A NEW CELL WAS PLACED
    public void OnCellCreate(CellController.CellTypes cellType) {
        int code = _GetSummonCode(cellType);
        if (code == 0) { return; }

        m_summonedCodes.Enqueue(code);
        m_cellsSummoned++;
        if (!m_usedCellTypes.Contains(cellType)) {
            m_usedCellTypes.Add(cellType);
        }
    }

    //A PATHOGEN DIED: 1 BACTERIA, 2 INVASION, 3 ALLERGEN, 4 PARASITE, 5 HIDDEN VIRUS
    public void OnEnemyKilled(int enemyCode) {
        m_killedCodes.Enqueue(enemyCode);
    }

    /// <summary>
    /// Hands the round's summons and kills to the LevelManager (which empties the queues) together
    /// with the two flags: every WBC type used this round, and a won round with at most half as many
    /// cells as pathogens. Called at each end of the round, before the map status is updated.
    /// </summary>
    public void AchievementUpdate() {
        if (m_levelManager == null) { return; }

        m_levelManager.AddConsecWBCSummoned(m_summonedCodes);
        m_levelManager.AddConsecEnemyKilled(m_killedCodes);
        m_levelManager.RaiseFlagUsedWBC(m_usedCellTypes.Count == WBC_TYPE_COUNT);

        bool isWon = (m_enemyManager != null && m_enemyManager.EnemyCount == 0);
        m_levelManager.RaiseFlagUnderdog(isWon && m_enemiesSpawned > 0 && m_cellsSummoned * 2 <= m_enemiesSpawned);
    }

    //THE ORDER OF THE CODES IS NOT THE ORDER OF CellTypes
    private int _GetSummonCode(CellController.CellTypes cellType) {
        switch (cellType) {
            case CellController.CellTypes.NEUTRO:
                return NEUTRO_CODE;
            case CellController.CellTypes.LYMPHO:
                return LYMPHO_CODE;
            case CellController.CellTypes.BAS:
                return BASO_CODE;
            case CellController.CellTypes.EOS:
                return EOS_CODE;
            case CellController.CellTypes.MONO:
                return MONO_CODE;
        }
        return 0;
    }
#endregion

#region Finalize Functions
    /// <summary>
    /// Removes the round: the selection, the managers with the HUD, the map with its cells and
    /// pathogens, and this object; the main camera gets back the size and place it had. Safe to call
    /// twice.
    /// </summary>
    public void DestroyManager() {
        if (m_state == State.FINISHED) { return; }

        m_state = State.FINISHED;
        m_isDragging = false;

        CellController.ClearActiveCell();
        _RestoreCamera();

        ResourceLib.SafeDestroy(ref m_mapObj);
        ResourceLib.SafeDestroy(ref m_enemyManagerObj);
        ResourceLib.SafeDestroy(ref m_playerManagerObj);
        m_mapObj = null;
        m_enemyManagerObj = null;
        m_playerManagerObj = null;
        m_playerManager = null;
        m_enemyManager = null;
        m_graph = null;

        Destroy(gameObject);
    }
#endregion

#endregion
}
