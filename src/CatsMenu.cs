/*
 * Runs the cat detail screen for one selected cat, held in the weapon field. SetCat sets that cat,
 * and the upgrade tutorial forces it to MachineGun. Every display and upgrade method reads the
 * cat's entry in WeaponManager.weapons, indexed by casting the enum to int. ShowMenu syncs the
 * slot list and controller to the selected cat, then ShowDetailMenu fills the name, description,
 * preview animation, level, cost and mood. Upgrade checks coins, then fish, spends whichever cost
 * is positive, levels the cat, saves, and refreshes the texts and preview; FreeUpgrade runs the
 * same steps without charging, once a rewarded video finishes and its OK message is confirmed.
 * ShowMenu zeroes the effects volume after saving it, and HideMenu restores the saved value, so
 * the two calls must come in pairs.
 */
using System;
using Boo.Lang;
using System.Collections;
using UniParseJSON;
using UnityEngine;

[Serializable]
public class CatsMenu : GameMenu
{
	private WeaponManager wm;
	private PlayerController player;
	private CameraController cc;
	private AudioManager am;
	private Database data;
	private int stage = 0;
	private MessageManager msm;
	public CatUpgradeSlot[] catUpgradeSlots;
	private int searchIndex = 0;
	private float toggle = 0f;
	public float interval = 0.05f;
	public CustomButton backBtn;
	public CustomButton slotBtn;
	public CustomButton slotEmptyBtn;
	public CatDetailMenu detailMenu;
	public CatSlotMenu slotMenu;
	public exSpriteFont textLevel;
	public exSpriteFont textCoins;
	public exSpriteFont textFish;
	public exSpriteFont textName;
	public CustomButton upgradeBtn;
	public CatDescription catDescription;
	public HPbar moodPoint;
	public exSpriteAnimation face;
	public CustomButton feedBtn;
	public CustomButton feedEmptyBtn;
	public exSprite foodIcon;
	public GameObject feedTextCoinsObj;
	public CustomButton freeUpgradeBtn;
	public FoodSlotMenu foodSlotMenu;
	/// <summary>
	/// Inspector default only: ConfirmSlotFood and UpdateText overwrite it from ConfigHelper's
	/// catConfig.feedCoins before using it.
	/// </summary>
	public int feedCoins = 100;
	public CatLevelupPanel levelupPanel;
	public exSpriteFont tFeedCoins;
	public exSpriteFont tUpgrade;
	public exSpriteBorder bUpgrade;
	public exSpriteFont textFree;
	public exSpriteFont tDescription;
	public exSpriteBorder[] borders;
	public CatUpgradeMenu catUpgradeMenu;
	/// <summary>
	/// The selected cat, also used as the index into WeaponManager.weapons through (int)weapon, so
	/// it must name an existing entry.
	/// </summary>
	private WeaponType weapon;
	public GameObject evolveFX;
	public GameObject upgradeFX;
	public Transform tempParent;
	public CatMenuSlotList catMenuSlotList;
	public CatsMenuController catsMenuController;
	/// <summary>
	/// The preview instance currently on screen; UpdatePreviewAnimation destroys it before making a
	/// new one, so at most one preview from this menu exists at a time.
	/// </summary>
	public GameObject tempObj;
	public bool hasFood;
	/// <summary>
	/// Effects volume saved by ShowMenu so that HideMenu can put it back after the menu has muted
	/// effects.
	/// </summary>
	private float sfxOrigVol;
	
	public virtual void Awake()
	{
		wm = WeaponManager.Instance();
		player = PlayerController.Instance();
		am = AudioManager.Instance();
		cc = CameraController.Instance();
		data = Database.Instance();
		msm = MessageManager.Instance();
		// Gives weapon a default before Start runs, because CanShowFreeButton in Start already
		// reads the selected cat's level-up cost.
		SetCat(WeaponType.MachineGun);
	}
	
	public virtual void Start()
	{
		slotBtn.releaseFunc = new CompilerGenerated.fr(SlideToSlotMenu);
		backBtn.releaseFunc = new CompilerGenerated.fr(SlideToReadyMenu);
		slotEmptyBtn.releaseFunc = new CompilerGenerated.fr(ShowSlotUnlock);
		upgradeBtn.releaseFunc = new CompilerGenerated.fr(ShowUpgradeMenuA);
		feedBtn.releaseFunc = new CompilerGenerated.fr(ConfirmSlotFood);
		feedEmptyBtn.releaseFunc = new CompilerGenerated.fr(ShowFeedUnlock);
		// The free button starts hidden; ShowFreeButton and GrayFreeButton turn it back on, each
		// with its own release callback.
		freeUpgradeBtn.gameObject.SetActive(false);
		freeUpgradeBtn.releaseFunc = new CompilerGenerated.fr(FreeUpgradeWithVideo);
		// The free-upgrade button has three states: shown (plays a video), gray (explains no video
		// is available) or hidden. The video manager's status is consulted only when the selected
		// cat's cost qualifies.
		if (CanShowFreeButton())
		{
			if (WatchVideoManager.Instance().GetFreeButtonStatus(Placement.catUpgrade)==FreeButtonStatus.show)
				ShowFreeButton();
			else if (WatchVideoManager.Instance().GetFreeButtonStatus(Placement.catUpgrade)==FreeButtonStatus.gray)
				GrayFreeButton();
			else
				HideFreeButton();
		}
		else
		{
			HideFreeButton();
		}
	}
	
	public virtual void ShowUpgradeMenuA()
	{
		catUpgradeMenu.SetCat(weapon);
		catUpgradeMenu.ShowMenu();
	}
	
	public virtual void ShowSlotUnlock()
	{
		MissionManager missionManager = MissionManager.Instance();
		int missionIndex = missionManager.curMissionIndex;
		// The tip is formatted with the missions left until mission index 3; for example,
		// curMissionIndex 1 formats the number 2.
		int unlockMission = 3;
		string tip = Language.Get("UnlockTip", "Tip");
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(tip, unlockMission - missionIndex));
	}
	
	public virtual void Reset()
	{
		// Rebuilds catUpgradeSlots from every CatUpgradeSlot that GetComponentsInChildren finds
		// under this object, in the order returned.
		Component[] components = gameObject.GetComponentsInChildren(typeof(CatUpgradeSlot));
		catUpgradeSlots = new CatUpgradeSlot[components.Length];
		int i = 0;
		while (i < catUpgradeSlots.Length)
		{
			catUpgradeSlots[i] = components[i] as CatUpgradeSlot;
			i++;
		}
	}
	
	public override void ShowMenu()
	{
		base.ShowMenu();
		// The handler list is cleared first, so the device back action leads only to the ready
		// menu while this screen is open.
		InputManager.Instance().ClearBackFunction();
		InputManager.Instance().AddBackFunction(new CompilerGenerated.fr(SlideToReadyMenu));
		slotBtn.gameObject.SetActive(true);
		// slotBtn is active here, so the empty-slot button's collider is switched off and it can't
		// take the tap.
		slotEmptyBtn.collider.enabled = false;
		if (TutorialManager.Instance().InTutorial(TutorialStage.UpgradeCat))
		{
			weapon = WeaponType.MachineGun;
		}
		// The controller's index comes from the cat's own index field, not from the enum value.
		catsMenuController.curIndex = WeaponManager.Instance().weapons[(int)weapon].index;
		catMenuSlotList.selectedCat = weapon;
		catsMenuController.UpdateList();
		ShowDetailMenu();
		sfxOrigVol = AudioManager.Instance().fxVol;
		// Effects are muted while the menu is shown; HideMenu restores sfxOrigVol.
		AudioManager.Instance().fxVol = 0;
	}
	
	public override void HideMenu()
	{
		base.HideMenu();
		AudioManager.Instance().fxVol = sfxOrigVol;
	}
	
	public virtual void SlideToReadyMenu()
	{
		SlideTo(MenuSystem.Instance().readyMenu);
	}
	
	public virtual void UnlockAll()
	{
		int i = 0;
		while (i < catUpgradeSlots.Length)
		{
			catUpgradeSlots[i].Unlock();
			// The clip plays once per slot inside the loop, so five slots play it five times.
			AudioManager.Instance().PlaySound(AudioManager.Instance().upgradeMaxClip);
			i++;
		}
	}
	
	public virtual void UnlockCat(WeaponType _weapon)
	{
		int i = 0;
		while (i < catUpgradeSlots.Length)
		{
			// Only the first slot whose weapon matches is unlocked; the loop stops there.
			if (catUpgradeSlots[i].weapon == _weapon)
			{
				catUpgradeSlots[i].Unlock();
				break;
			}
			i++;
		}
	}
	
	public virtual void FadeToCatsDetailMenu()
	{
		FadeTo(detailMenu);
	}
	
	public virtual void SlideToCatsDetailMenu()
	{
		ShowDetailMenu();
	}
	
	public virtual void FadeToSlotMenu()
	{
		FadeTo(slotMenu);
	}
	
	public virtual void SlideToSlotMenu()
	{
		// The unlock tip shows whenever tutorials[2] is nonzero outside the SlotCat tutorial.
		// Otherwise the menu slides to the slot menu.
		if (Database.Instance().tutorials[2] != 0 && !TutorialManager.Instance().InTutorial(TutorialStage.SlotCat))
		{
			MissionManager missionManager = MissionManager.Instance();
			int missionIndex = missionManager.curMissionIndex;
			int unlockMission = 3;
			string tip = Language.Get("UnlockTip", "Tip");
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(tip, unlockMission - missionIndex));
		}
		else
		{
			SlideTo(slotMenu);
			// Within this branch, tutorials[2] equal to 1 hides the slot menu's free button. Any
			// other value shows it, or grays it when the video status is not show; unlike the
			// upgrade button, it has no hidden state here.
			if (Database.Instance().tutorials[2] != 1)
			{
				if (WatchVideoManager.Instance().GetFreeButtonStatus(Placement.catSlot)==FreeButtonStatus.show)
					slotMenu.ShowFreeButton();
				else
					slotMenu.GrayFreeButton();
			}
			else
			{
				slotMenu.HideFreeButton();
			}
		}
	}
	
	public virtual void ConfirmSlotFood()
	{
		WeaponManager weaponManager = WeaponManager.Instance();
		// The fee is reloaded from config on each tap; the feed tutorial sets it to 0, so the coin
		// check below always passes then.
		feedCoins = ConfigHelper.Instance().catConfig.feedCoins;
		if (TutorialManager.Instance().InTutorial(TutorialStage.FeedCat))
		{
			feedCoins = 0;
		}
		AudioManager audioManager = AudioManager.Instance();
		if (Database.Instance().player.GetCoins() < feedCoins)
		{
			audioManager.PlaySFX(audioManager.errorClip);
			// The message carries the coins panel's ShowMenu as its callback, and SetYNDisplay
			// relabels its two buttons.
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient coins.", "Menu"), new CompilerGenerated.fr(MenuSystem.Instance().infoMenu.coinsPanel.ShowMenu));
			MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
		}
		else
		{
			// Coins are deducted and the spend is logged before foodSlotMenu.SlotFood runs.
			Database.Instance().AddCoins(-feedCoins);
			Stats.Analytics.LogEventCount("SpendCoins", feedCoins, "Item", "FeedCat");
			DataAnalytics analytics = DataAnalytics.Instance();
			Hash eventData = new Hash();
			eventData.Add("Event", "FeedCat");
			eventData.Add("Cat", WeaponManager.Instance().weapons[(int)weapon].type.ToString());
			analytics.AddEvent((Hashtable)eventData);
			foodSlotMenu.SlotFood();
		}
	}
	
	public virtual void SetCat(WeaponType _weapon)
	{
		weapon = _weapon;
	}
	
	public virtual void SetBackFunc(ICallable _func)
	{
		backBtn.releaseFunc = _func;
	}
	
	public virtual void ShowFeedUnlock()
	{
		MissionManager missionManager = MissionManager.Instance();
		int missionIndex = missionManager.curMissionIndex;
		int unlockMission = 2;
		string tip = Language.Get("UnlockTip", "Tip");
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(tip, unlockMission - missionIndex));
	}
	
	public virtual void ShowDetailMenu()
	{
		catMenuSlotList.ChangeSelectCat();
		WeaponManager weaponManager = WeaponManager.Instance();
		textName.text = Language.Get(weaponManager.weapons[(int)weapon].name + "_Name", "Cats");
		// RichCat and RepairCat read their description from the "_Description_2" key; every other
		// cat uses "_Description".
		if (weapon == WeaponType.RichCat || weapon == WeaponType.RepairCat)
		{
			tDescription.text = Language.Get(weaponManager.weapons[(int)weapon].name + "_Description_2", "Cats");
		}
		else
		{
			tDescription.text = Language.Get(weaponManager.weapons[(int)weapon].name + "_Description", "Cats");
		}
		// Wrap runs after the text is set, so the line breaks match the new description; the code
		// expects a WrapText component on tDescription.
		WrapText wrapText = tDescription.GetComponent(typeof(WrapText)) as WrapText;
		wrapText.Wrap();
		UpdatePreviewAnimation();
		UpdateText();
		// The feed button is active while tutorials[4] is 0 or the feed tutorial is running;
		// otherwise the empty button's collider is enabled, so tapping it shows the unlock tip.
		if (Database.Instance().tutorials[4] == 0 || TutorialManager.Instance().InTutorial(TutorialStage.FeedCat))
		{
			feedBtn.gameObject.SetActive(true);
			feedEmptyBtn.collider.enabled = false;
		}
		else
		{
			feedBtn.gameObject.SetActive(false);
			feedEmptyBtn.collider.enabled = true;
		}
	}
	
	public virtual void UpdatePreviewAnimation()
	{
		if (tempObj != null)
		{
			UnityEngine.Object.Destroy(tempObj);
		}
		// The saved level is read first, then applied to the new preview's first CatController
		// through LevelUp, so the preview matches the cat's progress.
		int level = wm.weapons[(int)weapon].GetLevel();
		tempObj = (UnityEngine.Object.Instantiate(wm.weapons[(int)weapon].GetAttakPreview()) as GameObject);
		tempObj.transform.parent = tempParent;
		// The preview gets a fixed scale and local position under tempParent.
		tempObj.transform.localScale = new Vector3(1.6f, 1.6f, 1f);
		tempObj.transform.localPosition = new Vector3(-580f, -220f, 0f);
		Component[] cats = tempObj.transform.GetComponentsInChildren(typeof(CatController));
		CatController cat = (CatController)cats[0];
		cat.LevelUp(level);
	}
	
	public virtual void SlideToCatsMenu()
	{
		SlideTo(MenuSystem.Instance().catsMenu);
	}
	
	public virtual void FreeUpgradeWithVideo()
	{
		// Only confirming this message reaches PlayVideoToUpgrade.
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("VideoAdAskUpgrade", "Tip"), new CompilerGenerated.fr(PlayVideoToUpgrade));
	}
	
	public virtual void PlayVideoToUpgrade()
	{
		// Of the four callbacks, only OnVideoFinished and OnVideoClosed do any work; the start and
		// skip handlers are empty.
		WatchVideoManager.Instance().Play(
			new CompilerGenerated.fr(OnVideoStart),
			new CompilerGenerated.fr(OnVideoFinished),
			new CompilerGenerated.fr(OnVideoSkipped),
			new CompilerGenerated.fr(OnVideoClosed),
			Placement.catUpgrade);
	}
	
	public virtual void ShowFreeButton()
	{
		Database database = Database.Instance();
		freeUpgradeBtn.gameObject.SetActive(true);
		// The callback is set again here because GrayFreeButton replaces it with NoVideo.
		freeUpgradeBtn.releaseFunc = new CompilerGenerated.fr(FreeUpgradeWithVideo);
		((exSpriteBorder)freeUpgradeBtn.GetComponent(typeof(exSpriteBorder))).SetBorder(database.blueBorder.guiBorder, database.blueBorder.atlas, database.blueBorder.index);
	}
	
	public virtual void HideFreeButton()
	{
		freeUpgradeBtn.gameObject.SetActive(false);
	}
	
	public virtual void GrayFreeButton()
	{
		Database database = Database.Instance();
		freeUpgradeBtn.gameObject.SetActive(true);
		freeUpgradeBtn.releaseFunc = new CompilerGenerated.fr(NoVideo);
		((exSpriteBorder)freeUpgradeBtn.GetComponent(typeof(exSpriteBorder))).SetBorder(database.grayBorder.guiBorder, database.grayBorder.atlas, database.grayBorder.index);
	}
	
	public virtual void NoVideo()
	{
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("VideoAdNoVideo", "Tip"));
	}
	
	public virtual bool CanShowFreeButton()
	{
		WeaponManager weaponManager = WeaponManager.Instance();
		AudioManager audioManager = AudioManager.Instance();
		int coins = weaponManager.weapons[(int)weapon].GetLevelupCost().coins;
		int fish = weaponManager.weapons[(int)weapon].GetLevelupCost().fish;
		// True only when the level-up costs exactly one currency, that amount is positive and
		// within the video reward value, and tutorials[1] is not 1. For example, 300 coins and 0
		// fish with videoGoldValue 500 gives true, while 300 coins plus 5 fish gives false.
		bool canShow = (coins <= WatchVideoManager.Instance().videoGoldValue && coins > 0 && fish == 0 || (fish <= WatchVideoManager.Instance().videoFishValue && fish > 0 && coins == 0)) && Database.Instance().tutorials[1] != 1;
		return canShow;
	}
	
	/// <summary>
	/// Video reward path: this levels up the cat with no cost check or deduction, then refreshes
	/// the texts and the preview animation as Upgrade does.
	/// </summary>
	public virtual void FreeUpgrade()
	{
		Database database = Database.Instance();
		WeaponManager weaponManager = WeaponManager.Instance();
		AudioManager audioManager = AudioManager.Instance();
		int coins = weaponManager.weapons[(int)weapon].GetLevelupCost().coins;
		int fish = weaponManager.weapons[(int)weapon].GetLevelupCost().fish;
		MessageManager messageManager = MessageManager.Instance();
		Stats.Analytics.LogEvent("UpgradeCat", "Cat", weaponManager.weapons[(int)weapon].type, "Level", weaponManager.weapons[(int)weapon].GetLevel());
		// The panel is shown before Levelup runs; the level check below reads the new level, so
		// reaching the cap plays upgradeMaxClip.
		levelupPanel.ShowCat(weapon , 1);
		weaponManager.weapons[(int)weapon].Levelup();
		if (weaponManager.weapons[(int)weapon].GetLevel() == weaponManager.catMaxLevel)
		{
			audioManager.PlaySound(audioManager.upgradeMaxClip);
		}
		else
		{
			audioManager.PlaySound(audioManager.upgradeClip);
		}
		// Saved right after the level change; then the upgrade tutorial is advanced, if it is
		// running.
		database.Save();
		if (TutorialManager.Instance().InTutorial(TutorialStage.UpgradeCat))
		{
			TutorialManager.Instance().curTutorial.NextStage();
		}
		UpdateText();
		UpdatePreviewAnimation();
	}
	
	public virtual void Upgrade()
	{
		Database database = Database.Instance();
		WeaponManager weaponManager = WeaponManager.Instance();
		AudioManager audioManager = AudioManager.Instance();
		int coins = weaponManager.weapons[(int)weapon].GetLevelupCost().coins;
		int fish = weaponManager.weapons[(int)weapon].GetLevelupCost().fish;
		MessageManager messageManager = MessageManager.Instance();
		// Coins are checked before fish, so when both are short only the coins message appears,
		// and its callback opens the coins panel.
		if (database.player.GetCoins() < coins)
		{
			audioManager.PlaySound(audioManager.errorClip);
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient coins.", "Menu"), new CompilerGenerated.fr(MenuSystem.Instance().infoMenu.coinsPanel.ShowMenu));
			MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
		}
		else if (database.player.GetFish() < fish)
		{
			audioManager.PlaySound(audioManager.errorClip);
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient fish.", "Menu"), new CompilerGenerated.fr(MenuSystem.Instance().shopPanel.ShowMenu));
			MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
		}
		else
		{
			// Both analytics events record the level read before Levelup, that is, the level being
			// upgraded from.
			Stats.Analytics.LogEvent("UpgradeCat", "Cat", weaponManager.weapons[(int)weapon].type, "Level", weaponManager.weapons[(int)weapon].GetLevel());
			DataAnalytics analytics = DataAnalytics.Instance();
			Hash eventData = new Hash();
			eventData.Add("Event", "UpgradeCat");
			eventData.Add("Cat", weaponManager.weapons[(int)weapon].type.ToString());
			eventData.Add("Level", weaponManager.weapons[(int)weapon].GetLevel());
			analytics.AddEvent((Hashtable)eventData);
			// Only positive costs are deducted and logged, so a fish-only upgrade leaves coins
			// untouched.
			if (coins > 0)
			{
				database.AddCoins(-coins);
				Stats.Analytics.LogEventCount("SpendCoins", coins, "Item", "UpgradeCat");
			}
			if (fish > 0)
			{
				database.AddFish(-fish);
				Stats.Analytics.LogEventCount("SpendFish", fish, "Item", "UpgradeCat");
			}
			levelupPanel.ShowCat(weapon , 1);
			weaponManager.weapons[(int)weapon].Levelup();
			// The level is read again after Levelup, so an upgrade that reaches catMaxLevel plays
			// upgradeMaxClip.
			if (weaponManager.weapons[(int)weapon].GetLevel() == weaponManager.catMaxLevel)
			{
				audioManager.PlaySound(audioManager.upgradeMaxClip);
			}
			else
			{
				audioManager.PlaySound(audioManager.upgradeClip);
			}
			database.Save();
			if (TutorialManager.Instance().InTutorial(TutorialStage.UpgradeCat))
			{
				TutorialManager.Instance().curTutorial.NextStage();
			}
			UpdateText();
			UpdatePreviewAnimation();
		}
	}
	
	public virtual void ShowUpgrade()
	{
		Upgrade();
	}
	
	public virtual void RequestUpgradeMax()
	{
		ShopIAPItem item = new ShopIAPItem();
		int cat = (int)weapon;
		// The carrier keys and their code strings are encoded to a JSON string, which becomes the
		// productid entry of the product data.
		Hash productIds = new Hash();
		productIds.Add("cm", "CM_PAYCODE");
		productIds.Add("unicom", "UNICOM_PAYCODE");
		productIds.Add("telcom", "TELCOM_PAYCODE");
		productIds.Add("telcomAlter", "TELCOM_ALTER_PAYCODE");
		string productId = JSONHelper.JsonEncode(productIds);
		ShopIAPItem product = item;
		Hash productData = new Hash();
		productData.Add("type", "iapupgradecats");
		productData.Add("cat", cat);
		productData.Add("productname", "一键升满");
		productData.Add("price", "6");
		productData.Add("productid", productId);
		product.SetProduct((Hashtable)productData);
		// item and product are the same object, so the deal request uses the data set through
		// product.
		item.RequestDeal();
	}
	
	public virtual void EvolveCat()
	{
		// Confirming leads to the ordinary Upgrade, with the same coin and fish checks; evolving
		// costs whatever GetLevelupCost returns.
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("EvolveTip", "Tip"), new CompilerGenerated.fr(Upgrade));
		MessageManager.Instance().SetYNDisplay(Language.Get("EVOLVE", "Menu"), Language.Get("RATE_LATER", "Menu"));
	}
	
	public virtual void UpdateText()
	{
		Database database = Database.Instance();
		WeaponManager weaponManager = WeaponManager.Instance();
		UpdateMood();
		catDescription.SetCat(weapon);
		// At max level the cost texts, effects and the upgrade border are hidden, and the button
		// is disabled.
		if (weaponManager.weapons[(int)weapon].GetLevel() == weaponManager.catMaxLevel)
		{
			textLevel.text = "LV.MAX";
			textCoins.gameObject.SetActive(false);
			textFish.gameObject.SetActive(false);
			upgradeBtn.SetEnabled(false);
			upgradeFX.SetActive(false);
			evolveFX.SetActive(false);
			bUpgrade.SetBorder(database.grayBorder.guiBorder, database.grayBorder.atlas, database.grayBorder.index);
			bUpgrade.gameObject.SetActive(false);
		}
		else
		{
			bUpgrade.gameObject.SetActive(true);
			// Shows the next level: a cat at level 4 displays "LV.5".
			textLevel.text = string.Format("LV.{0}", weaponManager.weapons[(int)weapon].GetLevel() + 1);
			feedCoins = ConfigHelper.Instance().catConfig.feedCoins;
			tFeedCoins.text = feedCoins.ToString("n0");
			// Evolve levels use the EVOLVE label, a purple border and evolveFX; other levels use
			// the UPGRADE label, an orange border and upgradeFX.
			if (weaponManager.weapons[(int)weapon].GetEvolve())
			{
				tUpgrade.text = Language.Get("EVOLVE", "Menu");
				tUpgrade.outlineColor = new Color(0.34117648f, 0.21960784f, 0.3529412f);
				tUpgrade.Commit();
				bUpgrade.SetBorder(database.purpleBorder.guiBorder, database.purpleBorder.atlas, database.purpleBorder.index);
				bUpgrade.Commit();
				upgradeFX.SetActive(false);
				evolveFX.SetActive(true);
			}
			else
			{
				tUpgrade.text = Language.Get("UPGRADE", "Menu");
				tUpgrade.outlineColor = new Color(0.78039217f, 0.5764706f, 0.17254902f);
				tUpgrade.Commit();
				bUpgrade.SetBorder(database.orangeBorder.guiBorder, database.orangeBorder.atlas, database.orangeBorder.index);
				bUpgrade.Commit();
				upgradeFX.SetActive(true);
				evolveFX.SetActive(false);
			}
			textCoins.text = weaponManager.weapons[(int)weapon].GetLevelupCost().coins.ToString("n0");
			textFish.text = weaponManager.weapons[(int)weapon].GetLevelupCost().fish.ToString();
			textCoins.gameObject.SetActive(true);
			textFish.gameObject.SetActive(true);
			// A zero cost hides its own text and textFree; a coins-only upgrade shows just the
			// coin amount.
			if (weaponManager.weapons[(int)weapon].GetLevelupCost().coins == 0)
			{
				textFree.gameObject.SetActive(false);
				textCoins.gameObject.SetActive(false);
			}
			if (weaponManager.weapons[(int)weapon].GetLevelupCost().fish == 0)
			{
				textFree.gameObject.SetActive(false);
				textFish.gameObject.SetActive(false);
			}
			if (weaponManager.weapons[(int)weapon].GetLevelupCost().coins == 0 && weaponManager.weapons[(int)weapon].GetLevelupCost().fish == 0)
			{
				textCoins.gameObject.SetActive(false);
				textFish.gameObject.SetActive(false);
			}
			upgradeBtn.SetEnabled(true);
		}
	}
	
	public virtual void AddMoodPoint(float _point)
	{
		WeaponManager weaponManager = WeaponManager.Instance();
		// Mood points go to the selected cat, the display is refreshed, and the change is saved at
		// once.
		weaponManager.weapons[(int)weapon].AddMoodPoint(_point);
		UpdateMood();
		Database.Instance().Save();
	}
	
	public virtual void UpdateMood()
	{
		WeaponManager weaponManager = WeaponManager.Instance();
		moodPoint.SetValue(weaponManager.weapons[(int)weapon].moodPoint);
		// The happy face animation is started first; when catsMoodOn is set, the face is shown at
		// the frame for the cat's mood, and otherwise it is hidden.
		face.animation.Play("catfacehappy");
		if (WeaponManager.Instance().catsMoodOn)
		{
			face.gameObject.SetActive(true);
			face.SetFrame("CatFace", (WeaponManager.Instance().weapons[(int)weapon].mood));
		}
		else
		{
			face.gameObject.SetActive(false);
		}
	}
	
	private void OnVideoStart()
	{
	}
	
	private void OnVideoFinished()
	{
		// The reward is granted only when the OK message is confirmed, which calls FreeUpgrade
		// through OnUpgradeConfirmed.
		MessageManager.Instance().AddOKMessage(Language.Get("Message", "Menu"), Language.Get("VideoAdCatUpgradeSuccess", "Tip"), new CompilerGenerated.fr(OnUpgradeConfirmed));
	}
	
	private void OnUpgradeConfirmed()
	{
		FreeUpgrade ();
	}
	
	private void OnVideoSkipped()
	{
	}
	
	private void OnVideoClosed()
	{
		// Runs the same three-state check as Start, because the video status may have changed
		// during playback.
		if (CanShowFreeButton())
		{
			if (WatchVideoManager.Instance().GetFreeButtonStatus(Placement.catUpgrade)==FreeButtonStatus.show)
				ShowFreeButton();
			else if (WatchVideoManager.Instance().GetFreeButtonStatus(Placement.catUpgrade)==FreeButtonStatus.gray)
				GrayFreeButton();
			else
				HideFreeButton();
		}
		else
		{
			HideFreeButton();
		}
	}
}
