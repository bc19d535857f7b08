/*
 * Wraps Unity's Social API, backed by the Google Play Games platform, in a scene singleton.
 * Initialize or Authenticate activates the platform and signs in. The reporting calls return
 * silently while the local user is not authenticated. The show calls sign in first and open the UI
 * only on success, and every report result is ignored.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class SocialManager : MonoBehaviour
{
    private static SocialManager s_instance = null;
    public static SocialManager Instance
    {
        get
        {
            return s_instance;
        }
    }

    /// <summary>
    /// The latest Awake replaces the instance and any OnDestroy clears it, so Instance is null
    /// before Awake and after destruction.
    /// </summary>
    void Awake()
    {
        s_instance = this;
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    public void Initialize()
    {
        _Authenticate();
    }

    public void Authenticate()
    {
        _Authenticate();
    }

    public bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    public void ReportScore(SocialData.Leaderboard id, long score)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        _ReportScore(id, score);
    }

    public void ReportAchievement(SocialData.Achievement id)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        _ReportAchievement(id);
    }

    public void RevealAchievement(SocialData.Achievement id)
    {
        if (!Social.localUser.authenticated)
        {

            return;
        }

        _RevealAchievement(id);
    }

    /// <summary>
    /// When the user is signed out, authentication starts and the leaderboard UI opens from its
    /// callback only if sign-in succeeds.
    /// </summary>
    public void ShowLeaderboards()
    {
        if (!Social.localUser.authenticated)
        {
            _AuthenticateAndShowLeaderboards();
            return;
        }

        Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        if (!Social.localUser.authenticated)
        {
            _AuthenticateAndShowAchievements();
            return;
        }

        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Activate makes Play Games the active Social platform; the show helpers below rely on this
    /// having already run.
    /// </summary>
    void _Authenticate()
    {
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {

            }
        });
    }

    void _AuthenticateAndShowLeaderboards()
    {

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Social.ShowLeaderboardUI();
            }
        });
    }

    void _AuthenticateAndShowAchievements()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Social.ShowAchievementsUI();
            }
        });
    }

    /// <summary>
    /// The leaderboard ID comes from SocialData.ToKey, which is the empty string for every
    /// Leaderboard value.
    /// </summary>
    void _ReportScore(SocialData.Leaderboard id, long score)
    {
        Social.ReportScore(score, SocialData.ToKey(id), (bool success) =>
        {
        });
    }

    void _ReportAchievement(SocialData.Achievement type)
    {
        // Progress 100 unlocks the achievement, while the 0 in _RevealAchievement reveals a hidden
        // one without unlocking it.
        Social.ReportProgress(SocialData.ToKey(type), 100.0f, (bool success) =>
        {
            if (success)
            {
            }
        });
    }

    void _RevealAchievement(SocialData.Achievement type)
    {
        Social.ReportProgress(SocialData.ToKey(type), 0.0f, (bool success) =>
        {
            if (success)
            {
            }
        });
    }
}
