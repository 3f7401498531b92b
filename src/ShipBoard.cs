/*
 * A horizontally scrolling ship picker. Dragging or the left and right buttons settle on an index,
 * and a short tween centers that ship. When the move ends, SelectShip reloads the ship's data,
 * resets the buy, upgrade and free-upgrade buttons for its state, and reports the index through
 * changedFunc. Each frame Update scales ships by their distance from center and moves them along
 * z. Awake caches the Database and AudioManager used by the other methods, and ships must not be
 * empty because most methods index it through shipIndex.
 */
using UnityEngine;

[System.Serializable]
public class ShipBoard : ScrollingList
{
	public GameObject upgradeFX;
	
	/// <summary>
	/// Show takes the scroll extent from the last entry's local x, and the centering code negates
	/// each entry's local x.
	/// </summary>
	public ShipInfo[] ships;
	/// <summary>
	/// Index of the selected ship in ships. Nearly every method reads ships[shipIndex], so it must
	/// stay within 0..ships.Length-1.
	/// </summary>
	public int shipIndex = 0;
	
	protected AudioManager am;
	protected Database data;
	
	public CustomButton upgradeBtn;
	public CustomButton buyBtn;
	public CustomButton buyNowBtn;
	
	public CustomButton leftButton;
	public CustomButton rightButton;
	
	public CustomButton freeUpgradeBtn;
	
	public exSpriteFont textBuy;
	public exSpriteFont textBuyNow;
	
	public exSpriteFont textFish;
	public exSpriteFont textExp;
	public exSpriteFont textFree;
	
	public ShipDetailPanel detailPanel;
	
	public exSpriteFont tBuyCoins;
	public exSpriteFont tBuyFish;
	
	public GameObject sNewGet;
	
	
	public ShipUpgradeMenu shipUpgradeMenu;
	
	/// <summary>
	/// Optional listener. It is called with shipIndex as its only argument after a selection or a
	/// purchase, and it is skipped when null.
	/// </summary>
	public Boo.Lang.ICallable changedFunc;
	
	public CatSlotMenu slotMenu;
	public ReadyMenu readyMenu;
	
	public override void Awake ()
	{
		// Cached here because GetShip reads data.player and MoveIndex plays sounds through am.
		data = Database.Instance();
		am = AudioManager.Instance();
	}
	
	public override void Start ()
	{
		base.Start();
		// Releasing a drag snaps the board to the nearest ship.
		releaseFunc = new CallableAction(this.EndScrolling);
		
		leftButton.releaseFunc = new CallableAction(this.Left);
		rightButton.releaseFunc = new CallableAction(this.Right);
	}
	
	public virtual void Show ()
	{
		this.GetShip();
		// The scroll extent is the last ship's local x plus 400, so a last ship at x 2000 gives
		// 2400.
		UpdateSize(ships[ships.Length - 1].transform.localPosition.x + 400);
	}
	
	public virtual void Left ()
	{
		// The index is clamped, so on the first ship Clamp(-1, 0, n-1) gives 0. MoveIndex then
		// only re-centers, with no sound and no SelectShip.
		int i = Mathf.Clamp(shipIndex-1, 0, ships.Length-1);
		
		this.MoveIndex(i);
	}
	
	public virtual void Right ()
	{
		int i = Mathf.Clamp(shipIndex+1, 0, ships.Length-1);
		
		this.MoveIndex(i);
	}
	
	public virtual ShipData GetCurShip ()
	{
		return ships[shipIndex].shipData;
	}
	
	public virtual void GetShip ()
	{
		// With a new ship pending, the ship flagged newGet is selected. Otherwise the player's
		// current ship is selected. Each match overwrites shipIndex, so the last match wins, and
		// shipIndex is unchanged when nothing matches.
		for(int i=0; i<ships.Length; i++)
		{
			ships[i].UpdateInfo();
			
			if(Database.Instance().CheckNewShip())
			{
				if(ships[i].shipData.newGet)
				{
					shipIndex = i;
					SelectShip();
					// The target jumps to the negated ship x with no tween, so the selected ship
					// sits at the board's center.
					target.transform.localPosition = new Vector3(
													-ships[shipIndex].transform.localPosition.x, 
													target.transform.localPosition.y, 
													target.transform.localPosition.z);
				}
			}
			else
			{
				if(ships[i].id == data.player.curShip)
				{
					shipIndex = i;
					SelectShip();
					target.transform.localPosition = new Vector3(
													-ships[shipIndex].transform.localPosition.x, 
													target.transform.localPosition.y, 
													target.transform.localPosition.z);
				}
			}
		}
	}
	
	
	public override void Update ()
	{
		base.Update();
		
		for(int i=0; i<ships.Length; i++)
		{
			// r is 1 at the center and 0 at 600 or more local units away. At 300 units, r is 0.5,
			// which gives x scale 0.6 and z -0.5.
			float r = Mathf.InverseLerp(600, 0, 
						Mathf.Abs(transform.InverseTransformPoint(ships[i].transform.position).x));
			
			ships[i].transform.localScale = new Vector3(Mathf.Lerp(0.4f, 0.8f, r), ships[i].transform.localScale.y, ships[i].transform.localScale.z);
			// The y scale is copied from the new x scale, keeping the ship uniformly scaled.
			ships[i].transform.localScale = new Vector3(	ships[i].transform.localScale.x, 
															ships[i].transform.localScale.x, 
															ships[i].transform.localScale.z);
			
			float zPos = Mathf.Lerp(0, -1, r);
			ships[i].transform.localPosition = new Vector3(	ships[i].transform.localPosition.x, 
															ships[i].transform.localPosition.y, 
															zPos);
		}
	}
	
	
	public virtual void EndScrolling ()
	{
		// The search starts from ship 0 and replaces it only on a strictly smaller distance, so a
		// tie keeps the lower index.
		int index = 0;
		//	now scrolling is stop
		for(int i=0; i<ships.Length; i++)
		{
			if(Mathf.Abs(transform.InverseTransformPoint(ships[i].transform.position).x) 
				< Mathf.Abs(transform.InverseTransformPoint(ships[index].transform.position).x))
			{
				index = i;
			}
		}
		this.MoveIndex(index);
	}
	
	public virtual void SelectShip ()
	{
		// shipData is reloaded by id so UpdateText and listeners see current state and not the
		// copy held by ShipInfo.
		ships[shipIndex].shipData = data.GetShipByID(ships[shipIndex].id);
		this.UpdateText();
		
		if(changedFunc != null)
			changedFunc.Call(new object[] { shipIndex });
	}
	
	public virtual void UpdateText ()
	{
		//	detail panel
		this.detailPanel.UpdateDetail(ships[shipIndex].shipData, 0);
		
		// This is reassigned on every refresh because GrayFreeButton points the same button at
		// NoVideo.
		freeUpgradeBtn.releaseFunc = new CallableAction(this.FreeUpgradeWithVideo);
		// The free button appears only when CanShowFreeButton passes. The video manager's status
		// for the ship-upgrade placement then picks shown, grayed or hidden.
		if(this.CanShowFreeButton())
		{
			if(WatchVideoManager.Instance().GetFreeButtonStatus(Placement.shipUpgrade) == FreeButtonStatus.show)
			{
				this.ShowFreeButton();
			}
			else if(WatchVideoManager.Instance().GetFreeButtonStatus(Placement.shipUpgrade) == FreeButtonStatus.gray)
			{
				this.GrayFreeButton();
			}
			else
			{
				this.HideFreeButton();
			}
		}
		else
		{
			this.HideFreeButton();
		}
		
		
		// Only Bought, OnSale and Locked are handled. For any other state the buttons keep their
		// previous setup.
		if(ships[shipIndex].shipData.itemState == ItemState.Bought)
		{
			upgradeBtn.releaseFunc = new CallableAction(shipUpgradeMenu.ShowMenu);
			
			buyBtn.releaseFunc = null;
			buyBtn.gameObject.SetActive(false);
			
			textExp.text = ships[shipIndex].shipData.GetLevelupCost().coins.ToString("n0");
			textFish.text = ships[shipIndex].shipData.GetLevelupCost().fish.ToString();
			
			//新手用升級按鈕要特別處理
			if (Database.Instance().tutorials[3]==0 || 
				TutorialManager.Instance().InTutorial(TutorialStage.UpgradeShip))
			{
				// Inside this branch the upgrade button and its effect show only below max level.
				// Outside it they are always hidden.
				if(ships[shipIndex].shipData.GetLevel() >= ships[shipIndex].shipData.GetMaxLevel())
				{
					upgradeBtn.SetEnabled(false);
					upgradeBtn.gameObject.SetActive(false);
					upgradeFX.SetActive(false);
				}else
				{
					upgradeBtn.SetEnabled(true);
					upgradeBtn.gameObject.SetActive(true);
					upgradeFX.SetActive(true);
				}
			}else
			{
				upgradeBtn.SetEnabled(false);
				upgradeBtn.gameObject.SetActive(false);
				upgradeFX.SetActive(false);
			}
			// A zero cost hides its label; the labels are shown again first, for a ship with a cost.
			textExp.gameObject.SetActive(true);
			textFish.gameObject.SetActive(true);
			if(ships[shipIndex].shipData.GetLevelupCost().coins == 0)
				textExp.gameObject.SetActive(false);
			if(ships[shipIndex].shipData.GetLevelupCost().fish == 0)
				textFish.gameObject.SetActive(false);
			
			textFree.gameObject.SetActive(false);
			
			buyNowBtn.releaseFunc = null;
			buyNowBtn.gameObject.SetActive(false);
		}
		else if(ships[shipIndex].shipData.itemState == ItemState.OnSale)
		{
			buyBtn.releaseFunc = new CallableAction(ShowBuyShip);
			buyBtn.gameObject.SetActive(true);
			textBuy.text = Language.Get("BUY","Menu");
			
			buyNowBtn.releaseFunc = null;
			buyNowBtn.gameObject.SetActive(false);
			
			upgradeBtn.releaseFunc = null;
			upgradeBtn.gameObject.SetActive(false);
			
			// "n0" formats the coin price with the current culture's group separators and no
			// decimals.
			tBuyCoins.text = ships[shipIndex].shipData.coins.ToString("n0");
			tBuyFish.text = ships[shipIndex].shipData.fish.ToString();
			
			tBuyCoins.gameObject.SetActive(true);
			tBuyFish.gameObject.SetActive(true);
			
			if(ships[shipIndex].shipData.coins == 0)
				tBuyCoins.gameObject.SetActive(false);
			if(ships[shipIndex].shipData.fish == 0)
				tBuyFish.gameObject.SetActive(false);
		}
		else if(ships[shipIndex].shipData.itemState == ItemState.Locked)
		{
			upgradeBtn.releaseFunc = null;
			upgradeBtn.gameObject.SetActive(false);
			buyBtn.gameObject.SetActive(false);
			buyNowBtn.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each ship's info is refreshed before Unlock is called on it.
	/// </summary>
	public virtual void UnlockAll()
	{
		for(int i=0; i<ships.Length; i++)
		{
			ships[i].UpdateInfo();
			ships[i].Unlock();
		}
	}
	
	public virtual void RefreshShip()
	{
		ships[shipIndex].UpdateInfo();
	}
	
	public virtual void RefreshShips()
	{
		for(int i=0; i<ships.Length; i++)
			ships[i].UpdateInfo();
	}
	
	private void MoveIndex(int newIndex)
	{
		// An out-of-range index is ignored. Left and Right already clamp, and EndScrolling only
		// yields valid indexes.
		if(newIndex < 0 || newIndex > ships.Length-1)
			return;
		
		// When the index is unchanged, the ship is only re-centered, with no sound and no
		// reselection.
		if(newIndex == shipIndex)
			iTween.MoveTo(target.gameObject, 
				iTween.Hash("islocal", true, 
					"x", -ships[shipIndex].transform.localPosition.x, 
					"time", 0.1f, 
					"easetype", iTween.EaseType.easeOutQuad));
		else
		{
			// The flag is cleared on the ship being left, not on the one being entered.
			if(ships[shipIndex].shipData.newGet)
				ships[shipIndex].shipData.newGet = false;
			
			shipIndex = newIndex;
			// SelectShip is invoked by name on this gameObject when the 0.1 s tween completes, so
			// data and buttons update only after the move ends.
			iTween.MoveTo(target.gameObject, 
				iTween.Hash("islocal", true, 
					"x", -ships[shipIndex].transform.localPosition.x, 
					"time", 0.1f, 
					"easetype", iTween.EaseType.easeOutQuad, 
					"oncompletetarget", gameObject, 
					"oncomplete", "SelectShip"));
			am.PlaySound(am.menuPush);
		}
	}
	
	/// <summary>
	/// Only id 100004 has behavior. The branches for 100001 to 100003 are empty.
	/// </summary>
	private void RequestUnlockShip()
	{
		int id = ships[shipIndex].shipData.id;
		//	first 3 ships
		if(id == 100001){
		}else if(id == 100002 || id == 100003){
		
		}else if(id == 100004)	//	cat ship
		{
			// The tip shows missions remaining as 3 minus curMissionIndex, so index 1 shows 2.
			// Otherwise the ready menu slides to the slot menu.
			if(Database.Instance().tutorials[2] != 0 && 
				!TutorialManager.Instance().InTutorial(TutorialStage.SlotCat))
			{
				int curMissionIndex = MissionManager.Instance().curMissionIndex;
				int requirement = 3;
				
				string str = Language.Get("UnlockTip", "Tip");
				MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), 
						string.Format(str, requirement-curMissionIndex));
			}else
			{
				this.readyMenu.SlideTo(slotMenu);
			}
		}
	}
	
	
	private void ShowBuyShip()
	{
		// Coins take priority: if both prices are positive, the dialog quotes only coins. A ship
		// costing neither is bought at once with no dialog.
		int cost = ships[shipIndex].shipData.coins;
		int fish = ships[shipIndex].shipData.fish;
		
		if(cost > 0)
		{
			string str = Language.Get("BuyShipTip", "Tip");
			MessageManager.Instance().AddMessage( Language.Get("BUY", "Menu"), string.Format(str, cost.ToString(), Language.Get("COINS", "Menu")), this.BuyShip);
		}
		else if(fish > 0)
		{
			string str = Language.Get("BuyShipTip", "Tip");
			MessageManager.Instance().AddMessage( Language.Get("BUY", "Menu"), string.Format(str, fish.ToString(), Language.Get("fish", "Menu")), this.BuyShip);
		}
		else
		{
			BuyShip();
		}
	}
	
	public virtual void BuyShip(){
		// After buying, every ship is refreshed and listeners are notified, but UpdateText is not
		// called here.
		ships[shipIndex].Buy();
		
		this.RefreshShips();
		
		if(changedFunc != null)
			changedFunc.Call(new object[] { shipIndex });
	}
	
	public virtual void FreeUpgradeWithVideo()
	{
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), 
				Language.Get("VideoAdAskUpgrade", "Tip"), 
				PlayVideoToUpgrade);
	}
	
	/// <summary>
	/// Play receives four callbacks and the placement. The second shows a success message whose OK
	/// upgrades the ship at shipIndex at the time OK is pressed. The fourth reruns the free-button
	/// decision used in UpdateText.
	/// </summary>
	public virtual void PlayVideoToUpgrade()
	{
		//	watch video ad
		WatchVideoManager.Instance().Play(
						new CallableAction(delegate {}), 
						new CallableAction(delegate 
						{
							MessageManager.Instance().AddOKMessage(Language.Get("Message", "Menu"), 
									Language.Get("VideoAdShipUpgradeSuccess", "Tip"), 
									delegate{
								ships[shipIndex].FreeUpgrade();
							});
						}), 
						new CallableAction(delegate{}), 
						new CallableAction(delegate { 
							//	config free button
							if(this.CanShowFreeButton())
							{
								if(WatchVideoManager.Instance().GetFreeButtonStatus(Placement.shipUpgrade) == FreeButtonStatus.show)
								{
									this.ShowFreeButton();
								}
								else if(WatchVideoManager.Instance().GetFreeButtonStatus(Placement.shipUpgrade) == FreeButtonStatus.gray)
								{
									this.GrayFreeButton();
								}
								else
								{
									this.HideFreeButton();
								}
							}
							else
							{
								this.HideFreeButton();
							}
						})
						, Placement.shipUpgrade
						);
	}
	
	public virtual void ShowFreeButton()
	{
		Database db;
		
		db = Database.Instance();
		
		freeUpgradeBtn.gameObject.SetActive(true);
		// The shown state wires the video flow and a blue border. GrayFreeButton keeps the button
		// visible but wires NoVideo with a gray border.
		freeUpgradeBtn.releaseFunc = new CallableAction(this.FreeUpgradeWithVideo);
		(freeUpgradeBtn.GetComponent(typeof(exSpriteBorder)) as exSpriteBorder).SetBorder(
			db.blueBorder.guiBorder, db.blueBorder.atlas, db.blueBorder.index);
	}
	
	public virtual void HideFreeButton()
	{
		freeUpgradeBtn.gameObject.SetActive(false);
	}
	
	public virtual void GrayFreeButton()
	{
		Database db;
		
		db = Database.Instance();
		
		freeUpgradeBtn.gameObject.SetActive(true);
		freeUpgradeBtn.releaseFunc = new CallableAction(this.NoVideo);
		(freeUpgradeBtn.GetComponent(typeof(exSpriteBorder)) as exSpriteBorder).SetBorder(
			db.grayBorder.guiBorder, db.grayBorder.atlas, db.grayBorder.index);
	}
	
	public virtual void NoVideo()
	{
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), 
				Language.Get("VideoAdNoVideo", "Tip"));
	}
	
	public virtual bool CanShowFreeButton()
	{
		int cost = ships[this.shipIndex].shipData.GetLevelupCost().coins;
		int fish = ships[this.shipIndex].shipData.GetLevelupCost().fish;
		int vCoin = WatchVideoManager.Instance().videoGoldValue;
		int vFish = WatchVideoManager.Instance().videoFishValue;
		
		// This is true only when exactly one currency is charged and it fits the video reward.
		// That means coins in 1..videoGoldValue with fish 0, or fish in 1..videoFishValue with
		// coins 0. The ship must also be Bought and below max level, with tutorials[3] not 1. For
		// example, 500 coins, 0 fish and videoGoldValue 1000 passes, while 500 coins plus 10 fish
		// fails.
		return (((((cost <= vCoin && cost > 0) && fish == 0) || ((fish <= vFish && fish > 0) && cost == 0)) && this.ships[this.shipIndex].shipData.itemState == ItemState.Bought) && this.ships[this.shipIndex].shipData.GetLevel() < this.ships[this.shipIndex].shipData.GetMaxLevel()) && Database.Instance().tutorials[3] != 1;
	}
	
	public virtual bool CanUseFreeButton()
	{
		return false;
	}
}
