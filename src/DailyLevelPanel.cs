/*
 * SetLevel stores what the daily level request returned, and ShowMenu reads it: with no level, the
 * Play button and day text are hidden and the mission board is emptied. The reward string is
 * decoded on each call to GetRewardCat, which the preview and purchase paths share. BuyRewardCat
 * spends fish and saves. GoToGame feeds the level's ship and cat JSON, or the player's own ship
 * and team, into GameManager and then slides into play.
 */
using System.Collections;
using UnityEngine;

// The "ready" popup of the server-sent daily level (sibling of ReadyPanel): its missions, the daily
// star cat of its reward, and Play, which starts the only DailyLevel-mode run.
[System.Serializable]
public class DailyLevelPanel : BasePanel
{
	public CustomButton playBtn;
	public MissionBoard missionBoard;
	public exSpriteFont tDay;
	public int rewardFish = 30;
	private Level curLevel;
	private int day;
	private string reward;

	public override void Start()
	{
		base.Start();
		playBtn.releaseFunc = new CallableAction(GoToGame);
	}

	public virtual Level GetCurLevel()
	{
		return curLevel;
	}

	public virtual void SetLevel(Level _level, int _day, string _reward)
	{
		curLevel = _level;
		day = _day;
		reward = _reward;
	}

	public virtual void RefreshMissions()
	{
		missionBoard.SetMissions(curLevel != null ? curLevel.missionList : new MissionDetail[0]);
	}

	// Shown even when the request failed; then there is nothing to play.
	public override void ShowMenu()
	{
		gameObject.SetActive(true);
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic));
		if(bgFade != null) bgFade.Hide();
		// The previous fade is hidden first, so reopening the panel never stacks two; the new fade
		// sits 5 units from the panel in z.
		bgFade = cc.ShowFade(transform.position.z + 5);
		am.PlaySound(am.menuPull);
		InputManager.Instance().AddBackFunction(new CallableAction(HideMenu));
		playBtn.gameObject.SetActive(curLevel != null);
		tDay.text = curLevel != null ? string.Format("DAY {0}", day) : string.Empty;
		RefreshMissions();
	}

	public override void HideMenu()
	{
		// Hide runs when the slide-out finishes, so the panel stays active until it is off screen
		// at y 1200.
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", 1200, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "Hide"));
		am.PlaySound(am.menuPush);
		if(bgFade != null) bgFade.Hide();
		InputManager.Instance().RemoveBackFunction(new CallableAction(HideMenu));
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void HideImmediately()
	{
		Vector3 pos = transform.localPosition;
		pos.y = 1200;
		transform.localPosition = pos;
		if(bgFade != null) bgFade.Hide();
		gameObject.SetActive(false);
		InputManager.Instance().RemoveBackFunction(new CallableAction(HideMenu));
	}

	// Time left until the next daily level (local midnight).
	public virtual string GetRemainsText()
	{
		// The span is under a day, so no days part is needed: at 21:15:30 this shows 02:44:30.
		System.TimeSpan t = System.DateTime.Today.AddDays(1) - System.DateTime.Now;
		return string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
	}

	// The reward's daily star cat, as {"cat": "<WeaponType>"}; None when there is none.
	public virtual WeaponType GetRewardCat()
	{
		if(string.IsNullOrEmpty(reward)) return WeaponType.None;
		Hashtable hash = UniParseJSON.JSONHelper.JsonDecode(reward) as Hashtable;
		if(hash == null || !hash.ContainsKey("cat")) return WeaponType.None;
		// A name that is not a WeaponType member makes Enum.Parse throw.
		return (WeaponType)System.Enum.Parse(typeof(WeaponType), (string)hash["cat"]);
	}

	public virtual GameObject GetRewardPreview()
	{
		WeaponType cat = GetRewardCat();
		return cat == WeaponType.None ? null : WeaponManager.Instance().weapons[(int)cat].GetPreview();
	}

	// Offers the daily star cat for rewardFish fish.
	public virtual void PurchaseReward()
	{
		WeaponType cat = GetRewardCat();
		if(cat == WeaponType.None || WeaponManager.Instance().weapons[(int)cat].itemState == ItemState.Bought) return;
		string name = Language.Get(WeaponManager.Instance().weapons[(int)cat].name + "_Name", "Cats");
		// Confirming the message runs BuyRewardCat, which checks the fish again at that moment.
		MessageManager.Instance().AddMessage(Language.Get("BUY", "Menu"), string.Format("{0}: {1} {2}", name, rewardFish, Language.Get("fish", "Menu")), new CallableAction(BuyRewardCat));
	}

	public virtual void BuyRewardCat()
	{
		Database data = Database.Instance();
		AudioManager am = AudioManager.Instance();
		Weapon cat = WeaponManager.Instance().weapons[(int)GetRewardCat()];
		// When the player is short of fish, the message's confirm button, relabelled GET NOW,
		// opens the shop panel.
		if(data.player.GetFish() < rewardFish)
		{
			am.PlaySound(am.errorClip);
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient fish.", "Menu"), new CallableAction(MenuSystem.Instance().shopPanel.ShowMenu));
			MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
			return;
		}
		data.AddFish(-rewardFish);
		cat.itemState = ItemState.Bought;
		// newGet 1 marks the cat as newly got.
		cat.newGet = 1;
		am.PlaySound(am.upgradeClip);
		MissionManager.Instance().ReportNewCat();
		data.Save();
	}

	// What ReadyPanel does for a stage (ReadyPanel.ShowMenu and GoToGame), for the daily level.
	public virtual void GoToGame()
	{
		Database data = Database.Instance();
		GameManager gm = GameManager.Instance();
		// This runs only from playBtn, which ShowMenu hides while curLevel is null, so curLevel is
		// set here.
		EnemyManager.Instance().SetupCurLevel(curLevel);
		MissionManager.Instance().LoadMission(curLevel);

		Hashtable shipHash;
		// Without ship info, the run uses the player's current ship at its own level, keyed by the
		// id's string form.
		if(curLevel.GetShipInfo() != string.Empty)
		{
			shipHash = (Hashtable)UniParseJSON.JSONHelper.JsonDecode(curLevel.GetShipInfo());
		}
		else
		{
			shipHash = new Hashtable();
			shipHash.Add(data.player.curShip.ToString(), data.GetCurShip().GetLevel());
		}
		gm.SetupShipConfig(shipHash);

		Hashtable catHash;
		CatTeam team;
		if(curLevel.GetCatInfo() != string.Empty)
		{
			catHash = (Hashtable)UniParseJSON.JSONHelper.JsonDecode(curLevel.GetCatInfo());
			team = new CatTeam();
			// The team has one slot per JSON key, filled in Hashtable enumeration order, which
			// need not match the JSON's order.
			team.weapons = new WeaponType[catHash.Count];
			int i = 0;
			foreach(DictionaryEntry de in catHash)
				team.weapons[i++] = (WeaponType)System.Enum.Parse(typeof(WeaponType), (string)de.Key);
		}
		else
		{
			catHash = new Hashtable();
			team = data.GetCurTeam();
			// Only filled slots go into catHash, each with the cat's owned level; a cat in two
			// slots yields one key.
			for(int i = 0; i < team.weapons.Length; i++)
				if(team.weapons[i] != WeaponType.None)
					catHash[team.weapons[i].ToString()] = WeaponManager.Instance().weapons[(int)team.weapons[i]].GetLevel();
		}
		gm.SetupCatConfig(catHash);
		gm.SetupTeam(team);
		gm.SlideToPlay();
	}
}
