/*
 * Runs a ship skill's cooldown and its button. Fire spends a ready skill and resets toggle to 0.
 * Update then counts toggle up to interval while drawing progress through the button's circle
 * material, and sets ready, which re-enables the button. Consumable skills also take one from
 * their Database count per use and switch themselves off at zero.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class ShipSkill : MonoBehaviour
{
	public ICallable openFunc;
	public ICallable rebornFunc;
	public SkillButton button;
	public ICallable levelUpFunc;
	public int level;
	public float toggle;
	public float interval;
	public bool ready;
	public bool consume;
	public ShipSkillType shipSkill;
	public exSprite icon;
	private InputManager im;

	
	public virtual void  SetReady()
	{
		// Ends the cooldown at once, so v is always 1 here.
		toggle = interval;
		float v = Mathf.InverseLerp(0, interval, toggle);
		button.HPCircle.gameObject.SetActive(false);
		button.HPCircle.renderer.material.SetFloat("_Cutoff", v);
		ready = true;
	}

	
	public virtual void  Awake()
	{
		im = InputManager.Instance();
	}

	
	public virtual void  Start()
	{
		toggle = 0;
		if (consume)
		{
			Database db = Database.Instance();
			button.SetCount(db.shipSkills[(int)shipSkill].count);
			// A consumable skill with nothing left starts disabled, and enabled = false stops
			// Update from running.
			if (db.shipSkills[(int)shipSkill].count == 0)
			{
				if (button.btn.alive)
				{
					button.btn.SetEnabled(false);
					button.HPCircle.gameObject.SetActive(false);
					button.HPCircle.renderer.material.SetFloat("_Cutoff",0.0001f);
				}
				enabled = false;
			}
		}
	}

	
	public virtual void  Update()
	{
		// Debug key, with the DEBUG switch on: ends the cooldown.
		if (Stats.Analytics.DEBUG && Input.GetKeyDown(KeyCode.E))
			toggle = interval;

		if (ready)
		{
			// Checking btn.alive makes the ready sound play once per cooldown rather than every
			// frame.
			if (!button.btn.alive)
			{
				AudioManager.Instance().PlaySFX( PlayerController.Instance().readySound );
				button.btn.SetEnabled(true);
			}
		}
		else
		{
			
			if (button.btn.alive)
				button.btn.SetEnabled(false);

			if (toggle < interval)
			{
				toggle += TimerController.deltaTime;
				// Maps progress to a _Cutoff value falling from about 1 to 0. With interval 10 and
				// toggle 5 it is (5 − 10.1) / (0.1 − 10.1) = 0.51, then clamped to 0.01–0.99.
				float v = Mathf.InverseLerp(interval + 0.1f, 0.1f, toggle);
				v = Mathf.Clamp(v, 0.01f, 0.99f);
				button.HPCircle.gameObject.SetActive(true);
				button.HPCircle.renderer.material.SetFloat("_Cutoff", v);
			}
			else
			{
				  button.HPCircle.gameObject.SetActive(false);
				
				for (int i = 0; i < im.equipSlots.Length; ++i)
				{
					if (im.equipSlots[i].cat != null)
						im.equipSlots[i].cat.ShowText("^.^", 3, true);
				}
					
				ready = true;
			}
			
		}
	}

	
	public virtual bool  Fire()
	{
		if (!PlayerController.Instance().ent.alive)
			return false;

		// Returns true only when the skill actually fired; a dead player or an unfinished cooldown
		// gives false.
		if (ready)
		{
			
			toggle = 0;
			ready = false;
			TutorialManager.Instance().FireTutorial();
			if (consume)
			{
				MissionManager.Instance().ReportShipSkill(shipSkill);
				Database db = Database.Instance();
				db.shipSkills[(int)shipSkill].count = db.shipSkills[(int)shipSkill].count - 1;
				button.SetCount(db.shipSkills[(int)shipSkill].count);
				if (db.shipSkills[(int)shipSkill].count == 0)
				{
					
					
					if (button.btn.alive)
					{
						button.btn.SetEnabled(false);
						button.btn.gameObject.SetActive(false);

						button.HPCircle.renderer.material.SetFloat("_Cutoff", 0.0001f);
						button.HPCircle.gameObject.SetActive(false);
					}
					enabled = false;
				}
			}
			else
			{
				// Non-consumable skills start the player's screenshot coroutine instead.
				StartCoroutine(PlayerController.Instance().TakeScreenShot(1));
			}
			return true;
		}
		else
			return false;
	}

	
	public virtual void  LevelUp(int _level)
	{
		
		level = _level;
		// levelUpFunc is called with no arguments, after the new level has been stored.
		if (levelUpFunc != null)
			levelUpFunc.Call(new object[0]);
	}

	
	public virtual void  Main()
	{
	}
}
