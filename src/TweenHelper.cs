using UnityEngine;

/// <summary>
/// Tweens iTween cannot do alone: an exSprite's colour (iTween.FadeTo cannot reach it) and an
/// entity's speed. The static calls run an iTween ValueTo from 0 to 1 on the object, whose updates
/// reach the helper component of that kind on it. A new tween stops the object's running ones.
/// </summary>
[System.Serializable]
public class TweenHelper : MonoBehaviour
{
	public TweenType type;

	private exSprite sprite;
	private Color fromColor;
	private Color toColor;
	private Entity ent;
	private float fromSpeed;
	private float toSpeed;

	public static void FadeTo(GameObject _obj, float _time, float _alpha)
	{
		FadeTo(_obj, _time, _alpha, iTween.LoopType.none);
	}

	public static void FadeTo(GameObject _obj, float _time, float _alpha, iTween.LoopType _loop)
	{
		Color color = (_obj.GetComponent(typeof(exSprite)) as exSprite).color;
		color.a = _alpha;
		ColorTo(_obj, _time, color, _loop);
	}

	public static void ColorTo(GameObject _obj, float _time, Color _color, iTween.LoopType _loop)
	{
		TweenHelper helper = Get(_obj, TweenType.Color);
		helper.sprite = _obj.GetComponent(typeof(exSprite)) as exSprite;
		helper.fromColor = helper.sprite.color;
		helper.toColor = _color;
		Run(_obj, _time, _loop, "TweenColor");
	}

	/// <summary>
	/// Eases ent.velocity.x from its value now to _speed.
	/// </summary>
	public static void SpeedTo(Entity _ent, float _time, float _speed)
	{
		TweenHelper helper = Get(_ent.gameObject, TweenType.Speed);
		helper.ent = _ent;
		helper.fromSpeed = _ent.velocity.x;
		helper.toSpeed = _speed;
		Run(_ent.gameObject, _time, iTween.LoopType.none, "TweenSpeed");
	}

	public static void Stop(GameObject _obj)
	{
		iTween.Stop(_obj);
	}

	private static TweenHelper Get(GameObject _obj, TweenType _type)
	{
		Component[] helpers = _obj.GetComponents(typeof(TweenHelper));
		for (int i = 0; i < helpers.Length; i++)
		{
			if ((helpers[i] as TweenHelper).type == _type)
				return helpers[i] as TweenHelper;
		}
		TweenHelper helper = _obj.AddComponent(typeof(TweenHelper)) as TweenHelper;
		helper.type = _type;
		return helper;
	}

	private static void Run(GameObject _obj, float _time, iTween.LoopType _loop, string _update)
	{
		iTween.Stop(_obj);
		iTween.ValueTo(_obj, iTween.Hash("from", 0f, "to", 1f, "time", _time, "looptype", _loop, "onupdate", _update));
	}

	public virtual void TweenColor(float _t)
	{
		sprite.color = Color.Lerp(fromColor, toColor, _t);
	}

	public virtual void TweenSpeed(float _t)
	{
		ent.velocity.x = Mathf.Lerp(fromSpeed, toSpeed, _t);
	}
}
