// Stand-in for ex2D's exSpriteAnimation: keeps which clip plays, at which frame, and whether paused; a clip of its
// animations runs its length and sends its events.
using System.Collections.Generic;
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour
{
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public exSpriteAnimClip defaultAnimation;

	string playing;
	int frame;
	bool paused;
	float time;

	public void Play(string name)
	{
		SetFrame(name, 0);
	}

	public void PlayDefault()
	{
		if (defaultAnimation != null)
			Play(defaultAnimation.name);
	}

	public void SetFrame(string name, int frame)
	{
		playing = name;
		this.frame = frame;
		paused = false;
		time = 0;
	}

	public void Stop()
	{
		playing = null;
		frame = 0;
	}

	public void Pause()
	{
		paused = true;
	}

	public bool IsPlaying(string name)
	{
		return playing == name && !paused;
	}

	void Update()
	{
		exSpriteAnimClip clip = playing == null || paused ? null : animations.Find(c => c.name == playing);
		if (clip != null && !Engine.RunClip(gameObject, ref time, Time.deltaTime, clip.length, clip.wrapMode == WrapMode.Loop, clip.eventInfos.ConvertAll(e => (e.time, e.methodName))))
			Stop();
	}
}
