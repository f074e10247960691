// Stand-in for the AdMob SDK (GoogleMobileAds.Api): a plain ad network with no server. A load
// answers on the next frame, loaded, or failed while AdRequest.NoFill says the network has no ad.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        /// <summary>The run's switch: while set, every AdMob load fails.</summary>
        public static bool NoFill;

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }

        internal static void Answer(string what, Action loaded, Action failed)
        {
            Engine.Later(() =>
            {
                Engine.Print("ad " + what + (NoFill ? " failed: no fill" : " loaded"));
                (NoFill ? failed : loaded)();
            });
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public bool Loaded { get; private set; }
        public bool Shown { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            AdRequest.Answer("AdMob banner", () =>
            {
                Loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, () => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no fill" }));
        }

        public void Show()
        {
            Shown = true;
            Engine.Print("ad AdMob banner shown");
        }

        public void Hide()
        {
            Shown = false;
            Engine.Print("ad AdMob banner hidden");
        }

        public void Destroy()
        {
            Shown = false;
            Engine.Print("ad AdMob banner destroyed");
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>A loaded ad is shown once; Show before the next load shows nothing.</summary>
        private bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            AdRequest.Answer("AdMob interstitial", () =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, () => { });
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Print("ad AdMob interstitial shown");
        }
    }
}
