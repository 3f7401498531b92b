using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game clock. deltaTime follows Time.timeScale (0 while paused); realDeltaTime is the real time of
/// the frame and keeps running at timeScale 0. Both are read from the engine when asked, so they
/// are right in the same frame whatever the script order.
/// </summary>
[System.Serializable]
public class TimerController : MonoBehaviour
{
	[System.NonSerialized]
	private static TimerController instance;

	private static int realFrame = -1;
	private static float lastRealtime;
	private static float realDelta;

	private class Timer
	{
		public float time;
		public GameObject target;
		public string method;
		public bool ignoreTimeScale;
	}

	private List<Timer> timers = new List<Timer>();
	private float slowTime;
	private float normalScale = 1;

	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}

	public static float realDeltaTime
	{
		get
		{
			// Sampled on the first read of each frame; Update reads it every frame so a frame is
			// never skipped.
			if (Time.frameCount != realFrame)
			{
				realFrame = Time.frameCount;
				// Never negative, should the engine clock restart.
				realDelta = Mathf.Max(0, Time.realtimeSinceStartup - lastRealtime);
				lastRealtime = Time.realtimeSinceStartup;
			}
			return realDelta;
		}
	}

	public static TimerController Instance()
	{
		if (instance == null)
			instance = FindObjectOfType(typeof(TimerController)) as TimerController;
		return instance;
	}

	/// <summary>
	/// Runs the game at _scale for _duration real seconds, then returns to the scale it had.
	/// </summary>
	public virtual void SetSlowTime(float _scale, float _duration)
	{
		if (slowTime <= 0)
			normalScale = Time.timeScale;
		Time.timeScale = _scale;
		slowTime = _duration;
	}

	/// <summary>
	/// Sends _method to _target after _time seconds, real ones when _ignoreTimeScale is set.
	/// </summary>
	public virtual void AddTimer(float _time, GameObject _target, string _method, bool _ignoreTimeScale)
	{
		Timer t = new Timer();
		t.time = _time;
		t.target = _target;
		t.method = _method;
		t.ignoreTimeScale = _ignoreTimeScale;
		timers.Add(t);
	}

	public virtual void Update()
	{
		float real = realDeltaTime;
		if (slowTime > 0)
		{
			slowTime -= real;
			if (slowTime <= 0)
				Time.timeScale = normalScale;
		}

		for (int i = timers.Count - 1; i >= 0; i--)
		{
			Timer t = timers[i];
			t.time -= t.ignoreTimeScale ? real : deltaTime;
			if (t.time <= 0)
			{
				timers.RemoveAt(i);
				if (t.target != null)
					t.target.SendMessage(t.method);
			}
		}
	}
}
