namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Default in app purchase processor.
    /// Implement this processor to handle what happens when a user makes a purchase within the app
    /// if they are directed via a TagForChildDirectedTreatment. This may include adding items or 
    /// currency to in-game inventory or unlocking content.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Callback fired when the user completes a purchase from within the app.
        /// Determine what the purchase entitles the user to, such as in-app content or currency.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Callback fired when an in-app purchase has been processed to determine if it is
        /// valid.
        ///
        /// For android, return true if the public key exists in the app's public key.
        /// For iOS, you can determine validity as you see fit.
        /// </summary>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets a value that is the Android public key for the app.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
