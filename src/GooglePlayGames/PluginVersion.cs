namespace GooglePlayGames
{
    /// <summary>
    /// This class holds the version of the Google Play Games Unity plugin.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// The current version as a number.
        /// </summary>
        public const int VersionInt = 2304;

        /// <summary>
        /// The string represented version for the plugin.
        /// </summary>
        public const string VersionString = "0.9.00";

        /// <summary>
        /// The minimum version of Google Play Services required by this plugin.
        /// </summary>
        public const long MinGmsCoreVersionCode = 4234030L;
    }
}
