namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Implement this interface if you need to control what happens when a user makes a purchase 
    /// within the app if they are directed via a TagForChildDirected or TagForUnderAgeConsent. 
    /// This may include adding items or currency to in-game inventory or unlocking content.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Callback fired when the user clicks the Buy button in the ad. The 
        /// custom in-app purchase processor decides what is returned to the ad after finishing or
        /// cancelling the purchase.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
