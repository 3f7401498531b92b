/*
 * Shows an upgrade panel for one cat: its current preview and description sit beside the
 * next-level preview, plus a button whose label, border and cost display depend on the weapon's
 * evolve flag and level-up cost. ShowMenu and ShowMenuWithCatBar open the panel, mute sound
 * effects and build the view through RefreshMenu. When the team bar is shown, tapping a slot
 * switches cats through SetCat. Pressing the button runs UpgradeCat, which ends in Upgrade: it
 * checks funds, spends them, levels the weapon, saves and refreshes. HideMenu restores the saved
 * effects volume and resumes or refreshes whichever other menu is still active.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CatUpgradeMenu : BasePanel{
	public  WeaponType weapon;
	public  CatDescription catDescription;
	public  CatDescription upgradeCatDescription;
	public  CustomButton upgradeBtn;
	public  CustomButton upgradeToMaxBtn;
	public  CountDownMenu countDownMenu;
	public  exSpriteFont textCoins;
	public  exSpriteFont textFree;
	public  exSpriteFont textUpgrade;
	public  exSpriteBorder bUpgrade;
	public  GameObject iconCoin;
	public  GameObject iconFish;
	public  GameObject catDetail;
	public  GameObject upgradeCatDetail;
	public  GameObject upgradeArrow;
	public  CatTeamBar catTeamBar;
	public  Transform catPosition;
	public  Transform upgradedCatPosition;
	public  CatsMenu catsMenu;
	public  ResultMenu resultMenu;
	/// <summary>
	/// Preview objects owned by this panel. RefreshMenu destroys and recreates both on every
	/// refresh, so repeated refreshes never pile them up under the anchors.
	/// </summary>
	private GameObject catPreview;
	private GameObject upgradedCatPreview;
	/// <summary>
	/// Effects volume captured when the panel opens and written back by HideMenu.
	/// </summary>
	private float sfxOrigVol;

	public override void Start (){
		base.Start();
		upgradeBtn.releaseFunc = new CallableAction(UpgradeCat);
	}

	public override void ShowMenu (){
		WeaponManager weaponManager = WeaponManager.Instance();
		// Nothing is drawn when no cat is set, because RefreshMenu indexes the weapon table with
		// the current type.
		if (weapon == WeaponType.None) return;
		base.ShowMenu();
		catTeamBar.gameObject.SetActive(false);
		RefreshMenu();
		TutorialManager.Instance().ShowMenu();
		sfxOrigVol = AudioManager.Instance().fxVol;
		// Effects stay muted for as long as the panel is open.
		AudioManager.Instance().fxVol = 0;
	}

	public virtual void ShowMenuWithCatBar (){
		if ((Database.Instance().GetCurTeam() == null)) return;
		// Opens on the first cat of the current team. This SetCat refresh still uses the bar's
		// previous visibility, so the later RefreshMenu is the one that lays out with the bar
		// shown.
		SetCat(Database.Instance().GetCurTeam().weapons[0]);
		base.ShowMenu();
		catTeamBar.gameObject.SetActive(true);
		catTeamBar.UpdateTeam(Database.Instance().GetCurTeam());
		// A tapped team slot passes its weapon type to CatSlotReleaseFunc, which refreshes the
		// panel for that cat.
		catTeamBar.SetReleaseFunction(new CompilerGenerated.fu(CatSlotReleaseFunc));
		RefreshMenu();
		TutorialManager.Instance().ShowMenu();
		sfxOrigVol = AudioManager.Instance().fxVol;
		AudioManager.Instance().fxVol = 0;
	}

	public override void HideMenu (){
		base.HideMenu();
		gameObject.SetActive(false);
		// CountDownMenu froze its countdown when it opened this panel, so the countdown resumes
		// only while that menu is still in the hierarchy.
		if (countDownMenu.gameObject.activeInHierarchy)
			PlayerController.Instance().ResumeCountDown();
		if (catsMenu.gameObject.activeInHierarchy)
			catsMenu.ShowDetailMenu();
		if (resultMenu.gameObject.activeInHierarchy)
			resultMenu.UpdateLevelUpTimes();
		AudioManager.Instance().fxVol = sfxOrigVol;
	}

	public virtual void SetCat ( WeaponType _weapon ){
		weapon = _weapon;
		RefreshMenu();
	}

	public virtual void UpgradeCat (){
		WeaponManager weaponManager = WeaponManager.Instance();
		// A cat already at the level cap does nothing here, and RefreshMenu hides the button at
		// that level too.
		if ((int)((weaponManager.weapons[(int)(weapon)].GetLevel() )) == (int)((weaponManager.catMaxLevel )))
			return;
		// The evolve flag chooses the route, and both routes end in Upgrade.
		if (weaponManager.weapons[(int)(weapon)].GetEvolve())
			EvolveCat();
		else
			ShowUpgrade();
	}

	public virtual void UpgradeCatToMax (){
	}

	private void ShowUpgrade (){
		Upgrade();
	}

	private void EvolveCat (){
		Upgrade();
	}

	private void RefreshMenu (){
		Database database = Database.Instance();
		WeaponManager weaponManager = WeaponManager.Instance();
		float positionOffset;
		// With the team bar hidden, the details and previews move up 80 units. For example, the
		// detail block sits at y -40 instead of -120.
		if (catTeamBar.gameObject.activeInHierarchy)
			positionOffset = 0;
		else
			positionOffset = 80;

		catDescription.SetCat(weapon);
		float _catDetailY = (-120) + positionOffset;
		Vector3 _catDetailPosition = catDetail.transform.localPosition;
		_catDetailPosition.y = _catDetailY;
		catDetail.transform.localPosition = _catDetailPosition;
		if (catPreview != null)
			Destroy(catPreview);
		catPreview = weaponManager.CreateWeaponPreview(weapon, (int)((weaponManager.weapons[(int)(weapon)].GetLevel() )));
		catPreview.transform.parent = catPosition;
		catPreview.transform.localPosition = new Vector3(0, positionOffset, 0f);
		catPreview.transform.localScale = new Vector3(1f, 1f, 1f);

		if (upgradedCatPreview != null)
			Destroy(upgradedCatPreview);
		// At the cap there is no next stage, so the upgraded preview, its details and the arrow
		// are hidden.
		if ((int)((weaponManager.weapons[(int)(weapon)].GetLevel() )) == (int)((weaponManager.catMaxLevel ))){
			upgradeCatDetail.SetActive(false);
			upgradeArrow.SetActive(false);
		}
		else{
			upgradeCatDetail.SetActive(true);
			upgradeArrow.SetActive(true);
			float _upgradeCatDetailY = (-120) + positionOffset;
			Vector3 _upgradeCatDetailPosition = upgradeCatDetail.transform.localPosition;
			_upgradeCatDetailPosition.y = _upgradeCatDetailY;
			upgradeCatDetail.transform.localPosition = _upgradeCatDetailPosition;
			// The right-hand side shows the description and a preview built at level + 1.
			upgradeCatDescription.SetCat(weapon, 0, true);
			upgradedCatPreview = weaponManager.CreateWeaponPreview(weapon, (int)((weaponManager.weapons[(int)(weapon)].GetLevel() + 1)));
			upgradedCatPreview.transform.parent = upgradedCatPosition;
			upgradedCatPreview.transform.localPosition = new Vector3(0, positionOffset, 0f);
			upgradedCatPreview.transform.localScale = new Vector3(1f, 1f, 1f);
		}

		if ((int)((weaponManager.weapons[(int)(weapon)].GetLevel() )) == (int)((weaponManager.catMaxLevel ))){
			upgradeBtn.SetEnabled(false);
			upgradeBtn.gameObject.SetActive(false);
		}
		else{
			// A fish-only cost shows the fish icon and amount. A coins-only cost shows the coin
			// icon and the amount with group separators, so 12500 shows as 12,500. The
			// zero-and-zero check runs last, so a free upgrade overrides both earlier branches and
			// shows the FREE label.
			if ((int)((weaponManager.weapons[(int)(weapon)].GetLevelupCost().coins )) == (int)((0 ))){
				iconCoin.SetActive(false);
				iconFish.SetActive(true);
				textFree.gameObject.SetActive(false);
				textCoins.gameObject.SetActive(true);
				textCoins.text = weaponManager.weapons[(int)(weapon)].GetLevelupCost().fish.ToString();
			}
			if ((int)((weaponManager.weapons[(int)(weapon)].GetLevelupCost().fish )) == (int)((0 ))){
				iconCoin.SetActive(true);
				iconFish.SetActive(false);
				textFree.gameObject.SetActive(false);
				textCoins.gameObject.SetActive(true);
				textCoins.text = weaponManager.weapons[(int)(weapon)].GetLevelupCost().coins.ToString("n0");
			}
			if ((int)((weaponManager.weapons[(int)(weapon)].GetLevelupCost().coins )) == (int)((0 )) && (int)((weaponManager.weapons[(int)(weapon)].GetLevelupCost().fish )) == (int)((0 ))){
				iconCoin.SetActive(false);
				iconFish.SetActive(false);
				textFree.gameObject.SetActive(true);
				textCoins.gameObject.SetActive(false);
				textFree.text = Language.Get("FREE", "Menu");
			}
			upgradeBtn.gameObject.SetActive(true);
			upgradeBtn.SetEnabled(true);
		}
		// At an evolve stage the button reads EVOLVE with a purple border; otherwise it reads
		// UPGRADE with an orange border. Commit applies the text and border changes.
		if (weaponManager.weapons[(int)(weapon)].GetEvolve()){
			textUpgrade.text = Language.Get("EVOLVE", "Menu");
			textUpgrade.outlineColor = new Color(87f/255f, 56f/255f, 90f/255f);
			textUpgrade.Commit();
			bUpgrade.SetBorder(database.purpleBorder.guiBorder, database.purpleBorder.atlas, database.purpleBorder.index);
			bUpgrade.Commit();
		}
		else{
			textUpgrade.text = Language.Get("UPGRADE", "Menu");
			textUpgrade.outlineColor = new Color(199f/255f, 147f/255f, 44f/255f);
			textUpgrade.Commit();
			bUpgrade.SetBorder(database.orangeBorder.guiBorder, database.orangeBorder.atlas, database.orangeBorder.index);
			bUpgrade.Commit();
		}
	}

	public virtual void Upgrade (){
		Database database = Database.Instance();
		WeaponManager weaponManager = WeaponManager.Instance();
		AudioManager audioManager = AudioManager.Instance();
		int _coins = weaponManager.weapons[(int)(weapon)].GetLevelupCost().coins;
		int _fish = weaponManager.weapons[(int)(weapon)].GetLevelupCost().fish;
		MessageManager messageManager = MessageManager.Instance();

		// Coins are checked before fish, so a player short on both sees only the coins message.
		// Its confirm button opens the coins panel.
		if((int)((database.player.GetCoins() )) < (int)((_coins ))){
			audioManager.PlaySound(audioManager.errorClip);
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient coins.", "Menu"), MenuSystem.Instance().infoMenu.coinsPanel.ShowMenu);
			MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
		}
		else if((int)((database.player.GetFish() )) < (int)((_fish ))){
			audioManager.PlaySound(audioManager.errorClip);
			// Here the confirm button opens the shop panel instead.
			MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient fish.", "Menu"), MenuSystem.Instance().shopPanel.ShowMenu);
			MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
		}
		else{
			// Both analytics calls record the level before it is raised.
			Stats.Analytics.LogEvent("UpgradeCat", "Cat", weaponManager.weapons[(int)(weapon)].type, "Level", weaponManager.weapons[(int)(weapon)].GetLevel());
			DataAnalytics.Instance().AddEvent(
				new Hash{
				{"Event","UpgradeCat"},
				{"Cat",weaponManager.weapons[(int)(weapon)].type.ToString()},
				{"Level",weaponManager.weapons[(int)(weapon)].GetLevel()}
			}
			);
				// Only positive costs are deducted, so a free upgrade spends nothing and logs no
				// spending event.
				if(_coins>0){
					database.AddCoins(-_coins);
					Stats.Analytics.LogEventCount("SpendCoins",_coins,"Item","UpgradeCat");
				}
				if(_fish>0){
					database.AddFish(-_fish);
					Stats.Analytics.LogEventCount("SpendFish",_fish,"Item","UpgradeCat");
				}
				weaponManager.weapons[(int)(weapon)].Levelup();
				// A separate sound plays when this level-up reaches the cap.
				if((int)((weaponManager.weapons[(int)(weapon)].GetLevel() )) == (int)((weaponManager.catMaxLevel )))
					audioManager.PlaySound(audioManager.upgradeMaxClip);
				else
					audioManager.PlaySound(audioManager.upgradeClip);
				// Saving comes after spending and levelling so that both persist together. The
				// tutorial advances only in its UpgradeCat stage, and the refresh then shows the
				// new level or hides the button at the cap.
				database.Save();
				if (TutorialManager.Instance().InTutorial(TutorialStage.UpgradeCat))
					TutorialManager.Instance().curTutorial.NextStage();
				RefreshMenu();
		}
	}

	public virtual void CatSlotReleaseFunc ( WeaponType _weapon ){
		SetCat(_weapon);
	}
}
