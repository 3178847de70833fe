// Stand-in for GoogleMobileAds.Api (BannerView, AdSize, AdPosition, AdRequest): showing and hiding the banner print event lines.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom = 1 }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd(AdRequest request) { }
		public void Show() { Engine.Event("banner shown"); }
		public void Hide() { Engine.Event("banner hidden"); }
	}
}
