namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This client posts events to the specified ad listener.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Each method raises the matching ad event on the listener.
        /// </summary>
        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
