// Stands in for the Google Play Games plugin: GooglePlayGames.PlayGamesPlatform, the Social platform
// that hands each call to the client PlayGamesClientFactory gives.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform s_instance;

        private readonly IPlayGamesClient m_client;
        private readonly PlayGamesLocalUser m_localUser;

        private PlayGamesPlatform(IPlayGamesClient client)
        {
            m_client = client;
            m_localUser = new PlayGamesLocalUser(client);
        }

        /// <summary>
        /// Makes Play Games the active Social platform. The platform (and its client) is made once a
        /// run of the engine and kept, so later calls keep the sign-in and the progress.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            if (s_instance == null || Social.Active != s_instance)
            {
                s_instance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
            }
            Social.Active = s_instance;
            return s_instance;
        }

        public ILocalUser localUser { get { return m_localUser; } }

        /// <summary>
        /// Progress 0 reveals the achievement and 100 unlocks it; anything between is too little to
        /// unlock a standard achievement and is refused.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress < 0.000001)
            {
                m_client.RevealAchievement(achievementID, callback);
            }
            else if (progress >= 100.0)
            {
                m_client.UnlockAchievement(achievementID, callback);
            }
            else
            {
                Logger.Log("Progress " + progress + " is not enough to unlock " + achievementID);
                callback?.Invoke(false);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            m_client.SubmitScore(board, score, callback);
        }

        public void ShowAchievementsUI()
        {
            m_client.ShowAchievementsUI();
        }

        public void ShowLeaderboardUI()
        {
            m_client.ShowLeaderboardUI();
        }
    }
}
