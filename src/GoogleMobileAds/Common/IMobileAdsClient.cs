/*
 * Declares app-wide ad setup: initialization by app id, application volume and mute, and pausing
 * on iOS background.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface of IMobileAdsClient.
    public interface IMobileAdsClient
    {

        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
