/*
 * Picks the Play Games client for the running environment: a dummy client inside the Unity editor,
 * otherwise an Android client.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Android;

namespace GooglePlayGames
{
    internal class PlayGamesClientFactory
    {
        public PlayGamesClientFactory()
        {
        }

        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            // Only the editor check decides, so every non-editor build gets the Android client,
            // whatever its platform.
            if (UnityEngine.Application.isEditor)
            {
                return new DummyClient();
            }
            else
            {
                return new AndroidClient();
            }
        }
    }
}
