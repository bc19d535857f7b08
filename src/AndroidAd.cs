/*
 * Wraps an Android banner ad plugin behind AdBase. Construction puts a host object under the
 * AdManager and creates a smart banner. Generate requests and shows the banner. Request, called
 * repeatedly, refreshes it every 60 seconds of visible time. Hide and Dispose clear the visibility
 * flag, and Dispose also destroys the host object.
 */
using UnityEngine;

public class AndroidAd : AdBase
{
    #region Member Variables

    private const string ADMOB_NAME = "AdMob";
    private const float AD_TIME_LIMIT = 60.0f;

    GameObject m_androidAdObj;

    float m_adTimer;
    bool m_bIsVisible;
    #endregion Member Variables

    #region Interface Functions

    public AndroidAd() : base ()
    {
        Initialize();
    }

    public override void Initialize()
    {
        // The constructor calls Initialize, so this check keeps a repeat call from adding a second
        // host object and banner.
        if (m_androidAdObj == null)
        {
            m_androidAdObj = new GameObject(ADMOB_NAME);
            m_androidAdObj.AddComponent<AdMobPluginAndroid>();
            m_androidAdObj.transform.parent = AdManager.Instance.transform;

            AdMobPluginAndroid.CreateBannerView("YOUR_ADMOB_BANNER_AD_UNIT_ID", AdMobPluginAndroid.AdSize.SmartBanner, false);
            m_adTimer = 0.0f;
            m_bIsVisible = false;
        }
    }

    public override void Generate()
    {
        if (m_androidAdObj == null)
            return;
        AdMobPluginAndroid.RequestBannerAd(false);
        AdMobPluginAndroid.ShowBannerView();
        m_bIsVisible = true;
    }

    public override void Request()
    {
        // Time adds up only while the banner is visible, so hiding it pauses the countdown. At 60
        // fps, a refresh comes after about 3600 visible calls.
        if (m_adTimer < AD_TIME_LIMIT && IsVisible() == true)
        {
            m_adTimer += Time.deltaTime;
        }
        else if(m_adTimer >= AD_TIME_LIMIT)
        {
            m_adTimer = 0.0f;
            AdMobPluginAndroid.RequestBannerAd(false);
        }
    }

    public override void Hide()
    {
        if (m_androidAdObj == null)
            return;
        AdMobPluginAndroid.HideBannerView();
        m_bIsVisible = false;
    }

    public override void Dispose()
    {
        AdMobPluginAndroid.HideBannerView();
        m_bIsVisible = false;
        GameObject.Destroy(m_androidAdObj);
    }

    public override bool IsVisible()
    {
        return m_bIsVisible;
    }

    #endregion Interface Functions
}
