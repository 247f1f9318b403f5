/*
 * Keeps one banner and one interstitial from Google Mobile Ads in static fields. The first Awake
 * creates and loads both, and later instances find bannerView already set and do nothing.
 * ShowInterStitial shows at most four interstitials while the app runs, counted in numAdsShow.
 * Each close destroys the ad and loads a fresh one. In the editor, the banner and interstitial
 * calls return immediately.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class MyAdsManager : MonoBehaviour
{
		
		public static string myURL = "market://search?q=pub:Sample+Studio";
		private static string BANNERID = "YOUR_BANNER_AD_UNIT_ID";
		private static string INTERSTITIALID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		private static BannerView bannerView;
		private static AdRequest request;
		public static InterstitialAd interstitial;
		
		private static int numAdsShow ;
		public static bool firstPlay;
		
		public static int GetNumAdsShow(){
			
			return numAdsShow;
		}
	 
	 public static void ShowMoreGame(){
		Application.OpenURL(myURL);
     }
		
		static bool created=false;
		// Use this for initialization
		void Awake(){
			// bannerView is static, so it outlives scene loads, and each new MyAdsManager skips
			// creating the ads again.
			if(bannerView==null){
				bannerView = new BannerView(BANNERID, AdSize.SmartBanner, AdPosition.Top);
				request = new AdRequest.Builder().Build();
				bannerView.LoadAd(request);
				
				interstitial = new InterstitialAd(INTERSTITIALID);
				interstitial.OnAdClosed+=new System.EventHandler<System.EventArgs>(HandleInterstitialClosed);
				AdRequest adRequest = new AdRequest.Builder().Build();
				interstitial.LoadAd(adRequest);
			}
			else{
			
				return;
			}
		}
		
		
		void Start ()
		{
				// Every MyAdsManager hides the banner when it starts, so it stays hidden until
				// ShowBanner is called.
				HideBanner();

		}
		
		void NextScreen ()
		{
				Application.LoadLevel ("Home");

		}

		// Update is called once per frame
		void Update ()
		{

		}
		
		public static  void ShowBanner ()
		{
	if (Application.isEditor) {
						return;
				}

				bannerView.Show ();
		}

		public static void HideBanner ()
		{
     if (Application.isEditor) {
						return;
				}
				
				bannerView.Hide ();

		}
		
	public static void ShowInterStitial ()
		{
	if (Application.isEditor) {
						return;
				}
				// Each interstitial shown counts toward this cap of 4, which ButtonController.Next
				// also reads.
				if (numAdsShow < 4 ) {
						// An interstitial that hasn't finished loading is neither shown nor
						// counted.
						if (interstitial.IsLoaded ()) {
								interstitial.Show ();
								numAdsShow++;
						}

				}

		}
		
		
		/// <summary>
		/// The closed ad is destroyed, so its replacement needs this handler attached again,
		/// otherwise the next close would not load another ad.
		/// </summary>
		public void HandleInterstitialClosed (object sender, System.EventArgs args)
		{
				interstitial.Destroy();
				interstitial = new InterstitialAd(INTERSTITIALID);
				interstitial.OnAdClosed+=new System.EventHandler<System.EventArgs>(HandleInterstitialClosed);
				AdRequest adRequest = new AdRequest.Builder().Build();
				interstitial.LoadAd(adRequest);
			
			Debug.Log ("close called");
		}
		
		void OnDestroy(){
		 
				if (Application.isEditor) {
						return;
				}
		}
		
}
