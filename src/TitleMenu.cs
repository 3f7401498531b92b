/*
 * Title screen that caches manager singletons, shows the version and a language-specific logo, and
 * starts play through a camera fade. FadeToMainMenu asks CameraFade to call GotoReadyMenu by name.
 * That method then starts the tutorial or moves to the base menus. A toggle slides the leaderboard
 * and achievement buttons in and out with iTween.
 */
using UnityEngine;
using System;

[Serializable]
public class TitleMenu : GameMenu {

	public CustomButton optionBtn;
	public OptionPanel optionMenu;

	Database data;

	public CustomButton gameStartBtn;

	AudioManager am;
	WeaponManager wm;
    PlayerController player;

	public exSpriteFont tVersion;

	// logo
	public GameObject chineseLogo;
	public GameObject englishLogo;

	public CustomButton bLevel;

	/// <summary>
	/// True while the leaderboard and achievement buttons are slid out. ShowMenu and Start reset it
	/// to false.
	/// </summary>
	bool showed = false;
    public CustomButton googlePlayButton;
    public CustomButton leaderboardBtn;
    public CustomButton achievementBtn;

	/// <summary>
	/// Start and FadeToMainMenu read the cached managers, so Awake must run before them.
	/// </summary>
	public virtual void Awake () {
		am = AudioManager.Instance();
		data = Database.Instance();	
		wm = WeaponManager.Instance();
        player = PlayerController.Instance();

		tVersion.text = string.Format("ver. {0}", ConfigHelper.Instance().GetBundleVersion());
	}

	public virtual void UpdateLogo() {
		if (Language.CurrentLanguage() == LanguageCode.Chinese) {
			chineseLogo.SetActive(true);
			englishLogo.SetActive(false);
		}
		else {
			chineseLogo.SetActive(false);
			englishLogo.SetActive(true);
		}
	}

	public virtual void ChangedLanguage(LanguageCode _code) {
		UpdateLogo();
	}

	public virtual void Start () {
		optionBtn.releaseFunc = new CallableAction(optionMenu.ShowMenu);
		gameStartBtn.releaseFunc = new CallableAction(FadeToMainMenu);

		//open level when tutorial is finished
		if (Database.Instance().tutorials[0] == 1) {
			bLevel.gameObject.SetActive(false);
		}
		else {
			bLevel.gameObject.SetActive(true);
		}

		bLevel.releaseFunc = new CallableAction(ConfigHelper.Instance().CallRequestDialyLevel);

        am.bgm.volume = am.bgmVol;

		showed = false;

        googlePlayButton.releaseFunc = new CallableAction(TooglePanel);
        leaderboardBtn.releaseFunc = new CallableAction(ShowLeaderboard);
        achievementBtn.releaseFunc = new CallableAction(ShowAchievement);

	    googlePlayButton.gameObject.SetActive(true);
        leaderboardBtn.gameObject.SetActive(false);
        achievementBtn.gameObject.SetActive(false);

		// By ending with ShowMenu, Start resets the logo, back handler and slid-in button state.
		ShowMenu();
    }

    public virtual void FadeToMainMenu() {
		// The int overload of Random.Range excludes its upper bound, so any index from 0 to
		// Length-1 can be picked.
		am.PlayVoice(am.catAngry[UnityEngine.Random.Range(0, am.catAngry.Length)]);
        // The method is called by name after the 0.2 fade, so renaming GotoReadyMenu breaks this
        // call.
        CameraFade.Instance().FadeTo(this.gameObject, "GotoReadyMenu", 0.2f);
	}

    public override void ShowMenu() {
        base.ShowMenu();

        MenuSystem.Instance().infoMenu.HideMenu();

        InputManager.Instance().ClearBackFunction();
        // Clearing first leaves quitting the app as the only back action on the title screen.
        InputManager.Instance().AddBackFunction(new CallableAction(InputManager.Instance().QuitApp));

        UpdateLogo();

        showed = false;

        // Puts both buttons back at the hidden y of 100 and deactivates them, matching showed
        // being false.
        Vector3 leaderboardPos = leaderboardBtn.transform.localPosition;
        leaderboardPos.y = 100;
        leaderboardBtn.transform.localPosition = leaderboardPos;
        Vector3 achievementPos = achievementBtn.transform.localPosition;
        achievementPos.y = 100;
        achievementBtn.transform.localPosition = achievementPos;
        leaderboardBtn.gameObject.SetActive(false);
        achievementBtn.gameObject.SetActive(false);
    }

	public virtual void GotoReadyMenu() {

		if(data.tutorials[0]==1){
			HideMenu();
			GameManager.Instance().TutorialStart();
		}
		else {
			HideMenu();
			CameraController.Instance().MoveToMenu(Menu.Base);

			InputManager.Instance().ClearBackFunction();
			gameObject.SetActive(false);
			MenuSystem.Instance().infoMenu.ShowMenu();
			MenuSystem.Instance().readyMenu.ShowMenu();
		}

        // Runs on both the tutorial and the base path.
        Database.Instance().CheckUpdateBonus();
	}

    public virtual void ShowLeaderboard() {
        LeaderboardsManager.Instance().ShowLeaderboards();
    }

    public virtual void ShowAchievement() {
        AchievementsManager.Instance().ShowAchievements();
    }
	
	/// <summary>
	/// Showing activates both buttons first and then tweens them to y -80 and -260 over 0.1
	/// seconds. Hiding tweens both back to 100, and only the leaderboard tween calls
	/// AfterHideGooglePanel, which deactivates both.
	/// </summary>
	public virtual void TooglePanel() {
		if(showed){
			showed = false;
            iTween.MoveTo(leaderboardBtn.gameObject, iTween.Hash("y", 100, "islocal", true, "time", 0.1f, "oncomplete", "AfterHideGooglePanel", "oncompletetarget", gameObject));
            iTween.MoveTo(achievementBtn.gameObject, iTween.Hash("y", 100, "islocal", true, "time", 0.1f));
		}else {
            leaderboardBtn.gameObject.SetActive(true);
            achievementBtn.gameObject.SetActive(true);
			showed = true;
			iTween.MoveTo(leaderboardBtn.gameObject, iTween.Hash("y", -80, "islocal", true, "time", 0.1f));
			iTween.MoveTo(achievementBtn.gameObject, iTween.Hash("y", -260, "islocal", true, "time", 0.1f));
		}
	}

	public virtual void AfterHideGooglePanel() {
        leaderboardBtn.gameObject.SetActive(false);
		achievementBtn.gameObject.SetActive(false);
	}
}
