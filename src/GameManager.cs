/*
 * Drives a play session from the base screen into a run and back. SlideToPlay checks the chosen
 * cat team and stamina, then WaitStart and a camera slide lead to GameStarting and GameStart,
 * which reset and start the player, weapon, input, score and enemy managers and the mission
 * tracking. Pausing sets Time.timeScale to 0 and pushes GameResume onto InputManager's back-action
 * list, so the next Escape resumes. GameOver and DailyLevelFinish end a run, and GotoBase restores
 * the menus, music and manager state. Ship and cat settings live in two Hashtables keyed by ship
 * id string and by WeaponType name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameManager : MonoBehaviour {
	[System.NonSerialized]
	static GameManager instance; 
	
	public ResultMenu resultMenu;
	public DailyLevelResultMenu dailyLevelResultMenu;
	public PauseMenu pauseMenu;
	public CustomButton puaseBtn;
	
	private Database data;
	private CameraController cc;
	private PlayerController player;
	private InputManager im;
	private EnemyManager em;
	private ScoreManager sm;
	private WeaponManager wm;
	private AudioManager am;
	private TutorialManager tm;
	
	public AudioSource bgm;
	public AudioClip gameBGM;
	public AudioClip menuBGM;
	public AudioClip bossBGM;
	
	public GameObject countDownMenu;
	public BGFade bgFade;
	public MissionPanel missionResultMenu;
	
	/// <summary>
	/// Maps a WeaponType name to a boxed int cat level; HasCat, GetCatLevel and SlideToPlay all key
	/// it by the weapon's ToString().
	/// </summary>
	public Hashtable catConfig;
	/// <summary>
	/// Maps a ship id string to a boxed int level; the ship getters below read whichever entry
	/// enumeration yields first.
	/// </summary>
	public Hashtable shipConfig;
	
	public StaminaDisplay staminaDisplay;
	
	private CatTeam catTeam;
	
	public static GameManager Instance(){
		//(typeof(GameManager)) -> System.Type变量

		if(instance == null) instance = FindObjectOfType(typeof(GameManager)) as GameManager; 	 
		
		return instance; 
	}

	public virtual void SetupShipConfig(Hashtable _shipHash){
		shipConfig = _shipHash;
	}
	public virtual void SetupCatConfig(Hashtable _catHash){
		catConfig = _catHash;
	}
	public virtual bool HasCat(WeaponType _weapon){
		return catConfig.ContainsKey(_weapon.ToString());
	}
	public virtual int GetCatLevel(WeaponType _weapon){
		// Unboxes the stored int; a missing key yields null, and unboxing null throws
		// NullReferenceException.
		return (int)catConfig[_weapon.ToString()];
	}
	public virtual int GetCurShipID(){

		// Returns the key of the first entry the enumeration yields, parsed as int; with the table
		// set in TutorialStart that is 100000, and an empty table gives 0.
		foreach(DictionaryEntry _item in shipConfig){
			return int.Parse( (string)_item.Key );
		}
		return 0;
	}
	public virtual DictionaryEntry GetCurShip(){

		foreach(DictionaryEntry _item in shipConfig){
			return _item;
		}
		// An empty table gives a default entry whose Value is null, which GetCurShipLevel's cast
		// cannot unbox.
		return new DictionaryEntry();
	}
	public virtual int GetCurShipLevel(){
		return (int)GetCurShip().Value;
	}
	
	public virtual CatTeam GetCatTeam(){
		return catTeam;
	}
	
	/// <summary>
	/// Caches the other managers' singletons, so every method below relies on Awake having run
	/// first.
	/// </summary>
	public virtual void Awake(){
		data = Database.Instance();
		cc = CameraController.Instance();
		player = PlayerController.Instance();
		im = InputManager.Instance();
		em = EnemyManager.Instance();
		sm = ScoreManager.Instance();
		wm = WeaponManager.Instance();
		am = AudioManager.Instance();
		tm = TutorialManager.Instance();
	}

	/// <summary>
	/// Sets up a fixed run: ship 100000 at level 1, MachineGun and RepairRobot at level 1, and
	/// level index 3. Unlike GameStart, it hides the pause button, registers no back action, and
	/// skips sm.onStartGame and the MissionManager calls.
	/// </summary>
	public virtual void TutorialStart(){
			
		SetupShipConfig(new Hashtable(){
			{"100000",1},
		});

		SetupCatConfig(new Hashtable(){
			{WeaponType.MachineGun.ToString(),1},
			{WeaponType.RepairRobot.ToString(),1},
		});
		
		CatTeam _team = new CatTeam();
		_team.weapons = new WeaponType[]{
			WeaponType.MachineGun,
			WeaponType.RepairRobot
		};

		// Equips the team directly instead of going through SlideToPlay, so no stamina is spent
		// and no use counts change.
		wm.equipedWeapons.Clear();
		for(int i = 0; i<_team.weapons.Length; i++){
			wm.equipedWeapons.Add(_team.weapons[i]);
		}
		
		em.SetupCurLevel(em.levels[3]);
		
		im.ClearBackFunction();
		
		HidePauseButton();


		am.PlaySound(am.depart2);
		
		cc.MoveToMenu(Menu.Game);
		
		cc.ResetLayers();
		
		cc.FollowPlayer();
		
		MenuSystem.Instance().inGameMenu.SetActive(true);
		MenuSystem.Instance().infoMenu.HideMenu();
		MenuSystem.Instance().titleMenu.HideMenu();
		MenuSystem.Instance().readyMenu.HideMenu();
		
		player.GameStart();
		im.GameStart();
		wm.GameStart();
		sm.Reset();
		em.Reset();
		em.GameStart();
		

		tm.TutorialStart();
		
		// Background and day time come from the level chosen above by SetupCurLevel.
		cc.SetBackground(em.GetCurLevel().background);
		cc.SetDayTime(em.GetCurLevel().dayTime);
		
		Stats.Analytics.LogEvent("PlayTutorial");
	}

	public virtual void GameStart(){

		am.PlaySound(am.depart2);
		
		MenuSystem.Instance().inGameMenu.SetActive(true);
		MenuSystem.Instance().infoMenu.HideMenu();
		MenuSystem.Instance().titleMenu.HideMenu();
		MenuSystem.Instance().readyMenu.HideMenu();
		
		cc.MoveToMenu(Menu.Game);
		
		cc.ResetLayers();
		
		cc.FollowPlayer();
		
		player.GameStart();
		wm.GameStart();
		im.GameStart();
		sm.Reset();
		em.Reset();
		sm.onStartGame();
		em.GameStart();
		
		cc.SetBackground(em.GetCurLevel().background);
		cc.SetDayTime(em.GetCurLevel().dayTime);
		
		// Clears leftover back functions before adding GamePause, so Escape during play pauses
		// instead of running a stale menu action.
		im.ClearBackFunction();
		
		ShowPauseButton();
		im.AddBackFunction(new CallableAction(GamePause));

		// Mission tracking starts only after the managers are reset, then reports ship and cat
		// state for this run.
		MissionManager.Instance().OnGameStart();
		MissionManager.Instance().ReportShipLevel();
		MissionManager.Instance().ReportNewCat();
		MissionManager.Instance().ReportCatsLevel();
		MissionManager.Instance().InitEnemyRun();
		MissionManager.Instance().InitNoFireCanon();
		MissionManager.Instance().InitNoCatDie();
	}

	public virtual void Start(){
		// The on-screen pause button and Escape, through the back action GameStart adds, both lead
		// to GamePause.
		puaseBtn.releaseFunc = new CallableAction(GamePause);
	}
	public virtual void OnApplicationPause(bool pauseStatus){
		if(pauseStatus == true){
			// Pauses on app backgrounding only when the pause button is showing, which excludes
			// the tutorial, since TutorialStart hides it.
			if(puaseBtn.gameObject.activeInHierarchy){
				GamePause();	
			}
			
		}
	}

	public virtual void GoBackPause(){
		
		pauseMenu.ShowMenu();
		
	}
	public virtual void ShowPauseButton(){
		puaseBtn.gameObject.SetActive(true);
	}
	public virtual void HidePauseButton(){
		puaseBtn.gameObject.SetActive(false);	
	}


	public virtual void SlideToRestart(){
		am.PlaySound(am.depart);
		// Hands this object and the string "Restart" to CameraFade; the string matches the Restart
		// method below.
		CameraFade.Instance().SlideTo(gameObject,"Restart");
	}
	// After the slide from the result: back to the base, then off again with the same level, ship and team.
	public virtual void Restart(){
		// The ship id is read before GotoBase and written back after it, so SlideToPlay sees the
		// same ship.
		int _ship = data.player.curShip;
		GotoBase();
		data.player.curShip = _ship;
		SlideToPlay();
	}
	public virtual void SlideToGotobase(){
		am.PlaySound(am.depart);
		CameraFade.Instance().SlideTo(gameObject,"GotoBase");
	}

	public virtual void ClearScene(){
		
		// Removes only objects tagged Enemy.
		GameObject[] _enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for(int i = 0; i<_enemies.Length; i++){
			Destroy(_enemies[i]);
		}
		
	}	
	
	public virtual void GotoBase(){

		wm.catsMoodOn = true;
		CameraController.Instance().StopShakeCamera();
		Stats.Analytics.HideAdBanner();

		resultMenu.screenShotPanel.DestroyTexture();
		
		cc.MoveToMenu(Menu.Base);
		MenuSystem.Instance().infoMenu.ShowMenu();
		MenuSystem.Instance().readyMenu.ShowMenu();
		MenuSystem.Instance().inGameMenu.SetActive(false);

		am.PlaySound(am.depart2);
		
		wm.GameOver();
		cc.Reset();
		player.Reset();
		
		// Forces normal speed so a run left paused by GamePause, at timeScale 0, does not carry
		// that into the menus.
		Time.timeScale = 1;

		pauseMenu.HideMenu();

		// Drops the GameResume entry that GamePause pushed, if one is there.
		im.RemoveBackFunction(new CallableAction(GameResume));

		resultMenu.gameObject.SetActive(false);
		dailyLevelResultMenu.gameObject.SetActive(false);
		countDownMenu.SetActive(false);
		
		Resources.UnloadUnusedAssets();
		cc.ResetLayers();
		em.Reset();
		
		em.alive = false;
		// Switches the looping music back to the menu clip for the base screen.
		bgm.clip = menuBGM;
		bgm.Play();
		
		sm.onGameOver();
		MissionManager.Instance().onGameEnd();
		
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Logs a GameOver event with ship, coin, distance, continue and difficulty data, removes the
	/// pause back action, closes score and missions, then shows the mission result or slides to the
	/// base.
	/// </summary>
	public virtual void GameOver(){

		cc.Reset();
		Time.timeScale = 1;

		Dictionary<string,object> _analyticsParam = new Dictionary<string, object>();

		// The ship is looked up from the first shipConfig entry through GetCurShipID.
		var _shipData = data.GetShipByID(GetCurShipID());
		
		_analyticsParam.Add("ShipName",_shipData.name);
		_analyticsParam.Add("ShipLevel",_shipData.level.ToString());
		
		// Coins and distance are passed through GetDataRange with 100 before logging, not as raw
		// values.
		_analyticsParam.Add("Coin",Stats.Analytics.GetDataRange(sm.GetTotalCoins(), 100));
		_analyticsParam.Add("Distance",Stats.Analytics.GetDataRange(sm.GetDistance(), 100));
		_analyticsParam.Add("Continue",player.continueCount.ToString());
		_analyticsParam.Add("Difficulty",em.difficulty.ToString());
		
		Stats.Analytics.LogEvent("GameOver",_analyticsParam);

		InputManager.Instance().RemoveBackFunction(new CallableAction(GamePause));

		ScoreManager.Instance().onGameOver();
		MissionManager.Instance().onGameEnd();

		// Endless runs show the mission result screen as a coroutine; any other mode goes straight
		// to the base slide.
		if(em.GetCurLevel().mode == GameMode.Endless){
			StartCoroutine(missionResultMenu.ShowResultMissionMenu());
		}else{
			SlideToGotobase();
		}
	}
	
	/// <summary>
	/// Ends a daily level; unlike GameOver it logs no analytics and makes no MissionManager call,
	/// and the result coroutine starts first.
	/// </summary>
	public virtual void DailyLevelFinish(){
		StartCoroutine(dailyLevelResultMenu.ShowResult());
		cc.Reset();
		Time.timeScale = 1;

		InputManager.Instance().RemoveBackFunction(new CallableAction(GamePause));

		ScoreManager.Instance().onGameOver();

	}

	public virtual void GamePause(){
		pauseMenu.ShowMenu();
		// timeScale 0 freezes time-scaled updates and WaitForSeconds while the pause menu is open.
		Time.timeScale = 0;
		
		CameraController.Instance().StopShakeCamera();

		// Added last, so the next Escape press calls GameResume, which removes it again.
		im.AddBackFunction(new CallableAction(GameResume));
	}
	
	public virtual void GameResume(){

		pauseMenu.HideMenu();
		// Restores the enemy manager's time scale rather than 1, so the level's current speed
		// resumes.
		Time.timeScale = EnemyManager.Instance().GetTimeScale();

		im.RemoveBackFunction(new CallableAction(GameResume));
	}

	public virtual void SetupTeam(CatTeam _team){
		catTeam = _team;
	}
	
	public virtual void SlideToPlay(){
		
		// _config is the same Hashtable object as catConfig, so additions below change catConfig
		// itself.
		Hashtable _config = Instance().catConfig;
		Database _data = Database.Instance();
		
		WeaponManager _wm = WeaponManager.Instance();
		
		ShipData _shipData = _data.GetShipByID(GetCurShipID());
		
		CatTeam _team = catTeam;

		// Records each team cat not yet in catConfig with the weapon's current level; None slots
		// are skipped here and rejected in the next loop.
		for(int i = 0; i<_team.weapons.Length; i++){
			if(!_config.ContainsKey(_team.weapons[i].ToString()) && _team.weapons[i] != WeaponType.None){
				_config.Add(_team.weapons[i].ToString(), _wm.weapons[(int)_team.weapons[i]].GetLevel());
			}
		}
		_data.Save();
		
		
		// If a None slot is found partway through, the loop returns early. By then the earlier
		// cats are already equipped, but use counts and stamina are not spent.
		_wm.equipedWeapons.Clear();
		for(int i = 0; i<_team.weapons.Length; i++){

			if(_team.weapons[i]==WeaponType.None){
				am.PlaySound(am.errorClip);
				MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),Language.Get("AssignCatTip","Tip"));
				return;
			}

			_wm.equipedWeapons.Add(_team.weapons[i]);

			// Clears the newGet flag once a cat is taken on a run.
			if(_wm.weapons[(int)_team.weapons[i]].newGet == 1){
				_wm.weapons[(int)_team.weapons[i]].newGet = 0;
			}
		}

		// Stamina is deducted, and the ship and cat use counts go up, only after the team has been
		// validated. On a shortage, the message's yes action opens the stamina panel.
		if(StaminaManager.Instance().StaminaCheck()){

			staminaDisplay.Display();
			StaminaManager.Instance().DecreaseStamina();
			_shipData.AddUseTimes();
			foreach(WeaponType _w in _wm.equipedWeapons) _wm.weapons[(int)_w].AddUseTimes();
		}else{

			MessageManager.Instance().AddMessage(Language.Get("Message","Menu"), Language.Get("Not enough Stamina !","Menu"),new CallableAction(MenuSystem.Instance().infoMenu.staminaPanel.ShowMenu));
			MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW","Menu"),Language.Get("I SEE","Menu"));
			
			return;
		}

		Stats.Analytics.LogEvent("Departure");

		// If the tutorial is at its Departure stage, departing saves and finishes that stage.
		if(TutorialManager.Instance().InTutorial(TutorialStage.Departure)){
			TutorialManager.Instance().curTutorial.SaveFinish();
			TutorialManager.Instance().curTutorial.FinishTutorial();
		}

		// The block is lifted by RemoveBlock in GameStarting, after WaitStart's one-second delay
		// and slide.
		CameraController.Instance().Block();

		StartCoroutine(WaitStart());
		
		// Sets the mission board's local z to -150.1 while keeping its x and y.
		float _readyPanelZDistance = -150.1f;
		Vector3 _missionPanelPos = MenuSystem.Instance().readyMenu.readyPanel.missionBoard.transform.localPosition;
		_missionPanelPos.z = _readyPanelZDistance;
		MenuSystem.Instance().readyMenu.readyPanel.missionBoard.transform.localPosition = _missionPanelPos;
	}

	/// <summary>
	/// Builds an iapcookies product worth 5 cookies at price "1", with the id table JSON-encoded
	/// into its productid field, then calls RequestDeal on it.
	/// </summary>
	public virtual void RequestStamina(){
		

		ShopIAPItem _product = new ShopIAPItem();

		Hashtable _idTable = new Hashtable(){
			{"cm","CM_PAYCODE"},
			{"unicom","UNICOM_PAYCODE"},
			{"telcom","TELCOM_PAYCODE"},
			{"telcomAlter","TELCOM_ALTER_PAYCODE"}
		};
		string _idJson = UniParseJSON.JSONHelper.JsonEncode(_idTable);

		_product.SetProduct(new Hashtable(){
			{"type","iapcookies"},
			{"cookies",5},
			{"productname","立即补满"},
			{"price","1"},
			{"productid",_idJson},
		});


		_product.RequestDeal();
	}

	/// <summary>
	/// Waits one second of scaled time, plays the depart sound, then slides the camera, handing
	/// CameraFade the string "GameStarting", which matches the method below, with 2f.
	/// </summary>
	public virtual IEnumerator WaitStart(){
		yield return new WaitForSeconds(1);
		am.PlaySound(am.depart);
		CameraFade.Instance().SlideTo(gameObject,"GameStarting", 2f);

	}
	
	/// <summary>
	/// Lifts the camera block set in SlideToPlay, starts the run, and hides the ready and level
	/// panels at once rather than animated.
	/// </summary>
	public virtual void GameStarting(){
		
		CameraController.Instance().RemoveBlock();

		Instance().GameStart();
		MenuSystem.Instance().readyMenu.readyPanel.HideImmediately();
		MenuSystem.Instance().levelPanel.HideImmediately();
	}
}
