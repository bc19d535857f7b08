// Stands in for the Google Play Games plugin: GooglePlayGames.Android.AndroidClient, the device client.
// It talks to Google Play services, which exist only on an Android device, so here it cannot be made.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Android
{
    internal class AndroidClient : IPlayGamesClient
    {
        public AndroidClient()
        {
            throw _Unavailable();
        }

        public void Authenticate(Action<bool> callback) { throw _Unavailable(); }
        public bool IsAuthenticated() { throw _Unavailable(); }
        public void RevealAchievement(string achId, Action<bool> callback) { throw _Unavailable(); }
        public void UnlockAchievement(string achId, Action<bool> callback) { throw _Unavailable(); }
        public void SubmitScore(string leaderboardId, long score, Action<bool> callback) { throw _Unavailable(); }
        public void ShowAchievementsUI() { throw _Unavailable(); }
        public void ShowLeaderboardUI() { throw _Unavailable(); }

        private static PlatformNotSupportedException _Unavailable()
        {
            return new PlatformNotSupportedException("Google Play services are only on an Android device");
        }
    }
}
