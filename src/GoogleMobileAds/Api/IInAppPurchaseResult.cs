namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines a in app purchase result. This is returned by the callback defined in the
    /// IInAppPurchaseProcessor.        
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets a value that uniquely identifies the in app purchase's product id.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Complete and acknowledge the transaction.
        /// </summary>
        void FinishPurchase();
    }
}
