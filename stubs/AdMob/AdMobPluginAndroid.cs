// Stands in for the AdMob Unity plugin for Android: AdMobPluginAndroid. There is no ad network here;
// it keeps the one banner's state and prints each change (showing a shown banner changes nothing).
using UnityEngine;

public class AdMobPluginAndroid : MonoBehaviour
{
    public enum AdSize
    {
        SmartBanner,
    }

    private static bool s_created;
    private static bool s_visible;
    private static int s_requests;

    public static void CreateBannerView(string publisherId, AdSize adSize, bool positionAtTop)
    {
        s_created = true;
        s_visible = false;
        s_requests = 0;
        Debug.Log("[AdMob] Banner created: unit " + publisherId + ", " + adSize + ", at the " + (positionAtTop ? "top" : "bottom"));
    }

    public static void RequestBannerAd(bool isTesting)
    {
        if (!_HasBanner("request an ad"))
        {
            return;
        }
        s_requests++;
        Debug.Log("[AdMob] Banner requested (" + (isTesting ? "test" : "live") + " ad, request " + s_requests + ")");
    }

    public static void ShowBannerView()
    {
        if (!_HasBanner("show") || s_visible)
        {
            return;
        }
        s_visible = true;
        Debug.Log("[AdMob] Banner shown");
    }

    public static void HideBannerView()
    {
        if (!_HasBanner("hide") || !s_visible)
        {
            return;
        }
        s_visible = false;
        Debug.Log("[AdMob] Banner hidden");
    }

    private static bool _HasBanner(string action)
    {
        if (!s_created)
        {
            Debug.Log("[AdMob] No banner view to " + action);
        }
        return s_created;
    }
}
