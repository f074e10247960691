using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for CustomNativeTemplateAd object that is created when custom native template ad is loaded.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns template id
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns image based on the asset name passed in.
        /// </summary>
        /// <param name="key">asset name</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns all the available assets with their names
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns text based on the asset name passed in.
        /// </summary>
        /// <param name="key">asset name</param>
        string GetText(string key);

        /// <summary>
        /// Handles ad click event
        /// </summary>
        /// <param name="assetName">asset name</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Handles ad impression event
        /// </summary>
        void RecordImpression();
    }
}
