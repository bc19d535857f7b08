using UnityEngine;

/// <summary>
/// A button whose hit area is the Collider2D on the same object; taps register only while that
/// collider is enabled. Besides the start delegate it can hand the button's own world position to a
/// parameter delegate when a touch that began on it is released on it (the spawn points use this).
/// </summary>
public class TapButton : Button
{
    public delegate void ParamDelegate(Vector2 worldPosition);

    private ParamDelegate m_paramDelegate = null;
    private Collider2D m_collider = null;
    private bool m_isTouched = false;

    public void SetParamDelegate(ParamDelegate onRelease)
    {
        m_paramDelegate = onRelease;
    }

    protected override bool _HitTest(Vector2 worldPosition)
    {
        if (m_collider == null)
        {
            m_collider = GetComponent<Collider2D>();
        }
        return m_collider != null && m_collider.enabled && m_collider.OverlapPoint(worldPosition);
    }

    protected override void _OnTap(Vector2 worldPosition)
    {
        base._OnTap(worldPosition);
        m_isTouched = true;
    }

    protected override void _OnRelease(Vector2 screenPosition)
    {
        if (m_isTouched && m_paramDelegate != null && IsUnder(screenPosition))
        {
            m_paramDelegate(transform.position);
        }
        m_isTouched = false;
    }
}
