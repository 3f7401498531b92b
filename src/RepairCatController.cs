/*
 * Heals the player's ship every frame while its HP is below max. The rate comes from
 * WeaponManager's cat table for the cat's level and is scaled by a random tool pick and a power-up
 * factor. Awake hands LevelUp, SetTarget, PowerUp and PowerDown to the CatController as callbacks,
 * and LevelUp sets healRate, luck and the cloth and tool frames. Healing starts only after Ready;
 * Ready, SelectTool and PlaySound come in through RepairCatAnimation. In preview mode it only
 * plays the repair animation.
 */
using System;
using UnityEngine;

[Serializable]
public class RepairCatController : MonoBehaviour
{
	private PlayerController player;
	private float healRate;
	public CatController cat;
	private float toggle;
	private float healRateFactor;
	public ParticleEmitter ps;
	public Animator anim;
	public int repairType;
	public AudioClip repairClip;
	public exSpriteAnimation repairTool;
	private bool ready;
	private float luck;
	public exSpriteAnimation clothAnimation;
	public ParticleSystem spark;
	public AudioClip takeWrenchClip;

	public RepairCatController()
	{
		this.healRate = 50f;
		this.healRateFactor = 1f;
	}

	public virtual void Awake()
	{
		// The CatController is taken from the same object; a preview cat is set to level 1 at once
		// so that its frames and rates are filled in.
		this.cat = (CatController)((Component)this).GetComponent(typeof(CatController)) as CatController;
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
		this.ps.emit = false;
	}

	public virtual void Start()
	{
		this.anim.Play("CAT14_ready");
	}

	public virtual void SetTarget()
	{
	}

	public virtual void SetLevel(int _level)
	{
		this.cat.level = _level;
		this.LevelUp();
	}

	public virtual void SelectTool()
	{
		exSprite sprite = ((Component)this.repairTool).GetComponent(typeof(exSprite)) as exSprite;
		// Random.value lies in [0,1]; a roll below luck picks the fast tool, about half the time
		// at levels 1–2 (0.5) and 80% at level 7 and above.
		if (!(UnityEngine.Random.value >= this.luck))
		{
			if (this.cat != null)
			{
				if (!this.cat.isCatPreview)
				{
					AudioManager.Instance().PlaySFX(this.takeWrenchClip);
				}
			}
			// Type 1 doubles the tool sprite's scale and fires sparks; type 0 sets the scale back
			// to 1, so each roll undoes the last look.
			this.repairType = 1;
			int num;
			Vector2 scale;
			num = 2;
			scale = ((exSpriteBase)sprite).scale;
			scale.x = (float)num;
			((exSpriteBase)sprite).scale = scale;
			int num2;
			Vector2 scale2;
			num2 = 2;
			scale2 = ((exSpriteBase)sprite).scale;
			scale2.y = (float)num2;
			((exSpriteBase)sprite).scale = scale2;
			this.spark.Play();
		}
		else
		{
			this.repairType = 0;
			int num3;
			Vector2 scale3;
			num3 = 1;
			scale3 = ((exSpriteBase)sprite).scale;
			scale3.x = (float)num3;
			((exSpriteBase)sprite).scale = scale3;
			int num4;
			Vector2 scale4;
			num4 = 1;
			scale4 = ((exSpriteBase)sprite).scale;
			scale4.y = (float)num4;
			((exSpriteBase)sprite).scale = scale4;
		}
	}

	public virtual void Ready()
	{
		this.ready = true;
	}

	public virtual void PlaySound()
	{
		AudioManager audioManager = AudioManager.Instance();
		if (this.repairClip != null)
		{
			if (!this.cat.isCatPreview)
			{
				audioManager.PlaySFX(this.repairClip);
			}
		}
	}

	public virtual void Update()
	{
		if (this.cat.isCatPreview)
		{
			this.anim.Play("CAT14_repair");
		}
		else if (this.ready)
		{
			// Per frame, heal = multiplier × healRate × deltaTime × factor; with the fast tool,
			// healRate 50, dt 0.02 and factor 1.25 this gives 1.5 × 50 × 0.02 × 1.25 = 1.875 HP,
			// and the animation speed matches the multiplier.
			if (!(this.player.ship.HP >= this.player.ship.maxHP))
			{
				this.anim.Play("CAT14_repair");
				if (this.repairType == 0)
				{
					this.anim.speed = 0.6f;
					this.player.Heal(0.6f * this.healRate * TimerController.deltaTime * this.healRateFactor);
				}
				else if (this.repairType == 1)
				{
					this.anim.speed = 1.5f;
					this.player.Heal(1.5f * this.healRate * TimerController.deltaTime * this.healRateFactor);
				}
				this.ps.emit = true;
			}
			else
			{
				this.anim.Play("CAT14_idle");
				this.ps.emit = false;
			}
		}
	}

	public virtual void LevelUp()
	{
		// Levels 1–2, 3–6 and 7 and above use frame 0, 1 and 2 for both cloth and tool; GetLuck
		// uses the same bands.
		this.healRate = this.GetHPS(this.cat.level);
		this.luck = this.GetLuck(this.cat.level);
		if (this.cat.level <= 2)
		{
			this.clothAnimation.SetFrame("RepairCatCloth", 0);
			this.repairTool.SetFrame("RepairCatTool", 0);
		}
		else if (this.cat.level < 7)
		{
			this.clothAnimation.SetFrame("RepairCatCloth", 1);
			this.repairTool.SetFrame("RepairCatTool", 1);
		}
		else
		{
			this.clothAnimation.SetFrame("RepairCatCloth", 2);
			this.repairTool.SetFrame("RepairCatTool", 2);
		}
	}

	public virtual float GetHPS(int _level)
	{
		WeaponManager weaponManager = WeaponManager.Instance();
		return weaponManager.GetCatDps(WeaponType.RepairCat, _level);
	}

	public virtual float GetLuck(int _level)
	{
		// Bands on cat.level: 2 or below gives 0.5, 3–6 gives 0.65, and 7 and above gives 0.8.
		if (this.cat.level > 2)
		{
			if (this.cat.level >= 7)
			{
				return 0.8f;
			}
			return 0.65f;
		}
		return 0.5f;
	}

	public virtual void PowerUp()
	{
		// Heals 25% faster until PowerDown sets the factor back to 1.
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
