/*
 * Drives a menu scene with four screens built from prefabs: a title page, an options page, a paged
 * tutorial and a self-playing credits roll. Initialize loads the prefabs once, and
 * InstantiateTitleScreen instantiates them, wires runtime-added buttons to tap and end handlers,
 * then leaves only the title active. The private State value chooses which buttons Update ticks.
 * Each Show and Hide method flips the four objects' active flags, restarts a fading black cover
 * and sets the state. A tap lock is carried in m_disableInput and m_isPlayingTapped, and
 * OnDeactivate destroys everything that OnReactivate later rebuilds.
 */
using UnityEngine;

public class TitleScene : Scene
{
    /// <summary>
    /// Resources paths for the four prefabs loaded in Initialize; the other string constants are
    /// mostly child paths looked up with FindChild under an instantiated prefab.
    /// </summary>
    private const string TITLE_PATH = @"Graphics/Menu/TitleScreen/TitleScreen";
    private const string BLACK_COVER_PATH = "BlackCover";
    /// <summary>
    /// Length of the black-cover fade, in the same units as the deltaTime passed to Update;
    /// _ShowBlackCover rewinds m_loadingTime to it and _UpdateLoadingCover divides by it to get the
    /// alpha.
    /// </summary>
    private const float LOADING_TIME = 0.5f;
    private const string PLAY_BUTTON_PATH = "Buttons/PlayButton";
    /// <summary>
    /// Animator speed set on the first accepted play tap; _OnPlayButtonTap also compares against
    /// it, so a speed already at 5 means the click animation was triggered and it is not triggered
    /// again.
    /// </summary>
    private const int ANIMATION_SPEED = 5;
    private const string SETTINGS_BUTTON_PATH = "Buttons/SettingsButton";
    private const string TUTORIAL_BUTTON_PATH = "Buttons/TutorialButtonHolder/TutorialButton";
    private const string ACHIEVEMENT_BUTTON_PATH = "Buttons/AchievementButton";
    private const string OPTIONS_PATH = "Graphics/Menu/Options/OptionScreen";
    private const string OPTIONS_HOLDER_PATH = "OptionHolder";
    private const string SETTINGS_BACK_BUTTON_PATH = "OptionHolder/OptionForeground/BackButtonHolder/BackButton";
    private const string SETTINGS_BGM_BUTTON_PATH = "OptionHolder/OptionForeground/AudioLabel/BGMButton";
    /// <summary>
    /// On and off sprites swapped onto the BGM and SFX buttons' renderers when their mute flag
    /// changes; each pair is loaded in the matching _InitializeSettings...Button method.
    /// </summary>
    private const string BGM_OFF_SPRITE_PATH = "Graphics/Menu/Options/UI_Options_Button_SFX_OFF";
    private const string BGM_ON_SPRITE_PATH = "Graphics/Menu/Options/UI_Options_Button_SFX";
    private const string SETTINGS_SFX_BUTTON_PATH = "OptionHolder/OptionForeground/AudioLabel/SFXButton";
    private const string SFX_OFF_SPRITE_PATH = "Graphics/Menu/Options/UI_Options_Button_BGM_OFF";
    private const string SFX_ON_SPRITE_PATH = "Graphics/Menu/Options/UI_Options_Button_BGM";
    /// <summary>
    /// Address strings handed to URLOpener.OpenURL by the EULA, privacy and website end handlers;
    /// each button's FindChild path sits next to its address.
    /// </summary>
    private const string EULA_URL = "studio.example/legal/mobile_eula.php";
    private const string EULA_BUTTON = "OptionHolder/OptionForeground/LegalLabel/EulaButton";
    private const string PRIVACY_POLICY_URL = "studio.example/legal/mobile_privacy_policy.php";
    private const string PRIVACY_BUTTON = "OptionHolder/OptionForeground/LegalLabel/PrivacyButton";
    private const string WEBSITE_URL = "studio.example";
    private const string WEBSITE_BUTTON = "OptionHolder/OptionForeground/AboutLabel/Website";
    private const string CREDITS_BUTTON = "OptionHolder/OptionForeground/AboutLabel/Credits";
    private const string TUTORIAL_PATH = "Graphics/Menu/MiniTutorial/MiniTutorialScreen";
    private const string TUTORIAL_HOLDER_PATH = "MiniTutorialHolder";
    private const string FOREGROUND_HOLDER_PATH = "ForegroundHolder";
    private const string TUTORIAL_BACK_BUTTON_PATH = "MiniTutorialHolder/BackButtonHolder/BackButton";
    private const string TUTORIAL_NEXT_BUTTON_PATH = "MiniTutorialHolder/ForegroundHolder/NextButton";
    private const string TUTORIAL_PREV_BUTTON_PATH = "MiniTutorialHolder/ForegroundHolder/PrevButton";
    /// <summary>
    /// Page count of the mini tutorial: it sizes the three sprite arrays, sets how many numbered
    /// sprites _InitializeTutorialAssets loads, and bounds m_currPage to 0 through 4.
    /// </summary>
    private const int MAX_TUTORIAL_PAGE = 5;
    private const string HEADER_NAME = "Graphics/Menu/MiniTutorial/Header";
    private const string TEXT_NAME = "Graphics/Menu/MiniTutorial/Text";
    private const string PICTURE_NAME = "Graphics/Menu/MiniTutorial/Picture";
    private const string HEADER_PATH = "Header";
    private const string TEXT_PATH = "Text";
    private const string PICTURE_PATH = "Picture";
    private const string CREDITS_PATH = "Graphics/Menu/Credits/CreditsScreen";
    private const string CREDITS_HOLDER_PATH = "CreditsHolder/ForegroundHolder";
    private const float SWIPE_DISTANCE = 100f;

    /// <summary>
    /// Which screen is showing: NONE until InstantiateTitleScreen builds the title, INACTIVE after
    /// DestroyTitleScreen, otherwise one of the four screens. Update dispatches on it, and the tap
    /// handlers check it to choose between a normal and a disabled click.
    /// </summary>
    private State m_state;
    private SceneManager m_sceneManager;
    private GameSoundManager m_soundManager;
    private DataManager m_dataManager;
    private UIManager m_uiManager;
    /// <summary>
    /// Prefabs are loaded once and kept across deactivation, while the matching ...Obj fields hold
    /// the live instances that are destroyed and rebuilt.
    /// </summary>
    private GameObject m_titlePrefab;
    private GameObject m_titleGameObj;
    private Camera m_camera;
    private float m_aspectRatio;
    /// <summary>
    /// Remaining fade time; it only counts down while m_startTimer is true, starting from
    /// LOADING_TIME.
    /// </summary>
    private float m_loadingTime;
    private Transform m_blackCoverObj;
    private bool m_startTimer;
    private SpriteRenderer m_blackCoverRenderer;
    private Transform m_playNormal;
    private RadialButton m_playButton;
    private Animator m_playButtonAnimator;
    /// <summary>
    /// Set by the play, settings and tutorial tap handlers so later taps on those title buttons are
    /// ignored; cleared by each Hide method, the Escape key and OnReactivate.
    /// </summary>
    private bool m_disableInput;
    /// <summary>
    /// Set only by the play tap. The settings, tutorial and achievement handlers refuse taps while
    /// it is set, and only OnReactivate clears it.
    /// </summary>
    private bool m_isPlayingTapped;
    private Transform m_settingsButtonObj;
    private TapButton m_settingsButton;
    private Transform m_tutorialButtonObj;
    private TapButton m_tutorialButton;
    private Transform m_achievementButtonObj;
    private TapButton m_achievementButton;
    private GameObject m_optionsScreenPrefab;
    private GameObject m_optionsScreenObj;
    private Transform m_optionsHolderObj;
    private Transform m_settingsBackButtonObj;
    private TapButton m_settingsBackButton;
    private Sprite m_bgmOnSprite;
    private Sprite m_bgmOffSprite;
    private SpriteRenderer m_bgmButtonRenderer;
    /// <summary>
    /// Local copies of the persisted mute flags, read from DataManager and written back after each
    /// toggle.
    /// </summary>
    private bool m_bIsBGMMuted;
    private Transform m_settingsBGMButtonObj;
    private TapButton m_settingsBGMButton;
    private Sprite m_sfxOnSprite;
    private Sprite m_sfxOffSprite;
    private SpriteRenderer m_sfxButtonRenderer;
    private bool m_bIsSFXMuted;
    private Transform m_settingsSFXButtonObj;
    private TapButton m_settingsSFXButton;
    /// <summary>
    /// Shared by the EULA, privacy and website buttons; it is created by whichever of the
    /// options-page initializers that check it runs first.
    /// </summary>
    private URLOpener m_urlOpener;
    private Transform m_eulaButtonObj;
    private TapButton m_eulaButton;
    private Transform m_privacyButtonObj;
    private TapButton m_privacyButton;
    private Transform m_websiteButtonObj;
    private TapButton m_websiteButton;
    private Transform m_creditsButtonObj;
    private TapButton m_creditsButton;
    private GameObject m_tutorialScreenPrefab;
    private GameObject m_tutorialScreenObj;
    private Transform m_tutorialHolderObj;
    private Transform m_tutorialForegroundObj;
    private Transform m_tutorialBackButtonObj;
    private TapButton m_tutorialBackButton;
    private Transform m_tutorialNextButtonObj;
    private TapButton m_tutorialNextButton;
    private Transform m_tutorialPrevButtonObj;
    private TapButton m_tutorialPrevButton;
    /// <summary>
    /// Zero-based tutorial page, 0 to MAX_TUTORIAL_PAGE - 1, used to index the three sprite arrays.
    /// </summary>
    private int m_currPage;
    private Transform m_headerObj;
    private Transform m_textObj;
    private Transform m_pictureObj;
    private SpriteRenderer m_headerRenderer;
    private SpriteRenderer m_textRenderer;
    private SpriteRenderer m_pictureRenderer;
    private GameObject m_creditsScreenPrefab;
    private GameObject m_creditsScreenObj;
    private Transform m_creditsHolderObj;
    private Animation m_creditsAnimation;
    /// <summary>
    /// UI button under the finger when the current single-touch press began, as reported by
    /// UIManager.GetButton; it is null between presses and exposed through ButtonPressed.
    /// </summary>
    private Button m_startButton;
    /// <summary>
    /// True from the frame a single touch is seen until the first frame with any other touch count.
    /// </summary>
    private bool m_pressed;

    public TitleScene()
    {
    }

    /// <summary>
    /// True once the state has left NONE, and that includes INACTIVE, so a scene that was
    /// deactivated still reports itself as initialized.
    /// </summary>
    public override bool IsInitialized
    {
        get
        {
            return m_state != State.NONE;
        }
    }

    /// <summary>
    /// Caches the shared managers and the UI camera, loads each prefab only if it is not already
    /// held, then builds the screens. The camera has to be found before InstantiateTitleScreen,
    /// which converts viewport positions through it.
    /// </summary>
    public override void Initialize()
    {
        Main main = Main.Instance;
        m_soundManager = main.SoundManager;
        m_sceneManager = SceneManager.Instance;
        m_dataManager = DataManager.Instance;
        m_uiManager = UIManager.Instance;
        m_aspectRatio = main.CameraAspectRatio;

        // Found by name, so a camera with this name must exist in the loaded scene, because the
        // placement code uses it directly.
        m_camera = GameObject.Find("UICamera").camera;

        if (m_titlePrefab == null)
        {
            m_titlePrefab = Resources.Load(TITLE_PATH) as GameObject;
        }

        if (m_optionsScreenPrefab == null)
        {
            m_optionsScreenPrefab = Resources.Load(OPTIONS_PATH) as GameObject;
        }

        if (m_tutorialScreenPrefab == null)
        {
            m_tutorialScreenPrefab = Resources.Load(TUTORIAL_PATH) as GameObject;
        }

        if (m_creditsScreenPrefab == null)
        {
            m_creditsScreenPrefab = Resources.Load(CREDITS_PATH) as GameObject;
        }

        InstantiateTitleScreen();
    }

    /// <summary>
    /// Destroys the screen instances but keeps the loaded prefabs, so OnReactivate can rebuild
    /// without loading them again.
    /// </summary>
    public override void OnDeactivate()
    {
        DestroyTitleScreen();
    }

    /// <summary>
    /// InstantiateTitleScreen rebuilds only the screens whose instance fields compare equal to
    /// null, so this relies on DestroyTitleScreen having torn them down.
    /// </summary>
    public override void OnReactivate()
    {
        // The play tap that left the title locked its input; the rebuilt title takes taps again.
        m_disableInput = false;
        // The play tap also blocks settings, tutorial and achievements; clearing the flag lets
        // those buttons respond on the rebuilt title.
        m_isPlayingTapped = false;
        InstantiateTitleScreen();
    }

    /// <summary>
    /// Working copy of the cover's colour. _InitializeBlackCover replaces it with the renderer's
    /// colour, and the fade writes only its alpha back.
    /// </summary>
    private Color m_blackCoverColor = Color.black;
    /// <summary>
    /// Viewport coordinates, where (0,0) is the bottom-left and (1,1) the top-right of the UI
    /// camera's view. For example, (1,1) pins a back button's holder to the top-right corner, and
    /// (0, 0.5) puts a holder on the left edge at mid-height.
    /// </summary>
    private readonly Vector2 m_tutorialButtonPos = new Vector2(1, 1);
    private readonly Vector2 m_optionsHolderPos = new Vector2(0, 0.5f);
    private readonly Vector2 m_settingsBackButtonPos = new Vector2(1, 1);
    private readonly Vector2 m_tutorialHolderPos = new Vector2(0, 0.5f);
    private readonly Vector2 m_tutorialForegroundPos = new Vector2(0.5f, 0);
    private readonly Vector2 m_tutorialBackButtonPos = new Vector2(1, 1);
    /// <summary>
    /// One sprite per tutorial page for each of the three renderers; index 0 holds the sprite whose
    /// name ends in 1.
    /// </summary>
    private Sprite[] m_tutorialHeaderSprite = new Sprite[MAX_TUTORIAL_PAGE];
    private Sprite[] m_tutorialTextSprite = new Sprite[MAX_TUTORIAL_PAGE];
    private Sprite[] m_tutorialPictureSprite = new Sprite[MAX_TUTORIAL_PAGE];
    private readonly Vector2 m_creditsHolderPos = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// Builds each of the four screens whose instance field compares equal to null and whose prefab
    /// loaded, so a repeated call only fills in what is missing. The title is built first; the
    /// options, tutorial and credits screens are deactivated after setup, leaving the title as the
    /// only visible screen. The state becomes START only when the title is built here.
    /// </summary>
    private void InstantiateTitleScreen()
    {
        // Requests an ad on every call, including rebuilds after reactivation; the settings and
        // tutorial screens hide it, and their Hide methods request it again.
        Main.Instance.AdManager.GenerateAd();

        if (m_titleGameObj == null && m_titlePrefab != null)
        {
            m_titleGameObj = Object.Instantiate(m_titlePrefab) as GameObject;
            if (m_titleGameObj != null)
            {
                // The cover is detached and its fade started before the menu music begins; if the
                // instance failed, none of this runs, but the start page setup and the state
                // change below still run.
                _InitializeBlackCover();
                _ShowBlackCover();
                m_soundManager.PlayBGM(GameSoundManager.GameSoundName.MainMenu, 0f, true);
            }

            _InitializeStartPage();

            // START makes Update track touches, tick the title buttons and run the fade.
            m_state = State.START;
        }

        if (m_optionsScreenObj == null && m_optionsScreenPrefab != null)
        {
            m_optionsScreenObj = Object.Instantiate(m_optionsScreenPrefab) as GameObject;
            if(m_optionsScreenObj != null)
            {
                m_optionsHolderObj = m_optionsScreenObj.transform.FindChild(OPTIONS_HOLDER_PATH);
                if(m_optionsHolderObj != null)
                {
                    // Assigning the Vector2 back to the position gives z = 0, so the holder sits
                    // on that plane at the left edge, mid-height.
                    Vector2 optionsHolderWorld = (Vector2)m_camera.ViewportToWorldPoint(m_optionsHolderPos);
                    m_optionsHolderObj.position =  optionsHolderWorld;
                }
            }

            // _InitializeSettings pushes the persisted mute flags to the sound manager, so audio
            // follows the saved settings even if the options page is never opened.
            _InitializeSettingsPage();
            _InitializeSettings();
            m_optionsScreenObj.SetActive(false);
        }

        if (m_tutorialScreenObj == null && m_tutorialScreenPrefab != null)
        {
            m_tutorialScreenObj = Object.Instantiate(m_tutorialScreenPrefab) as GameObject;
            if (m_tutorialScreenObj != null)
            {
                m_tutorialHolderObj = m_tutorialScreenObj.transform.FindChild(TUTORIAL_HOLDER_PATH);
                if (m_tutorialHolderObj != null)
                {
                    // The foreground is found before the holder moves but its position is read
                    // afterwards, so only its x is snapped to the horizontal centre of the view
                    // and the y it gained from the moved holder is kept.
                    m_tutorialForegroundObj = m_tutorialHolderObj.transform.FindChild(FOREGROUND_HOLDER_PATH);
                    Vector2 holderWorldPoint = (Vector2)m_camera.ViewportToWorldPoint(m_tutorialHolderPos);
                    m_tutorialHolderObj.position = holderWorldPoint;

                    if (m_tutorialForegroundObj != null)
                    {
                        Vector2 foregroundWorldPoint = (Vector2)m_camera.ViewportToWorldPoint(m_tutorialForegroundPos);
                        Vector2 foregroundPosition = (Vector2)m_tutorialForegroundObj.position;
                        foregroundPosition.x = foregroundWorldPoint.x;
                        m_tutorialForegroundObj.position = foregroundPosition;
                    }
                }
            }
            // Needs m_tutorialForegroundObj from above, since _InitializePage looks the page
            // renderers up under it.
            _InitializeTutorialPage();
            m_tutorialScreenObj.SetActive(false);
        }

        if (m_creditsScreenObj == null && m_creditsScreenPrefab != null)
        {
            m_creditsScreenObj = Object.Instantiate(m_creditsScreenPrefab) as GameObject;
            if (m_creditsScreenObj != null)
            {
                m_creditsHolderObj = m_creditsScreenObj.transform.FindChild(CREDITS_HOLDER_PATH);
                if(m_creditsHolderObj != null)
                {
                    // Cached so _ShowCreditsScreen can start the roll and _UpdateCredits can tell
                    // when it has finished.
                    m_creditsAnimation = m_creditsHolderObj.GetComponent<Animation>();

                    Vector2 holderWorldPoint = (Vector2)m_camera.ViewportToWorldPoint(m_creditsHolderPos);
                    m_creditsHolderObj.position = holderWorldPoint;
                }

                m_creditsScreenObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Detaches the cover from the title, so deactivating the title for another screen does not
    /// deactivate the cover that every Show and Hide method fades. Because it is no longer a child,
    /// destroying the title does not remove it, which is why DestroyTitleScreen destroys it
    /// separately.
    /// </summary>
    private void _InitializeBlackCover()
    {
        if (m_titleGameObj != null)
        {
            m_blackCoverObj = m_titleGameObj.transform.FindChild(BLACK_COVER_PATH);
            m_blackCoverObj.parent = null;
            m_blackCoverRenderer = m_blackCoverObj.GetComponent<SpriteRenderer>();
            m_blackCoverColor = m_blackCoverRenderer.color;
        }
    }

    /// <summary>
    /// Restarts the fade by making the cover visible and rewinding the timer. It does not touch
    /// alpha; the next _UpdateLoadingCover recomputes alpha from the timer, so the cover reappears
    /// almost opaque.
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
    /// Runs when the fade has run out. Alpha goes back to 1 so the next show starts opaque, and the
    /// menu music is requested again with the same arguments used at build time.
    /// </summary>
    private void _HideBlackCover()
    {
        if (m_blackCoverObj != null)
        {
            m_blackCoverObj.gameObject.SetActive(false);
            m_blackCoverColor.a = 1f;
            m_blackCoverRenderer.color = m_blackCoverColor;
            m_soundManager.PlayBGM(GameSoundManager.GameSoundName.MainMenu, 0f, true);
        }
    }

    /// <summary>
    /// Tears down the four instances and the detached cover, then drops the button references so
    /// the per-frame update methods skip them. The state ends as INACTIVE rather than NONE, so
    /// IsInitialized stays true. The cover is dereferenced directly, so the title must have been
    /// built.
    /// </summary>
    private void DestroyTitleScreen()
    {
        // Each field is passed by reference, so the helper acts on the field itself rather than on
        // a copy of it.
        ResourceLib.SafeDestroy(ref m_titleGameObj);
        ResourceLib.SafeDestroy(ref m_optionsScreenObj);
        ResourceLib.SafeDestroy(ref m_tutorialScreenObj);
        ResourceLib.SafeDestroy(ref m_creditsScreenObj);
        Object.Destroy(m_blackCoverObj.gameObject);

        _FinalizeStartPage();
        _FinalizeOptionsPage();
        _FinalizeTutorialPage();

        m_state = State.INACTIVE;
    }

    /// <summary>
    /// Both sound helpers do nothing when the sound manager has not been cached yet.
    /// </summary>
    private void _PlayButtonClickSound()
    {
        if (m_soundManager == null)
            return;

        m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClick, 0f);
    }

    private void _PlayButtonDisabledClickSound()
    {
        if (m_soundManager == null)
            return;

        m_soundManager.PlaySoundOnce(GameSoundManager.GameSoundName.ButtonClickDisabled, 0f);
    }

    #region START SCREEN METHODS
    /// <summary>
    /// Each initializer returns early when the title instance is missing, leaving its button field
    /// null so that _UpdateStartPage skips it.
    /// </summary>
    private void _InitializeStartPage()
    {
        _InitializePlayButton();
        _InitializeSettingsButton();
        _InitializeTutorialButton();
        _InitializeAchievementButton();
    }

    /// <summary>
    /// Reads the saved mute flags and applies them; the sound manager takes an on flag, hence the
    /// negation.
    /// </summary>
    private void _InitializeSettings()
    {
        m_bIsSFXMuted = m_dataManager.IsSFXMuted;
        m_bIsBGMMuted = m_dataManager.IsBGMMuted;

        m_soundManager.ToggleBGMOnOff(!m_bIsBGMMuted);
        m_soundManager.ToggleSound(!m_bIsSFXMuted);
    }

    /// <summary>
    /// Ticks each title button with the frame time. It skips a button that is null because it was
    /// never built or because _FinalizeStartPage cleared it, and it is only called while the state
    /// is START.
    /// </summary>
    private void _UpdateStartPage(float deltaTime)
    {
        if(m_playButton != null)
        {
            m_playButton.UpdateButton(deltaTime);
        }
        if (m_settingsButton != null)
        {
            m_settingsButton.UpdateButton(deltaTime);
        }
        if (m_tutorialButton != null)
        {
            m_tutorialButton.UpdateButton(deltaTime);
        }
        if (m_achievementButton != null)
        {
            m_achievementButton.UpdateButton(deltaTime);
        }
    }

    private void _FinalizeStartPage()
    {
        m_playButton = null;
        m_settingsButton = null;
        m_tutorialButton = null;
        m_achievementButton = null;
    }

    /// <summary>
    /// Adds a RadialButton at runtime to the prefab child. Its start delegate handles the tap, its
    /// end delegate moves on to level selection, and the Animator on the same object plays the
    /// click animation.
    /// </summary>
    private void _InitializePlayButton()
    {
        if (m_titleGameObj == null)
            return;

        m_playNormal = m_titleGameObj.transform.FindChild(PLAY_BUTTON_PATH);
        m_playButtonAnimator = m_playNormal.GetComponent<Animator>();

        if(m_playNormal != null)
        {
            m_playButton = m_playNormal.gameObject.AddComponent<RadialButton>();
            if(m_playButton != null)
            {
                m_playButton.Initialize();
                m_playButton.SetStartDelegate(new RadialButton.TapDelegate(_OnPlayButtonTap));
                m_playButton.SetEndDelegate(new RadialButton.TapDelegate(_StartGame));
            }
        }
    }

    /// <summary>
    /// Locks title input and marks that play was tapped, so settings, tutorial and achievements
    /// refuse taps from here on. The lock is taken even when the state is not START, in which case
    /// only the disabled click plays.
    /// </summary>
    private void _OnPlayButtonTap()
    {
        if(m_playButton == null || m_disableInput)
        {
            return;
        }
        m_disableInput = true;

        m_isPlayingTapped = true;

        if (m_state == State.START)
        {
            // A speed below ANIMATION_SPEED means the click has not yet been started on this
            // instance. Once the speed is raised to 5 the check fails, so the click sound, OnPress
            // and the ButtonClicked trigger happen once.
            if (m_playButtonAnimator.speed < ANIMATION_SPEED)
            {
                _PlayButtonClickSound();
                m_playButton.OnPress();
                m_playButtonAnimator.speed = ANIMATION_SPEED;
                m_playButtonAnimator.SetTrigger("ButtonClicked");
            }
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }        
    }

    /// <summary>
    /// Runs as the play button's end delegate and opens level selection as a child of the current
    /// scene; it does nothing if either manager is missing.
    /// </summary>
    private void _StartGame()
    {
        if(m_sceneManager == null || m_dataManager == null)
        {
            return;
        }

        m_sceneManager.SetCurrentSceneChild(new LevelSelectScene());
    }

    /// <summary>
    /// Same pattern as the other title buttons: find the prefab child, add a TapButton, and
    /// register a tap handler plus an end handler that opens the options screen.
    /// </summary>
    private void _InitializeSettingsButton()
    {
        if (m_titleGameObj == null)
            return;

        m_settingsButtonObj = m_titleGameObj.transform.FindChild(SETTINGS_BUTTON_PATH);

        if (m_settingsButtonObj != null)
        {
            m_settingsButton = m_settingsButtonObj.gameObject.AddComponent<TapButton>();
            if (m_settingsButton != null)
            {
                m_settingsButton.Initialize();
                m_settingsButton.SetStartDelegate(new TapButton.TapDelegate(_OnSettingsButtonTap));
                m_settingsButton.SetEndDelegate(new TapButton.TapDelegate(_OnSettingsButtonEnd));
            }
        }
    }

    /// <summary>
    /// Takes the input lock before checking the state, so even a disabled tap blocks the other
    /// title buttons until a Hide method, Escape or OnReactivate clears it.
    /// </summary>
    private void _OnSettingsButtonTap()
    {
        if (m_settingsButton == null || m_disableInput || m_isPlayingTapped)
        {
            return;
        }

       
        m_disableInput = true;

        if (m_state == State.START)
        {
            _PlayButtonClickSound();
            m_settingsButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        } 
    }

    private void _OnSettingsButtonEnd()
    {
        _ShowSettingsScreen();
    }

    private void _InitializeTutorialButton()
    {
        if (m_titleGameObj == null)
            return;

        m_tutorialButtonObj = m_titleGameObj.transform.FindChild(TUTORIAL_BUTTON_PATH);

        if (m_tutorialButtonObj != null)
        {
            // Moves the button's parent holder rather than the button itself to the top-right
            // corner, so the button keeps its offset inside that holder.
            Vector2 worldPoint = (Vector2)m_camera.ViewportToWorldPoint(m_tutorialButtonPos);
            m_tutorialButtonObj.parent.position = worldPoint;

            m_tutorialButton = m_tutorialButtonObj.gameObject.AddComponent<TapButton>();
            if (m_tutorialButton != null)
            {
                m_tutorialButton.Initialize();
                m_tutorialButton.SetStartDelegate(new TapButton.TapDelegate(_OnTutorialButtonTap));
                m_tutorialButton.SetEndDelegate(new TapButton.TapDelegate(_OnTutorialButtonEnd));
            }
        }
    }

    /// <summary>
    /// Mirrors the settings tap: it is refused after play, takes the lock, then clicks and presses
    /// only while on the title.
    /// </summary>
    private void _OnTutorialButtonTap()
    {
        if (m_tutorialButton == null || m_disableInput || m_isPlayingTapped)
        {
            return;
        }

        m_disableInput = true;

        if (m_state == State.START)
        {
            _PlayButtonClickSound();
            m_tutorialButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }        
    }

    private void _OnTutorialButtonEnd()
    {
        _ShowTutorialScreen();
    }

    private void _InitializeAchievementButton()
    {
        if (m_titleGameObj == null)
            return;

        m_achievementButtonObj = m_titleGameObj.transform.FindChild(ACHIEVEMENT_BUTTON_PATH);

        if (m_achievementButtonObj != null)
        {
            m_achievementButton = m_achievementButtonObj.gameObject.AddComponent<TapButton>();
            if (m_achievementButton != null)
            {
                m_achievementButton.Initialize();
                m_achievementButton.SetStartDelegate(new TapButton.TapDelegate(_OnAchievementButtonTap));
                m_achievementButton.SetEndDelegate(new TapButton.TapDelegate(_OnAchievementButtonEnd));
            }
        }
    }

    /// <summary>
    /// This handler does not take the input lock, so the title stays responsive after the end
    /// handler opens the achievement view.
    /// </summary>
    private void _OnAchievementButtonTap()
    {
        if (m_achievementButton == null || m_disableInput || m_isPlayingTapped)
        {
            return;
        }

        if (m_state == State.START)
        {
            _PlayButtonClickSound();
            m_achievementButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        } 
    }

    private void _OnAchievementButtonEnd()
    {
        // Hands off to SocialManager; the scene's state and screens stay as they are.
        SocialManager.Instance.ShowAchievements();
    }
    #endregion // START SCREEN METHODS
    #region SETTINGS METHODS
    /// <summary>
    /// Switches to options by hiding the ad, restarting the cover fade, activating options and
    /// deactivating the other three screens. The activeSelf checks dereference the title, tutorial
    /// and credits instances, so all of them must exist.
    /// </summary>
    private void _ShowSettingsScreen()
    {
        Main.Instance.AdManager.HideAd();

        _ShowBlackCover();
        if (m_optionsScreenObj != null)
        {
            m_optionsScreenObj.SetActive(true);
        }
        if (m_titleGameObj.activeSelf)
        {
            m_titleGameObj.SetActive(false);
        }

        if (m_tutorialScreenObj.activeSelf)
        {
            m_tutorialScreenObj.SetActive(false);
        }
        if (m_creditsScreenObj.activeSelf)
        {
            m_creditsScreenObj.SetActive(false);
        }

        // SETTINGS makes Update tick the options buttons, and the options tap handlers accept taps
        // in this state.
        m_state = State.SETTINGS;
    }

    /// <summary>
    /// Returns to the title and releases the lock that the settings tap took, so the title buttons
    /// respond again; the ad hidden on entry is requested again.
    /// </summary>
    private void _HideSettingsScreen()
    {
        m_disableInput = false;
        Main.Instance.AdManager.GenerateAd();

        _ShowBlackCover();

        if (!m_titleGameObj.activeSelf)
        {
            m_titleGameObj.SetActive(true);
        }
        if (m_optionsScreenObj.activeSelf)
        {
            m_optionsScreenObj.SetActive(false);
        }
        if (m_tutorialScreenObj.activeSelf)
        {
            m_tutorialScreenObj.SetActive(false);
        }
        if (m_creditsScreenObj.activeSelf)
        {
            m_creditsScreenObj.SetActive(false);
        }
        m_state = State.START;
    }

    /// <summary>
    /// Each button is found and wired on its own; the order only decides which initializer creates
    /// the shared URLOpener.
    /// </summary>
    private void _InitializeSettingsPage()
    {
        _InitializeSettingsBackButton();
        _InitializeSettingsSFXButton();
        _InitializeSettingsBGMButton();
        _InitializeEulaButton();
        _InitializePrivacyButton();
        _InitializeWebsiteButton();
        _InitializeCreditsButton();
    }

    /// <summary>
    /// Ticks each options button; it is called only while the state is SETTINGS.
    /// </summary>
    private void _UpdateSettingsPage(float deltaTime)
    {
        if (m_settingsBackButton != null)
        {
            m_settingsBackButton.UpdateButton(deltaTime);
        }
        if (m_settingsBGMButton != null)
        {
            m_settingsBGMButton.UpdateButton(deltaTime);
        }
        if (m_settingsSFXButton != null)
        {
            m_settingsSFXButton.UpdateButton(deltaTime);
        }
        if (m_eulaButton != null)
        {
            m_eulaButton.UpdateButton(deltaTime);
        }
        if (m_privacyButton != null)
        {
            m_privacyButton.UpdateButton(deltaTime);
        }
        if (m_creditsButton != null)
        {
            m_creditsButton.UpdateButton(deltaTime);
        }
        if (m_websiteButton != null)
        {
            m_websiteButton.UpdateButton(deltaTime);
        }
    }

    /// <summary>
    /// Clears the options button references so _UpdateSettingsPage skips them once the screen is
    /// destroyed.
    /// </summary>
    private void _FinalizeOptionsPage()
    {
        m_settingsBackButton = null;
        m_settingsBGMButton = null;
        m_settingsSFXButton = null;
        m_eulaButton = null;
        m_privacyButton = null;
        m_websiteButton = null;
        m_creditsButton = null;
    }

    /// <summary>
    /// Places the back button's holder at the top-right corner and wires the button to return to
    /// the title.
    /// </summary>
    private void _InitializeSettingsBackButton()
    {
        if (m_optionsScreenObj == null)
            return;

        m_settingsBackButtonObj = m_optionsScreenObj.transform.FindChild(SETTINGS_BACK_BUTTON_PATH);

        if (m_settingsBackButtonObj != null)
        {
            Vector2 worldPoint = (Vector2)m_camera.ViewportToWorldPoint(m_settingsBackButtonPos);
            m_settingsBackButtonObj.parent.position = worldPoint;

            m_settingsBackButton = m_settingsBackButtonObj.gameObject.AddComponent<TapButton>();
            if (m_settingsBackButton != null)
            {
                m_settingsBackButton.Initialize();
                m_settingsBackButton.SetStartDelegate(new TapButton.TapDelegate(_OnSettingsBackButtonTap));
                m_settingsBackButton.SetEndDelegate(new TapButton.TapDelegate(_OnSettingsBackButtonTapEnd));
            }
        }
    }

    /// <summary>
    /// The options handlers test for SETTINGS instead of m_disableInput, which stays set from the
    /// settings tap for as long as this screen is open.
    /// </summary>
    private void _OnSettingsBackButtonTap()
    {
        if (m_settingsBackButton == null)
            return;

        if (m_state == State.SETTINGS)
        {
            _PlayButtonClickSound();
            m_settingsBackButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        } 
    }

    private void _OnSettingsBackButtonTapEnd()
    {
        _HideSettingsScreen();
    }

    /// <summary>
    /// Loads both sprites and shows the one that matches the saved flag, so the button reflects the
    /// stored setting before any tap.
    /// </summary>
    private void _InitializeSettingsBGMButton()
    {
        if (m_optionsScreenObj == null)
            return;

        m_settingsBGMButtonObj = m_optionsScreenObj.transform.FindChild(SETTINGS_BGM_BUTTON_PATH);
        if (m_settingsBGMButtonObj != null)
        {
            m_bgmOnSprite = Resources.Load<Sprite>(BGM_ON_SPRITE_PATH);
            m_bgmOffSprite = Resources.Load<Sprite>(BGM_OFF_SPRITE_PATH);
            m_bgmButtonRenderer = m_settingsBGMButtonObj.GetComponent<SpriteRenderer>();
            m_settingsBGMButton = m_settingsBGMButtonObj.gameObject.AddComponent<TapButton>();

            m_bIsBGMMuted = m_dataManager.IsBGMMuted;
            if(m_bIsBGMMuted)
            {
                m_bgmButtonRenderer.sprite = m_bgmOffSprite;
            }
            else
            {
                m_bgmButtonRenderer.sprite = m_bgmOnSprite;
            }

            if (m_settingsBGMButton != null)
            {
                m_settingsBGMButton.Initialize();
                m_settingsBGMButton.SetStartDelegate(new TapButton.TapDelegate(_OnSettingsBGMButtonTap));
                m_settingsBGMButton.SetEndDelegate(new TapButton.TapDelegate(_OnSettingsBGMButtonTapEnd));
            }
        }
    }

    private void _OnSettingsBGMButtonTap()
    {
        if (m_settingsBGMButton == null)
            return;

        if(m_state == State.SETTINGS)
        {
            _PlayButtonClickSound();
            m_settingsBGMButton.OnPress();
        }
        else 
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Flips the mute flag, tells the sound manager, swaps the sprite and saves right away. For
    /// example, if the saved flag is unmuted, one tap gives muted = true, ToggleBGMOnOff(false) and
    /// the off sprite, and a second tap reverses all three.
    /// </summary>
    private void _OnSettingsBGMButtonTapEnd()
    {
        m_bIsBGMMuted = !m_bIsBGMMuted;
        m_soundManager.ToggleBGMOnOff(!m_bIsBGMMuted);
        if (!m_bIsBGMMuted)
        {
            m_bgmButtonRenderer.sprite = m_bgmOnSprite;
            //BGM gets stopped when toggled, so resume it
            m_soundManager.PauseBGM();
            m_soundManager.ResumeBGM();
        }
        else
        {
            m_bgmButtonRenderer.sprite = m_bgmOffSprite;
        }
        // Written back on every tap, so the choice survives a restart and is what
        // _InitializeSettings reads next time.
        m_dataManager.IsBGMMuted = m_bIsBGMMuted;
        m_dataManager.Save();
    }

    /// <summary>
    /// Mirror of the BGM initializer for sound effects: the sprite is chosen from the saved flag,
    /// then the TapButton is wired.
    /// </summary>
    private void _InitializeSettingsSFXButton()
    {
        if (m_optionsScreenObj == null)
            return;

        m_settingsSFXButtonObj = m_optionsScreenObj.transform.FindChild(SETTINGS_SFX_BUTTON_PATH);
        if (m_settingsSFXButtonObj != null)
        {
            m_sfxOnSprite = Resources.Load<Sprite>(SFX_ON_SPRITE_PATH);
            m_sfxOffSprite = Resources.Load<Sprite>(SFX_OFF_SPRITE_PATH);
            m_sfxButtonRenderer = m_settingsSFXButtonObj.GetComponent<SpriteRenderer>();
            m_settingsSFXButton = m_settingsSFXButtonObj.gameObject.AddComponent<TapButton>();

            m_bIsSFXMuted = m_dataManager.IsSFXMuted;
            if (m_bIsSFXMuted)
            {
                m_sfxButtonRenderer.sprite = m_sfxOffSprite;
            }
            else
            {
                m_sfxButtonRenderer.sprite = m_sfxOnSprite;
            }

            if (m_settingsSFXButton != null)
            {
                m_settingsSFXButton.Initialize();
                m_settingsSFXButton.SetStartDelegate(new TapButton.TapDelegate(_OnSettingsSFXButtonTap));
                m_settingsSFXButton.SetEndDelegate(new TapButton.TapDelegate(_OnSettingsSFXButtonTapEnd));
            }
        }
    }

    /// <summary>
    /// No click plays on press here. The end handler plays one only after effects are switched back
    /// on, so muting is silent and unmuting is confirmed by a click.
    /// </summary>
    private void _OnSettingsSFXButtonTap()
    {
        if (m_settingsSFXButton == null)
            return;

        if(m_state == State.SETTINGS)
        {
            m_settingsSFXButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        } 
    }

    /// <summary>
    /// Same flip, swap and save sequence as the BGM toggle, applied to sound effects.
    /// </summary>
    private void _OnSettingsSFXButtonTapEnd()
    {
        if (m_dataManager == null)
            return;

        m_bIsSFXMuted = !m_bIsSFXMuted;
        m_soundManager.ToggleSound(!m_bIsSFXMuted);
        if (!m_bIsSFXMuted)
        {
            m_sfxButtonRenderer.sprite = m_sfxOnSprite;
            // Played after ToggleSound has re-enabled effects, so the click can be heard; the mute
            // branch plays nothing.
            _PlayButtonClickSound();
        }
        else
        {
            m_sfxButtonRenderer.sprite = m_sfxOffSprite;
        }
        m_dataManager.IsSFXMuted = m_bIsSFXMuted;
        m_dataManager.Save();
    }

    /// <summary>
    /// Creates the shared URLOpener if no earlier initializer did, then wires the EULA button.
    /// </summary>
    private void _InitializeEulaButton()
    {
        if (m_optionsScreenObj == null)
            return;

        if (m_urlOpener == null)
        {
            m_urlOpener = new URLOpener();
        }

        m_eulaButtonObj = m_optionsScreenObj.transform.FindChild(EULA_BUTTON);

        if (m_eulaButtonObj != null)
        {           
            m_eulaButton = m_eulaButtonObj.gameObject.AddComponent<TapButton>();
            if (m_eulaButton != null)
            {
                m_eulaButton.Initialize();
                m_eulaButton.SetStartDelegate(new TapButton.TapDelegate(_OnEulaButtonTap));
                m_eulaButton.SetEndDelegate(new TapButton.TapDelegate(_OnEulaButtonEnd));
            }
        }
    }

    /// <summary>
    /// Accepts taps only while the options screen is showing; the end handler then opens the EULA
    /// address.
    /// </summary>
    private void _OnEulaButtonTap()
    {
        if (m_eulaButton == null || m_state != State.SETTINGS)
        {
            return;
        }

        if (m_state == State.SETTINGS)
        {
            _PlayButtonClickSound();
            m_eulaButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }
    }

    private void _OnEulaButtonEnd()
    {
        if (m_urlOpener != null)
        {
            m_urlOpener.OpenURL(EULA_URL);
        }
    }

    private void _InitializePrivacyButton()
    {
        if (m_optionsScreenObj == null)
            return;

        if (m_urlOpener == null)
        {
            m_urlOpener = new URLOpener();
        }

        m_privacyButtonObj = m_optionsScreenObj.transform.FindChild(PRIVACY_BUTTON);

        if (m_privacyButtonObj != null)
        {
            m_privacyButton = m_privacyButtonObj.gameObject.AddComponent<TapButton>();
            if (m_privacyButton != null)
            {
                m_privacyButton.Initialize();
                m_privacyButton.SetStartDelegate(new TapButton.TapDelegate(_OnPrivacyButtonTap));
                m_privacyButton.SetEndDelegate(new TapButton.TapDelegate(_OnPrivacyButtonEnd));
            }
        }
    }

    /// <summary>
    /// Same rule as the EULA button, ending in the privacy address.
    /// </summary>
    private void _OnPrivacyButtonTap()
    {
        if (m_privacyButton == null || m_state != State.SETTINGS)
        {
            return;
        }

        if (m_state == State.SETTINGS)
        {
            _PlayButtonClickSound();
            m_privacyButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        } 
    }

    private void _OnPrivacyButtonEnd()
    {
        if (m_urlOpener != null)
        {
            m_urlOpener.OpenURL(PRIVACY_POLICY_URL);
        }
    }

    private void _InitializeWebsiteButton()
    {
        if (m_optionsScreenObj == null)
            return;

        if (m_urlOpener == null)
        {
            m_urlOpener = new URLOpener();
        }

        m_websiteButtonObj = m_optionsScreenObj.transform.FindChild(WEBSITE_BUTTON);

        if (m_websiteButtonObj != null)
        {
            m_websiteButton = m_websiteButtonObj.gameObject.AddComponent<TapButton>();
            if (m_websiteButton != null)
            {
                m_websiteButton.Initialize();
                m_websiteButton.SetStartDelegate(new TapButton.TapDelegate(_OnWebsiteButtonTap));
                m_websiteButton.SetEndDelegate(new TapButton.TapDelegate(_OnWebsiteButtonEnd));
            }
        }
    }

    /// <summary>
    /// Same rule as the EULA button, ending in the website address.
    /// </summary>
    private void _OnWebsiteButtonTap()
    {
        if (m_websiteButton == null || m_state != State.SETTINGS)
        {
            return;
        }

        if (m_state == State.SETTINGS)
        {
            _PlayButtonClickSound();
            m_websiteButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        }

    }

    private void _OnWebsiteButtonEnd()
    {
        if (m_urlOpener != null)
        {
            m_urlOpener.OpenURL(WEBSITE_URL);
        }
    }

    private void _InitializeCreditsButton()
    {
        if (m_optionsScreenObj == null)
            return;

        if (m_urlOpener == null)
        {
            m_urlOpener = new URLOpener();
        }

        m_creditsButtonObj = m_optionsScreenObj.transform.FindChild(CREDITS_BUTTON);

        if (m_creditsButtonObj != null)
        {
            m_creditsButton = m_creditsButtonObj.gameObject.AddComponent<TapButton>();
            if (m_creditsButton != null)
            {
                m_creditsButton.Initialize();
                m_creditsButton.SetStartDelegate(new TapButton.TapDelegate(_OnCreditsButtonTap));
                m_creditsButton.SetEndDelegate(new TapButton.TapDelegate(_OnCreditsButtonEnd));
            }
        }
    }

    /// <summary>
    /// Same rule as the other options buttons; its end handler switches to the credits roll instead
    /// of opening an address.
    /// </summary>
    private void _OnCreditsButtonTap()
    {
        if (m_creditsButton == null || m_state != State.SETTINGS)
        {
            return;
        }

        if(m_state == State.SETTINGS)
        {
            _PlayButtonClickSound();
            m_creditsButton.OnPress();
        }
        else 
        {
            _PlayButtonDisabledClickSound();
        }
    }

    /// <summary>
    /// Credits are opened from the options screen, and they return to it when the roll finishes or
    /// is tapped.
    /// </summary>
    private void _OnCreditsButtonEnd()
    {
        _ShowCreditsScreen();
    }

    #endregion

    #region Tutorial

    /// <summary>
    /// Switches to the tutorial and rewinds it to page 0 on every visit, so it always opens on the
    /// first page with Prev hidden.
    /// </summary>
    private void _ShowTutorialScreen()
    {
        Main.Instance.AdManager.HideAd();

        _ShowBlackCover();
        if (m_tutorialScreenObj != null)
        {
            m_tutorialScreenObj.SetActive(true);
        }
        if (m_titleGameObj.activeSelf)
        {
            m_titleGameObj.SetActive(false);
        }
        if (m_optionsScreenObj.activeSelf)
        {
            m_optionsScreenObj.SetActive(false);
        }
        if (m_creditsScreenObj.activeSelf)
        {
            m_creditsScreenObj.SetActive(false);
        }

        _InitializeCurPage();

        m_state = State.TUTORIAL;
    }

    /// <summary>
    /// Returns to the title, releases the lock the tutorial tap took, and requests the ad that was
    /// hidden on entry.
    /// </summary>
    private void _HideTutorialScreen()
    {
        m_disableInput = false;
        Main.Instance.AdManager.GenerateAd();

        _ShowBlackCover();

        if (!m_titleGameObj.activeSelf)
        {
            m_titleGameObj.SetActive(true);
        }
        if(m_optionsScreenObj.activeSelf)
        {
            m_optionsScreenObj.SetActive(false);
        }
        if (m_tutorialScreenObj.activeSelf)
        {
            m_tutorialScreenObj.SetActive(false);
        }
        if (m_creditsScreenObj.activeSelf)
        {
            m_creditsScreenObj.SetActive(false);
        }

        m_state = State.START;
    }

    /// <summary>
    /// Order matters: the sprites must be loaded and the Next and Prev buttons found before
    /// _InitializePage, because it shows page 0 and toggles those buttons.
    /// </summary>
    private void _InitializeTutorialPage()
    {
        _InitializeTutorialAssets();
        _InitializeTutorialBackButton();
        _InitializeTutorialNextButton();
        _InitializeTutorialPrevButton();

        _InitializePage();
    }

    /// <summary>
    /// Ticks the tutorial buttons; it is called only while the state is TUTORIAL.
    /// </summary>
    private void _UpdateTutorialPage(float deltaTime)
    {
        if(m_tutorialBackButton != null)
        {
            m_tutorialBackButton.UpdateButton(deltaTime);
        }
        if(m_tutorialNextButton != null)
        {
            m_tutorialNextButton.UpdateButton(deltaTime);
        }
        if(m_tutorialPrevButton != null)
        {
            m_tutorialPrevButton.UpdateButton(deltaTime);
        }
    }

    /// <summary>
    /// Clears the tutorial back button reference so _UpdateTutorialPage skips it.
    /// </summary>
    private void _FinalizeTutorialPage()
    {
        m_tutorialBackButton = null;
    }

    private void _InitializeTutorialBackButton()
    {
        if (m_tutorialScreenObj == null)
            return;

        m_tutorialBackButtonObj = m_tutorialScreenObj.transform.FindChild(TUTORIAL_BACK_BUTTON_PATH);

        if (m_tutorialBackButtonObj != null)
        {
            // Like the options back button, this button's holder goes to the top-right corner of
            // the view.
            Vector2 worldPoint = (Vector2)m_camera.ViewportToWorldPoint(m_tutorialBackButtonPos);
            m_tutorialBackButtonObj.parent.position = worldPoint;

            m_tutorialBackButton = m_tutorialBackButtonObj.gameObject.AddComponent<TapButton>();
            if (m_tutorialBackButton != null)
            {
                m_tutorialBackButton.Initialize();
                m_tutorialBackButton.SetStartDelegate(new TapButton.TapDelegate(_OnTutorialBackButtonTap));
                m_tutorialBackButton.SetEndDelegate(new TapButton.TapDelegate(_OnTutorialBackButtonTapEnd));
            }
        }        
    }

    private void _OnTutorialBackButtonTap()
    {
        if (m_tutorialBackButton == null)
            return;

        if (m_state == State.TUTORIAL)
        {
            _PlayButtonClickSound();
            m_tutorialBackButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        } 
    }

    private void _OnTutorialBackButtonTapEnd()
    {
        _HideTutorialScreen();
    }

    private void _InitializeTutorialNextButton()
    {
        if (m_tutorialScreenObj == null)
            return;

        m_tutorialNextButtonObj = m_tutorialScreenObj.transform.FindChild(TUTORIAL_NEXT_BUTTON_PATH);

        if(m_tutorialNextButtonObj != null)
        {
            m_tutorialNextButton = m_tutorialNextButtonObj.gameObject.AddComponent<TapButton>();
            if(m_tutorialNextButton != null)
            {
                m_tutorialNextButton.Initialize();
                m_tutorialNextButton.SetStartDelegate(new TapButton.TapDelegate(_OnTutorialNextButtonTap));
                m_tutorialNextButton.SetEndDelegate(new TapButton.TapDelegate(_OnTutorialNextButtonTapEnd));
            }
        }
    }

    private void _OnTutorialNextButtonTap()
    {
        if (m_tutorialNextButton == null)
            return;

        if (m_state == State.TUTORIAL)
        {
            _PlayButtonClickSound();
            m_tutorialNextButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        } 
    }

    private void _OnTutorialNextButtonTapEnd()
    {
        _MoveNextPage();
    }

    private void _InitializeTutorialPrevButton()
    {
        if (m_tutorialScreenObj == null)
            return;

        m_tutorialPrevButtonObj = m_tutorialScreenObj.transform.FindChild(TUTORIAL_PREV_BUTTON_PATH);

        if (m_tutorialPrevButtonObj != null)
        {
            m_tutorialPrevButton = m_tutorialPrevButtonObj.gameObject.AddComponent<TapButton>();
            if (m_tutorialPrevButton != null)
            {
                m_tutorialPrevButton.Initialize();
                m_tutorialPrevButton.SetStartDelegate(new TapButton.TapDelegate(_OnTutorialPrevButtonTap));
                m_tutorialPrevButton.SetEndDelegate(new TapButton.TapDelegate(_OnTutorialPrevButtonTapEnd));
            }
        }
    }

    private void _OnTutorialPrevButtonTap()
    {
        if (m_tutorialPrevButton == null)
            return;

        if (m_state == State.TUTORIAL)
        {
            _PlayButtonClickSound();
            m_tutorialPrevButton.OnPress();
        }
        else
        {
            _PlayButtonDisabledClickSound();
        } 
    }

    private void _OnTutorialPrevButtonTapEnd()
    {
        _MovePrevPage();
    }

    /// <summary>
    /// Loads the sprites numbered 1 to MAX_TUTORIAL_PAGE by appending the page number to each base
    /// path; for example, i = 0 loads HEADER_NAME + "1" into slot 0. A sprite that fails to load
    /// leaves its slot null, and that page then shows nothing in that renderer.
    /// </summary>
    private void _InitializeTutorialAssets()
    {
        for (int i = 0; i < MAX_TUTORIAL_PAGE; ++i)
        {
            m_tutorialHeaderSprite[i] = Resources.Load<Sprite>(HEADER_NAME + (i + 1).ToString());
            m_tutorialTextSprite[i] = Resources.Load<Sprite>(TEXT_NAME + (i + 1).ToString());
            m_tutorialPictureSprite[i] = Resources.Load<Sprite>(PICTURE_NAME + (i + 1).ToString());
        }
    }

    /// <summary>
    /// Finds the three page renderers under the tutorial foreground and shows page 0. If the
    /// foreground was not found, nothing is cached and no page is shown.
    /// </summary>
    private void _InitializePage()
    {
        if(m_tutorialForegroundObj != null)
        {
            m_headerObj = m_tutorialForegroundObj.FindChild(HEADER_PATH);
            m_textObj = m_tutorialForegroundObj.FindChild(TEXT_PATH);
            m_pictureObj = m_tutorialForegroundObj.FindChild(PICTURE_PATH);
            
            if(m_headerObj != null)
            {
                m_headerRenderer = m_headerObj.GetComponent<SpriteRenderer>();
            }
            if(m_textObj != null)
            {
                m_textRenderer = m_textObj.GetComponent<SpriteRenderer>();
            }
            if(m_pictureObj != null)
            {
                m_pictureRenderer = m_pictureObj.GetComponent<SpriteRenderer>();
            }

            _InitializeCurPage();
        }
    }

    /// <summary>
    /// Resets to page 0. It needs all three renderers and both the Prev and Next objects, so it may
    /// only run after they have been found.
    /// </summary>
    private void _InitializeCurPage()
    {
        m_currPage = 0;
        m_headerRenderer.sprite = m_tutorialHeaderSprite[m_currPage];
        m_textRenderer.sprite = m_tutorialTextSprite[m_currPage];
        m_pictureRenderer.sprite = m_tutorialPictureSprite[m_currPage];
        _HideShowPrevNextButtons();
    }

    /// <summary>
    /// Advances while a later page exists. With five pages, a tap on page 3 moves to page 4 and
    /// hides Next; on page 4 the check 4 &lt; 4 fails, so a further tap changes nothing.
    /// </summary>
    private void _MoveNextPage()
    {
        if (m_currPage < MAX_TUTORIAL_PAGE - 1)
        {
            ++m_currPage;
            m_headerRenderer.sprite = m_tutorialHeaderSprite[m_currPage];
            m_textRenderer.sprite = m_tutorialTextSprite[m_currPage];
            m_pictureRenderer.sprite = m_tutorialPictureSprite[m_currPage];
            _HideShowPrevNextButtons();
        }
    }

    /// <summary>
    /// Steps back toward page 0. From page 1 it moves to 0 and hides Prev, and on page 0 further
    /// taps do nothing.
    /// </summary>
    private void _MovePrevPage()
    {
        if (m_currPage > 0)
        {
            --m_currPage;
            m_headerRenderer.sprite = m_tutorialHeaderSprite[m_currPage];
            m_textRenderer.sprite = m_tutorialTextSprite[m_currPage];
            m_pictureRenderer.sprite = m_tutorialPictureSprite[m_currPage];
            _HideShowPrevNextButtons();
        }
    }

    /// <summary>
    /// Shows both arrows, then hides Prev on the first page or Next on the last, so the middle
    /// pages keep both.
    /// </summary>
    private void _HideShowPrevNextButtons()
    {
        m_tutorialPrevButtonObj.gameObject.SetActive(true);
        m_tutorialNextButtonObj.gameObject.SetActive(true);
        if(m_currPage == 0)
        {
            m_tutorialPrevButtonObj.gameObject.SetActive(false);
        }
        else if(m_currPage == MAX_TUTORIAL_PAGE - 1)
        {
            m_tutorialNextButtonObj.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Credits

    /// <summary>
    /// Switches from options to the credits roll and starts its animation; unlike settings and the
    /// tutorial, it leaves the ad as it is.
    /// </summary>
    private void _ShowCreditsScreen()
    {
        _ShowBlackCover();
        if (m_creditsScreenObj != null)
        {
            m_creditsScreenObj.SetActive(true);
        }
        if (m_optionsScreenObj.activeSelf)
        {
            m_optionsScreenObj.SetActive(false);
        }
        if (m_titleGameObj.activeSelf)
        {
            m_titleGameObj.SetActive(false);
        }
        if (m_tutorialScreenObj.activeSelf)
        {
            m_tutorialScreenObj.SetActive(false);
        }

        // _UpdateCredits watches this animation's isPlaying flag to leave the screen once it ends.
        m_creditsAnimation.Play();
        m_state = State.CREDITS;
    }

    /// <summary>
    /// Returns to the options screen, not the title, and stops the roll so an early exit by tap or
    /// Escape does not leave the animation running.
    /// </summary>
    private void _HideCreditsScreen()
    {
        m_disableInput = false;
        _ShowBlackCover();

        if (!m_optionsScreenObj.activeSelf)
        {
            m_optionsScreenObj.SetActive(true);
        }
        if (m_titleGameObj.activeSelf)
        {
            m_titleGameObj.SetActive(false);
        }
        if (m_tutorialScreenObj.activeSelf)
        {
            m_tutorialScreenObj.SetActive(false);
        }
        if (m_creditsScreenObj.activeSelf)
        {
            m_creditsScreenObj.SetActive(false);
        }

        m_creditsAnimation.Stop();

        m_state = State.SETTINGS;
    }

    /// <summary>
    /// Called on each CREDITS frame; once the roll's animation is no longer playing, the screen
    /// closes back to the options.
    /// </summary>
    private void _UpdateCredits()
    {
        if(!m_creditsAnimation.isPlaying)
        {
            _HideCreditsScreen();
        }
    }

    #endregion

    /// <summary>
    /// Handles the Escape key first, then runs the per-state work. Escape goes one step back: from
    /// credits to options, from options or the tutorial to the title, and it quits from the title.
    /// NONE and INACTIVE do nothing in either part.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape clears the lock in every state, so a title locked by a tap is released as
            // well.
            m_disableInput = false;
            if (m_state == State.START)
            {
                // The switch below still runs for this frame after Quit is requested.
                Application.Quit();
            }
            else if(m_state == State.SETTINGS)
            {
                _HideSettingsScreen();
            }
            else if(m_state == State.TUTORIAL)
            {
                _HideTutorialScreen();
            }
            else if(m_state == State.CREDITS)
            {
                _HideCreditsScreen();
            }
        }

        switch (m_state)
        {
            case State.START:
                // On the title the touch tracker only records which button was pressed; a release
                // has no effect in START.
                _CheckTitleInput();
                _UpdateStartPage(deltaTime);
                _UpdateLoadingCover(deltaTime);                
                break;
            case State.SETTINGS:
                _UpdateSettingsPage(deltaTime);
                _UpdateLoadingCover(deltaTime);
                break;
            case State.TUTORIAL:
                _UpdateTutorialPage(deltaTime);
                _UpdateLoadingCover(deltaTime);
                break;
            case State.CREDITS:
                // Credits also track touches so that a release ends the roll early; the cover fade
                // runs before the end-of-animation check.
                _CheckTitleInput();
                _UpdateLoadingCover(deltaTime);
                _UpdateCredits();
                break;
        }        
    }

    

    /// <summary>
    /// Fades the cover out linearly, with alpha equal to the remaining fraction of LOADING_TIME.
    /// With 0.1 per frame, 0.5 drops to 0.4 for alpha 0.8, then 0.6, 0.4, 0.2 and about 0. On a
    /// following frame the timer is no longer above 0, so it is clamped to 0, the timer stops and
    /// the cover is hidden.
    /// </summary>
    private void _UpdateLoadingCover(float deltaTime)
    {
        // start the loading timer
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
    /// Tracks one press at a time. A frame with exactly one touch starts a press and records the UI
    /// button under it, and the first later frame with any other touch count, zero or two or more,
    /// counts as the release. Later frames of the same touch do not look the button up again.
    /// </summary>
    private void _CheckTitleInput()
    {
        if (InputHandler.TouchCount == 1)
        {
            // Pressing
            if (!m_pressed)
            {
                Vector2 touchPosition = InputHandler.GetTouch(0).position;
                m_startButton = m_uiManager.GetButton(touchPosition);
                m_pressed = true;
            }
        }
        else if (m_pressed)
        {
            // Releasing
            switch (m_state)
            {
                // Only the credits screen reacts to a release, by closing back to the options.
                case State.CREDITS:
                    _HideCreditsScreen();
                    break;
            }
            m_startButton = null;
            m_pressed = false;
        }
    }

    /// <summary>
    /// Button recorded at the start of the current single-touch press, or null when no press is in
    /// progress.
    /// </summary>
    public Button ButtonPressed
    {
        get
        {
            return m_startButton;
        }
    }    

    /// <summary>
    /// NONE is the enum's default value, so a newly constructed scene reports IsInitialized as
    /// false until the title is built.
    /// </summary>
    private enum State
    {
        NONE,
        START,
        INACTIVE,
        SETTINGS,
        TUTORIAL,
        CREDITS
    }
}
