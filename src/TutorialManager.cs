/*
 * Shows a sequence of 22 tutorial windows one at a time, each created from a prefab loaded from
 * Resources and then rescaled or moved to suit the camera aspect ratio. Initialize must run first:
 * it reads the aspect ratio from Main, loads the prefabs into an array indexed by step ordinal,
 * and publishes the static Instance. The current step is held in m_currentState. NextState
 * advances it, RevealScreen builds that step's window and HideScreen destroys it, and all three do
 * nothing unless IsEnabled is true. At most one window exists at a time, because opening always
 * closes the previous one first. Stepping past the last step sets IsTutorialDone and starts over
 * at the first step.
 */
using UnityEngine;

public class TutorialManager :  MonoBehaviour{
    /// <summary>
    /// Steps in display order. Each ordinal is also the index into m_windowPrefab, and step n uses
    /// the resource numbered n. SIZE is not a step: it is the count (22) that sizes the prefab
    /// array and bounds the load loop, so it must stay last.
    /// </summary>
    public enum TUTORIAL_STATE  {
        TUTORIAL_1,
        TUTORIAL_2,
        TUTORIAL_3,
        
        TUTORIAL_4,
        TUTORIAL_5,

        TUTORIAL_6,
        TUTORIAL_7,

        TUTORIAL_8,

        TUTORIAL_9,
        TUTORIAL_10,

        TUTORIAL_11,
        TUTORIAL_12,

        TUTORIAL_13,
        TUTORIAL_14,
        TUTORIAL_15,
        TUTORIAL_16,
        TUTORIAL_17,
        
        TUTORIAL_18,
        TUTORIAL_19,

        TUTORIAL_20,
        TUTORIAL_21,
        TUTORIAL_22,

        SIZE
    }

    const string TUTORIAL_PREFAB_PATH = "Graphics/Tutorials/prefabs/";
    /// <summary>
    /// Holds one prefab per step and is filled by _LoadPrefabs. Entries stay null until Initialize
    /// runs. A resource that is missing or is not a GameObject also leaves null, because
    /// Resources.Load returns null and the as cast yields null.
    /// </summary>
    GameObject[] m_windowPrefab = new GameObject[(int)TutorialManager.TUTORIAL_STATE.SIZE];
    const string RESOURCE_NAME = "Tutorial";

    /// <summary>
    /// Gate for NextState, RevealScreen and HideScreen. It starts false, so nothing appears until a
    /// caller sets IsEnabled.
    /// </summary>
    bool m_isEnabled = false;
    /// <summary>
    /// Step shown by the next RevealScreen; changed only by NextState and _Reset.
    /// </summary>
    TUTORIAL_STATE m_currentState = TUTORIAL_STATE.TUTORIAL_1;
    /// <summary>
    /// The one live window instance, or null when none is shown; _CloseScreen destroys it before
    /// any new one is created.
    /// </summary>
    GameObject m_activeWindow= null;
    /// <summary>
    /// Every case of _OpenScreen writes false here, so NeedsInteraction reports false after any
    /// window opens.
    /// </summary>
    bool m_needsInteraction=false;
    /// <summary>
    /// Set by NextState when it steps past the last step, and cleared again only by Initialize;
    /// skipping does not set it.
    /// </summary>
    bool m_isDone = false;
	/// <summary>
	/// Fills m_windowPrefab with one load per step. It is called from Initialize and must come
	/// before any _OpenScreen, since every case indexes this array directly.
	/// </summary>
	void _LoadPrefabs(){
		for ( int i =0; i < (int)TutorialManager.TUTORIAL_STATE.SIZE; i++){
			// The step number is 1-based while the index is 0-based: index 0 loads
			// Graphics/Tutorials/prefabs/Tutorial1 and index 21 loads Tutorial22.
			m_windowPrefab[i] = Resources.Load(TUTORIAL_PREFAB_PATH + RESOURCE_NAME + (i+1)) as GameObject;
		}
	}
    bool m_isInitialized = false;

    /// <summary>
    /// Set only by Initialize, so Instance is null until some TutorialManager has been initialized,
    /// and a later Initialize on another object replaces it.
    /// </summary>
    static TutorialManager s_instance = null;
    public static TutorialManager Instance { get { return s_instance; } }

    /// <summary>
    /// Rewinds to the first step only; it leaves any open window, the enabled flag and m_isDone as
    /// they were.
    /// </summary>
    void _Reset() {
        m_currentState = TUTORIAL_STATE.TUTORIAL_1;
    }

	/// <summary>
	/// Camera aspect ratio, captured once in Initialize. _OpenScreen uses it to pick a layout band,
	/// and later camera changes are not seen until Initialize runs again.
	/// </summary>
	float m_aspectRatio;

    /// <summary>
    /// Multipliers on the prefab's own scale: SMALL_SCALE for ratios up to 1.6 and MED_SCALE for
    /// ratios above 1.6 up to 1.71. Wider screens keep the prefab scale.
    /// </summary>
    private const float SMALL_SCALE = 0.65f;
    private const float MED_SCALE = 0.8f;
    
    /// <summary>
    /// Builds the window for m_currentState: closes any existing one, instantiates the matching
    /// prefab, then adjusts it by aspect band. The bands are below 1.5, 1.5 to 1.6 inclusive, above
    /// 1.6 to 1.71 inclusive, and above 1.71, which has no branch. For example, 4:3 (about 1.33)
    /// and 16:10 (1.6) both scale by 0.65, a ratio of 1.7 scales by 0.8, and 16:9 (about 1.78)
    /// keeps the prefab as authored.
    /// </summary>
    void _OpenScreen() {
        // Closing first keeps the single-window rule; otherwise the previous instance would lose
        // its only reference here.
        _CloseScreen();
        // There is no default case, so SIZE or any value outside the 22 steps opens nothing and
        // leaves m_activeWindow null.
        switch (m_currentState) {
            case TUTORIAL_STATE.TUTORIAL_1:

                m_activeWindow = Instantiate(m_windowPrefab[0]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					// Reading localScale into a Vector2 drops z, and writing it back sets z to 0;
					// the position round trips below behave the same way.
					Vector2 scale = m_activeWindow.transform.localScale;
					// Scales x and y uniformly, e.g. a prefab at scale 1 becomes 0.65.
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_2:

                m_activeWindow = Instantiate(m_windowPrefab[1]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_3:

                m_activeWindow = Instantiate(m_windowPrefab[2]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
		    case TUTORIAL_STATE.TUTORIAL_4:

                m_activeWindow = Instantiate(m_windowPrefab[3]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					// In this band step 4 is also placed at fixed world coordinates, replacing the
					// prefab's placement rather than offsetting it.
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = 2.4f;
					pos.y = 1.5f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					// Only a ratio exactly equal to 1.5f takes x 1.84; any ratio above 1.5 up to
					// 1.6, such as 1.6, takes 1.55. The same exact test splits this band for steps
					// 5, 6, 7, 9 and 10.
					if ( m_aspectRatio == 1.5f){
						pos.x = 1.84f;
					}else{
						pos.x = 1.55f;
					}
					pos.y = 1.53f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_5:

                m_activeWindow = Instantiate(m_windowPrefab[4]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					// Only x is set here, so y keeps the prefab's authored value; the band above
					// 1.6 for this step does the same.
					pos.x = -0.1f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					if ( m_aspectRatio == 1.5f ){
						pos.x = 0.42f;
					}else{
						pos.x = 0.7f;
					}
					pos.y = 0.92f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = 0.5f;
					m_activeWindow.transform.position = pos;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_6:

                m_activeWindow = Instantiate(m_windowPrefab[5]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;

					Vector2 pos = m_activeWindow.transform.position;
					pos.x = -0.29f;
					pos.y = -0.33f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;

					Vector2 pos = m_activeWindow.transform.position;
					if ( m_aspectRatio == 1.5f ){
						pos.x = -0.83f;
					}else{
						pos.x = -1.1f;
					}
					pos.y = -0.32f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = 0.22f;
					pos.y = -0.20f;
					m_activeWindow.transform.position = pos;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_7:

                m_activeWindow = Instantiate(m_windowPrefab[6]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = -0.27f;
					pos.y = 0.0f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					if ( m_aspectRatio == 1.5f ){
						pos.x = -0.20f;
						// This band replaces the scale outright instead of multiplying it. The
						// SMALL_SCALE result written just above is overwritten with an absolute
						// 0.75 at exactly 1.5 and 0.85 otherwise, independent of the prefab's own
						// scale.
						scale = new Vector2(0.75f, 0.75f);
						m_activeWindow.transform.localScale = scale;
					}else{
						pos.x = -0.20f;
						scale = new Vector2(0.85f, 0.85f);
						m_activeWindow.transform.localScale = scale;
					} 
					pos.y = 0.0f;	
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = 0.23f;
					pos.y = 0.0f;
					m_activeWindow.transform.position = pos;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_8:

                m_activeWindow = Instantiate(m_windowPrefab[7]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_9:

                m_activeWindow = Instantiate(m_windowPrefab[8]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = 0.0f;
					pos.y = 1.15f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					if ( m_aspectRatio == 1.5f ){
						pos.x = 0.0f;
					}else{
						pos.x = -0.02f;
					} 
					pos.y = 1.15f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = 0.0f;
					// In the band above 1.6, step 9 sits at y 0.8 instead of the 1.15 used for
					// narrower ratios.
					pos.y = 0.8f;
					m_activeWindow.transform.position = pos;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_10:

                m_activeWindow = Instantiate(m_windowPrefab[9]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = -0.12f;
					pos.y = -0.88f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					if ( m_aspectRatio == 1.5f ){
						pos.x = 0.39f;
					}else{
						pos.x = 0.73f;
					} 
					pos.y = -0.87f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = 0.5f;
					pos.y = -0.50f;
					m_activeWindow.transform.position = pos;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_11:

                m_activeWindow = Instantiate(m_windowPrefab[10]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = -0.4f;
					pos.y = -1.13f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					// Unlike the other steps, x moves only for ratios strictly above 1.5. At
					// exactly 1.5 the prefab's x is kept and only y changes to -1.0.
					if ( m_aspectRatio > 1.5f ){
						pos.x = -0.7f;
					}
					pos.y = -1.0f;
					m_activeWindow.transform.position = pos;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
					Vector2 pos = m_activeWindow.transform.position;
					pos.x = -0.15f;
					pos.y = -0.50f;
					m_activeWindow.transform.position = pos;
				}
                m_needsInteraction = false;
                break;
            // Steps 12 through 22, like steps 1, 2, 3 and 8, only rescale by band and keep the
            // prefab's authored position.
            case TUTORIAL_STATE.TUTORIAL_12:

                m_activeWindow = Instantiate(m_windowPrefab[11]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_13:

                m_activeWindow = Instantiate(m_windowPrefab[12]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_14:

                m_activeWindow = Instantiate(m_windowPrefab[13]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_15:

                m_activeWindow = Instantiate(m_windowPrefab[14]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_16:

                m_activeWindow = Instantiate(m_windowPrefab[15]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_17:

                m_activeWindow = Instantiate(m_windowPrefab[16]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_18:

                m_activeWindow = Instantiate(m_windowPrefab[17]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_19:

                m_activeWindow = Instantiate(m_windowPrefab[18]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_20:

                m_activeWindow = Instantiate(m_windowPrefab[19]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_21:

                m_activeWindow = Instantiate(m_windowPrefab[20]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
            case TUTORIAL_STATE.TUTORIAL_22:

                // The last step uses index 21, the final array entry. A new step needs both an
                // enum value before SIZE and its own case here, since there is no shared fallback.
                m_activeWindow = Instantiate(m_windowPrefab[21]) as GameObject;
				if ( m_aspectRatio < 1.5f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.6f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= SMALL_SCALE;
					m_activeWindow.transform.localScale = scale;
				}else if ( m_aspectRatio <= 1.71f){
					Vector2 scale = m_activeWindow.transform.localScale;
					scale *= MED_SCALE;
					m_activeWindow.transform.localScale = scale;
				}
                m_needsInteraction = false;
                break;
        }
    }

    /// <summary>
    /// Destroys the live window if there is one and clears the reference, so repeated calls do
    /// nothing. Unity's Destroy takes effect at the end of the frame, so the object may still be
    /// present until then.
    /// </summary>
    void _CloseScreen() {
        if (m_activeWindow != null) {
            Destroy(m_activeWindow);
            m_activeWindow = null;
        }
    }

    /// <summary>
    /// Advances, closes the current window and opens the next one. After the last step, NextState
    /// has already rewound to TUTORIAL_1, so the reveal shows the first window again. When
    /// disabled, all three calls do nothing.
    /// </summary>
    void _OnNext() {
        NextState();
        HideScreen();
        RevealScreen();
	}

    /// <summary>
    /// Advances and closes the window without opening another, so nothing is shown until a later
    /// RevealScreen displays the new step.
    /// </summary>
    void _OnNextHideScreen() {
        NextState();
        HideScreen();
	}

    /// <summary>
    /// Closes the window and rewinds to the first step without setting IsTutorialDone. _Reset runs
    /// even when disabled, so the step still rewinds then, although the window is not closed.
    /// </summary>
    void _OnSkip() {
		HideScreen ();
        _Reset();
	}

	#region Public Method
    
    /// <summary>
    /// Must run before the first RevealScreen and before Instance is used, because it supplies the
    /// aspect ratio and prefabs that _OpenScreen depends on; Main.Instance must already exist here.
    /// It clears m_isDone but leaves the current step and the enabled flag alone. Calling it again
    /// reloads the prefabs and re-reads the ratio without restarting the sequence.
    /// </summary>
    public void Initialize() {
		m_aspectRatio = Main.Instance.CameraAspectRatio;
        _LoadPrefabs();
        s_instance = this;
		m_isInitialized = true;
        m_isDone = false;
        Debug.Log("Tutorial Initialized!");
    }

    public bool IsInitialized { get { return m_isInitialized; } }

    /// <summary>
    /// Reflects the last _OpenScreen and is false before any window has opened.
    /// </summary>
    public bool NeedsInteraction { get { return m_needsInteraction; } }

    /// <summary>
    /// Must be set true before NextState, RevealScreen or HideScreen have any effect; setting it
    /// false does not close a window that is already open.
    /// </summary>
    public bool IsEnabled {
        get { return m_isEnabled; }
        set {m_isEnabled = value;}
    }

    /// <summary>
    /// Reports the step that the next RevealScreen would show.
    /// </summary>
    public TUTORIAL_STATE currentState { get { return m_currentState; } }
        
    /// <summary>
    /// Moves to the following step when enabled. It neither opens nor closes a window, so callers
    /// pair it with HideScreen and RevealScreen, as _OnNext does.
    /// </summary>
    public void NextState() {
        if (m_isEnabled) {
            // Bounds the index at the last step: stepping from TUTORIAL_22 sets the done flag and
            // resets to TUTORIAL_1.
            if ( (int)m_currentState < (int)TUTORIAL_STATE.TUTORIAL_22){
                m_currentState = (TUTORIAL_STATE)((int)m_currentState + 1);
				// Steps 4 and 18 are stepped over: from TUTORIAL_3 the result is TUTORIAL_5, and
				// from TUTORIAL_17 it is TUTORIAL_19.
				if ( m_currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_4)
                    m_currentState = TutorialManager.TUTORIAL_STATE.TUTORIAL_5;
                if (m_currentState == TutorialManager.TUTORIAL_STATE.TUTORIAL_18)
                    m_currentState = TutorialManager.TUTORIAL_STATE.TUTORIAL_19;
            }else{
                m_isDone = true;
                _Reset();
            }
                
        }
    }
        
    /// <summary>
    /// Opens the window for the current step only when enabled. Because _OpenScreen closes first,
    /// calling this twice replaces the window rather than stacking two.
    /// </summary>
    public void RevealScreen() {
        if (m_isEnabled) {
            _OpenScreen();
        }
    }

    /// <summary>
    /// Closes the current window only when enabled; the step is left unchanged.
    /// </summary>
    public void HideScreen() {
        if (m_isEnabled) {
            _CloseScreen();
        }
    }

    /// <summary>
    /// True once the sequence has moved past the last step, until the next Initialize. By then the
    /// step itself is already back at TUTORIAL_1.
    /// </summary>
    public bool IsTutorialDone { get {return m_isDone;}}

	#endregion
}
