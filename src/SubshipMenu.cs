/*
 * Panel listing the current ship's cat-and-subship pairs. UpdateSubship shows one UISubshipInfo
 * per pair, marks whether each cat is bought and in the team, gives each entry a button that opens
 * SubshipIntroMenu, and spreads the entries evenly across the panel. LoadAllCat puts every bought
 * cat into its team slot. GotoSlot slides the ready menu to the cat slot menu when the tutorial
 * state allows it.
 */
using UnityEngine;
using Boo.Lang;


public class SubshipMenu : BasePanel {
	
	/// <summary>
	/// Number of info entries; entries beyond the ship's pair count are hidden.
	/// </summary>
	public int	SUBSHIP_MAX_COUNT;
	
	public UISubshipInfo[]	subshipInfos;
	
	public CustomButton	toTheSlotBtn;
	public CustomButton	loadAllCatBtn;
	
	public CatSlotMenu	slotMenu;
	public CatsMenu		catsMenu;
	public ReadyMenu	readyMenu;
	public ShipBoard	shipBoard;
	
	public GameObject	panel;
	
	public exSprite[]		subshipSprites;
	
	public SubshipIntroMenu	subshipIntroMenu;
	
	/// <summary>
	/// Defaults to 5 entries; as public fields, both may be replaced by serialized values.
	/// </summary>
	public SubshipMenu()
	{
		SUBSHIP_MAX_COUNT = 5;
		subshipInfos = new UISubshipInfo[SUBSHIP_MAX_COUNT];
	}
	
	public override void Start()
	{
		base.Start();
		loadAllCatBtn.releaseFunc = new ActionCallable(LoadAllCat);
		toTheSlotBtn.releaseFunc = new ActionCallable(GotoSlot);
	}
	
	public override void ShowMenu()
	{
		panel.SetActive(true);
		
		base.ShowMenu();
		UpdateSubship();
	}
	
	public override void HideMenu()
	{
		base.HideMenu();
		panel.SetActive(false);
	}
	
	
	private void UpdateSubship()
	{
		Database db = Database.Instance();
		ShipData curShip = db.GetCurShip();
		
		int 	length = curShip.catsAndSubShips.Length;
		int		n = 0;
	
		// Entries up to the pair count are shown and the rest are hidden.
		for(int i = 0; i < length; i++)
			subshipInfos[i].gameObject.SetActive(true);
		
		for(int i = length; i < SUBSHIP_MAX_COUNT; i++)
			subshipInfos[i].gameObject.SetActive(false);
		
		
		for(int i = 0; i < length; i++)
		{
			WeaponType 		weaponType = curShip.catsAndSubShips[i].cat;
			
			bool	catInTeam = false;
			for(int j = 0; j < curShip.team.weapons.Length; j++)
				if(curShip.team.weapons[j] == weaponType) catInTeam = true;
				
			bool	catBought = (WeaponManager.Instance().weapons[ (int)weaponType ].itemState == ItemState.Bought);
			
			SubshipType 	subshipType = curShip.catsAndSubShips[i].subShip;
			
			subshipInfos[i].SetInfo(	weaponType,
										subshipSprites[ (int)subshipType ],
										catInTeam,
										catBought,
										ShowIntro( subshipType ));
			
			if(catBought)
				n++;
			
			// Entries are spaced over a 1480-unit span starting at -740. With 3 pairs the step is
			// 1480/4 = 370, giving x = -370, 0 and 370. The division is integer, so with 2 pairs
			// the step is 493.
			float _startPos = -740;
			float x = _startPos + (i+1) * (1480/(length+1));
			
			Vector3	temp = subshipInfos[i].transform.localPosition;
			temp.x = x;
			subshipInfos[i].transform.localPosition = temp;
		}
		
		if(n == length)
		{
			loadAllCatBtn.gameObject.SetActive(true);
			toTheSlotBtn.gameObject.SetActive(true);
		}
		else
		{
			loadAllCatBtn.gameObject.SetActive(true);
			toTheSlotBtn.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Returns a new callable that captures the subship type, so each entry's button opens the
	/// intro for its own type.
	/// </summary>
	private ICallable ShowIntro(SubshipType _subship)
	{
		return new ActionCallable(delegate(){
			Debug.Log("a");
			subshipIntroMenu.SetType(_subship);
			subshipIntroMenu.ShowMenu();
		});
	}
	
	private void GotoSlot()
	{	
		// When tutorials[2] is non-zero outside the SlotCat stage, the slot menu stays closed and
		// the tip is formatted with 3 minus the current mission index, e.g. 2 at index 1.
		if(Database.Instance().tutorials[2] != 0 && !TutorialManager.Instance().InTutorial(TutorialStage.SlotCat))
		{
			int curMission = MissionManager.Instance().curMissionIndex;
			int unlockMission = 3;
			
			string missionTip = Language.Get("UnlockTip", "Tip");
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"),
												  string.Format(missionTip, (unlockMission-curMission)));
			return;
		}
	
		readyMenu.SlideTo(slotMenu);
		HideMenu();
		
		// tutorials[2] can only be 1 here during the SlotCat stage, where the free button is
		// hidden; otherwise the button follows the catSlot status.
		if(Database.Instance().tutorials[2] == 1)
			slotMenu.HideFreeButton();
		else
		{
			if(WatchVideoManager.Instance().GetFreeButtonStatus(Placement.catSlot) == FreeButtonStatus.show)
				slotMenu.ShowFreeButton();
			else
				slotMenu.GrayFreeButton();
		}
	}
	
	
	private void LoadAllCat()
	{
		Database db = Database.Instance();
		ShipData curShip = db.GetCurShip();
		
		int length = curShip.catsAndSubShips.Length;
		
		// Pairs are handled in order. A bought cat is first cleared from any team slot it holds,
		// then placed in the slot matching its pair index, so no cat appears twice. Unbought cats
		// leave their slot as it was.
		for(int i = 0; i < length; i++)
		{
			WeaponType weapon = curShip.catsAndSubShips[i].cat;
			
			// if this weapon isn't bought, skip
			if(WeaponManager.Instance().weapons[ (int)weapon ].itemState != ItemState.Bought)
				continue;
			
			// if this weapon is already selected, remove it
			for(int j = 0; j < curShip.team.weapons.Length; j++)
				if(curShip.team.weapons[j] == weapon)	curShip.team.weapons[j] = WeaponType.None;
				
			// adding this weapon !
			curShip.team.weapons[i] = weapon;
		}
		
		// Both the ship board and this panel are redrawn from the updated team.
		shipBoard.RefreshShips();
		UpdateSubship();
	}
	
}
