namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines an in app purchase when using the server to server purchase verification. This is
    /// returned by the callback defined in the ICustomInAppPurchaseProcessor.        
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets a value that uniquely identifies the in app purchase's product id, which identifies
        /// which item in app store that was clicked.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution type on the ICustomInAppPurchase object.
        /// </summary>
        /// <param name="resolution">Resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
