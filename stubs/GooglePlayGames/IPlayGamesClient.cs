// Stands in for the Google Play Games plugin: GooglePlayGames.BasicApi.IPlayGamesClient, the client
// that PlayGamesPlatform hands its calls to.
using System;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        bool IsAuthenticated();
        void RevealAchievement(string achId, Action<bool> callback);
        void UnlockAchievement(string achId, Action<bool> callback);
        void SubmitScore(string leaderboardId, long score, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
