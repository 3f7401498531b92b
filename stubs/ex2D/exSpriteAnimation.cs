// Stand-in for ex2D's exSpriteAnimation: keeps which clip plays, at which frame, and whether paused.
using System.Collections.Generic;
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour
{
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public exSpriteAnimClip defaultAnimation;

	string playing;
	int frame;
	bool paused;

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
}
