// Stands in for the Facebook SDK for Unity (6.x API): FB, here a local sign-in service with its own
// permissions and feed instead of the Facebook servers.
using System.Collections.Generic;
using System.Text.Json;
using Facebook;
using UnityEngine;

/// <summary>
/// Login signs the player in and grants the scopes asked, /me/permissions answers from what was
/// granted, and Feed counts and prints the post. Callbacks are called at once, the way the SDK calls them.
/// </summary>
public static class FB
{
    private static HideUnityDelegate s_onHideUnity;
    private static bool s_isLoggedIn;
    private static readonly List<string> s_grantedScopes = new List<string>();
    private static int s_feedCount;

    public static bool IsLoggedIn { get { return s_isLoggedIn; } }

    /// <summary>
    /// authResponse would resume a session saved by the caller; the local service keeps no
    /// sessions between runs, so it is not read.
    /// </summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        s_onHideUnity = onHideUnity;
        Debug.Log("[Facebook] Initialized");
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    /// <summary>
    /// Shows the login dialog over the game, signs in and grants every comma-separated scope.
    /// </summary>
    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        _DialogShown();
        foreach (string s in scope.Split(','))
        {
            string name = s.Trim();
            if (name.Length > 0 && !s_grantedScopes.Contains(name))
            {
                s_grantedScopes.Add(name);
            }
        }
        s_isLoggedIn = true;
        Debug.Log("[Facebook] Logged in, granted: " + string.Join(", ", s_grantedScopes));
        _DialogClosed();

        var response = new Dictionary<string, object>
        {
            { "is_logged_in", true },
            { "granted_scopes", string.Join(",", s_grantedScopes) },
        };
        _Answer(callback, new FBResult(JsonSerializer.Serialize(response)));
    }

    /// <summary>
    /// Serves GET /me/permissions for the signed-in player in the Graph v1 shape:
    /// {"data":[{"&lt;permission&gt;":1,...}]}. formData is only sent with POST, which the local
    /// service does not serve.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        if (!s_isLoggedIn)
        {
            _Answer(callback, new FBResult(string.Empty, "An active access token must be used to query " + query));
            return;
        }
        if (method != HttpMethod.GET || query != "/me/permissions")
        {
            _Answer(callback, new FBResult(string.Empty, "Unknown path " + query));
            return;
        }

        var permissions = new Dictionary<string, object>();
        foreach (string name in s_grantedScopes)
        {
            permissions[name] = 1;
        }
        var response = new Dictionary<string, object>
        {
            { "data", new List<object> { permissions } },
        };
        _Answer(callback, new FBResult(JsonSerializer.Serialize(response)));
    }

    /// <summary>
    /// Shows the feed dialog over the game, counts the post on the signed-in player's feed (or
    /// toId's) and prints it. The result carries the post's id.
    /// </summary>
    public static void Feed(
        string toId = "",
        string link = "",
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        string picture = "",
        string mediaSource = "",
        string actionName = "",
        string actionLink = "",
        string reference = "",
        Dictionary<string, string[]> properties = null,
        FacebookDelegate callback = null)
    {
        if (!s_isLoggedIn)
        {
            _Answer(callback, new FBResult(string.Empty, "Feed needs a signed-in player"));
            return;
        }

        _DialogShown();
        s_feedCount++;
        string postId = s_feedCount.ToString();
        Debug.Log("[Facebook] Feed post " + postId + ": link \"" + link + "\", name \"" + linkName
            + "\", caption \"" + linkCaption + "\", description \"" + linkDescription + "\"");
        _DialogClosed();

        var response = new Dictionary<string, object>
        {
            { "id", postId },
        };
        _Answer(callback, new FBResult(JsonSerializer.Serialize(response)));
    }

    private static void _Answer(FacebookDelegate callback, FBResult result)
    {
        if (callback != null)
        {
            callback(result);
        }
    }

    private static void _DialogShown()
    {
        if (s_onHideUnity != null)
        {
            s_onHideUnity(false);
        }
    }

    private static void _DialogClosed()
    {
        if (s_onHideUnity != null)
        {
            s_onHideUnity(true);
        }
    }
}
