using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface of IAdLoaderClient.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Because LoadAd returns nothing, its outcome is reported only through these two events.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Starts a request to load an ad.
        /// </summary>
        /// <param name="request">Ad request.</param>
        void LoadAd(AdRequest request);
    }
}
