namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An interface for in app purchases.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Completes the purchase in the store.
        /// </summary>
        void FinishPurchase();

        string ProductId { get; }
    }
}
