/*
 * Each instance is one tappable cell, and all instances share one static active cell and one
 * indicator object that follows whichever cell is active. A tap makes a cell active, which zooms
 * PlayerManager in, or clears it, which zooms out. Every frame a cell eases its healthbar toward
 * the current health ratio. A cell that is not active drifts under a stored force that decays over
 * time. At zero health the cell shrinks, plays a defeat sound, and is handed to PlayerManager to
 * destroy. Initialize must run before the first Update, because the healthbar step uses the
 * transform it looks up.
 */
using UnityEngine;

public class CellController : MonoBehaviour {

    #region Enums
    /// <summary>
    /// The order of NEUTRO through MONO matches indices 0 to 4 of LevelManager.WBCList in
    /// GetInitialHealth. NONE has no entry there and so gets 0 health.
    /// </summary>
    public enum CellTypes {
        NEUTRO,
        EOS,
        BAS,
        LYMPHO,
        MONO,
        NONE
    };
    #endregion

    /// <summary>
    /// Used in two ways: the healthbar moves 0.95 units per second, and a dying cell's scale is
    /// multiplied by 0.95 once per frame.
    /// </summary>
    private const float SHRINK_SPEED = 0.95f;

    /// <summary>
    /// Also the threshold below which a force component snaps to zero in _DecelerateForce.
    /// </summary>
    private const float SIZE_LIMIT = 0.01f;

    private const float DEFAULT_SCALE = 0.08f;

    private const string INDICATOR_PREFAB_PATH = "InGame/indicator";

    private const float DEFAULT_INDICATOR_SCALE = 2.0f;

    #region Member Variables
    /// <summary>
    /// Shared by every instance, so at most one cell is active at a time; null means no cell is
    /// selected.
    /// </summary>
    private static CellController s_activeCell;

    private CellTypes m_currentCellType = CellTypes.NONE;

    private Enemy.SpawnSide m_sideSpawned = Enemy.SpawnSide.NONE;

    private int m_currentHealth;

    private Enemy m_lastEnemyHit;

    [SerializeField]
    private float m_mass = 1.0f;

    private Vector2 m_force = Vector2.zero;

    private float m_bumpTime = 0f;

    private Transform m_hpSpriteTransform;

    /// <summary>
    /// The ratio of current to initial health, for example 6 of 10 gives 0.6. The visible bar moves
    /// toward it in _UpdateHealthBar.
    /// </summary>
    private float m_targetHealthScale = 1.0f;

    /// <summary>
    /// One indicator for all cells; _OnTap reparents it to the newly active cell.
    /// </summary>
    private static Transform m_activeCellIndicator;

    private GameSoundManager m_soundManager;

    private bool m_bDefeatSoundHasPlayed = false;

    /// <summary>
    /// While false, tapping the already active cell does nothing instead of deselecting it.
    /// </summary>
    private static bool m_isZoomOutEnabled = true;
    #endregion

    #region Properties
    public CellTypes CellType {
        get {
            return m_currentCellType;
        }
    }

    /// <summary>
    /// The setter refreshes the HUD and the bar target. SetCellType writes the field directly and
    /// skips both.
    /// </summary>
    public int Health {
        get { return m_currentHealth; }
        set {
            m_currentHealth = value;
            if (PlayerManager.Instance != null) {
                PlayerManager.Instance.UpdateHUDActiveCell();
            }

            _UpdateHealthbarScaleTarget();
        }
    }

    public Enemy.SpawnSide SideSpawned {
        get { return m_sideSpawned; }
        set { m_sideSpawned = value;  }
    }
    #endregion

    #region MonoBehaviour Methods
    /// <summary>
    /// The first cell to wake creates the shared indicator. _OnTap tries again if loading failed
    /// here.
    /// </summary>
    private void Awake() {
        if (m_activeCellIndicator == null) {
            _InitializeIndicator();
        }
    }

    /// <summary>
    /// Movement under force is skipped for the active cell, so a stored force only moves a cell
    /// while it is not active.
    /// </summary>
    private void Update() {
        // Update Healthbar
        _UpdateHealthBar(Time.deltaTime);

        // Fix Size
        if (m_currentHealth > 0) {
			if (transform.localScale.x != 0.1f)
            {
                transform.localScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, DEFAULT_SCALE);
            } 
		}

        _Shrink(Time.deltaTime);

        // Force!
        if (s_activeCell != this && m_force.Equals(Vector2.zero) == false) {
            // Displacement is force divided by mass, times frame time. For example, force (2,0),
            // mass 1 and dt 0.02 move the cell 0.04 units along x.
            float deltaX = (m_force.x / m_mass)*Time.deltaTime;
            float deltaY = (m_force.y / m_mass)*Time.deltaTime;
            transform.Translate(deltaX, deltaY, 0f);
            _DecelerateForce();
        }
    }

    /// <summary>
    /// Leaving a hidden virus resets it, whether or not this cell is active.
    /// </summary>
    void OnTriggerExit2D(Collider2D col) {
        if (col.transform.name == "HIDDEN_VIRUS") {
            m_lastEnemyHit = col.gameObject.GetComponent<Enemy>();
            m_lastEnemyHit.ResetHiddenCell();
        }
    }

    void OnTriggerStay2D(Collider2D col) {

        // Only the active cell reveals hidden viruses, by its own type and distance. Without the
        // return, _TryShowHiddenCell would read s_activeCell.name on null.
        if (s_activeCell == null || s_activeCell != this) {
            return;
        }

        _TryShowHiddenCell(col);
    }

    /// <summary>
    /// Compares the GameObject name of the active cell, not its CellType. MONO passes true, NEUTRO
    /// and LYMPHO pass false, and any other name reveals nothing. The distance is measured from
    /// this cell.
    /// </summary>
    private void _TryShowHiddenCell(Collider2D col) {

        if (col.transform.name == "HIDDEN_VIRUS") {
            m_lastEnemyHit = col.gameObject.GetComponent<Enemy>();
            if (m_lastEnemyHit != null) {
                if (s_activeCell.name == "MONO") {
                    m_lastEnemyHit.ShowHiddenCell(
                        Vector3.Distance(transform.position, col.transform.position), true);
                } else if (s_activeCell.name == "NEUTRO" || s_activeCell.name == "LYMPHO") {
                    m_lastEnemyHit.ShowHiddenCell(
                        Vector3.Distance(transform.position, col.transform.position), false);
                }
            }
        }
    }
    #endregion

    #region Initialization

    /// <summary>
    /// The order matters: _InitializeCell makes this cell active and updates the HUD before the
    /// sound manager and healthbar transform are set.
    /// </summary>
    public void Initialize() {
        _InitializeCell();
        _InitializeSounds();
        _InitializeHealthBar();
    }

    private void _InitializeHealthBar() {
        // The parent of this child, "HP", is the object that _UpdateHealthBar shows or hides.
        m_hpSpriteTransform = transform.FindChild("HP/Remaining HP");
    }

    private void _UpdateHealthbarScaleTarget() {
        // Health 6 with initial health 10 gives a target of 0.6.
        m_targetHealthScale = (float)m_currentHealth /
            (float)GetInitialHealth(m_currentCellType);
    }

    private void _UpdateHealthBar(float deltaTime) {
        // Hide healthbar when zooming in
        if (PlayerManager.Instance != null) {
            // The whole bar stays hidden until PlayerManager reports that zoom-in has finished.
            if (!PlayerManager.Instance.IsFinishedZoomingIn) {
                m_hpSpriteTransform.parent.gameObject.SetActive(false);
            } else {
                m_hpSpriteTransform.parent.gameObject.SetActive(true);
            }
        }

        // Scale the healthbar
        if (m_hpSpriteTransform != null) {
            float currentHealthScale = m_hpSpriteTransform.localScale.x;

            if (currentHealthScale == m_targetHealthScale) {
                return;
            }

            // The step is clamped so the bar never passes the target. For example, current 1.0,
            // target 0.6 and dt 0.1 give 1.0 − 0.095 = 0.905.
            float scaleDelta = SHRINK_SPEED * deltaTime;

            if (currentHealthScale < m_targetHealthScale) {
                currentHealthScale += scaleDelta;

                if (currentHealthScale > m_targetHealthScale) {
                    currentHealthScale = m_targetHealthScale;
                }
            } else {
                currentHealthScale -= scaleDelta;

                if (currentHealthScale < m_targetHealthScale) {
                    currentHealthScale = m_targetHealthScale;
                }
            }

            m_hpSpriteTransform.transform.localScale = new Vector3(
                currentHealthScale, 1f, 1f);
        }
    }

    private void _InitializeCell() {
        // Give each cell the ability to receive taps
        TapButton newTapButton = gameObject.AddComponent<TapButton>();
        // Every new cell becomes active at once, which moves the indicator off any previous active
        // cell.
        newTapButton.Initialize();
        newTapButton.SetStartDelegate(_OnTap);

        // Start off as the active cell from the get-go.
        _OnTap();
    }

    private void _InitializeIndicator() {
        GameObject indicatorPrefab = Resources.Load<GameObject>(INDICATOR_PREFAB_PATH);
        if (indicatorPrefab != null) {
            indicatorPrefab = Instantiate(indicatorPrefab) as GameObject;
            if (indicatorPrefab != null) {
                m_activeCellIndicator = indicatorPrefab.transform;
                m_activeCellIndicator.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Toggles selection. A tap on the active cell clears it and zooms out, but only while zoom-out
    /// is enabled and the game is running. A tap on any other cell selects it, attaches the
    /// indicator, zooms in and refreshes the HUD. It may also advance the tutorial.
    /// </summary>
    private void _OnTap() {
        if (HasActiveCell && s_activeCell == this) {
            if (m_isZoomOutEnabled == false || GameManager.Instance.IsRunning == false) {
                return;
            }

            ClearActiveCell();

            if (PlayerManager.Instance != null) {
                PlayerManager.Instance.ZoomOut();
            }
        } else {
            s_activeCell = this;

            // Activate the active cell indicator gameobject
            if (m_activeCellIndicator == null) {
                _InitializeIndicator();
            }
            if (m_activeCellIndicator != null) {
                m_activeCellIndicator.gameObject.SetActive(true);
                // Parenting and then resetting the local transform centres the indicator on the
                // cell at twice the cell's scale.
                m_activeCellIndicator.transform.parent = s_activeCell.transform;
                m_activeCellIndicator.transform.localScale = new Vector3(
                    DEFAULT_INDICATOR_SCALE, DEFAULT_INDICATOR_SCALE, DEFAULT_INDICATOR_SCALE);
                m_activeCellIndicator.transform.localRotation = Quaternion.identity;
                m_activeCellIndicator.transform.localPosition = Vector3.zero;
            }

            if (PlayerManager.Instance != null) {
                PlayerManager.Instance.ZoomIn();
                PlayerManager.Instance.RemoveHUDCurrentCellSelected();
            }

            // Update the ui sprite to match this cell
            if (PlayerManager.Instance != null) {
                PlayerManager.Instance.UpdateHUDActiveCell();
            }

            // Advances the tutorial only at TUTORIAL_19, and only when the tapped cell is the one
            // PlayerManager reports as the first cell.
            if (TutorialManager.Instance != null &&
                TutorialManager.Instance.IsEnabled &&
                TutorialManager.Instance.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_19
                && PlayerManager.Instance.IsFirstCell(this) == true) {
                // Go to next step
                TutorialManager.Instance.HideScreen();
                TutorialManager.Instance.NextState();
                TutorialManager.Instance.RevealScreen();

            }
        }
    }

    private void _InitializeSounds() {
        m_soundManager = Main.Instance.SoundManager;
    }
    #endregion

    private void _PlayCellDefeatSound() {
        if (m_soundManager != null) {
            m_soundManager.PlaySoundOnce(
                GameSoundManager.GameSoundName.WBCDefeat, 0f);
            // The flag is set only when a sound manager exists, so without one _Shrink calls this
            // on every shrinking frame.
            m_bDefeatSoundHasPlayed = true;
        }
    }

    /// <summary>
    /// Returns 0 for NONE or when there is no LevelManager, and SetCellType then gives the cell 0
    /// health.
    /// </summary>
    public static int GetInitialHealth(CellTypes cellType) {
        if (LevelManager.Instance != null) {
            if (cellType == CellTypes.NEUTRO) {
                return LevelManager.Instance.WBCList[0].Capacity;
            } else if (cellType == CellTypes.EOS) {
                return LevelManager.Instance.WBCList[1].Capacity;
            } else if (cellType == CellTypes.BAS) {
                return LevelManager.Instance.WBCList[2].Capacity;
            } else if (cellType == CellTypes.LYMPHO) {
                return LevelManager.Instance.WBCList[3].Capacity;
            } else if (cellType == CellTypes.MONO) {
                return LevelManager.Instance.WBCList[4].Capacity;
            }
        }

        return 0;
    }

    /// <summary>
    /// Runs only at zero or negative health. The last hidden virus hit is reset every frame. From
    /// 0.08 the scale falls below 0.01 after 41 frames, since 0.08 × 0.95^41 ≈ 0.0098.
    /// </summary>
    private void _Shrink(float deltaTime) {
        if (m_currentHealth <= 0) {

            if (m_lastEnemyHit != null && m_lastEnemyHit.gameObject != null) {
                m_lastEnemyHit.ResetHiddenCell();
            }

            float currentSize = transform.localScale.x;
            if (currentSize > SIZE_LIMIT) {
                currentSize = currentSize * SHRINK_SPEED;
                transform.localScale = new Vector3(currentSize, currentSize, currentSize);

                if (!m_bDefeatSoundHasPlayed) {
                    _PlayCellDefeatSound();
                }
            } else {
                if (gameObject != null) {
                    // Selection is cleared and the view zoomed out before destruction, so nothing
                    // keeps referring to this cell as active.
                    if (s_activeCell == this) {
                        ClearActiveCell();

                        if (PlayerManager.Instance != null) {
                            PlayerManager.Instance.ZoomOut();
                        }
                    }
                    PlayerManager.Instance.DestroyCell(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Hides the indicator but leaves it parented to the last active cell.
    /// </summary>
    public static void ClearActiveCell() {
        s_activeCell = null;

        // Deactivate the active cell indicator gameobject
        if (m_activeCellIndicator != null) {
            m_activeCellIndicator.gameObject.SetActive(false);
        }
    }

    public static bool EnableZoomOut {
        set { m_isZoomOutEnabled = value; }
    }

    public static bool HasActiveCell {
        get { return s_activeCell != null; }
    }

    /// <summary>
    /// The z coordinate is dropped in the conversion to Vector2, and zero is returned when no cell
    /// is active.
    /// </summary>
    public static Vector2 ActiveCellPosition {
        get {
            if (s_activeCell != null) {
                return s_activeCell.transform.position;
            }
            return Vector2.zero;
        }
    }

    /// <summary>
    /// Sets the position directly; no force is stored or applied.
    /// </summary>
    public static void MoveActiveCell(Vector2 movePosition) {
        if (s_activeCell != null) {
            s_activeCell.transform.position = movePosition;
        }
    }

    /// <summary>
    /// Reads the sprite from the child named "Sprite". Returns null when there is no active cell,
    /// child or renderer.
    /// </summary>
    public static Sprite ActiveCellSprite() {
        if (HasActiveCell == true) {
            Transform spriteTransform = s_activeCell.transform.FindChild("Sprite");
            if (spriteTransform != null) {
                SpriteRenderer renderer = spriteTransform.GetComponent<SpriteRenderer>();
                if (renderer != null) {
                    return renderer.sprite;
                }
            }
        }

        return null;
    }

    public static bool IsActiveCellAlive() {
        if (HasActiveCell == true) {
            return (s_activeCell.Health > 0);
        }
        return false;
    }

    /// <summary>
    /// For example, health 6 with initial health 10 gives "6/10".
    /// </summary>
    public static string ActiveCellHealthText() {
        if (HasActiveCell == true) {
            return s_activeCell.Health.ToString() + "/" +
            GetInitialHealth(s_activeCell.m_currentCellType).ToString();
        }
        
        return string.Empty;
    }

    public static string ActiveCellNameText() {
        if (HasActiveCell == true) {
            return CellTypeName(s_activeCell.CellType);
        }

        return string.Empty;
    }

    public static string CellTypeName(CellTypes cellType) {
        switch (cellType) {
            case (CellTypes.BAS):
                {
                    return "Basophil";
                }
            case (CellTypes.EOS):
                {
                    return "Eosinophil";
                }
            case (CellTypes.LYMPHO):
                {
                    return "Lymphocyte";
                }
            case (CellTypes.MONO):
                {
                    return "Monocyte";
                }
            case (CellTypes.NEUTRO):
                {
                    return "Neutrophil";
                }
        }

        return string.Empty;
    }

    /// <summary>
    /// The cost per type; NONE and any other value cost 0.
    /// </summary>
    public static int CellResourceCost(CellTypes cellType) {
        switch (cellType) {
            case (CellTypes.BAS):
                {
                    return 8;
                }
            case (CellTypes.EOS):
                {
                    return 8;
                }
            case (CellTypes.LYMPHO):
                {
                    return 10;
                }
            case (CellTypes.MONO):
                {
                    return 10;
                }
            case (CellTypes.NEUTRO):
                {
                    return 5;
                }
        }

        return 0;
    }

    public bool IsActiveCell {
        get { return this == s_activeCell; }
    }

    /// <summary>
    /// Returns the mass of the active cell rather than of an instance, and 0 when no cell is
    /// active.
    /// </summary>
    public static float Mass {
        get {
            if (s_activeCell != null) {
                return s_activeCell.m_mass;
            }

            return 0f;
        }
    }

    /// <summary>
    /// The time from which _DecelerateForce measures how far the force has decayed.
    /// </summary>
    public float BumpTime {
        get { return m_bumpTime; }
        set { m_bumpTime = value; }
    }

    /// <summary>
    /// The stored force becomes the offset from the cell to the given point, replacing any earlier
    /// force. A point (3,1) with the cell at (1,1) gives (2,0). Update ignores it while this cell
    /// stays active.
    /// </summary>
    public static void AddForceToActiveCell(Vector2 force)
    {
        if (s_activeCell != null)
        {
            s_activeCell.m_force.x = force.x - s_activeCell.transform.position.x;
            s_activeCell.m_force.y = force.y - s_activeCell.transform.position.y;
        }
    }
    
    public void AddForceToCell(Vector2 force)
    {
        if (s_activeCell != this)
        {
            // As in the active-cell version, the force is the offset from the cell to the given
            // point, and it replaces any previous force.
            m_force.x = force.x - transform.position.x;
            m_force.y = force.y - transform.position.y;
        }
    }

    /// <summary>
    /// Unlike the two methods above, this adds to the stored force (force × mass) and also applies
    /// to the active cell.
    /// </summary>
    public void AddForce(Vector2 force, float mass) {
        m_force += (force * mass);
    }

    private void _DecelerateForce() {
        float slowDownTime = 5.0f;
        // Mathf.Lerp clamps this fraction to 0..1, so 5 s or more after BumpTime the force drops
        // to zero in a single frame. At 1 s the fraction is 0.2, so a force of 2 becomes 1.6 that
        // frame.
        float amountElapsed = (Time.time - BumpTime)/slowDownTime;

        if (m_force.x != 0.0f) {
            m_force.x = Mathf.Lerp(m_force.x, 0.0f, amountElapsed);
        }

        if (m_force.y != 0.0f) {
            m_force.y = Mathf.Lerp(m_force.y, 0.0f, amountElapsed);
        }

        // Snapping small values to zero lets Update's zero check stop calling this.
        if (Mathf.Abs(m_force.x) < SIZE_LIMIT) {
            m_force.x = 0.0f;
        }

        if (Mathf.Abs(m_force.y) < SIZE_LIMIT) {
            m_force.y = 0.0f;
        }
    }

    /// <summary>
    /// Health is reset to the initial value for the type without the Health setter, so the HUD and
    /// the bar target are not refreshed here.
    /// </summary>
    public void SetCellType(CellTypes cellType) {
        m_currentCellType = cellType;
        m_currentHealth = GetInitialHealth(cellType);

        if (cellType == CellTypes.MONO) {
            _EnlargeHiddenCellDetector();
        }

        // Set the layer to activeCellSmall
        if (cellType == CellTypes.MONO || cellType == CellTypes.LYMPHO || cellType == CellTypes.NEUTRO) {
            gameObject.layer = 16;
        }
    }

    /// <summary>
    /// Scales the existing collider size by 1.75, so 1×1 becomes 1.75×1.75. Each call compounds, so
    /// setting MONO twice enlarges it twice.
    /// </summary>
    private void _EnlargeHiddenCellDetector() {
        BoxCollider2D enlargedDetector = gameObject.GetComponent<BoxCollider2D>();
        if (enlargedDetector != null) {
            Vector2 currentDetectorSize = enlargedDetector.size;
            currentDetectorSize.x *= 1.75f;
            currentDetectorSize.y *= 1.75f;
            enlargedDetector.size = currentDetectorSize;
        }
    }
}
