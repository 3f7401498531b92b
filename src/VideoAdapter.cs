/*
 * Base MonoBehaviour for video providers, in which every method is an empty virtual and HasVideo
 * returns false. WatchVideoManager assigns finishVideoWithSuccess and finishVideoWithFailure, and
 * a subclass such as CBVideoAdapter invokes them when a video ends.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class VideoAdapter : MonoBehaviour
{
	public ICallable finishVideoWithSuccess;
	
	public ICallable finishVideoWithFailure;
	
	public VideoAdapter()
	{
	}
	
	public virtual void OnEnable()
	{
	}
	
	public virtual void OnDisable()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Init()
	{
	}
	
	public virtual void CacheVideo(String placement)
	{
	}
	
	public virtual bool HasVideo(String placement)
	{
		return false;
	}
	
	public virtual void ShowVideo(String placement)
	{
	}
}
