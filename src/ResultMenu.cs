/*
 * Shows the end-of-run results screen. ShowResult reads the run's coins and distance from the
 * score manager, records a per-stage best distance, adds the earned experience to the database and
 * starts the CountResult coroutine. CountResult waits two seconds, then animates the coin total
 * and the experience bar over an interval that grows with coins, and pauses at each level-up until
 * the level-up panel closes. ShowImmediate then slides the buttons in, offers an ad or tip dialog
 * and sends the back key to SlideToGotobase. Awake must run before Start and ShowResult, since
 * both use the singletons it caches.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Stats;

[System.Serializable]
public class ResultMenu : MonoBehaviour
{
	public exSpriteFont distanceText;
	public exSpriteFont textCoins;
	public exSpriteFont textTotalCoins;
	public GameObject subshipIcon;
	public CustomButton homeBtn;
	public CustomButton restartBtn;

	/// <summary>
	/// displayCoins is the run's coins plus the gold subship bonus, displayInitCoins the player's
	/// stored coins before the run, and displayTotalCoins the animated total shown while counting.
	/// </summary>
	protected int displayCoins = 0;
	protected int displayTotalCoins = 0;
	protected int displayInitCoins = 0;

	protected int displayDistance = 0;

	/// <summary>
	/// displayExp is experience earned this run, displayInitExp the level experience at the start
	/// (lowered at each shown level-up), displayTotalExp the animated value and displayLevel the
	/// level currently shown.
	/// </summary>
	int displayExp = 0;
	int displayTotalExp = 0;
	int displayInitExp = 0;

	int displayLevel = 0;

	/// <summary>
	/// Seconds of counting elapsed, compared against interval, the counting length chosen in
	/// ShowResult.
	/// </summary>
	protected float explerp = 0;
	float interval = 1f;
	public GameObject buttons;

	protected AudioManager	am;
	protected GameManager	gm;
	protected ScoreManager	sm;
	protected Database		data;
	protected WeaponManager wm;
	
	
	protected float showToggle = 0;
	float showInterval = 2;

	public exSprite expbar;
	public exSpriteFont textLevel;
	public exSpriteFont textExpProgress;
	public ParticleEmitter coinEmitter;

	private int lastLevel;

	public exSpriteFont levelPointText;

	public MissionPanel missionPanel;
	public MenuButton missionOkBtn;

	public LevelupPanel levelUpPanel;

	public exSpriteFont tDistanceReward;
	public exSpriteFont tMissionReward;

	public exSprite sClear;

	public int expAdd = 0;

	public CustomButton shareBtn;

	public CustomButton catUpgradeBtn;
	public UIButtonNum catUpgradeBtnNum;
	public CustomButton shipUpgradeBtn;
	public UIButtonNum shipUpgradeBtnNum;
	public ShipUpgradeMenu shipUpgradeMenu;
	public CatUpgradeMenu catUpgradeMenu;

	public GameObject maxDistanceIndicator;

	public ScreenShotPanel screenShotPanel;
	public CustomButton screenShotBtn;

	public CustomButton freeBtn;
	public GameObject facebookIcon;
	public GameObject weChatIcon;

	public NewbiePanel newbiePanel;
	public DialogManager dialogMgr;

	public Animator animator;
	public GameObject particle;

	public virtual void Awake()
	{
		wm = WeaponManager.Instance();
		am = AudioManager.Instance();
		gm = GameManager.Instance();
		data = Database.Instance();
		sm = ScoreManager.Instance();
	}

	// Use this for initialization
	public virtual void Start ()
	{
		// The restart button binds gm, so Awake must already have cached it.
		homeBtn.releaseFunc = new CallableAction(SlideToGotobase);
		restartBtn.releaseFunc = new CallableAction(gm.SlideToRestart);
		shareBtn.releaseFunc = new CallableAction(MenuSystem.Instance().sharePanel.ShowMenu);
		shipUpgradeBtn.releaseFunc = new CallableAction(shipUpgradeMenu.ShowMenu);
		catUpgradeBtn.releaseFunc = new CallableAction(catUpgradeMenu.ShowMenuWithCatBar);
		freeBtn.releaseFunc = new CallableAction(ShopManager.Instance().PresentJoy);
	}

	public virtual void UpdateMsg()
	{
		string shareTitle = Language.Get("ShareDistance_title","Share");
		float distance = sm.GetDistance();
		string shareDesc = string.Format(Language.Get("ShareDistance_description","Share"),
		                             distance.ToString("n0"),PlayerPrefs.GetString("app_url"));
		
	}

	public virtual void ShowResult()
	{
		gameObject.SetActive(true);
		subshipIcon.SetActive(false);

		animator.Play("uiResult");
		particle.SetActive(true);
		screenShotPanel.UpdateScreenShot();
		screenShotBtn.releaseFunc = new CallableAction(screenShotPanel.ShowMenu);

		// The fallback "0" means no app url was saved.
		string share = PlayerPrefs.GetString("app_url","0");
		if(share=="0")
			shareBtn.gameObject.SetActive(false);
		else
			shareBtn.gameObject.SetActive(true);

		facebookIcon.SetActive(false);
		weChatIcon.SetActive(false);
		shareBtn.gameObject.SetActive(false);
			
			

		// Cast to int drops the fraction of the bonus, e.g. 155 coins with a gold subship gives
		// 155 + 15.5 = 170.
		displayCoins = (int)(sm.GetTotalCoins() + GetSubshipBonus());
		displayInitCoins = data.player.GetCoins();
		displayTotalCoins = displayInitCoins;

		// Buttons start moved down out of view and come back when ShowImmediate tweens them to
		// local y 0.
		buttons.transform.position = buttons.transform.position.Modified(y:-400);
		homeBtn.gameObject.SetActive(false);
		
		textCoins.text = displayCoins.ToString("n0");
		textTotalCoins.text = displayTotalCoins.ToString("n0");


		displayDistance = (int)sm.GetDistance();
		LeaderboardsManager.Instance().SubmitScore(displayDistance);
		distanceText.text = string.Format("{0:n0} km",displayDistance);

		// The best distance is kept per stage index and starts at 0, so the indicator shows only
		// when this run is strictly longer.
		float maxDistance = PlayerPrefs.GetFloat("LevelMaxDistance"+data.GetCurStageIndex(), 0);
		if(maxDistance < displayDistance)
		{
			PlayerPrefs.SetFloat("LevelMaxDistance"+data.GetCurStageIndex(), (float)displayDistance);
			maxDistanceIndicator.SetActive(true);
		}
		else
		{
			maxDistanceIndicator.SetActive(false);
		}




		// Experience is half of distance times the stage expFactor, clamped to 0..5000; e.g. 4000
		// km at factor 1.5 gives 3000.
		int distanceExp = (int)(sm.GetDistance() * Database.Instance().GetCurStage().expFactor*.5f);
		distanceExp = Mathf.Clamp(distanceExp, 0, 5000);
		displayExp = distanceExp + expAdd;

		displayInitExp = data.player.GetLevelExp();
		displayTotalExp = displayInitExp;

		displayLevel = data.GetPlayerLevel();

		tDistanceReward.text = string.Format("+{0} {1}",distanceExp,Language.Get("EXP","Menu"));

		if(displayLevel<data.GetPlayerMaxLevel())
		{
			textLevel.text = string.Format("{0}", displayLevel);
			textExpProgress.text = string.Format("{0}/{1}", data.player.GetLevelExp(), data.GetCurLevelExp());

			// 145 is the bar's full width, reached at progress 1.
			float p = data.GetPlayerLevelProgress()*145;
			expbar.scale = expbar.scale.Modified(x:p);
		}
		else
		{
				textExpProgress.text = "0/0";
			textLevel.text = string.Format("MAX",data.GetPlayerMaxLevel());
			expbar.scale = expbar.scale.Modified(x:145);
		}


		UpdateMsg();
		


		showToggle = 0;
		explerp = 0;

		// Experience is stored before the animation runs, so the counting that follows only
		// displays it.
		data.AddLevelExp(displayExp);
		sm.Save();

		// Counting length in seconds: 0.1 when no experience was earned, else coins divided by
		// 1000 in whole numbers and clamped to 1..5, e.g. 2500 coins gives 2, 300 gives 1, 9000
		// gives 5.
		if(displayExp == 0)
		{
			interval = 0.1f;
		}
		else
		{
			interval = displayCoins/1000;
			interval = Mathf.Clamp(interval, 1, 5);
		}

		StartCoroutine(CountResult());
	}

	public virtual void ContinueCounting()
	{
		UpdateMsg();
	}
	
	public virtual IEnumerator CountResult()
	{
		// The two-second delay here lets the opening animation play before counting.
		yield return new WaitForSeconds(showInterval);
		Debug.Log("counting");
		while(explerp<interval)
		{
			explerp += TimerController.deltaTime;

			am.PlaySound(am.dong);
			coinEmitter.emit = true;

			// The count lerps from stored coins toward stored plus run coins as explerp/interval
			// goes from 0 to 1.
			displayTotalCoins = (int)(displayInitCoins + Mathf.Lerp(0,sm.GetTotalCoins(), explerp/interval));

			// The subship icon shows only with exactly one gold subship and player level 3 or
			// higher.
			if(data.GetCurShip().GetSubShipNum(SubshipType.Gold) == 1 && data.GetPlayerLevel() >= 3)
				subshipIcon.SetActive(true);
			else
				subshipIcon.SetActive(false);


			if(displayLevel < data.GetPlayerMaxLevel())
			{
				displayTotalExp = (int)(displayInitExp + Mathf.Lerp(0, (float)displayExp, explerp/interval));

				textExpProgress.text = string.Format("{0}/{1}", displayTotalExp, data.GetLevelExpByLevel(displayLevel));
				textLevel.text = string.Format("{0}", displayLevel);
				
				float progress = data.GetLevelProgress(displayTotalExp,displayLevel);
				if(progress >= 1)
				{

					// Subtracting the finished level's requirement restarts the total in the new
					// level; e.g. start 80, requirement 100, gain 50: at 100 the start becomes
					// -20, so the total keeps rising from 0 toward 30.
					displayInitExp -= data.GetLevelExpByLevel(displayLevel);
					displayLevel++;
					levelUpPanel.ShowBonus(displayLevel);
					Stats.Analytics.LogPlayerLevelUp(displayLevel);
					// Counting pauses here, with explerp frozen, until the level-up panel is
					// closed.
					while(levelUpPanel.gameObject.activeInHierarchy)
					{
						yield return null;
					}
				}

				float p = progress*145;
				expbar.scale = expbar.scale.Modified(x:p);
			}
			else
			{
				textExpProgress.text = "0/0";
				textLevel.text = string.Format("MAX",data.GetPlayerMaxLevel());
				expbar.scale = expbar.scale.Modified(x:145);
			}
			textCoins.text = displayCoins.ToString("n0");
			textTotalCoins.text = displayTotalCoins.ToString("n0");

			yield return new WaitForEndOfFrame();
		}
		
		



		// Reaching this point means explerp has passed interval; setting it exactly to interval
		// keeps the end state consistent for ShowImmediate.
		explerp = interval;
		coinEmitter.emit = false;
		ShowImmediate();
	}
	
	public virtual void ShowImmediate()
	{
		// Setting explerp to interval also makes a running CountResult loop end at its next check.
		explerp = interval;
		am.PlaySound(am.menuPull);
		coinEmitter.emit = false;

		iTween.MoveTo(buttons, iTween.Hash("y",0, "islocal", true, "time",.5f));		
		
		homeBtn.gameObject.SetActive(true);

		// When ads apply and every tutorial is done, the cat dialog offers the shop; otherwise a
		// finished player gets a random tip half the time.
		if(Stats.Analytics.ShowAds(ECBLocation.ERec_OnNormalAd))
		{
			if(TutorialManager.Instance().FinishAllTutorials())
			{
				dialogMgr.character.ShowCharacter();
				dialogMgr.db.ShowDialog();
				StartCoroutine(dialogMgr.db.SetDialog(Language.Get("RemoveAds","CatTalk"),Language.Get("SHOP","Menu"),
				                                   MenuSystem.Instance().gameObject,"ShowShopMenu"));
			}
		}
		else if(TutorialManager.Instance().FinishAllTutorials())
		{
			if(Random.value < .5f)
				dialogMgr.RandomResultTip();
		}

		UpdateLevelUpTimes();


		// Clearing first leaves the back key with one action: sliding back to base.
		InputManager.Instance().ClearBackFunction();
		InputManager.Instance().AddBackFunction(new CallableAction(SlideToGotobase));
	}

	public virtual void UpdateLevelUpTimes()
	{
		// Badge counts: the ship's available level-ups, and the sum over each weapon in the
		// current team, looked up in WeaponManager by the weapon value cast to an index.
		int shipLevelUpTimes = Database.Instance().GetCurShip().GetAvailableLevelUpTimes();
		shipUpgradeBtnNum.ShowWithNum(shipLevelUpTimes);
		
		int weaponLevelUpTimes = 0;
		for(int i=0; i<Database.Instance().GetCurTeam().weapons.Length; i++)
		{
			weaponLevelUpTimes += WeaponManager.Instance().weapons[(int)Database.Instance().GetCurTeam().weapons[i]].GetAvailableLevelUpTimes();
		}
		catUpgradeBtnNum.ShowWithNum(weaponLevelUpTimes);
	}

	public virtual void SlideToGotoUpgradeShip()
	{
		AudioManager am = AudioManager.Instance ();
		am.PlaySound (am.depart);
		// The string passed matches the GotoUpgradeShip method of this class.
		CameraFade.Instance().SlideTo(gameObject, "GotoUpgradeShip", 2);
		StartCoroutine(dialogMgr.character.HideCharacter());
		StartCoroutine(dialogMgr.db.HideDialog());
	}

	public virtual void SlideToGotoUpgradeCats()
	{
		StartCoroutine(dialogMgr.character.HideCharacter());
		StartCoroutine(dialogMgr.db.HideDialog());
		AudioManager am = AudioManager.Instance ();
		am.PlaySound (am.depart);
		CameraFade.Instance().SlideTo(gameObject, "GotoUpgradeCats", 2);
	}
	
	public virtual void SlideToGotobase()
	{
		StartCoroutine(dialogMgr.character.HideCharacter());
		StartCoroutine(dialogMgr.db.HideDialog());
		AudioManager am = AudioManager.Instance ();
		am.PlaySound (am.depart);
		CameraFade.Instance().SlideTo(gameObject, "GotoBase", 2);
	}

	public virtual void GotoUpgradeCats()
	{
		MenuSystem mgr = MenuSystem.Instance();
		// A new queue replaces any pending actions; PerformActions runs them in order, base first
		// and then the cat menu.
		mgr.actionList = new Queue<Boo.Lang.ICallable>();
		mgr.actionList.Enqueue(new CallableAction(gm.GotoBase));
		mgr.actionList.Enqueue(new CallableAction(mgr.readyMenu.SlideToCatMenu));
		
		StartCoroutine(mgr.PerformActions());
	}

	public virtual void GotoUpgradeShip()
	{
		MenuSystem mgr = MenuSystem.Instance();
		mgr.actionList = new Queue<Boo.Lang.ICallable>();
		mgr.actionList.Enqueue(new CallableAction(gm.GotoBase));
		StartCoroutine(mgr.PerformActions());
	}

	public virtual void GotoBase()
	{
		gm.GotoBase();
	}
	
	
	public virtual void Update () {
		
	}

	/// <summary>
	/// Gold subship bonus: 10% of the run's coins when exactly one gold subship is fitted, else 0.
	/// </summary>
	public virtual float GetSubshipBonus()
	{
		if(data.GetCurShip().GetSubShipNum(SubshipType.Gold) != 1)
			return 0f;

		return sm.GetTotalCoins() * SUBSHIP_GOLD_BONUS;
	}
	
	float SUBSHIP_GOLD_BONUS = .1f;

	public virtual void Main()
	{
		return;
	}
}
