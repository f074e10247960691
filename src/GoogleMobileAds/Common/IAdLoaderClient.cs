using GoogleMobileAds.Api;

using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for Ad loader functions, shared across AdLoader and NativeExpressBannerView.
    /// </summary>
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Occurs when an <see cref="GoogleMobileAds.Api.AdLoader"/> fails to load an ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Occurs when an <see cref="GoogleMobileAds.Api.AdLoader"/> encounters a Custom Native Template ad..
        /// </summary>
        event EventHandler<CustomNativeEventArgs> onCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Requests a new ad from the <see cref="GoogleMobileAds.Api.AdLoader"/>.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);
    }
}
