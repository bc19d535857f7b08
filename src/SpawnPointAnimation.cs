/*
 * Shows three child circles and spins them while the PlayerManager singleton reports a selected
 * cell, and hides them otherwise. Awake finds the children by name once. Update rechecks the
 * selection every frame, toggles the circles' visibility and turns them about the Z axis, with the
 * middle circle turning opposite to the other two.
 */
using UnityEngine;

public class SpawnPointAnimation : MonoBehaviour
{
    private float ROTATION_SPEED = 100;

    private Transform m_outerCircle = null;
    private Transform m_middleCircle = null;
    private Transform m_innerCircle = null;

    private void Awake()
    {
        m_outerCircle = transform.FindChild("UI_Spawn_Circle_1");
        m_middleCircle = transform.FindChild("UI_Spawn_Circle_2");
        m_innerCircle = transform.FindChild("UI_Spawn_Circle_3");
    }

    private void Update()
    {
        // A missing PlayerManager instance counts as no selection, so the circles stay hidden.
        if (PlayerManager.Instance != null && PlayerManager.Instance.HasSelectedCell == true)
        {
            m_outerCircle.gameObject.SetActive(true);
            m_middleCircle.gameObject.SetActive(true);
            m_innerCircle.gameObject.SetActive(true);

            // Scaling by frame time keeps the speed constant in degrees per second: at 100 and a
            // 0.02 s frame, each circle turns 2 degrees.
            float delta = ROTATION_SPEED * Time.deltaTime;
            _RotateCircle(ref m_outerCircle, delta);
            _RotateCircle(ref m_middleCircle, -delta);
            _RotateCircle(ref m_innerCircle, delta);
        }
        else // We do not have a cell selected yet, we can not see the spawn circles.
        {
            m_outerCircle.gameObject.SetActive(false);
            m_middleCircle.gameObject.SetActive(false);
            m_innerCircle.gameObject.SetActive(false);
        }
    }
    
    private void _RotateCircle(ref Transform circle, float deltaZ)
    {
        circle.Rotate(0, 0, deltaZ);
    }
}
