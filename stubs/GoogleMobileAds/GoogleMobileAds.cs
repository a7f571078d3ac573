// Plain stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a banner that draws nothing, raises AdLoaded on LoadAd
// and records its calls in BannerView.Calls.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		// The full-width banner.
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		// Every call that reached a banner, e.g. "New <adUnitId> Bottom", "LoadAd", "Show", "Hide", "Destroy".
		public static readonly List<string> Calls = new List<string>();

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			AdUnitId = adUnitId;
			Position = position;
			Calls.Add("New " + adUnitId + " " + position);
		}

		public string AdUnitId { get; private set; }
		public AdPosition Position { get; private set; }
		public bool Visible { get; private set; }

		public event EventHandler<EventArgs> AdLoaded;

		public void LoadAd(AdRequest request)
		{
			Calls.Add("LoadAd");
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public void Show() { Visible = true; Calls.Add("Show"); }
		public void Hide() { Visible = false; Calls.Add("Hide"); }
		public void Destroy() { Visible = false; Calls.Add("Destroy"); }
	}
}
