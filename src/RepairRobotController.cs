/*
 * Heals the player's ship every frame while its HP is below max, at healRate from WeaponManager's
 * cat table times a power-up factor. It shows the state by swapping between a repair object and an
 * idle object. Awake registers LevelUp, SetTarget, PowerUp and PowerDown with the CatController,
 * which Awake does not look up, so cat must already be assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class RepairRobotController : MonoBehaviour
{
	private PlayerController player;
	private float healRate;
	public CatController cat;
	public GameObject repairObj;
	public GameObject idleObj;
	private float toggle;
	private float healRateFactor;
	public ParticleEmitter ps;
	public exSpriteAnimation idleRepairHand;
	public exSpriteAnimation actionRepairHand;
	public AudioClip repairClip;

	public RepairRobotController()
	{
		this.healRate = 50f;
		this.healRateFactor = 1f;
	}

	public virtual void Awake()
	{
		this.player = PlayerController.Instance();
		if (this.cat != null)
		{
			this.cat.levelUpFunc = new CallableAction(this.LevelUp);
			this.cat.setTargetFunc = new CallableAction(this.SetTarget);
			this.cat.powerUpFunc = new CallableAction(this.PowerUp);
			this.cat.powerDownFunc = new CallableAction(this.PowerDown);
			if (this.cat.isCatPreview)
			{
				this.SetLevel(1);
			}
		}
		// Starts idle with no particles until Update sees missing HP.
		this.repairObj.SetActive(false);
		this.idleObj.SetActive(true);
		this.ps.emit = false;
	}

	public virtual void Start()
	{
	}

	public virtual void SetTarget()
	{
	}

	public virtual void SetLevel(int _level)
	{
		this.cat.level = _level;
		this.LevelUp();
	}

	public virtual void Update()
	{
		if (this.cat.isCatPreview)
		{
			// The activeInHierarchy checks make each swap happen only when the state changes, not
			// on every frame.
			if (!this.repairObj.activeInHierarchy)
			{
				this.repairObj.SetActive(true);
				this.idleObj.SetActive(false);
				this.ps.emit = true;
			}
		}
		else if (!(this.player.ship.HP >= this.player.ship.maxHP))
		{
			// healRate 50 at dt 0.02 with factor 1 restores 1 HP per frame.
			this.player.Heal(this.healRate * TimerController.deltaTime * this.healRateFactor);
			if (!this.repairObj.activeInHierarchy)
			{
				this.repairObj.SetActive(true);
				this.idleObj.SetActive(false);
				this.ps.emit = true;
			}
			// toggle gathers deltaTime and loses 0.33 each time it passes that value, keeping the
			// remainder, so a repair sound plays about every 0.33 s of healing; 0.35 leaves 0.02.
			this.toggle += TimerController.deltaTime;
			if (!(this.toggle <= 0.33f))
			{
				this.toggle -= 0.33f;
				AudioManager audioManager = AudioManager.Instance();
				if (this.cat != null)
				{
					if (!this.cat.isCatPreview)
					{
						if (!this.cat.isCatPreview)
						{
							audioManager.PlaySFX(this.repairClip);
						}
					}
				}
			}
		}
		else if (!this.idleObj.activeInHierarchy)
		{
			this.repairObj.SetActive(false);
			this.idleObj.SetActive(true);
			this.ps.emit = false;
		}
	}

	public virtual void LevelUp()
	{
		// Levels up to 2, 3–6 and 7 and above select hand frame 0, 1 and 2 for both the idle and
		// the action hand.
		this.healRate = this.GetHPS(this.cat.level);
		if (this.cat.level <= 2)
		{
			this.idleRepairHand.SetFrame("Repair_Hand", 0);
			this.actionRepairHand.SetFrame("Repair_Hand", 0);
		}
		else if (this.cat.level < 7)
		{
			this.idleRepairHand.SetFrame("Repair_Hand", 1);
			this.actionRepairHand.SetFrame("Repair_Hand", 1);
		}
		if (this.cat.level >= 7)
		{
			this.idleRepairHand.SetFrame("Repair_Hand", 2);
			this.actionRepairHand.SetFrame("Repair_Hand", 2);
		}
	}

	public virtual float GetHPS(int _level)
	{
		WeaponManager weaponManager = WeaponManager.Instance();
		return weaponManager.GetCatDps(WeaponType.RepairRobot, _level);
	}

	public virtual void RankUp()
	{
	}

	public virtual void PowerUp()
	{
		this.healRateFactor = 1.25f;
	}

	public virtual void PowerDown()
	{
		this.healRateFactor = 1f;
	}

	public virtual void Main()
	{
	}

}
