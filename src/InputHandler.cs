/*
 * Gives game code one touch interface across platforms. On the Windows player and the Windows and
 * Mac editors, Update turns the left or right mouse button into a single hand-built touch kept in
 * static state. On Android and iOS it copies the first real touch and rescales its movement.
 * GetTouch and TouchCount read that static state, so they report what the last Update produced.
 * Start seeds the mouse touch so the first frame has a resting position and an Ended phase.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour
{
    /// <summary>
    /// A mutable mirror of UnityEngine.Touch, whose fields can't be set, so the mouse path can
    /// build a touch by hand.
    /// </summary>
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;

        /// <summary>
        /// Puts the touch at rest: phase Ended, zero position and movement. deltaTime takes the
        /// current frame time.
        /// </summary>
        public void Reset()
        {
            fingerId = 0;
            position = Vector2.zero;
            deltaPosition = Vector2.zero;
            deltaTime = Time.deltaTime;
            tapCount = 0;
            phase = TouchPhase.Ended;
        }

        public void Copy(UnityEngine.Touch touch)
        {
            fingerId      = touch.fingerId;
            position      = touch.position;
            deltaPosition = touch.deltaPosition;
            deltaTime     = touch.deltaTime;
            tapCount      = touch.tapCount;
            phase         = touch.phase;
        }
    }

    /// <summary>
    /// Mouse position at the last press or movement; deltaPosition is measured from it.
    /// </summary>
    private static Vector2 s_oldPosition = Vector2.zero;
    
    /// <summary>
    /// True when a mouse button was pressed, held or released during the last Update. This is what
    /// TouchCount reports on desktop.
    /// </summary>
    private static bool s_isTouch = false;
    private static Touch s_touch = default(Touch);

    void Start()
    {
        switch (Application.platform)
        {
            // 유니티 플레이어, 윈도우, Mac OSX에서 입력 에러 현상 수정.
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                s_touch.Reset();
                s_oldPosition = Input.mousePosition;
                s_touch.position = Input.mousePosition;
                break;

            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                break;
        }
    }

    void Update()
    {
        switch (Application.platform)
        {
            // 유니티 플레이어, 윈도우, Mac OSX에서 입력 에러 현상 수정.
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                // Cleared first each frame, so a frame with no button activity reports no touch.
                s_isTouch = false;
                // Outside the game window the touch is ended and the frame stops here, leaving
                // position and deltaTime from the last frame inside.
                if (Input.mousePosition.x < 0
                    || Input.mousePosition.x > Screen.width
                    || Input.mousePosition.y < 0
                    || Input.mousePosition.y > Screen.height)
                {
                    s_touch.phase = TouchPhase.Ended;
                    break;
                }

                s_touch.position = Input.mousePosition;
                s_touch.deltaTime = Time.deltaTime;

                if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                {
                    s_isTouch = true;
                    // A press normally gets deltaTime 0. Only when the previous frame also
                    // reported Began does it keep the frame time.
                    if (s_touch.phase != TouchPhase.Began)
                    {
                        s_touch.deltaTime = 0.0f;
                    }
                    else
                    {
                        s_touch.deltaTime = Time.deltaTime;
                    }
                    
                    s_touch.phase = TouchPhase.Began;
                    s_touch.deltaPosition = Vector2.zero;
                    // Anchors later movement at the press point, so the first hold frame measures
                    // from here.
                    s_oldPosition = s_touch.position;
                }
                else if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
                {
                    s_isTouch = true;

                    // Example: pressed at (100,200) and now at (110,195) gives Moved with
                    // deltaPosition (10,-5). The anchor then moves to (110,195), so the next frame
                    // measures only new movement.
                    if (s_touch.position != s_oldPosition)
                    {
                        s_touch.phase = TouchPhase.Moved;
                        s_touch.deltaPosition = s_touch.position - s_oldPosition;

                        s_oldPosition = s_touch.position;
                    }
                    else
                    {
                        s_touch.phase = TouchPhase.Stationary;
                        s_touch.deltaPosition = Vector2.zero;
                    }
                }
                // other
                else if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                {
                    s_isTouch = true;
                    s_touch.Reset();
                    s_touch.position = Input.mousePosition;

                    s_oldPosition = Input.mousePosition;
                }
                break;
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                // With no fingers down, s_touch keeps the last frame's data, including its phase.
                if (Input.touchCount == 0)
                    break;

                // Only the first finger is mirrored in s_touch; GetTouch reads the other fingers
                // from the device directly.
                s_touch.Copy(Input.GetTouch(0));

                switch (s_touch.phase)
                {
                    case TouchPhase.Began:
                        break;
                    case TouchPhase.Moved:
                        if (s_touch.deltaTime != 0.0f)
                        {
                            // Scales movement from the touch's own sample interval to this
                            // frame's. Example: deltaPosition (8,0) over a touch deltaTime of
                            // 0.032 s, in a 0.016 s frame, becomes (4,0).
                            s_touch.deltaPosition *= (Time.deltaTime / s_touch.deltaTime);
                        }
                        break;
                    case TouchPhase.Stationary:
                        break;
                    case TouchPhase.Canceled:
                        break;
                    case TouchPhase.Ended:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Maps pixel coordinates to fractions of the screen. Example: (480,160) on a 960x640 screen
    /// gives (0.5,0.25).
    /// </summary>
    private Vector2 _NormalizeScreenDim(Vector3 mousePos)
    {
        float x = mousePos.x / Screen.width;
        float y = mousePos.y / Screen.height;

        return new Vector2(x, y);
    }

    /// <summary>
    /// On desktop the touchId is ignored and the single mouse touch is returned; on mobile touch 0 is
    /// the one Update rescaled and any other index is read from the device. Other platforms get an
    /// all-default touch.
    /// </summary>
    public static Touch GetTouch(int touchId)
    {
        // A zeroed touch: finger 0, zero position and movement, and phase Began, the first
        // TouchPhase value.
        Touch touch = new Touch();
        switch (Application.platform)
        {
            // 유니티 플레이어, 윈도우, Mac OSX에서 입력 에러 현상 수정.
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                return s_touch;
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                if (touchId == 0)
                    return s_touch;
                // Input.GetTouch needs touchId below Input.touchCount, so callers keep it below
                // TouchCount.
                touch.Copy(Input.GetTouch(touchId));
                return touch;
            default:
                return touch;
        }        
    }

    public static int TouchCount
    {
        get
        {
            switch (Application.platform)
            {
                // 유니티 플레이어, 윈도우, Mac OSX에서 입력 에러 현상 수정.
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    // On desktop there is at most one touch, and only in frames where a mouse
                    // button was pressed, held or released.
                    if (s_isTouch)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    return Input.touchCount;
                default:
                    return 0;
            }
        }
    }
}
