using UnityEngine;

/// <summary>
/// A round button: a point is on it when its distance from the button's world position is within
/// the radius of the CircleCollider2D on the same object, scaled like the object.
/// </summary>
public class RadialButton : Button
{
    private CircleCollider2D m_circle = null;

    protected override bool _HitTest(Vector2 worldPosition)
    {
        if (m_circle == null)
        {
            m_circle = GetComponent<CircleCollider2D>();
        }
        if (m_circle == null || !m_circle.enabled)
            return false;

        Vector2 offset = worldPosition - (Vector2)transform.position;
        float radius = m_circle.radius * _WorldScale();
        return offset.x * offset.x + offset.y * offset.y <= radius * radius;
    }

    /// <summary>
    /// The x scale of the object in the world, the product of its own and its parents' local scales.
    /// </summary>
    private float _WorldScale()
    {
        float scale = 1.0f;
        for (Transform t = transform; t != null; t = t.parent)
        {
            scale *= Mathf.Abs(t.localScale.x);
        }
        return scale;
    }
}
