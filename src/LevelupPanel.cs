/*
 * Shows the level-up panel for a reached level: the level label, the fish and coin bonus from
 * Database.GetLevelBonus, and a list of what that level unlocks. CheckUnlock builds the unlock
 * text and also records the unlocks, flagging ships as newly obtained and writing StageState
 * entries. Hiding the panel resumes counting on resultMenu before the base hide runs.
 */
using UnityEngine;

[System.Serializable]
public class LevelupPanel : BasePanel {

	public exSpriteFont textFish, textCoins, textLevel;
	public ResultMenu resultMenu;
	public CustomButton shareBtn;
	public exSpriteFont textMsg;
	public GameObject facebookIcon, weChatIcon;

	public Animator anim;

	override public void Start() {
		base.Start();

		shareBtn.releaseFunc = new CallableAction(MenuSystem.Instance().sharePanel.ShowMenu);
	}

	public virtual void ShowBonus(int _level) {
		gameObject.SetActive(true);

		string url = PlayerPrefs.GetString( "app_url", "0" );
		if( url == "0" ) shareBtn.gameObject.SetActive( false );
		else shareBtn.gameObject.SetActive( true );

		facebookIcon.SetActive(false);
		weChatIcon.SetActive(false);

		shareBtn.gameObject.SetActive(false);
		textMsg.text = string.Empty;

		if( bgFade != null ) bgFade.Hide();
		bgFade = cc.ShowFade( transform.position.z+5 );
			
		am.PlaySound( am.menuPull );
		InputManager.Instance().AddBackFunction( new CallableAction(HideMenu) );

		LevelBonus lv = Database.Instance().GetLevelBonus( _level );

		textLevel.text = string.Format("LV.{0}", _level);
		textFish.text = string.Format("+{0}", lv.fish);
		// n0 adds group separators; for example, 12000 coins shows as +12,000 in a culture that
		// uses commas.
		textCoins.text = string.Format("+{0:n0}", lv.coins);
		
		string title = Language.Get("ShareLevelup_title", "Share");
		string desc = string.Format(Language.Get("ShareLevelup_description", "Share"), _level, PlayerPrefs.GetString("app_url"));

		CheckUnlock( _level );
		// The back button is centred at x 0 while share is hidden and moved to x 213 when share is
		// shown.
		if( !shareBtn.gameObject.activeInHierarchy ) backBtn.transform.localPosition = new Vector3(0, backBtn.transform.localPosition.y, backBtn.transform.localPosition.z);
		else backBtn.transform.localPosition = new Vector3(213, backBtn.transform.localPosition.y, backBtn.transform.localPosition.z);


		anim.Play("LevelUp", 0, 0);
	}

	public override void HideMenu() {
		resultMenu.ContinueCounting();
		base.HideMenu();
	}

	public virtual void CheckUnlock(int _level) {
		string msg = string.Empty;
		Database data = Database.Instance();
		EnemyManager em = EnemyManager.Instance();
		
		//Ship
		for( int i=0; i<data.ships.Length; i++ ) {
			// Each ship and stage whose requireLevel equals the new level adds one localized line.
			// Ships are flagged newGet, and stage i is stored as StageState plus i set to 1; for
			// example, i = 2 writes StageState2.
			if( data.ships[i].requireLevel == _level ) {
				msg += string.Format( Language.Get("unlock_ship", "Menu")+"\n", Language.Get(data.ships[i].name, "Ships") );
				data.ships[i].newGet = true;
			}
		}

		//Level
		for( int i=0; i<em.levels.Length; i++ ) {
			if( em.levels[i].requireLevel == _level ) {
				msg += string.Format( Language.Get("unlock_level", "Menu")+"\n", Language.Get(string.Format("Level{0}_Name", i), "Level") );
				PlayerPrefs.SetInt( "StageState"+i, 1 );
			}
		}
		
		// Only exactly level 3 adds the subship line; ReadyPanel shows the subship icon from that
		// level on.
		int LOCK_SUBSHIP_BY_LEVEL = 3;
		if ( _level == LOCK_SUBSHIP_BY_LEVEL ) {
			msg += Language.Get( "unlock_subship", "Menu" ) + "\n";
		}

		textMsg.text = msg;
	}

}
