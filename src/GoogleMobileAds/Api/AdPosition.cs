namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Types of locations for banner and native ads to be displayed on the screen in
    /// a standard form factor.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Display an ad at the top of the screen, horizontally centered.
        /// </summary>
        Top,

        /// <summary>
        /// Display an ad at the bottom of the screen, horizontally centered.
        /// </summary>
        Bottom,

        /// <summary>
        /// Display an ad in the upper left corner of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Display an ad in the upper right corner of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Display an ad in the lower left corner of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Display an ad in the lower right corner of the screen.
        /// </summary>
        BottomRight
    }
}
