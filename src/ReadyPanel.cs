/*
 * Runs the ready screen shown before a stage. ShowMenu slides the panel in and loads the mission
 * for the current stage. It then builds a ship table and a cat table and hands both to
 * GameManager, taking them from the level's JSON when the level supplies them and otherwise from
 * the player's current ship and team. A cat list supplied by the level also locks the team bar.
 * The play button runs GoToGame, which refuses to start with too few cats and otherwise sets up
 * the level and team and slides to play.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ReadyPanel : BasePanel {

	public CatTeamBar catTeamBar;
	public CatSelectBar catSelectBar;
	public ShipSkillSelectSlot skillSlot;

	public GameObject missionBoard;
	public MapPanel mapPanel;
	public CustomButton playBtn;
	public CustomButton mapBtn;

	public exSpriteFont textMission;
	public exSpriteFont textReward;
	public GameObject missionIcon;
	
	public MissionBoard missionInfo;

	public Level curLevel;
	public UISubshipIcon subshipIcon;

	override public void Start() {
		base.Start();

		// Pulls the mission board slightly forward in z; ShowMenu repeats this each time the panel
		// opens.
		float z = -0.01f;
		Vector3 tmpPos = missionBoard.transform.localPosition;
		tmpPos.z = z;
		missionBoard.transform.localPosition = tmpPos;

		playBtn.releaseFunc = new CallableAction(GoToGame);
		mapBtn.releaseFunc = new CallableAction(mapPanel.ShowMenu);

		// After the cat picker closes, the subship icon is redrawn for the current ship.
		catSelectBar.afterHideFunc = new CallableAction(() => {
			subshipIcon.ShowSubship(Database.Instance().GetCurShip());
			Debug.Log("a");
		});
	}

	override public void ShowMenu() {
		gameObject.SetActive(true);
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic));
		
		if( bgFade != null ) bgFade.Hide();
		bgFade = cc.ShowFade( transform.position.z+5 );
		
		am.PlaySound( am.menuPull );

		EnemyManager em = EnemyManager.Instance();
		Database data = Database.Instance();
		WeaponManager w = WeaponManager.Instance();
		
		curLevel = em.levels[ Database.Instance().GetCurStageIndex() ];
		MissionManager.Instance().LoadMission( curLevel );

		string shipInfo = curLevel.GetShipInfo();
		string catInfo = curLevel.GetCatInfo();
		Hashtable shipHash = null, catHash = null;
		
		ShipData s;
		CatTeam team;
		int i = 0;
		//LEVEL CONFIG
		if( shipInfo != string.Empty ) {
			shipHash = (Hashtable)UniParseJSON.JSONHelper.JsonDecode(shipInfo);
		} else {
			int curShip = data.player.curShip;
			shipHash = new Hashtable();
			shipHash.Add( curShip.ToString(), data.GetCurShip().GetLevel() );
		}
		// The ship table maps ship id strings to levels; without level JSON it holds only the
		// player's current ship and its level.
		GameManager.Instance().SetupShipConfig( shipHash );

		if ( catInfo != string.Empty ) {
			catHash = (Hashtable)UniParseJSON.JSONHelper.JsonDecode(catInfo);
			// Read after SetupShipConfig so it reflects the ship just configured.
			s = data.GetShipByID( GameManager.Instance().GetCurShipID() );
			
			team = new CatTeam();
			// The array has a place for each of the ship's cat slots (or each JSON entry, if more),
			// and the loop after the listed cats pads the rest with None. Each key must be a
			// WeaponType name or Enum.Parse throws.
			team.weapons = new WeaponType[ Mathf.Max(catHash.Count, s.slots) ];
			i = 0;
			foreach( DictionaryEntry de in catHash ) {
				team.weapons[i++] = (WeaponType)System.Enum.Parse(typeof(WeaponType), (string)de.Key);
			}
			
			for( ; i<team.weapons.Length; i++ ) team.weapons[i] = WeaponType.None;
			catTeamBar.SetLock(true);
		} else {
			// For the player's own team the bar stays editable, and the table maps each non-None
			// weapon name to its level, looked up in WeaponManager by the enum value. A type
			// listed twice would make Hashtable.Add throw.
			catHash = new Hashtable();
			team = Database.Instance().GetCurTeam();

			catTeamBar.SetLock(false);
			i = 0;
			for( ; i<team.weapons.Length; i++ ) if( team.weapons[i] != WeaponType.None ) catHash.Add( team.weapons[i].ToString(), w.weapons[ (int)team.weapons[i] ].GetLevel() );
		}
		GameManager.Instance().SetupCatConfig( catHash );

		catTeamBar.UpdateTeam( team );

		skillSlot.UpdateSlot();

		if( TutorialManager.Instance().CheckTutorialSelectNewCat() ) {
		}

		if( TutorialManager.Instance().InTutorial( TutorialStage.Departure ) ) {
			TutorialManager.Instance().curTutorial.NextStage();
		}

		InputManager.Instance().AddBackFunction( new CallableAction(HideMenu) );
		UpdateMissionText();
		
		float z = -0.01f;
		Vector3 tmpPos = missionBoard.transform.localPosition;
		tmpPos.z = z;
		missionBoard.transform.localPosition = tmpPos;

		// The subship icon appears from player level 3, the level at which LevelupPanel announces
		// the subship unlock.
		if( Database.Instance().GetPlayerLevel() < 3 ) {
			subshipIcon.gameObject.SetActive(false);
		} else {
			subshipIcon.gameObject.SetActive(true);
			subshipIcon.ShowSubship( Database.Instance().GetCurShip() );
		}
	}

	virtual public void UpdateMissionText() {
		textMission.text = MissionManager.Instance().GetCurMissionDescription();
		// The reward reads as a plus sign, the mission's exp and then the localized EXP word, for
		// example +50 EXP.
		textReward.text = string.Format("+{0} {1}", MissionManager.Instance().GetCurMission().exp, Language.Get("EXP", "Menu"));
		if( missionIcon != null )  Destroy(missionIcon);
		GameObject icon = MissionManager.Instance().GetCurMissionIcon();
		if( icon != null ) {
			missionIcon = (GameObject)Instantiate( icon );
			missionIcon.transform.localScale = new Vector3(1.3f, 1.3f, 1);
			missionIcon.transform.parent = textMission.transform.parent;
			missionIcon.transform.localPosition = new Vector3(-378, 83, -0.01f);
		} 
	}

	override public void HideMenu() {
			// Slides up to local y 1200 and calls Hide when the tween completes, so the panel
			// stays active while it moves.
			iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", 1200, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "Hide"));
		
		am.PlaySound( am.menuPush );

		if( bgFade != null ) bgFade.Hide();
		
		InputManager.Instance().RemoveBackFunction( new CallableAction(HideMenu) );
	}

	virtual public void Hide() {
		gameObject.SetActive(false);
	}

	virtual public void HideImmediately() {
		// Jumps straight to y 1200, where the hide tween ends, so the next ShowMenu slides in from
		// the same place.
		int yy = 1200;
		Vector3 tempPos;
		float tempY;
		
		tempPos = transform.localPosition;
		tempY = yy;
		
		tempPos.y = tempY;
		transform.localPosition = tempPos;

		if( bgFade != null ) bgFade.Hide();
		gameObject.SetActive(false);
		InputManager.Instance().RemoveBackFunction( new CallableAction(HideMenu) );
	}

	void GoToGame() {
		AudioManager am = AudioManager.Instance();
		WeaponManager w = WeaponManager.Instance();
		MessageManager msg = MessageManager.Instance();
		Database data = Database.Instance();
		
		int cats = w.GetCatCount();
		
		// Blocks play when fewer cats are owned than the current ship holds, for example 2 against
		// 3. The message offers the slot menu, and the method returns without any setup.
		if( cats < data.GetCurShip().cats ) {
			am.PlaySound(am.errorClip);
			msg.AddMessage(Language.Get("Message", "Menu"), Language.Get("NotEnoughCat", "Tip"), MenuSystem.Instance().catsMenu.SlideToSlotMenu);
			msg.SetYNDisplay(Language.Get("GotoSlot", "Menu"), Language.Get("I SEE", "Menu"));
			
			return;
		}

		curLevel = EnemyManager.Instance().levels[Database.Instance().GetCurStageIndex()];
		EnemyManager.Instance().SetupCurLevel(curLevel);
		
		// The team comes from the bar, which holds whichever team ShowMenu displayed.
		GameManager.Instance().SetupTeam( catTeamBar.catTeam );
		
		GameManager.Instance().SlideToPlay();
	}
}
