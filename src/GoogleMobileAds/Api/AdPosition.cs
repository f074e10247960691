namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The enumeration names are passed to the AdView constructor to set the position of the ad view
    /// within your game view.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Position an ad at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Position an ad at the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Position an ad at the top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Position an ad at the top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Position an ad at the bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Position an ad at the bottom right of the screen.
        /// </summary>
        BottomRight
    }
}
