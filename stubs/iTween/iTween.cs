// Stand-in for the iTween tweening plug-in: each tween is an iTween component on the tweened object, advanced by the player loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// easeOutExpo is the curve of a tween that names none.
	public enum EaseType { linear, spring, easeInQuad, easeOutQuad, easeInOutQuad, easeOutCubic, easeOutBack, easeOutBounce, easeOutExpo }

	public enum LoopType { none, loop, pingPong }

	static GameObject cameraFade;
	static Texture2D cameraFadeTexture;
	static float cameraFadeAmount;

	string type;
	Hashtable args;
	float time, delay, elapsed, lastRealTime;
	EaseType ease;
	LoopType loop;
	bool realTime, isLocal, begun, done, reverse;
	Vector3 from, to;
	object valueFrom, valueTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd trailing argument is silently dropped here, unlike iTween's Hash, which logs an
		// error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate");
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale");
	}

	// Jumps to the given scale, then tweens back to the current one.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, "scale");
		tween.to = target.transform.localScale;
		tween.from = tween.Target(tween.to, "scale");
		target.transform.localScale = tween.from;
		tween.begun = true;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value");
	}

	// x/y/z (or amount) are the largest offsets; the shake dies down and the object returns to its place.
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, "shake");
	}

	// The scale swings by up to amount around its current value and settles back.
	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), "punch");
	}

	public static void Stop(GameObject target)
	{
		foreach (Component c in target.GetComponents(typeof(iTween)))
			((iTween)c).Kill();
	}

	public static void CameraFadeAdd(Texture2D texture)
	{
		// The fade object gets no component here, so nothing is drawn; iTween's CameraFadeAdd
		// builds a full-screen GUITexture showing the texture.
		FadeObject();
		cameraFadeTexture = texture;
	}

	public static void CameraFadeSwap(Texture2D texture)
	{
		cameraFadeTexture = texture;
	}

	public static void CameraFadeFrom(float amount, float time)
	{
		float current = cameraFadeAmount;
		cameraFadeAmount = amount;
		CameraFadeTo(Hash("amount", current, "time", time));
	}

	// Tweens the fade's opacity to amount (0 clear, 1 covered).
	public static void CameraFadeTo(Hashtable args)
	{
		Launch(FadeObject(), args, "fade");
	}

	static GameObject FadeObject()
	{
		if (cameraFade == null)
			cameraFade = new GameObject("iTween Camera Fade");
		return cameraFade;
	}

	static iTween Launch(GameObject target, Hashtable args, string type)
	{
		// A new tween of a kind replaces the one running on the object.
		if (type != "value")
			foreach (Component c in target.GetComponents(typeof(iTween)))
				if (((iTween)c).type == type)
					((iTween)c).Kill();
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		tween.type = type;
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.time = tween.Float("time", 1f);
		tween.delay = tween.Float("delay", 0f);
		tween.ease = tween.args["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
		tween.loop = tween.args["looptype"] is LoopType l ? l : LoopType.none;
		tween.realTime = tween.args["ignoretimescale"] is bool r && r;
		tween.isLocal = tween.args["islocal"] is bool local && local;
		tween.lastRealTime = Time.realtimeSinceStartup;
		Engine.NextFrame(tween.Tick);
		return tween;
	}

	public virtual void Update()
	{
		Advance(Delta());
	}

	// The loop runs no Update on an inactive object, so its tween is advanced here.
	void Tick()
	{
		if (done || this == null)
			return;
		// Here a tween on an inactive object keeps advancing. With iTween itself it waits, since
		// its Update does not run.
		if (!gameObject.activeInHierarchy)
			Advance(Delta());
		Engine.NextFrame(Tick);
	}

	float Delta()
	{
		if (!realTime)
			return Time.deltaTime;
		float now = Time.realtimeSinceStartup;
		float dt = now - lastRealTime;
		lastRealTime = now;
		return dt;
	}

	void Advance(float dt)
	{
		if (done)
			return;
		if (delay > 0)
		{
			delay -= dt;
			if (delay > 0)
				return;
			dt = -delay;
			delay = 0;
		}
		if (!begun)
		{
			Begin();
			begun = true;
		}
		elapsed += dt;
		if (elapsed >= time)
		{
			if (loop == LoopType.none)
			{
				Finish();
				return;
			}
			elapsed = time > 0 ? elapsed % time : 0;
			if (loop == LoopType.pingPong)
				reverse = !reverse;
		}
		float t = time > 0 ? elapsed / time : 1;
		Apply(reverse ? 1 - t : t);
	}

	void Begin()
	{
		Transform tr = transform;
		switch (type)
		{
			case "move":
				from = isLocal ? tr.localPosition : tr.position;
				to = Target(from, "position");
				break;
			case "rotate":
				from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				to = Target(from, "rotation");
				break;
			case "scale":
				from = tr.localScale;
				to = Target(from, "scale");
				break;
			case "punch":
				from = tr.localScale;
				to = Target(Vector3.zero, "amount");
				break;
			case "shake":
				from = isLocal ? tr.localPosition : tr.position;
				to = Target(Vector3.zero, "amount");
				break;
			case "fade":
				valueFrom = cameraFadeAmount;
				valueTo = Float("amount", 0f);
				break;
			default:
				valueFrom = args["from"];
				valueTo = args["to"];
				break;
		}
	}

	void Apply(float t)
	{
		Transform tr = transform;
		float e = Ease(ease, t);
		switch (type)
		{
			case "move":
				SetPosition(from + (to - from) * e);
				break;
			case "rotate":
				Vector3 angles = new Vector3(Angle(from.x, to.x, e), Angle(from.y, to.y, e), Angle(from.z, to.z, e));
				if (isLocal)
					tr.localEulerAngles = angles;
				else
					tr.eulerAngles = angles;
				break;
			case "scale":
				tr.localScale = from + (to - from) * e;
				break;
			case "punch":
				tr.localScale = from + to * ((1 - t) * Mathf.Sin(t * Mathf.PI * 6));
				break;
			case "shake":
				float k = 1 - t;
				SetPosition(from + new Vector3(UnityEngine.Random.Range(-to.x, to.x) * k, UnityEngine.Random.Range(-to.y, to.y) * k, UnityEngine.Random.Range(-to.z, to.z) * k));
				break;
			default:
				object value = Value(e);
				if (type == "fade")
					cameraFadeAmount = (float)value;
				Send("onupdate", "onupdatetarget", value);
				break;
		}
	}

	void Finish()
	{
		Apply(1);
		done = true;
		Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
		Destroy(this);
	}

	void Kill()
	{
		if (done)
			return;
		done = true;
		Destroy(this);
	}

	// The method named by nameKey gets value; the receiver is the object under targetKey, else the
	// tweened object.
	void Send(string nameKey, string targetKey, object value)
	{
		object method = args[nameKey];
		if (method == null)
			return;
		GameObject target = args[targetKey] as GameObject ?? gameObject;
		if (value == null)
			target.SendMessage((string)method);
		else
			target.SendMessage((string)method, value);
	}

	void SetPosition(Vector3 p)
	{
		if (isLocal)
			transform.localPosition = p;
		else
			transform.position = p;
	}

	// The value keyed by key (a Vector3) with single axes x/y/z set over it.
	Vector3 Target(Vector3 v, string key)
	{
		if (args[key] is Vector3 whole)
			v = whole;
		v.x = Float("x", v.x);
		v.y = Float("y", v.y);
		v.z = Float("z", v.z);
		return v;
	}

	float Float(string key, float otherwise)
	{
		object v = args[key];
		return v == null ? otherwise : Convert.ToSingle(v);
	}

	object Value(float e)
	{
		if (valueFrom is Color)
		{
			Color a = (Color)valueFrom, b = (Color)valueTo;
			return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
		}
		if (valueFrom is Vector3)
		{
			Vector3 a = (Vector3)valueFrom, b = (Vector3)valueTo;
			return a + (b - a) * e;
		}
		float fa = Convert.ToSingle(valueFrom), fb = Convert.ToSingle(valueTo);
		return fa + (fb - fa) * e;
	}

	// Shortest way round from a to b, a share e of it.
	static float Angle(float a, float b, float e)
	{
		float delta = ((b - a) % 360 + 540) % 360 - 180;
		return a + delta * e;
	}

	static float Ease(EaseType type, float t)
	{
		float u = 1 - t;
		switch (type)
		{
			case EaseType.linear:
				return t;
			case EaseType.spring:
				// This is a simple damped cosine, unlike iTween's sine-based spring curve, so the
				// overshoot and settling differ from the plug-in.
				return 1 - u * u * Mathf.Cos(t * Mathf.PI * 2.5f);
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeOutQuad:
				return 1 - u * u;
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
			case EaseType.easeOutCubic:
				return 1 - u * u * u;
			case EaseType.easeOutBack:
				return 1 + u * u * (1.70158f - 2.70158f * u);
			case EaseType.easeOutBounce:
				if (t < 1 / 2.75f)
					return 7.5625f * t * t;
				if (t < 2 / 2.75f)
					return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
				if (t < 2.5f / 2.75f)
					return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
				return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
			default:
				return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		}
	}
}
