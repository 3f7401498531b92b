/*
 * Chooses between Chartboost, AdMob and Facebook Audience Network interstitials whenever
 * Stats.Analytics raises AdMobShowInterstialEvent with a location. Start initialises Chartboost
 * and fetches the AudienceNetworkPlugin, so Start must run before any Facebook check.
 * showInterstial draws a random network from the ready ones, weighted by the three show weights.
 * If no two networks are ready together, it falls back to a single ready network and finally to
 * cacheInterstitial. Only the locations "GameOver" and "BaseMenu" map to the two Facebook
 * placement ids. The AdMob and Chartboost handlers subscribed in OnEnable are all empty.
 */
using UnityEngine;
using System;

[Serializable]
public class WatchInterstialManager : MonoBehaviour
{
	[NonSerialized]
	static WatchInterstialManager instance;
	
	//AdMob Information
	string AdMobPublisherID;
	string AdMobAppID;
	
	//chartBoost Information
	string chartBoostAppID;
	string chartBoostaAppSignature;
	
	bool SHOULD_REQUEST_INTERSTITIALS_IN_FIRST_SESSION;
	
    public Boo.Lang.ICallable interstialStartShowing;
	
	/// <summary>
	/// Relative chances used by showInterstial. With weights 1, 1 and 1 and all three networks
	/// ready, each network has a one-in-three chance, and a weight of 0 removes that network from
	/// every draw.
	/// </summary>
	public int CBShowWeight;
	public int AdMobShowWeight;
	public int FBShowWeight;
	
	public GameObject facebookPluginGO;
	/// <summary>
	/// Placement ids. FB_MAINMENU_ID serves location "GameOver" and FB_RESULTMENU_ID serves
	/// "BaseMenu" in both IsFacebookReady and ShowFacebookAd.
	/// </summary>
	string FB_MAINMENU_ID;
	string FB_RESULTMENU_ID;
	/// <summary>
	/// Assigned in Start. Every Facebook readiness check, show and load goes through this
	/// reference.
	/// </summary>
	AudienceNetworkPlugin facebookPlugin;
	
	public WatchInterstialManager() {
		SHOULD_REQUEST_INTERSTITIALS_IN_FIRST_SESSION = true;
		
		CBShowWeight = 1;
		AdMobShowWeight = 1;
		FBShowWeight = 1;
		
		FB_MAINMENU_ID = "YOUR_FB_MAINMENU_PLACEMENT_ID";
		FB_RESULTMENU_ID = "YOUR_FB_RESULTMENU_PLACEMENT_ID";
	}
	
	public static WatchInterstialManager Instance()
	{
		if( instance == null) instance = GameObject.FindObjectOfType(typeof( WatchInterstialManager)) as WatchInterstialManager;
		return instance;
	}
	
	public virtual void OnEnable()
	{
		AdMobAndroidManager.dismissingScreenEvent += dismissingScreenEvent;
		AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAdEvent;
		AdMobAndroidManager.leavingApplicationEvent += leavingApplicationEvent;
		AdMobAndroidManager.presentingScreenEvent += presentingScreenEvent;
		AdMobAndroidManager.receivedAdEvent += receivedAdEvent;
		AdMobAndroidManager.interstitialDismissingScreenEvent += interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent += interstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent += interstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
		
		ChartboostAndroidManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += didFailToLoadInterstitialEvent;
		ChartboostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
		// The analytics event is the entry point, so ads are shown only when it fires with a
		// location.
		Stats.Analytics.AdMobShowInterstialEvent += showInterstial;
    }
    
    public virtual void OnDisable()
    {
		AdMobAndroidManager.dismissingScreenEvent -= dismissingScreenEvent;
		AdMobAndroidManager.failedToReceiveAdEvent -= failedToReceiveAdEvent;
		AdMobAndroidManager.leavingApplicationEvent -= leavingApplicationEvent;
		AdMobAndroidManager.presentingScreenEvent -= presentingScreenEvent;
		AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;
		AdMobAndroidManager.interstitialDismissingScreenEvent -= interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent -= interstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent -= interstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
		
		ChartboostAndroidManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent -= didFailToLoadInterstitialEvent;
		ChartboostAndroidManager.didFinishInterstitialEvent -= didFinishInterstitialEvent;
		Stats.Analytics.AdMobShowInterstialEvent -= showInterstial;
	}
	
	public virtual void Start()
	{
		AdMobPublisherID = "YOUR_ADMOB_PUBLISHER_ID";
		AdMobAppID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		
		chartBoostAppID = "YOUR_CHARTBOOST_APP_ID";
		chartBoostaAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
		ChartboostAndroid.init( chartBoostAppID, chartBoostaAppSignature, SHOULD_REQUEST_INTERSTITIALS_IN_FIRST_SESSION );
		ChartboostAndroid.setImpressionsUseActivities( true );

		// The result is cast directly, so facebookPluginGO must be assigned and must carry an
		// AudienceNetworkPlugin component.
		facebookPlugin = (AudienceNetworkPlugin)facebookPluginGO.GetComponent(typeof(AudienceNetworkPlugin));
		
		facebookPlugin.AddTestDevice("YOUR_TEST_DEVICE_ID_1");	// Sample device
		facebookPlugin.AddTestDevice("YOUR_TEST_DEVICE_ID_2");	// iphone4
		facebookPlugin.AddTestDevice("YOUR_TEST_DEVICE_ID_3");	// xperia gpad
	}
	
	float testTimer;
	public virtual void Update()
	{
		testTimer += Time.deltaTime;
		
		if(testTimer < 5) return;
		
		testTimer = 0;
	}
	
	
	
	/// <summary>
	/// Replaces all three weights together. The new values apply from the next showInterstial call.
	/// </summary>
	public virtual void SetInterstitialParameters( int _CBShowWeight,
	                                              int _AdMobShowWeight,
	                                              int _FBShowWeight ) {
		
		CBShowWeight = _CBShowWeight;
		AdMobShowWeight = _AdMobShowWeight;
		FBShowWeight = _FBShowWeight;
	}
	//location : BaseMenu, GameOver
	
	public virtual void showInterstial(string location)
	{
		int randNum = 0;
		bool AdMobIsReady = AdMobAndroid.isInterstitalReady();
		bool CBIsReady = ChartboostAndroid.hasCachedInterstitial(location);
		bool FBIsReady = IsFacebookReady(location);
		
		if(AdMobAndroid.isInterstitalReady() && ChartboostAndroid.hasCachedInterstitial(location) && IsFacebookReady(location))
		{
			// Int Random.Range excludes its upper bound. With weights Chartboost 2, AdMob 1 and
			// Facebook 1, randNum is 0 to 3: 0 or 1 shows Chartboost, 2 shows AdMob and 3 shows
			// Facebook.
			randNum = UnityEngine.Random.Range(0, CBShowWeight+AdMobShowWeight+FBShowWeight);
			if(randNum < CBShowWeight && CBShowWeight != 0) ChartboostAndroid.showInterstitial(location);
			else if(randNum < CBShowWeight+AdMobShowWeight && AdMobShowWeight != 0) AdMobAndroid.displayInterstital();
			else if(FBShowWeight != 0) ShowFacebookAd(location);
			else cacheInterstitial();
			// Each branch returns after one choice, so at most one ad is shown or one cache refill
			// runs per call.
			return;
		}
		
		// When not all three networks are ready, pairs are tried in a fixed order: AdMob with
		// Chartboost, then Chartboost with Facebook, then AdMob with Facebook.
		if(AdMobAndroid.isInterstitalReady() && ChartboostAndroid.hasCachedInterstitial(location))
		{
			randNum = UnityEngine.Random.Range(0, CBShowWeight+AdMobShowWeight);
			if(randNum < CBShowWeight && CBShowWeight != 0) ChartboostAndroid.showInterstitial(location);
			else if(AdMobShowWeight != 0) AdMobAndroid.displayInterstital();
			else cacheInterstitial();
			return;
		}
		if(ChartboostAndroid.hasCachedInterstitial(location) && IsFacebookReady(location))
		{
			randNum = UnityEngine.Random.Range(0, CBShowWeight+FBShowWeight);
			// There is no zero check on the first network here, but a weight of 0 still cannot
			// win, because randNum is never below 0. If both weights are 0, Range returns 0 and
			// the code falls through to cacheInterstitial.
			if(randNum < CBShowWeight) ChartboostAndroid.showInterstitial(location);
			else if(FBShowWeight != 0) ShowFacebookAd(location);
			else cacheInterstitial();
			return;
		}
		if(AdMobAndroid.isInterstitalReady() && IsFacebookReady(location))
		{
			randNum = UnityEngine.Random.Range(0, AdMobShowWeight+FBShowWeight);
			if(randNum < AdMobShowWeight) AdMobAndroid.displayInterstital();
			else if(FBShowWeight != 0) ShowFacebookAd(location);
			else cacheInterstitial();
			return;
		}
		
		// Single-network fallbacks run in the order AdMob, Chartboost, Facebook, and each is
		// skipped when its weight is 0.
		if(AdMobAndroid.isInterstitalReady() && AdMobShowWeight != 0)
		{
			AdMobAndroid.displayInterstital();
			return;
		}
		if(ChartboostAndroid.hasCachedInterstitial(location) && CBShowWeight != 0)
		{
			ChartboostAndroid.showInterstitial(location);
			return;
		}
		if(IsFacebookReady(location) && FBShowWeight != 0)
		{
			ShowFacebookAd(location);
			return;
		}
		
		// Reached when nothing is ready or every ready network has weight 0. Nothing is shown now;
		// ads are only requested for later calls.
		cacheInterstitial();
	}
	
	
	void cacheInterstitial()
	{
		// Requests only what is not already cached, covering AdMob, both Chartboost locations and
		// both Facebook placements, whatever the location passed to showInterstial.
		if(!AdMobAndroid.isInterstitalReady()) AdMobAndroid.requestInterstital(AdMobAppID);
		if(!ChartboostAndroid.hasCachedInterstitial("GameOver")) ChartboostAndroid.cacheInterstitial("GameOver");
		if(!ChartboostAndroid.hasCachedInterstitial("BaseMenu")) ChartboostAndroid.cacheInterstitial("BaseMenu");
		
		if(!facebookPlugin.IsAdCached(FB_MAINMENU_ID)) facebookPlugin.LoadAd(FB_MAINMENU_ID);
		if(!facebookPlugin.IsAdCached(FB_RESULTMENU_ID)) facebookPlugin.LoadAd(FB_RESULTMENU_ID);
	}
	
	bool IsFacebookReady(string _location)
	{
		bool result = false;
		
		// Any location other than "GameOver" or "BaseMenu" counts as not ready, so Facebook is
		// never chosen for it.
		switch(_location)
		{
		case "GameOver":
			result = facebookPlugin.IsAdCached(FB_MAINMENU_ID);
			break;
			
		case "BaseMenu":
			result = facebookPlugin.IsAdCached(FB_RESULTMENU_ID);
			break;
		}
		
		return result;
	}

	void ShowFacebookAd(string _location)
	{
		// An unknown location shows nothing. showInterstial calls this only after IsFacebookReady
		// has returned true for the same location.
		switch(_location)
		{
		case "GameOver":
			facebookPlugin.ShowAd(FB_MAINMENU_ID);
			break;
			
		case "BaseMenu":
			facebookPlugin.ShowAd(FB_RESULTMENU_ID);
			break;
		}
	}


	public virtual void dismissingScreenEvent() {
	}
	
    public virtual void failedToReceiveAdEvent(string error) {
    }
	
    public virtual void leavingApplicationEvent() {
    }
	
    public virtual void presentingScreenEvent() {
    }
    
    public virtual void receivedAdEvent() {
    }
	
    public virtual void interstitialDismissingScreenEvent() {
    }
	        
    public virtual void interstitialFailedToReceiveAdEvent(string error) {
    }
	
    public virtual void interstitialLeavingApplicationEvent() {
    }
	
    public virtual void interstitialPresentingScreenEvent() {
    }
        
    public virtual void interstitialReceivedAdEvent() {
    }
	
	
	public virtual void didCacheInterstitialEvent(string location) {
	}
	
	public virtual void didFailToLoadInterstitialEvent(string location, string error) {
	}
	
	public virtual void didFinishInterstitialEvent(string location, string reason) {
	}
}
