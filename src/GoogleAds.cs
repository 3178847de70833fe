/*
 * Activate creates a standard-size banner at the bottom of the screen and requests an ad for it;
 * nothing is shown before Activate is called.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAds : MonoBehaviour
{

	public BannerView bannerView;
	string adId;
	AdSize adSize;

	public void Activate()
	{
		adId = "YOUR_AD_UNIT_ID";
		adSize = AdSize.Banner;

		bannerView = new BannerView(adId, adSize, AdPosition.Bottom);

		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

}
