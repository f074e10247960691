namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumumerates the purchase resolution types. This is independent of what the ICustomInAppPurchase object has
    /// recorded in it.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Indicates the purchase failed.
        /// </summary>
        Failure,

        /// <summary>
        /// Indicates the user has made the purchase.
        /// </summary>
        Success,

        /// <summary>
        /// Indicates the user has cancelled their purchase.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Indicates the product wasn't valid.
        /// </summary>
        InvalidProduct
    }
}
