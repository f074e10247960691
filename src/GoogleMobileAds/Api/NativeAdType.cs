namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates the different types of native ad formats.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom native template ad.
        /// </summary>
        CustomTemplate
    }
}
