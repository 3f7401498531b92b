/*
 * Holds a share title, message and texture for friends and timeline sharing; Start routes the two
 * buttons to ShareToFriend and ShareToTimeline. SetFriendsMessage also shows its message in
 * tContent.
 */
using UnityEngine;

[System.Serializable]
public class SharePanel : BasePanel
{
	public CustomButton shareBtn;
	public CustomButton timelineBtn;
	
	public exSpriteFont tContent;
	
	string friendsMessage;
	string timelineMessage;
	string friendsTitle;
	string timelineTitle;
	public Texture2D shareTexture;

	public override void Start()
	{
		// Base setup runs first, before the buttons are wired.
		base.Start();
		shareBtn.releaseFunc = new CallableAction(ShareToFriend);
		timelineBtn.releaseFunc = new CallableAction(ShareToTimeline);
	}

	public virtual void ShareToTimeline()
	{
	}

	public virtual void ShareToFriend()
	{
	}

	public virtual void SetFriendsMessage(string _title, string _msg)
	{
		friendsTitle = _title;
		friendsMessage = _msg;
		tContent.text = _msg;
	}

	public override void ShowMenu()
	{
	}

	public virtual void SetTimelineMessage(string _title, string _msg)
	{
		timelineTitle = _title;
		timelineMessage = _msg;
	}
	
	public virtual void SetShareTexture(Texture2D _tex)
	{
		shareTexture = _tex;
	}
}
