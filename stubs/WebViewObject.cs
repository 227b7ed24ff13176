// Stand-in for WebViewObject, the device's web view used for sharing: a browser is not rebuilt here.
// Nothing in the game opens one, so IsInweb stays false unless a caller sets it.
using UnityEngine;

public class WebViewObject
{
    /// <summary>True while a web view is open.</summary>
    public static bool IsInweb;

    public static void DestroyAndRelease()
    {
        if (IsInweb) Debug.Log("web view closed");
        IsInweb = false;
    }
}
