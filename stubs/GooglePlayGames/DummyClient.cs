// Stands in for the Google Play Games plugin: GooglePlayGames.BasicApi.DummyClient, the editor client.
// Here it is a local service: it signs in a local player and keeps achievements and scores itself.
using System;
using System.Collections.Generic;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient
    {
        private bool m_authenticated;
        /// <summary>Each achievement reported so far (revealed), mapped to whether it is unlocked.</summary>
        private readonly Dictionary<string, bool> m_achievements = new Dictionary<string, bool>();
        /// <summary>The best score reported to each leaderboard.</summary>
        private readonly Dictionary<string, long> m_scores = new Dictionary<string, long>();

        public void Authenticate(Action<bool> callback)
        {
            if (!m_authenticated)
            {
                // The plugin's DummyClient never signs in: its Authenticate calls back false and
                // IsAuthenticated stays false, while here the first call signs in and every call
                // gets true.
                m_authenticated = true;
                Logger.Log("Signed in the local player");
            }
            callback?.Invoke(true);
        }

        public bool IsAuthenticated()
        {
            return m_authenticated;
        }

        /// <summary>Revealing keeps an unlocked achievement unlocked.</summary>
        public void RevealAchievement(string achId, Action<bool> callback)
        {
            if (!_CheckSignedIn("reveal " + achId, callback))
            {
                return;
            }
            if (!m_achievements.ContainsKey(achId))
            {
                m_achievements[achId] = false;
            }
            Logger.Log("Achievement revealed: " + achId + (m_achievements[achId] ? " (already unlocked)" : ""));
            callback?.Invoke(true);
        }

        public void UnlockAchievement(string achId, Action<bool> callback)
        {
            if (!_CheckSignedIn("unlock " + achId, callback))
            {
                return;
            }
            // Unlocking here also records the achievement as revealed and calls back true; the
            // plugin's DummyClient only logs the call and calls back false, as it does for scores.
            m_achievements[achId] = true;
            Logger.Log("Achievement unlocked: " + achId);
            callback?.Invoke(true);
        }

        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            if (!_CheckSignedIn("submit score " + score + " to \"" + leaderboardId + "\"", callback))
            {
                return;
            }
            long best;
            if (!m_scores.TryGetValue(leaderboardId, out best) || score > best)
            {
                m_scores[leaderboardId] = score;
            }
            Logger.Log("Score " + score + " submitted to leaderboard \"" + leaderboardId + "\"");
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            if (!m_authenticated)
            {
                Logger.Log("Achievements UI needs a signed-in player");
                return;
            }
            Logger.Log("Achievements (" + m_achievements.Count + "):");
            foreach (KeyValuePair<string, bool> a in m_achievements)
            {
                Logger.Log("  " + a.Key + ": " + (a.Value ? "unlocked" : "revealed"));
            }
        }

        public void ShowLeaderboardUI()
        {
            if (!m_authenticated)
            {
                Logger.Log("Leaderboard UI needs a signed-in player");
                return;
            }
            Logger.Log("Leaderboard scores (" + m_scores.Count + "):");
            foreach (KeyValuePair<string, long> s in m_scores)
            {
                Logger.Log("  \"" + s.Key + "\": " + s.Value);
            }
        }

        /// <summary>Before sign-in the service refuses the call: it prints why and calls back false.</summary>
        private bool _CheckSignedIn(string what, Action<bool> callback)
        {
            if (m_authenticated)
            {
                return true;
            }
            Logger.Log("Not signed in, cannot " + what);
            callback?.Invoke(false);
            return false;
        }
    }
}
