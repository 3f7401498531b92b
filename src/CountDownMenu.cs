/*
 * Runs the continue prompt. The countdown text is rewritten every frame from PlayerController, and
 * DisplayCountDownMenuWithFreeButton decides which of the decline, pay-with-fish and watch-video
 * buttons appear, where they sit and what they call. The ship and cat upgrade buttons open their
 * menus over this one and freeze the countdown. CatUpgradeMenu.HideMenu resumes it while this menu
 * is still active.
 */
using UnityEngine;

[System.Serializable]
public class CountDownMenu : BasePanel{
	public  exSpriteFont countDownText;
	private float countDnwonToggle;
	public  float countDownInterval;
	public  CustomButton countDownYesBtn;
	public  CustomButton countDownNoBtn;
	public  CustomButton countDownFreeBtn;
	public  CustomButton shipUpgradeBtn;
	public  CustomButton catUpgradeBtn;
	public  exSpriteFont fishText;
	public  GameObject countDownFishObj;
	public  exSpriteFont tReborn;
	public  exSpriteFont textFree;
	public  ShipUpgradeMenu shipUpgradeMenu;
	public  CatUpgradeMenu catUpgradeMenu;

	public CountDownMenu (){
		countDnwonToggle = 5f;
	}

	public virtual void Awake (){
	}

	public override void Start (){
		shipUpgradeBtn.releaseFunc = new CallableAction(ShowShipUpgradeMenu);
		catUpgradeBtn.releaseFunc = new CallableAction(ShowCatUpgradeMenu);
	}

	public virtual void Update (){
		PlayerController playerController = PlayerController.Instance();
		// Updating every frame keeps the shown seconds in step with PlayerController's countdown,
		// and "n0" formats the value as a whole number.
		countDownText.text = string.Format(Language.Get("ContinueTip", "Tip"), playerController.countDnwonToggle.ToString("n0"));
	}

	public override void ShowMenu (){
		PlayerController playerController = PlayerController.Instance();
		base.ShowMenu();
		// The displayed cost doubles with each continue, capped at 32. A continueCount of 0, 1, 3
		// and 6 gives 1, 2, 8 and 32.
		int _continueCost = (int) (Mathf.Pow(2, playerController.continueCount));
		_continueCost = Mathf.Clamp(_continueCost, 0, 32);
		countDownFreeBtn.gameObject.SetActive(false);
		fishText.text = "x" + _continueCost;
		tReborn.text = Language.Get("YES", "Menu");
		// The YES label text is set but left hidden.
		tReborn.gameObject.SetActive(false);
		DisplayCountDownMenuWithFreeButton();
		countDownText.text = string.Format(Language.Get("ContinueTip", "Tip"), playerController.countDnwonToggle.ToString("n0"));
	}

	public virtual void BackToCountDownMenu (){
	}

	public virtual void DisplayCountDownMenuWithFreeButton (){
		PlayerController playerController = PlayerController.Instance();
		Database database = Database.Instance();
		// This is the fish amount used for the enough-fish check: six times two to the power of
		// the continue count, capped at 192. A continueCount of 2 gives 24, and 5 or more gives
		// 192.
		int _continueCost = (int) (Mathf.Pow(2, playerController.continueCount)*6);
		_continueCost = Mathf.Clamp(_continueCost, 0, 192);

		// The actions and the free button's blue style are reset on every call before the branches
		// run, so a grayed free button routed to NoVideo from an earlier call does not carry over.
		countDownFreeBtn.releaseFunc = new CallableAction(playerController.RebornWithVideo);
		countDownYesBtn.releaseFunc = new CallableAction(playerController.RebornWithFish);
		countDownNoBtn.releaseFunc = new CallableAction(playerController.GameOver);

		countDownYesBtn.gameObject.SetActive(true);
		countDownFreeBtn.gameObject.SetActive(true);

		bool _enoughFish = true;
		bool _buyable = true;
		// When tutorials[2] is 1, both flags end up false, which leads to the last layout.
		if (database.player.GetFish() < _continueCost || Database.Instance().tutorials[2] == 1)
			_enoughFish = false;

		// The video continue is offered only when the reborn placement reports show and fewer than
		// two continues have been used.
		if (WatchVideoManager.Instance().GetFreeButtonStatus(Placement.reborn) != FreeButtonStatus.show
		    || playerController.continueCount>=2
		    || Database.Instance().tutorials[2] == 1
		   )
			_buyable = false;

		// All three buttons share the row at y -280, and the branches below set only x.
		countDownNoBtn.transform.localPosition = new Vector3(countDownNoBtn.transform.localPosition.x, (-280), countDownNoBtn.transform.localPosition.z);
		countDownYesBtn.transform.localPosition = new Vector3(countDownYesBtn.transform.localPosition.x, (-280), countDownYesBtn.transform.localPosition.z);
		countDownFreeBtn.transform.localPosition = new Vector3(countDownFreeBtn.transform.localPosition.x, (-280), countDownFreeBtn.transform.localPosition.z);
		//free button
		countDownFreeBtn.GetComponent<exSpriteBorder>().SetBorder(database.blueBorder.guiBorder, database.blueBorder.atlas, database.blueBorder.index);
		textFree.outlineColor = new Color(40f/255f, 150f/255f, 200f/255f);
		textFree.Commit();
		DebugMgr.Log("a");
		// Both options are available, so three buttons sit at x -450, 0 and 450.
		if (_buyable && _enoughFish){
			DebugMgr.Log("b");
			countDownNoBtn.transform.localPosition = new Vector3((-450), countDownNoBtn.transform.localPosition.y, countDownNoBtn.transform.localPosition.z);
			countDownFreeBtn.transform.localPosition = new Vector3((0), countDownFreeBtn.transform.localPosition.y, countDownFreeBtn.transform.localPosition.z);
			countDownYesBtn.transform.localPosition = new Vector3(450, countDownYesBtn.transform.localPosition.y, countDownYesBtn.transform.localPosition.z);
		}
		else if(!_buyable && _enoughFish){
			DebugMgr.Log("c");
			countDownFreeBtn.releaseFunc = new CallableAction(playerController.NoVideo);
			countDownNoBtn.transform.localPosition = new Vector3((-450), countDownNoBtn.transform.localPosition.y, countDownNoBtn.transform.localPosition.z);
			countDownFreeBtn.transform.localPosition = new Vector3((0), countDownFreeBtn.transform.localPosition.y, countDownFreeBtn.transform.localPosition.z);
			countDownYesBtn.transform.localPosition = new Vector3(450, countDownYesBtn.transform.localPosition.y, countDownYesBtn.transform.localPosition.z);
			countDownFreeBtn.GetComponent<exSpriteBorder>().SetBorder(database.grayBorder.guiBorder, database.grayBorder.atlas, database.grayBorder.index);
			textFree.outlineColor = new Color(150f/255f, 150f/255f, 150f/255f);
			textFree.Commit();

		}
		else if(_buyable && !_enoughFish){
			DebugMgr.Log("d");
			countDownNoBtn.transform.localPosition = new Vector3((-340), countDownNoBtn.transform.localPosition.y, countDownNoBtn.transform.localPosition.z);
			countDownFreeBtn.transform.localPosition = new Vector3((340), countDownFreeBtn.transform.localPosition.y, countDownFreeBtn.transform.localPosition.z);
			countDownYesBtn.gameObject.SetActive(false);
		}
		else{
			DebugMgr.Log("e");
			countDownNoBtn.transform.localPosition = new Vector3((-340), countDownNoBtn.transform.localPosition.y, countDownNoBtn.transform.localPosition.z);
			countDownFreeBtn.transform.localPosition = new Vector3((340), countDownFreeBtn.transform.localPosition.y, countDownFreeBtn.transform.localPosition.z);
			countDownYesBtn.gameObject.SetActive(false);
			countDownFreeBtn.releaseFunc = new CallableAction(playerController.NoVideo);
			countDownFreeBtn.GetComponent<exSpriteBorder>().SetBorder(database.grayBorder.guiBorder, database.grayBorder.atlas, database.grayBorder.index);
			textFree.outlineColor = new Color(150f/255f, 150f/255f, 150f/255f);
			textFree.Commit();
		}
	}

	private void ShowShipUpgradeMenu (){
		shipUpgradeMenu.ShowMenu();
		// The countdown stays frozen while the upgrade menu is open.
		PlayerController.Instance().FreezeCountDown();
	}

	private void ShowCatUpgradeMenu (){
		catUpgradeMenu.ShowMenuWithCatBar();
		PlayerController.Instance().FreezeCountDown();
	}
}
