// Stand-in for Unity's UI, Unity Ads and Unity Analytics, which are not rebuilt here: the UI parts
// keep plain state; the ad and analytics services print what they are asked, and the ads play
// nothing and report the ad finished.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show() { Debug.Log("[ads] interstitial ad shown"); }
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[ads] " + placementId + " shown to the end");
            options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) { Debug.Log("[analytics] " + customEventName); }
    }
}
