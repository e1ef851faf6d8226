using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface of ICustomNativeTemplateClient.
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template Id of the custom native ad.
        /// </summary>
        /// <returns>The template identifier.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets the bytes for asset with the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the available asset names for the ad.
        /// </summary>
        /// <returns>The available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the text for the specified key.
        /// </summary>
        /// <returns>The text corresponding to the key.</returns>
        /// <param name="key">Key.</param>
        string GetText(string key);

        /// <summary>
        /// Performs a click action for a particular asset. The asset name, should correspond to one of
        /// the assets listed in GetAvailableAssetNames.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression.
        /// </summary>
        void RecordImpression();
    }
}
