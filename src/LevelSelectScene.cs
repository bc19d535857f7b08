/*
 * Drives the level-select screen. It instantiates one title prefab, looks up its panels, texts and
 * TapButtons by child path, and wires each button: start handlers check m_state, m_resultState and
 * the tutorial step, and end handlers do the work. Update dispatches on m_state: ACTIVE ticks
 * input, buttons, the black fade, body colors, page slides and the experience bar; ANIMATING only
 * slides and reads swipes; WARNING only ticks the yes/no buttons. Swipes and bestiary buttons set
 * m_newPage, and _UpdatePage slides the title object until m_curPage matches. Patient, body
 * status, unlocks and experience live in LevelManager, where _StartGame also stores the displayed
 * bar.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// This is the scene for the Level Select page.
/// </summary>
public class LevelSelectScene : Scene
{
    /// <summary>
    /// X positions the title object slides to for each page. WBC sits at +2.8 and pathogen at −2.8,
    /// either side of the overview at 0, so reaching WBC means moving right and reaching pathogen
    /// means moving left.
    /// </summary>
    private const float WBC_CAM_POS = 2.8f;
    private const float OVERVIEW_CAM_POS = 0.0f;
    private const float PATHOGEN_CAM_POS = -2.8f;

    /// <summary>
    /// World units per second for a page slide. Going from the overview at 0 to either side at ±2.8
    /// takes about 0.28 s.
    /// </summary>
    private const float PANEL_CHANGE_SPEED = 10.0f;

    /// <summary>
    /// Resources path of the prefab that is instantiated as the whole screen. It is loaded once in
    /// Initialize and kept in m_titlePrefab across reactivations.
    /// </summary>
    private const string TITLE_PATH = "Graphics/Menu/Body/LevelSelectScreen";

    /// <summary>
    /// Trigger names on both bestiary Animators. The two trigger setters clear both names before
    /// setting one, so only the latest request is pending.
    /// </summary>
    private const string BESTIARY_INTRO = "PlayIntro";
    private const string BESTIARY_EXTRO = "PlayExtro";

    /// <summary>
    /// Trigger names on the body Animator. IDLE_NAME is also compared as the state name IDLE_NAME +
    /// " 0" to tell when the body is idle and accepts taps.
    /// </summary>
    private const string BEAM_DOWN_NAME = "BeamDown";
    private const string BEAM_UP_NAME = "BeamUp";
    private const string IDLE_NAME = "Idle";

    /// <summary>
    /// Alpha per second for the yellow and red body overlays, so a red overlay goes from 0 to full
    /// in one second.
    /// </summary>
    private const float COLOR_CHANGE_SPEED = 1.0f;

    /// <summary>
    /// Body-status thresholds used by _ColorChanger. Between DANGER_LEVEL_MIN and SAFE_LEVEL_MIN
    /// the yellow overlay shows with alpha (status − 2.5) / 7.5. At or below DANGER_LEVEL_MIN only
    /// the red alpha is driven. From SAFE_LEVEL_MIN up, the overlays are left as they are.
    /// </summary>
    private const float SAFE_LEVEL_MIN = 7.5f;
    private const float WARNING_LEVEL_MIN = 5.0f;
    private const float DANGER_LEVEL_MIN = 2.5f;

    private const string BLACK_COVER_PATH = "BlackCover";
    /// <summary>
    /// Seconds the black cover takes to fade out. _UpdateLoadingCover sets its alpha to the
    /// remaining time over this value, so 0.3 s left gives 0.6.
    /// </summary>
    private const float LOADING_TIME = 0.5f;

    private const string LEFT_PANEL_PATH = "LeftPanelHolder";

    private const string PATIENT_NAME_PATH = "LeftPanel/StatsWindow/PatientID/IDText";

    /// <summary>
    /// Alphabet for random patient IDs: 26 capitals and 10 digits, each drawn independently by
    /// System.Random.
    /// </summary>
    private const string CHARACTER_LIST = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

    private const string WBC_BESTIARY_PATH = "LeftPanel/BestiaryWindow";

    private const string LEVELUP_GLOW_PATH = "LeftPanel/StatsWindow/LevelupPanel/LevelupGlow";
    private const float LEVELUP_FADE_SPEED = 1.0f;

    private const string EXP_BAR_OBJ_PATH = "LeftPanel/StatsWindow/LevelupPanel/XPBarColored";
    /// <summary>
    /// Bars per level on the experience bar. Bar counts are kept as one running total, so level L
    /// starts at (L − 1) × 33; for example, level 4 starts at 99.
    /// </summary>
    private const int MAX_EXP_BAR_COUNT = 33;
    /// <summary>
    /// Upper clamp for a bar total read at setup. 659 is 20 × 33 − 1; _AnimateExperienceBar also
    /// treats level 20 as the point where the remaining XP shows 00.
    /// </summary>
    private const int MAX_LEVEL_BAR_COUNT = 659;
    private const string EXP_BAR_ASSET_PATH = "Graphics/Menu/Body/XPBar_Color";
    /// <summary>
    /// Seconds between single bar steps, so the bar moves about 33 bars, one whole level, per
    /// second.
    /// </summary>
    private const float BAR_TICK_SPEED = 0.03f;

    private const string REMAINING_EXPERIENCE_PATH = "LeftPanel/StatsWindow/LevelupPanel/RemainingXP";
    private const string UNTIL_NEXT_LEVEL_TEXT_PATH = "LeftPanel/StatsWindow/LevelupPanel/UntilNextLevel";

    private const string ATP_TEXT_PATH = "LeftPanel/StatsWindow/Powerup/Immunity/Text";
    private const string ATP_INFO_BUTTON_PATH = "LeftPanel/StatsWindow/Powerup/Immunity/ATPButton";
    private const string ATP_INFO_PATH = "LeftPanel/StatsWindow/Powerup/Immunity/Explanation";

    private const string RIGHT_PANEL_PATH = "RightPanelHolder";
    private const string PHATOGEN_BESTIARY_PATH = "RightPanel/BestiaryWindow";

    private const string BODY_PANEL_PATH = "BodyPanelHolder";

    /// <summary>
    /// Path of the result sprite. Its parent holds the FadeIn/FadeOut Animation and, as a sibling,
    /// the share button.
    /// </summary>
    private const string RESULT_SCREEN_PATH = "ResultScreen/Result";
    /// <summary>
    /// Also compared with the GameObject name of the button under a touch in _CheckTitleInput, so
    /// the share button object must keep exactly this name.
    /// </summary>
    private const string FB_BUTTON_PATH = "FBButton";
    private const string RESULT_FOLDER_PATH = "Graphics/Menu/Results/";
    private const string BODY_PART_CLEARED_PATH = "BodyPartCleared";
    private const string BODY_PART_FAILED_PATH = "BodyPartFailed";
    private const string PATIENT_CURED_PATH = "PatientCured";
    private const string PATIENT_DEAD_PATH = "PatientFailed";

    private const string WARNING_PATH = "WarningScreen";
    private const string YES_BUTTON_PATH = "YesButton";
    private const string NO_BUTTON_PATH = "NoButton";

    private const string LEVEL_NUMBER_PATH = "LeftPanel/StatsWindow/LevelupPanel/LevelText";

    private const string PLAY_BUTTON_PATH = "RightPanel/FightButton";

    private const string BACK_BUTTON_PATH = "RightPanel/PathogenWindow/BackButton";

    private const string TORSO_BUTTON_PATH = "BodyPanel/Body/torso";
    private const string HEAD_BUTTON_PATH = "BodyPanel/Body/head";
    private const string LEFTARM_BUTTON_PATH = "BodyPanel/Body/left arm";
    private const string RIGHTARM_BUTTON_PATH = "BodyPanel/Body/right arm";
    private const string LEFTLEG_BUTTON_PATH = "BodyPanel/Body/left leg";
    private const string RIGHTLEG_BUTTON_PATH = "BodyPanel/Body/right leg";

    /// <summary>
    /// Child of the instance holding the prompt shown while no body part is chosen.
    /// </summary>
    private const string NO_SELECTED_PATH = "NoSelected";
    /// <summary>
    /// Searched under the body panel object, not under the holder, so the path starts at "Body".
    /// </summary>
    private const string TARGET_PATH = "Body/Target";

    private const string WBC_BUTTON_PATH = "LeftPanel/StatsWindow/WhiteBloodCells";
    private const string NEUTRO_BUTTON_PATH = "Neutro";
    private const string LYMPHO_BUTTON_PATH = "Lympho";
    private const string BASO_BUTTON_PATH = "Baso";
    private const string EOS_BUTTON_PATH = "Eos";
    private const string MONO_BUTTON_PATH = "Mono";

    private const string PATHOGEN_BUTTON_PATH = "RightPanel/PathogenWindow/Phatogens";

    private const string NEUTRO_ICON_PATH = "Graphics/Game/Character/NEUTRO";
    private const string LYMPHO_ICON_PATH = "Graphics/Game/Character/LYMPHO";
    private const string BASO_ICON_PATH = "Graphics/Game/Character/BASO";
    private const string EOS_ICON_PATH = "Graphics/Game/Character/EOS";
    private const string MONO_ICON_PATH = "Graphics/Game/Character/MONO";
    private const string BACTERIA_ICON_PATH = "Graphics/Game/Enemies/STREP";
    private const string INVASION_ICON_PATH = "Graphics/Game/Enemies/INVASION";
    private const string ALLERGEN_ICON_PATH = "Graphics/Game/Enemies/ALLERGEN";
    private const string PARASITE_ICON_PATH = "Graphics/Game/Enemies/RINGWORM";
    private const string HIDVIRUS_ICON_PATH = "Graphics/Game/Enemies/VIRUS";
    private const string NEUTRO_FADE_ICON_PATH = "Graphics/Game/Character/neutrophil";
    private const string LYMPHO_FADE_ICON_PATH = "Graphics/Game/Character/lymphocyte";
    private const string BASO_FADE_ICON_PATH = "Graphics/Game/Character/basophil";
    private const string EOS_FADE_ICON_PATH = "Graphics/Game/Character/eosinophil";
    private const string MONO_FADE_ICON_PATH = "Graphics/Game/Character/monocyte";
    private const string BACTERIA_FADE_ICON_PATH = "Graphics/Game/Enemies/strep 1";
    private const string INVASION_FADE_ICON_PATH = "Graphics/Game/Enemies/virus 1";
    private const string ALLERGEN_FADE_ICON_PATH = "Graphics/Game/Enemies/allergen 1";
    private const string PARASITE_FADE_ICON_PATH = "Graphics/Game/Enemies/ringworm 1";
    private const string HIDVIRUS_FADE_ICON_PATH = "Graphics/Game/Enemies/corona";
    private const string UNKNOWN_WBC_ICON_PATH = "Graphics/Game/Character/unidentified_wbc_v2";
    private const string UNKNOWN_PATHOGEN_ICON_PATH = "Graphics/Game/Enemies/unidentified_enemy_v2";
    private const string UNKNOWN_WBC_FADE_ICON_PATH = "Graphics/Game/Character/unidentified_wbc";
    private const string UNKNOWN_PATHOGEN_FADE_ICON_PATH = "Graphics/Game/Enemies/unidentified_enemy";

    private const string WBC_IMAGE_PATH = "LeftPanel/BestiaryWindow/Image";
    private const string WBC_SMALL_IMAGE_PATH = "LeftPanel/BestiaryWindow/IconFrame/SmallImage";
    private const string PATHOGEN_IMAGE_PATH = "RightPanel/BestiaryWindow/Image";
    private const string PATHOGEN_SMALL_IMAGE_PATH = "RightPanel/BestiaryWindow/IconFrame/SmallImage";

    private const string BACTERIA_BUTTON_PATH = "Bacteria";
    private const string INVASION_BUTTON_PATH = "Invasion";
    private const string ALLERGEN_BUTTON_PATH = "Allergen";
    private const string PARASITE_BUTTON_PATH = "Parasite";
    private const string HIDVIRUS_BUTTON_PATH = "HiddenVirus";

    private const string WBC_BESTIARY_NAME_PATH = "Name";
    private const string WBC_BESTIARY_DESC_PATH = "Description";
    private const string PATHOGEN_BESTIARY_NAME_PATH = "Name";
    private const string PATHOGEN_BESTIARY_DESC_PATH = "Description";

    /// <summary>
    /// Horizontal travel a released touch must cover to count as a swipe between pages. It is
    /// measured in screen pixels, as Unity reports touch positions.
    /// </summary>
    private const float SWIPE_DISTANCE = 100.0f;

    /// <summary>
    /// Picks the result sprite, the sound, and whether the share button appears in _ShowResults.
    /// BODY_CLEAR and PATIENT_CURE show the button; BODY_FAIL and PATIENT_DEAD hide it.
    /// </summary>
    public enum RESULT
    {
        NONE,
        BODY_CLEAR,
        BODY_FAIL,
        PATIENT_CURE,
        PATIENT_DEAD
    }

    /// <summary>
    /// NONE only before the first successful setup, see IsInitialized. INACTIVE after OnDeactivate,
    /// so Update does nothing. ACTIVE and ANIMATING alternate around page slides. WARNING while the
    /// kill-confirmation panel is up.
    /// </summary>
    private enum State
    {
        NONE,
        ACTIVE,
        INACTIVE,
        ANIMATING,
        WARNING
    };

    /// <summary>
    /// The three side-by-side pages. _UpdatePage only animates moves between OVERVIEW and one side
    /// page.
    /// </summary>
    private enum Page
    {
        WBC,
        OVERVIEW,
        PATHOGEN
    };

    /// <summary>
    /// ISINRESULT while the result overlay is shown. It refuses most button presses and skips the
    /// swipe logic, and the next released touch that did not start on the share button clears it.
    /// </summary>
    private enum ResultState
    {
        NOTINRESULT,
        ISINRESULT
    }

    /// <summary>
    /// Which bestiary entry is highlighted. It becomes NONE when a slide back to OVERVIEW finishes,
    /// which lets a later swipe pick the first entry of the page by default.
    /// </summary>
    private enum BeastiaryClicked
    {
        NONE,
        NEUTRO,
        LYMPHO,
        BASO,
        EOS,
        MONO,
        BACTERIA,
        ALLERGEN,
        PARASITE,
        INVASION,
        HIDDENVIRUS
    }

    private State m_state;
    private ResultState m_resultState;
    private BeastiaryClicked m_beastiaryClicked;

    /// <summary>
    /// The page shown now and the page requested. While they differ, _UpdatePage holds m_state at
    /// ANIMATING and the movers shift the title object; m_curPage changes only on arrival.
    /// </summary>
    private Page m_curPage = Page.OVERVIEW;
    private Page m_newPage = Page.OVERVIEW;

    /// <summary>
    /// Target x for the current slide, taken from the *_CAM_POS constants by _UpdatePage.
    /// </summary>
    private float m_newTitleObjXPos = 0.0f;
    /// <summary>
    /// Cached title position. Only x is changed during a slide, so y and z keep the values read
    /// when the prefab was instantiated.
    /// </summary>
    private Vector2 m_curTitleObjPos = Vector2.zero;
    /// <summary>
    /// Working copy of the cover's color. Color is a struct, so alpha is edited here and the whole
    /// value is written back to the renderer.
    /// </summary>
    private Color m_blackCoverColor = Color.black;

    /// <summary>
    /// Viewport anchors for the panel holders: (0, 0.5) is the left edge at mid height, (1, 0.5)
    /// the right edge, and (0.5, 0.5) the center.
    /// </summary>
    private Vector2 m_leftPanelPos = new Vector2(0.0f, 0.5f);
    /// <summary>
    /// One generator created with the scene object and reused for every patient ID it produces.
    /// </summary>
    private System.Random random = new System.Random();
    private Vector2 m_rightPanelPos = new Vector2(1.0f, 0.5f);
    private Vector2 m_bodyPanelPos = new Vector2(0.5f, 0.5f);
    private Vector2 m_warningPanelPos = new Vector2(0.5f, 0.5f);
    /// <summary>
    /// Slightly below center, so the no-part prompt sits a little under the body panel's middle.
    /// </summary>
    private Vector2 m_noSelectedPos = new Vector2(0.5f, 0.45f);

    private SceneManager m_sceneManager;
    private GameSoundManager m_soundManager;
    private DataManager m_dataManager;
    private UIManager m_uiManager;
    private LevelManager m_levelManager;
    private TutorialManager m_tutorialManager;

    private GameObject m_titlePrefab = null;
    private GameObject m_titleGameObj = null;

    private Camera m_camera;
    private float m_aspectRatio;

    private BeastiaryDatabase m_beastiaryDatabase;
    private Animator m_wbcBestiaryAnim;
    private Animator m_phatogenBestiaryAnim;
    private Animator m_bodyAnimator;
    private Transform m_bodyPanelObj;
    private bool m_startedBeamDown;
    /// <summary>
    /// Marks that the cure result was already shown for the current patient. _ColorChanger runs for
    /// six parts every idle frame, so without this the cure would fire repeatedly; it is cleared
    /// whenever a new patient is drawn.
    /// </summary>
    private bool m_bIsFirstCheck;
    /// <summary>
    /// Countdown for the cover fade, counted down only while m_startTimer is true.
    /// </summary>
    private float m_loadingTime;
    private bool m_startTimer;
    /// <summary>
    /// Set when a result is shown, the death animation starts, a new patient beams down, or the
    /// idle body is restored from the title screen. Until then _AnimateExperienceBar leaves the bar
    /// alone.
    /// </summary>
    private bool m_canStartAnimateXP; // To make body and XP Bar sync
    /// <summary>
    /// Set by the kill confirmation. The next beam-down in _UpdateBodyColor reads it to draw a
    /// fresh patient and reset the bar, then clears it.
    /// </summary>
    private bool m_isKilled; // Check to see if the player "killed" the patient
    /// <summary>
    /// Also cleared in _InitializeATPInfo when the explanation object is found.
    /// </summary>
    private bool m_bIsShowATPExplanation; // Keeps track of whether explanation is shown, reset whenever level select scene is accessed

    // For controlling body parameter
    private float m_curHeadYellowStatus;
    private float m_curLeftArmYellowStatus;
    private float m_curRightArmYellowStatus;
    private float m_curLeftLegYellowStatus;
    private float m_curRightLegYellowStatus;
    private float m_curTorsoYellowStatus;

    /// <summary>
    /// The red values here and the yellow values above are the overlay alphas currently shown per
    /// part. _ColorChanger moves them each idle frame, and _ResetBodyParameters zeros them for a
    /// new patient.
    /// </summary>
    private float m_curHeadRedStatus;
    private float m_curLeftArmRedStatus;
    private float m_curRightArmRedStatus;
    private float m_curLeftLegRedStatus;
    private float m_curRightLegRedStatus;
    private float m_curTorsoRedStatus;

    // For controlling experience bar
    private int m_curExpBarCount;
    /// <summary>
    /// The running bar total on screen; m_curExpBarCount just above is the target from
    /// _RecalculateExpBar. The shown total steps one bar toward the target every BAR_TICK_SPEED
    /// seconds.
    /// </summary>
    private int m_prevExpBarCount;
    /// <summary>
    /// Level number on screen. It can lag LevelManager.Level while the bar animates, and moves one
    /// step each time the bar wraps.
    /// </summary>
    private int m_curLevel;
    /// <summary>
    /// Sprites loaded from EXP_BAR_ASSET_PATH. Element n − 1 is shown when n bars of the current
    /// level are filled; 0 bars hides the renderer.
    /// </summary>
    private Sprite[] m_experienceBarSpriteArray;
    /// <summary>
    /// Countdown to the next bar step, restarted at BAR_TICK_SPEED.
    /// </summary>
    private float m_time;

    // For controlling references to GameObjects on the Scene

    // General
    private Transform m_blackCoverObj;
    private SpriteRenderer m_blackCoverRenderer;

    // Left Panel
    private Transform m_leftPanelObj;

    private Transform m_patientIDObj;
    private MeshRenderer m_patientIDRenderer;
    private TextMesh m_patientID;

    private Transform m_wbcBestiaryObj;
    private Transform m_levelupGlowObj;
    private Animation m_levelupGlowAnim;
    private SpriteRenderer m_levelupGlowRenderer;

    private Transform m_expBarObj;
    private SpriteRenderer m_expBarSpriteRenderer;

    private Transform m_remainingXPObj;
    private Transform m_untilNextLevelObj;
    private MeshRenderer m_remainingXPRenderer;
    private MeshRenderer m_untilNextLevelRenderer;
    private TextMesh m_remainingXPTextMesh;

    private Transform m_atpTextObj;
    private TextMesh m_atpText;
    private MeshRenderer m_atpTextRenderer;

    private Transform m_atpInfoButtonObj;
    private TapButton m_atpInfoButton;
    private Transform m_atpInfoObj;
    private TapButton m_atpInfo;

    // Right Panel
    private Transform m_rightPanelObj;
    private Transform m_pathogenBestiaryObj;

    // Body Panel
    private Transform m_bodyPanelParentObj;

    // Result Screen
    private RESULT m_result;
    private Transform m_resultScreenObj;
    private SpriteRenderer m_resultRenderer;
    private Animation m_resultAnimation;
    private Transform m_fbButtonObj;
    private TapButton m_fbButton;
    private Sprite m_bodyPartClearSprite;
    private Sprite m_bodyPartFailedSprite;
    private Sprite m_patientCuredSprite;
    private Sprite m_patientDeadSprite;

    private Transform m_warningPanelObj;
    private Transform m_yesButtonObj;
    private TapButton m_yesButton;
    private Transform m_noButtonObj;
    private TapButton m_noButton;

    private Transform m_levelNumObj;
    private TextMesh m_levelNumText;

    // Play Button
    private Transform m_playNormal;
    private TapButton m_playButton;

    // Back Button
    private Transform m_backButtonObj;
    private TapButton m_backButton;

    // Body part selections
    private Transform m_torsoButtonObj;
    private TapButton m_torsoButton;
    private Transform m_headButtonObj;
    private TapButton m_headButton;
    private Transform m_leftarmButtonObj;
    private TapButton m_leftarmButton;
    private Transform m_rightarmButtonObj;
    private TapButton m_rightarmButton;
    private Transform m_leftlegButtonObj;
    private TapButton m_leftlegButton;
    private Transform m_rightlegButtonObj;
    private TapButton m_rightlegButton;

    // No body part selected
    private Transform m_noSelectedObj;

    // Target
    private Transform m_targetObj;
    private Animation m_targetAnimation;

    // WBC Bestiary Pages
    private Transform m_wbcParentObj;
    /// <summary>
    /// Unlock flags from LevelManager, indexed 0 neutro, 1 lympho, 2 baso, 3 eos, 4 mono.
    /// m_prevWbcList is the list kept at the previous reset; a slot now true that was false there
    /// shows the New badge.
    /// </summary>
    private bool[] m_wbcList;
    private bool[] m_prevWbcList;

    private Transform m_neutroButtonObj;
    private Transform m_neutroNewObj;
    private TapButton m_neutroButton;
    private SpriteRenderer m_neutroButtonSprite;
    private SpriteRenderer m_neutroFrameRenderer;

    private Transform m_lymphoButtonObj;
    private Transform m_lymphoNewObj;
    private TapButton m_lymphoButton;
    private SpriteRenderer m_lymphoButtonSprite;
    private SpriteRenderer m_lymphoFrameRenderer;

    private Transform m_basoButtonObj;
    private Transform m_basoNewObj;
    private TapButton m_basoButton;
    private SpriteRenderer m_basoButtonSprite;
    private SpriteRenderer m_basoFrameRenderer;

    private Transform m_eosButtonObj;
    private Transform m_eosNewObj;
    private TapButton m_eosButton;
    private SpriteRenderer m_eosButtonSprite;
    private SpriteRenderer m_eosFrameRenderer;

    private Transform m_monoButtonObj;
    private Transform m_monoNewObj;
    private TapButton m_monoButton;
    private SpriteRenderer m_monoButtonSprite;
    private SpriteRenderer m_monoFrameRenderer;

    // Phatogen Bestiary Pages
    private Transform m_pathogenParentObj;
    /// <summary>
    /// Pathogen unlock flags, indexed 0 bacteria, 1 allergen, 2 parasite, 3 invasion, 4 hidden
    /// virus. Their previous list plays the same New-badge role as for white blood cells.
    /// </summary>
    private bool[] m_pathogenList;
    private bool[] m_prevPathogenList;

    // WBC Button Image
    private Sprite m_neutroSprite;
    private Sprite m_lymphoSprite;
    private Sprite m_basoSprite;
    private Sprite m_eosSprite;
    private Sprite m_monoSprite;

    /// <summary>
    /// Fade sprites go on buttons of unlocked entries and into the small icon frame. The plain
    /// sprites go into the large image and onto the selected button.
    /// </summary>
    private Sprite m_neutroFadeSprite;
    private Sprite m_lymphoFadeSprite;
    private Sprite m_basoFadeSprite;
    private Sprite m_eosFadeSprite;
    private Sprite m_monoFadeSprite;

    // Pathogen Button Image
    private Sprite m_bacteriaSprite;
    private Sprite m_invasionSprite;
    private Sprite m_allergenSprite;
    private Sprite m_parasiteSprite;
    private Sprite m_hidvirusSprite;

    private Sprite m_bacteriaFadeSprite;
    private Sprite m_invasionFadeSprite;
    private Sprite m_allergenFadeSprite;
    private Sprite m_parasiteFadeSprite;
    private Sprite m_hidvirusFadeSprite;

    /// <summary>
    /// Shown for locked entries in place of the real art, in the large image.
    /// </summary>
    private Sprite m_unknownWBCSprite;
    private Sprite m_unknownPathogenSprite;

    /// <summary>
    /// Shown for locked entries on the button and in the small frame.
    /// </summary>
    private Sprite m_unknownWBCFadeSprite;
    private Sprite m_unknownPathogenFadeSprite;

    private SpriteRenderer m_wbcImageRenderer;
    private SpriteRenderer m_wbcSmallImageRenderer;
    private SpriteRenderer m_pathogenImageRenderer;
    private SpriteRenderer m_pathogenSmallImageRenderer;

    private Transform m_bacteriaButtonObj;
    private Transform m_bacteriaNewObj;
    private TapButton m_bacteriaButton;
    private SpriteRenderer m_bacteriaButtonRenderer;
    private SpriteRenderer m_bacteriaFrameRenderer;

    private Transform m_invasionButtonObj;
    private Transform m_invasionNewObj;
    private TapButton m_invasionButton;
    private SpriteRenderer m_invasionButtonRenderer;
    private SpriteRenderer m_invasionFrameRenderer;

    private Transform m_allergenButtonObj;
    private Transform m_allergenNewObj;
    private TapButton m_allergenButton;
    private SpriteRenderer m_allergenButtonRenderer;
    private SpriteRenderer m_allergenFrameRenderer;

    private Transform m_parasiteButtonObj;
    private Transform m_parasiteNewObj;
    private TapButton m_parasiteButton;
    private SpriteRenderer m_parasiteButtonRenderer;
    private SpriteRenderer m_parasiteFrameRenderer;

    private Transform m_hidVirusButtonObj;
    private Transform m_hidVirusNewObj;
    private TapButton m_hidVirusButton;
    private SpriteRenderer m_hidVirusButtonRenderer;
    private SpriteRenderer m_hidVirusFrameRenderer;

    // WBC Texts
    private TextMesh m_wbcBestiaryNameTextMesh;
    private TextMesh m_wbcBestiaryDescTextMesh;

    // Phatogen Texts
    private TextMesh m_pathogenBestiaryNameTextMesh;
    private TextMesh m_pathogenBestiaryDescTextMesh;

    /// <summary>
    /// Touch tracking for _CheckTitleInput: the buttons under the touch at its start and at its
    /// latest point, whether a press is open, and the x positions at both points.
    /// </summary>
    private Button m_startButton;
    private Button m_endButton;
    private bool m_pressed;
    private float m_startTap;
    private float m_endTap;

    /// <summary>
    /// Getter; Returns the button that is currently being pressed.
    /// </summary>
    public Button ButtonPressed
    {
        // Returns the button found under the touch when the current press began. It is null when
        // no button was there or after the press is released.
        get
        {
            return m_startButton;
        }
    }

    /// <summary>
    /// Getter; Returns true if this State is already set-up.
    /// </summary>
    public override bool IsInitialized
    {
        // m_state leaves NONE once _InitializeLevelSelectPage runs. If the prefab fails to load,
        // that method never runs and this stays false.
        get { return m_state != State.NONE; }
    }

    /// <summary>
    /// Initializes the Level Select menu Scene.
    /// </summary>
    public override void Initialize()
    {
        // Managers are cached first because every later step reads them. The camera is found by
        // the GameObject name "UICamera".
        Main mainObj = Main.Instance;

        m_soundManager = mainObj.SoundManager;

        m_sceneManager = SceneManager.Instance;
        m_dataManager = DataManager.Instance;
        m_uiManager = UIManager.Instance;
        m_aspectRatio = mainObj.CameraAspectRatio;
        m_levelManager = LevelManager.Instance;
        m_tutorialManager = TutorialManager.Instance;

        m_camera = GameObject.Find("UICamera").camera;

        m_curPage = Page.OVERVIEW;
        // A fresh database per Initialize; every bestiary name and description shown comes from
        // it.
        m_beastiaryDatabase = new BeastiaryDatabase();

        // The prefab reference survives reactivation, so Resources.Load runs once per scene
        // object.
        if (m_titlePrefab == null)
        {
            m_titlePrefab = Resources.Load(TITLE_PATH) as GameObject;
        }

        _ShowLevelSelectScreen();
    }

    /// <summary>
    /// Method called whenever this scene is deactivated.
    /// </summary>
    public override void OnDeactivate()
    {
        // Tears down the instance and its button references; OnReactivate builds a new one later.
        _HideLevelSelectScreen();
    }

    /// <summary>
    /// Method called whenever this scene is reactivated.
    /// </summary>
    public override void OnReactivate()
    {
        // _ShowLevelSelectScreen rebuilds only when no instance is live.
        _ShowLevelSelectScreen();
    }

    #region Level Methods
    /// <summary>
    /// Encapsulating method that shows all elements in the level select scene.
    /// </summary>
    private void _ShowLevelSelectScreen()
    {
        // Runs only without a live instance and with a loaded prefab. A call while the screen
        // exists therefore does nothing, so each instance is wired once.
        if (m_titleGameObj == null && m_titlePrefab != null)
        {
            m_titleGameObj = GameObject.Instantiate(m_titlePrefab) as GameObject;

            // The cover is looked up before any panel, so its fade can start on the first ACTIVE
            // frame. Any ad is hidden while the screen opens.
            _InitializeBlackCover();

            if (m_titleGameObj != null)
            {
                _ShowBlackCover();
                Main.Instance.AdManager.HideAd();
                // The starting position is cached so later slides change only x.
                m_curTitleObjPos = m_titleGameObj.transform.position;
            }

            _InitializeLevelSelectPage();
        }
    }

    /// <summary>
    /// Encapsulating method that hides all elements in the level select scene.
    /// </summary>
    private void _HideLevelSelectScreen()
    {
        // Destroys the instance and its cover, then drops button references so their handlers'
        // null checks return early. INACTIVE makes Update skip everything but the Escape check
        // until reactivation.
        ResourceLib.SafeDestroy(ref m_titleGameObj);
        UnityEngine.Object.Destroy(m_blackCoverObj);

        _FinalizeLevelSelectPage();

        m_state = State.INACTIVE;
    }

    /// <summary>
    /// Plays the sound when a button is clicked
    /// </summary>
    private void _PlayButtonClickSound()
    {
        // With effects switched off the sound object stays silent by itself.
        if (m_soundManager == null)
        {
            return;
        }
        m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClick);
    }

    /// <summary>
    /// Plays the disabled-click sound for taps that are refused. It does nothing without a sound
    /// manager.
    /// </summary>
    private void _PlayButtonDisabledClickSound()
    {
        if (m_soundManager == null)
        {
            return;
        }
        m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClickDisabled);
    }

    /// <summary>
    /// Order matters. The three holder lookups come first because later lookups search under them.
    /// Sprites load before the button parents, since the reset methods put fade sprites on unlocked
    /// buttons. Results, share button and patient ID exist before _InitializeBodyAnim, which may
    /// show a result or write an ID. The XP texts exist before _InitializeExperienceBar fills them.
    /// </summary>
    private void _InitializeLevelSelectPage()
    {
        _InitializeLeftPanel();
        _InitializeRightPanel();
        _InitializeBeastiaryAssets();
        _InitializeBodyPanel();
        _InitializeResultsScreen();
        _InitializeWarningPanel();
        _InitializePlayButton();
        _InitializeBackButton();
        _InitializeAllBodyButtons();
        _InitializeFBButton();

        _InitializeWBCParent();
        _InitializePhatogenParent();

        _InitializeWBCBestiary();
        _InitializePathogenBestiary();
        _InitializePatientName();
        _InitializeWBCBestiaryAnim();
        _InitializePhatogenBestiaryAnim();
        _InitializeBodyAnim();
        _InitializeRemainingExperienceText();
        _InitializeATPText();
        _InitializeATPInfo();
        _InitializeExperienceBar();
        _InitializeLevelupGlowAnim();
        // _InitializeWarning hides the no-part prompt, then _InitializeTarget hides the target,
        // which shows the prompt again. When the target is found, setup therefore ends with the
        // prompt visible.
        _InitializeWarning();
        _InitializeTarget();

        if (m_tutorialManager != null && m_dataManager.IsTutorialEnabled)
        {
            m_tutorialManager.IsEnabled = true; // Set to true so that it has access to the functionality
            m_tutorialManager.RevealScreen(); // We need to reveal the first arrow before accepting input
        }

        // Set last. _HideWarningPanel may already have set ACTIVE during setup, and Update acts on
        // this value from the next frame.
        m_state = State.ACTIVE;
    }

    /// <summary>
    /// Fades the black cover linearly with alpha = remaining / LOADING_TIME, e.g. 0.5 s gives 1 and
    /// 0.25 s gives 0.5. When time runs out it is zeroed, the timer stops and _HideBlackCover runs
    /// once.
    /// </summary>
    private void _UpdateLoadingCover(float deltaTime)
    {
        if (m_startTimer)
        {
            if (m_loadingTime > 0)
            {
                m_loadingTime -= deltaTime;
                m_blackCoverColor.a = m_loadingTime / LOADING_TIME;
                m_blackCoverRenderer.color = m_blackCoverColor;
            }
            else
            {
                m_loadingTime = 0;
                m_startTimer = false;
                _HideBlackCover();
            }
        }
    }

    /// <summary>
    /// Runs each ACTIVE frame in two parts. While the body animator is in its beam-down state, a
    /// new patient may be drawn. While it is idle and no result is shown, each part's overlays are
    /// updated.
    /// </summary>
    private void _UpdateBodyColor(float deltaTime)
    {
        // If the beam down animation is still playing, that means we are on the new body scenario, so change the body part to clean variation and hide results if previously shown
        if (m_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName(BEAM_DOWN_NAME))
        {
            // The kill branch clears m_isKilled, so it runs once per beam-down. The other branch
            // relies on LevelManager.isPatientChosen to avoid drawing again on the following
            // frames of the same animation.
            if (!m_isKilled) // If not killed by the player
            {
                if (!m_levelManager.isPatientChosen)
                {
                    // Both branches zero the overlays, refresh the bestiary buttons from the
                    // unlock lists, recompute the bar target from LevelManager and write a new
                    // patient ID, which is also saved.
                    _ResetBodyParameters();
                    m_levelManager.GetNewPatient();
                    m_bIsFirstCheck = false;
                    _ResetPathogenButton();
                    _ResetWBCButton();
                    _RecalculateExpBar();
                    _GenerateRandomPatientName();
                    m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.SelectBodyPart);
                }
            }
            else // If killed by the player, we need to reset everything
            {
                m_levelManager.GetNewPatient();
                _ResetBodyParameters();
                m_bIsFirstCheck = false;
                m_isKilled = false;
                _ResetPathogenButton();
                _ResetWBCButton();
                _RecalculateExpBar(); // Move Experience Back to 0
                _GenerateRandomPatientName();
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.SelectBodyPart);
            }
        }

        // The idle state is named IDLE_NAME + " 0". The strings passed to _ColorChanger must match
        // the part child names under BodyPanel/Body.
        if (m_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_NAME + " 0") && m_resultState != ResultState.ISINRESULT)
        {
            // With no part chosen the prompt is requested every idle frame; _ShowNoPartSelected
            // only activates it when it is inactive.
            if (m_levelManager.ChosenMap == LevelManager.BODY.NONE)
            {
                _ShowNoPartSelected();
            }

            _ColorChanger("head", deltaTime, LevelManager.BODY.HEAD, ref m_curHeadYellowStatus, ref m_curHeadRedStatus);
            _ColorChanger("left arm", deltaTime, LevelManager.BODY.LEFT_ARM, ref m_curLeftArmYellowStatus, ref m_curLeftArmRedStatus);
            _ColorChanger("left leg", deltaTime, LevelManager.BODY.LEFT_LEG, ref m_curLeftLegYellowStatus, ref m_curLeftLegRedStatus);
            _ColorChanger("right arm", deltaTime, LevelManager.BODY.RIGHT_ARM, ref m_curRightArmYellowStatus, ref m_curRightArmRedStatus);
            _ColorChanger("right leg", deltaTime, LevelManager.BODY.RIGHT_LEG, ref m_curRightLegYellowStatus, ref m_curRightLegRedStatus);
            _ColorChanger("torso", deltaTime, LevelManager.BODY.TORSO, ref m_curTorsoYellowStatus, ref m_curTorsoRedStatus);
        }
    }

    /// <summary>
    /// Only the yes and no buttons tick while the warning panel is up, so every other button stays
    /// still.
    /// </summary>
    private void _UpdateWarningPage(float deltaTime)
    {
        if (m_yesButton != null)
        {
            m_yesButton.UpdateButton(deltaTime);
        }

        if (m_noButton != null)
        {
            m_noButton.UpdateButton(deltaTime);
        }
    }

    /// <summary>
    /// Ticks each TapButton so it can detect taps; the share button ticks only while a result is
    /// shown. The six body-part buttons are not ticked here; their start handlers call the matching
    /// end handler themselves.
    /// </summary>
    private void _UpdateLevelSelectPage(float deltaTime)
    {
        if (m_playButton != null)
        {
            m_playButton.UpdateButton(deltaTime);
        }

        if (m_backButton != null)
        {
            m_backButton.UpdateButton(deltaTime);
        }

        if (m_resultState == ResultState.ISINRESULT && m_fbButton != null)
        {
            m_fbButton.UpdateButton(deltaTime);
        }

        if (m_atpInfoButton != null)
        {
            m_atpInfoButton.UpdateButton(deltaTime);
        }

        if (m_atpInfo != null)
        {
            m_atpInfo.UpdateButton(deltaTime);
        }

        if (m_neutroButton != null)
        {
            m_neutroButton.UpdateButton(deltaTime);
        }

        if (m_lymphoButton != null)
        {
            m_lymphoButton.UpdateButton(deltaTime);
        }

        if (m_basoButton != null)
        {
            m_basoButton.UpdateButton(deltaTime);
        }

        if (m_eosButton != null)
        {
            m_eosButton.UpdateButton(deltaTime);
        }

        if (m_monoButton != null)
        {
            m_monoButton.UpdateButton(deltaTime);
        }

        if (m_bacteriaButton != null)
        {
            m_bacteriaButton.UpdateButton(deltaTime);
        }

        if (m_invasionButton != null)
        {
            m_invasionButton.UpdateButton(deltaTime);
        }

        if (m_allergenButton != null)
        {
            m_allergenButton.UpdateButton(deltaTime);
        }

        if (m_parasiteButton != null)
        {
            m_parasiteButton.UpdateButton(deltaTime);
        }

        if (m_hidVirusButton != null)
        {
            m_hidVirusButton.UpdateButton(deltaTime);
        }
    }

    /// <summary>
    /// Sets ANIMATING on every frame the pages differ and ACTIVE once they match. The movers assign
    /// m_curPage on arrival.
    /// </summary>
    private void _UpdatePage(float deltaTime)
    {
        if (m_curPage != m_newPage)
        {
            m_state = State.ANIMATING;

            // For example, PATHOGEN to OVERVIEW targets 0 from −2.8 and moves right, while WBC to
            // OVERVIEW targets 0 from 2.8 and moves left. A request between WBC and PATHOGEN
            // matches no branch and leaves the title where it is.
            switch (m_newPage)
            {
                case Page.OVERVIEW:
                    m_newTitleObjXPos = OVERVIEW_CAM_POS;

                    if (m_curPage == Page.PATHOGEN)
                    {
                        _MovePageRight(deltaTime);
                    }
                    else if (m_curPage == Page.WBC)
                    {
                        _MovePageLeft(deltaTime);
                    }
                    break;

                case Page.PATHOGEN:
                    m_newTitleObjXPos = PATHOGEN_CAM_POS;

                    if (m_curPage == Page.OVERVIEW)
                    {
                        _MovePageLeft(deltaTime);
                    }
                    break;

                case Page.WBC:
                    m_newTitleObjXPos = WBC_CAM_POS;

                    if (m_curPage == Page.OVERVIEW)
                    {
                        _MovePageRight(deltaTime);
                    }
                    break;
            }
        }
        else
        {
            m_state = State.ACTIVE;
        }
    }

    /// <summary>
    /// Moves the title left by deltaTime × PANEL_CHANGE_SPEED per frame until it reaches or passes
    /// the target, then snaps to it. At 60 fps a step is about 0.17, so 2.8 units take about 17
    /// frames.
    /// </summary>
    private void _MovePageLeft(float deltaTime)
    {
        float xPos = m_titleGameObj.transform.position.x;

        if (xPos > m_newTitleObjXPos)
        {
            xPos -= deltaTime * PANEL_CHANGE_SPEED;

            // When returning to the overview from WBC, the WBC bestiary's exit trigger is set on
            // every frame of the move. Clearing both triggers first keeps it from stacking with a
            // pending intro.
            if (m_newPage == Page.OVERVIEW)
            {
                _SetWBCBestiaryTrigger(BESTIARY_EXTRO);
            }
        }
        else
        {
            xPos = m_newTitleObjXPos;

            // On arrival the pathogen bestiary plays its intro. When arriving at the overview, the
            // highlighted entry is cleared instead.
            if (m_newPage == Page.PATHOGEN)
            {
                _SetPhatogenBestiaryTrigger(BESTIARY_INTRO);
            }
            else if (m_newPage == Page.OVERVIEW)
            {
                m_beastiaryClicked = BeastiaryClicked.NONE; // We reset this to anticipate if a WBC/Pathogen bestiary is chosen again
            }

            // Tutorial
            if (m_tutorialManager.IsEnabled)
            {
                if (m_newPage == Page.OVERVIEW && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
                {
                    m_tutorialManager.NextState();
                    m_tutorialManager.RevealScreen();
                }
                else if (m_newPage == Page.PATHOGEN && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
                {
                    m_tutorialManager.RevealScreen();
                }
            }

            // The page is committed only on arrival; until then _UpdatePage keeps calling this
            // method.
            m_curPage = m_newPage;

            m_state = State.ACTIVE;
        }

        // Only x changes; y and z come from the position cached at instantiation.
        m_curTitleObjPos.x = xPos;
        m_titleGameObj.transform.position = m_curTitleObjPos;
    }

    /// <summary>
    /// Mirror of _MovePageLeft, adding deltaTime × PANEL_CHANGE_SPEED until at or past the target.
    /// It carries the title from 0 to 2.8 for WBC, or from −2.8 back to 0, setting the pathogen
    /// exit trigger while moving to the overview and the WBC intro trigger on arriving at WBC.
    /// </summary>
    private void _MovePageRight(float deltaTime)
    {
        float xPos = m_titleGameObj.transform.position.x;

        if (xPos < m_newTitleObjXPos)
        {
            xPos += deltaTime * PANEL_CHANGE_SPEED;
            if (m_newPage == Page.OVERVIEW)
            {
                _SetPhatogenBestiaryTrigger(BESTIARY_EXTRO);
            }
        }
        else
        {
            xPos = m_newTitleObjXPos;

            if (m_newPage == Page.WBC)
            {
                _SetWBCBestiaryTrigger(BESTIARY_INTRO);
            }
            else if (m_newPage == Page.OVERVIEW)
            {
                m_beastiaryClicked = BeastiaryClicked.NONE; // We reset this to anticipate if a WBC/Pathogen bestiary is chosen again
            }

            // Tutorial
            if (m_tutorialManager.IsEnabled)
            {
                if (m_newPage == Page.OVERVIEW && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
                {
                    m_tutorialManager.NextState();
                    m_tutorialManager.RevealScreen();
                }
                else if (m_newPage == Page.WBC && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
                {
                    m_tutorialManager.RevealScreen();
                }
            }

            m_curPage = m_newPage;

            m_state = State.ACTIVE;
        }

        m_curTitleObjPos.x = xPos;
        m_titleGameObj.transform.position = m_curTitleObjPos;
    }

    /// <summary>
    /// Drops the references to TapButtons that lived on the destroyed instance. Tap handlers and
    /// _UpdateLevelSelectPage test these fields for null before using them.
    /// </summary>
    private void _FinalizeLevelSelectPage()
    {
        m_playButton = null;
        m_backButton = null;
        m_fbButton = null;
        m_atpInfoButton = null;
        m_atpInfo = null;
        m_yesButton = null;
        m_noButton = null;

        m_headButton = null;
        m_torsoButton = null;
        m_leftarmButton = null;
        m_rightarmButton = null;
        m_leftlegButton = null;
        m_rightlegButton = null;

        m_neutroButton = null;
        m_lymphoButton = null;
        m_eosButton = null;
        m_basoButton = null;
        m_monoButton = null;
    }

    /// <summary>
    /// Animator on the WBC bestiary window; the trigger setters below use it without a null check.
    /// </summary>
    private void _InitializeWBCBestiaryAnim()
    {
        if (m_wbcBestiaryObj != null)
        {
            m_wbcBestiaryAnim = m_wbcBestiaryObj.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Animator on the pathogen bestiary window, used the same way.
    /// </summary>
    private void _InitializePhatogenBestiaryAnim()
    {
        if (m_pathogenBestiaryObj != null)
        {
            m_phatogenBestiaryAnim = m_pathogenBestiaryObj.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Clears both the intro and exit triggers before setting the requested one, so only that
    /// trigger is pending when the animator next evaluates.
    /// </summary>
    private void _SetWBCBestiaryTrigger(string trigger)
    {
        m_wbcBestiaryAnim.ResetTrigger(BESTIARY_INTRO);
        m_wbcBestiaryAnim.ResetTrigger(BESTIARY_EXTRO);
        m_wbcBestiaryAnim.SetTrigger(trigger);
    }

    private void _SetPhatogenBestiaryTrigger(string trigger)
    {
        m_phatogenBestiaryAnim.ResetTrigger(BESTIARY_INTRO);
        m_phatogenBestiaryAnim.ResetTrigger(BESTIARY_EXTRO);
        m_phatogenBestiaryAnim.SetTrigger(trigger);
    }

    /// <summary>
    /// Finds the body animator and picks the starting view: a new patient beaming down, a match
    /// result, a restored idle body, or the death view.
    /// </summary>
    private void _InitializeBodyAnim()
    {
        if (m_bodyPanelParentObj != null)
        {
            m_bodyPanelObj = m_bodyPanelParentObj.FindChild("BodyPanel");
            m_bodyAnimator = m_bodyPanelObj.GetComponent<Animator>();

            #region Animation Testing Use
            // Clears any trigger left on the animator before one is chosen below.
            m_bodyAnimator.ResetTrigger(BEAM_DOWN_NAME);
            m_bodyAnimator.ResetTrigger(IDLE_NAME);
            m_bodyAnimator.ResetTrigger(BEAM_UP_NAME);
            #endregion Animation Testing Use

            // Zeroing the overlays here means a result or beam-down starts from a body with no
            // color.
            _ResetBodyParameters();

            // So that the scene starts directly at results page if the player either cures or kills the patient, also checks if the player hasn't chosen a map.
            // On first initialize, consider levelmanager patient as immunized, since no pathogens are loaded yet, which causes coloring issues
            if (!m_levelManager.isImmunized)
            {
                if (!m_levelManager.isDead)
                {
                    // No patient yet, so the body beams down; _UpdateBodyColor then draws the
                    // patient while that state plays.
                    if (!m_levelManager.isPatientChosen)
                    {
                        m_bodyAnimator.SetTrigger(BEAM_DOWN_NAME);
                        m_canStartAnimateXP = true;
                    }
                    else
                    {
                        // If Level Select is initialized because we came from a match, this will be executed. Else, whatever you see is a remnant of leaving the Level Select Scene to a different state.
                        if (m_sceneManager.PrevScene.GetType() != typeof(TitleScene))
                        {
                            // The round's result shows now; the experience bar runs once that
                            // result is dismissed.
                            if (m_levelManager.isPreviousRoundSuccess)
                            {
                                _ShowResults(RESULT.BODY_CLEAR);
                            }
                            else
                            {
                                _ShowResults(RESULT.BODY_FAIL);
                            }
                        }
                        else // If we came here from title scene, reinitialize the patient name and play an idle animation instead of the resultsphase UI
                        {
                            // An empty saved name means none was stored, so one is generated and
                            // saved; otherwise the saved ID is restored.
                            if (m_dataManager.PatientName.Equals(String.Empty))
                            {
                                _GenerateRandomPatientName();
                            }
                            else
                            {
                                m_patientID.text = m_dataManager.PatientName;
                            }

                            _ShowNoPartSelected();
                            m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.SelectBodyPart);
                            m_canStartAnimateXP = true;
                        }
                    }
                }
                else // If patient is dead, play the animations of everything dying and show results
                {
                    // A dead patient gets the death result and animation. An immunized patient
                    // takes none of these branches; _ColorChanger shows the cure once the body is
                    // idle.
                    _ShowResults(RESULT.PATIENT_DEAD);
                    _TriggerPatientDeadAnimation();
                }
            }

        }
    }

    /// <summary>
    /// Zeroes the animated yellow and red alphas, so a new patient's overlays grow from 0. It also
    /// clears all 18 overlay sprites.
    /// </summary>
    private void _ResetBodyParameters()
    {
        m_curHeadYellowStatus = 0.0f;
        m_curLeftArmYellowStatus = 0.0f;
        m_curRightArmYellowStatus = 0.0f;
        m_curLeftLegYellowStatus = 0.0f;
        m_curRightLegYellowStatus = 0.0f;
        m_curTorsoYellowStatus = 0.0f;

        m_curHeadRedStatus = 0.0f;
        m_curLeftArmRedStatus = 0.0f;
        m_curRightArmRedStatus = 0.0f;
        m_curLeftLegRedStatus = 0.0f;
        m_curRightLegRedStatus = 0.0f;
        m_curTorsoRedStatus = 0.0f;

        _ResetAllBodyColor(0.0f);
    }

    /// <summary>
    /// _HideTarget shows the no-part prompt, so _HideNoPartSelected has to come after it to leave
    /// the prompt hidden during the death view.
    /// </summary>
    private void _TriggerPatientDeadAnimation()
    {
        _HideTarget();
        m_bodyAnimator.SetTrigger("PatientDead");
        _ResetAllBodyColor(0.0f);
        m_canStartAnimateXP = true;
        _HideNoPartSelected();
    }

    /// <summary>
    /// Sets one alpha on the Green, Yellow and Red overlays of all six parts. 0 clears the body; 1
    /// paints every overlay fully for the cure view.
    /// </summary>
    private void _ResetAllBodyColor(float alphaLevel)
    {
        AlphaChanger(_BodyColorAccessor("head", "Green"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("head", "Yellow"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("head", "Red"), alphaLevel);

        AlphaChanger(_BodyColorAccessor("left arm", "Green"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("left arm", "Yellow"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("left arm", "Red"), alphaLevel);

        AlphaChanger(_BodyColorAccessor("left leg", "Green"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("left leg", "Yellow"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("left leg", "Red"), alphaLevel);

        AlphaChanger(_BodyColorAccessor("right leg", "Green"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("right leg", "Yellow"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("right leg", "Red"), alphaLevel);

        AlphaChanger(_BodyColorAccessor("right arm", "Green"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("right arm", "Yellow"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("right arm", "Red"), alphaLevel);

        AlphaChanger(_BodyColorAccessor("torso", "Green"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("torso", "Yellow"), alphaLevel);
        AlphaChanger(_BodyColorAccessor("torso", "Red"), alphaLevel);
    }

    /// <summary>
    /// Looks up a part by its child name under BodyPanel/Body. It returns null only when the body
    /// panel holder was not found.
    /// </summary>
    private GameObject _AccessBodyPart(string bodyPartToAccess)
    {
        if (m_bodyPanelParentObj != null)
        {
            return m_bodyPanelParentObj.transform.FindChild("BodyPanel/Body/" + bodyPartToAccess).gameObject;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the overlay child named colorName under that part, or null when the holder or part
    /// is missing.
    /// </summary>
    private GameObject _BodyColorAccessor(string bodyPartToAccess, string colorName)
    {
        if (m_bodyPanelParentObj != null)
        {
            GameObject accessObj = _AccessBodyPart(bodyPartToAccess);

            if (accessObj != null)
            {
                return accessObj.transform.FindChild(colorName).gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// SpriteRenderer.color yields a struct copy, so the alpha is changed on the copy and assigned
    /// back. A missing object or renderer is skipped.
    /// </summary>
    private void AlphaChanger(GameObject objToEdit, float alphaAmount)
    {
        if (objToEdit != null)
        {
            SpriteRenderer editSprite = objToEdit.GetComponent<SpriteRenderer>();

            if (editSprite != null)
            {
                Color editColor = editSprite.color;
                editColor.a = alphaAmount;
                editSprite.color = editColor;
            }
        }
    }

    /// <summary>
    /// Updates one part's overlays from LevelManager's status for it. The yellow target is (status
    /// − 2.5) / 7.5, so status 5 gives 0.33 and 7 gives 0.6. The shown yellow rises by deltaTime ×
    /// COLOR_CHANGE_SPEED while below target and snaps to it otherwise, so drops are instant and
    /// rises animate.
    /// </summary>
    private void _ColorChanger(string bodyPartName, float deltaTime, LevelManager.BODY bodyPartSelected, ref float curBodyYellowStatus, ref float curBodyRedStatus)
    {
        // A dead patient's colors are left as the death view set them.
        if (m_levelManager.isDead)
        {
            return;
        }

        // Starts at 10, the status of a healthy part, so that an immunized patient falls through both color
        // branches below and keeps the colors already set.
        float bodyStatus = 10.0f;
        float yellowStatus = 0.0f;

        if (!m_levelManager.isImmunized)
        {
            bodyStatus = m_levelManager.GetBodyStatus(bodyPartSelected);
            yellowStatus = (bodyStatus - DANGER_LEVEL_MIN) / SAFE_LEVEL_MIN;
        }

        if (curBodyYellowStatus < yellowStatus) // If current body yellow status is less than the current body status, that means healing animation is running, we need to function accordingly
        {
            curBodyYellowStatus += deltaTime * COLOR_CHANGE_SPEED;
        }
        else // If healing animation has stopped, display yellow and red correctly
        {
            // The cure result goes out the first time any part reaches this branch for an
            // immunized patient. With a target of 0 this is always true, so it fires on the first
            // part processed. m_bIsFirstCheck stops the other parts and later frames from
            // repeating it.
            curBodyYellowStatus = yellowStatus;

            // Patient cured treatment
            if (m_levelManager.isImmunized && !m_bIsFirstCheck)
            {
                _ShowResults(RESULT.PATIENT_CURE);
                // BeamUp starts the leaving animation, and every overlay jumps to full alpha.
                m_bodyAnimator.SetTrigger("BeamUp");
                _HideNoPartSelected();
                _ResetAllBodyColor(1.0f);

                m_bIsFirstCheck = true;
            }
        }

        // Red always climbs to 1 at COLOR_CHANGE_SPEED, reaching 0.4 after 0.4 s, and then stays
        // there.
        if (curBodyRedStatus < 1) // If current body red status is less than 1, that means infection animation is running, we need to function accordingly
        {
            curBodyRedStatus += deltaTime * COLOR_CHANGE_SPEED;
        }
        else // If curBodyRedStatus is 1, that means infection animation is done
        {
            curBodyRedStatus = 1;
        }

        // At status 7.5 or more neither branch runs, so the overlays keep whatever alpha they had,
        // which is zero after a reset.
        if (bodyStatus < SAFE_LEVEL_MIN && bodyStatus > DANGER_LEVEL_MIN) // If status is between 7.5 and 2.5, we need to blend green with yellow
        {
            AlphaChanger(_BodyColorAccessor(bodyPartName, "Green"), 0.0f);
            AlphaChanger(_BodyColorAccessor(bodyPartName, "Yellow"), curBodyYellowStatus);
            AlphaChanger(_BodyColorAccessor(bodyPartName, "Red"), curBodyRedStatus);
        }
        else if (bodyStatus <= DANGER_LEVEL_MIN) // If status is 2.5 or below, we need full green
        {
            AlphaChanger(_BodyColorAccessor(bodyPartName, "Green"), 0.0f);
            AlphaChanger(_BodyColorAccessor(bodyPartName, "Yellow"), 0.0f);
            AlphaChanger(_BodyColorAccessor(bodyPartName, "Red"), curBodyRedStatus);
        }
    }

    /// <summary>
    /// Looks up the cover under the instance and copies its color, so the fade keeps its RGB and
    /// changes only alpha.
    /// </summary>
    private void _InitializeBlackCover()
    {
        if (m_titleGameObj != null)
        {
            m_blackCoverObj = m_titleGameObj.transform.FindChild(BLACK_COVER_PATH);
            m_blackCoverRenderer = m_blackCoverObj.GetComponent<SpriteRenderer>();

            m_blackCoverColor = m_blackCoverRenderer.color;
        }
    }

    /// <summary>
    /// Starts the LOADING_TIME countdown that _UpdateLoadingCover consumes on ACTIVE frames.
    /// </summary>
    private void _ShowBlackCover()
    {
        if (m_blackCoverObj != null)
        {
            m_blackCoverObj.gameObject.SetActive(true);

            m_loadingTime = LOADING_TIME;
            m_startTimer = true;
        }
    }

    /// <summary>
    /// Restores alpha 1 for the next show. The main-menu music starts only here, so it begins once
    /// the cover is gone.
    /// </summary>
    private void _HideBlackCover()
    {
        if (m_blackCoverObj != null)
        {
            m_blackCoverObj.gameObject.SetActive(false);
            m_blackCoverColor.a = 1.0f;
            m_blackCoverRenderer.color = m_blackCoverColor;

            m_soundManager.PlayBGM(GameSoundManager.GameSoundName.MainMenu);
        }
    }

    /// <summary>
    /// Puts the left panel holder at the left edge, mid height, in world space. Passing through a
    /// Vector2 leaves its z at 0. The level text is found here, so _InitializeExperienceBar can
    /// write it later.
    /// </summary>
    private void _InitializeLeftPanel()
    {
        if (m_titleGameObj == null)
        {
            return;
        }

        m_leftPanelObj = m_titleGameObj.transform.FindChild(LEFT_PANEL_PATH);

        if (m_leftPanelObj != null)
        {
            Vector2 leftPanelObjPosition = m_camera.ViewportToWorldPoint(m_leftPanelPos);
            m_leftPanelObj.transform.position = leftPanelObjPosition;

            _InitializeLevelText();
        }
    }

    /// <summary>
    /// Puts the patient ID on the "UI" sorting layer at order 1 and keeps the TextMesh for writing
    /// IDs.
    /// </summary>
    private void _InitializePatientName()
    {
        if (m_leftPanelObj != null)
        {
            m_patientIDObj = m_leftPanelObj.FindChild(PATIENT_NAME_PATH);

            if (m_patientIDObj != null)
            {
                m_patientIDRenderer = m_patientIDObj.GetComponent<MeshRenderer>();
                m_patientIDRenderer.sortingLayerName = "UI";
                m_patientIDRenderer.sortingOrder = 1;

                m_patientID = m_patientIDObj.GetComponent<TextMesh>();
            }
        }
    }

    /// <summary>
    /// Draws 3 characters, then 5, each independently from CHARACTER_LIST, and joins them with a
    /// dash, giving an ID like "K7Q-3MZ0A". It is written to the text, copied to
    /// DataManager.PatientName and saved, so a return from the title screen can restore it.
    /// </summary>
    private void _GenerateRandomPatientName()
    {
        var nameInitial = new string(Enumerable.Repeat(CHARACTER_LIST, 3)
        .Select(s => s[random.Next(s.Length)]).ToArray());

        var nameEnding = new string(Enumerable.Repeat(CHARACTER_LIST, 5)
        .Select(s => s[random.Next(s.Length)]).ToArray());

        m_patientID.text = nameInitial + "-" + nameEnding;
        m_dataManager.PatientName = m_patientID.text;

        m_dataManager.Save();
    }

    private void _InitializeWBCBestiary()
    {
        if (m_leftPanelObj != null)
        {
            m_wbcBestiaryObj = m_leftPanelObj.FindChild(WBC_BESTIARY_PATH);

            if (m_wbcBestiaryObj != null)
            {
                _InitializeWBCBestiaryTexts();
            }
        }
    }

    /// <summary>
    /// The glow's Animation is stopped at setup; _AnimateExperienceBar plays it on each upward bar
    /// step.
    /// </summary>
    private void _InitializeLevelupGlowAnim()
    {
        if (m_leftPanelObj != null)
        {
            m_levelupGlowObj = m_leftPanelObj.FindChild(LEVELUP_GLOW_PATH);

            if (m_levelupGlowObj != null)
            {
                m_levelupGlowRenderer = m_levelupGlowObj.GetComponent<SpriteRenderer>();
                m_levelupGlowAnim = m_levelupGlowObj.GetComponent<Animation>();
                m_levelupGlowAnim.Stop();
            }
        }
    }

    /// <summary>
    /// Lowers the glow's alpha by LEVELUP_FADE_SPEED per second using Time.deltaTime, so from 1 it
    /// is gone within a second. It stops once alpha is 0 or below.
    /// </summary>
    private void _AnimateLevelupFadeAnim()
    {
        if (m_levelupGlowRenderer.color.a > 0)
        {
            var triggerFade = m_levelupGlowRenderer.color;
            triggerFade.a -= Time.deltaTime * LEVELUP_FADE_SPEED;
            m_levelupGlowRenderer.color = triggerFade;
        }
    }

    /// <summary>
    /// Chooses where the displayed bar starts and draws it at once; _AnimateExperienceBar then
    /// steps it toward the target from _RecalculateExpBar.
    /// </summary>
    private void _InitializeExperienceBar()
    {
        if (m_leftPanelObj != null)
        {
            _LoadExperienceBarAssets();

            m_expBarObj = m_leftPanelObj.FindChild(EXP_BAR_OBJ_PATH);

            if (m_expBarObj != null)
            {
                m_expBarSpriteRenderer = m_expBarObj.GetComponent<SpriteRenderer>();
                m_expBarSpriteRenderer.sprite = m_experienceBarSpriteArray[0];
                m_expBarSpriteRenderer.enabled = false;
            }

            // If the patient is saved or killed, patient XP will be saved here to be used elsewhere
            if (m_sceneManager.PrevScene.GetType() == typeof(GameScene))
            {
                m_prevExpBarCount = m_levelManager.CurrXPBarCount;
                m_prevExpBarCount = Mathf.Clamp(m_prevExpBarCount, 0, MAX_LEVEL_BAR_COUNT);
                m_curLevel = m_levelManager.PrevLevel;
            }
            else if (m_levelManager != null)
            {
                // Otherwise the bar starts at the beginning of the current level (level 3 gives
                // 66) and the stored count is cleared.
                m_prevExpBarCount = (m_levelManager.Level - 1) * MAX_EXP_BAR_COUNT;
                m_prevExpBarCount = Mathf.Clamp(m_prevExpBarCount, 0, MAX_LEVEL_BAR_COUNT);
                m_levelManager.CurrXPBarCount = 0;
                m_curLevel = m_levelManager.Level;
            }

            _RecalculateExpBar();
            _SetLevelText(m_curLevel);

            // Remaining XP is the level's requirement minus the filled share of it. With 40 bars
            // at a level needing 100: 40 % 33 = 7, 7/33 × 100 ≈ 21.2 achieved, 78.8 remaining,
            // shown as "78 XP".
            var curExperienceAchieved = (m_prevExpBarCount % MAX_EXP_BAR_COUNT) / (float)MAX_EXP_BAR_COUNT * m_levelManager.ExperienceNeeded(m_curLevel);
            var remainingXP = m_levelManager.ExperienceNeeded(m_curLevel) - curExperienceAchieved;

            _SetRemainingXP(remainingXP);

            // 0 bars within the level hides the renderer; n bars show sprite n − 1, so 7 bars use
            // element 6.
            int currBarCount = m_prevExpBarCount % MAX_EXP_BAR_COUNT;

            if (currBarCount == 0)
            {
                m_expBarSpriteRenderer.enabled = false;
            }
            else
            {
                m_expBarSpriteRenderer.enabled = true;
                m_expBarSpriteRenderer.sprite = m_experienceBarSpriteArray[currBarCount - 1];
            }
        }
    }

    /// <summary>
    /// Target bar total from LevelManager: (Level − 1) × 33 plus the filled share of the current
    /// level, truncated. Level 3 with 50 of 100 XP gives 66 + 16.5 = 82. It also restarts the tick
    /// countdown.
    /// </summary>
    private void _RecalculateExpBar()
    {
        var currLvlCount = m_levelManager.Level;
        var currExp = m_levelManager.Experience;
        var experienceNeeded = m_levelManager.ExperienceNeeded(m_levelManager.Level);

        m_curExpBarCount = (int)(((currLvlCount - 1) * MAX_EXP_BAR_COUNT) + currExp / (float)experienceNeeded * MAX_EXP_BAR_COUNT);
        m_time = BAR_TICK_SPEED;
    }

    /// <summary>
    /// Method for loading all experience bar sprites.
    /// </summary>
    private void _LoadExperienceBarAssets()
    {
        // LoadAll returns every sprite at that path. The array's length decides where
        // _AnimateExperienceBar counts a level change.
        m_experienceBarSpriteArray = Resources.LoadAll<Sprite>(EXP_BAR_ASSET_PATH);
    }

    /// <summary>
    /// Steps the displayed total one bar every BAR_TICK_SPEED seconds toward m_curExpBarCount,
    /// timing with Time.deltaTime rather than Update's argument. It runs only when no result is
    /// shown and m_canStartAnimateXP is set. When the totals match, the glow stops and fades.
    /// </summary>
    private void _AnimateExperienceBar()
    {
        // To Animate results after body animation is done
        if (m_resultState == ResultState.NOTINRESULT && m_canStartAnimateXP)
        {
            if (m_prevExpBarCount < m_curExpBarCount) // If our current Exp bar count is lesser than what it should be, we go up
            {
                if (m_time > 0.0f)
                {
                    m_time -= Time.deltaTime;
                }
                else
                {
                    // Each upward step plays the glow, redraws the bar, plays a tick unless the
                    // bar just wrapped to 0, and rewrites the remaining-XP text.
                    m_prevExpBarCount++;

                    m_levelupGlowAnim.Play("LevelupGlowAnim");

                    if (m_expBarSpriteRenderer != null)
                    {
                        float curExperienceAchieved = 0;
                        float remainingXP = 0;

                        //current exp bar count should alaways be less than 33
                        int expCount = m_prevExpBarCount % MAX_EXP_BAR_COUNT;

                        if (expCount == 0)
                        {
                            m_expBarSpriteRenderer.enabled = false;
                        }
                        else
                        {
                            m_expBarSpriteRenderer.enabled = true;
                            m_expBarSpriteRenderer.sprite = m_experienceBarSpriteArray[expCount - 1];

                            // When the filled count equals the number of loaded sprites, the level
                            // text goes up, the target is recomputed from LevelManager and the
                            // level-up sound plays.
                            if (m_experienceBarSpriteArray.Length == expCount)
                            {
                                m_curLevel++;

                                _RecalculateExpBar();
                                _SetLevelText(m_curLevel);
                                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.LevelUp);
                            }

                            // From level 20 up, the remaining XP shows 00.
                            if (m_curLevel >= 20)
                            {
                                curExperienceAchieved = 0;
                                remainingXP = 0;
                            }
                            else
                            {
                                curExperienceAchieved = (m_prevExpBarCount % MAX_EXP_BAR_COUNT) / (float)MAX_EXP_BAR_COUNT * m_levelManager.ExperienceNeeded(m_curLevel);
                                remainingXP = m_levelManager.ExperienceNeeded(m_curLevel) - curExperienceAchieved;
                            }

                            m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.XPBarTick);
                        }

                        // In the expCount == 0 case remainingXP is still 0 here, so the text reads
                        // "00 XP".
                        _SetRemainingXP(remainingXP);
                    }

                    m_time = BAR_TICK_SPEED;
                }
            }
            else if (m_prevExpBarCount > m_curExpBarCount) // If our current Exp bar count is greater than what it should be, we go down
            {
                if (m_time > 0.0f)
                {
                    m_time -= Time.deltaTime;
                }
                else
                {
                    // Downward steps stop at 0 bars. The level drops only above level 1, when the
                    // filled count equals the sprite count.
                    if (m_prevExpBarCount > 0)
                    {
                        m_prevExpBarCount--;

                        if (m_expBarSpriteRenderer != null)
                        {
                            //current exp bar count should alaways be less than 33
                            int expCount = m_prevExpBarCount % MAX_EXP_BAR_COUNT;

                            if (expCount == 0)
                            {
                                m_expBarSpriteRenderer.enabled = false;
                            }
                            else
                            {
                                m_expBarSpriteRenderer.enabled = true;
                                m_expBarSpriteRenderer.sprite = m_experienceBarSpriteArray[expCount - 1];

                                if (m_experienceBarSpriteArray.Length == expCount && m_curLevel > 1)
                                {
                                    m_curLevel--;
                                    _RecalculateExpBar();
                                    _SetLevelText(m_curLevel);
                                    m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.LevelDown);
                                }

                                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.XPBarTickDown);
                            }

                            // The remaining-XP text is recomputed on every downward step,
                            // including the one that empties the bar.
                            var curExperienceAchieved = (m_prevExpBarCount % MAX_EXP_BAR_COUNT) / (float)MAX_EXP_BAR_COUNT * m_levelManager.ExperienceNeeded(m_curLevel);
                            var remainingXP = m_levelManager.ExperienceNeeded(m_curLevel) - curExperienceAchieved;

                            _SetRemainingXP(remainingXP);
                        }
                    }
                    m_time = BAR_TICK_SPEED;
                }
            }
            else // If our current exp bar count is equal to what it should be, simply stop the levelup fade glow and run the fade glow animation
            {
                // Target reached: the glow animation stops and its sprite alpha fades over the
                // following frames.
                m_levelupGlowAnim.Stop();
                _AnimateLevelupFadeAnim();
            }
        }
    }

    /// <summary>
    /// Both XP texts go on the "UI" sorting layer at order 2; only the remaining-XP TextMesh is
    /// kept for writing.
    /// </summary>
    private void _InitializeRemainingExperienceText()
    {
        if (m_leftPanelObj != null)
        {
            m_remainingXPObj = m_leftPanelObj.FindChild(REMAINING_EXPERIENCE_PATH);
            m_untilNextLevelObj = m_leftPanelObj.FindChild(UNTIL_NEXT_LEVEL_TEXT_PATH);

            if (m_remainingXPObj != null)
            {
                m_remainingXPTextMesh = m_remainingXPObj.GetComponent<TextMesh>();
                m_remainingXPRenderer = m_remainingXPObj.GetComponent<MeshRenderer>();

                m_remainingXPRenderer.sortingLayerName = "UI";
                m_remainingXPRenderer.sortingOrder = 2;
            }

            if (m_untilNextLevelObj != null)
            {
                m_untilNextLevelRenderer = m_untilNextLevelObj.GetComponent<MeshRenderer>();

                m_untilNextLevelRenderer.sortingLayerName = "UI";
                m_untilNextLevelRenderer.sortingOrder = 2;
            }

        }
    }

    /// <summary>
    /// Truncates toward zero and pads to two digits, so 7.9 gives "07 XP" and 123.4 gives "123 XP".
    /// </summary>
    private void _SetRemainingXP(float remainingXP)
    {
        m_remainingXPTextMesh.text = ((int)remainingXP).ToString("00") + " XP";
    }

    private void _InitializeATPText()
    {
        if (m_leftPanelObj != null)
        {
            m_atpTextObj = m_leftPanelObj.FindChild(ATP_TEXT_PATH);

            if (m_atpTextObj != null)
            {
                m_atpText = m_atpTextObj.GetComponent<TextMesh>();
                m_atpTextRenderer = m_atpTextObj.GetComponent<MeshRenderer>();

                if (m_atpTextRenderer != null)
                {
                    m_atpTextRenderer.sortingLayerName = "UI";
                    m_atpTextRenderer.sortingOrder = 2;
                }

                // The ATP count comes from LevelManager.AvailableResource, read once at setup.
                _SetATPText(m_levelManager.AvailableResource);
            }
        }
    }

    /// <summary>
    /// Two-digit format, so 5 shows as "05".
    /// </summary>
    private void _SetATPText(int atp)
    {
        if (m_atpText != null)
        {
            m_atpText.text = atp.ToString("00");
        }
    }

    /// <summary>
    /// Two TapButtons. The info button toggles the explanation through OnPress and its end handler.
    /// The explanation panel toggles directly from its start handler, so tapping the shown panel
    /// hides it.
    /// </summary>
    private void _InitializeATPInfo()
    {
        if (m_leftPanelObj != null)
        {
            m_atpInfoButtonObj = m_leftPanelObj.FindChild(ATP_INFO_BUTTON_PATH);
            m_atpInfoObj = m_leftPanelObj.FindChild(ATP_INFO_PATH);

            if (m_atpInfoButtonObj != null)
            {
                m_atpInfoButton = m_atpInfoButtonObj.gameObject.AddComponent<TapButton>();
                if (m_atpInfoButton != null)
                {
                    m_atpInfoButton.Initialize();
                    m_atpInfoButton.SetStartDelegate(_OnATPButtonTap);
                    m_atpInfoButton.SetEndDelegate(_OnATPButtonTapEnd);
                }
            }

            if (m_atpInfoObj != null)
            {
                m_atpInfo = m_atpInfoObj.gameObject.AddComponent<TapButton>();
                if (m_atpInfo != null)
                {
                    m_atpInfo.Initialize();
                    m_atpInfo.SetStartDelegate(_OnATPInfoTap);
                }

                // The explanation starts hidden, and so does its flag.
                m_atpInfoObj.gameObject.SetActive(false);
                m_bIsShowATPExplanation = false;
            }

        }
    }

    /// <summary>
    /// Refused, with the disabled sound, while a result is shown or the tutorial runs. Otherwise
    /// OnPress leads to _OnATPButtonTapEnd, which does the toggle.
    /// </summary>
    private void _OnATPButtonTap()
    {
        if (m_atpInfoButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_resultState == ResultState.NOTINRESULT && !m_tutorialManager.IsEnabled)
        {
            _PlayButtonClickSound();

            m_atpInfoButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Flips the explanation and the flag together, so they stay in step.
    /// </summary>
    private void _OnATPButtonTapEnd()
    {
        if (m_bIsShowATPExplanation)
        {
            _HideATPExplanation();
        }
        else
        {
            _ShowATPExplanation();
        }

        m_bIsShowATPExplanation = !m_bIsShowATPExplanation;
    }

    /// <summary>
    /// Same gating as the info button, but the toggle happens here without OnPress.
    /// </summary>
    private void _OnATPInfoTap()
    {
        if (m_atpInfo == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_resultState == ResultState.NOTINRESULT && !m_tutorialManager.IsEnabled)
        {
            _PlayButtonClickSound();

            if (m_bIsShowATPExplanation)
            {
                _HideATPExplanation();
            }
            else
            {
                _ShowATPExplanation();
            }

            m_bIsShowATPExplanation = !m_bIsShowATPExplanation;
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Checks activeSelf first so SetActive runs only on a real change. m_atpInfoObj must have been
    /// found.
    /// </summary>
    private void _ShowATPExplanation()
    {
        if (!m_atpInfoObj.gameObject.activeSelf)
        {
            m_atpInfoObj.gameObject.SetActive(true);
        }
    }

    private void _HideATPExplanation()
    {
        if (m_atpInfoObj.gameObject.activeSelf)
        {
            m_atpInfoObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Puts the right panel holder at the right edge, mid height; its z ends at 0 as for the left
    /// panel.
    /// </summary>
    private void _InitializeRightPanel()
    {
        if (m_titleGameObj == null)
        {
            return;
        }

        m_rightPanelObj = m_titleGameObj.transform.FindChild(RIGHT_PANEL_PATH);

        if (m_rightPanelObj != null)
        {
            Vector2 rightPanelObjPosition = m_camera.ViewportToWorldPoint(m_rightPanelPos);

            m_rightPanelObj.transform.position = rightPanelObjPosition;
        }
    }

    /// <summary>
    /// The text lookup itself checks for a missing bestiary window.
    /// </summary>
    private void _InitializePathogenBestiary()
    {
        if (m_rightPanelObj != null)
        {
            m_pathogenBestiaryObj = m_rightPanelObj.FindChild(PHATOGEN_BESTIARY_PATH);

            _InitializePathogenBestiaryTexts();
        }
    }

    /// <summary>
    /// Centers the body panel holder on screen.
    /// </summary>
    private void _InitializeBodyPanel()
    {
        if (m_titleGameObj == null)
        {
            return;
        }

        m_bodyPanelParentObj = m_titleGameObj.transform.FindChild(BODY_PANEL_PATH);

        if (m_bodyPanelParentObj != null)
        {
            Vector2 bodyPanelObjPosition = m_camera.ViewportToWorldPoint(m_bodyPanelPos);

            m_bodyPanelParentObj.transform.position = bodyPanelObjPosition;
        }
    }

    /// <summary>
    /// The renderer is on Result, and the Animation on its parent, which fades the whole overlay in
    /// and out.
    /// </summary>
    private void _InitializeResultsScreen()
    {
        if (m_titleGameObj != null)
        {
            m_resultScreenObj = m_titleGameObj.transform.FindChild(RESULT_SCREEN_PATH);
            m_resultRenderer = m_resultScreenObj.GetComponent<SpriteRenderer>();
            m_resultAnimation = m_resultScreenObj.parent.GetComponent<Animation>();

            _InitializeResultSprites();
        }
    }

    /// <summary>
    /// Sets the sprite, share-button visibility and sound for the result, fades the overlay in and
    /// enters ISINRESULT. m_canStartAnimateXP is set now, but the bar moves only after the overlay
    /// is dismissed, since _AnimateExperienceBar requires NOTINRESULT. An ad is requested each
    /// time.
    /// </summary>
    private void _ShowResults(RESULT result)
    {
        switch (result)
        {
            case RESULT.BODY_CLEAR:
                m_resultRenderer.sprite = m_bodyPartClearSprite;
                if (m_fbButtonObj != null)
                {
                    m_fbButtonObj.gameObject.SetActive(true);
                }
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.BodyPartCleared);
                break;
            case RESULT.BODY_FAIL:
                m_resultRenderer.sprite = m_bodyPartFailedSprite;
                if (m_fbButtonObj != null)
                {
                    m_fbButtonObj.gameObject.SetActive(false);
                }
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.BodyPartFailed);
                break;
            case RESULT.PATIENT_CURE:
                m_resultRenderer.sprite = m_patientCuredSprite;
                if (m_fbButtonObj != null)
                {
                    m_fbButtonObj.gameObject.SetActive(true);
                }
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PatientCured);
                break;
            case RESULT.PATIENT_DEAD:
                m_resultRenderer.sprite = m_patientDeadSprite;
                if (m_fbButtonObj != null)
                {
                    m_fbButtonObj.gameObject.SetActive(false);
                }
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PatientLost);
                break;
            default:
                break;
        }

        m_resultAnimation.Play("FadeIn");
        m_resultState = ResultState.ISINRESULT;
        m_canStartAnimateXP = true; // Start XP Animation
        Main.Instance.AdManager.GenerateAd();
    }

    /// <summary>
    /// The share button is a sibling of the result sprite under the overlay. It starts hidden, and
    /// only _ShowResults reveals it.
    /// </summary>
    private void _InitializeFBButton()
    {
        if (m_resultScreenObj == null)
        {
            return;
        }

        // Not scalable but this will do for now
        m_fbButtonObj = m_resultScreenObj.parent.transform.FindChild(FB_BUTTON_PATH);

        if (m_fbButtonObj != null)
        {
            m_fbButton = m_fbButtonObj.gameObject.AddComponent<TapButton>();

            if (m_fbButton != null)
            {
                m_fbButton.Initialize();
                m_fbButton.SetStartDelegate(_OnFBButtonTap);
                m_fbButton.SetEndDelegate(_OnFBButtonTapEnd);
            }

            m_fbButtonObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tutorial taps are ignored without any sound; outside a result the disabled sound plays.
    /// </summary>
    private void _OnFBButtonTap()
    {
        if (m_fbButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.ISINRESULT)
        {
            if (!m_tutorialManager.IsEnabled)
            {
                _PlayButtonClickSound();

                m_fbButton.OnPress();
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// A completed press hands the post to FacebookManager.
    /// </summary>
    private void _OnFBButtonTapEnd()
    {
        FacebookManager.Instance.Post();
    }

    /// <summary>
    /// Loads four sprites, one per RESULT other than NONE.
    /// </summary>
    private void _InitializeResultSprites()
    {
        m_bodyPartClearSprite = Resources.Load<Sprite>(RESULT_FOLDER_PATH + BODY_PART_CLEARED_PATH);
        m_bodyPartFailedSprite = Resources.Load<Sprite>(RESULT_FOLDER_PATH + BODY_PART_FAILED_PATH);
        m_patientCuredSprite = Resources.Load<Sprite>(RESULT_FOLDER_PATH + PATIENT_CURED_PATH);
        m_patientDeadSprite = Resources.Load<Sprite>(RESULT_FOLDER_PATH + PATIENT_DEAD_PATH);
    }

    /// <summary>
    /// When m_aspectRatio is 1.6 or less, the panel shrinks to 80% of its scale. It starts hidden,
    /// and hiding it also sets m_state to ACTIVE.
    /// </summary>
    private void _InitializeWarningPanel()
    {
        if (m_titleGameObj != null)
        {
            m_warningPanelObj = m_titleGameObj.transform.FindChild(WARNING_PATH);

            if (m_aspectRatio <= 1.6f)
            {
                Vector2 updateScale = m_warningPanelObj.localScale;
                updateScale *= 0.8f;
                m_warningPanelObj.localScale = updateScale;
            }

            _InitializeYesButton();
            _InitializeNoButton();
            _HideWarningPanel();
        }
    }

    /// <summary>
    /// Places the panel at screen center and enters WARNING, so Update then ticks only the yes and
    /// no buttons.
    /// </summary>
    private void _ShowWarningPanel()
    {
        if (m_warningPanelObj != null)
        {
            m_warningPanelObj.gameObject.SetActive(true);

            Vector2 warningPanelObjPosition = m_camera.ViewportToWorldPoint(m_warningPanelPos);
            m_warningPanelObj.position = warningPanelObjPosition;
        }

        m_state = State.WARNING;
    }

    /// <summary>
    /// Returns to ACTIVE even when the panel was not found.
    /// </summary>
    private void _HideWarningPanel()
    {
        if (m_warningPanelObj != null)
        {
            m_warningPanelObj.gameObject.SetActive(false);
        }

        m_state = State.ACTIVE;
    }

    private void _InitializeYesButton()
    {
        if (m_warningPanelObj != null)
        {
            m_yesButtonObj = m_warningPanelObj.FindChild(YES_BUTTON_PATH);

            if (m_yesButtonObj != null)
            {
                m_yesButton = m_yesButtonObj.gameObject.AddComponent<TapButton>();

                if (m_yesButton != null)
                {
                    m_yesButton.Initialize();
                    m_yesButton.SetStartDelegate(_OnYesButtonTap);
                    m_yesButton.SetEndDelegate(_OnYesButtonTapEnd);
                }
            }
        }
    }

    /// <summary>
    /// Accepted only in WARNING with no result shown; OnPress then leads to _OnYesButtonTapEnd.
    /// </summary>
    private void _OnYesButtonTap()
    {
        if (m_yesButton == null || m_state != State.WARNING)
        {
            return;
        }

        if (m_state == State.WARNING && m_resultState == ResultState.NOTINRESULT)
        {
            _PlayButtonClickSound();

            m_yesButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Confirms the kill: the panel closes, the death result and animation play, and m_isKilled is
    /// set so the next beam-down draws a fresh patient and resets the bar.
    /// </summary>
    private void _OnYesButtonTapEnd()
    {
        _HideWarningPanel();
        _ShowResults(RESULT.PATIENT_DEAD);
        _TriggerPatientDeadAnimation();
        m_isKilled = true;
    }

    private void _InitializeNoButton()
    {
        if (m_warningPanelObj != null)
        {
            m_noButtonObj = m_warningPanelObj.FindChild(NO_BUTTON_PATH);

            if (m_noButtonObj != null)
            {
                m_noButton = m_noButtonObj.gameObject.AddComponent<TapButton>();

                if (m_noButton != null)
                {
                    m_noButton.Initialize();
                    m_noButton.SetStartDelegate(_OnNoButtonTap);
                    m_noButton.SetEndDelegate(_OnNoButtonTapEnd);
                }
            }
        }
    }

    /// <summary>
    /// Same gating as the yes button; OnPress leads to _OnNoButtonTapEnd.
    /// </summary>
    private void _OnNoButtonTap()
    {
        if (m_noButton == null || m_state != State.WARNING)
        {
            return;
        }

        if (m_state == State.WARNING && m_resultState == ResultState.NOTINRESULT)
        {
            _PlayButtonClickSound();

            m_noButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Closes the panel and returns to ACTIVE with nothing else changed.
    /// </summary>
    private void _OnNoButtonTapEnd()
    {
        _HideWarningPanel();
    }

    /// <summary>
    /// Level text on the "UI" layer at order 3. It shows "00" until _InitializeExperienceBar sets
    /// the level.
    /// </summary>
    private void _InitializeLevelText()
    {
        if (m_leftPanelObj != null)
        {
            m_levelNumObj = m_leftPanelObj.FindChild(LEVEL_NUMBER_PATH);

            if (m_levelNumObj != null)
            {
                MeshRenderer levelNumRenderer = m_levelNumObj.GetComponent<MeshRenderer>();
                m_levelNumText = m_levelNumObj.GetComponent<TextMesh>();

                if (levelNumRenderer != null)
                {
                    levelNumRenderer.sortingLayerName = "UI";
                    levelNumRenderer.sortingOrder = 3;
                }

                _SetLevelText(0);
            }
        }
    }

    private void _SetLevelText(int level)
    {
        if (m_levelNumText != null)
        {
            m_levelNumText.text = level.ToString("00");
        }
    }

    /// <summary>
    /// The end handler is _StartGame, so a completed press leaves the scene.
    /// </summary>
    private void _InitializePlayButton()
    {
        if (m_rightPanelObj == null)
        {
            return;
        }

        m_playNormal = m_rightPanelObj.transform.FindChild(PLAY_BUTTON_PATH);

        if (m_playNormal != null)
        {
            m_playButton = m_playNormal.gameObject.AddComponent<TapButton>();

            if (m_playButton != null)
            {
                m_playButton.Initialize();
                m_playButton.SetStartDelegate(_OnPlayButtonTap);
                m_playButton.SetEndDelegate(_StartGame);
            }
        }
    }

    /// <summary>
    /// Accepted only when ACTIVE, with no result shown and the body idle. During the tutorial only
    /// TUTORIAL_10 passes; other steps ignore the tap without any sound.
    /// </summary>
    private void _OnPlayButtonTap()
    {
        if (m_playButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && m_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_NAME + " 0"))
        {
            // Check body part selected for tutorial tutorial purposes
            if (!m_tutorialManager.IsEnabled || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_10)
            {
                _PlayButtonClickSound();

                m_playButton.OnPress();
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Does nothing without a chosen part; NONE and SIZE both count as no choice.
    /// </summary>
    private void _StartGame()
    {
        if (m_sceneManager == null || m_dataManager == null)
        {
            return;
        }

        if (m_levelManager != null)
        {
            if (m_levelManager.ChosenMap == LevelManager.BODY.NONE || m_levelManager.ChosenMap == LevelManager.BODY.SIZE)
            {
                return;
            }
        }

        if (m_soundManager != null)
        {
            m_soundManager.StopBGM();
        }

        if (m_tutorialManager != null && m_tutorialManager.IsEnabled)
        {
            m_tutorialManager.HideScreen();
        }

        // The displayed bar total and level are stored in LevelManager, so
        // _InitializeExperienceBar resumes from them on return from GameScene.
        m_levelManager.ResetExperienceVariables();
        m_levelManager.CurrXPBarCount = m_prevExpBarCount;
        m_levelManager.PrevLevel = m_curLevel;

        // Replaces the current scene with a new GameScene.
        m_sceneManager.SetCurrentSceneChild(new GameScene());
    }
    #endregion Level Methods

    #region Back Methods

    private void _InitializeBackButton()
    {
        if (m_rightPanelObj == null)
        {
            return;
        }

        m_backButtonObj = m_rightPanelObj.transform.FindChild(BACK_BUTTON_PATH);

        if (m_backButtonObj != null)
        {
            m_backButton = m_backButtonObj.gameObject.AddComponent<TapButton>();

            if (m_backButton != null)
            {
                m_backButton.Initialize();
                m_backButton.SetStartDelegate(_OnBackButtonTap);
                m_backButton.SetEndDelegate(_OnBackButtonTapEnd);
            }
        }
    }

    /// <summary>
    /// Refused with the disabled sound during a result. During the tutorial the tap is ignored
    /// without sound.
    /// </summary>
    private void _OnBackButtonTap()
    {
        if (m_backButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT)
        {
            // Tutorial
            if (!m_tutorialManager.IsEnabled)
            {
                _PlayButtonClickSound();

                m_backButton.OnPress();
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Also reached from the Escape key in Update, where only this method's checks apply. Escape
    /// therefore leaves for the title whatever m_state is, except during the tutorial.
    /// </summary>
    private void _OnBackButtonTapEnd()
    {
        if (m_sceneManager == null || m_dataManager == null || m_tutorialManager.IsEnabled)
        {
            return;
        }

        m_sceneManager.SetCurrentSceneChild(new TitleScene());
    }

    #endregion Back Methods

    #region Body Select Methods
    /// <summary>
    /// Six parts, each with its own start and end handler. The button paths name the same objects
    /// that _AccessBodyPart finds by part name.
    /// </summary>
    private void _InitializeAllBodyButtons()
    {
        _InitializeBodyButton(TORSO_BUTTON_PATH, ref m_torsoButtonObj, ref m_torsoButton, _OnTorsoButtonTap, _OnTorsoButtonTapEnd);
        _InitializeBodyButton(HEAD_BUTTON_PATH, ref m_headButtonObj, ref m_headButton, _OnHeadButtonTap, _OnHeadButtonTapEnd);
        _InitializeBodyButton(LEFTARM_BUTTON_PATH, ref m_leftarmButtonObj, ref m_leftarmButton, _OnLeftarmButtonTap, _OnLeftarmButtonTapEnd);
        _InitializeBodyButton(RIGHTARM_BUTTON_PATH, ref m_rightarmButtonObj, ref m_rightarmButton, _OnRightarmButtonTap, _OnRightarmButtonTapEnd);
        _InitializeBodyButton(LEFTLEG_BUTTON_PATH, ref m_leftlegButtonObj, ref m_leftlegButton, _OnLeftlegButtonTap, _OnLeftlegButtonTapEnd);
        _InitializeBodyButton(RIGHTLEG_BUTTON_PATH, ref m_rightlegButtonObj, ref m_rightlegButton, _OnRightlegButtonTap, _OnRightlegButtonTapEnd);
    }

    /// <summary>
    /// Generic lookup for one body button, returning results through the ref parameters. It does
    /// nothing when the body holder is missing.
    /// </summary>
    private void _InitializeBodyButton(string path, ref Transform buttonObj, ref TapButton button, TapButton.TapDelegate start, TapButton.TapDelegate end)
    {
        if (m_bodyPanelParentObj == null)
        {
            return;
        }

        buttonObj = m_bodyPanelParentObj.transform.FindChild(path);

        if (buttonObj != null)
        {
            button = buttonObj.gameObject.AddComponent<TapButton>();

            if (button != null)
            {
                button.Initialize();
                button.SetStartDelegate(start);
                button.SetEndDelegate(end);
            }
        }
    }

    /// <summary>
    /// Checks run in order: live button and ACTIVE; part infected, silent otherwise; tutorial at
    /// TUTORIAL_9 only, silent otherwise; then an idle body with no result. Only the last refusal
    /// plays the disabled sound, and an accepted tap calls the end handler directly.
    /// </summary>
    private void _OnTorsoButtonTap()
    {
        if (m_torsoButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        // Disable button if it is not infected
        if (m_levelManager != null && !m_levelManager.IsMapInfected(LevelManager.BODY.TORSO))
        {
            return;
        }

        // Do not accept input outside of tutorial intended purpose
        if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState != TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && m_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_NAME + " 0"))
        {
            _PlayButtonClickSound();
            _OnTorsoButtonTapEnd();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Toggles the selection. Tapping the chosen part clears it, showing the prompt and hiding the
    /// target; any other infected part becomes chosen and the target moves onto it. Bestiary
    /// buttons reset, the view returns to the overview, and in TUTORIAL_9 the tutorial advances.
    /// </summary>
    private void _OnTorsoButtonTapEnd()
    {
        if (m_levelManager != null && m_levelManager.IsMapInfected(LevelManager.BODY.TORSO))
        {
            if (m_levelManager.ChosenMap == LevelManager.BODY.TORSO)
            {
                m_levelManager.SelectMap(LevelManager.BODY.NONE);
                _ShowNoPartSelected();
                _HideTarget();
            }
            else
            {
                m_levelManager.SelectMap(LevelManager.BODY.TORSO);
                _HideNoPartSelected();
                _ShowTarget();
                _RepositionTarget("torso");
            }

            _ResetWBCButton();
            _ResetPathogenButton();

            // From a side page this starts the slide back to the overview; on the overview it
            // changes nothing.
            m_newPage = Page.OVERVIEW;

            // Tutorial
            if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
            {
                m_tutorialManager.HideScreen();
                m_tutorialManager.NextState();
                m_tutorialManager.RevealScreen();
            }
        }
    }

    /// <summary>
    /// Same gating as the torso handler, for the head.
    /// </summary>
    private void _OnHeadButtonTap()
    {
        if (m_headButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        // Disable button if it is not infected
        if (m_levelManager != null && !m_levelManager.IsMapInfected(LevelManager.BODY.HEAD))
        {
            return;
        }

        // Do not accept input outside of tutorial intended purpose
        if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState != TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && m_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_NAME + " 0"))
        {
            _PlayButtonClickSound();

            _OnHeadButtonTapEnd();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same toggle as for the torso, for the head.
    /// </summary>
    private void _OnHeadButtonTapEnd()
    {
        if (m_levelManager != null && m_levelManager.IsMapInfected(LevelManager.BODY.HEAD))
        {
            if (m_levelManager.ChosenMap == LevelManager.BODY.HEAD)
            {
                m_levelManager.SelectMap(LevelManager.BODY.NONE);
                _ShowNoPartSelected();
                _HideTarget();
            }
            else
            {
                m_levelManager.SelectMap(LevelManager.BODY.HEAD);
                _HideNoPartSelected();
                _ShowTarget();
                _RepositionTarget("head");
            }

            _ResetWBCButton();
            _ResetPathogenButton();

            m_newPage = Page.OVERVIEW;

            // Tutorial
            if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
            {
                m_tutorialManager.HideScreen();
                m_tutorialManager.NextState();
                m_tutorialManager.RevealScreen();
            }
        }
    }

    /// <summary>
    /// Same gating as the torso handler, for the left arm.
    /// </summary>
    private void _OnLeftarmButtonTap()
    {
        if (m_leftarmButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        // Disable button if it is not infected
        if (m_levelManager != null && !m_levelManager.IsMapInfected(LevelManager.BODY.LEFT_ARM))
        {
            return;
        }

        // Do not accept input outside of tutorial intended purpose
        if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState != TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && m_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_NAME + " 0"))
        {
            _PlayButtonClickSound();

            _OnLeftarmButtonTapEnd();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same toggle as for the torso, for the left arm.
    /// </summary>
    private void _OnLeftarmButtonTapEnd()
    {
        if (m_levelManager != null && m_levelManager.IsMapInfected(LevelManager.BODY.LEFT_ARM))
        {
            if (m_levelManager.ChosenMap == LevelManager.BODY.LEFT_ARM)
            {
                m_levelManager.SelectMap(LevelManager.BODY.NONE);
                _ShowNoPartSelected();
                _HideTarget();
            }
            else
            {
                m_levelManager.SelectMap(LevelManager.BODY.LEFT_ARM);
                _HideNoPartSelected();
                _ShowTarget();
                _RepositionTarget("left arm");
            }

            _ResetWBCButton();
            _ResetPathogenButton();

            m_newPage = Page.OVERVIEW;

            // Tutorial
            if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
            {
                m_tutorialManager.HideScreen();
                m_tutorialManager.NextState();
                m_tutorialManager.RevealScreen();
            }
        }
    }

    /// <summary>
    /// Same gating as the torso handler, for the right arm.
    /// </summary>
    private void _OnRightarmButtonTap()
    {
        if (m_rightarmButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        // Disable button if it is not infected
        if (m_levelManager != null && !m_levelManager.IsMapInfected(LevelManager.BODY.RIGHT_ARM))
        {
            return;
        }

        // Do not accept input outside of tutorial intended purpose
        if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState != TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && m_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_NAME + " 0"))
        {
            _PlayButtonClickSound();
            _OnRightarmButtonTapEnd();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same toggle as for the torso, for the right arm.
    /// </summary>
    private void _OnRightarmButtonTapEnd()
    {
        if (m_levelManager != null && m_levelManager.IsMapInfected(LevelManager.BODY.RIGHT_ARM))
        {
            if (m_levelManager.ChosenMap == LevelManager.BODY.RIGHT_ARM)
            {
                m_levelManager.SelectMap(LevelManager.BODY.NONE);
                _ShowNoPartSelected();
                _HideTarget();
            }
            else
            {
                m_levelManager.SelectMap(LevelManager.BODY.RIGHT_ARM);
                _HideNoPartSelected();
                _ShowTarget();
                _RepositionTarget("right arm");
            }
            _ResetWBCButton();
            _ResetPathogenButton();

            m_newPage = Page.OVERVIEW;

            // Tutorial
            if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
            {
                m_tutorialManager.HideScreen();
                m_tutorialManager.NextState();
                m_tutorialManager.RevealScreen();
            }
        }
    }

    /// <summary>
    /// Same gating as the torso handler, for the left leg.
    /// </summary>
    private void _OnLeftlegButtonTap()
    {
        if (m_leftlegButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        // Disable button if it is not infected
        if (m_levelManager != null && !m_levelManager.IsMapInfected(LevelManager.BODY.LEFT_LEG))
        {
            return;
        }

        // Do not accept input outside of tutorial intended purpose
        if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState != TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && m_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_NAME + " 0"))
        {
            _PlayButtonClickSound();

            _OnLeftlegButtonTapEnd();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same toggle as for the torso, for the left leg.
    /// </summary>
    private void _OnLeftlegButtonTapEnd()
    {
        if (m_levelManager != null && m_levelManager.IsMapInfected(LevelManager.BODY.LEFT_LEG))
        {
            if (m_levelManager.ChosenMap == LevelManager.BODY.LEFT_LEG)
            {
                m_levelManager.SelectMap(LevelManager.BODY.NONE);
                _ShowNoPartSelected();
                _HideTarget();
            }
            else
            {
                m_levelManager.SelectMap(LevelManager.BODY.LEFT_LEG);
                _HideNoPartSelected();
                _ShowTarget();
                _RepositionTarget("left leg");
            }
            _ResetWBCButton();
            _ResetPathogenButton();

            m_newPage = Page.OVERVIEW;

            // Tutorial
            if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
            {
                m_tutorialManager.HideScreen();
                m_tutorialManager.NextState();
                m_tutorialManager.RevealScreen();
            }
        }
    }

    /// <summary>
    /// Same gating as the torso handler, for the right leg.
    /// </summary>
    private void _OnRightlegButtonTap()
    {
        if (m_rightlegButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        // Disable button if it is not infected
        if (m_levelManager != null && !m_levelManager.IsMapInfected(LevelManager.BODY.RIGHT_LEG))
        {
            return;
        }

        // Do not accept input outside of tutorial intended purpose
        if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState != TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && m_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_NAME + " 0"))
        {
            _PlayButtonClickSound();
            _OnRightlegButtonTapEnd();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same toggle as for the torso, for the right leg.
    /// </summary>
    private void _OnRightlegButtonTapEnd()
    {
        if (m_levelManager != null && m_levelManager.IsMapInfected(LevelManager.BODY.RIGHT_LEG))
        {
            if (m_levelManager.ChosenMap == LevelManager.BODY.RIGHT_LEG)
            {
                m_levelManager.SelectMap(LevelManager.BODY.NONE);
                _ShowNoPartSelected();
                _HideTarget();
            }
            else
            {
                m_levelManager.SelectMap(LevelManager.BODY.RIGHT_LEG);
                _HideNoPartSelected();
                _ShowTarget();
                _RepositionTarget("right leg");
            }
            _ResetWBCButton();
            _ResetPathogenButton();

            m_newPage = Page.OVERVIEW;

            // Tutorial
            if (m_tutorialManager.IsEnabled && m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_9)
            {
                m_tutorialManager.HideScreen();
                m_tutorialManager.NextState();
                m_tutorialManager.RevealScreen();
            }
        }
    }
    #endregion Body Select Methods

    /// <summary>
    /// Places the no-part prompt at viewport (0.5, 0.45), slightly below center, then hides it. The
    /// lookup is used without a null check.
    /// </summary>
    private void _InitializeWarning()
    {
        if (m_titleGameObj != null)
        {
            m_noSelectedObj = m_titleGameObj.transform.FindChild(NO_SELECTED_PATH);

            Vector2 noSelectedObjVector = m_camera.ViewportToWorldPoint(m_noSelectedPos);
            m_noSelectedObj.position = noSelectedObjVector;
        }

        _HideNoPartSelected();
    }

    /// <summary>
    /// Activates the prompt only when it is inactive.
    /// </summary>
    private void _ShowNoPartSelected()
    {
        if (m_noSelectedObj != null && !m_noSelectedObj.gameObject.activeSelf)
        {
            m_noSelectedObj.gameObject.SetActive(true);
        }
    }

    private void _HideNoPartSelected()
    {
        if (m_noSelectedObj != null)
        {
            m_noSelectedObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The target lives under BodyPanel and starts hidden.
    /// </summary>
    private void _InitializeTarget()
    {
        if (m_bodyPanelObj != null)
        {
            m_targetObj = m_bodyPanelObj.FindChild(TARGET_PATH);

            if (m_targetObj != null)
            {
                m_targetAnimation = m_targetObj.GetComponent<Animation>();
                _HideTarget();
            }
        }
    }

    /// <summary>
    /// Moves the target onto the chosen part's world position, shows it and restarts its animation.
    /// The target and the part must both exist.
    /// </summary>
    private void _RepositionTarget(string bodyPartSelected)
    {
        m_targetObj.position = _AccessBodyPart(bodyPartSelected).transform.position;
        _ShowTarget();
        m_targetAnimation.Play();
    }

    /// <summary>
    /// Showing the target always hides the prompt, and hiding it shows the prompt. Callers wanting
    /// both hidden call _HideNoPartSelected afterwards.
    /// </summary>
    private void _ShowTarget()
    {
        if (m_targetObj != null && !m_targetObj.gameObject.activeSelf)
        {
            m_targetObj.gameObject.SetActive(true);
        }

        _HideNoPartSelected();
    }

    private void _HideTarget()
    {
        if (m_targetObj != null)
        {
            m_targetObj.gameObject.SetActive(false);
        }

        _ShowNoPartSelected();
    }

    #region WBC Methods

    /// <summary>
    /// The WBC buttons sit under the stats window of the left panel.
    /// </summary>
    private void _InitializeWBCParent()
    {
        if (m_leftPanelObj != null)
        {
            m_wbcParentObj = m_leftPanelObj.FindChild(WBC_BUTTON_PATH);

            if (m_wbcParentObj != null)
            {
                _InitializeAllWBCButtons();
            }
        }
    }

    /// <summary>
    /// The previous list starts equal to the current one, so no New badge appears on the first
    /// reset. The button setup order differs from the list indices; the reset method pairs each
    /// button with its fixed index.
    /// </summary>
    private void _InitializeAllWBCButtons()
    {
        m_wbcList = m_levelManager.GetWBCUnlockList();

        m_prevWbcList = m_wbcList;

        _InitializeWBCButton(NEUTRO_BUTTON_PATH, "NEUTRO", ref m_neutroButtonObj, ref m_neutroButton, _OnNeutroButtonTap, _OnNeutroButtonTapEnd, ref m_neutroButtonSprite, ref m_neutroFrameRenderer, ref m_neutroNewObj);
        _InitializeWBCButton(LYMPHO_BUTTON_PATH, "LYMPHO", ref m_lymphoButtonObj, ref m_lymphoButton, _OnLymphoButtonTap, _OnLymphoButtonTapEnd, ref m_lymphoButtonSprite, ref m_lymphoFrameRenderer, ref m_lymphoNewObj);
        _InitializeWBCButton(BASO_BUTTON_PATH, "BASO", ref m_basoButtonObj, ref m_basoButton, _OnBasoButtonTap, _OnBasoButtonTapEnd, ref m_basoButtonSprite, ref m_basoFrameRenderer, ref m_basoNewObj);
        _InitializeWBCButton(EOS_BUTTON_PATH, "EOS", ref m_eosButtonObj, ref m_eosButton, _OnEosButtonTap, _OnEosButtonTapEnd, ref m_eosButtonSprite, ref m_eosFrameRenderer, ref m_eosNewObj);
        _InitializeWBCButton(MONO_BUTTON_PATH, "MONO", ref m_monoButtonObj, ref m_monoButton, _OnMonoButtonTap, _OnMonoButtonTapEnd, ref m_monoButtonSprite, ref m_monoFrameRenderer, ref m_monoNewObj);

        _ResetWBCButton();
    }

    /// <summary>
    /// Dims every frame and icon to alpha 0.5, then raises unlocked icons back to 1 with their fade
    /// sprite. A New badge shows for each slot unlocked since the last reset. The list must have at
    /// least five slots.
    /// </summary>
    private void _ResetWBCButton()
    {
        m_wbcList = m_levelManager.GetWBCUnlockList();


        //Reset all buttons
        _DeselectButton(m_neutroFrameRenderer, m_neutroButtonSprite, false);
        _DeselectButton(m_lymphoFrameRenderer, m_lymphoButtonSprite, false);
        _DeselectButton(m_eosFrameRenderer, m_eosButtonSprite, false);
        _DeselectButton(m_basoFrameRenderer, m_basoButtonSprite, false);
        _DeselectButton(m_monoFrameRenderer, m_monoButtonSprite, false);

        if (m_wbcList[0])
        {
            _DeselectButton(m_neutroFrameRenderer, m_neutroButtonSprite, true);
            _SetWBCButtonImage(m_neutroButtonSprite, m_neutroFadeSprite);

            if (!m_prevWbcList[0])
            {
                m_neutroNewObj.gameObject.SetActive(true);
            }
        }
        if (m_wbcList[1])
        {
            _DeselectButton(m_lymphoFrameRenderer, m_lymphoButtonSprite, true);
            _SetWBCButtonImage(m_lymphoButtonSprite, m_lymphoFadeSprite);
            if (!m_prevWbcList[1])
            {
                m_lymphoNewObj.gameObject.SetActive(true);
            }
        }
        if (m_wbcList[2])
        {
            _DeselectButton(m_basoFrameRenderer, m_basoButtonSprite, true);
            _SetWBCButtonImage(m_basoButtonSprite, m_basoFadeSprite);
            if (!m_prevWbcList[2])
            {
                m_basoNewObj.gameObject.SetActive(true);
            }
        }
        if (m_wbcList[3])
        {
            _DeselectButton(m_eosFrameRenderer, m_eosButtonSprite, true);
            _SetWBCButtonImage(m_eosButtonSprite, m_eosFadeSprite);
            if (!m_prevWbcList[3])
            {
                m_eosNewObj.gameObject.SetActive(true);
            }
        }
        if (m_wbcList[4])
        {
            _DeselectButton(m_monoFrameRenderer, m_monoButtonSprite, true);
            _SetWBCButtonImage(m_monoButtonSprite, m_monoFadeSprite);
            if (!m_prevWbcList[4])
            {
                m_monoNewObj.gameObject.SetActive(true);
            }
        }

        m_prevWbcList = m_wbcList;
    }

    /// <summary>
    /// Under each button the child "New" is the badge and the child named childpath is the icon.
    /// The frame renderer is on the button itself.
    /// </summary>
    private void _InitializeWBCButton(string path, string childpath, ref Transform buttonObj, ref TapButton button, TapButton.TapDelegate start, TapButton.TapDelegate end, ref SpriteRenderer buttonSprite, ref SpriteRenderer buttonFrame, ref Transform newObj)
    {
        buttonObj = m_wbcParentObj.FindChild(path);

        if (buttonObj != null)
        {
            newObj = buttonObj.FindChild("New");
            buttonFrame = buttonObj.GetComponent<SpriteRenderer>();
            buttonSprite = buttonObj.FindChild(childpath).GetComponent<SpriteRenderer>();

            button = buttonObj.gameObject.AddComponent<TapButton>();

            if (button != null)
            {
                button.Initialize();
                button.SetStartDelegate(start);
                button.SetEndDelegate(end);
            }
        }
    }

    private void _SetWBCButtonImage(SpriteRenderer wbcButtonRenderer, Sprite sprite)
    {
        wbcButtonRenderer.sprite = sprite;
    }

    /// <summary>
    /// Refused with the disabled sound during a result. During the tutorial only steps 7 and 8
    /// pass; others are ignored silently.
    /// </summary>
    private void _OnNeutroButtonTap()
    {
        if (m_neutroButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT)
        {
            //Starts when tutorial is currently on folling code
            if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                _PlayButtonClickSound();

                m_neutroButton.OnPress();
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Tapping the highlighted entry again returns to the overview. Tapping another replays the
    /// bestiary "Reset" trigger if the WBC page is already showing, or slides there (step 7
    /// advances the tutorial). It then highlights the entry and fills its art and texts.
    /// </summary>
    private void _OnNeutroButtonTapEnd()
    {
        if (m_neutroNewObj.gameObject.activeSelf)
        {
            m_neutroNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.NEUTRO)
        {
            m_newPage = Page.OVERVIEW;
            _ResetWBCButton();
            _ResetPathogenButton();

            // For animating reveal
            if (m_wbcList[0])
            {
                _DeselectButton(m_neutroFrameRenderer, m_neutroButtonSprite, true);
            }
            else
            {
                _DeselectButton(m_neutroFrameRenderer, m_neutroButtonSprite, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            // If we are on the same page as the one to be turned on, just animate to reset.
            if (m_curPage == Page.WBC)
            {
                m_wbcBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8))
            {
                m_newPage = Page.WBC;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.NEUTRO;
            _SetWBCImage(m_beastiaryClicked);
            _Selectbutton(m_neutroButtonSprite, m_neutroFrameRenderer);

            if (m_wbcList[0])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.NEUTRO);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.NEUTRO);
                _SetWBCBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                // Locked entries show "???" in both texts, next to the unknown art from
                // _SetWBCImage.
                _SetWBCBeastiaryTexts("???", "???");
            }
        }
    }

    /// <summary>
    /// Same gating as the neutro handler.
    /// </summary>
    private void _OnLymphoButtonTap()
    {
        if (m_lymphoButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT)
        {
            // Only allow certain tutorial states here.
            if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                _PlayButtonClickSound();

                m_lymphoButton.OnPress();
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same flow as the neutro end handler, using slot 1.
    /// </summary>
    private void _OnLymphoButtonTapEnd()
    {
        if (m_lymphoNewObj.gameObject.activeSelf)
        {
            m_lymphoNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.LYMPHO)
        {
            m_newPage = Page.OVERVIEW;
            _ResetWBCButton();
            _ResetPathogenButton();

            // For animating reveal
            if (m_wbcList[1])
            {
                _DeselectButton(m_lymphoFrameRenderer, m_lymphoButtonSprite, true);
            }
            else
            {
                _DeselectButton(m_lymphoFrameRenderer, m_lymphoButtonSprite, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            if (m_curPage == Page.WBC)
            {
                m_wbcBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                m_newPage = Page.WBC;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.LYMPHO;
            _SetWBCImage(m_beastiaryClicked);
            _Selectbutton(m_lymphoButtonSprite, m_lymphoFrameRenderer);

            if (m_wbcList[1])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.LYMPHO);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.LYMPHO);
                _SetWBCBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                _SetWBCBeastiaryTexts("???", "???");
            }
        }

    }

    /// <summary>
    /// Same gating as the neutro handler.
    /// </summary>
    private void _OnBasoButtonTap()
    {
        if (m_basoButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT)
        {
            // Only allow certain tutorial states here.
            if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                _PlayButtonClickSound();

                m_basoButton.OnPress();
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same flow as the neutro end handler, using slot 2.
    /// </summary>
    private void _OnBasoButtonTapEnd()
    {
        if (m_basoNewObj.gameObject.activeSelf)
        {
            m_basoNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.BASO)
        {
            m_newPage = Page.OVERVIEW;
            _ResetWBCButton();
            _ResetPathogenButton();

            // For animating reveal
            if (m_wbcList[2])
            {
                _DeselectButton(m_basoFrameRenderer, m_basoButtonSprite, true);
            }
            else
            {
                _DeselectButton(m_basoFrameRenderer, m_basoButtonSprite, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            if (m_curPage == Page.WBC)
            {
                m_wbcBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                m_newPage = Page.WBC;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.BASO;
            _SetWBCImage(m_beastiaryClicked);
            _Selectbutton(m_basoButtonSprite, m_basoFrameRenderer);

            if (m_wbcList[2])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.BASO);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.BASO);
                _SetWBCBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                _SetWBCBeastiaryTexts("???", "???");
            }
        }
    }

    /// <summary>
    /// Same gating as the neutro handler.
    /// </summary>
    private void _OnEosButtonTap()
    {
        if (m_eosButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT)
        {
            // Only allow certain tutorial states here.
            if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                _PlayButtonClickSound();

                m_eosButton.OnPress();
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same flow as the neutro end handler, using slot 3.
    /// </summary>
    private void _OnEosButtonTapEnd()
    {
        if (m_eosNewObj.gameObject.activeSelf)
        {
            m_eosNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.EOS)
        {
            m_newPage = Page.OVERVIEW;
            _ResetWBCButton();
            _ResetPathogenButton();

            // For animating reveal
            if (m_wbcList[3])
            {
                _DeselectButton(m_eosFrameRenderer, m_eosButtonSprite, true);
            }
            else
            {
                _DeselectButton(m_eosFrameRenderer, m_eosButtonSprite, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            if (m_curPage == Page.WBC)
            {
                m_wbcBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                m_newPage = Page.WBC;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.EOS;
            _SetWBCImage(m_beastiaryClicked);
            _Selectbutton(m_eosButtonSprite, m_eosFrameRenderer);

            if (m_wbcList[3])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.EOS);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.EOS);
                _SetWBCBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                _SetWBCBeastiaryTexts("???", "???");
            }
        }
    }

    /// <summary>
    /// Same gating as the neutro handler.
    /// </summary>
    private void _OnMonoButtonTap()
    {
        if (m_monoButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT)
        {
            // Only allow certain tutorial states here.
            if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                _PlayButtonClickSound();

                m_monoButton.OnPress();
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same flow as the neutro end handler, using slot 4.
    /// </summary>
    private void _OnMonoButtonTapEnd()
    {
        if (m_monoNewObj.gameObject.activeSelf)
        {
            m_monoNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.MONO)
        {
            m_newPage = Page.OVERVIEW;
            _ResetWBCButton();
            _ResetPathogenButton();

            // For animating reveal
            if (m_wbcList[4])
            {
                _DeselectButton(m_monoFrameRenderer, m_monoButtonSprite, true);
            }
            else
            {
                _DeselectButton(m_monoFrameRenderer, m_monoButtonSprite, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            if (m_curPage == Page.WBC)
            {
                m_wbcBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                m_newPage = Page.WBC;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.MONO;
            _SetWBCImage(m_beastiaryClicked);
            _Selectbutton(m_monoButtonSprite, m_monoFrameRenderer);

            if (m_wbcList[4])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.MONO);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.MONO);
                _SetWBCBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                _SetWBCBeastiaryTexts("???", "???");
            }
        }
    }

    #endregion WBC Methods

    #region Pathogen Methods

    /// <summary>
    /// The pathogen buttons sit under the pathogen window of the right panel.
    /// </summary>
    private void _InitializePhatogenParent()
    {
        if (m_rightPanelObj != null)
        {
            m_pathogenParentObj = m_rightPanelObj.FindChild(PATHOGEN_BUTTON_PATH);

            if (m_pathogenParentObj != null)
            {
                _InitializeAllPhatogenButtons();
            }
        }
    }

    /// <summary>
    /// As for WBC, the previous list starts equal to the current one, so no badges appear at setup.
    /// </summary>
    private void _InitializeAllPhatogenButtons()
    {
        m_pathogenList = m_levelManager.GetEnemyUnlockList();

        m_prevPathogenList = m_pathogenList;

        _InitializePathogenButton(BACTERIA_BUTTON_PATH, "STREP", ref m_bacteriaButtonObj, ref m_bacteriaButton, _OnBacteriaButtonTap, _OnBacteriaButtonTapEnd, ref m_bacteriaButtonRenderer, ref m_bacteriaFrameRenderer, ref m_bacteriaNewObj);
        _InitializePathogenButton(ALLERGEN_BUTTON_PATH, "ALLERGEN", ref m_allergenButtonObj, ref m_allergenButton, _OnAllergenButtonTap, _OnAllergenButtonTapEnd, ref m_allergenButtonRenderer, ref m_allergenFrameRenderer, ref m_allergenNewObj);
        _InitializePathogenButton(PARASITE_BUTTON_PATH, "RINGWORM", ref m_parasiteButtonObj, ref m_parasiteButton, _OnParasiteButtonTap, _OnParasiteButtonTapEnd, ref m_parasiteButtonRenderer, ref m_parasiteFrameRenderer, ref m_parasiteNewObj);
        _InitializePathogenButton(INVASION_BUTTON_PATH, "INVASION", ref m_invasionButtonObj, ref m_invasionButton, _OnInvasionButtonTap, _OnInvasionButtonTapEnd, ref m_invasionButtonRenderer, ref m_invasionFrameRenderer, ref m_invasionNewObj);
        _InitializePathogenButton(HIDVIRUS_BUTTON_PATH, "VIRUS", ref m_hidVirusButtonObj, ref m_hidVirusButton, _OnHidVirusButtonTap, _OnHidVirusButtonTapEnd, ref m_hidVirusButtonRenderer, ref m_hidVirusFrameRenderer, ref m_hidVirusNewObj);

        _ResetPathogenButton();
    }

    /// <summary>
    /// Same dim-then-reveal pass as _ResetWBCButton, over the five pathogen slots, with New badges
    /// for slots unlocked since the last reset.
    /// </summary>
    private void _ResetPathogenButton()
    {
        m_pathogenList = m_levelManager.GetEnemyUnlockList();

        _DeselectButton(m_bacteriaFrameRenderer, m_bacteriaButtonRenderer, false);
        _DeselectButton(m_allergenFrameRenderer, m_allergenButtonRenderer, false);
        _DeselectButton(m_parasiteFrameRenderer, m_parasiteButtonRenderer, false);
        _DeselectButton(m_invasionFrameRenderer, m_invasionButtonRenderer, false);
        _DeselectButton(m_hidVirusFrameRenderer, m_hidVirusButtonRenderer, false);

        if (m_pathogenList[0])
        {
            _DeselectButton(m_bacteriaFrameRenderer, m_bacteriaButtonRenderer, true);
            _SetPathogenButtonImage(m_bacteriaButtonRenderer, m_bacteriaFadeSprite);

            if (!m_prevPathogenList[0])
            {
                m_bacteriaNewObj.gameObject.SetActive(true);
            }
        }

        if (m_pathogenList[1])
        {
            _DeselectButton(m_allergenFrameRenderer, m_allergenButtonRenderer, true);
            _SetPathogenButtonImage(m_allergenButtonRenderer, m_allergenFadeSprite);
            if (!m_prevPathogenList[1])
            {
                m_allergenNewObj.gameObject.SetActive(true);
            }
        }

        if (m_pathogenList[2])
        {
            _DeselectButton(m_parasiteFrameRenderer, m_parasiteButtonRenderer, true);
            _SetPathogenButtonImage(m_parasiteButtonRenderer, m_parasiteFadeSprite);
            if (!m_prevPathogenList[2])
            {
                m_parasiteNewObj.gameObject.SetActive(true);
            }
        }

        if (m_pathogenList[3])
        {
            _DeselectButton(m_invasionFrameRenderer, m_invasionButtonRenderer, true);
            _SetPathogenButtonImage(m_invasionButtonRenderer, m_invasionFadeSprite);
            if (!m_prevPathogenList[3])
            {
                m_invasionNewObj.gameObject.SetActive(true);
            }
        }

        if (m_pathogenList[4])
        {
            _DeselectButton(m_hidVirusFrameRenderer, m_hidVirusButtonRenderer, true);
            _SetPathogenButtonImage(m_hidVirusButtonRenderer, m_hidvirusFadeSprite);
            if (!m_prevPathogenList[4])
            {
                m_hidVirusNewObj.gameObject.SetActive(true);
            }
        }

        m_prevPathogenList = m_pathogenList;
    }

    private void _SetPathogenButtonImage(SpriteRenderer pathogenButtonRenderer, Sprite sprite)
    {
        pathogenButtonRenderer.sprite = sprite;
    }

    /// <summary>
    /// Loads the plain, fade and unknown sprites for every entry, then finds the image renderers
    /// that show them.
    /// </summary>
    private void _InitializeBeastiaryAssets()
    {
        m_neutroSprite = Resources.Load<Sprite>(NEUTRO_ICON_PATH);
        m_lymphoSprite = Resources.Load<Sprite>(LYMPHO_ICON_PATH);
        m_basoSprite = Resources.Load<Sprite>(BASO_ICON_PATH);
        m_eosSprite = Resources.Load<Sprite>(EOS_ICON_PATH);
        m_monoSprite = Resources.Load<Sprite>(MONO_ICON_PATH);

        m_neutroFadeSprite = Resources.Load<Sprite>(NEUTRO_FADE_ICON_PATH);
        m_lymphoFadeSprite = Resources.Load<Sprite>(LYMPHO_FADE_ICON_PATH);
        m_basoFadeSprite = Resources.Load<Sprite>(BASO_FADE_ICON_PATH);
        m_eosFadeSprite = Resources.Load<Sprite>(EOS_FADE_ICON_PATH);
        m_monoFadeSprite = Resources.Load<Sprite>(MONO_FADE_ICON_PATH);

        m_bacteriaSprite = Resources.Load<Sprite>(BACTERIA_ICON_PATH);
        m_invasionSprite = Resources.Load<Sprite>(INVASION_ICON_PATH);
        m_allergenSprite = Resources.Load<Sprite>(ALLERGEN_ICON_PATH);
        m_parasiteSprite = Resources.Load<Sprite>(PARASITE_ICON_PATH);
        m_hidvirusSprite = Resources.Load<Sprite>(HIDVIRUS_ICON_PATH);

        m_bacteriaFadeSprite = Resources.Load<Sprite>(BACTERIA_FADE_ICON_PATH);
        m_invasionFadeSprite = Resources.Load<Sprite>(INVASION_FADE_ICON_PATH);
        m_allergenFadeSprite = Resources.Load<Sprite>(ALLERGEN_FADE_ICON_PATH);
        m_parasiteFadeSprite = Resources.Load<Sprite>(PARASITE_FADE_ICON_PATH);
        m_hidvirusFadeSprite = Resources.Load<Sprite>(HIDVIRUS_FADE_ICON_PATH);

        m_unknownWBCSprite = Resources.Load<Sprite>(UNKNOWN_WBC_ICON_PATH);
        m_unknownPathogenSprite = Resources.Load<Sprite>(UNKNOWN_PATHOGEN_ICON_PATH);

        m_unknownWBCFadeSprite = Resources.Load<Sprite>(UNKNOWN_WBC_FADE_ICON_PATH);
        m_unknownPathogenFadeSprite = Resources.Load<Sprite>(UNKNOWN_PATHOGEN_FADE_ICON_PATH);

        _InitializeWBCImage();
        _InitializePathogenImage();
    }

    /// <summary>
    /// Large and small image renderers of the WBC bestiary; each lookup result is used directly.
    /// </summary>
    private void _InitializeWBCImage()
    {
        if (m_leftPanelObj != null)
        {
            m_wbcImageRenderer = m_leftPanelObj.FindChild(WBC_IMAGE_PATH).GetComponent<SpriteRenderer>();
            m_wbcSmallImageRenderer = m_leftPanelObj.FindChild(WBC_SMALL_IMAGE_PATH).GetComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Large and small image renderers of the pathogen bestiary.
    /// </summary>
    private void _InitializePathogenImage()
    {
        if (m_rightPanelObj != null)
        {
            m_pathogenImageRenderer = m_rightPanelObj.FindChild(PATHOGEN_IMAGE_PATH).GetComponent<SpriteRenderer>();
            m_pathogenSmallImageRenderer = m_rightPanelObj.FindChild(PATHOGEN_SMALL_IMAGE_PATH).GetComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Switches on the field m_beastiaryClicked rather than the parameter; every call passes that
    /// field. An unlocked entry puts real art in the large image and on its button, and its fade
    /// sprite in the small frame. A locked entry gets the unknown art.
    /// </summary>
    private void _SetWBCImage(BeastiaryClicked clickedWBC)
    {
        switch (m_beastiaryClicked)
        {
            case BeastiaryClicked.NEUTRO:
                if (m_wbcList[0])
                {
                    m_wbcImageRenderer.sprite = m_neutroSprite;
                    m_neutroButtonSprite.sprite = m_neutroSprite;
                    m_wbcSmallImageRenderer.sprite = m_neutroFadeSprite;
                }
                else
                {
                    m_wbcImageRenderer.sprite = m_unknownWBCSprite;
                    m_neutroButtonSprite.sprite = m_unknownWBCFadeSprite;
                    m_wbcSmallImageRenderer.sprite = m_unknownWBCFadeSprite;
                }
                break;
            case BeastiaryClicked.LYMPHO:
                if (m_wbcList[1])
                {
                    m_wbcImageRenderer.sprite = m_lymphoSprite;
                    m_lymphoButtonSprite.sprite = m_lymphoSprite;
                    m_wbcSmallImageRenderer.sprite = m_lymphoFadeSprite;
                }
                else
                {
                    m_wbcImageRenderer.sprite = m_unknownWBCSprite;
                    m_lymphoButtonSprite.sprite = m_unknownWBCFadeSprite;
                    m_wbcSmallImageRenderer.sprite = m_unknownWBCFadeSprite;
                }
                break;
            case BeastiaryClicked.BASO:
                if (m_wbcList[2])
                {
                    m_wbcImageRenderer.sprite = m_basoSprite;
                    m_basoButtonSprite.sprite = m_basoSprite;
                    m_wbcSmallImageRenderer.sprite = m_basoFadeSprite;
                }
                else
                {
                    m_wbcImageRenderer.sprite = m_unknownWBCSprite;
                    m_basoButtonSprite.sprite = m_unknownWBCFadeSprite;
                    m_wbcSmallImageRenderer.sprite = m_unknownWBCFadeSprite;
                }
                break;
            case BeastiaryClicked.EOS:
                if (m_wbcList[3])
                {
                    m_wbcImageRenderer.sprite = m_eosSprite;
                    m_eosButtonSprite.sprite = m_eosSprite;
                    m_wbcSmallImageRenderer.sprite = m_eosFadeSprite;
                }
                else
                {
                    m_wbcImageRenderer.sprite = m_unknownWBCSprite;
                    m_eosButtonSprite.sprite = m_unknownWBCFadeSprite;
                    m_wbcSmallImageRenderer.sprite = m_unknownWBCFadeSprite;
                }
                break;
            case BeastiaryClicked.MONO:
                if (m_wbcList[4])
                {
                    m_wbcImageRenderer.sprite = m_monoSprite;
                    m_monoButtonSprite.sprite = m_monoSprite;
                    m_wbcSmallImageRenderer.sprite = m_monoFadeSprite;
                }
                else
                {
                    m_wbcImageRenderer.sprite = m_unknownWBCSprite;
                    m_monoButtonSprite.sprite = m_unknownWBCFadeSprite;
                    m_wbcSmallImageRenderer.sprite = m_unknownWBCFadeSprite;
                }
                break;
        }
    }

    /// <summary>
    /// Same pattern as _SetWBCImage for pathogens, also switching on the field.
    /// </summary>
    private void _SetPathogenImage(BeastiaryClicked clickedPathogen)
    {
        switch (m_beastiaryClicked)
        {
            case BeastiaryClicked.BACTERIA:
                if (m_pathogenList[0])
                {
                    m_pathogenImageRenderer.sprite = m_bacteriaSprite;
                    m_bacteriaButtonRenderer.sprite = m_bacteriaSprite;
                    m_pathogenSmallImageRenderer.sprite = m_bacteriaFadeSprite;
                }
                else
                {
                    m_pathogenImageRenderer.sprite = m_unknownPathogenSprite;
                    m_bacteriaButtonRenderer.sprite = m_unknownPathogenFadeSprite;
                    m_pathogenSmallImageRenderer.sprite = m_unknownPathogenFadeSprite;
                }
                break;
            case BeastiaryClicked.ALLERGEN:
                if (m_pathogenList[1])
                {
                    m_pathogenImageRenderer.sprite = m_allergenSprite;
                    m_allergenButtonRenderer.sprite = m_allergenSprite;
                    m_pathogenSmallImageRenderer.sprite = m_allergenFadeSprite;
                }
                else
                {
                    m_pathogenImageRenderer.sprite = m_unknownPathogenSprite;
                    m_allergenButtonRenderer.sprite = m_unknownPathogenFadeSprite;
                    m_pathogenSmallImageRenderer.sprite = m_unknownPathogenFadeSprite;
                }
                break;
            case BeastiaryClicked.PARASITE:
                if (m_pathogenList[2])
                {
                    m_pathogenImageRenderer.sprite = m_parasiteSprite;
                    m_parasiteButtonRenderer.sprite = m_parasiteSprite;
                    m_pathogenSmallImageRenderer.sprite = m_parasiteFadeSprite;
                }
                else
                {
                    m_pathogenImageRenderer.sprite = m_unknownPathogenSprite;
                    m_parasiteButtonRenderer.sprite = m_unknownPathogenFadeSprite;
                    m_pathogenSmallImageRenderer.sprite = m_unknownPathogenFadeSprite;
                }
                break;
            case BeastiaryClicked.INVASION:
                if (m_pathogenList[3])
                {
                    m_pathogenImageRenderer.sprite = m_invasionSprite;
                    m_invasionButtonRenderer.sprite = m_invasionSprite;
                    m_pathogenSmallImageRenderer.sprite = m_invasionFadeSprite;
                }
                else
                {
                    m_pathogenImageRenderer.sprite = m_unknownPathogenSprite;
                    m_invasionButtonRenderer.sprite = m_unknownPathogenFadeSprite;
                    m_pathogenSmallImageRenderer.sprite = m_unknownPathogenFadeSprite;
                }
                break;
            case BeastiaryClicked.HIDDENVIRUS:
                if (m_pathogenList[4])
                {
                    m_pathogenImageRenderer.sprite = m_hidvirusSprite;
                    m_hidVirusButtonRenderer.sprite = m_hidvirusSprite;
                    m_pathogenSmallImageRenderer.sprite = m_hidvirusFadeSprite;
                }
                else
                {
                    m_pathogenImageRenderer.sprite = m_unknownPathogenSprite;
                    m_hidVirusButtonRenderer.sprite = m_unknownPathogenFadeSprite;
                    m_pathogenSmallImageRenderer.sprite = m_unknownPathogenFadeSprite;
                }
                break;
        }
    }

    /// <summary>
    /// Copies the icon's color to both renderers at alpha 0.5, so the frame takes the icon's RGB. A
    /// revealed icon then goes back to alpha 1.
    /// </summary>
    private void _DeselectButton(SpriteRenderer buttonFrameSprite, SpriteRenderer buttonSprite, bool isRevealed)
    {
        Color updateAlpha = buttonSprite.color;
        updateAlpha.a = 0.5f;

        buttonFrameSprite.color = updateAlpha;
        if (!isRevealed)
        {
            buttonSprite.color = updateAlpha;
        }
        else
        {
            updateAlpha.a = 1f;
            buttonSprite.color = updateAlpha;
        }
    }

    /// <summary>
    /// Gives both renderers the second argument's RGB at alpha 1. Some callers pass the two
    /// renderers in the other order, and the result differs only in whose RGB is copied.
    /// </summary>
    private void _Selectbutton(SpriteRenderer buttonFrameSprite, SpriteRenderer buttonSprite)
    {
        Color updateAlpha = buttonSprite.color;
        updateAlpha.a = 1;

        buttonFrameSprite.color = updateAlpha;
        buttonSprite.color = updateAlpha;
    }

    /// <summary>
    /// Method for Initializing PATHOGEN GameObject Buttons.
    /// </summary>
    /// <param name="path">string relative path to the button</param>
    /// <param name="buttonObj">Transform object representing the GameObject</param>
    /// <param name="button">TapButton script representing the GameObject</param>
    /// <param name="start">start delegate function</param>
    /// <param name="end">end delegate function</param>
    private void _InitializePathogenButton(string path, string childpath, ref Transform buttonObj, ref TapButton button, TapButton.TapDelegate start, TapButton.TapDelegate end, ref SpriteRenderer buttonSprite, ref SpriteRenderer buttonFrameSprite, ref Transform newObj)
    {
        // The icon is the child named childpath and the New badge the child "New"; the frame
        // renderer is on the button object.
        buttonObj = m_pathogenParentObj.FindChild(path);

        if (buttonObj != null)
        {
            newObj = buttonObj.FindChild("New");
            buttonFrameSprite = buttonObj.GetComponent<SpriteRenderer>();
            buttonSprite = buttonObj.FindChild(childpath).GetComponent<SpriteRenderer>();

            button = buttonObj.gameObject.AddComponent<TapButton>();

            if (button != null)
            {
                button.Initialize();
                button.SetStartDelegate(start);
                button.SetEndDelegate(end);
            }
        }
    }

    /// <summary>
    /// Refused with the disabled sound during a result.
    /// </summary>
    private void _OnBacteriaButtonTap()
    {

        if (m_bacteriaButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT)
        {
            // Only allow certain tutorial states here.
            if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && !m_tutorialManager.IsEnabled || (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8))
            {
                _PlayButtonClickSound();

                m_bacteriaButton.OnPress();
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same flow as the WBC end handlers on the pathogen page, using slot 0.
    /// </summary>
    private void _OnBacteriaButtonTapEnd()
    {
        if (m_bacteriaNewObj.gameObject.activeSelf)
        {
            m_bacteriaNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.BACTERIA)
        {
            m_newPage = Page.OVERVIEW;
            _ResetPathogenButton();
            _ResetWBCButton();

            // For animating reveal
            if (m_pathogenList[0])
            {
                _DeselectButton(m_bacteriaFrameRenderer, m_bacteriaButtonRenderer, true);
            }
            else
            {
                _DeselectButton(m_bacteriaFrameRenderer, m_bacteriaButtonRenderer, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            if (m_curPage == Page.PATHOGEN)
            {
                m_phatogenBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                m_newPage = Page.PATHOGEN;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.BACTERIA;
            _SetPathogenImage(m_beastiaryClicked);
            _Selectbutton(m_bacteriaFrameRenderer, m_bacteriaButtonRenderer);

            // Check if pathogen is revealed, else, we show ???
            if (m_pathogenList[0])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.BACTERIA);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.BACTERIA);
                _SetPathogenBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                _SetPathogenBeastiaryTexts("???", "???");
            }
        }
    }

    /// <summary>
    /// Unlike the bacteria handler, the grouping here makes every term required.
    /// </summary>
    private void _OnInvasionButtonTap()
    {
        if (m_invasionButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        // Only allow certain tutorial states here, and never while a result is shown.
        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && (!m_tutorialManager.IsEnabled || (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
        {
            _PlayButtonClickSound();

            m_invasionButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same flow as the bacteria end handler, using slot 3.
    /// </summary>
    private void _OnInvasionButtonTapEnd()
    {
        if (m_invasionNewObj.gameObject.activeSelf)
        {
            m_invasionNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.INVASION)
        {
            m_newPage = Page.OVERVIEW;
            _ResetPathogenButton();
            _ResetWBCButton();

            // For animating reveal
            if (m_pathogenList[3])
            {
                _DeselectButton(m_invasionFrameRenderer, m_invasionButtonRenderer, true);
            }
            else
            {
                _DeselectButton(m_invasionFrameRenderer, m_invasionButtonRenderer, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            if (m_curPage == Page.PATHOGEN)
            {
                m_phatogenBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                m_newPage = Page.PATHOGEN;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.INVASION;
            _SetPathogenImage(m_beastiaryClicked);
            _Selectbutton(m_invasionFrameRenderer, m_invasionButtonRenderer);
            // Check if pathogen is revealed, else, we show ???
            if (m_pathogenList[3])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.INVASION);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.INVASION);
                _SetPathogenBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                _SetPathogenBeastiaryTexts("???", "???");
            }
        }
    }

    /// <summary>
    /// Same gating as the invasion handler.
    /// </summary>
    private void _OnAllergenButtonTap()
    {
        if (m_allergenButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && (!m_tutorialManager.IsEnabled || (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
        {
            _PlayButtonClickSound();

            m_allergenButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same flow as the bacteria end handler, using slot 1.
    /// </summary>
    private void _OnAllergenButtonTapEnd()
    {
        if (m_allergenNewObj.gameObject.activeSelf)
        {
            m_allergenNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.ALLERGEN)
        {
            m_newPage = Page.OVERVIEW;
            _ResetPathogenButton();
            _ResetWBCButton();

            // For animating reveal
            if (m_pathogenList[1])
            {
                _DeselectButton(m_allergenFrameRenderer, m_allergenButtonRenderer, true);
            }
            else
            {
                _DeselectButton(m_allergenFrameRenderer, m_allergenButtonRenderer, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            if (m_curPage == Page.PATHOGEN)
            {
                m_phatogenBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                m_newPage = Page.PATHOGEN;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.ALLERGEN;
            _SetPathogenImage(m_beastiaryClicked);
            _Selectbutton(m_allergenFrameRenderer, m_allergenButtonRenderer);
            // Check if pathogen is revealed, else, we show ???
            if (m_pathogenList[1])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.ALLERGEN);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.ALLERGEN);
                _SetPathogenBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                _SetPathogenBeastiaryTexts("???", "???");
            }
        }
    }

    /// <summary>
    /// Same gating as the invasion handler.
    /// </summary>
    private void _OnParasiteButtonTap()
    {
        if (m_parasiteButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && (!m_tutorialManager.IsEnabled || (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
        {
            _PlayButtonClickSound();

            m_parasiteButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same flow as the bacteria end handler, using slot 2.
    /// </summary>
    private void _OnParasiteButtonTapEnd()
    {
        if (m_parasiteNewObj.gameObject.activeSelf)
        {
            m_parasiteNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.PARASITE)
        {
            m_newPage = Page.OVERVIEW;
            _ResetPathogenButton();
            _ResetWBCButton();

            // For animating reveal
            if (m_pathogenList[2])
            {
                _DeselectButton(m_parasiteFrameRenderer, m_parasiteButtonRenderer, true);
            }
            else
            {
                _DeselectButton(m_parasiteFrameRenderer, m_parasiteButtonRenderer, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            if (m_curPage == Page.PATHOGEN)
            {
                m_phatogenBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                m_newPage = Page.PATHOGEN;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.PARASITE;
            _SetPathogenImage(m_beastiaryClicked);
            _Selectbutton(m_parasiteFrameRenderer, m_parasiteButtonRenderer);
            // Check if pathogen is revealed, else, we show ???
            if (m_pathogenList[2])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.PARASITE);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.PARASITE);
                _SetPathogenBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                _SetPathogenBeastiaryTexts("???", "???");
            }
        }
    }

    /// <summary>
    /// Same gating as the invasion handler.
    /// </summary>
    private void _OnHidVirusButtonTap()
    {
        if (m_hidVirusButton == null || m_state != State.ACTIVE)
        {
            return;
        }

        if (m_state == State.ACTIVE && m_resultState == ResultState.NOTINRESULT && (!m_tutorialManager.IsEnabled || (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
        {
            _PlayButtonClickSound();

            m_hidVirusButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Same flow as the bacteria end handler, using slot 4.
    /// </summary>
    private void _OnHidVirusButtonTapEnd()
    {
        if (m_hidVirusNewObj.gameObject.activeSelf)
        {
            m_hidVirusNewObj.gameObject.SetActive(false);
        }

        if (m_beastiaryClicked == BeastiaryClicked.HIDDENVIRUS)
        {
            m_newPage = Page.OVERVIEW;
            _ResetPathogenButton();
            _ResetWBCButton();

            // For animating reveal
            if (m_pathogenList[4])
            {
                _DeselectButton(m_hidVirusFrameRenderer, m_hidVirusButtonRenderer, true);
            }
            else
            {
                _DeselectButton(m_hidVirusFrameRenderer, m_hidVirusButtonRenderer, false);
            }

            if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)
            {
                m_tutorialManager.HideScreen();
            }
        }
        else
        {
            _ResetWBCButton();
            _ResetPathogenButton();

            if (m_curPage == Page.PATHOGEN)
            {
                m_phatogenBestiaryAnim.SetTrigger("Reset");
            }
            else if (!m_tutorialManager.IsEnabled || ((m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7
                    || m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8)))
            {
                m_newPage = Page.PATHOGEN;
                m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                if (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_7)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                }
            }

            m_beastiaryClicked = BeastiaryClicked.HIDDENVIRUS;
            _SetPathogenImage(m_beastiaryClicked);
            _Selectbutton(m_hidVirusFrameRenderer, m_hidVirusButtonRenderer);
            // Check if pathogen is revealed, else, we show ???
            if (m_pathogenList[4])
            {
                var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.HIDDENVIRUS);
                var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.HIDDENVIRUS);
                _SetPathogenBeastiaryTexts(beastiaryName, beastiaryDesc);
            }
            else
            {
                _SetPathogenBeastiaryTexts("???", "???");
            }
        }
    }

    #endregion Pathogen methods

    #region Beastiary Methods

    /// <summary>
    /// Name and description TextMeshes of the WBC bestiary, drawn on the "UI" layer at order 3.
    /// </summary>
    private void _InitializeWBCBestiaryTexts()
    {
        if (m_wbcBestiaryObj != null)
        {
            m_wbcBestiaryNameTextMesh = m_wbcBestiaryObj.FindChild(WBC_BESTIARY_NAME_PATH).GetComponent<TextMesh>();
            m_wbcBestiaryDescTextMesh = m_wbcBestiaryObj.FindChild(WBC_BESTIARY_DESC_PATH).GetComponent<TextMesh>();

            if (m_wbcBestiaryNameTextMesh != null)
            {
                m_wbcBestiaryNameTextMesh.renderer.sortingLayerName = "UI";
                m_wbcBestiaryNameTextMesh.renderer.sortingOrder = 3;
            }

            if (m_wbcBestiaryDescTextMesh != null)
            {
                m_wbcBestiaryDescTextMesh.renderer.sortingLayerName = "UI";
                m_wbcBestiaryDescTextMesh.renderer.sortingOrder = 3;
            }
        }
    }

    /// <summary>
    /// Missing text meshes are skipped, so a window without texts takes no updates.
    /// </summary>
    private void _SetWBCBeastiaryTexts(string name, string desc)
    {
        if (m_wbcBestiaryNameTextMesh != null)
        {
            m_wbcBestiaryNameTextMesh.text = name;
        }

        if (m_wbcBestiaryDescTextMesh != null)
        {
            m_wbcBestiaryDescTextMesh.text = desc;
        }
    }

    /// <summary>
    /// Same lookup and sorting for the pathogen bestiary texts.
    /// </summary>
    private void _InitializePathogenBestiaryTexts()
    {
        if (m_pathogenBestiaryObj != null)
        {
            m_pathogenBestiaryNameTextMesh = m_pathogenBestiaryObj.FindChild(PATHOGEN_BESTIARY_NAME_PATH).GetComponent<TextMesh>();
            m_pathogenBestiaryDescTextMesh = m_pathogenBestiaryObj.FindChild(PATHOGEN_BESTIARY_DESC_PATH).GetComponent<TextMesh>();

            if (m_pathogenBestiaryNameTextMesh != null)
            {
                m_pathogenBestiaryNameTextMesh.renderer.sortingLayerName = "UI";
                m_pathogenBestiaryNameTextMesh.renderer.sortingOrder = 3;
            }

            if (m_pathogenBestiaryDescTextMesh != null)
            {
                m_pathogenBestiaryDescTextMesh.renderer.sortingLayerName = "UI";
                m_pathogenBestiaryDescTextMesh.renderer.sortingOrder = 3;
            }
        }
    }

    private void _SetPathogenBeastiaryTexts(string name, string desc)
    {
        if (m_pathogenBestiaryNameTextMesh != null)
        {
            m_pathogenBestiaryNameTextMesh.text = name;
        }

        if (m_pathogenBestiaryDescTextMesh != null)
        {
            m_pathogenBestiaryDescTextMesh.text = desc;
        }
    }
    #endregion Beastiary Methods

    /// <summary>
    /// Writes any given string into the patient ID text when that text exists.
    /// </summary>
    public void CheckIfRunning(string debugString)
    {
        if (m_patientID != null)
        {
            m_patientID.text = debugString;
        }
    }

    /// <summary>
    /// Updates the Scene every frame.
    /// </summary>
    /// <param name="deltaTime"></param>
    public override void Update(float deltaTime)
    {
        // Escape is checked before the state switch, so it acts in every state, subject only to
        // _OnBackButtonTapEnd's own checks.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _OnBackButtonTapEnd();
        }

        switch (m_state)
        {
            case State.ACTIVE:
                // In ACTIVE, input is read first, then the cover, buttons, body colors, page state
                // and experience bar advance.
                _CheckTitleInput();
                _UpdateLoadingCover(deltaTime);
                _UpdateLevelSelectPage(deltaTime);
                _UpdateBodyColor(deltaTime);
                _UpdatePage(deltaTime);
                _AnimateExperienceBar();
                break;
            case State.ANIMATING:
                // During a slide the buttons are not ticked, so taps do nothing, but swipes are
                // still read.
                _UpdatePage(deltaTime);
                _CheckTitleInput();
                break;
            case State.WARNING:
                // Only the yes and no buttons respond while the warning is up.
                _UpdateWarningPage(deltaTime);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Function that checks for user input as well as the directional motion of the swipe.
    /// </summary>
    private void _CheckTitleInput()
    {
        // One finger means a press is starting or being held. Any other count, including two
        // fingers, is handled as a release.
        if (InputHandler.TouchCount == 1)
        {
            // Only a touch that begins here is a press: one still held or ending when the scene
            // opens (the round's last tap) does not put the results away.
            if (!m_pressed && InputHandler.GetTouch(0).phase == TouchPhase.Began)
            {
                // start screen tap
                Vector2 touchPos = InputHandler.GetTouch(0).position;
                // Start and end begin at the same point, so a press that never moves has zero
                // displacement.
                m_startTap = touchPos.x;
                m_endTap = m_startTap;

                m_startButton = m_uiManager.GetButton(touchPos);
                m_endButton = m_startButton;

                m_pressed = true;
            }
            else
            {
                // holding
                Vector2 touchPos = InputHandler.GetTouch(0).position;
                // While held, only the end x and the button under the finger are updated.
                m_endTap = touchPos.x;

                m_endButton = m_uiManager.GetButton(touchPos);
            }
        }
        else
        {
            if (m_pressed)
            {
                if (m_resultState == ResultState.NOTINRESULT)
                {
                    // Swipes work only with no result shown and, during the tutorial, only at step
                    // 8.
                    if (!m_tutorialManager.IsEnabled || (m_tutorialManager.currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_8))
                    {
                        // A swipe counts only when the press did not start on a button or ended
                        // over a different one, so a plain button tap is not read as a swipe.
                        if (m_startButton == null || m_startButton != m_endButton)
                        {
                            // Positive means the finger moved right. A start at 300 ending at 450
                            // gives 150, which is at least 100 and moves the overview to WBC;
                            // ending at 180 gives −120 and moves it to the pathogen page.
                            float displacement = m_endTap - m_startTap;

                            switch (m_curPage)
                            {
                                case Page.OVERVIEW:
                                    if (displacement >= SWIPE_DISTANCE)
                                    {
                                        m_newPage = Page.WBC;

                                        // Check if tutorial is playing
                                        if (m_tutorialManager.IsEnabled)
                                        {
                                            m_tutorialManager.HideScreen();
                                        }

                                        // Check if a page has been clicked already, proceed to set new bestiary page
                                        if (m_beastiaryClicked == BeastiaryClicked.NONE)
                                        {
                                            m_beastiaryClicked = BeastiaryClicked.NEUTRO;
                                            m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                                            _SetWBCImage(m_beastiaryClicked);
                                            _Selectbutton(m_neutroButtonSprite, m_neutroFrameRenderer);

                                            var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.NEUTRO);
                                            var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.NEUTRO);
                                            _SetWBCBeastiaryTexts(beastiaryName, beastiaryDesc);
                                        }
                                    }
                                    else if (displacement <= -SWIPE_DISTANCE)
                                    {
                                        m_newPage = Page.PATHOGEN;

                                        // Check if tutorial is playing
                                        if (m_tutorialManager.IsEnabled)
                                        {
                                            m_tutorialManager.HideScreen();
                                        }

                                        // Check if a page has been clicked already, proceed to set new bestiary page
                                        if (m_beastiaryClicked == BeastiaryClicked.NONE)
                                        {
                                            m_beastiaryClicked = BeastiaryClicked.BACTERIA;
                                            m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.PanelChange);
                                            _SetPathogenImage(m_beastiaryClicked);
                                            _Selectbutton(m_bacteriaButtonRenderer, m_bacteriaFrameRenderer);

                                            var beastiaryName = m_beastiaryDatabase.GetBeastiaryName(BeastiaryDatabase.Beastiary.BACTERIA);
                                            var beastiaryDesc = m_beastiaryDatabase.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.BACTERIA);
                                            _SetPathogenBeastiaryTexts(beastiaryName, beastiaryDesc);
                                        }
                                    }
                                    break;
                                case Page.WBC:
                                    if (displacement <= -SWIPE_DISTANCE)
                                    {
                                        // Check if tutorial is playing
                                        if (m_tutorialManager.IsEnabled)
                                        {
                                            m_tutorialManager.HideScreen();
                                        }

                                        // Back to the overview; the highlighted entry is cleared
                                        // when the slide arrives.
                                        m_newPage = Page.OVERVIEW;
                                        _ResetWBCButton();
                                        _ResetPathogenButton();
                                    }
                                    break;
                                case Page.PATHOGEN:
                                    if (displacement >= SWIPE_DISTANCE)
                                    {
                                        // Check if tutorial is playing
                                        if (m_tutorialManager.IsEnabled)
                                        {
                                            m_tutorialManager.HideScreen();
                                        }

                                        m_newPage = Page.OVERVIEW;
                                        _ResetPathogenButton();
                                        _ResetWBCButton();
                                    }
                                    break;
                            }
                        }
                    }
                }
                else if (m_resultState == ResultState.ISINRESULT)
                {
                    // A press that began on the share button leaves the result up, so the share
                    // can go ahead; tracking is cleared and the method returns.
                    if (m_startButton != null && m_startButton.name.Equals(FB_BUTTON_PATH))
                    {
                        m_startButton = null;
                        m_endButton = null;
                        m_startTap = 0;
                        m_endTap = 0;
                        m_pressed = false;
                        return;
                    }

                    // Any other release dismisses the result: fade out, hide the share button, and
                    // return to NOTINRESULT so the experience bar can move. The ad is hidden.
                    m_resultAnimation.Play("FadeOut");

                    if (m_fbButtonObj.gameObject.activeSelf)
                    {
                        m_fbButtonObj.gameObject.SetActive(false);
                    }
                    m_resultState = ResultState.NOTINRESULT;
                    Main.Instance.AdManager.HideAd();
                }

                // Player will be force to skip to reveal WBC Bestiary when dismissing bestiary arrow 1
                if (m_tutorialManager.IsEnabled && (int)m_tutorialManager.currentState <= (int)TutorialManager.TUTORIAL_STATE.TUTORIAL_6
                    && !m_tutorialManager.IsTutorialDone)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.NextState();
                    m_tutorialManager.RevealScreen();
                }

                // If tutorial is done, clean up
                if (m_tutorialManager.IsTutorialDone)
                {
                    m_tutorialManager.HideScreen();
                    m_tutorialManager.IsEnabled = false;
                }

                // Tracking is cleared, so the next Began touch opens a new press.
                m_startButton = null;
                m_endButton = null;
                m_startTap = 0;
                m_endTap = 0;
                m_pressed = false;
            }
        }
    }
}
