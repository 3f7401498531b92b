/*
 * Panel for levelling up the currently selected ship. RefreshMenu reads the ship from Database and
 * shows its current stats, a next-level preview and a cost badge for coins, fish or free. Upgrade
 * checks the player's balances, deducts the cost, logs analytics, levels the ship, saves and
 * redraws. The pay button instead builds an in-app purchase request. HideMenu deactivates the
 * panel and then refreshes whichever of the ready, countdown or result menus is active beneath it.
 */
using UnityEngine;
using System;
using UniParseJSON;
using Boo.Lang;


[System.Serializable]
public class ShipUpgradeMenu : BasePanel
{
	public ShipDetailPanel originShipDetail;
	public ShipDetailPanel upgradedShipDetail;
	public GameObject upgradeArrow;
	
	public exSprite upgradeCoin;
	public exSprite upgradeFish;
	public exSpriteFont upgradeText;
	public GameObject upgradeFree;
	
	public CustomButton upgradeBtn;
	public CustomButton payUpgradeBtn;
	
	public ReadyMenu readyMenu;
	public CountDownMenu countDownMenu;
	public ResultMenu resultMenu;
	
	public override void Start()
	{
		base.Start();
		upgradeBtn.releaseFunc = new ActionCallable(Upgrade);
		payUpgradeBtn.releaseFunc = new ActionCallable(RequestUpgradeMax);
	}
	
	public virtual void Update()
	{
	}
	
	public override void ShowMenu()
	{
		base.ShowMenu();
		RefreshMenu();
		
		TutorialManager.Instance().ShowMenu();
	}
	
	public override void HideMenu()
	{
		base.HideMenu();
		
		
		// The panel is switched off before the other menus are notified; each check uses
		// activeInHierarchy, so only an active menu is refreshed.
		gameObject.SetActive(false);
		if(readyMenu.gameObject.activeInHierarchy) readyMenu.shipSelectBoard.SelectShip();
		if(countDownMenu.gameObject.activeInHierarchy) PlayerController.Instance().ResumeCountDown();
		if(resultMenu.gameObject.activeInHierarchy) resultMenu.UpdateLevelUpTimes();
	}
	
	public virtual void Upgrade()
	{
		Database db = Database.Instance();
		AudioManager audio = AudioManager.Instance();
		
		ShipData curShip = db.GetCurShip();
		
		// Only bought ships can be upgraded; for any other state, or a ship already at max level,
		// the method returns silently with no sound or message.
		if(curShip.itemState == ItemState.Bought)
		{ 		
			
			if(curShip.GetLevel() >= curShip.GetMaxLevel()) return;
			
			int curCoinCost 	= curShip.GetLevelupCost().coins;
			int curFishCost 	= curShip.GetLevelupCost().fish;
            
			// Both balances are checked before anything is spent, so a shortfall in either leaves
			// coins and fish untouched; the message's callable opens the coins panel here and the
			// shop panel for fish.
			if(db.player.GetCoins() < curCoinCost) { 
				audio.PlaySound(audio.errorClip);
				MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient coins.", "Menu"), new ActionCallable(MenuSystem.Instance().infoMenu.coinsPanel.ShowMenu));
				MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
				return; }
			
			if(db.player.GetFish() < curFishCost) { 
				audio.PlaySound(audio.errorClip);
				MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient fish.", "Menu"), new ActionCallable(MenuSystem.Instance().shopPanel.ShowMenu));
				MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
				return; }
			
			// Zero costs are neither deducted nor logged; e.g. a level costing 300 coins and 0
			// fish spends 300 coins and logs only SpendCoins.
			if(curCoinCost > 0)
			{
				db.AddCoins(-curCoinCost);
                Stats.Analytics.LogEventCount("SpendCoins", curCoinCost,
                                                            "Item", "UpgradeShip");
            }
				
			if(curFishCost > 0)
			{
				db.AddFish(-curFishCost);
                Stats.Analytics.LogEventCount("SpendFish", curFishCost,
                                                           "Item", "UpgradeShip");
            }
			
			// The event is built before Levelup, so its Level field records the level the ship is
			// upgraded from.
			DataAnalytics da = DataAnalytics.Instance();
            Hash DAHash = new Hash();
            DAHash.Add("Event", "UpgradeShip");
            DAHash.Add("Ship", curShip.name);
            DAHash.Add("Level", curShip.GetLevel());
            da.AddEvent(DAHash);
			
			curShip.Levelup();

			// Reaching exactly the max level plays the max-upgrade sound; any lower level plays
			// the normal upgrade sound.
			if(curShip.GetLevel() == curShip.GetMaxLevel())
				audio.PlaySound(audio.upgradeMaxClip);
			else
				audio.PlaySound(audio.upgradeClip);
			
			// Save comes after both the spending and the level-up, so the saved data includes
			// both.
			db.Save();	
			
			RefreshMenu();
			readyMenu.shipSelectBoard.RefreshShip();

            Stats.Analytics.LogEvent("UpgradeShip", "Ship", curShip.name);
			
			// The tutorial advances only when it is at the UpgradeShip stage.
			if(TutorialManager.Instance().InTutorial(TutorialStage.UpgradeShip))
				TutorialManager.Instance().curTutorial.NextStage();
        }
	}
	
	public virtual void RequestUpgradeMax()
	{
		
		// The current ship's id goes into the product under "ship" to identify which ship the
		// purchase applies to.
		int radarIndex = Database.Instance().GetCurShip().id;
		
		ShopIAPItem iapItem = new ShopIAPItem();
		Hash pc_map = new Hash();
		pc_map.Add("cm", "CM_PAY_CODE");
		pc_map.Add("unicom", "UNICOM_PAY_CODE");
		pc_map.Add("telcom", "TELCOM_PAY_CODE");
		pc_map.Add("telcomAlter", "TELCOM_ALTER_PAY_CODE");
		// The four carrier pay codes are JSON-encoded into one string, which is stored as the
		// product id.
		string jsonText = JSONHelper.JsonEncode( pc_map );
		// shipIAPItem refers to the same object as iapItem, so the product set through it is the
		// one RequestDeal uses.
		ShopIAPItem shipIAPItem = iapItem;
		
		string payloadText = "iapupgradeship";
		Hash product = new Hash();
		product.Add("type", payloadText);
		product.Add("ship", radarIndex);
		product.Add("productname", "一键满级");
		product.Add("price", "6");
		product.Add("productid", jsonText);
		shipIAPItem.SetProduct(product);
		
		iapItem.RequestDeal();
	}
	
	
	
	private void RefreshMenu()
	{
		Database db = Database.Instance();
		ShipData curShip = db.GetCurShip();
		
		if(curShip.itemState == ItemState.Bought)
		{ 
			// UpdateDetail gets 0 for the current-ship panel and 1 for the upgraded preview.
			originShipDetail.UpdateDetail(curShip, 0);
			
			// At max level the upgrade button, preview and arrow are hidden, leaving only the
			// current details.
			if(curShip.GetLevel() >= curShip.GetMaxLevel())
			{
				upgradeBtn.gameObject.SetActive(false);
				upgradedShipDetail.gameObject.SetActive(false);
				upgradeArrow.gameObject.SetActive(false);
			}
			else
			{ 
				upgradeBtn.gameObject.SetActive(true);
				upgradedShipDetail.gameObject.SetActive(true);
				upgradeArrow.gameObject.SetActive(true);
				upgradedShipDetail.UpdateDetail(curShip, 1);
				
				int curCoinCost 	= curShip.GetLevelupCost().coins;
				int curFishCost 	= curShip.GetLevelupCost().fish;
				
				
				// Coins take priority: if a level costs both coins and fish, only the coin amount
				// is shown; when both are zero the free marker replaces the cost.
				if(curCoinCost > 0)
				{
					upgradeText.gameObject.SetActive(true);
					upgradeText.text = curCoinCost.ToString();
					upgradeCoin.gameObject.SetActive(true);
					upgradeFish.gameObject.SetActive(false);
					upgradeFree.SetActive(false);
				}
				else if(curFishCost > 0)
				{
					upgradeText.gameObject.SetActive(true);
					upgradeText.text = curFishCost.ToString();
					upgradeCoin.gameObject.SetActive(false);
					upgradeFish.gameObject.SetActive(true);
					upgradeFree.SetActive(false);
				}
				else
				{
					upgradeText.gameObject.SetActive(false);
					upgradeCoin.gameObject.SetActive(false);
					upgradeFish.gameObject.SetActive(false);
					upgradeFree.SetActive(true);
				}
			}
		}
	}
	
	private void UpgradeToFull()
	{
	}
}
