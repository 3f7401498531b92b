/*
 * Connects the VideoAdapter calls to ChartboostAndroid rewarded video. Start initializes the SDK,
 * and CacheVideo, HasVideo and ShowVideo pass the location string straight through. Results come
 * back through the ChartboostAndroidManager events that OnEnable subscribes.
 * didCompleteRewardedVideoEvent sets videoFinished, and a later finish event with reason "close"
 * turns that flag into a success or failure callback. A success therefore needs the reward event
 * to come before the close.
 */
using System;

[Serializable]
public class CBVideoAdapter : VideoAdapter
{
	private Boolean videoFinished;
	
	public CBVideoAdapter()
	{
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		// Each subscription here is undone by the matching removal in OnDisable. The removals work
		// because delegates over the same method and target compare equal.
		ChartboostAndroidManager.didCacheRewardedVideoEvent += new System.Action<string>(this.didCacheRewardedVideoEvent);
		ChartboostAndroidManager.didFailToLoadRewardedVideoEvent += new System.Action<string,string>(this.didFailToLoadRewardedVideoEvent);
		ChartboostAndroidManager.didFinishRewardedVideoEvent += new System.Action<string,string>(this.didFinishRewardedVideoEvent);
		ChartboostAndroidManager.didCompleteRewardedVideoEvent += new System.Action<int>(this.didCompleteRewardedVideoEvent);
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		ChartboostAndroidManager.didCacheRewardedVideoEvent -= new System.Action<string>(this.didCacheRewardedVideoEvent);
		ChartboostAndroidManager.didFailToLoadRewardedVideoEvent -= new System.Action<string,string>(this.didFailToLoadRewardedVideoEvent);
		ChartboostAndroidManager.didFinishRewardedVideoEvent -= new System.Action<string,string>(this.didFinishRewardedVideoEvent);
		ChartboostAndroidManager.didCompleteRewardedVideoEvent -= new System.Action<int>(this.didCompleteRewardedVideoEvent);
	}
	
	public override void Start()
	{
		base.Start();
		string androidAppId = "YOUR_CHARTBOOST_APP_ID";
		string androidAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
		ChartboostAndroid.init(androidAppId, androidAppSignature, true);
		ChartboostAndroid.setImpressionsUseActivities(true);
	}
	
	public override void CacheVideo(String location)
	{
		base.CacheVideo(location);
		ChartboostAndroid.cacheRewardedVideo(location);
	}
	
	public override void ShowVideo(String location)
	{
		// Cleared before showing, so a reward from an earlier video cannot make this one count as
		// a success.
		this.videoFinished = false;
		base.ShowVideo(location);
		ChartboostAndroid.showRewardedVideo(location);
	}
	
	public override bool HasVideo(String location)
	{
		base.HasVideo(location);
		return ChartboostAndroid.hasCachedRewardedVideo(location);
	}
	
	public virtual void didCacheRewardedVideoEvent(String location)
	{
	}
	
	public virtual void didFailToLoadRewardedVideoEvent(String location, String error)
	{
	}
	
	public virtual void didFinishRewardedVideoEvent(String location, String reason)
	{
		// Finish events with any other reason are ignored. Example: reward then close calls
		// finishVideoWithSuccess and clears the flag, while a close with no reward calls
		// finishVideoWithFailure.
		if (reason == "close")
		{
			if (this.videoFinished)
			{
				if (this.finishVideoWithSuccess != null)
				{
					this.videoFinished = false;
					this.finishVideoWithSuccess.Call(new object[0]);
				}
			}
			else
			{
				if (this.finishVideoWithFailure != null)
				{
					this.finishVideoWithFailure.Call(new object[0]);
				}
			}
		}
	}
	
	public virtual void didCompleteRewardedVideoEvent(Int32 reward)
	{
		this.videoFinished = true;
	}
}
