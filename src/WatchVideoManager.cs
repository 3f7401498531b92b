/*
 * Coordinates rewarded video playback across the ADCVideo and CBVideo adapters for four
 * placements, each with its own play limit. Play stores four caller callbacks and the placement,
 * then PlayVideo picks a ready adapter, weighting the choice when both are ready. The adapter
 * reports back through FinishVideoWithSuccess or FinishVideoWithFailure, which OnEnable installs
 * on it. A success increments that placement's play count in PlayerPrefs, and GetFreeButtonStatus
 * compares the counts with the limits to show, gray or hide a button. Caching is requested at
 * start, on resume and after each outcome.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class WatchVideoManager : MonoBehaviour
{
	/// <summary>
	/// Filled by Instance through a scene search on first use. If no manager exists it stays null,
	/// and every later call searches again.
	/// </summary>
	[NonSerialized]
	private static WatchVideoManager instance;
	
	public Int32 videoGoldValue;
	
	public Int32 videoFishValue;
	
	public ICallable videoStartPlaying;
	
	public ICallable videoPlayedSuccess;
	
	public ICallable videoPlayedFailed;
	
	public ICallable videoBeforeMsgBox;
	
	public VideoAdapter SPVideo;
	
	private Boolean SPAvailable;
	
	public VideoAdapter ADCVideo;
	
	private Boolean ADCAvailable;
	
	public VideoAdapter CBVideo;
	
	private Boolean CBAvailable;
	
	public VideoAdapter YMVideo;
	
	public VideoAdapter DMVideo;
	
	private Int32 ADCShowWeight;
	
	private Int32 SPShowWeight;
	
	private Int32 CBShowWeight;
	
	/// <summary>
	/// For each limit, -1 hides the placement, 0 means no cap, and a positive n allows n plays.
	/// </summary>
	private Int32 catSlotLimit;
	
	private Int32 catUpgradeLimit;
	
	private Int32 rebornLimit;
	
	private Int32 shipUpgradeLimit;
	
	/// <summary>
	/// These counts mirror PlayerPrefs keys of the same names, and isOverLimited reloads them
	/// before each check.
	/// </summary>
	private Int32 catSlotPlayTimes;
	
	private Int32 catUpgradePlayTimes;
	
	private Int32 rebornPlayTimes;
	
	private Int32 shipUpgradePlayTimes;
	
	private Placement currentPlacement;
	
	public WatchVideoManager()
	{
		this.videoGoldValue = 4000;
		this.videoFishValue = 2;
		this.ADCAvailable = true;
		this.ADCShowWeight = 1;
		this.SPShowWeight = 1;
		this.CBShowWeight = 1;
		this.catSlotLimit = 5;
		// By default catSlot and reborn are capped at five plays, while catUpgrade and shipUpgrade
		// are hidden.
		this.catUpgradeLimit = (-1);
		this.rebornLimit = 5;
		this.shipUpgradeLimit = (-1);
	}
	
	public static WatchVideoManager Instance()
	{
		if (instance == null)
		{
			instance = UnityEngine.Object.FindObjectOfType(typeof(WatchVideoManager)) as WatchVideoManager;
		}
		
		return instance;
	}
	
	public virtual void OnEnable()
	{
		// Both adapters report back into this manager. OnDisable clears these fields, so a
		// disabled manager receives no callbacks.
		this.ADCVideo.finishVideoWithSuccess = new MethodCallable(this.FinishVideoWithSuccess);
		this.ADCVideo.finishVideoWithFailure = new MethodCallable(this.FinishVideoWithFailure);
		this.CBVideo.finishVideoWithSuccess = new MethodCallable(this.FinishVideoWithSuccess);
		this.CBVideo.finishVideoWithFailure = new MethodCallable(this.FinishVideoWithFailure);
	}
	
	public virtual void OnDisable()
	{
		this.ADCVideo.finishVideoWithSuccess = null;
		this.ADCVideo.finishVideoWithFailure = null;
		this.CBVideo.finishVideoWithSuccess = null;
		this.CBVideo.finishVideoWithFailure = null;
	}
	
	public virtual void OnApplicationPause(Boolean pauseStatus)
	{
		// Called with false on resume, and caching is requested again at that point.
		WatchVideoManager self = this;
		if (!pauseStatus)
		{
			self.CacheVideo();
		}
	}
	
	public virtual void Start()
	{
		WatchVideoManager self = this;
		self.SPAvailable = false;
		self.ADCAvailable = true;
		self.CBAvailable = true;
		// Seeds Unity's random generator with elapsed seconds truncated to an int. PlayVideo later
		// uses this generator for the weighted choice.
		UnityEngine.Random.seed = ((Int32) Time.time);
		self.CacheVideo();
	}
	
	public virtual void setVideoParameters(Int32 _ADCShowWeight, Int32 _SPShowWeight, Int32 _CBShowWeight, Int32 _catSlotLimit, Int32 _catUpgradeLimit, Int32 _rebornLimit, Int32 _shipUpgradeLimit)
	{
		this.ADCShowWeight = _ADCShowWeight;
		this.CBShowWeight = _CBShowWeight;
		this.catSlotLimit = _catSlotLimit;
		this.catUpgradeLimit = _catUpgradeLimit;
		this.rebornLimit = _rebornLimit;
		this.shipUpgradeLimit = _shipUpgradeLimit;
		// A zero weight also marks the adapter unavailable, so PlayVideo and VideoLoaded skip it
		// even when it has a video.
		if (this.ADCShowWeight == 0)
		{
			this.ADCAvailable = false;
		}
		else
		{
			this.ADCAvailable = true;
		}
		
		if (this.CBShowWeight == 0)
		{
			this.CBAvailable = false;
		}
		else
		{
			this.CBAvailable = true;
		}
	}
	
	public virtual void Play(object startFunction, object successFunction, object failedFunction, object beforeMsgBoxFunction, Placement placement)
	{
		WatchVideoManager self = this;
		WatchVideoManager startTarget = this;
		object startCallable = startFunction;
		// Each argument is either already an ICallable or is coerced to one through the Boo
		// runtime. All four fields are overwritten on every call, so only the latest Play's
		// callbacks fire.
		if (!(startFunction is ICallable))
		{
			startCallable = RuntimeServices.Coerce(startCallable, typeof(ICallable));
		}
		
		startTarget.videoStartPlaying = ((ICallable) startCallable);
		WatchVideoManager successTarget = this;
		object successCallable = successFunction;
		if (!(successFunction is ICallable))
		{
			successCallable = RuntimeServices.Coerce(successCallable, typeof(ICallable));
		}
		
		successTarget.videoPlayedSuccess = ((ICallable) successCallable);
		WatchVideoManager failedTarget = this;
		object failedCallable = failedFunction;
		if (!(failedFunction is ICallable))
		{
			failedCallable = RuntimeServices.Coerce(failedCallable, typeof(ICallable));
		}
		
		failedTarget.videoPlayedFailed = ((ICallable) failedCallable);
		WatchVideoManager beforeMsgBoxTarget = this;
		object beforeMsgBoxCallable = beforeMsgBoxFunction;
		if (!(beforeMsgBoxFunction is ICallable))
		{
			beforeMsgBoxCallable = RuntimeServices.Coerce(beforeMsgBoxCallable, typeof(ICallable));
		}
		
		beforeMsgBoxTarget.videoBeforeMsgBox = ((ICallable) beforeMsgBoxCallable);
		this.currentPlacement = placement;
		self.PlayVideo();
	}
	
	public virtual void ResetLimit()
	{
		this.catSlotPlayTimes = 0;
		this.catUpgradePlayTimes = 0;
		this.rebornPlayTimes = 0;
		this.shipUpgradePlayTimes = 0;
		PlayerPrefs.SetInt("catSlotPlayTimes", this.catSlotPlayTimes);
		PlayerPrefs.SetInt("catUpgradePlayTimes", this.catUpgradePlayTimes);
		PlayerPrefs.SetInt("rebornPlayTimes", this.rebornPlayTimes);
		PlayerPrefs.SetInt("shipUpgradePlayTimes", this.shipUpgradePlayTimes);
	}
	
	public virtual FreeButtonStatus GetFreeButtonStatus(Placement placement)
	{
		WatchVideoManager self = this;
		// Example: catSlotLimit 5 with 5 recorded plays gives gray, and a limit of -1 gives hide
		// whatever is cached.
		if (self.isAvailble(placement))
		{
			if (self.VideoLoaded(placement) && !self.isOverLimited(placement))
			{
				return FreeButtonStatus.show;
			}
			else
			{
				// Gray also requests caching, so a later status check may find a video ready.
				self.CacheVideo();
				return FreeButtonStatus.gray;
			}
		}
		else
		{
			return FreeButtonStatus.hide;
		}
	}
	
	private Boolean VideoLoaded(Placement placement)
	{
		// CBVideo is checked first and ADCVideo only as a fallback. An adapter counts only if it
		// has a video and its available flag is set.
		Boolean loaded = this.CBVideo.HasVideo(placement.ToString());
		if (loaded)
		{
			loaded = this.CBAvailable;
		}
		
		if (!(loaded))
		{
			loaded = this.ADCVideo.HasVideo(placement.ToString());
			if (loaded)
			{
				loaded = this.ADCAvailable;
			}
		}
		
		return loaded;
	}
	
	private Boolean isOverLimited(Placement placement)
	{
		this.catSlotPlayTimes = PlayerPrefs.GetInt("catSlotPlayTimes", 0);
		this.catUpgradePlayTimes = PlayerPrefs.GetInt("catUpgradePlayTimes", 0);
		this.rebornPlayTimes = PlayerPrefs.GetInt("rebornPlayTimes", 0);
		this.shipUpgradePlayTimes = PlayerPrefs.GetInt("shipUpgradePlayTimes", 0);
		Placement current = placement;
		if (current == Placement.catSlot)
		{
			// Example: a limit of 5 allows plays while the stored count is 0 to 4 and is over at
			// 5. A limit of 0 is never over.
			if (this.catSlotPlayTimes <= (this.catSlotLimit - 1) || this.catSlotLimit == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		else
		{
			if (current == Placement.catUpgrade)
			{
				if (this.catUpgradePlayTimes <= (this.catUpgradeLimit - 1) || this.catUpgradeLimit == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				if (current == Placement.reborn)
				{
					if (this.rebornPlayTimes <= (this.rebornLimit - 1) || this.rebornLimit == 0)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				else
				{
					if (current == Placement.shipUpgrade)
					{
						if (this.shipUpgradePlayTimes <= (this.shipUpgradeLimit - 1) || this.shipUpgradeLimit == 0)
						{
							return false;
						}
						else
						{
							return true;
						}
					}
					else
					{
						// Placements other than the four are never over the limit, though
						// isAvailble hides them.
						return false;
					}
				}
			}
		}
	}
	
	private Boolean isAvailble(Placement placement)
	{
		Placement current = placement;
		if (current == Placement.catSlot)
		{
			if (this.catSlotLimit == (-1))
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		else
		{
			if (current == Placement.catUpgrade)
			{
				if (this.catUpgradeLimit == (-1))
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				if (current == Placement.reborn)
				{
					if (this.rebornLimit == (-1))
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				else
				{
					if (current == Placement.shipUpgrade)
					{
						if (this.shipUpgradeLimit == (-1))
						{
							return false;
						}
						else
						{
							return true;
						}
					}
					else
					{
						return false;
					}
				}
			}
		}
	}
	
	private void PlayVideo()
	{
		// The start callback runs before readiness is checked, so it fires even when no video can
		// play.
		if (this.videoStartPlaying != null)
		{
			this.videoStartPlaying.Call(new object[0]);
		}
		
		Boolean adcReady = this.ADCVideo.HasVideo(this.currentPlacement.ToString());
		if (adcReady)
		{
			adcReady = this.ADCAvailable;
		}
		
		Boolean ADCPlay = adcReady;
		Boolean cbReady = this.CBVideo.HasVideo(this.currentPlacement.ToString());
		if (cbReady)
		{
			cbReady = this.CBAvailable;
		}
		
		Boolean CBPlay = cbReady;
		// Example: weights ADC 1 and CB 3 give Random.Range(0, 4) in 0..3, so ADCVideo plays only
		// on 0, a one in four chance.
		if (CBPlay && ADCPlay)
		{
			if (UnityEngine.Random.Range(0, this.ADCShowWeight + this.CBShowWeight) < this.ADCShowWeight)
			{
				this.ADCVideo.ShowVideo(this.currentPlacement.ToString());
			}
			else
			{
				this.CBVideo.ShowVideo(this.currentPlacement.ToString());
			}
		}
		else
		{
			if (ADCPlay)
			{
				this.ADCVideo.ShowVideo(this.currentPlacement.ToString());
			}
			else
			{
				if (CBPlay)
				{
					this.CBVideo.ShowVideo(this.currentPlacement.ToString());
				}
				else
				{
					// With neither adapter ready, an OK message is queued with VideoFailed passed
					// as its callback.
					MessageManager.Instance().AddOKMessage(Language.Get("Error", "Menu"), Language.Get("VideoAdError", "Tip"), new MethodCallable(this.VideoFailed));
				}
			}
		}
	}
	
	private void MuteAndBlack()
	{
		Database.Instance().MuteOn();
	}
	
	private void CacheVideo()
	{
		// ADCVideo gets one cache request with an empty placement. CBVideo is cached under each of
		// the four names, which match the Placement ToString values used by HasVideo and
		// ShowVideo.
		this.ADCVideo.CacheVideo(string.Empty);
		this.CBVideo.CacheVideo("catSlot");
		this.CBVideo.CacheVideo("catUpgrade");
		this.CBVideo.CacheVideo("reborn");
		this.CBVideo.CacheVideo("shipUpgrade");
	}
	
	private void VideoSuccess()
	{
		WatchVideoManager self = this;
		Database.Instance().MuteOff();
		if (this.videoPlayedSuccess != null)
		{
			this.videoPlayedSuccess.Call(new object[0]);
		}
		
		// The count is incremented after the caller's callback and saved at once, so it persists
		// in PlayerPrefs. ResetLimit zeroes all four counts.
		Placement current = this.currentPlacement;
		if (current == Placement.catSlot)
		{
			this.catSlotPlayTimes += 1;
			PlayerPrefs.SetInt("catSlotPlayTimes", this.catSlotPlayTimes);
		}
		else
		{
			if (current == Placement.catUpgrade)
			{
				this.catUpgradePlayTimes += 1;
				PlayerPrefs.SetInt("catUpgradePlayTimes", this.catUpgradePlayTimes);
			}
			else
			{
				if (current == Placement.reborn)
				{
					this.rebornPlayTimes += 1;
					PlayerPrefs.SetInt("rebornPlayTimes", this.rebornPlayTimes);
				}
				else
				{
					if (current == Placement.shipUpgrade)
					{
						this.shipUpgradePlayTimes += 1;
						PlayerPrefs.SetInt("shipUpgradePlayTimes", this.shipUpgradePlayTimes);
					}
				}
			}
		}
		
		self.CacheVideo();
	}
	
	private void VideoFailed()
	{
		WatchVideoManager self = this;
		Database.Instance().MuteOff();
		if (this.videoPlayedFailed != null)
		{
			this.videoPlayedFailed.Call(new object[0]);
		}
		
		self.CacheVideo();
	}
	
	private void FinishVideoWithSuccess()
	{
		WatchVideoManager self = this;
		// Order: the beforeMsgBox callback runs, audio is unmuted, then VideoSuccess runs the
		// success callback, records the play and re-caches.
		if (this.videoBeforeMsgBox != null)
		{
			this.videoBeforeMsgBox.Call(new object[0]);
		}
		
		Database.Instance().MuteOff();
		self.VideoSuccess();
	}
	
	private void FinishVideoWithFailure()
	{
		if (this.videoBeforeMsgBox != null)
		{
			this.videoBeforeMsgBox.Call(new object[0]);
		}
		
		Database.Instance().MuteOff();
		// An adapter failure shows the same error message as having no video, with VideoFailed
		// passed as its callback. No play is counted.
		MessageManager.Instance().AddOKMessage(Language.Get("Error", "Menu"), Language.Get("VideoAdError", "Tip"), new MethodCallable(this.VideoFailed));
	}
	
	/// <summary>
	/// Wraps a parameterless method as a Boo ICallable. Call ignores its arguments and returns
	/// null.
	/// </summary>
	private sealed class MethodCallable : ICallable
	{
		private readonly Action method;
		
		public MethodCallable(Action method)
		{
			this.method = method;
		}
		
		public object Call(object[] args)
		{
			this.method();
			return null;
		}
	}
}
