using UnityEngine;

/// <summary>
/// Base of the tappable UI and world objects. A button watches the single touch itself, so it
/// receives taps even when its owner never ticks it. A touch that begins over it calls the start
/// delegate; OnPress then plays a short scale-down and back, and the end delegate runs when that
/// press finishes while the owner calls UpdateButton. Its name is the GameObject's name.
/// </summary>
public abstract class Button : MonoBehaviour
{
    public delegate void TapDelegate();

    private const float PRESS_TIME = 0.2f;
    private const float PRESS_SCALE = 0.85f;

    protected TapDelegate m_startDelegate = null;
    protected TapDelegate m_endDelegate = null;

    private bool m_isPressing = false;
    private float m_pressTimer = 0.0f;
    private Vector3 m_originalScale;
    private bool m_isRegistered = false;

    /// <summary>
    /// Makes the button known to the UIManager, which finds it under a screen point.
    /// </summary>
    public void Initialize()
    {
        if (!m_isRegistered && UIManager.Instance != null)
        {
            UIManager.Instance.AddButton(this);
            m_isRegistered = true;
        }
    }

    public void SetStartDelegate(TapDelegate onTouchDown)
    {
        m_startDelegate = onTouchDown;
    }

    public void SetEndDelegate(TapDelegate onPressFinished)
    {
        m_endDelegate = onPressFinished;
    }

    /// <summary>
    /// Starts the press. A press already running restarts from the scale the button had before it.
    /// </summary>
    public void OnPress()
    {
        if (!m_isPressing)
        {
            m_originalScale = transform.localScale;
        }
        m_isPressing = true;
        m_pressTimer = 0.0f;
    }

    /// <summary>
    /// Advances the press: down to PRESS_SCALE over the first half, back over the second. When it
    /// finishes the original scale is restored and the end delegate runs.
    /// </summary>
    public void UpdateButton(float deltaTime)
    {
        if (!m_isPressing)
            return;

        m_pressTimer += deltaTime;
        if (m_pressTimer < PRESS_TIME)
        {
            float half = PRESS_TIME * 0.5f;
            float t = (m_pressTimer < half) ? (m_pressTimer / half) : ((PRESS_TIME - m_pressTimer) / half);
            transform.localScale = m_originalScale * (1.0f - (1.0f - PRESS_SCALE) * t);
            return;
        }

        transform.localScale = m_originalScale;
        m_isPressing = false;
        m_pressTimer = 0.0f;

        if (m_endDelegate != null)
        {
            m_endDelegate();
        }
    }

    /// <summary>
    /// True when the screen point falls on the button's hit area, in the world of the camera that
    /// draws the button. Disabled or inactive buttons are never under a point.
    /// </summary>
    public bool IsUnder(Vector2 screenPosition)
    {
        if (!enabled || !gameObject.activeInHierarchy)
            return false;

        Vector2 worldPos;
        return _ToWorld(screenPosition, out worldPos) && _HitTest(worldPos);
    }

    /// <summary>
    /// Whether the world point lies on the button.
    /// </summary>
    protected abstract bool _HitTest(Vector2 worldPosition);

    /// <summary>
    /// Called with the world position of a touch that began on the button.
    /// </summary>
    protected virtual void _OnTap(Vector2 worldPosition)
    {
        if (m_startDelegate != null)
        {
            m_startDelegate();
        }
    }

    /// <summary>
    /// Called with the screen position where a touch ends, wherever it ends.
    /// </summary>
    protected virtual void _OnRelease(Vector2 screenPosition)
    {
    }

    protected void Update()
    {
        if (InputHandler.TouchCount == 0)
            return;

        InputHandler.Touch touch = InputHandler.GetTouch(0);
        if (touch.phase == TouchPhase.Ended)
        {
            _OnRelease(touch.position);
            return;
        }
        if (touch.phase != TouchPhase.Began)
            return;

        Vector2 worldPos;
        if (_ToWorld(touch.position, out worldPos) && _HitTest(worldPos))
        {
            _OnTap(worldPos);
        }
    }

    protected void OnDestroy()
    {
        if (m_isRegistered && UIManager.Instance != null)
        {
            UIManager.Instance.RemoveButton(this);
        }
    }

    /// <summary>
    /// Converts a screen point with the camera whose culling mask holds this object's layer. False
    /// when no camera draws the object.
    /// </summary>
    private bool _ToWorld(Vector2 screenPosition, out Vector2 worldPosition)
    {
        int layerMask = 1 << gameObject.layer;
        foreach (Camera cam in Camera.allCameras)
        {
            if ((cam.cullingMask & layerMask) != 0)
            {
                worldPosition = (Vector2)cam.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0.0f));
                return true;
            }
        }
        worldPosition = Vector2.zero;
        return false;
    }
}
