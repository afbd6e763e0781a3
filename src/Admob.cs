/*
 * Start makes a bottom banner for adUnitId, logs any load failure and requests an ad; the Hide,
 * Show and Destroy calls act on that one banner, so they need Start to have run.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class Admob : MonoBehaviour {

	public string adUnitId = "";
	BannerView bannerView;

	void Start () {
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.LoadAd(new AdRequest.Builder().Build());
	}

	void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
		Debug.Log("HandleAdFailedToLoad: " + args.Message);
	}

	public void Hide_BannerView () {
		bannerView.Hide();
	}

	public void Show_BannerView () {
		bannerView.Show();
	}

	public void Destroy_BannerView () {
		bannerView.Destroy();
	}
}
