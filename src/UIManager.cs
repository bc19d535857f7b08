using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Knows every button that has been initialized, so the scenes can ask which button lies under a
/// screen point. Created by Main with nothing to initialize it, so Awake sets the instance.
/// </summary>
public class UIManager : MonoBehaviour
{
    private List<Button> m_buttons = new List<Button>();

    private static UIManager s_instance = null;
    public static UIManager Instance { get { return s_instance; } }

    void Awake()
    {
        s_instance = this;
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    public void AddButton(Button button)
    {
        if (!m_buttons.Contains(button))
        {
            m_buttons.Add(button);
        }
    }

    public void RemoveButton(Button button)
    {
        m_buttons.Remove(button);
    }

    /// <summary>
    /// The active button under the screen point, or null. The point is tested in the world of the
    /// camera that draws each button; when several overlap, the one initialized last wins.
    /// </summary>
    public Button GetButton(Vector2 screenPosition)
    {
        for (int i = m_buttons.Count - 1; i >= 0; i--)
        {
            Button button = m_buttons[i];
            if (button != null && button.IsUnder(screenPosition))
            {
                return button;
            }
        }
        return null;
    }
}
