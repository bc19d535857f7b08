using UnityEngine;

/// <summary>
/// A banner ad of one platform. AdManager creates it, shows and hides it, calls Request every
/// frame and disposes it.
/// </summary>
public abstract class AdBase
{
    public AdBase()
    {
    }

    public abstract void Initialize();

    /// <summary>
    /// Requests and shows the banner.
    /// </summary>
    public abstract void Generate();

    /// <summary>
    /// Called once per frame; refreshes the banner when it is due.
    /// </summary>
    public abstract void Request();

    public abstract void Hide();

    public abstract void Dispose();

    public abstract bool IsVisible();
}
