using Boo.Lang;
using UnityEngine;

/// <summary>
/// A cat on the ship, next to its weapon controller, which hooks itself into the callbacks here.
/// Its energy runs from 100 to 0 over LifeTime seconds; at 0 the cat dies.
/// </summary>
[System.Serializable]
public class CatController : MonoBehaviour
{
	public int level;
	public bool isCatPreview;
	public Entity target;
	public ICallable levelUpFunc;
	public ICallable setTargetFunc;
	public ICallable powerUpFunc;
	public ICallable powerDownFunc;
	public ICallable dieFunc;
	public float LifeTime;
	public exSprite avatar;
	public GameObject preview;
	public GameObject attackPreview;
	public GameObject deadBody;
	public exSpriteFont text;
	public float hitDownEnergy = 20;

	private float energy = 100;
	private float textToggle;
	private bool dead;

	public virtual void Update()
	{
		if (textToggle > 0)
		{
			textToggle -= TimerController.deltaTime;
			if (textToggle <= 0)
				text.gameObject.SetActive(false);
		}

		if (isCatPreview || LifeTime <= 0 || dead)
			return;
		energy -= 100 / LifeTime * TimerController.deltaTime;
		if (energy <= 0)
		{
			dead = true;
			MissionManager.Instance().ReportCatDie();
			Die();
		}
	}

	public virtual void LevelUp(int _level)
	{
		level = _level;
		if (levelUpFunc != null)
			levelUpFunc.Call(new object[0]);
	}

	public virtual void SetTarget(Entity _target)
	{
		target = _target;
		if (setTargetFunc != null)
			setTargetFunc.Call(new object[0]);
	}

	public virtual void PowerUp()
	{
		if (powerUpFunc != null)
			powerUpFunc.Call(new object[0]);
	}

	public virtual void PowerDown()
	{
		if (powerDownFunc != null)
			powerDownFunc.Call(new object[0]);
	}

	/// <summary>
	/// dieFunc (the slot's Sell) empties the slot and destroys the cat; without one the cat just
	/// goes.
	/// </summary>
	public virtual void Die()
	{
		if (dieFunc != null)
			dieFunc.Call(new object[0]);
		else
			Destroy(gameObject);
	}

	public virtual void Hurt(float _damage)
	{
		energy = Mathf.Max(energy - _damage, 0);
	}

	/// <summary>
	/// Knocked down by a bomb or a positron blast.
	/// </summary>
	public virtual void HitDown()
	{
		Hurt(hitDownEnergy);
		ShowText("@.@", 1, true);
	}

	public virtual float GetEnergy()
	{
		return energy;
	}

	public virtual void AddEnergy(float _energy)
	{
		energy = Mathf.Min(energy + _energy, 100);
	}

	public virtual void FullEnergy()
	{
		energy = 100;
	}

	/// <summary>
	/// A tired cat, worth replacing.
	/// </summary>
	public virtual bool LowHealth()
	{
		return energy < 30;
	}

	/// <summary>
	/// A cat about to die.
	/// </summary>
	public virtual bool GetAlert()
	{
		return energy < 15;
	}

	/// <summary>
	/// Shows an emote bubble for _time seconds; unless _force, a bubble already showing stays.
	/// </summary>
	public virtual void ShowText(string _text, float _time, bool _force)
	{
		if (!_force && textToggle > 0)
			return;
		text.text = _text;
		text.gameObject.SetActive(true);
		textToggle = _time;
	}
}
