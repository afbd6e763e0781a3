// Stand-in for Google Mobile Ads: BannerView; no ad is ever served, so every load fails with a message.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public string AdUnitId { get; private set; }
		public bool IsShown { get; private set; } = true;
		public bool IsDestroyed { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			AdUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Host.NextFrame(() =>
			{
				if (!IsDestroyed && AdFailedToLoad != null)
					AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill: no ad to show for " + AdUnitId });
			});
		}

		public void Show() { IsShown = true; }
		public void Hide() { IsShown = false; }
		public void Destroy() { IsDestroyed = true; IsShown = false; }
	}
}
