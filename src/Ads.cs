/*
 * Shows and hides one shared bottom banner, and loads an interstitial every few calls, showing it
 * once loaded. All state is static, and showBanner copies the android unit ids into the active ids
 * that showFullScreen then reads.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads
{

	public static string adUnitId1 = "ca-app-pub-0000000000000000/0000000001";
	public static string adUnitId2 = "ca-app-pub-0000000000000000/0000000002";

	public static string android_ads1 = "ca-app-pub-0000000000000000/0000000003";
	public static string android_ads2 = "ca-app-pub-0000000000000000/0000000004";

	public static string ios_ads1 = "ca-app-pub-0000000000000000/0000000005";
	public static string ios_ads2 = "ca-app-pub-0000000000000000/0000000006";

	public static string wf_ads1 = "ca-app-pub-0000000000000000/0000000007";
	public static string wf_ads2 = "ca-app-pub-0000000000000000/0000000008";

	public static BannerView bannerView;
	private static InterstitialAd interstitial;

	public static void showBanner()
	{
		adUnitId1 = android_ads1;
		adUnitId2 = android_ads2;

		// The banner is created and loaded only once; later calls just show the existing one.
		if (bannerView == null) 
		{
			bannerView = new BannerView(adUnitId1, AdSize.Banner, AdPosition.Bottom);
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd(request);
		}

		if (bannerView != null) 
		{
			bannerView.Show();
		}
	}

	public static void hideBanner()
	{
		if (bannerView != null) {
			bannerView.Hide();
		}
	}

	public static void showFullScreen(int size)
	{
		// The call count persists under "Ads". With size 3, calls store 1 and 2, then the third
		// resets to 0 and loads an ad.
		int count = PlayerPrefs.GetInt("Ads");
		count++;

		if(count>=size)
		{
			count = 0;
			// The previous interstitial is destroyed before its replacement is created.
			if(interstitial != null)
			{
				interstitial.Destroy();
			}
			interstitial = new InterstitialAd(adUnitId2);
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd(request);
			interstitial.AdLoaded += HandleAdLoaded;
		}

		PlayerPrefs.SetInt("Ads",count);
	}

	public static void HandleAdLoaded(object sender, EventArgs args)
	{
		interstitial.Show();
	}
}
