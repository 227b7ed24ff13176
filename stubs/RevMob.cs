// Stand-in for the RevMob ad SDK: an ad service is not rebuilt here. It shows no ad; each call prints one
// line ("ad: ...") so that a run shows what the game asked for, and the session starts at once.
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener
{
    void SessionIsStarted();
    void SessionNotStarted(string message);
    void AdDidReceive(string revMobAdType);
    void AdDidFail(string revMobAdType);
    void AdDisplayed(string revMobAdType);
    void UserClickedInTheAd(string revMobAdType);
    void UserClosedTheAd(string revMobAdType);
    void InstallDidReceive(string message);
    void InstallDidFail(string message);
    void EulaIsShown();
    void EulaAccepted();
    void EulaRejected();
}

public class RevMob
{
    public enum Position { BOTTOM }

    /// <summary>Starts the session and reports it, as the SDK does, to the listener object of that name.</summary>
    public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
    {
        Debug.Log("ad: session started");
        GameObject.Find(gameObjectName)?.SendMessage("SessionIsStarted");
        return new RevMob();
    }

    public RevMobFullscreen CreateFullscreen() => new RevMobFullscreen();
    public void ShowFullscreen() => Debug.Log("ad: fullscreen shown");
    public RevMobBanner CreateBanner(Position position) => new RevMobBanner();
    public RevMobBanner CreateBanner(Position position, int x, int y, int width, int height) => new RevMobBanner();
}

public class RevMobFullscreen
{
    public RevMobFullscreen() { Debug.Log("ad: fullscreen created"); }
    public void Show() => Debug.Log("ad: fullscreen shown");
    public void Hide() => Debug.Log("ad: fullscreen hidden");
    public void Release() => Debug.Log("ad: fullscreen released");
}

public class RevMobBanner
{
    public RevMobBanner() { Debug.Log("ad: banner created"); }
    public void Show() => Debug.Log("ad: banner shown");
    public void Hide() => Debug.Log("ad: banner hidden");
    public void Release() => Debug.Log("ad: banner released");
}
