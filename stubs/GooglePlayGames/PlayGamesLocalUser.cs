// Stands in for the Google Play Games plugin: GooglePlayGames.PlayGamesLocalUser, the Social.localUser
// while Play Games is active.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        private readonly IPlayGamesClient m_client;

        internal PlayGamesLocalUser(IPlayGamesClient client)
        {
            m_client = client;
        }

        public bool authenticated { get { return m_client.IsAuthenticated(); } }

        public void Authenticate(Action<bool> callback)
        {
            m_client.Authenticate(callback);
        }
    }
}
