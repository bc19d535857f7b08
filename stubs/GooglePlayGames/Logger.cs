// Stands in for the Google Play Games plugin: GooglePlayGames.OurUtils.Logger, the plugin's log.
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
    internal static class Logger
    {
        internal static void Log(string msg)
        {
            Debug.Log("[PlayGames] " + msg);
        }
    }
}
