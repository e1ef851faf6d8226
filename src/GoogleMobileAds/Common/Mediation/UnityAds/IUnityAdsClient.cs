using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.UnityAds;

namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    /// <summary>
    /// Bridge for Unity Ads mediation settings; it carries only the consent switch.
    /// </summary>
    public interface IUnityAdsClient
    {
        #region Unity ads methods

        /// <summary>
        ///  set the user's consent to Google's personalized ads delivery system.
        /// </summary>
        /// <param name="consent"> did a user really set consent or not </param>
        void SetGDPRConsentMetaData(bool consent);

        #endregion
    }
}
