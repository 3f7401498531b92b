/*
 * Hub screen shown before a run. Start binds every button's release action once. ShowMenu runs on
 * every entry and does the following in order: it updates cat moods, runs the tutorial checks,
 * registers the menu as current, rebinds the ship board callback, shows ads, the discount panel or
 * the rating prompt depending on lastMenu, checks the daily reward, and points the back key at the
 * title menu. Each feature button is paired with a locked button. Which one is usable depends on
 * an entry in Database.tutorials being 0, or on the matching tutorial being active. The ship
 * board's changes drive ScrollingChanged.
 */
using UnityEngine;

public class ReadyMenu : GameMenu
{
	public CustomButton catsBtn;
	public CustomButton shipsBtn;
	public CustomButton itemBtn;
	public CustomButton catSlotBtn;
	public CustomButton bLevel;
	public CustomButton leaderboardBtn;
	public CustomButton discountBtn;
	
	public CustomButton readyBtn;
	public CustomButton backBtn;
	public CustomButton synBtn;
	public CustomButton cheatBtn;
	public CustomButton subshipBtn;
	public CustomButton optionBtn;
	
	public CustomButton catsEmptyBtn;
	public CustomButton shipsEmptyBtn;
	public CustomButton itemEmptyBtn;
	public CustomButton catSlotEmptyBtn;

	public CatTeamBar catTeamBar;
	public ShipSelectBoard shipSelectBoard;
	public SkillPanel itemPanel;
	public ReadyPanel readyPanel;
	public MapPreview mapPreview;
	public DiscountPanel discountPanel;
	public SubshipMenu subshipMenu;
	public OptionPanel optionMenu;
	public GameObject sNewCat;
	public GameObject sNewShip;
	public GameObject sNewLevel;
	
	private AudioManager am;
	private Database data;
	private WeaponManager wm;
	
	/// <summary>
	/// ScrollingChanged reads data, so this caching must happen before the ship board reports a
	/// change.
	/// </summary>
	public virtual void Awake()
	{
		am = AudioManager.Instance();
		data = Database.Instance();
		wm = WeaponManager.Instance();
	}
	
	public virtual void ShowCatsUnlock()
	{
		MissionManager mm = MissionManager.Instance();
		int cur = mm.curMissionIndex;
		int needed = 1;
		string tip = Language.Get("UnlockTip","Tip");
		// The tip text is formatted with needed minus curMissionIndex; with needed 1 and index 0,
		// it shows 1. The other unlock tips below use the same formula with their own thresholds.
		MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(tip,needed-cur));
	}
	
	public virtual void ShowCatSlotUnlock()
	{
		MissionManager mm = MissionManager.Instance();
		int cur = mm.curMissionIndex;
		int needed = 3;
		string tip = Language.Get("UnlockTip","Tip");
		MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(tip,needed-cur));
	}
	
	public virtual void ShowShipsUnlock()
	{
		MissionManager mm = MissionManager.Instance();
		int cur = mm.curMissionIndex;
		int needed = 4;
		string tip = Language.Get("UnlockTip","Tip");
		MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(tip,needed-cur));
	}
	
	public virtual void ShowItemUnlock()
	{
		MissionManager mm = MissionManager.Instance();
		int cur = mm.curMissionIndex;
		int needed = 4;
		string tip = Language.Get("UnlockTip","Tip");
		MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(tip,needed-cur));
	}
	
	public virtual void Start()
	{
		catsBtn.releaseFunc = new CallableAction(SlideToCatMenu);
		// Each delegate is bound to the instance present when Start runs.
		itemBtn.releaseFunc = new CallableAction(itemPanel.ShowMenu);
		catSlotBtn.releaseFunc = new CallableAction(SlideToCatSlotMenu);
		
		readyBtn.releaseFunc = new CallableAction(readyPanel.ShowMenu);
		backBtn.releaseFunc = new CallableAction(FadeToTitleMenu);
		
		synBtn.releaseFunc = new CallableAction(ConfigHelper.Instance().SynServer);
		
		optionBtn.releaseFunc = new CallableAction(optionMenu.ShowMenu);
		
		catsEmptyBtn.releaseFunc = new CallableAction(ShowCatsUnlock);
		shipsEmptyBtn.releaseFunc = new CallableAction(ShowShipsUnlock);
		itemEmptyBtn.releaseFunc = new CallableAction(ShowItemUnlock);
		catSlotEmptyBtn.releaseFunc = new CallableAction(ShowCatSlotUnlock);
		
		discountBtn.releaseFunc = new CallableAction(discountPanel.ShowMenu);
		
		bLevel.releaseFunc = new CallableAction(ConfigHelper.Instance().CallRequestDialyLevel);
		subshipBtn.releaseFunc = new CallableAction(subshipMenu.ShowMenu);
		leaderboardBtn.releaseFunc = new CallableAction(ShowLeaderboard);
		
		cheatBtn.releaseFunc = new CallableAction(Cheat);
		// The leaderboard button is bound first and then hidden.
		leaderboardBtn.gameObject.SetActive(false);
	}
	
	public virtual void ShowLeaderboard()
	{
		
	}
	
	public virtual void Cheat()
	{
		AudioManager am = AudioManager.Instance();
		// Adds 100 fish, 10000 level exp and 100 stamina, saves, toggles DebugMgr.isOn and resets
		// the watch-video limit.
		am.PlaySound(am.upgradeClip);
		Database.Instance().AddFish(100);
		Database.Instance().AddLevelExp(10000);
		Database.Instance().AddStamina(100);
		Database.Instance().Save();
		
		DebugMgr.isOn = !DebugMgr.isOn;
		WatchVideoManager.Instance().ResetLimit();
	}
	
	public virtual void SlideToCatMenu()
	{
		// Uses the same condition that ShowMenu uses to show catsBtn. Otherwise it gives the same
		// tip as ShowCatsUnlock.
		if(Database.Instance().tutorials[1] == 0 || TutorialManager.Instance().InTutorial(TutorialStage.UpgradeCat))
			SlideTo(MenuSystem.Instance().catsMenu);
		else
		{
			MissionManager mm = MissionManager.Instance();
			int cur = mm.curMissionIndex;
			int needed = 1;
			string tip = Language.Get("UnlockTip","Tip");
			MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(tip,needed-cur));
		}
	}
	
	public virtual void SlideToCatSlotMenu()
	{
		if(Database.Instance().tutorials[1] == 0 || TutorialManager.Instance().InTutorial(TutorialStage.UpgradeCat))
			SlideTo(MenuSystem.Instance().catSlotMenu);
		else
		{
			MissionManager mm = MissionManager.Instance();
			int cur = mm.curMissionIndex;
			int needed = 3;
			string tip = Language.Get("UnlockTip","Tip");
			MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(tip,needed-cur));
		}
	}
	
	public override void HideMenu()
	{
		base.HideMenu();
	}
	
	public virtual void ShowRating()
	{
		MessageManager mm = MessageManager.Instance();
		
		Debug.Log("Show rating");
		string urlStr = PlayerPrefs.GetString("app_url","0");
		string title = Language.Get("RATE_THE_APP","Menu");
		string content = Language.Get("RATE_TEXT","Menu");
		string yes = Language.Get("YES_RATE_IT","Menu");
		string no = Language.Get("RATE_NO_THANKS","Menu");
		string later = Language.Get("RATE_LATER","Menu");
		
		// A prompt can only appear when the app_url preference is set, meaning it is not the "0"
		// default, and the player has not rated yet.
		if(urlStr != "0" && Database.Instance().player.rated == false)
		{
			if(Database.Instance().player.playTimes < 20)
			{
				// Below 20 plays, the prompt appears at 5, 8 and 13. From 20 on, it appears when
				// playTimes minus 1 is a multiple of 10: 21, 31, 41 and so on. Either answer marks
				// the player as rated and saves; only the first answer opens the URL.
				if(Database.Instance().player.playTimes == 5 || Database.Instance().player.playTimes == 8 || Database.Instance().player.playTimes == 13)
					mm.AddMessage(title,content,
						            ()=>{Application.OpenURL(PlayerPrefs.GetString("app_url")); Database.Instance().player.rated = true; Database.Instance().Save();},
						            ()=>{Database.Instance().player.rated = true; Database.Instance().Save();} 
					              );
			}
			else
			{
				if((Database.Instance().player.playTimes - 1) % 10 == 0)
					mm.AddMessage(title,content,
						            ()=>{Application.OpenURL(PlayerPrefs.GetString("app_url")); Database.Instance().player.rated = true; Database.Instance().Save();},
						            ()=>{Database.Instance().player.rated = true; Database.Instance().Save();}
					              );
			}
		}
		// The button labels are set whether or not a prompt was queued.
		mm.SetChooseDisplay(yes,later,no);
	}
	
	void Init()
	{
		// Rebound on every ShowMenu. The lambda reads shipIndex when the board reports a change,
		// not when it is bound.
		shipSelectBoard.changedFunc = new CallableAction(() => ScrollingChanged(shipSelectBoard.shipIndex));
	}
	
	public override void ShowMenu()
	{
		Database.Instance().UpdateCatsMood();

		TutorialManager tm = TutorialManager.Instance();
		
		// The checks short-circuit in order: the first one that returns true stops the rest, and
		// the item check runs only when all five before it return false.
		if(!tm.CheckTutorialDeparture() && !tm.CheckTutorialUpgradeCat() && !tm.CheckTutorialFeedCat() &&
		   !tm.CheckTutorialUpgradeShip() && !tm.CheckTutorialSlotCat())
			tm.CheckTutorialItem();

		base.ShowMenu();
		
		Init();
		
		// Ads are shown when arriving from any menu other than the title menu or this menu, and
		// never during a tutorial.
		if(MenuSystem.Instance().lastMenu != MenuSystem.Instance().titleMenu &&
		   MenuSystem.Instance().lastMenu != MenuSystem.Instance().readyMenu &&
		   !TutorialManager.Instance().InTutorial())
		{
			Stats.Analytics.ShowAds(Stats.ECBLocation.BackHome);
		}
		
		if(MenuSystem.Instance().lastMenu == MenuSystem.Instance().readyMenu && !TutorialManager.Instance().InTutorial())
		{
			// The discount panel opens on its own only while the discount button is not active in
			// the hierarchy.
			if(!discountBtn.gameObject.activeInHierarchy)
				discountPanel.ShowMenu();
			ShowRating();
		}
		
		if(!TutorialManager.Instance().InTutorial() && DailyRewardManager.Instance().LocalCheckDailReward())
		{
			if(Stats.Analytics.DEBUG)Debug.Log("check daily reward");
			DailyRewardManager.Instance().RequestDateTime();
		}
		// Clearing first leaves fading to the title menu as the only back-key action.
		InputManager.Instance().ClearBackFunction();
		InputManager.Instance().AddBackFunction(new CallableAction(FadeToTitleMenu));
		
		// Exactly one of each pair is usable: the real button is shown and the locked button's
		// collider disabled, or the reverse. Index 1 gates cats, 3 ships, 2 cat slots and 5 items;
		// items have no tutorial override.
		if(Database.Instance().tutorials[1] == 0 || TutorialManager.Instance().InTutorial(TutorialStage.UpgradeCat))
		{
			catsBtn.gameObject.SetActive(true);
			catsEmptyBtn.gameObject.collider.enabled = false;
		}
		else
		{
			catsBtn.gameObject.SetActive(false);
			catsEmptyBtn.gameObject.collider.enabled = true;
		}
		
		if(Database.Instance().tutorials[3] == 0 || TutorialManager.Instance().InTutorial(TutorialStage.UpgradeShip))
		{
			shipsBtn.gameObject.SetActive(true);
			shipsEmptyBtn.gameObject.collider.enabled = false;
		}
		else
		{
			shipsBtn.gameObject.SetActive(false);
			shipsEmptyBtn.gameObject.collider.enabled = true;
		}
		 
		if(Database.Instance().tutorials[2] == 0 || TutorialManager.Instance().InTutorial(TutorialStage.SlotCat))
		{
			catSlotBtn.gameObject.SetActive(true);
			catSlotEmptyBtn.gameObject.collider.enabled = false;
		}
		else
		{
			catSlotBtn.gameObject.SetActive(false);
			catSlotEmptyBtn.gameObject.collider.enabled = true;
		}
		
		if(Database.Instance().tutorials[5] == 0)
		{
			itemBtn.gameObject.SetActive(true);
			itemEmptyBtn.gameObject.collider.enabled = false;
		}
		else
		{
			itemBtn.gameObject.SetActive(false);
			itemEmptyBtn.gameObject.collider.enabled = true;
		}
		
		shipSelectBoard.Show();
		
		if(WeaponManager.Instance().CheckNew())
			sNewCat.SetActive(true);
		else
			sNewCat.SetActive(false);
		
		if(Database.Instance().CheckNewLevel())
			sNewLevel.SetActive(true);
		else
			sNewLevel.SetActive(false);
	}
	
	public virtual void FadeToTitleMenu()
	{
		FadeTo(MenuSystem.Instance().titleMenu);
	}
	
	public virtual void ScrollingChanged(int _index)
	{
		// Ready shows only for a bought ship. Subship also needs player level 3 or above; for
		// example, a bought ship at level 2 shows Ready but hides Subship.
		if(data.ships[_index].itemState == ItemState.Bought)
			readyBtn.gameObject.SetActive(true);
		else
			readyBtn.gameObject.SetActive(false);
		
		if(data.ships[_index].itemState == ItemState.Bought && Database.Instance().GetPlayerLevel() >= 3)
			subshipBtn.gameObject.SetActive(true);
		else
			subshipBtn.gameObject.SetActive(false);
	}
}
