// Stand-in for the mobile ads plugin: no ad network is reached. An ad loads when the host says the
// internet is reachable and fails to load when it is not; its events come on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class Ad
    {
        protected readonly string id;
        protected bool loaded;
        public event EventHandler<EventArgs> AdLoaded, AdFailedToLoad;

        protected Ad(string id) { this.id = id; }

        public void LoadAd(AdRequest request)
        {
            loaded = Application.internetReachability != NetworkReachability.NotReachable;
            Debug.Log((loaded ? "Ad loaded: " : "Ad failed to load: ") + id);
            EngineHost.Later(() => (loaded ? AdLoaded : AdFailedToLoad)?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("Ad destroyed: " + id);
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { }
    }

    public class InterstitialAd : Ad
    {
        public event EventHandler<EventArgs> AdClosing, AdClosed;

        public InterstitialAd(string adUnitId) : base(adUnitId) { }

        public bool IsLoaded() => loaded;

        /// <summary>The viewer closes the ad on the next frame; a shown ad is no longer loaded.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ad shown: " + id);
            EngineHost.Later(() =>
            {
                AdClosing?.Invoke(this, EventArgs.Empty);
                AdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
