/*
 * Keeps one ad and analytics manager alive across scene loads, with a static getter that finds it
 * in the scene. Start sets up Unity Ads, Heyzap, Google Analytics and an AdMob controller, creates
 * a bottom banner, shows it and preloads an interstitial. The banner, interstitial, Unity and
 * Heyzap interstitial show methods return early when the PlayerPrefs key "NoAds" is "true". The
 * rewarded-video paths do not make that check. They report each outcome by creating the
 * GameController's popup prefab under the GameController, so one must exist when the result
 * arrives.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using Heyzap;

public class AllAds : MonoBehaviour
{
		public GoogleMobileAdBanner banner = null;
		public GoogleAnalyticsV4 GA;
		protected static AllAds _instance = null;
		private const string MY_BANNERS_AD_UNIT_ID = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
		private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		private static bool isLoaded = false;
		/// <summary>
		/// Looks up the first AllAds in the scene once and caches it. If none exists it returns
		/// null and searches again on the next access.
		/// </summary>
		public static AllAds Instance{
				get {
						if (_instance == null) {
								_instance = FindObjectOfType (typeof(AllAds)) as AllAds;
						}
			
						return _instance;
				}
		}
	
		public bool isBannerOnScreen ()
		{
				return banner.IsOnScreen;
		}
		/// <summary>
		/// The static flag lets only the first instance persist across scene loads. Any copy that
		/// wakes later destroys its own GameObject.
		/// </summary>
		void Awake ()
		{
				if (!isLoaded) {
						DontDestroyOnLoad (this.gameObject);
						isLoaded = true;
				} else {
						Destroy (this.gameObject);
				}
		}
		public void  Start ()
		{
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		// Fetching now caches Heyzap video and incentivized ads before HZVideoAdsShow or
		// IncentivizedHeyzap checks whether one is available.
		HeyzapFetch(); 
			GA = FindObjectOfType<GoogleAnalyticsV4> ();
			// Analytics is optional here: the session and screen log happen only if a
			// GoogleAnalyticsV4 component is in the scene.
			if (GA != null) {
					GA.productName = Application.productName;
					GA.bundleVersion = Application.version;
					GA.bundleIdentifier = Application.bundleIdentifier;
					GA.StartSession ();
					GA.LogScreen ("Home Screen");
			}
				// Init with the banner unit ID comes before createBanner, and the interstitial
				// unit ID is set before StartInterstitialAd uses it.
				SA_Singleton<AndroidAdMobController>.instance.Init (MY_BANNERS_AD_UNIT_ID);		
				SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID (MY_INTERSTISIALS_AD_UNIT_ID);
				SA_Singleton<AndroidAdMobController>.instance.SetGender (GoogleGender.Male);
				SA_Singleton<AndroidAdMobController>.instance.AddKeyword ("game");
				SA_Singleton<AndroidAdMobController>.instance.SetBirthday (1989, AndroidMonth.MARCH, 18);
				SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment (false);
				StartInterstitialAd ();
				
				if (banner == null) {
						createBanner ();
				}
		
				// showBanner calls banner.Show, so the banner must already exist from the step
				// above.
				showBanner ();
			 
			 Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		
		public  void createBanner ()
		{
				Debug.Log ("createBanner Banner");				
				if (banner == null) {
						banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);				
				}				


		}
		
		public  void showBanner ()
		{	
		// GetString returns an empty string when the key is unset, so ads show unless "NoAds" has
		// been stored as exactly "true".
		if (PlayerPrefs.GetString ("NoAds") == "true") {
			return;		
		}		
		banner.Show ();
				Debug.Log ("Showing Banner");
		}
		/// <summary>
		/// Same as showBanner but ignores the "NoAds" setting.
		/// </summary>
		public  void showBannerNew ()
		{			
			banner.Show ();
				Debug.Log ("Showing Banner");
		}
		
		public  void hideBanner ()
		{		
				Debug.Log ("hideBanner Banner");
				banner.Hide ();	
		
	
		}
		

		/// <summary>
		/// Loads the first interstitial right away so ShowInterstitialAd has one ready.
		/// </summary>
		void  StartInterstitialAd()
		{
		SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
			
			LoadInterstitialAd();        
		}
		
		void  LoadInterstitialAd()
		{
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();			
		}
		
		public void  ShowInterstitialAd()
		{		
			if(PlayerPrefs.GetString("NoAds")=="true"){			
						return;		
			}
					
		// After showing, the next interstitial is loaded so a later call has one to show.
		SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
		LoadInterstitialAd();
		}

		/// <summary>
		/// The integer Random.Range excludes 6, so ads is 0 to 5. Values 1, 2 and 3 pick Unity Ads
		/// (3 in 6) and 0, 4 and 5 pick Heyzap. For example, 2 shows Unity Ads and 5 shows Heyzap.
		/// </summary>
		public void RandomAdsShow(){
			int ads = UnityEngine.Random.Range(0, 6);
			if(ads>0 && ads<4){
				ShowUnityAds();
			}
			else{
				ShowHeyzap();
			}
			
		}
		/// <summary>
		/// Same 3-in-6 split as RandomAdsShow, but between the two rewarded video paths.
		/// </summary>
		public void RandomIncentivizedAdsShow(){
			int ads = UnityEngine.Random.Range(0, 6);
			if(ads>0 && ads<4){
				showUnityAdRewarded();
			}
			else{
				IncentivizedHeyzap();
			}

		}
		public void ShowUnityAds(){
			if(PlayerPrefs.GetString("NoAds")=="true"){			
				return;		
			}
			Advertisement.Show("defaultZone");
		}

		/// <summary>
		/// The callback turns each ShowResult into a popup. Only Finished passes the "addreward"
		/// action to PopUp; skip and failure pass "ok". SetParent with false keeps the popup's
		/// local layout under the GameController.
		/// </summary>
		public void showUnityAdRewarded()
		{      
				ShowOptions options = new ShowOptions();
				options.resultCallback = delegate(ShowResult result) {
			if(result == ShowResult.Finished)
			{   
				GameObject popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
				popup.GetComponent<PopUp>().setPopUp("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE", "addreward");
				popup.name = "VideoCompleted";
				
				popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
			}   
			if(result == ShowResult.Skipped)
			{   
				GameObject popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
				popup.GetComponent<PopUp>().setPopUp("Video Skipped", "You have skipped the video.", "CONTINUE", "ok");
				popup.name = "VideoSkipped";
				
				popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
				
			}   
			if(result == ShowResult.Failed)
			{    
				GameObject popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
				popup.GetComponent<PopUp>().setPopUp("Connection Failure", "Check your internet connection!", "CONTINUE", "ok");
				popup.name = "VideoFailure";
				
				popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
				
			}
				};
				Advertisement.Show("rewardedVideoZone", options);        

		}      

		public void HeyzapFetch(){			
			HZVideoAd.Fetch ();
			HZIncentivizedAd.Fetch();
		}
		public void ShowHeyzap(){
			if(PlayerPrefs.GetString("NoAds")=="true"){
						return;		
			}
			HZInterstitialAd.show ();
		}
		/// <summary>
		/// Does nothing if no video is cached.
		/// </summary>
		public void HZVideoAdsShow(){
				if (HZVideoAd.IsAvailable ()) {
						HZVideoAd.Show ();
				}

		}
		public void IncentivizedHeyzap(){
			// If an ad is cached, it is shown and the listener matches Heyzap's state strings to
			// the same three popups as the Unity path. Otherwise a "Video Unavailable" popup is
			// shown instead.
			if (HZIncentivizedAd.isAvailable ()) {
				HZIncentivizedAd.show ();
				HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
						if ( adState.Equals("fetched_failed") ) {
							GameObject popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
							popup.GetComponent<PopUp>().setPopUp("Connection Failure", "Check your internet connection!", "CONTINUE", "ok");
							popup.name = "VideoFailure";
							
							popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
						
						
						}
						if ( adState.Equals("incentivized_result_complete") ) {
							GameObject popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
							popup.GetComponent<PopUp>().setPopUp("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE", "addreward");
							popup.name = "VideoCompleted";						
							popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
							
						}
						if ( adState.Equals("incentivized_result_incomplete") ) {
							GameObject popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
							popup.GetComponent<PopUp>().setPopUp("Video Skipped", "You have skipped the video.", "CONTINUE", "ok");
							popup.name = "VideoSkipped";							
							popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);							
						
						}
						
				};				
				HZIncentivizedAd.setDisplayListener (listener);
			}
			else{				
					GameObject popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
					popup.GetComponent<PopUp>().setPopUp("Video Unavailable", "Check your internet connection or Try again later.", "OK", "ok");
					popup.name = "VideoNotAvailable";
					
					popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
				}
            // Runs on both branches, so the next call can find a cached ad.
            HZIncentivizedAd.fetch();

		}

} // END
