/*
 * Runs the in-game tutorial. The Check methods read the Database tutorial flags, the
 * MissionManager mission index and a test override to decide whether to start one entry of flows.
 * curTutorial holds the single active flow and blocks any other from starting. The gameplay
 * tutorial runs as the DoTutorialStart coroutine, which moves through tip panels and player
 * actions, switching WeaponManager restrictions and weapon slots as it goes, then calls
 * FinishTutorial to restore them and save. During each prompted action a finger sprite is tweened
 * from a source slot to a target, and HightlightObject pulls both toward the camera and pauses
 * time until RemoveAllHightlight undoes it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Set to -1 in Awake and to 0 when the tutorial starts. DragTipCheck chooses what to prompt
	/// from it (0 to 7, 9, 11), and FireTutorial moves it from 16 to 17.
	/// </summary>
	public int stage;
	/// <summary>
	/// RepairRobot slot that DragTipCheck tracks at stage 11. If it changes away from a non-null
	/// slot, the finger and highlights are cleared.
	/// </summary>
	public WeaponSlot tSlot;
	public WeaponSlot[] slots;
	/// <summary>
	/// Source weapon slot and target equip slot chosen by DragTipCheck. Both go back to null once
	/// the prompt is shown or cleared, so the next call chooses again.
	/// </summary>
	public WeaponSlot wSlot;
	public EquipSlot eSlot;
	public GameObject skillButton;
	public bool showPowerUp;
	public TutorialGoalTip goalTip;
	public TutorialDragTip dragTip;
	public TutorialHealthTip healthTip;
	public TutorialComboTip comboTip;
	public TutorialRepairTip repairTip;
	public TutorialSlotTip slotTip;
	public TutorialShipSkillTip shipSkillTip;
	public TipBar tipBar;
	public TipBar tipBar1;
	public CustomButton pauseButton;
	public CustomButton skipBtn;
	public ShipBoard shipBoard;
	public exSprite finger;
	/// <summary>
	/// True from GameStart or DoTutorialStart until FinishTutorial.
	/// </summary>
	public bool tutorialOn = false;
	public exSpriteFont tInstruction;

	/// <summary>
	/// The flow that is running. While it is non-null, every Check method that starts a flow
	/// returns false instead of starting another.
	/// </summary>
	public TutorialFlow curTutorial;
	/// <summary>
	/// Indexed both by fixed numbers in the Check methods and by (int)TutorialStage in InTutorial,
	/// so the array order must match those indices.
	/// </summary>
	public TutorialFlow[] flows;

	public GameObject tap;

	/// <summary>
	/// When testOn is set, a Check method whose stage equals testFlow starts its flow whatever the
	/// saved flags and mission index are. CheckTutorialItem does not read these fields.
	/// </summary>
	public bool testOn;
	public TutorialStage testFlow;

	/// <summary>
	/// Counts releases of the skip button. The eleventh release finishes the tutorial.
	/// </summary>
	public int skipCount;
	/// <summary>
	/// Stage-11 state in DragTipCheck. It is true while the MachineGun drag prompt is shown, and
	/// while it is true the RepairRobot throw section is bypassed.
	/// </summary>
	public bool combo;
	/// <summary>
	/// Set when DragTipCheck shows the throw prompt. A later call that finds the finger hidden
	/// clears it.
	/// </summary>
	public bool throwing;
	/// <summary>
	/// Each object that HightlightObject moved, together with its original z, so
	/// RemoveAllHightlight can put each one back.
	/// </summary>
	public System.Collections.Generic.List<HightlightInfo> hightlightObjs = new System.Collections.Generic.List<HightlightInfo>();

	[System.NonSerialized]
	EnemyManager em;
	[System.NonSerialized]
	ScoreManager sm;
	[System.NonSerialized]
	WeaponManager wm;
	[System.NonSerialized]
	InputManager im;
	[System.NonSerialized]
	Database data;
	PlayerController player;
	float toggle;
	float interval;
	MenuSystem ui;
	MissionManager mm;

	private static TutorialManager instance;

	/// <summary>
	/// Finds the first TutorialManager in the scene and caches it. If none exists it returns null
	/// and searches again on the next call.
	/// </summary>
	public static TutorialManager Instance()
	{
		if(instance == null)
		{
			instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
		}

		return instance;
	}

	/// <summary>
	/// Pulls an object in front of the scene by setting its world z to the camera z plus 20. For
	/// example, a camera at z -100 gives -80. It blocks the camera, pauses time and pushes the
	/// finger's local z to -680. Each call adds one record and one Block, so a two-object prompt
	/// needs both records restored.
	/// </summary>
	public virtual HightlightInfo HightlightObject(GameObject _obj)
	{
		CameraController camera = CameraController.Instance();
		camera.Block();
		HightlightInfo hightlight = new HightlightInfo();
		hightlight.obj = _obj;
		hightlight.lastPos = _obj.transform.position.z;
		float _z = camera.transform.position.z + 20f;
		hightlight.obj.transform.position = new Vector3(hightlight.obj.transform.position.x, hightlight.obj.transform.position.y, _z);
		// With time paused, the finger tweens still move because they pass ignoretimescale. The
		// coroutine's timed waits add TimerController.realDeltaTime rather than Time.deltaTime.
		Time.timeScale = 0f;
		hightlightObjs.Add(hightlight);

		int fakeDepth = -680;
		finger.transform.localPosition = new Vector3(finger.transform.localPosition.x, finger.transform.localPosition.y, fakeDepth);
		return hightlight;
	}

	/// <summary>
	/// Reverses one record: it removes the camera block, restores the z and drops the record. It
	/// always sets timeScale back to 1 and the finger z to -130, even if other highlights remain in
	/// the list.
	/// </summary>
	public virtual void RemoveHightlight(HightlightInfo _hightlight)
	{
		CameraController camera = CameraController.Instance();
		camera.RemoveBlock();
		float _z = _hightlight.lastPos;
		_hightlight.obj.transform.position = new Vector3(_hightlight.obj.transform.position.x, _hightlight.obj.transform.position.y, _z);
		hightlightObjs.Remove(_hightlight);
		Time.timeScale = 1f;
		int fakeDepth = -130;
		finger.transform.localPosition = new Vector3(finger.transform.localPosition.x, finger.transform.localPosition.y, fakeDepth);
	}

	/// <summary>
	/// Restores every record and calls RemoveBlock once per record, which balances the Block from
	/// each HightlightObject call. On an empty list nothing runs except Clear, so timeScale and the
	/// finger depth are left as they were.
	/// </summary>
	public virtual void RemoveAllHightlight()
	{
		for (int i = 0; i < hightlightObjs.Count; i++)
		{
			CameraController camera = CameraController.Instance();
			camera.RemoveBlock();
			float _z = hightlightObjs[i].lastPos;
			hightlightObjs[i].obj.transform.position = new Vector3(hightlightObjs[i].obj.transform.position.x, hightlightObjs[i].obj.transform.position.y, _z);
			Time.timeScale = 1f;
			int fakeDepth = -130;
			finger.transform.localPosition = new Vector3(finger.transform.localPosition.x, finger.transform.localPosition.y, fakeDepth);
		}
		hightlightObjs.Clear();
	}

	/// <summary>
	/// Returns true only when every flag in Database.tutorials is 0. An empty array also gives
	/// true.
	/// </summary>
	public virtual bool FinishAllTutorials()
	{
		Database data = Database.Instance();
		for (int i = 0; i < data.tutorials.Length; i++)
		{
			if(data.tutorials[i] != 0)
			{
				return false;
			}
		}
		return true;
	}

	public virtual bool CheckTutorialSelectNewCat()
	{
		// && binds tighter than ||, so this reads as (mission exactly 3 and flag 7 set and
		// CheckNew) or (test stage matches and testOn).
		if(mm.curMissionIndex == 3 && data.tutorials[7] == 1 && WeaponManager.Instance().CheckNew() || testFlow == TutorialStage.SelectNewCat && testOn)
		{
			if(curTutorial != null)
			{
				return false;
			}
			curTutorial = flows[7];
			curTutorial.StartTutorial();
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual bool CheckTutorialGameplay()
	{
		// Flag 0 alone decides this one; no mission index is required.
		if(data.tutorials[0] == 1 || testFlow == TutorialStage.Gameplay && testOn)
		{
			if(curTutorial != null)
			{
				return false;
			}
			curTutorial = flows[0];
			curTutorial.StartTutorial();
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual bool CheckTutorialUpgradeCat()
	{
		// From mission 1 with flag 1 set, or the test override.
		if(mm.curMissionIndex >= 1 && data.tutorials[1] == 1 || testFlow == TutorialStage.UpgradeCat && testOn)
		{
			if(curTutorial != null)
			{
				return false;
			}
			else if(WeaponManager.Instance().weapons[3].GetLevel() > 0)
			{
				data.tutorials[1] = 0;
				data.Save();
				return false;
			}
			else
			{
				curTutorial = flows[1];
				curTutorial.StartTutorial();
				return true;
			}
		}
		else
		{
			return false;
		}
	}

	public virtual bool CheckTutorialSlotCat()
	{
		// From mission 3 with flag 2 set. More than three cats skips it: GetCatCount 4 clears the
		// flag, while 3 starts flows[2].
		if(mm.curMissionIndex >= 3 && data.tutorials[2] == 1 || testFlow == TutorialStage.SlotCat && testOn)
		{
			if(curTutorial != null)
			{
				return false;
			}
			else if(WeaponManager.Instance().GetCatCount() > 3)
			{
				data.tutorials[2] = 0;
				data.Save();
				return false;
			}
			else
			{
				curTutorial = flows[2];
				curTutorial.StartTutorial();
				return true;
			}
		}
		else
		{
			return false;
		}
	}

	public virtual bool CheckTutorialUpgradeShip()
	{
		// From mission 2 with flag 3 set. A first ship above level 0 clears the flag instead of
		// running the flow.
		if(mm.curMissionIndex >= 2 && data.tutorials[3] == 1 || testFlow == TutorialStage.UpgradeShip && testOn)
		{
			if(curTutorial != null)
			{
				return false;
			}
			else if(data.ships[0].GetLevel() > 0)
			{
				data.tutorials[3] = 0;
				data.Save();
				return false;
			}
			else
			{
				curTutorial = flows[3];
				curTutorial.StartTutorial();
				return true;
			}
		}
		else
		{
			return false;
		}
	}

	public virtual bool CheckTutorialFeedCat()
	{
		// From mission 2 with flag 4 set. There is no skip condition, so only an active flow
		// blocks it.
		if(mm.curMissionIndex >= 2 && data.tutorials[4] == 1 || testFlow == TutorialStage.FeedCat && testOn)
		{
			if(curTutorial != null)
			{
				return false;
			}
			else
			{
				curTutorial = flows[4];
				curTutorial.StartTutorial();
				return true;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Starts no flow. From mission 4 with flag 5 set, it adds 2 to the first ship skill's count,
	/// sets the player's item to Shield, clears the flag and saves. It therefore returns true only
	/// once.
	/// </summary>
	public virtual bool CheckTutorialItem()
	{
		bool inTutorial = false;

		if(mm.curMissionIndex >= 4 && data.tutorials[5] == 1)
		{
			ShipSkillData skillData = data.shipSkills[0];
			skillData.count += 2;
			Database.Instance().player.item = ShipSkillType.Shield;
			data.tutorials[5] = 0;
			data.Save();
			inTutorial = true;
		}

		return inTutorial;
	}

	public virtual bool CheckTutorialDeparture()
	{
		// Flag 6 or the test override starts flows[6], with no mission requirement.
		if(data.tutorials[6] == 1 || testFlow == TutorialStage.Departure && testOn)
		{
			if(curTutorial != null)
			{
				return false;
			}
			curTutorial = flows[6];
			curTutorial.StartTutorial();
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual bool InTutorial()
	{
		if(curTutorial != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares by reference with the flow at the stage's integer index. That value must be a valid
	/// index into flows.
	/// </summary>
	public virtual bool InTutorial(TutorialStage _tutorialStage)
	{
		if(curTutorial == flows[(int)_tutorialStage])
		{
			return true;
		}
		return false;
	}

	public virtual void ShowMenu()
	{
		if(curTutorial != null)
		{
			curTutorial.ShowMenu();
		}
	}

	/// <summary>
	/// Every Check method reads data, and most also read mm, so Awake must run before any of them.
	/// With stage at -1, DragTipCheck only hides the finger and clears its highlights.
	/// </summary>
	public virtual void Awake()
	{
		em = EnemyManager.Instance();
		sm = ScoreManager.Instance();
		player = PlayerController.Instance();
		wm = WeaponManager.Instance();
		data = Database.Instance();
		im = InputManager.Instance();
		ui = MenuSystem.Instance();
		mm = MissionManager.Instance();
		stage = -1;
	}

	public virtual void Start()
	{
		// Links the skip button's release to AddSkipCount.
		skipBtn.releaseFunc = new CallableAction(AddSkipCount);
	}

	public virtual void AddSkipCount()
	{
		// Ten releases do nothing. Finishing happens once the count passes 10.
		skipCount++;
		if(skipCount > 10)
		{
			FinishTutorial();
		}
	}

	/// <summary>
	/// Performs the same setup as the opening of DoTutorialStart but starts no coroutine. It
	/// assumes at least four weapon slots, and it hides the whole equip-slot group through the
	/// parent of the first equip slot.
	/// </summary>
	public virtual void GameStart()
	{
		slots[0].SetEnabled(true);
		slots[1].SetEnabled(false);
		slots[2].SetEnabled(false);
		slots[3].SetEnabled(false);
		InputManager.Instance().equipSlots[0].transform.parent.gameObject.SetActive(false);

		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].toggle = 0;
		}

		// Forces WeaponManager testing with the MachineGun and turns cat mood off until
		// FinishTutorial sets both back.
		wm.testing = true;
		wm.test = WeaponType.MachineGun;
		wm.catsMoodOn = false;
		skillButton.SetActive(false);

		toggle = 0f;
		interval = 3f;
		stage = 0;
		tutorialOn = true;

		curTutorial = flows[0];
		curTutorial.StartTutorial();
	}

	/// <summary>
	/// Lifts the three WeaponManager blocks and restores testing, cat mood and the skill button. It
	/// then slides to base and hides the skip button.
	/// </summary>
	public virtual void FinishTutorial()
	{
		wm.throwCatOff = false;
		wm.replaceCatOff = false;
		wm.throwEquipCatOff = false;

		tutorialOn = false;
		tipBar.Hide();
		GameManager.Instance().SlideToGotobase();
		skipBtn.gameObject.SetActive(false);
		wm.catsMoodOn = true;
		wm.testing = false;
		skillButton.SetActive(true);
		((SkillButton)skillButton.GetComponent(typeof(SkillButton))).EnableButton();

		// Clearing flag 0 before Save stops CheckTutorialGameplay from starting the gameplay
		// tutorial again.
		data.tutorials[0] = 0;
		// Reaches the active flow through Instance() and calls SaveFinish before FinishTutorial.
		Instance().curTutorial.SaveFinish();
		Instance().curTutorial.FinishTutorial();
		data.Save();
		// Stops every coroutine on this component, which ends DoTutorialStart when the skip button
		// finishes early.
		StopAllCoroutines();
	}

	public virtual bool EnemyClear()
	{
		// True only when no object tagged Enemy exists.
		var objects = GameObject.FindGameObjectsWithTag("Enemy");
		if(objects.Length > 0)
		{
			return false;
		}
		return true;
	}

	public virtual void TutorialStart()
	{
		// The coroutine belongs to this component, so StopAllCoroutines in FinishTutorial ends it.
		StartCoroutine(DoTutorialStart());
	}

	/// <summary>
	/// Runs in phases, each polled once per frame: a timed pause, then goal and drag tips and a
	/// drag prompt until a low-health slot appears. Next come a health tip and replace prompt, an
	/// enemy wave until ship HP falls below 90%, and repair prompts until it reaches 95%. After
	/// those come the slot tip, combo prompts until three cats are counted, and a feed prompt. It
	/// ends with the ship-skill tip, which waits until the skill is fired, then an end tip and
	/// FinishTutorial.
	/// </summary>
	public virtual IEnumerator DoTutorialStart()
	{
		slots[0].SetEnabled(true);
		slots[1].SetEnabled(false);
		slots[2].SetEnabled(false);
		slots[3].SetEnabled(false);
		InputManager.Instance().equipSlots[0].transform.parent.gameObject.SetActive(false);

		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].toggle = 0;
		}

		wm.testing = true;
		wm.test = WeaponType.MachineGun;
		wm.catsMoodOn = false;
		skillButton.SetActive(false);

		toggle = 0f;
		interval = 3f;
		stage = 0;
		tutorialOn = true;

		curTutorial = flows[0];
		curTutorial.StartTutorial();

		float temp = 0f;
		float total = 3;

		// Throwing, replacing and equip-throwing all start blocked. Replacing is lifted after the
		// health tip, and the throw blocks after the slot tip.
		wm.throwCatOff = true;
		wm.replaceCatOff = true;
		wm.throwEquipCatOff = true;

		WeaponSlot promptWeapon = null;
		EquipSlot promptWeaponEquip = null;
		EquipSlot targetWeaponEquip = null;
		Vector3 pos = new Vector3();

		// Waits 3 seconds by summing TimerController.realDeltaTime at each end of frame. At 0.016
		// per frame that takes 188 frames (3 / 0.016 = 187.5, rounded up).
		for (;temp < total;temp += TimerController.realDeltaTime)
		{
			yield return new WaitForEndOfFrame();
		}

		goalTip.ShowMenu();
		// Each tip panel signals that it has closed by deactivating its GameObject.
		while(goalTip.gameObject.activeInHierarchy)
		{
			yield return null;
		}

		temp = 0f;
		total = 1;
		for (;temp < total;temp += TimerController.realDeltaTime)
		{
			yield return new WaitForEndOfFrame();
		}

		dragTip.ShowMenu();
		while(dragTip.gameObject.activeInHierarchy)
		{
			yield return null;
		}

		// While a filled, alive, open weapon slot and an empty active equip slot both exist, it
		// shows the prompt once, guarded by the finger being hidden. When either one is missing,
		// it hides the prompt.
		while(true)
		{
			promptWeapon = GetWeaponSlot();
			promptWeaponEquip = GetEquipSlot();
			targetWeaponEquip = GetLowHealthEquipSlot();
			if(promptWeapon != null && promptWeaponEquip != null)
			{
				if(!finger.gameObject.activeInHierarchy)
				{
					promptWeapon.FlashOn();
					Debug.Log("highlight weaponslot and equipslot, and show instruction");
					tipBar.Show(Language.Get("DragTip", "Tip"));
					
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(true);
					
					// Places the finger on the source slot's world x and y and keeps its own z.
					float x = promptWeapon.transform.position.x;
					Vector3 pos2 = finger.transform.position;
					pos2.x = x;
					finger.transform.position = pos2;
					float y = promptWeapon.transform.position.y;
					Vector3 pos3 = finger.transform.position;
					pos3.y = y;
					finger.transform.position = pos3;
					
					// The target is converted into the finger parent's local space because the
					// tween uses islocal. The 2-second loop ignores the paused timeScale.
					pos = finger.transform.parent.InverseTransformPoint(promptWeaponEquip.transform.position);
					iTween.MoveTo(finger.gameObject,
					              iTween.Hash("islocal", true, "x", pos.x, "y", pos.y, "time", 2, "looptype", iTween.LoopType.loop, "ignoretimescale", true));
					
					// These two calls pause time until RemoveAllHightlight restores it.
					HightlightObject(promptWeapon.gameObject);
					HightlightObject(promptWeaponEquip.gameObject);
				}
			}
			else
			{
				if(finger.gameObject.activeInHierarchy)
				{
					tipBar.Hide();
					Debug.Log("finish drag action");
					RemoveAllHightlight();
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(false);
				}
			}

			// Leaves the loop once a cat reports low health while a source slot still exists.
			if(targetWeaponEquip != null && promptWeapon != null)
			{
				break;
			}
			yield return null;
		}
		Debug.Log("LowHealth");

		healthTip.ShowMenu();
		wm.replaceCatOff = false;
		while(healthTip.gameObject.activeInHierarchy)
		{
			yield return null;
		}

		// Prompts a drag onto the low-health slot and ends as soon as either the source or the
		// low-health target is gone.
		while(true)
		{
			promptWeapon = GetWeaponSlot();
			targetWeaponEquip = GetLowHealthEquipSlot();
			if(promptWeapon != null && targetWeaponEquip != null)
			{
				if(!finger.gameObject.activeInHierarchy)
				{
					promptWeapon.FlashOn();
					
					Debug.Log("healthTip instruction");
					
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(true);
					
					float x = promptWeapon.transform.position.x;
					Vector3 pos2 = finger.transform.position;
					pos2.x = x;
					finger.transform.position = pos2;
					float y = promptWeapon.transform.position.y;
					Vector3 pos3 = finger.transform.position;
					pos3.y = y;
					finger.transform.position = pos3;

					pos = finger.transform.parent.InverseTransformPoint(targetWeaponEquip.transform.position);
					iTween.MoveTo(finger.gameObject,
					              iTween.Hash("islocal", true, "x", pos.x, "y", pos.y, "time", 2, "looptype", iTween.LoopType.loop, "ignoretimescale", true));
					
					HightlightObject(promptWeapon.gameObject);
					HightlightObject(targetWeaponEquip.gameObject);
				}
			}
			else
			{
				break;
			}
			yield return null;
		}
		Debug.Log("finish replace action");
		RemoveAllHightlight();
		iTween.Stop(finger.gameObject);
		finger.gameObject.SetActive(false);

		Debug.Log("generate attack enemy");
		while(true)
		{
			// Waits for the field to empty, then loads block sequence 1 as the attack wave.
			if(em.GetEnemyCount() == 0)
			{
				em.blockIndex = 1;
				em.LoadBlockSequence(em.blockIndex);
				break;
			}
			yield return null;
		}

		while(true)
		{
			// Below 90% of max HP. With a max of 100, HP 89.9 qualifies. Enemy spawning is then
			// flagged off, and the next loop waits for the rest to be cleared.
			if(player.ship.HP < player.ship.maxHP * 0.9f)
			{
				em.alive = false;
				break;
			}
			yield return null;
		}

		while(em.GetEnemyCount() > 0)
		{
			yield return null;
		}

		repairTip.ShowMenu();
		// Switches the forced test weapon to the RepairRobot and enables and refreshes the second
		// slot so it can appear.
		wm.test = WeaponType.RepairRobot;
		slots[1].SetEnabled(true);
		slots[1].Refresh();
		wm.replaceCatOff = false;
		while(repairTip.gameObject.activeInHierarchy)
		{
			yield return null;
		}

		while(true)
		{
			promptWeapon = GetWeaponSlot(WeaponType.RepairRobot);
			promptWeaponEquip = GetEquipSlot(WeaponType.RepairRobot);
			if(promptWeaponEquip != null && promptWeapon != null)
			{
				if(!finger.gameObject.activeInHierarchy)
				{
					tipBar.Show(Language.Get("RepairTip", "Tip"));
					promptWeapon.FlashOn();
					Debug.Log("highlight weaponslot and equipslot, and show instruction");
					
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(true);
					
					float a = promptWeapon.transform.position.x;
					Vector3 posa = finger.transform.position;
					posa.x = a;
					finger.transform.position = posa;
					float b = promptWeapon.transform.position.y;
					Vector3 posb = finger.transform.position;
					posb.y = b;
					finger.transform.position = posb;
					
					pos = finger.transform.parent.InverseTransformPoint(promptWeaponEquip.transform.position);
					iTween.MoveTo(finger.gameObject,
					              iTween.Hash("islocal", true, "x", pos.x, "y", pos.y, "time", 2, "looptype", iTween.LoopType.loop, "ignoretimescale", true));
					
					HightlightObject(promptWeapon.gameObject);
					HightlightObject(promptWeaponEquip.gameObject);
				}
			}

			// Exits at 95% of max HP, which is 95 for a max of 100, and releases testing before
			// the break.
			if(player.ship.HP >= player.ship.maxHP * 0.95f)
			{
				wm.testing = false;
				break;
			}
			yield return null;

			// After a prompt, waits until the source slot's drag is empty before hiding the
			// finger.
			if(promptWeapon != null)
			{
				while(!promptWeapon.drag.empty)
				{
					yield return null;
				}
			}

			if(finger.gameObject.activeInHierarchy)
			{
				Debug.Log("finish drag action");
				tipBar.Hide();
				RemoveAllHightlight();
				iTween.Stop(finger.gameObject);
				finger.gameObject.SetActive(false);
			}
		}

		temp = 0f;
		total = 3;
		for (;temp < total;temp += TimerController.realDeltaTime)
		{
			yield return new WaitForEndOfFrame();
		}

		slotTip.ShowMenu();
		// Shows the equip-slot group again, which GameStart and this coroutine hid at the start.
		InputManager.Instance().equipSlots[0].transform.parent.gameObject.SetActive(true);
		while(slotTip.gameObject.activeInHierarchy)
		{
			yield return null;
		}

		wm.throwCatOff = false;
		wm.throwEquipCatOff = false;

		// comboStage goes from 0 to 1 when the first RepairRobot throw prompt shows. On the next
		// pass it equals comboFinishStage, so the test weapon switches to MachineGun and
		// comboStage moves to 2, making the switch happen only once.
		int comboStage = 0;
		int comboFinishStage = 1;

		wm.testing = true;
		wm.test = WeaponType.RepairRobot;

		bool promptCombo1 = false;
		bool promptCombo2 = false;
		bool promptCombo3 = false;

		em.alive = true;

		while(true)
		{
			promptWeapon = GetWeaponSlot(WeaponType.RepairRobot);
			EquipSlot promptWeaponEquip1 = GetWeaponEquipSlot(WeaponType.RepairRobot);
			WeaponSlot sourceWeapon = GetWeaponSlot(WeaponType.MachineGun);
			EquipSlot emptyEquip =  GetEquipSlot();

			if(comboStage == comboFinishStage)
			{
				wm.testing = true;
				wm.test = WeaponType.MachineGun;
				comboStage++;
			}
			
			// With all three prompt flags set, no new prompt is chosen in this pass.
			if(promptCombo1 && promptCombo2 && promptCombo3)
			{
			}
			else if(promptWeapon != null)
			{
				// The RepairRobot throw prompt comes first. Next is MachineGun onto an empty equip
				// slot, then MachineGun onto the slot holding the RepairRobot.
				if(!finger.gameObject.activeInHierarchy)
				{
					promptCombo1 = true;
					comboStage++;
					// Throwing is allowed here. The two MachineGun prompts block it again so that
					// only a drag works.
					wm.throwCatOff = false;

					tipBar.Show(Language.Get("ComboTip1", "Tip"));
					tipBar1.Show(Language.Get("TutorialSlot_2", "Tutorial"));
					
					promptWeapon.FlashOn();
					Debug.Log("highlight weaponslot and equipslot, and show instruction");
					
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(true);
					
					float a = promptWeapon.transform.position.x;
					Vector3 posa = finger.transform.position;
					posa.x = a;
					finger.transform.position = posa;
					float b = promptWeapon.transform.position.y;
					Vector3 posb = finger.transform.position;
					posb.y = b;
					finger.transform.position = posb;
					
					// The target is a fixed world offset from the finger's parent rather than a
					// slot, so the motion is a throw gesture.
					pos = finger.transform.parent.InverseTransformPoint(finger.transform.parent.position + new Vector3(1000, 300, 0));
					iTween.MoveTo(finger.gameObject,
					              iTween.Hash("islocal", true, "x", pos.x, "y", pos.y, "time", 2, "looptype", iTween.LoopType.loop, "ignoretimescale", true));
					
					HightlightObject(promptWeapon.gameObject);
				}
			}
			else if(sourceWeapon != null && emptyEquip != null)
			{
				if(!finger.gameObject.activeInHierarchy)
				{
					// promptCombo2 marks this drag prompt as shown. The finger guard stops this
					// branch from running again until the prompt is cleared below.
					promptCombo2 = true;
					wm.throwCatOff = true;
					tipBar.Show(Language.Get("ComboTip1", "Tip"));
					tipBar1.Show(Language.Get("TutorialSlot_2", "Tutorial"));
					
					sourceWeapon.FlashOn();
					Debug.Log("highlight weaponslot and equipslot, and show instruction");
					
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(true);
					
					float a = sourceWeapon.transform.position.x;
					Vector3 posa = finger.transform.position;
					posa.x = a;
					finger.transform.position = posa;
					float b = sourceWeapon.transform.position.y;
					Vector3 posb = finger.transform.position;
					posb.y = b;
					finger.transform.position = posb;

					pos = finger.transform.parent.InverseTransformPoint(emptyEquip.transform.position);
					iTween.MoveTo(finger.gameObject,
					              iTween.Hash("islocal", true, "x", pos.x, "y", pos.y, "time", 2, "looptype", iTween.LoopType.loop, "ignoretimescale", true));
					
					HightlightObject(sourceWeapon.gameObject);
					HightlightObject(emptyEquip.gameObject);
				}
			}
			else if(sourceWeapon != null && promptWeaponEquip1 != null)
			{
				if(!finger.gameObject.activeInHierarchy)
				{
					promptCombo3 = true;
					wm.throwCatOff = true;
					tipBar.Show(Language.Get("ComboTip1", "Tip"));
					tipBar1.Show(Language.Get("TutorialSlot_2", "Tutorial"));
					
					sourceWeapon.FlashOn();
					Debug.Log("highlight weaponslot and equipslot, and show instruction");
					
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(true);
					
					float a = sourceWeapon.transform.position.x;
					Vector3 posa = finger.transform.position;
					posa.x = a;
					finger.transform.position = posa;
					float b = sourceWeapon.transform.position.y;
					Vector3 posb = finger.transform.position;
					posb.y = b;
					finger.transform.position = posb;
					
					pos = finger.transform.parent.InverseTransformPoint(promptWeaponEquip1.transform.position);
					iTween.MoveTo(finger.gameObject,
					              iTween.Hash("islocal", true, "x", pos.x, "y", pos.y, "time", 2, "looptype", iTween.LoopType.loop, "ignoretimescale", true));

					HightlightObject(sourceWeapon.gameObject);
					HightlightObject(promptWeaponEquip1.gameObject);
				}
			}

			// Waits until the source slot's drag is empty, then hides the finger and clears the
			// flag. Clearing the flag lets the same prompt type appear again.
			if(promptCombo1)
			{
				if(promptWeapon != null)
				{
					if(promptWeapon.drag.empty)
					{
					}
					else
					{ 
						while (!promptWeapon.drag.empty)
						{
							yield return null;
						}
					}
				}
				if(finger.gameObject.activeInHierarchy)
				{
					Debug.Log("finish drag action");
					RemoveAllHightlight();
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(false);
					promptCombo1 = false;
				}
			}
			
			if(promptCombo3)
			{
				if(sourceWeapon != null && promptWeaponEquip1 != null)
				{
					if(sourceWeapon.drag.empty)
					{
					}
					else
					{ 
						while (!sourceWeapon.drag.empty)
						{
							yield return null;
						}
					}
				}
				if(finger.gameObject.activeInHierarchy)
				{
					Debug.Log("finish drag action");
					RemoveAllHightlight();
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(false);
					promptCombo3 = false;
				}
			}

			if(promptCombo2)
			{
				if(sourceWeapon != null && emptyEquip != null)
				{
					if(sourceWeapon.drag.empty)
					{
					}
					else
					{ 
						while (!sourceWeapon.drag.empty)
						{
							yield return null;
						}
					}
				}
				if(finger.gameObject.activeInHierarchy)
				{
					Debug.Log("finish drag action");
					RemoveAllHightlight();
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(false);
					promptCombo2 = false;
				}
			}

			// The loop ends only when InputManager.weaponCount[3] is exactly 3.
			if(im.weaponCount[3] == 3)
			{
				break;
			}
			yield return null;
		}

		tipBar.Hide();
		tipBar1.Hide();
		while(em.GetEnemyCount() > 0)
		{
			yield return null;
		}

		comboTip.ShowMenu();
		while(comboTip.gameObject.activeInHierarchy)
		{
			yield return null;
		}

		// Set when the feed prompt is first shown. The loop exits only after that has happened and
		// no low-health slot remains.
		bool addFood = false;

		// Replacing stays blocked until the prompt appears, and at that point it is allowed while
		// throwing is blocked.
		wm.replaceCatOff = true;
		while(true)
		{
			targetWeaponEquip = GetLowHealthEquipSlot();
			WeaponSlot sourceWeapon = GetWeaponSlot(WeaponType.MachineGun);
			if(sourceWeapon != null && targetWeaponEquip != null)
			{
				if(!finger.gameObject.activeInHierarchy)
				{
					addFood = true;
					wm.throwCatOff = true;
					wm.replaceCatOff = false;
					tipBar.Show(Language.Get("ComboTip2", "Tip"));
					
					sourceWeapon.FlashOn();
					Debug.Log("highlight weaponslot and equipslot, and show instruction");
					
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(true);
					
					float x = sourceWeapon.transform.position.x;
					Vector3 pos2 = finger.transform.position;
					pos2.x = x;
					finger.transform.position = pos2;
					float y = sourceWeapon.transform.position.y;
					Vector3 pos3 = finger.transform.position;
					pos3.y = y;
					finger.transform.position = pos3;
					
					pos = finger.transform.parent.InverseTransformPoint(targetWeaponEquip.transform.position);
					iTween.MoveTo(finger.gameObject,
					              iTween.Hash("islocal", true, "x", pos.x, "y", pos.y, "time", 2, "looptype", iTween.LoopType.loop, "ignoretimescale", true));
					
					HightlightObject(sourceWeapon.gameObject);
					HightlightObject(targetWeaponEquip.gameObject);
				}
			}
			else
			{ 
				if(finger.gameObject.activeInHierarchy)
				{
					Debug.Log("finish drag action");
					RemoveAllHightlight();
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(false);
				}
			}
			
			if(targetWeaponEquip == null && addFood)
			{
				break;
			}
			yield return null;
		}

		tipBar.Hide();
		wm.throwCatOff = false;

		temp = 0f;
		total = 3;
		for (;temp < total;temp += TimerController.realDeltaTime)
		{
			yield return new WaitForEndOfFrame();
		}

		PlayerController playerCtrl = PlayerController.Instance();
		skillButton.SetActive(true);
		// Hides the fire button's door and forces the ship's fire ready so the skill tip can
		// demonstrate it.
		playerCtrl.fireBtn.door.gameObject.SetActive(false);
		playerCtrl.ship.fire.SetReady();

		shipSkillTip.ShowMenu();
		while(shipSkillTip.gameObject.activeInHierarchy)
		{
			yield return null;
		}
		tipBar.Show(Language.Get("WeaponTip", "Tip"));

		while(true)
		{
			if(!playerCtrl.ship.fire.ready)
			{
				playerCtrl.fireBtn.door.gameObject.SetActive(true);
				RemoveAllHightlight();
				break;
			}
			else
			{
				// HightlightObject pauses time, so this adds the skill button once and then stops
				// re-adding while time stays at zero. Firing clears ready and leaves the loop.
				if(Time.timeScale > 0)
				{
					HightlightObject(skillButton);
				}
			}
			yield return null;
		}

		tipBar.Show(Language.Get("TutorialEndTip", "Tip"));
		temp = 0f;
		total = 5;
		// Shows the end tip for 5 seconds of summed real delta before finishing.
		for (;temp < total;temp += TimerController.realDeltaTime)
		{
			yield return new WaitForEndOfFrame();
		}
		FinishTutorial();
	}

	/// <summary>
	/// Returns the first equip slot holding a weapon object whose cat reports low health. The order
	/// of InputManager.equipSlots decides which one wins.
	/// </summary>
	public virtual EquipSlot GetLowHealthEquipSlot()
	{
		for (int i = 0; i < im.equipSlots.Length; i++)
		{
			if(im.equipSlots[i].weaponObj != null && im.equipSlots[i].cat.LowHealth())
			{
				return im.equipSlots[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first weapon slot that holds a drag, is alive and has its door open, or null if
	/// there is none.
	/// </summary>
	public virtual WeaponSlot GetWeaponSlot()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if(!slots[i].drag.empty && slots[i].alive && slots[i].IsDoorOpen())
			{
				return slots[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same as the untyped version, but the slot's weapon must also match the requested type.
	/// </summary>
	public virtual WeaponSlot GetWeaponSlot(WeaponType _weapon)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if(!slots[i].drag.empty && slots[i].alive && slots[i].IsDoorOpen() && slots[i].weapon.type == _weapon)
			{
				return slots[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first active equip slot that has a weapon assigned but no weapon object placed.
	/// </summary>
	public virtual EquipSlot GetEquipSlot()
	{
		for (int i = 0; i < im.equipSlots.Length; i++)
		{
			if(im.equipSlots[i].weaponObj == null && im.equipSlots[i].weapon != null && im.equipSlots[i].gameObject.activeInHierarchy)
			{
				return im.equipSlots[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first active equip slot whose weapon has the given type, whether or not a weapon
	/// object is present.
	/// </summary>
	public virtual EquipSlot GetWeaponEquipSlot(WeaponType _weapon)
	{
		for (int i = 0; i < im.equipSlots.Length; i++)
		{
			if(im.equipSlots[i].gameObject.activeInHierarchy && im.equipSlots[i].weapon != null && im.equipSlots[i].weapon.type == _weapon)
			{
				return im.equipSlots[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first active slot that is empty or holds a different type. For RepairRobot, a
	/// slot with a MachineGun counts, while one already holding a RepairRobot is skipped.
	/// </summary>
	public virtual EquipSlot GetEquipSlot(WeaponType _weapon)
	{
		for (int i = 0; i < im.equipSlots.Length; i++)
		{
			if(im.equipSlots[i].gameObject.activeInHierarchy)
			{
				if(im.equipSlots[i].weaponObj == null)
				{
					return im.equipSlots[i];
				}
				
				if(im.equipSlots[i].weapon != null && im.equipSlots[i].weapon.type != _weapon)
				{
					return im.equipSlots[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// A per-call version of the finger prompting that is chosen by stage. At stage 11 with combo
	/// false, it first tries the RepairRobot throw prompt and may return early. It then picks wSlot
	/// and eSlot for the stage and shows or clears the drag prompt.
	/// </summary>
	public virtual void DragTipCheck()
	{
		bool remove = false;
		Vector3 pos;
		WeaponSlot promptWeapon = null;

		if(stage == 11 && !combo)
		{
			promptWeapon = GetWeaponSlot(WeaponType.RepairRobot);
			if(tSlot != promptWeapon)
			{
				if(tSlot != null)
				{
					remove = true;
				}
			}
			tSlot = promptWeapon;

			bool skip = false;
			if(remove)
			{
				finger.gameObject.SetActive(false);
				RemoveAllHightlight();
			}

			// With the finger hidden and a slot found, the throw prompt is shown unless throwing
			// is already set. In that case this call hides the finger and clears throwing, and the
			// next call shows it again. Either way, a found slot returns early.
			if(!finger.gameObject.activeInHierarchy)
			{
				if(tSlot != null)
				{
					skip = true;
				}
				
				if(tSlot != null && !throwing)
				{
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(true);
					
					float x = tSlot.transform.position.x;
					Vector3 fingerPos = finger.transform.position;
					fingerPos.x = x;
					finger.transform.position = fingerPos;
					
					float y = tSlot.transform.position.y;
					fingerPos = finger.transform.position;
					fingerPos.y = y;
					finger.transform.position = fingerPos;
					
					throwing = true;
					pos = finger.transform.parent.InverseTransformPoint(finger.transform.parent.position + new Vector3(1000, 300, 0));
					iTween.MoveTo(finger.gameObject,
					              iTween.Hash("islocal", true, "x", pos.x, "y", pos.y, "time", 2, "looptype", iTween.LoopType.loop, "ignoretimescale", true));
					
					RemoveAllHightlight();
					HightlightObject(tSlot.gameObject);
					
					tSlot = null;
				}
				else
				{
					throwing = false;
					remove = false;
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(false);
					RemoveAllHightlight();
				}
				
				if(skip)
				{
					return;
				}
			}
			else
			{
				// The finger is visible and a RepairRobot slot still exists, so the running prompt
				// is left alone.
				if(tSlot != null)
				{
					return;
				}
				else
				{
					throwing = false;
					remove = false;
					iTween.Stop(finger.gameObject);
					finger.gameObject.SetActive(false);
					RemoveAllHightlight();
				}
			}
		}

		remove = false;
		// Stages 0 to 7 use any source weapon, stage 9 the RepairRobot and stage 11 the
		// MachineGun. Any other stage clears the selection.
		if(stage >= 0 && stage <= 7)
		{
			promptWeapon = GetWeaponSlot();
			if(promptWeapon != wSlot && wSlot != null)
			{
				wSlot.FlashOff();
			}
			wSlot = promptWeapon;
			eSlot = GetEquipSlot();
		}
		else if(stage == 9)
		{
			promptWeapon = GetWeaponSlot(WeaponType.RepairRobot);
			if(promptWeapon != wSlot && wSlot != null)
			{
				wSlot.FlashOff();
				remove = true;
			}
			wSlot = promptWeapon;
			eSlot = GetEquipSlot(WeaponType.RepairRobot);
		}
		else if(stage == 11)
		{
			promptWeapon = GetWeaponSlot(WeaponType.MachineGun);
			if(wSlot != promptWeapon && wSlot != null)
			{
				wSlot.FlashOff();
				remove = true;
			}
			wSlot = promptWeapon;
			eSlot = GetEquipSlot(WeaponType.MachineGun);
		}
		else
		{
			if(wSlot != null)
			{
				wSlot.FlashOff();
			}
			wSlot = null;
			eSlot = null;
		}
		
		if(remove)
		{
			finger.gameObject.SetActive(false);
			RemoveAllHightlight();
		}
		
		// With the finger hidden and both slots found, it shows the drag prompt and resets the
		// picks to null. At stage 11 it sets combo, which stops later calls from entering the
		// throw section.
		if(!finger.gameObject.activeInHierarchy)
		{
			if(wSlot != null && eSlot != null)
			{
				wSlot.FlashOn();
				iTween.Stop(finger.gameObject);
				finger.gameObject.SetActive(true);
				
				float x = wSlot.transform.position.x;
				Vector3 fingerPos = finger.transform.position;
				fingerPos.x = x;
				finger.transform.position = fingerPos;
				
				float y = wSlot.transform.position.y;
				fingerPos = finger.transform.position;
				fingerPos.y = y;
				finger.transform.position = fingerPos;
				
				pos = finger.transform.parent.InverseTransformPoint(eSlot.transform.position);
				iTween.MoveTo(finger.gameObject,
				              iTween.Hash("islocal", true, "x", pos.x, "y", pos.y, "time", 2, "looptype", iTween.LoopType.loop, "ignoretimescale", true));
				
				RemoveAllHightlight();
				HightlightObject(wSlot.gameObject);
				HightlightObject(eSlot.gameObject);
				
				wSlot = null;
				eSlot = null;

				if(stage == 11)
				{
					combo = true;
				}
			}
			else
			{
				iTween.Stop(finger.gameObject);
				finger.gameObject.SetActive(false);
				RemoveAllHightlight();
				wSlot = null;
				eSlot = null;

				if(stage == 11)
				{
					combo = false;
				}
			}
		}
		else if(wSlot == null || eSlot == null)
		{
			// The finger is visible but a source or target is missing, so the prompt is torn down
			// and combo is cleared at stage 11.
			iTween.Stop(finger.gameObject);
			finger.gameObject.SetActive(false);
			RemoveAllHightlight();
			wSlot = null;
			eSlot = null;

			if(stage == 11)
			{
				combo = false;
			}
		}
	}

	public virtual void Update()
	{
	}

	public virtual void FireTutorial()
	{
		// Acts only at stage 16. It moves to 17 and resets toggle to 0 and interval to 2.
		if(stage == 16)
		{
			stage = 17;
			toggle = 0;
			interval = 2f;
		}
	}

	public virtual void Main()
	{
	}
}
