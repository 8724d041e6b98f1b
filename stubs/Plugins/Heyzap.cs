// Stand-in for the Heyzap ads SDK (an ad service), plain: a fetch makes an ad available, showing
// an available ad tells the display listener "show" then "hide" and uses the ad up.
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        // false stands for a network with no ad to give: fetches then bring nothing.
        public static bool fill = true;
        public static void start(string publisherId, int options) => Debug.Log("Heyzap started for " + publisherId);
        public static void ShowMediationTestSuite() => Debug.Log("Heyzap mediation test suite");
    }

    public class HZShowOptions
    {
        public string Tag = "default";
    }

    // One kind of ad: the tags fetched and not yet shown, and the listener told of each showing.
    internal class HZAds
    {
        readonly HashSet<string> available = new HashSet<string>();
        System.Action<string, string> listener;

        internal void Fetch(string tag) { if (HeyzapAds.fill) available.Add(tag); }
        internal bool IsAvailable(string tag) => available.Contains(tag);
        internal void SetDisplayListener(System.Action<string, string> l) => listener = l;
        internal void Show(string tag)
        {
            if (!available.Remove(tag)) return;
            Debug.Log("Heyzap shows the " + tag + " ad");
            listener?.Invoke("show", tag);
            listener?.Invoke("hide", tag);
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static readonly HZAds ads = new HZAds();
        public static void Fetch() => ads.Fetch("default");
        public static void Fetch(string tag) => ads.Fetch(tag);
        public static bool IsAvailable() => ads.IsAvailable("default");
        public static void Show() => ads.Show("default");
        public static void ShowWithOptions(HZShowOptions options) => ads.Show(options.Tag);
        public static void SetDisplayListener(AdDisplayListener listener) => ads.SetDisplayListener((s, t) => listener(s, t));
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static readonly HZAds ads = new HZAds();
        public static void Fetch() => ads.Fetch("default");
        public static bool IsAvailable() => ads.IsAvailable("default");
        public static void Show() => ads.Show("default");
        public static void SetDisplayListener(AdDisplayListener listener) => ads.SetDisplayListener((s, t) => listener(s, t));
    }
}
