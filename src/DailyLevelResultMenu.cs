/*
 * Runs the result screen shown after a daily level. ShowResult snapshots the player's fish and
 * coins, waits for the mission board's count to finish, and saves scores. It then animates each
 * label from the snapshot up to the new balance through AddFish and AddCoins, and finally slides
 * the buttons in. totalFish and totalCoins hold the snapshot and end equal to the shown balance.
 * Update rewrites the remaining text every frame.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class DailyLevelResultMenu : MonoBehaviour {

	public exSpriteFont tFish, tCoins;
	public CustomButton bOK;
	public CustomButton bBuy;
	public MissionBoard missionBoard;
	
	public exSpriteFont tRemains;

	private int totalFish, totalCoins;

	private GameObject rewardPreview;

	public GameObject buttons;
	
	public virtual void Start() {
		bOK.releaseFunc = new CallableAction(GameManager.Instance().SlideToGotobase);
		bBuy.releaseFunc = new CallableAction(MenuSystem.Instance().levelPanel.PurchaseReward);
	}

	public virtual void Update() {
		MenuSystem ms = MenuSystem.Instance();
		tRemains.text = ms.levelPanel.GetRemainsText();
	}

	public virtual IEnumerator ShowResult() {
		ScoreManager sm = ScoreManager.Instance();
		
		// Back is cleared for the whole count and is registered again only at the end, so it
		// cannot leave the screen mid-animation.
		InputManager.Instance().ClearBackFunction();
		
		// Destroys the preview from an earlier showing so repeated results do not stack copies
		// under the Buy button.
		if( rewardPreview != null ) Destroy( rewardPreview );
		
		int yy = -400;
		Vector3 tempPos;
		float tempY;
		
		tempPos = buttons.transform.position;
		tempY = yy;
		
		tempPos.y = tempY;
		buttons.transform.position = tempPos;
		
		GameObject rewardObj = MenuSystem.Instance().levelPanel.GetRewardPreview();
		if( rewardObj != null ) {
			rewardPreview = (GameObject)Instantiate(rewardObj);
			rewardPreview.transform.parent = bBuy.transform;
			rewardPreview.transform.localPosition = new Vector3(-200, 16, -5);

			// Sets x to 1.6 and then copies x into y, giving a 1.6 by 1.6 preview with z left
			// unchanged.
			float sc = 1.6f;
			Vector3 tmpScale = rewardPreview.transform.localScale;
			tmpScale.x = sc;
			rewardPreview.transform.localScale = tmpScale;
			tmpScale = rewardPreview.transform.localScale;
			tmpScale.y = tmpScale.x;
			rewardPreview.transform.localScale = tmpScale;
		}
		
		gameObject.SetActive(true);
		Database data = Database.Instance();
		
		totalFish = data.player.GetFish();
		totalCoins = data.player.GetCoins();
		
		tCoins.text = data.player.GetCoins().ToString("n0");
		tFish.text = data.player.GetFish().ToString();

		missionBoard.UpdateMissionText();
		StartCoroutine( missionBoard.CountResult() );

		while( !missionBoard.finished ) yield return null;

		sm.Save();

		// The gain is the current balance minus the snapshot taken before CountResult ran; for
		// example, 1500 coins now against 1200 before gives coinsAdd 300.
		int fishAdd = ( data.player.GetFish() - totalFish );
		int coinsAdd = ( data.player.GetCoins() - totalCoins );

		// Fish counts first and is awaited. Coins start afterwards but are not awaited, so the
		// buttons slide in while coins are still counting.
		yield return StartCoroutine( AddFish( fishAdd ) );
		StartCoroutine( AddCoins( coinsAdd ) );

		iTween.MoveTo(buttons, iTween.Hash("y", 0, "islocal", true, "time", 0.5f));

		if( Stats.Analytics.ShowAds(Stats.ECBLocation.OnMainMenu) ) {
		}
		
		InputManager.Instance().AddBackFunction( new CallableAction(GameManager.Instance().SlideToGotobase) );
	}

	public virtual IEnumerator AddFish(int _fish) {
		if( _fish == 0 ) yield break;
		
		float lerpValue = 0;
		while( lerpValue < 1 ) {
			lerpValue += TimerController.deltaTime;
			// Example: totalFish 100, _fish 50 and lerpValue 0.4 show 120. lerpValue can pass 1 on
			// the last frame, so the exact total is written after the loop.
			int tmpFish = (int)(totalFish + _fish*lerpValue);
			
			tFish.text = tmpFish.ToString();
			
			AudioManager am = AudioManager.Instance();
			am.PlaySound( am.dong );
			yield return new WaitForEndOfFrame();
		}
		
		totalFish += _fish;
		tFish.text = totalFish.ToString();
		
		AudioManager am1 = AudioManager.Instance();
		am1.PlaySFX(am1.rankUp);
		
		iTween.ScaleFrom(tFish.gameObject, iTween.Hash("x", 2, "y", 2, "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));
	}
	
	public virtual IEnumerator AddCoins(int _coins) {
		if( _coins == 0 ) yield break;
		
		float lerpValue = 0;
		
		AudioManager am = AudioManager.Instance();
		while( lerpValue < 1 ) {
			lerpValue += TimerController.deltaTime;
			int tmpCoins = (int)(totalCoins + _coins*lerpValue);
			
			tCoins.text = tmpCoins.ToString();
			
			am.PlaySound( am.dong );
			yield return new WaitForEndOfFrame();
		}
		
		totalCoins += _coins;
		tCoins.text = totalCoins.ToString();
		
		am.PlaySFX(am.rankUp);
		
		iTween.ScaleFrom(tCoins.gameObject, iTween.Hash("x", 2, "y", 2, "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));
	}
}
