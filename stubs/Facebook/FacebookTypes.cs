// Stands in for the Facebook SDK for Unity (6.x API): the delegate types and Facebook.HttpMethod.

namespace Facebook
{
    /// <summary>Called once FB.Init has finished.</summary>
    public delegate void InitDelegate();

    /// <summary>Called with false when a dialog covers the game and with true when the game shows again.</summary>
    public delegate void HideUnityDelegate(bool isGameShown);

    /// <summary>Called with the outcome of a login, Graph API call or dialog.</summary>
    public delegate void FacebookDelegate(FBResult result);

    /// <summary>Graph API request method.</summary>
    public enum HttpMethod
    {
        GET,
    }
}
