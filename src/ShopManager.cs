/*
 * Runs the in-game shop for purchases, offerwall rewards and discounts. Each purchase is kept as a
 * TransactionRecord in a saved list, with the one in progress held in curTransaction. Google Play
 * billing events and pay-view close events trigger validation coroutines that grant the item, mark
 * the record Done and save. Tapjoy events follow their own chain: a point check leads to consuming
 * points, which leads to granting fish. Handlers are hooked to static plugin events in OnEnable
 * and unhooked in OnDisable.
 */
using UnityEngine;
using System;
using Hash = Boo.Lang.Hash;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

[Serializable]
public class ShopManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton reference, filled lazily by Instance().
	/// </summary>
	[NonSerialized]
	private static ShopManager instance;
	
	/// <summary>
	/// Record of the purchase now in progress; it is set by AddTransaction and read by the
	/// validate, success, fail and cancel paths.
	/// </summary>
	public TransactionRecord curTransaction;
	/// <summary>
	/// All purchase records. Any record in the Done state means the player is no longer a first
	/// buyer (see FirstBuy).
	/// </summary>
	public List<TransactionRecord> transactions;
	
	public ShopPanel shop;
	
	public string specialFishPrice = string.Empty;
	
	public CustomButton staminaFreeBtn;
	public CustomButton fishFreeBtn;
	public CustomButton coinsFreeBtn;
	
	/// <summary>
	/// Fish amount shared between the point-check callback and the consume callback; it is reset to
	/// 0 once the fish are granted.
	/// </summary>
	int consumeAmount;
	/// <summary>
	/// With retryInterval, CheckPoint sends 5 point checks at 0, 5, 10, 15 and 20 seconds, then
	/// ends at 25 seconds.
	/// </summary>
	int retryTimes = 5;
	float retryInterval = 5;
	
	string googleKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	
	public ShopPack specialPack;
	
	/// <summary>
	/// Looks up the scene's ShopManager on first use and caches it; it stays null if none exists.
	/// </summary>
	public static ShopManager Instance()
	{
		if(instance == null)
			instance = FindObjectOfType(typeof(ShopManager)) as ShopManager;
		return instance;
	}
	
	/// <summary>
	/// Sends _retryTimes point checks spaced retryInterval apart. For example, 3 sends requests at
	/// 0, 5 and 10 seconds.
	/// </summary>
	public IEnumerator ReCheckPoint(int _retryTimes)
	{
		var i = 0;
		while(i < _retryTimes)
		{
			AdSDK.RequestOnlinePointCheck(AdSDK.joyKey);
			yield return new WaitForSeconds(retryInterval);
			i ++;
		}
	}
	
	/// <summary>
	/// Same polling as ReCheckPoint, but with a fixed count of retryTimes. It is started by name so
	/// that JoyDidClosedCallback can stop and restart it.
	/// </summary>
	public IEnumerator CheckPoint()
	{
		var i = 0;
		while(i < retryTimes)
		{
			AdSDK.RequestOnlinePointCheck(AdSDK.joyKey);
			yield return new WaitForSeconds(retryInterval);
			i ++;
		}
	}
	
	public void PresentJoy()
	{
		OfferwallManager.Instance().ShowOfferwall();
	}
	
	/// <summary>
	/// After the offerwall closes, checks points once at once, tells the player to wait, then
	/// restarts polling. StopCoroutine by name only stops coroutines started by name, so the
	/// ReCheckPoint loop from Start keeps running.
	/// </summary>
	public void JoyDidClosedCallback(string _info)
	{
		AdSDK.RequestOnlinePointCheck(AdSDK.joyKey);
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("FreeWaitTip", "Tip"));
		StopCoroutine("CheckPoint");
		StartCoroutine("CheckPoint");
	}
	
	public void TapJoyDidClosedCallback(TapjoyViewType _info)
	{
		JoyDidClosedCallback(_info.ToString());
	}
	
	/// <summary>
	/// A positive point balance stops polling and asks the offerwall to spend exactly that many
	/// points. The fish are granted only when the spend succeeds, in
	/// JoyDidFinishConsumePointCallback. A zero balance leaves polling running.
	/// </summary>
	public void JoyDidFinishCheckPointCallback(int fishGet)
	{
		if(fishGet > 0)
		{
			StopCoroutine("CheckPoint");
			consumeAmount = fishGet;
			OfferwallManager.Instance().ConsumePoints(consumeAmount);
		}
	}
	
	/// <summary>
	/// Grants the amount stored in consumeAmount, not the callback argument, then saves and clears
	/// the amount. A second consume callback without a new check would therefore add 0 fish.
	/// </summary>
	public void JoyDidFinishConsumePointCallback(string _info)
	{
		Database.Instance().AddFish(consumeAmount);
			
		var msg = Language.Get("GetFishTip", "Tip");
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(msg, consumeAmount));

		Database.Instance().Save();
		consumeAmount = 0;
	}
	
	public void TapJoyDidFinishConsumePointCallback(int _info)
	{
		JoyDidFinishConsumePointCallback(_info.ToString());
	}
	
	/// <summary>
	/// Subscribes to static plugin events. Each subscription is undone in OnDisable, so a disabled
	/// or destroyed manager no longer receives callbacks.
	/// </summary>
	public void OnEnable()
	{
		PaySDKManager.userCloseViewEvent += UserCloseView;
		
		TapjoyPlugin.getTapPointsSucceeded += JoyDidFinishCheckPointCallback;
		TapjoyPlugin.viewClosed += TapJoyDidClosedCallback;
		TapjoyPlugin.spendTapPointsSucceeded += TapJoyDidFinishConsumePointCallback;
		
		ValidateAllTransactions();
		
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent += GooglePlayPurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += GooglePlayConsumePurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += GooglePlayPurchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
	}
	
	/// <summary>
	/// A successful Google Play purchase goes through the same validation as the pay view closing,
	/// acting on curTransaction.
	/// </summary>
	void GooglePlayPurchaseSucceededEvent(GooglePurchase purchase)
	{
		UserCloseView();
	}
	
	void GooglePlayPurchaseFailedEvent(string error)
	{
		TranactionCanceled();
	}
	
	public void ReceiveProductInfoCallback(string _info)
	{
		shop.ReceiveProductInfoCallback(_info);
	}
	
	public void LoadStoreEvent(string _msg)
	{
		shop.LoadStoreEvent(_msg);
	}
	
	public void TranactionCanceled()
	{
		DebugMgr.Log("shopmanager tranactioncanceled");
		shop.TranactionCanceled();
	}
	
	public void OnDisable()
	{
		PaySDKManager.userCloseViewEvent -= UserCloseView;
		
		TapjoyPlugin.getTapPointsSucceeded -= JoyDidFinishCheckPointCallback;
		TapjoyPlugin.viewClosed -= TapJoyDidClosedCallback;
		TapjoyPlugin.spendTapPointsSucceeded -= TapJoyDidFinishConsumePointCallback;
		
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent -= GooglePlayPurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= GooglePlayConsumePurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= GooglePlayPurchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
	}
	
	/// <summary>
	/// Ads are on only while no transaction has reached Done.
	/// </summary>
	public void UpdateAdsOn()
	{
		if(FirstBuy())
			Stats.Analytics.adsOn = true;
		else
			Stats.Analytics.adsOn = false;
	}
	
	/// <summary>
	/// Wires the free-currency buttons to the offerwall and registers RefreshDiscountUI for when
	/// the discount check finishes. When online, it polls points 3 times, starts billing and
	/// queries the fish-pack inventory; offline, the shop shows the Failed state straight away.
	/// </summary>
	public void Start()
	{
		UpdateAdsOn();
		if(Application.internetReachability != NetworkReachability.NotReachable)
			StartCoroutine(ReCheckPoint(3));
		
		staminaFreeBtn.releaseFunc = new CallableAction(PresentJoy);
		coinsFreeBtn.releaseFunc = new CallableAction(PresentJoy);
		fishFreeBtn.releaseFunc = new CallableAction(PresentJoy);
		
		shop.UpdateMenu();
		ProfileManager.Instance().setDiscountCheckDoneCalback(new CallableAction(RefreshDiscountUI));
		
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			DebugMgr.Log("Loading store item");
			GoogleIAB.init(googleKey);
			string[] skus = {"com.nk.fishpack1", "com.nk.fishpack2", "com.nk.fishpack3", "com.nk.fishpack4"};
			GoogleIAB.queryInventory(skus);
			shop.SetLoadingState(ShopNetworkState.Loading);
		}
		else
			shop.SetLoadingState(ShopNetworkState.Failed);
	}
	
	/// <summary>
	/// Whichever branch FirstBuy picks, each shop item reloads its config and then rechecks its
	/// discount, in that order.
	/// </summary>
	public void RefreshDiscountUI()
	{
		var menu = MenuSystem.Instance();
		menu.infoMenu.GetDiscountCallback();
		
		if(FirstBuy())
		{
			for(var i = 0; i < shop.shopItems.Length; i ++)
			{
				shop.shopItems[i].LoadConfig();
				shop.shopItems[i].CheckDiscount();
			}
		}
		else
		{
			for(var i = 0; i < shop.shopItems.Length; i ++)
			{
				shop.shopItems[i].LoadConfig();
				shop.shopItems[i].CheckDiscount();
			}
		}
	}
	
	/// <summary>
	/// Refreshes the info menu's discount display and puts every shop item back to its undiscounted
	/// state.
	/// </summary>
	public void RecoverFromDiscount()
	{
		var menu = MenuSystem.Instance();
		menu.infoMenu.GetDiscountCallback();
		
		for(var i = 0; i < shop.shopItems.Length; i ++)
		{
			shop.shopItems[i].RecoverFromDiscount();
		}
	}
	
	public bool FirstBuy()
	{
		for(var i = 0; i < transactions.Count; i ++)
		{
			if(transactions[i].state == TransactionState.Done)
				return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Validates curTransaction in the background with auto retry and no delay; a null current
	/// transaction makes the coroutine end at once.
	/// </summary>
	public void UserCloseView()
	{		
		StartCoroutine(ValidateTransaction(curTransaction, true, 0, true));
	}
	
	public void ValidateCurrTransaction()
	{
		StartCoroutine(ValidateTransaction(curTransaction, true, 0, true));
	}
	
	/// <summary>
	/// Marks the current purchase as not dealt and saves; does nothing when there is none.
	/// </summary>
	public void CancelCurrTransaction()
	{
		if(curTransaction != null)
		{
			curTransaction.state = TransactionState.NotDeal;
			Database.Instance().Save();
		}
	}
	
	/// <summary>
	/// Saves the new record right away, before any purchase result arrives, so it is stored even if
	/// the app stops mid-purchase.
	/// </summary>
	public void AddTransaction(TransactionRecord _tr)
	{
		curTransaction = _tr;
		transactions.Add(_tr);
		Database.Instance().Save();
	}
	
	/// <summary>
	/// Foreground validation without auto retry, for the retry button that AutoRetryValidate
	/// offers.
	/// </summary>
	public void RetryValidate()
	{
		StartCoroutine(ValidateTransaction(curTransaction, false, 0, false));
	}
	
	/// <summary>
	/// Up to requestCount 3, schedules another background validation with a 5 second delay. From 4
	/// on, it shows a tip with the deal ID and a button that runs RetryValidate, which acts on
	/// curTransaction rather than the record passed in.
	/// </summary>
	public void AutoRetryValidate(TransactionRecord _transaction)
	{
		if(_transaction.requestCount < 4)
		{
			StartCoroutine(ValidateTransaction(_transaction, true, 5, true));
		}
		else
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(Language.Get("ValidateRetryTip", "Tip"), _transaction.dealID), RetryValidate);
	}
	
	/// <summary>
	/// True when any Done record's product has the given type string.
	/// </summary>
	public bool GetTransactionStateByType(string _type)
	{
		for(var i = 0; i < transactions.Count; i ++)
		{
			if((string)transactions[i].detail.GetProduct()["type"] == _type)
			{
				if(transactions[i].state == TransactionState.Done)
					return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Grants the current purchase according to its product type string. Each known type applies
	/// its reward, sets the record to Done and saves. An unknown type grants nothing and leaves the
	/// state unchanged.
	/// </summary>
	public void PurchaseItemSuccess()
	{
		if(curTransaction == null)
			return;
		
		var so = AudioManager.Instance();
		var menu = MenuSystem.Instance();
		
		String unit = Language.Get("fish", "Menu");
		string msg = null;
		
		float priceD = 0f;
		
		int ship;
		int coins;
		ShipData shipData;
		int stamina;
		int fish;
		
		string cookiesStr = Language.Get("fish", "Menu");
		string cookiesStr2 = Language.Get("cookies", "Menu");
		string coinsStr = Language.Get("coins", "Menu");
		
		// If the price string does not parse, priceD stays 0.
		float.TryParse((string)curTransaction.detail.GetProduct()["price"], out priceD);

		// Analytics is wrapped in try/catch, so a failed cast or analytics error is only logged
		// and the item is still granted below.
		try 
		{ 
            Stats.Analytics.iap(priceD, 0, (string) curTransaction.detail.GetProduct()["productname"], 1, priceD); 
            Debug.Log(curTransaction.detail.GetProduct()["productname"]);
            DataAnalytics.Instance().AddEvent(new Hash()
            {
                {"Event","IAPItem"},
                {"Item",curTransaction.detail.GetProduct()["productname"]}
            });

            DataAnalytics.Instance().LogStatus();
		} 
		catch(Exception e) 
		{ 
			Debug.LogWarning(e); 
		}
		
		if((string)curTransaction.detail.GetProduct()["type"] == "iapfish")
		{
			fish = (int)curTransaction.detail.GetProduct()["fish"];
			Database.Instance().AddFish(curTransaction.fish);
			
			so.PlaySound(so.upgradeClip);
			msg = Language.Get("BuySucessTip", "Tip");
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(msg, curTransaction.fish, unit));
					
			// Runs before the state is set to Done, so the current record is not yet counted and
			// the 30 stamina bonus reflects only earlier purchases.
			if(Instance().FirstBuy())
			{
				Database.Instance().AddStamina(30);
			}
			
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapsuperpackcoins")
		{
			
			coinsStr = Language.Get("coins", "Menu");
			msg = Language.Get("BuySucessTip", "Tip");
			coins = (int)curTransaction.detail.GetProduct()["coins"];
			Database.Instance().AddCoins(coins);
								
			so.PlaySound(so.upgradeClip);
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(msg, coins, coinsStr));
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapcookies")
		{
			cookiesStr = Language.Get("cookies", "Menu");
			msg = Language.Get("BuySucessTip", "Tip");
			stamina = (int)curTransaction.detail.GetProduct()["cookies"];
			Database.Instance().AddStamina(stamina);
			
			so.PlaySound(so.upgradeClip);
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(msg, stamina, cookiesStr));
			
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapupgradecats")
		{
			var wt = (WeaponType)curTransaction.detail.GetProduct()["cat"];
			var wd = WeaponManager.Instance();
			// Computed before LevelupMax, so it holds the remaining levels. For example, a max of
			// 10 and a current level of 7 gives 3.
			var levelTimes = wd.catMaxLevel - wd.weapons[(int)wt].GetLevel();
			menu.catDetailMenu.levelupPanel.ShowCat(wt, levelTimes);

			WeaponManager.Instance().weapons[(int)wt].LevelupMax();
			AudioManager.Instance().PlaySound(so.upgradeMaxClip);
			menu.catDetailMenu.UpdateText();
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapupgradeship")
		{
			ship = (int)curTransaction.detail.GetProduct()["ship"];
			shipData = Database.Instance().GetShipByID(ship);
			shipData.LevelupMax();
			AudioManager.Instance().PlaySound(so.upgradeMaxClip);
			menu.shipsMenu.shipBoard.UpdateText();
			curTransaction.state = TransactionState.Done;
			if(TutorialManager.Instance().InTutorial(TutorialStage.UpgradeShip))
				TutorialManager.Instance().curTutorial.NextStage();
			Database.Instance().Save();
			
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapreborn")
		{
			PlayerController.Instance().Reborn();
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapbuyship")
		{
			ship = (int)curTransaction.detail.GetProduct()["ship"];
			shipData = Database.Instance().GetShipByID(ship);
			shipData.itemState = ItemState.Bought;
			Database.Instance().player.curShip = ship;
			menu.shipsMenu.shipBoard.GetShip();
			curTransaction.state = TransactionState.Done;
			AudioManager.Instance().PlaySound(so.upgradeClip);
			menu.shipsMenu.shipBoard.UpdateText();
			Database.Instance().Save();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapslotcat")
		{
			menu.catSlotMenu.PerformAdvanceSlot();
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapitems")
		{
			PlayerController.Instance().RechargeItem();
			AudioManager.Instance().PlaySound(so.upgradeClip);
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapunlocklevel")
		{
			var level = (int)curTransaction.detail.GetProduct()["level"];
			
			AudioManager.Instance().PlaySound(so.upgradeClip);
			
			// Marks the stage as open under a per-level key, such as "StageAvailable5" for level
			// 5.
			PlayerPrefs.SetInt("StageAvailable" + level, 1);
			curTransaction.state = TransactionState.Done;
			
			Database.Instance().SetCurStage(level);
			Database.Instance().Save();
					
			// Hiding and then showing the map panel redraws it with the newly opened stage.
			menu.readyPanel.mapPanel.HideMenu();
			menu.readyPanel.mapPanel.ShowMenu();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapnewbiePackage")
		{
			fish = (int)curTransaction.detail.GetProduct()["fish"];
			coins = (int)curTransaction.detail.GetProduct()["coins"];
			stamina = (int)curTransaction.detail.GetProduct()["cookies"];
			
			msg = Language.Get("BuySucessTip2", "Tip");
			// The tip takes six format arguments: three amounts, each followed by its unit label.
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(msg, 
			fish, cookiesStr, coins, coinsStr, stamina, cookiesStr2));
					
			Database.Instance().AddFish((int)curTransaction.detail.GetProduct()["fish"]);
			Database.Instance().AddCoins((int)curTransaction.detail.GetProduct()["coins"]);
			Database.Instance().AddStamina((int)curTransaction.detail.GetProduct()["cookies"]);
			AudioManager.Instance().PlaySound(so.upgradeClip);
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
			GameManager.Instance().resultMenu.newbiePanel.HideMenu();
		}
		else if((string)curTransaction.detail.GetProduct()["type"] == "iapSpecialPackage")
		{
			msg = Language.Get("BuySucessTip2", "Tip");
			fish = (int)curTransaction.detail.GetProduct()["fish"];
			stamina = (int)curTransaction.detail.GetProduct()["cookies"];
			coins = (int)curTransaction.detail.GetProduct()["coins"];
			Database.Instance().AddStamina((int)curTransaction.detail.GetProduct()["cookies"]);
			Database.Instance().AddCoins((int)curTransaction.detail.GetProduct()["coins"]);
			Database.Instance().AddFish((int)curTransaction.detail.GetProduct()["fish"]);
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(msg, 
			fish, cookiesStr, coins, coinsStr, stamina, cookiesStr2));
			AudioManager.Instance().PlaySound(so.upgradeClip);
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
			menu.readyMenu.discountPanel.HideMenu();
		}
	}
    
	/// <summary>
	/// Undoes a paused purchase flow. Revive purchases resume the countdown, and item purchases
	/// restore the time scale from EnemyManager. It then reports the failure and sets the record
	/// back to NotDeal.
	/// </summary>
	public void PurchaseItemFailed()
	{
		if((string)curTransaction.detail.GetProduct()["type"] == "iapreborn")
			PlayerController.Instance().ResumeCountDown();
		if((string)curTransaction.detail.GetProduct()["type"] == "iapitems")
			Time.timeScale = EnemyManager.Instance().GetTimeScale();
        MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("PayFailedTip", "Tip"));

		curTransaction.state = TransactionState.NotDeal;
		Database.Instance().Save();
	}
	
	/// <summary>
	/// Same recovery as PurchaseItemFailed but without the failure message.
	/// </summary>
	public void PurchaseItemCancel()
	{
		if((string)curTransaction.detail.GetProduct()["type"] == "iapreborn")
			PlayerController.Instance().ResumeCountDown();
		if((string)curTransaction.detail.GetProduct()["type"] == "iapitems")
			Time.timeScale = EnemyManager.Instance().GetTimeScale();
		curTransaction.state = TransactionState.NotDeal;
		Database.Instance().Save();
	}
	
	public IEnumerator ValidateTransaction(TransactionRecord _transaction, bool _background, float _delay, bool _autoRetry)
	{
		var so = AudioManager.Instance();
		var menu = MenuSystem.Instance();
		
		if(_transaction == null)
			yield break;
		
		String unit;
		string msg = null;
		
		if((string)_transaction.detail.GetProduct()["type"] == "iapfish")
		{
			msg = Language.Get("BuySucessTip", "Tip");
			unit = Language.Get("fish", "Menu");
			
			if(_transaction.state == TransactionState.Todo)
			{
				DebugMgr.Log("ValidateTransaction GooglePurchase.porductId: " + (string)_transaction.detail.GetProduct()["productid"]);
				GoogleIAB.consumeProduct((string)_transaction.detail.GetProduct()["productid"]);

				UnityEngine.Debug.Log("pay success");
				float priceD = 0f;
				Stats.Analytics.LogPurchaseSuccess(priceD, (string) curTransaction.detail.GetProduct()["productname"]);
				
				AudioManager.Instance().PlaySound(so.upgradeClip);
				MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), 
					string.Format(msg, _transaction.fish, unit));
				
				Database.Instance().AddFish(_transaction.fish);
				
				try { 
                    float.TryParse((string)_transaction.detail.GetProduct()["price"], out priceD); 
					Stats.Analytics.iap(priceD, 0, (string) _transaction.detail.GetProduct()["productname"], (int)_transaction.detail.GetProduct()["fish"], priceD); 
                    DataAnalytics.Instance().AddEvent(new Hash()
                    {
                            {"Event","IAPItem"},
                            {"Item",_transaction.detail.GetProduct()["productname"]}
                    });

                    DataAnalytics.Instance().LogStatus();
				} 
				catch(Exception e) { 
					Debug.LogWarning(e); 
				}
				
				// Checked before the state becomes Done, so this record does not block its own
				// first-buy bonus. A first buy also turns ads off.
				if(ShopManager.Instance().FirstBuy())
				{
					Database.Instance().AddStamina(30);
					Stats.Analytics.adsOn = false;
				}
				
				_transaction.state = TransactionState.Done;
				Database.Instance().Save();
				shop.UpdateMenu();
				menu.waitingPanel.HideMenu();
				yield break;
			}
		}
		else if((string)_transaction.detail.GetProduct()["type"] == "iapupgradecats")
		{
		}
		else if((string)_transaction.detail.GetProduct()["type"] == "iapupgradeship")
		{
		}
		else if((string)_transaction.detail.GetProduct()["type"] == "iapreborn")
		{
		}
		else if((string)_transaction.detail.GetProduct()["type"] == "iapitems")
		{
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Builds a decimal string from eight random bytes read as a 64-bit integer and made
	/// non-negative.
	/// </summary>
	public string GetRandomID()
    {

        System.Random rnd = new System.Random();
        Byte[] b = new Byte[8];
        rnd.NextBytes(b);
        return ((long)Mathf.Abs(BitConverter.ToInt64(b, 0))).ToString();
    }

	public void ValidateAllTransactions()
	{
	}
	
	public bool GooglePlayIABIsAvailable()
	{
		return iABIsAvailable;
	}
	
    /// <summary>
    /// When the app resumes and billing has not reported support, billing is initialised again.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
		if(!pause)
        {
            if(!iABIsAvailable)
			{
				GoogleIAB.init(googleKey);
			}
        }
    }
	
	
	/// <summary>
	/// Set by the billing supported and not-supported events; it is false until one of them fires.
	/// </summary>
	bool iABIsAvailable;
	
	public void billingSupportedEvent()
    {
        iABIsAvailable = true;
		DebugMgr.Log("billingSupportedEvent");
    }
    /// <summary>
    /// Marks billing as unavailable and tells the shop that product info failed, so it can leave
    /// the loading state.
    /// </summary>
    public void billingNotSupportedEvent( string error )
    {
		iABIsAvailable = false;
		shop.ReceiveProductInfoCallbackFailed();
		DebugMgr.Log("billingNotSupportedEvent" + error);
    }
	
	public void GooglePlayConsumePurchaseSucceededEvent( GooglePurchase purchase )
    {
		DebugMgr.Log("GooglePlayConsumePurchaseSucceededEvent GooglePurchase.porductId: " + purchase.productId);
    }
	
	/// <summary>
	/// Hands the owned purchases and sku details to the shop, then requests consumption of every
	/// returned sku's product ID.
	/// </summary>
	public void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
    	DebugMgr.Log(string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		shop.ReceiveProductInfoCallback(purchases, skus);
		for(int i=0;i<skus.Count;i++)
		{
		GoogleIAB.consumeProduct(skus[i].productId);
		}
    }
	
	public void queryInventoryFailedEvent( string error )
    {
		shop.ReceiveProductInfoCallbackFailed();
    	DebugMgr.Log("queryInventoryFailedEvent: " + error);
    }
}
