using UnityEngine;

/// <summary>
/// Owns the banner ad. Created by Main, which calls Initialize; the scenes show the banner with
/// GenerateAd and hide it with HideAd.
/// </summary>
public class AdManager : MonoBehaviour
{
    private AdBase m_ad = null;

    private static AdManager s_instance = null;
    public static AdManager Instance { get { return s_instance; } }

    void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// Creates the ad once. AndroidAd parents its object under this manager, so Instance must be
    /// set first.
    /// </summary>
    public void Initialize()
    {
        if (m_ad == null)
        {
            m_ad = new AndroidAd();
        }
    }

    public void GenerateAd()
    {
        if (m_ad != null)
        {
            m_ad.Generate();
        }
    }

    public void HideAd()
    {
        if (m_ad != null)
        {
            m_ad.Hide();
        }
    }

    void Update()
    {
        if (m_ad != null)
        {
            m_ad.Request();
        }
    }

    void OnDestroy()
    {
        if (m_ad != null)
        {
            m_ad.Dispose();
            m_ad = null;
        }

        if (s_instance == this)
        {
            s_instance = null;
        }
    }
}
