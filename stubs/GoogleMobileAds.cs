// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api). No network and no ads: a banner
// only keeps whether it shows, and a shown interstitial is closed at once.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api {
	public enum AdPosition { Top }

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView {
		public static readonly List<BannerView> made = new List<BannerView>();
		public bool showing;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { made.Add(this); }
		public void LoadAd(AdRequest request) { showing = true; }
		public void Show() { showing = true; }
		public void Hide() { showing = false; }
	}

	public class InterstitialAd {
		public static readonly List<InterstitialAd> made = new List<InterstitialAd>();
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public InterstitialAd(string adUnitId) { made.Add(this); }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		/// <summary>Releases the ad: it can't be shown again and its close handlers are dropped.</summary>
		public void Destroy() {
			loaded = false;
			OnAdClosed = null;
		}
		public void Show() {
			if (!loaded)
				return;
			loaded = false;
			if (OnAdClosed != null)
				OnAdClosed(this, EventArgs.Empty);
		}
	}
}
