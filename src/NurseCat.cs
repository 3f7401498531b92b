/*
 * Heals the most tired equipped cat on a two-stage timer. In stage 0 it waits `interval` (halved
 * by PowerUp), then starts the heal animation if it has a target, or searches each frame until it
 * finds one. Stage 1 lasts healInterval. The energy is given when the timer crosses its midpoint,
 * and then the cat returns to idle. Awake registers the cat callbacks and shows the idle object.
 */
using UnityEngine;
[System.Serializable]
public class NurseCat : MonoBehaviour {
	float toggle = 0;
	public float interval = 2;
	public float healInterval = 0.5f;
	public CatController cat;
	public float healEnergy = 10;
	public GameObject actionObj;
	public GameObject idleObj;
	public exSpriteAnimation actionAnimation;
	public CatController targetCat;
	int stage = 0;
	InputManager im;
	public ParticleEmitter heart;
	public GameObject heartPrefab;
	float intervalFactor = 1;
	public float baseHeal;
	public float baseInterval;
	public virtual void  Awake (){
		im = InputManager.Instance();
		if(cat != null)
		{
			cat.levelUpFunc = new CallableAction(LevelUp);
			cat.setTargetFunc = new CallableAction(SetTarget);
			cat.powerUpFunc = new CallableAction(PowerUp);
			cat.powerDownFunc = new CallableAction(PowerDown);
		}
		idleObj.SetActive(true);
		actionObj.SetActive(false);
	}
	public virtual void  Start (){
	}
	public virtual void  Update (){
		// This local shadows the field, so the field keeps its base value and only the local holds
		// the scaled one.
		float interval = this.interval * intervalFactor;
		if (stage == 0)
		{
			if(toggle >= interval)
			{
				if(targetCat != null)
				{
					toggle += TimerController.deltaTime;
					// The leftover time carries into stage 1 and counts toward healInterval.
					toggle -= interval;
					stage = 1;
					HealAction();
				}else{
					// The timer is not advanced here, so the search repeats every frame until a
					// cat is found.
					SerachCat();
				}
			}else
			{
				toggle += TimerController.deltaTime;
			}
		}else
		if (stage == 1)
		{
			if(toggle >= healInterval)
			{
				toggle += TimerController.deltaTime;
				toggle -= healInterval;
				HealFinish();
			}else{
				// Fires once, on the frame that crosses the midpoint. For example, with
				// healInterval 0.5, toggle 0.24 plus delta 0.02 passes 0.25.
				if((toggle < healInterval / 2) && (toggle+TimerController.deltaTime > healInterval/2))
				{
					Heal();
				}
				toggle += TimerController.deltaTime;
			}
		}
	}
	public virtual void  SerachCat (){
		// Starting at 100 means cats at 100 energy or more are never chosen. On ties, the earliest
		// slot wins. If nothing qualifies, targetCat is left null.
		float minEnergy = 100;
		targetCat = null;
		for(int i = 0; i < im.equipSlots.Length ; i ++)
		{
			if(im.equipSlots[i].weaponObj != null)
				if(im.equipSlots[i].weapon != null)
					if(im.equipSlots[i].weapon.type != WeaponType.Nurse)
						if(im.equipSlots[i].cat.GetEnergy() < minEnergy)
						{
							minEnergy = im.equipSlots[i].cat.GetEnergy();
							targetCat = im.equipSlots[i].cat;
						}
		}		
	}
	public virtual void  HealAction (){
		if(actionObj.activeInHierarchy == false)
		{
			idleObj.SetActive(false);
			actionObj.SetActive(true);
		}
		actionAnimation.Stop();
		actionAnimation.PlayDefault();
	}
	public virtual void  Heal (){
		// The target is searched again at the midpoint, so it may differ from the cat found in
		// stage 0.
		SerachCat();
		if(targetCat != null)
		{
			// A preview cat still shows the heart but gives no energy.
			if(!cat.isCatPreview)
			{
				targetCat.AddEnergy(healEnergy);
				targetCat.ShowText("^ ^", 0.5f, true);
			}
			GenerateHeart(targetCat.transform.position + new Vector3(0, 10, -0.5f));
		}
	}
	public virtual void  HealFinish (){
		stage = 0;
		if(idleObj.activeInHierarchy == false)
		{
			idleObj.SetActive(true);
			actionObj.SetActive(false);
		}
	}	
	public virtual void  GenerateHeart ( Vector3 _pos  ){
		Instantiate(heartPrefab, _pos, Quaternion.identity);
	}
	public virtual void  LevelUp (){
		WeaponManager wm = WeaponManager.Instance();
		// Heal per action is the per-second value times the base interval, e.g. 8 times 2 gives
		// 16.
		healEnergy = wm.GetCatDps( WeaponType.Nurse ) * baseInterval;
		interval = baseInterval;
	}
	public virtual float  GetHeal ( int _level  ){
		WeaponManager wm = WeaponManager.Instance();
		return wm.GetCatDps( WeaponType.Nurse, _level ) * baseInterval;
	}
	public virtual float  GetSpeed (){
		return 1 / baseInterval;
	}
	public virtual void  RankUp (){
		
	}
	public virtual void  PowerUp (){
		intervalFactor = 0.5f;
	}
	public virtual void  PowerDown (){
		intervalFactor = 1;
	}
	public virtual void  SetTarget (){
	}
}
