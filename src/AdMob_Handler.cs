/*
 * Loads and shows the game's ads by scene. Build indexes 0 and 1 get a bottom smart banner, and
 * whether it loads or fails, the loading screen is hidden. Later scenes preload two interstitials
 * instead. Other scripts never call in directly: they set the static ShowGameOverAd or
 * ShowContinueVideoAd flags, and Update acts on each flag and clears it the next frame. When a
 * continue ad closes, or none can be shown, HandleVideoClosed sets
 * FirstLevelController.ChangeRefFruit, so play resumes unless the game is over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class AdMob_Handler : MonoBehaviour {

	BannerView StartSreenBanner;
	InterstitialAd GameOverInterstitial;
	InterstitialAd ContinueVideoInterstitial;

	/// <summary>
	/// GameOverOps sets this two seconds after a final game over, and Update clears it after one
	/// attempt, so the ad is tried once for each time the flag is set.
	/// </summary>
	public static bool ShowGameOverAd = false;
	public static bool ShowContinueVideoAd;

	string StartScreenBottomAd_ID = "YOUR_BANNER_AD_UNIT_ID";
	string GameOverInterstitial_ID = "YOUR_GAME_OVER_INTERSTITIAL_AD_UNIT_ID";
	string ContinueVideoInterstitial_ID = "YOUR_CONTINUE_VIDEO_AD_UNIT_ID";
	public GameObject LoadingScreen;

	void Start()
	{
	   if (SceneManager.GetActiveScene().buildIndex == 0 || SceneManager.GetActiveScene().buildIndex == 1)
		{
			Debug.Log("Start Banner Requested = " + Time.time);
			RequestBanner();
		}
		else if (SceneManager.GetActiveScene().buildIndex > 1)
		{
		    ReqGameOverInterstitial();
			ReqContinueVideo();
		}
	}

	void Update () {
		 
		 if (ShowGameOverAd)
		 {
			 CheckAndShowGameOverInterstitial();
			 ShowGameOverAd = false;
		 }
		 if (ShowContinueVideoAd)
		 {
			showVideo();
		    ShowContinueVideoAd = false;
		 }
	}

	void RequestBanner()
	{
		// Create a smart banner at the bottom of the screen.
		StartSreenBanner = new BannerView(StartScreenBottomAd_ID, AdSize.SmartBanner,AdPosition.Bottom);

		// Load a banner ad.
		AdRequest request = new AdRequest.Builder().Build();
		StartSreenBanner.LoadAd(request);

		// Both outcomes hide the loading screen, so it goes away whether or not a banner arrives.
		StartSreenBanner.AdLoaded += HandleAdLoaded;
        StartSreenBanner.AdFailedToLoad += HandleAdFailedToLoad;
	}

	void HandleAdLoaded(object sender, System.EventArgs args)
	{
		LoadingScreen.SetActive(false);
	}

	void HandleAdFailedToLoad(object sender, System.EventArgs args)
	{
		LoadingScreen.SetActive(false);
	}
	/////----------------------------------------GameOver Ad------------------------
	void ReqGameOverInterstitial()
	{
		GameOverInterstitial = new InterstitialAd(GameOverInterstitial_ID);
		AdRequest request = new AdRequest.Builder().Build();
		GameOverInterstitial.LoadAd(request);
		GameOverInterstitial.AdClosed += HandleVideoClosed;
	}

    void CheckAndShowGameOverInterstitial()
	{
		// The game over interstitial is shown only in scenes with a build index above 6. If it has
		// not finished loading, nothing is shown and the attempt is not repeated.
		if (SceneManager.GetActiveScene().buildIndex > 6)
		{
			if (GameOverInterstitial.IsLoaded())
			{
				GameOverInterstitial.Show();
			}
		}
	}
	/////----------------------------------------Continue Video Ad------------------------
	void ReqContinueVideo()
	{
		ContinueVideoInterstitial = new InterstitialAd(ContinueVideoInterstitial_ID);
		AdRequest request = new AdRequest.Builder().Build();
		ContinueVideoInterstitial.LoadAd(request);
		ContinueVideoInterstitial.AdClosing += HandleVideoClosed;
	}

	void showVideo()
	{
		// Falls back in order: the continue ad if it is loaded, after which a fresh one is
		// requested; else the game over interstitial if it is loaded and the game is not over;
		// else HandleVideoClosed runs at once so the continue still goes ahead.
		if (ContinueVideoInterstitial.IsLoaded())
		{
			ContinueVideoInterstitial.Show();
			ReqContinueVideo();
		}
		else if (!ContinueVideoInterstitial.IsLoaded() && GameOverInterstitial.IsLoaded() && !GameOverOps.isGameOver)
		{
			GameOverInterstitial.Show();
			ReqGameOverInterstitial();
		}
		else
		{
			HandleVideoClosed(this, System.EventArgs.Empty);	// No ad to show, so play goes on at once
		}
	}

	void HandleVideoClosed(object sender, System.EventArgs args)
	{
		if (!GameOverOps.isGameOver)
		{
			FirstLevelController.ChangeRefFruit = true;
		}
	}

	void OnDestroy()
    {
        // Destroy the banner, since the next scene 0 or 1 makes a new one
		if (SceneManager.GetActiveScene().buildIndex == 0 || SceneManager.GetActiveScene().buildIndex == 1)
		{
			StartSreenBanner.Destroy();
		}
	    else if (SceneManager.GetActiveScene().buildIndex > 1)
		{
		   GameOverInterstitial.Destroy();
		   ContinueVideoInterstitial.Destroy();
		}
        
    }
}
