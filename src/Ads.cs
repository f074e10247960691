/*
 * Shows a bottom banner through AdMob and switches to Audience Network after an AdMob failure, and
 * loads an interstitial every few calls. Global.stateBannerAds keeps the banner state across scene
 * loads. It is 0 before any AdMob result, 1 after a load, and 2 after the first failure, which
 * sends later banners straight to showFAN. isHide holds the latest show or hide request, so late
 * load callbacks hide the banner again. The AdsOff button is shown only while a banner is pending.
 */
using System;
using AudienceNetwork;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Ads : MonoBehaviour {

	private bool isHide;
    public static Ads Instance { get; private set; }
	private AdView fanBanner;

	private string bannerUnitId = "ADMOB_BANNER_UNIT_ID_IOS";
    private string interstitialUnitId = "ADMOB_INTERSTITIAL_UNIT_ID";

	private string androidBannerUnitId = "ADMOB_BANNER_UNIT_ID_ANDROID";
	private string androidInterstitialUnitId = "ADMOB_INTERSTITIAL_UNIT_ID";
    private GameObject adsOff;
	/// <summary>
	/// Instance is reassigned on every Awake. An active object named AdsOff with a Button must
	/// exist here, since the Find result is used without a null check.
	/// </summary>
	void Awake() {
		isHide = false;
        Instance = this;
        adsOff = GameObject.Find("AdsOff");
        adsOff.GetComponent<Button>().onClick.AddListener(delegate () {
            clickAds();
        });
    }

    public void clickAds(){
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }

    public void showAdsOff() {
        if (adsOff != null) {
            adsOff.SetActive(true);
        }
    }

    public void hideAdsOff() {
        if (adsOff != null) {
            adsOff.SetActive(false);
        }
    }

	public void showBanner() {
		isHide = false;
        showAdsOff();
		showAdmob();
	}

	private void showAdmob() {
		bannerUnitId = androidBannerUnitId;
		if (Global.stateBannerAds != 2) {
			if (Global.bannerView == null) {
				Global.bannerView = new BannerView(bannerUnitId, GoogleMobileAds.Api.AdSize.SmartBanner, AdPosition.Bottom);
                AdRequest request = new AdRequest.Builder().Build();
				Global.bannerView.LoadAd(request);
			} else {
				// Removing the handlers before adding them again keeps a reused BannerView from
				// running each handler twice per event.
				Global.bannerView.OnAdLoaded -= HandleBannerLoaded;
				Global.bannerView.OnAdFailedToLoad -= HandleBannerFailedLoaded;
			}
			Global.bannerView.OnAdLoaded += HandleBannerLoaded;
			Global.bannerView.OnAdFailedToLoad += HandleBannerFailedLoaded;
			Global.bannerView.Show();
            // State 1 means an earlier load succeeded, so no new load event may come to hide
            // AdsOff.
            if (Global.stateBannerAds == 1)
            {
                hideAdsOff();
            }
		} else {
			showFAN();
		}
	}

	private void showFAN() {
		if (fanBanner != null) {
            fanBanner.Dispose();
		}
		fanBanner = new AdView(
			"FAN_BANNER_PLACEMENT_ID",
			AudienceNetwork.AdSize.BANNER_HEIGHT_50);
		fanBanner.Register(gameObject);
		fanBanner.AdViewDidLoad = delegate() {
			Debug.Log("Ad view loaded.");
            if(isHide){
                hideBanner();
            }else{
                hideAdsOff();
                fanBanner.Show(AudienceNetwork.Utility.AdUtility.height() - 50);
            }
		};
		fanBanner.AdViewDidFailWithError = delegate(string error) {
			Debug.Log("Ad view failed to load with error: " + error);
            if (isHide)
            {
                hideBanner();
            }
		};
		fanBanner.LoadAd();
	}

	void OnDestroy() {
		if (fanBanner != null) {
            fanBanner.Dispose();
		}
	}

	/// <summary>
	/// The AdMob banner is only hidden and kept in Global for showAdmob to reuse, while the
	/// Audience Network view is disposed and rebuilt by the next showFAN.
	/// </summary>
	public void hideBanner() {
		isHide = true;
        hideAdsOff();
        if (Global.bannerView != null) {
			Global.bannerView.Hide();
		}
		if (fanBanner != null) {
            fanBanner.Dispose();
		}
	}

    /// <summary>
    /// The PlayerPrefs counter persists across sessions. With size 3 the stored value goes 0, 1, 2,
    /// and the third call reaches 3, resets to 0 and starts a load. A size of 1 or less loads on
    /// every call, and HandleAdLoaded shows the ad.
    /// </summary>
    public void showFullScreen(int size) {
        interstitialUnitId = androidInterstitialUnitId;
        int r = PlayerPrefs.GetInt("Ads");
        r++;
        if (r >= size) {
            r = 0;
            if (Global.interstitial == null) {
                Global.interstitial = new InterstitialAd(interstitialUnitId);
            } else {
                Global.interstitial.OnAdLoaded -= HandleAdLoaded;
            }
            Global.interstitial.OnAdLoaded += HandleAdLoaded;
            AdRequest request = new AdRequest.Builder().Build();
            Global.interstitial.LoadAd(request);
        }
        PlayerPrefs.SetInt("Ads", r);

    }

    void HandleAdLoaded(object sender, EventArgs args)
    {
        Global.isFullLoaded = true;
        Global.interstitial.Show();
    }

	/// <summary>
	/// Only a failure while the state is still 0 switches networks, and state 2 keeps showAdmob
	/// from building a new BannerView.
	/// </summary>
	private void HandleBannerFailedLoaded(object sender, EventArgs args) {
		if (Global.stateBannerAds == 0) {
			Global.bannerView.Destroy();
			Global.bannerView = null;
			Global.stateBannerAds = 2;
			showFAN();
		}
	}

	private void HandleBannerLoaded(object sender, EventArgs args) {
		Global.stateBannerAds = 1;
        if(isHide){
            hideBanner();
        }else{
            hideAdsOff();
        }
	}

}
