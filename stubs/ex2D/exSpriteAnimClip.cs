// Stand-in for ex2D's exSpriteAnimClip, an animation clip asset: its name, length, wrap mode and events.
using System.Collections.Generic;
using UnityEngine;

public class exSpriteAnimClip : UnityEngine.Object
{
	// At its time, the method named is sent to the animated object.
	public class EventInfo
	{
		public float time;
		public string methodName;
	}

	public float length;
	public WrapMode wrapMode;
	public List<EventInfo> eventInfos = new List<EventInfo>();
}
