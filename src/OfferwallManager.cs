/*
 * Connects to Tapjoy at start with per-platform credentials and keeps a tap-point text label up to
 * date from plugin callbacks. Start attaches the JNI thread on Android, builds the connect flags
 * for Android or iPhone, and then asks for the balance. On any other platform no connect is
 * requested, but the balance query still runs. OnEnable and OnDisable add and remove the handlers
 * for the plugin's static events, and many of those handlers are empty. ShowOfferwall,
 * ConsumePoints and OnApplicationPause make further plugin calls whose results come back through
 * those handlers, while shouldTransition links ShowOfferwall to the next resume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class OfferwallManager : MonoBehaviour {

	[NonSerialized]
	static OfferwallManager instance;
	
	[NonSerialized]
	static string ENABLE_LOGGING_IOS = "TJC_OPTION_ENABLE_LOGGING";
	[NonSerialized]
	static string ENABLE_LOGGING_ANDROID = "enable_logging";
	
	/// <summary>
	/// Latest balance or earned-currency text. It is overwritten by whichever balance handler fired
	/// last.
	/// </summary>
	string tapPointsLabel = string.Empty;
	bool autoRefresh = false;
	/// <summary>
	/// True between HandleViewOpened and HandleViewClosed. HandleGetDisplayAdSucceeded shows a
	/// display ad only while this is false.
	/// </summary>
	bool viewIsShowing = false;
	bool directPlayContent = false;
	/// <summary>
	/// Marks that the coming pause comes from opening the offerwall rather than from the app being
	/// left.
	/// </summary>
	bool shouldTransition = false;
	
	TapjoyEvent diectPlayEvent;
	TapjoyEvent sampleEvent;
	
	
	public static OfferwallManager Instance()
	{
		// The scene is searched only while the cached reference is null. If no instance exists,
		// null is returned and the search repeats on the next call.
		if( instance == null) instance = GameObject.FindObjectOfType(typeof( OfferwallManager)) as OfferwallManager;
		return instance;
	}
	
	public virtual void Start()
	{
		if (Application.platform == RuntimePlatform.Android) {
			// Attaches the current thread to the Java VM before the Android plugin calls that
			// follow.
			AndroidJNI.AttachCurrentThread();
		}

		// The flags dictionary is filled per platform. On a platform that is neither Android nor
		// iPhone it stays empty and is never used.
		Dictionary<string, object> connectFlags = new Dictionary<string, object>();
		if (Application.platform == RuntimePlatform.Android)
		{
			connectFlags.Add (ENABLE_LOGGING_ANDROID, false);
			
	        TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_ANDROID_APP_ID", "YOUR_TAPJOY_ANDROID_SECRET_KEY", connectFlags);
		}

		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			connectFlags.Add (ENABLE_LOGGING_IOS, false);
			// iPhone gets one option beyond the logging switch.
			connectFlags.Add ("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
			
	        TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_IOS_APP_ID", "YOUR_TAPJOY_IOS_SECRET_KEY", connectFlags);
		}

		// GetTapPoints
		TapjoyPlugin.GetTapPoints();		
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnEnable()
	{
		DebugMgr.Log("Awaking and adding Tapjoy Events");
		
		TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed += HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded += HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed += HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded += HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed += HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned += HandleTapPointsEarned;
		TapjoyPlugin.getFullScreenAdSucceeded += HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed += HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded += HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed += HandleGetDisplayAdFailed;
		TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened += HandleViewOpened;
		TapjoyPlugin.viewClosed += HandleViewClosed;
		TapjoyPlugin.showOffersFailed += HandleShowOffersFailed;
	}
	
	
	public virtual void OnDisable()
	{
		// remove all event handlers
		TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed -= HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded -= HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed -= HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded -= HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed -= HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned -= HandleTapPointsEarned;
		TapjoyPlugin.getFullScreenAdSucceeded -= HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed -= HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded -= HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed -= HandleGetDisplayAdFailed;
		TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened -= HandleViewOpened;
		TapjoyPlugin.viewClosed -= HandleViewClosed;
		TapjoyPlugin.showOffersFailed -= HandleShowOffersFailed;
	}
	

	/// <summary>
	/// The balance is refreshed on every pause and every resume. The pause and resume calls are
	/// forwarded only while shouldTransition is false. ShowOfferwall sets it to true, and the resume
	/// from the offerwall sets it back to false.
	/// </summary>
	public virtual void OnApplicationPause(bool pause)
	{
		TapjoyPlugin.GetTapPoints();
		if (!shouldTransition) {
				if (pause) {
						TapjoyPlugin.AppPause();
				} else {
						TapjoyPlugin.AppResume();
				}
		} else if (!pause) {
				shouldTransition = false;
		}
	}
		
	public virtual void ShowOfferwall()
	{
		// With no network the method does nothing at all. shouldTransition then stays false, so
		// the next pause and resume are forwarded normally.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			TapjoyPlugin.GetTapPoints();
			// Set before ShowOffers, so the pause the offerwall triggers is already treated as a
			// transition when OnApplicationPause runs.
			shouldTransition = true;
			TapjoyPlugin.ShowOffers();
		}
	}

	public virtual void ConsumePoints(int _point)
	{
		// Zero or negative amounts are ignored. The result returns through
		// HandleSpendTapPointsSucceeded or HandleSpendTapPointsFailed.
		if(_point > 0) TapjoyPlugin.SpendTapPoints(_point);
	}
	
	////////////////////////
	///////////////////////
	/// Event Handlers
	///
	public virtual void HandleTapjoyConnectSuccess()
	{
	}
		
	public virtual void HandleTapjoyConnectFailed()
	{
	}
		
	void HandleGetTapPointsSucceeded(int points)
	{
		// The label takes its value from QueryTapPoints, not from the points argument.
		tapPointsLabel = "Total TapPoints: " + TapjoyPlugin.QueryTapPoints();
	}
		
	public virtual void HandleGetTapPointsFailed()
	{
	}
		
	public virtual void HandleSpendTapPointsSucceeded(int points)
	{
		tapPointsLabel = "Total TapPoints: " + TapjoyPlugin.QueryTapPoints();
		// Asking for a fresh balance after a spend fires HandleGetTapPointsSucceeded, which
		// rewrites the label again.
		TapjoyPlugin.GetTapPoints();
				
	}
		
	public virtual void HandleSpendTapPointsFailed()
	{
	}
		
	public virtual void HandleAwardTapPointsSucceeded()
	{
		tapPointsLabel = "Total TapPoints: " + TapjoyPlugin.QueryTapPoints();
	}
		
	public virtual void HandleAwardTapPointsFailed()
	{
	}
		
	public virtual void HandleTapPointsEarned(int points)
	{
		// Shows the amount just earned rather than the total, until the next balance handler
		// overwrites it.
		tapPointsLabel = "Currency Earned: " + points;
		TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();
	}
		
	public virtual void HandleGetFullScreenAdSucceeded()
	{
		// A fetched full-screen ad is shown as soon as it arrives.
		TapjoyPlugin.ShowFullScreenAd();
	}
		
	public virtual void HandleGetFullScreenAdFailed()
	{
	}
		
	public virtual void HandleGetDisplayAdSucceeded()
	{
		// A fetched display ad is dropped while a Tapjoy view is open.
		if (!viewIsShowing)
		{
			TapjoyPlugin.ShowDisplayAd();
		}
	}
		
	public virtual void HandleGetDisplayAdFailed()
	{
	}
		
	public virtual void HandleVideoAdStarted()
	{
	}
		
	public virtual void HandleVideoAdFailed()
	{
	}
		
	public virtual void HandleVideoAdCompleted()
	{
	}
		
	public virtual void HandleViewOpened(TapjoyViewType viewType)
	{
		viewIsShowing = true;
		// Each opening and each closing of a view also triggers a balance refresh.
		TapjoyPlugin.GetTapPoints();
	}
		
	public virtual void HandleViewClosed(TapjoyViewType viewType)
	{
		viewIsShowing = false;
		TapjoyPlugin.GetTapPoints();
	}
		
	public virtual void HandleShowOffersFailed()
	{
	}
	
}
