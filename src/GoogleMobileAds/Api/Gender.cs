namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender contains the supported values for gender in the AdRequest class.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Designates male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Designates female gender.
        /// </summary>
        Female
    }
}
