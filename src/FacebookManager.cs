/*
 * Shares a level-completion story to the player's Facebook feed. Initialize calls FB.Init, which
 * the SDK needs before any login or API call. Post builds a fresh FBParam from the current level
 * data, clears the login flag and checks the session. A logged-in player goes straight to a
 * permissions read; otherwise Login runs first and its callback then reads permissions. The feed
 * story is published only when the first permissions entry grants basic_info as "1". The
 * m_isLoginTried flag is shared by the callbacks of one post and limits a failing check to a
 * single login attempt.
 */
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Holds the feed story fields for one post, filled once by the constructor. Only link, name,
/// caption, description and picture get values; the user id, media source, action and reference
/// fields stay empty strings.
/// </summary>
public class FBParam
{
    private readonly string link = "http://studio.example/immunition";
    private readonly string linkNameFmt = "Mission accomplished. Body part cleared of outbreak on level {0}";
    private readonly string linkCaptionFmt = "Target immunity score until next level: {0}";
    private readonly string linkDescription = "Target: eliminate pathogens using white blood cells to prevent further immune systems failure. Download Immunition now!";
    private readonly string picUrl = "http://studio.example/download/immunition/share.png";

    /// <summary>
    /// Every field starts as an empty string, so an FBParam built without a LevelManager still
    /// hands non-null strings to FB.Feed.
    /// </summary>
    private string m_userId = string.Empty;
    private string m_link = string.Empty;
    private string m_linkName = string.Empty;
    private string m_linkCaption = string.Empty;
    private string m_linkDescription = string.Empty;
    private string m_picUrl = string.Empty;
    private string m_mediaSource = string.Empty;
    private string m_actionName = string.Empty;
    private string m_actionLink = string.Empty;
    private string m_reference = string.Empty;

    public FBParam()
    {
        // Without a LevelManager there is no level data, so every field is left empty.
        if (LevelManager.Instance == null)
        {
            return;
        }
        m_link = this.link;
        // Example: at level 3 the name ends in "on level 3". The caption is filled the same way
        // from ExperienceToNextLevel.
        m_linkName = string.Format(this.linkNameFmt, LevelManager.Instance.Level);
        m_linkCaption = string.Format(this.linkCaptionFmt, LevelManager.Instance.ExperienceToNextLevel);
        m_linkDescription = this.linkDescription;
        m_picUrl = this.picUrl;
    }

    public string UserId { get { return m_userId; } }
    public string Link { get { return m_link; } }
    public string LinkName { get { return m_linkName; } }
    public string LinkCaption { get { return m_linkCaption; } }
    public string LinkDescription { get { return m_linkDescription; } }
    public string PicUrl { get { return m_picUrl; } }
    public string MediaSource { get { return m_mediaSource; } }
    public string ActionName { get { return m_actionName; } }
    public string ActionLink { get { return m_actionLink; } }
    public string Reference { get { return m_reference; } }
}

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Rebuilt on each Post, so the story uses the level and experience values from the moment of
    /// sharing.
    /// </summary>
    private FBParam m_param;
    /// <summary>
    /// True once a login attempt has returned during the current post. Post resets it, and
    /// PermissionsCheckCallback starts a login only while it is false.
    /// </summary>
    private bool m_isLoginTried;

    /// <summary>
    /// Set by Awake and cleared by OnDestroy, so Instance is null before this component wakes and
    /// after it is destroyed.
    /// </summary>
    public static FacebookManager s_manager = null;
    public static FacebookManager Instance { get { return s_manager; } }

    // Monobehaviour

    void Awake()
    {
        s_manager = this;
    }

    void OnDestroy()
    {
        s_manager = null;
    }

    public void Initialize()
    {
        _InitializeFacebook();
    }

    public void Post()
    {
        // The order matters: m_param must exist before any callback reaches _PublishPost, and
        // clearing the flag lets this post log in once.
        m_param = new FBParam();
        m_isLoginTried = false;
        _TryLogin();
    }

    private void _InitializeFacebook()
    {
        // The second callback receives whether the game is shown or hidden while the SDK shows its
        // own views; here it only logs.
        FB.Init(InitializeCallback, FacebookDialogCallback, null);
    }

    private void InitializeCallback()
    {
        Debug.Log("Initialized");
    }

    private void FacebookDialogCallback(bool isGameShown)
    {
        if (isGameShown)
        {
            Debug.Log("Game is shown");
        }
        else
        {
            Debug.Log("Game is hidden");
        }
    }

    private void _TryLogin()
    {
        // Even a logged-in player goes through the permissions read, so the basic_info grant is
        // confirmed before publishing.
        if (FB.IsLoggedIn)
        {
            FB.API("/me/permissions", Facebook.HttpMethod.GET, PermissionsCheckCallback, null);
        }
        else
        {
			FB.Login("basic_info", LoginCallback);
			
        }
    }

    /// <summary>
    /// A login error opens the mobile site in a browser instead of retrying. Any other answer
    /// re-reads permissions once; a check that fails after this login does not log in again.
    /// </summary>
    private void LoginCallback(FBResult result)
    {
        m_isLoginTried = true;
        if (!string.IsNullOrEmpty(result.Error))
        {
            // error
            Application.OpenURL("http://www.facebook.com/mobile/");
        }
        else
        {
            // Reads permissions with the new session. Because the flag is now set, a failed check
            // ends the flow instead of logging in again.
            FB.API("/me/permissions", Facebook.HttpMethod.GET, PermissionsCheckCallback, null);
        }
    }

    /// <summary>
    /// Reads the first entry of the permissions response. Any missing piece sends the player back
    /// through login, once for each post.
    /// </summary>
    private void PermissionsCheckCallback(FBResult result)
    {
        // Expects an object whose "data" field is a list. For example, {"data":[{"basic_info":1}]}
        // gives the entry {basic_info:1}. MiniJSON parses the 1 as an integer whose ToString is
        // "1", so it passes the check at the end.
        var dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
        if (dict == null)
        {
			// Each failure branch retries login only while no login has returned during this post.
			if (!m_isLoginTried) FB.Login("basic_info", LoginCallback);
            Debug.Log("result.Text is null");
            return;
        }

        System.Object data = null;
        dict.TryGetValue("data", out data);
        var datas = data as List<System.Object>;
        if (datas == null || datas.Count == 0)
        {
			if (!m_isLoginTried) FB.Login("basic_info", LoginCallback);
            return;
        }

        var permission = datas[0] as Dictionary<string, System.Object>;
        if (permission == null)
        {
			if (!m_isLoginTried) FB.Login("basic_info", LoginCallback);
            Debug.Log("Permissions are null");
            return;
        }

        System.Object value = null;
        permission.TryGetValue("basic_info", out value);
        if (value == null)
        {
			if (!m_isLoginTried) FB.Login("basic_info", LoginCallback);
            Debug.Log("basic_info not found");
            return;
        }

        // Any other value ends the flow with no post and no log.
        if (value.ToString() == "1")
        {
            _PublishPost();
        }
    }

    private void _PublishPost()
    {
        // Every FBParam field is passed, including the ones it leaves as empty strings.
        FB.Feed(
            toId: m_param.UserId,
            link: m_param.Link,
            linkName: m_param.LinkName,
            linkCaption: m_param.LinkCaption,
            linkDescription: m_param.LinkDescription,
            picture: m_param.PicUrl,
            mediaSource: m_param.MediaSource,
            actionName: m_param.ActionName,
            actionLink: m_param.ActionLink,
            reference: m_param.Reference,
            properties: null,
            callback: PublishCallback);
    }

    /// <summary>
    /// An error text, or a response containing "cancelled", returns early. No further step follows
    /// in either case.
    /// </summary>
    void PublishCallback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            // error
            return;
        }

        if (result.Text.Contains("cancelled"))
        {
            // cancelled
            return;
        }
    }
}
