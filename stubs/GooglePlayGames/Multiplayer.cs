// Stands in for the Google Play Games plugin: the multiplayer types that src/GooglePlayGames names in
// its delegates (nothing of them is used).

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>An invitation to a real-time match.</summary>
    public class Invitation
    {
    }

    /// <summary>A turn-based match.</summary>
    public class TurnBasedMatch
    {
    }
}
