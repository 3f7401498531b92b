/*
 * Drives a computer-controlled player that moves weapon blocks from weapon slots onto equip slots.
 * GameStart copies the active equip slots and alive weapon slots into curPlan. After UpdateWeapons
 * arms a countdown, Update waits out the interval and calls UpdatePoint. UpdatePoint refreshes
 * curPlan from the live slots, enumerates every assignment through GetPlan and scores each one
 * with GetPlanPoint. It then replays the best plan through Action as simulated drags, and Action
 * re-arms the countdown. Afterwards the attack and revive weights are retuned from the player
 * ship's HP, expected weapons are ranked, and weapon slots not holding a top-two weapon are
 * emptied.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AIManager : MonoBehaviour
{	
	[System.NonSerialized]
	static AIManager instance;
	WeaponManager		wm;
	InputManager		im;
	GameManager			gm;
	Database			data;
	/// <summary>
	/// Countdown state read by Update: 0 idles, 1 accumulates toggle until it reaches interval and
	/// then runs UpdatePoint, and 2 has an empty branch.
	/// </summary>
	int					stage;
	float				toggle;
	float				interval;
	Vector2				mousePos;
	bool 				mouseDown;
	PlayerController	player;
	
	/// <summary>
	/// Weights applied to attack and revive scores in GetPlanPoint and UpdateExpect. UpdatePoint
	/// resets them from the ship's HP after each plan is chosen.
	/// </summary>
	float				atkFactor = 1f;
	float				revFactor = 0.5f;
	/// <summary>
	/// Holds one PlanInfo per leaf of the GetPlan search. It is created in Start and cleared at the
	/// start of each UpdatePoint.
	/// </summary>
	UnityScript.Lang.Array	plans;
	int					equipCount;
	/// <summary>
	/// weaponCount is the depth at which GetPlan stops recursing and scores a plan. An equipCount
	/// of 0 makes Update do nothing.
	/// </summary>
	int					weaponCount;
	
	PlanInfo			curPlan;
	ExpectWeapon[]		expectWeapons;
	
	/// <summary>
	/// Test timer: when on, Update pauses the game once, on the frame where the accumulated time
	/// first passes testTime.
	/// </summary>
	public	bool		timerOn = false;
	public	float		testTime;
	float				timer;
	
	bool				gameStart = false;

    /// <summary>
    /// Looks the component up once and caches it in the static field. It returns null if no
    /// AIManager exists in the scene.
    /// </summary>
    public static AIManager Instance()
    {
		if(instance == null)
		{
			instance = FindObjectOfType( typeof(AIManager) ) as AIManager;
		}
        return instance;
    }

    public virtual void Awake()
    {
		wm = WeaponManager.Instance();
		im = InputManager.Instance();
		gm = GameManager.Instance();
		data = Database.Instance();
		player = PlayerController.Instance();
    }

	// for simulating take up action
    public virtual void Action(PlanInfo _plan)
    {
		// Replays each recorded move in order. Tap on the source weapon slot's DragItem starts a
		// drag, the input manager's mouse position is moved to the equip slot's screen position,
		// then Release drops it. The position must be set between Tap and Release so the drop
		// happens over the target slot.
		int i;
		for(i=0; i< _plan.actions.length; ++i)
		{
			ActionInfo temp = _plan.actions[i] as ActionInfo;
			
			// start drag
			(temp.weaponSlot.GetComponent(typeof(DragItem)) as DragItem).Tap();
			// drag to up action
			mousePos = Camera.main.WorldToScreenPoint(temp.equipSlot.transform.position);
			im.mousePos = mousePos;
			
			// end drag
			(temp.weaponSlot.GetComponent(typeof(DragItem)) as DragItem).Release();
		}
		// Starts a one-second countdown so Update calls UpdatePoint again.
		UpdateWeapons(1);
    }

	// get weapon counts of one specific weapon type 
    public virtual int GetWeaponCount(PlanInfo _p, WeaponType _type)
    {
		int i;
		int count = 0;
		// Counts equip entries in this plan that hold the given type, including the entry being
		// scored, and skips empty entries.
		for(i=0; i<_p.equips.Length; ++i)
		{
			if(_p.equips[i].weapon == null)
				continue;
			if(_p.equips[i].weapon.type == _type)
				count++;
		}

		return count;
	}

	// get plan's attack and revive ptr
    public virtual void GetPlanPoint(PlanInfo _p)
    {
		// Each filled equip adds base × (equips of the same type + 1) to rev for RepairRobot,
		// otherwise to atk. The base is 10, except when the move replaces an identical weapon on a
		// slot whose cat is alerted: then it is 20 for the first such slot and 9 for later ones.
		// Example: two equips of one attack type, one replacing onto an alerted cat, give 20×3 +
		// 10×3 = 90, which becomes 90 with atkFactor 1.
		int i;
		float point = 0;
		float atk = 0;
		float rev = 0;
		int preAlert = 0;
		
		for(i=0; i<_p.equips.Length; ++i)
		{
			// weapon null, skip
			if(_p.equips[i].weapon == null)
				continue;
			// weapon is revive type
			if(_p.equips[i].weapon.type == WeaponType.RepairRobot)
			{
				if(_p.equips[i].replace)
				{
					if(_p.equips[i].slot.cat != null && _p.equips[i].slot.cat.GetAlert())
					{
						if(preAlert == 0)
						{
							rev += (20 * (GetWeaponCount(_p, WeaponType.RepairRobot) + 1));
						}
						else
						{
							rev += (9 * (GetWeaponCount(_p, _p.equips[i].weapon.type) + 1));
						}
						preAlert++;
					}
					else
						rev += (10 * (GetWeaponCount(_p, _p.equips[i].weapon.type) + 1));
				}
				else
				{
					rev += (10 * (GetWeaponCount(_p, _p.equips[i].weapon.type) + 1));
				}
					
			}
			// weapon is attack type
			else
			{
				if(_p.equips[i].replace)
				{
					if(_p.equips[i].slot.cat != null && _p.equips[i].slot.cat.GetAlert())
					{
						if(preAlert == 0)
						{
							atk += (20 * (GetWeaponCount(_p, _p.equips[i].weapon.type) + 1));
						}
						else
						{
							atk += (9 * (GetWeaponCount(_p, _p.equips[i].weapon.type) + 1));
						}
						preAlert++;
					}
					else
						atk += (10 * (GetWeaponCount(_p, _p.equips[i].weapon.type) + 1));
				}
				else
				{
					atk += (10 * (GetWeaponCount(_p, _p.equips[i].weapon.type) + 1));
				}
			}
		}
		// The weights are applied only after every equip has been summed.
		atk = atk * atkFactor;
		rev = rev * revFactor;
		
		point = rev + atk;
		_p.point = point;  
		// Records how many alerted same-weapon replacements the plan makes.
		_p.replace = preAlert;
	}

	// recursion to get plan points 
    public virtual void GetPlan(PlanInfo _p, int _weaponIndex)
    {
		// Depth-first search over weapons. For weapon k it first recurses with k left unplaced,
		// then tries it in every active equip slot not yet taken (check), recursing and then
		// undoing the move. With 2 weapons and 2 slots this yields 7 plans. The check flag keeps
		// each slot to at most one weapon per plan.
		int i;
		int j;
		
		// all weapons checked
		if(_weaponIndex == weaponCount ) 
		{
			// get points according the situation
			GetPlanPoint(_p);
			
			// add it 
			PlanInfo temp = new PlanInfo(_p);
			// Stores a new PlanInfo built from the current state, because _p keeps being changed
			// and restored as the search backtracks.
			plans.Add(temp);
		
		}
		// first time to add weapons, selecting every possible result
		else
		{
			// skip to next 
			GetPlan(_p, _weaponIndex+1);
			
			// have weapon
			if(_p.weapons[_weaponIndex].weapon != null)
			{
				// change to next weapon and add to plans
				for(j=0; j<_p.equips.Length; ++j)
				{
					// the slot is active && not checked
					if( _p.equips[j].slot.gameObject.activeInHierarchy && !_p.equips[j].check )
					{
						// create action info
						ActionInfo newAct = new ActionInfo(_p.weapons[_weaponIndex].slot, _p.equips[j].slot);
						
						_p.actions.Add(newAct);
						
						// save current operate
						if(_p.equips[j].weapon == _p.weapons[_weaponIndex].weapon)
							_p.equips[j].replace = true;
						else
							_p.equips[j].replace = false;
							
						// Keeps the displaced weapon so the undo step can put it back.
						Weapon temp = _p.equips[j].weapon;
						_p.equips[j].weapon = _p.weapons[_weaponIndex].weapon;
						_p.weapons[_weaponIndex].weapon = null;
						_p.equips[j].check = true;
						// go to next weapon
						GetPlan(_p, _weaponIndex +1);

						// for backtracing, revert everything
						_p.actions.Remove(newAct);
						// The undo order matters: the moved weapon is read back from the slot
						// before temp overwrites it.
						_p.weapons[_weaponIndex].weapon = _p.equips[j].weapon;
						_p.equips[j].weapon = temp;
						_p.equips[j].replace = false;
						_p.equips[j].check = false;

					}
				}
			}
			
		}
	}
	
	// get weapon blocks count of one specific type 
	public virtual int GetCount(WeaponType _type)
	{
		int i;
		int count;
		
		// Starts from the input manager's per-type tally, indexed by the enum's integer value,
		// then adds each weapon slot whose drag is not empty.
		count = im.weaponCount[(int)_type];
		// count weapons being dragged
		for(i=0; i<wm.slots.Length; ++i)
		{
			if(!wm.slots[i].drag.empty)
			{
				if(wm.slots[i].weapon.type == _type)
				{
					count++;
				}
			}
		}
		return count;
	}
	
	public virtual void UpdateExpect()
	{
		// Scores each expected weapon by its available count times the matching weight, then sorts
		// ascending so the last two entries hold the highest scores.
		int i;
		for(i =0; i<expectWeapons.Length; ++i)
		{
			expectWeapons[i].point = GetCount(expectWeapons[i].weapon.type);
			if(expectWeapons[i].weapon.type == WeaponType.RepairRobot)
				expectWeapons[i].point = expectWeapons[i].point * revFactor;
			else
			expectWeapons[i].point = expectWeapons[i].point * atkFactor;
		
		}
		SortByPoint(expectWeapons);
	}
	
	public virtual void ThrowCards()
	{
		int i;
		// Empties every non-empty weapon slot unless its weapon is one of the last two
		// expectWeapons entries. This relies on UpdateExpect having just sorted them.
		for(i=0; i<wm.slots.Length; ++i)
		{
			if(wm.slots[i].drag.empty)
				continue;
			
			if(wm.slots[i].weapon == expectWeapons[expectWeapons.Length-1].weapon ||
				wm.slots[i].weapon == expectWeapons[expectWeapons.Length-2].weapon)
				continue;
			else
				wm.slots[i].Empty();
		}
	}

	// update plan points base on matched weapons 
    public virtual void UpdatePoint()
    {
		int i;
		for(i=0; i< curPlan.equips.Length; ++i)
		{
			if(curPlan.equips[i].slot.weaponObj != null )
				curPlan.equips[i].weapon = curPlan.equips[i].slot.weapon;
			else
				curPlan.equips[i].weapon = null;
			// Flags are reset so GetPlan starts with no slot taken and no replacement recorded.
			curPlan.equips[i].check = false;
			curPlan.equips[i].replace = false;
		}
		
		for(i=0; i<curPlan.weapons.Length; ++i)
		{
			if(!curPlan.weapons[i].slot.drag.empty)
				curPlan.weapons[i].weapon = curPlan.weapons[i].slot.weapon;
			else
				curPlan.weapons[i].weapon = null;
		}
		plans.Clear();
		
		GetPlan(curPlan, 0);
		
		// get max point
		float maxPoint = 0;
		// Keeps the highest point, breaking ties by fewer actions. Because maxPoint starts at 0, a
		// plan must score above 0 to be chosen. If none does, finalPlan stays null, no action
		// runs, and stage stays 0 until UpdateWeapons is called again.
		PlanInfo finalPlan = null;

		for(i=0; i<plans.length; ++i)
		{
			PlanInfo temp = (plans[i] as PlanInfo);
			if(temp.point > maxPoint)
			{
				finalPlan = temp;
				maxPoint = finalPlan.point;
			}
			// if point equal, give way with less steps
			else if(temp.point == maxPoint)
			{
				if(finalPlan == null)
					continue;
				
				if(temp.actions.length < finalPlan.actions.length)
				{
					finalPlan = temp;
					maxPoint = finalPlan.point;
				}
			}
		}
		
		if(finalPlan != null)
			Action(finalPlan);
		
		// adjust ai difficulty factors according to the Enemy HP ratio
		if(player.ship.HP >= player.ship.maxHP * 0.8f )
		{
			// HP bands: at or above 80% of maxHP the weights are 1 and 0.5, from 50% up to 80%
			// they are 1 and 0.7, and below 50% they are 0.6 and 1. For example, maxHP 100 and HP
			// 60 gives 1 and 0.7. These values feed UpdateExpect just below and the next plan
			// search.
			atkFactor = 1f;
			revFactor = 0.5f;
		}
		else if(player.ship.HP < player.ship.maxHP*0.8f && player.ship.HP >= player.ship.maxHP*0.5f)
		{
			atkFactor = 1f;
			revFactor = 0.7f;
		}
		else
		{
			atkFactor = 0.6f;
			revFactor = 1f;
		}
		
		UpdateExpect();
		ThrowCards();
	}
	
	public virtual void UpdateWeapons(float _interval)
	{
		// Restarts the countdown from zero with the given interval.
		toggle = 0;
		interval = _interval;
		stage = 1;
	}

    // Use this for initialization
    public virtual void Start()
    {
		plans = new UnityScript.Lang.Array();
    }
	
    // Update is called once per frame
    public virtual void Update()
    {	
		if(!gameStart)
			return;
		
		if( equipCount == 0 )
			return;
		
		/* test */
		if( timerOn )
		{
			// Pauses only on the frame where the timer crosses from below testTime to above it.
			// For example, timer 9.98, delta 0.03 and testTime 10 pauses once.
			if( !(timer >= testTime) && (timer + TimerController.deltaTime > testTime) ) 
			{
				// pause
				gm.GamePause();
			}
			timer = timer + TimerController.deltaTime;
		}
		
		/* normal */
		if(stage == 0)
			return;
			
        if(stage == 1)
        {
            // Stage is set to 0 before UpdatePoint because Action, called from it, sets stage back
            // to 1. Setting it afterwards would cancel the new countdown.
            if(toggle < interval)
            {
                toggle = toggle + TimerController.deltaTime;
            }
            else
            {
                // reset toggle 
                toggle = 0;
                // switch to stage 0 of idle 
                stage = 0;
				UpdatePoint();
				
            }
			
		}
		
		else if(stage == 2)
		{
		}
    }

    public virtual void GameStart()
    {
		int i;
		// get equiped count and initialize arrays
		equipCount = 0;
		for(i=0; i<im.equipSlots.Length; ++i)
		{
			// if active 
			if(im.equipSlots[i].gameObject.activeInHierarchy)
			{
				equipCount++;
			}
		}
		
		// initilaize current weapon count
		weaponCount = 0;
		for(i=0; i<wm.slots.Length; ++i)
		{
			if(wm.slots[i].alive)
				weaponCount++;
		}
		
		// init curPlan
		curPlan = new PlanInfo(equipCount, weaponCount);
		// j packs the matching slots into the front of curPlan's arrays, whose sizes come from the
		// counts above.
		int j = 0;
		for(i=0; i<im.equipSlots.Length; ++i)
		{
			if(im.equipSlots[i].gameObject.activeInHierarchy)
				curPlan.equips[j++].slot = im.equipSlots[i];
		}
		j = 0;
		for(i=0; i<wm.slots.Length; ++i)
		{
			if(wm.slots[i].alive)
				curPlan.weapons[j++].slot = wm.slots[i];
		}
		
		// init expect weapon array
		expectWeapons = new ExpectWeapon[wm.equipedWeapons.Count];
		for(i=0; i<wm.equipedWeapons.Count; ++i)
		{
			expectWeapons[i] = new ExpectWeapon();
			expectWeapons[i].weapon = wm.weapons[(int)wm.equipedWeapons[i]];
		}
		gameStart = true;
		
		/* test */
		timer = 0;
    }
	
    public virtual void GameOver()
    {
		// reset arrays
		equipCount = 0;
		weaponCount = 0;
		
		curPlan = new PlanInfo(equipCount, weaponCount);
		expectWeapons = new ExpectWeapon[0];
		
		gameStart = false;
	}
	
	public virtual void SortByPoint(ExpectWeapon[] _array )
	{
		// Bubble sort in ascending order of point that stops early after a pass with no swap.
		// Equal points keep their order because the test is strict. For example, [3,1,2] becomes
		// [1,2,3] on the first pass, and the second pass finds nothing to swap and returns.
		int i;
		int j;
		int sorted;
		
		for(i=0; i<_array.Length-1; ++i)
		{
			sorted = 1;
			for(j=0; j<_array.Length-i-1;++j)
			{
				if(_array[j].point > _array[j+1].point)
				{
					ExpectWeapon temp = _array[j];
					_array[j] = _array[j+1];
					_array[j+1] = temp;
					sorted = 0;
				}
			}
			if(sorted == 1)
				return;
			
		}
		
	}

}
