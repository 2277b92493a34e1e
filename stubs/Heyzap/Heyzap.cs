// Stand-in for the Heyzap ad SDK. Once started, Fetch makes an ad of that kind available; Show hands
// the listener "show" and then "hide" (a rewarded video "incentivized_result_complete" before "hide")
// on later frames, never inside Show; showing with no ad available hands it "failed". An ad is not
// shown but written out.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static bool started;

        /// <summary>
        /// Only marks the SDK started; the publisher ID and options are ignored, while the real SDK
        /// starts its service with them.
        /// </summary>
        public static void Start(string publisherId, int options) { started = true; }

        public static void ShowMediationTestSuite() { Console.WriteLine("Heyzap mediation test suite"); }
    }

    /// <summary>One kind of full-screen ad: its availability and its listener.</summary>
    internal sealed class AdKind
    {
        internal bool available;
        internal Action<string, string> listener;

        /// <summary>
        /// An ad becomes available at once when started, whereas a real Heyzap fetch loads over the
        /// network and completes later.
        /// </summary>
        internal void Fetch() { available |= HeyzapAds.started; }

        internal void Show(string tag, params string[] states)
        {
            if (!available)
            {
                Host.Later(() => Tell("failed", tag));
                return;
            }
            Host.Later(() =>
            {
                Console.WriteLine("Heyzap ad shown: " + tag);
                Tell("show", tag);
                Host.Later(() =>
                {
                    foreach (string state in states)
                        Tell(state, tag);
                });
            });
        }

        void Tell(string state, string tag)
        {
            if (listener != null)
                listener(state, tag);
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static readonly AdKind kind = new AdKind();

        public static void Fetch() { kind.Fetch(); }
        public static bool IsAvailable() { return kind.available; }
        public static void Show() { kind.Show("default", "hide"); }
        public static void SetDisplayListener(AdDisplayListener listener) { kind.listener = (s, t) => listener(s, t); }
    }

    public static class HZVideoAd
    {
        static readonly AdKind kind = new AdKind();

        public static void Fetch() { kind.Fetch(); }
        public static bool IsAvailable() { return kind.available; }
        public static void Show() { kind.Show("default", "hide"); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static readonly AdKind kind = new AdKind();

        public static void Fetch() { kind.Fetch(); }
        public static bool IsAvailable() { return kind.available; }
        public static void Show() { ShowWithOptions(new HZIncentivizedShowOptions()); }
        public static void ShowWithOptions(HZIncentivizedShowOptions options) { kind.Show(options.Tag, "incentivized_result_complete", "hide"); }
        public static void SetDisplayListener(AdDisplayListener listener) { kind.listener = (s, t) => listener(s, t); }
    }

    public sealed class HZIncentivizedShowOptions
    {
        public string Tag = "default";
    }

    public sealed class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        static string shownAt;

        /// <summary>
        /// Only records the position; no banner is displayed, unlike the real call.
        /// </summary>
        public static void ShowWithOptions(HZBannerShowOptions options) { shownAt = options.Position; }
        public static void Hide() { shownAt = null; }
        public static void Destroy() { shownAt = null; }
    }
}
