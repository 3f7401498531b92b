/*
 * Runs the player's ship through a game: GameStart spawns it from the current ship key, Hurt and
 * Heal change its HP and keep the HP bar in step, and Update drives a small stage machine from
 * flight through sinking and countdown to game over. Die starts that sequence; GameOverCountDown
 * opens the countdown menu, and GameOver tears the ship and equip slots down. The fish and video
 * paths end in Reborn, which clears ordinary enemies, revives the ship and tweens it back, with
 * RebornFinish called by the tween when it completes. continueCount rises with each reborn and
 * selects price, name and fish cost. Enemy-kill listeners live in EnemyKilledFuncs and are run by
 * ReactEnemyKilled.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Cached by Instance(); it is found by a scene search on first use, and again after the cached
	/// object is destroyed, since Unity's null check treats destroyed objects as null.
	/// </summary>
	[NonSerialized]
	private static PlayerController instance;
	public float speed;
	public Transform myTransform;
	public HPbar bar;
	public exSprite fulllHpBAR;
	public Entity ent;
	public Transform target;
	/// <summary>
	/// Update's state: 0 flying, 1 sinking after Die, -1 waiting inside GameOverCountDown, 2
	/// counting down, 3 game over.
	/// </summary>
	private int stage;
	public AudioClip readySound;
	public Ship ship;
	public SkillButton fireBtn;
	public SkillButton skillBtn;
	public Transform cameraTarget;
	public CountDownMenu countDownMenu;
	/// <summary>
	/// Seconds left in the stage-2 countdown; it is loaded from countDownInterval when the menu
	/// opens and lowered by TimerController.realDeltaTime in Update.
	/// </summary>
	public float countDnwonToggle;
	public float countDownInterval;
	public CameraFade cameraFade;
	public int continueCount;
	public bool test;
	private WeaponManager wm;
	private ProfileManager pm;
	private ScoreManager sm;
	private InputManager im;
	private EnemyManager em;
	private GameManager gm;
	private CameraController cc;
	private Database data;
	public bool bossBattle;
	public bool boosting;
	public bool shielding;
	/// <summary>
	/// While true, the stage-2 countdown holds still; it is set around purchase and video prompts
	/// and cleared by ResumeCountDown and Reborn.
	/// </summary>
	private bool freezeCountDown;
	public bool screenShotTaken;
	public CustomButton rechargeBtn;
	public int VideoPlayTimes;
	public System.Collections.Generic.List<ICallable> EnemyKilledFuncs;

	public PlayerController()
	{
		this.countDnwonToggle = 5f;
		this.EnemyKilledFuncs = new System.Collections.Generic.List<ICallable>();
	}

	public static PlayerController Instance()
	{
		if (instance == null)
		{
			instance = (PlayerController)UnityEngine.Object.FindObjectOfType(typeof(PlayerController)) as PlayerController;
		}
		return instance;
	}

	/// <summary>
	/// Caches the managers that GameStart, Hurt, Die, GameOver and RebornFinish read, so those must
	/// not run before Awake.
	/// </summary>
	public virtual void Awake()
	{
		this.wm = WeaponManager.Instance();
		this.pm = ProfileManager.Instance();
		this.sm = ScoreManager.Instance();
		this.im = InputManager.Instance();
		this.em = EnemyManager.Instance();
		this.gm = GameManager.Instance();
		this.cc = CameraController.Instance();
		this.data = Database.Instance();
	}

	public virtual void GameStart()
	{
		this.cc.FollowPlayer();
		this.em.alive = true;
		// The ship key is cast to string and parsed as an int; a non-numeric key makes int.Parse
		// throw before the timer starts.
		this.GenerateShip(int.Parse((string)GameManager.Instance().GetCurShip().Key));
		ScoreManager.Instance().StartTimer();
		this.bossBattle = false;
	}

	public virtual void Stop()
	{
		TweenHelper.SpeedTo(this.ent, 1f, 0f);
	}

	public virtual void Run()
	{
		TweenHelper.SpeedTo(this.ent, 1f, this.speed);
	}

	public virtual void GenerateShip(int _shipID)
	{
		this.stage = 0;
		this.ent.alive = true;
		ShipData shipByID = this.data.GetShipByID(_shipID);
		// Spawns the ship prefab at the player's position and takes its Ship component; parenting
		// it next makes it move with the player.
		this.ship = (Ship)((GameObject)UnityEngine.Object.Instantiate(shipByID.prefab, this.myTransform.position, Quaternion.identity)).GetComponent(typeof(Ship));
		this.ship.ship = shipByID;
		this.ship.transform.parent = this.myTransform;
		this.ship.LevelUp();
		this.bar.SetValue(this.ship.HP / this.ship.maxHP);
		this.speed = shipByID.speed;
		this.ent.velocity.x = this.speed;
		this.ent.velocity.y = 0;
		this.cc.FollowPlayer();
	}

	public virtual void Shuffle(UnityScript.Lang.Array a)
	{
		// In-place Fisher–Yates shuffle: each slot i swaps with a random index in [i, length),
		// because the int Random.Range excludes its max; for length 3, i=0 picks 0–2 and i=2 can
		// only pick 2.
		for (int i = 0; i < a.length; i++)
		{
			object obj = a[i];
			int index = UnityEngine.Random.Range(i, a.length);
			a[i] = a[index];
			a[index] = obj;
		}
	}

	public virtual void Heal(float _point)
	{
		this.ship.Heal(_point);
		ScoreManager.Instance().Healing(_point);
		// Clamps HP after healing, e.g. HP 95 + 10 with maxHP 100 ends at 100; ScoreManager still
		// receives the whole _point.
		if (!(this.ship.HP <= this.ship.maxHP))
		{
			this.ship.HP = this.ship.maxHP;
		}
		this.bar.SetValue(this.ship.HP / this.ship.maxHP);
	}

	public virtual void Hurt(float _damage, HurtType _type)
	{
		// Damage is dropped entirely while time is paused, boosting or shielding, so neither the
		// score nor the ship records it.
		if (Time.timeScale == 0)
		{
			return;
		}
		if (this.boosting)
		{
			return;
		}
		if (this.shielding)
		{
			return;
		}
		this.sm.Hurt(_damage, _type);
		// A false result from ship.Hurt is treated as death; death is skipped in the gameplay
		// tutorial or with test set, while the bar updates either way.
		if (!this.ship.Hurt(_damage, _type))
		{
			if (!TutorialManager.Instance().InTutorial(TutorialStage.Gameplay))
			{
				if (!this.test)
				{
					this.Die();
				}
			}
		}
		this.bar.SetValue(this.ship.HP / this.ship.maxHP);
	}

	public virtual void Update()
	{
		// Nothing runs before GenerateShip has created a ship.
		if (this.ship == null)
		{
			return;
		}
		// Debug key, with the DEBUG switch on: kills the living ship.
		if (Stats.Analytics.DEBUG && this.ent.alive && Input.GetKeyDown(KeyCode.D))
		{
			this.Die();
		}
		if (this.stage == 0)
		{
			if (this.ent.alive)
			{
				// Bobs between -20 and 20 units of vertical speed while alive; after Reborn this
				// stays off until RebornFinish sets ent.alive.
				this.ent.velocity.y = Mathf.Sin(Time.time) * 20f;
			}
		}
		else if (this.stage == 1)
		{
			// Sinks at three times the forward speed.
			this.ent.velocity.y = -3f * this.speed;
			// GameOverCountDown sets stage -1 straight away, so this branch does not start it
			// again on the next frame.
			if (!this.ship.explosion.alive)
			{
				this.StartCoroutine(this.GameOverCountDown());
			}
		}
		else if (this.stage == 2)
		{
			if (!this.freezeCountDown)
			{
				// Counts down until the value reaches zero or below, then GameOver moves to stage
				// 3, so it fires once; an interval of 5 ends about 5 seconds after the menu opens.
				if (!(this.countDnwonToggle <= 0f))
				{
					this.countDnwonToggle -= TimerController.realDeltaTime;
				}
				else
				{
					this.GameOver();
				}
			}
		}
	}

	public virtual void FreezeCountDown()
	{
		this.freezeCountDown = true;
	}

	public virtual void ResumeCountDown()
	{
		this.freezeCountDown = false;
	}

	public virtual void RequestRecharge()
	{
		// Builds the item product, with the per-channel product ids JSON-encoded into productid,
		// requests the deal and pauses time; RechargeItem later restores the time scale.
		ShopIAPItem shopIAPItem = new ShopIAPItem();
		Hash _productID = new Hash();
		((Hashtable)_productID).Add("cm", "004");
		((Hashtable)_productID).Add("unicom", "140403031180");
		((Hashtable)_productID).Add("telcom", "136473");
		((Hashtable)_productID).Add("telcomAlter", "137372");
		string text = UniParseJSON.JSONHelper.JsonEncode(_productID);
		ShopIAPItem shopIAPItem2 = shopIAPItem;
		Hash _product = new Hash();
		((Hashtable)_product).Add("type", "iapitems");
		((Hashtable)_product).Add("productname", "补充");
		((Hashtable)_product).Add("price", "5");
		((Hashtable)_product).Add("productid", text);
		shopIAPItem2.SetProduct((Hashtable)_product);
		TransactionRecord transactionRecord = shopIAPItem.RequestDeal();
		Time.timeScale = 0f;
	}

	public virtual void RechargeItem()
	{
		// Refills the equipped item skill to 10 charges, shows and enables its button and the ship
		// skill, hides the recharge button and resumes time at EnemyManager's scale.
		ShipSkillData shipSkillData = Database.Instance().shipSkills[(int)Database.Instance().player.item];
		((Component)this.skillBtn.btn).gameObject.SetActive(true);
		shipSkillData.count = 10;
		this.skillBtn.SetCount(shipSkillData.count);
		this.skillBtn.btn.SetEnabled(true);
		((Behaviour)this.ship.skill).enabled = true;
		((Component)this.rechargeBtn).gameObject.SetActive(false);
		Time.timeScale = EnemyManager.Instance().GetTimeScale();
		Debug.Log("time scale " + Time.timeScale);
	}

	public virtual void Reset()
	{
		// Returns to the pre-game state; DestroyImmediate removes the old ship at once rather than
		// at the end of the frame.
		this.shielding = false;
		this.boosting = false;
		this.continueCount = 0;
		this.ent.alive = false;
		this.myTransform.localPosition = new Vector3(-113f, 0f, 0f);
		this.ent.velocity = Vector3.zero;
		this.screenShotTaken = false;
		if (this.ship != null)
		{
			UnityEngine.Object.DestroyImmediate(((Component)this.ship).gameObject);
		}
		((Component)this.rechargeBtn).gameObject.SetActive(false);
	}

	public virtual void Die()
	{
		// Only one screenshot per game; the flag is cleared again in Reset.
		if (!this.screenShotTaken)
		{
			this.StartCoroutine(Database.Instance().TakeScreenShot());
			this.screenShotTaken = true;
		}
		this.em.alive = false;
		this.ship.Die();
		this.ent.alive = false;
		this.stage = 1;
		// Cats in slots holding a weapon die, and every slot object is hidden; RebornFinish shows
		// them again.
		for (int i = 0; i < this.im.equipSlots.Length; i++)
		{
			if (this.im.equipSlots[i].weaponObj != null)
			{
				this.im.equipSlots[i].cat.Die();
			}
			if (((Component)this.im.equipSlots[i]).gameObject != null)
			{
				((Component)this.im.equipSlots[i]).gameObject.SetActive(false);
			}
		}
	}

	public virtual IEnumerator TakeScreenShot(float _delay)
	{
		// Skips entirely if a screenshot was already taken; otherwise it waits _delay seconds,
		// then takes one and sets the flag on the shared instance.
		if (!PlayerController.Instance().screenShotTaken)
		{
			yield return new WaitForSeconds(_delay);
			this.StartCoroutine(Database.Instance().TakeScreenShot());
			PlayerController.Instance().screenShotTaken = true;
		}
		yield break;
	}

	public virtual string GetRebornName()
	{
		// Picks the reborn name by tier: continueCount 0, 1, or above 1; a negative count returns
		// null.
		if (this.continueCount != 0)
		{
			if (this.continueCount != 1)
			{
				if (this.continueCount <= 1)
				{
					return null;
				}
				return "终极复活";
			}
			return "再次复活";
		}
		return "原地复活";
	}

	public virtual void RebornWithRMB()
	{
		string text = null;
		string text2 = null;
		string text3 = null;
		// Tiers match GetRebornName: counts 0, 1 and 2 or more give prices "1", "2" and "4", each
		// with its own product ids; a negative count leaves price, id and name null.
		if (this.continueCount == 0)
		{
			text = "1";
			Hash _productID = new Hash();
			((Hashtable)_productID).Add("cm", "005");
			((Hashtable)_productID).Add("unicom", "140403031181");
			((Hashtable)_productID).Add("telcom", "136474");
			((Hashtable)_productID).Add("telcomAlter", "137373");
			text2 = UniParseJSON.JSONHelper.JsonEncode(_productID);
			text3 = "原地复活";
		}
		else if (this.continueCount == 1)
		{
			text = "2";
			Hash _productID2 = new Hash();
			((Hashtable)_productID2).Add("cm", "006");
			((Hashtable)_productID2).Add("unicom", "140403031182");
			((Hashtable)_productID2).Add("telcom", "136475");
			((Hashtable)_productID2).Add("telcomAlter", "137374");
			text2 = UniParseJSON.JSONHelper.JsonEncode(_productID2);
			text3 = "再次复活";
		}
		else if (this.continueCount > 1)
		{
			text = "4";
			Hash _productID3 = new Hash();
			((Hashtable)_productID3).Add("cm", "007");
			((Hashtable)_productID3).Add("unicom", "140403031183");
			((Hashtable)_productID3).Add("telcom", "136476");
			((Hashtable)_productID3).Add("telcomAlter", "137375");
			text2 = UniParseJSON.JSONHelper.JsonEncode(_productID3);
			text3 = "终极复活";
		}
		ShopIAPItem shopIAPItem = new ShopIAPItem();
		ShopIAPItem shopIAPItem2 = shopIAPItem;
		Hash _product = new Hash();
		((Hashtable)_product).Add("type", "iapreborn");
		((Hashtable)_product).Add("count", this.continueCount);
		((Hashtable)_product).Add("productname", text3);
		((Hashtable)_product).Add("price", text);
		((Hashtable)_product).Add("productid", text2);
		shopIAPItem2.SetProduct((Hashtable)_product);
		// Only requests the deal and freezes the countdown so the menu waits for the result; this
		// method does not call Reborn itself.
		shopIAPItem.RequestDeal();
		this.FreezeCountDown();
	}

	public virtual IEnumerator GameOverCountDown()
	{
		// Stage -1 at once stops Update from starting this coroutine again while it waits 0.5 s.
		this.stage = -1;
		GameManager.Instance().HidePauseButton();
		yield return new WaitForSeconds(0.5f);
		this.stage = 2;
		this.ent.velocity = Vector3.zero;
		this.ent.velocity.y = 0;
		this.ent.velocity.x = 0;
		// With tutorial entry 2 equal to 1, the game ends at once with no continue menu.
		if (Database.Instance().tutorials[2] == 1)
		{
			this.GameOver();
		}
		else
		{
			this.countDownMenu.ShowMenu();
			this.countDnwonToggle = this.countDownInterval;
			// Moves the player to y -2500 while the menu is up; Reborn tweens it back to local y
			// 40.
			Vector3 position = this.transform.position;
			position.y = -2500f;
			this.transform.position = position;
			// The back key ends the game; GameOver and Reborn remove this entry with an equal
			// wrapper, which works because CallableAction compares delegates.
			InputManager.Instance().AddBackFunction(new CallableAction(this.GameOver));
		}
	}

	public virtual void GameOver()
	{
		// Stage 3 stops Update's countdown from calling GameOver again; the ship and all slot
		// objects are destroyed, not just hidden.
		ScoreManager.Instance().StopTimer();
		InputManager.Instance().RemoveBackFunction(new CallableAction(this.GameOver));
		this.stage = 3;
		((BasePanel)this.countDownMenu).HideMenu();
		UnityEngine.Object.Destroy(((Component)this.ship).gameObject);
		ComboReinforcementMgr.Instance().Reset();
		for (int i = 0; i < this.im.equipSlots.Length; i++)
		{
			if (((Component)this.im.equipSlots[i]).gameObject != null)
			{
				UnityEngine.Object.Destroy(((Component)this.im.equipSlots[i]).gameObject);
			}
		}
		this.gm.GameOver();
		if (this.im.AIOn)
		{
			AIManager.Instance().GameOver();
		}
	}

	public virtual void RebornWithFish()
	{
		int num;
		// Fish cost doubles per reborn and is capped at 32: counts 0, 1, 2 and 5 cost 1, 2, 4 and
		// 32, and count 7 (128) is clamped to 32.
		num = (int)Mathf.Pow(2f, (float)this.continueCount);
		num = Mathf.Clamp(num, 0, 32);
		// Returns silently without spending anything when the player has too little fish.
		if (this.data.player.GetFish() < num)
		{
			return;
		}
		this.data.player.AddFish(-num);
		Stats.Analytics.LogEventCount("SpendFish", (float)num, new object[]
		{
			"Item",
			"Reborn"
		});
		DataAnalytics dataAnalytics = DataAnalytics.Instance();
		Hash hash = new Hash();
		((Hashtable)hash).Add("Event", "RebornWithFish");
		((Hashtable)hash).Add("Fish", num);
		dataAnalytics.AddEvent((Hashtable)hash);
		this.Reborn();
	}

	public virtual void NoVideo()
	{
		// Holds the countdown while the message is shown; pressing OK resumes it.
		this.FreezeCountDown();
		MessageManager.Instance().AddOKMessage(Language.Get("Message", "Menu"), Language.Get("VideoAdNoVideo", "Tip"), new CallableAction(this.ResumeCountDown));
	}

	public virtual void RebornWithVideo()
	{
		// Passes four callbacks to the video player: the first freezes the countdown, the second
		// shows a success message whose OK revives and resumes, the third shows the free-button
		// menu and resumes, and the fourth only shows that menu.
		WatchVideoManager.Instance().Play(new CallableAction(delegate
		{
			this.FreezeCountDown();
		}), new CallableAction(delegate
		{
			MessageManager.Instance().AddOKMessage(Language.Get("Message", "Menu"), Language.Get("VideoAdRebornSuccess", "Tip"), new CallableAction(delegate
			{
				this.Reborn();
				this.ResumeCountDown();
			}));
		}), new CallableAction(delegate
		{
			this.countDownMenu.DisplayCountDownMenuWithFreeButton();
			this.ResumeCountDown();
		}), new CallableAction(delegate
		{
			this.countDownMenu.DisplayCountDownMenuWithFreeButton();
		}), Placement.reborn);
	}

	public virtual void Reborn()
	{
		// Resumes the countdown flag, drops the back-key GameOver entry and raises continueCount,
		// which raises the next fish cost and price tier.
		this.ResumeCountDown();
		InputManager.Instance().RemoveBackFunction(new CallableAction(this.GameOver));
		this.continueCount += 1;
		this.stage = 0;
		((BasePanel)this.countDownMenu).HideMenu();
		Stats.Analytics.LogEvent("GameOverContinue");
		this.cameraFade.Lightening(0.2f);
		int i;
		GameObject[] array;
		i = 0;
		// Every tagged enemy with an Enemy component that is not a boss gets HP -1; bosses are
		// left alone.
		array = GameObject.FindGameObjectsWithTag("Enemy");
		while (i < array.Length)
		{
			Enemy enemy = array[i].GetComponent(typeof(Enemy)) as Enemy;
			if (enemy != null)
			{
				if (!enemy.boss)
				{
					enemy.HP = -1;
				}
			}
			i++;
		}
		this.ship.Reborn();
		this.bar.SetValue(this.ship.HP / this.ship.maxHP);
		this.ship.explosion.Reset();
		// After a 1 s delay, tweens to local y 40 over 1 s, then calls RebornFinish on this object
		// by name; ent.alive stays false until then.
		iTween.MoveTo(((Component)this).gameObject, iTween.Hash(new object[]
		{
			"y",
			40,
			"islocal",
			true,
			"time",
			1,
			"delay",
			1,
			"oncompletetarget",
			((Component)this).gameObject,
			"oncomplete",
			"RebornFinish"
		}));
	}

	public virtual void RebornFinish()
	{
		GameManager.Instance().ShowPauseButton();
		this.ent.alive = true;
		this.em.alive = true;
		if (this.im.AIOn)
		{
			AIManager.Instance().UpdateWeapons(0.5f);
		}
		int i;
		EnemyMud[] array;
		i = 0;
		while (i < this.im.equipSlots.Length)
		{
			// Shows the slot objects that Die hid, then kills every EnemyMud in the scene.
			if (((Component)this.im.equipSlots[i]).gameObject != null)
			{
				((Component)this.im.equipSlots[i]).gameObject.SetActive(true);
			}
			i++;
		}
		array = (EnemyMud[])UnityEngine.Object.FindObjectsOfType(typeof(EnemyMud));
		i = 0;
		while (i < array.Length)
		{
			array[i].Die();
			i++;
		}
		// Forward movement resumes only outside a boss battle.
		if (!this.bossBattle)
		{
			this.Run();
		}
		this.ent.velocity.y = 0;
		ScoreManager.Instance().ResumeTimer();
		MissionManager.Instance().ReportGameoverContinue();
		this.ship.RebornFinish();
	}

	public virtual void ReactEnemyKilled()
	{
		int i;
		// Calls each registered callable in order with empty arguments; Count is re-read on each
		// pass, so one added during the loop also runs this time.
		for (i = 0; i < this.EnemyKilledFuncs.Count; i++)
		{
			this.EnemyKilledFuncs[i].Call(new object[0]);
		}
	}

	public virtual void RegisterEnemyKilled(ICallable _func)
	{
		// Null is ignored; duplicates are kept and run once per entry.
		if (_func != null)
		{
			this.EnemyKilledFuncs.Add(_func);
		}
	}

	public virtual void UnregisterEnemyKilled(ICallable _func)
	{
		// Removes only the first entry equal to _func; an absent one is ignored.
		this.EnemyKilledFuncs.Remove(_func);
	}

	public virtual void Main()
	{
	}

}
