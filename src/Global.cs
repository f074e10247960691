/*
 * Static tuning tables and shared runtime state. Because they are static they outlive scene loads,
 * which lets Ads reuse one BannerView and one interstitial across scenes.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class Global {
    /// <summary>
    /// ValriroUtil treats an object as on the field only when its x lies strictly inside minus to
    /// plus this value.
    /// </summary>
    public static float limitRange = 6.5f;
    public static float skillSpeed = 170;

    public static int map;
    public static float[] posY = { 0.18f, 1.71f, 0.18f, -1.41f, -2.94f, -4.47f };
    public static bool isMagnet;
    public static int totalPrice;
    /// <summary>
    /// towerPrice and towerWating both hold 29 entries indexed the same way, and towerPrice[0] is
    /// 0.
    /// </summary>
    public static int[] towerPrice = { 0, 20, 40, 90, 30, 110, 75, 75, 80, 110, 110, 180, 50, 30, 50, 170, 5, 30, 30, 40, 10, 35, 20, 45, 15, 30, 10, 50, 25 };
    public static int[] towerWating = { 0, 8, 8, 30, 8, 8, 8, 8, 30, 8, 50, 50, 8, 8, 8, 50, 8, 30, 30, 8, 8, 50, 30, 50, 50, 50, 30, 50, 30 };
    /// <summary>
    /// Five entries with index 0 at zero.
    /// </summary>
    public static int[] skillPrice = { 0, 10, 10, 15, 20 };
    public static int totalCoin;
    public static bool isGameOver;
    public static Vector2 CamPos;
    public static bool isPause;

    public static int[] initEnemy;
    public static int newTower;

    /// <summary>
    /// enemyHealth and enemySpeed are indexed by enemy type and hold 15 entries each. Index 0 is
    /// unused.
    /// </summary>
    public static int[] enemyHealth = { 0, 15, 45, 45, 90, 60, 120, 45, 45, 45, 15, 150, 30, 180, 700 };
    public static float[] enemySpeed = { 0, 0.015f, 0.015f, 0.025f, 0.015f, 0.03f, 0.015f, 0.015f, 0.015f, 0.015f, 0.015f, 0.025f, 0.015f, 0.015f, 0.0125f };

    public static int statePlayer = 0;
    public static bool isSurvival;
    public static int survivalMode;
    /// <summary>
    /// Ads writes 0 for no AdMob result yet, 1 after an AdMob load, and 2 once banners have moved
    /// to Audience Network.
    /// </summary>
    public static int stateBannerAds = 0;

    public static BannerView bannerView;
    public static InterstitialAd interstitial;
    /// <summary>
    /// Ads sets this to true when an interstitial loads and never resets it.
    /// </summary>
    public static bool isFullLoaded = false;
}
