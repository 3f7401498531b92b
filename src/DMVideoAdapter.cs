/*
 * Implements every VideoAdapter hook as a no-op, and HasVideo always returns false, so it never
 * reports a video as ready. Its two finish methods do nothing either.
 */
using System;

[Serializable]
public class DMVideoAdapter : VideoAdapter
{
	public DMVideoAdapter()
	{
	}
	
	public override void OnEnable()
	{
	}
	
	public override void OnDisable()
	{
	}
	
	public virtual void Awake()
	{
	}
	
	public override void Start()
	{
	}
	
	public override void CacheVideo(String placement)
	{
	}
	
	public override bool HasVideo(String placement)
	{
		return false;
	}
	
	public override void ShowVideo(String placement)
	{
	}
	
	public virtual void OnVideoFinishSuccess()
	{
	}
	
	public virtual void OnVideoFinishFailure()
	{
	}
}
