/*
 * Lets the player type a redeem code on the touch keyboard and exchanges it for rewards stored in
 * an online record. Update copies the keyboard text into redeemCode, caps its length and draws it
 * with a blinking caret. The redeem button starts the Redeem coroutine, which looks the code up in
 * the "Redeem" class, marks the matching record as used and only then grants its coins, fish,
 * stamina and optional progress. Every failure path hides the waiting panel and posts a message
 * before stopping.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RedeemPanel : BasePanel {
	public string redeemCode;
	public TouchScreenKeyboard keyboard;
	public CustomButton redeemBtn;
	public exSpriteFont tRedeemCode;
	/// <summary>
	/// Longer input is cut to this many characters each frame, so a 20-character entry keeps its
	/// first 16.
	/// </summary>
	public int maxCharacter = 16;
	public CustomButton tapArea;
	public exViewportPosition viewPos;
	public bool endPointer;
	/// <summary>
	/// Time gathered toward the next caret toggle; endItnerval is the blink half-period in seconds.
	/// </summary>
	public float endToggole;
	public float endItnerval = 0.5f;
	/// <summary>
	/// Stays false until Update's first frame, which only clears the label before the caret is
	/// drawn.
	/// </summary>
	public bool keyboardInit;

	public override void Start(){
		base.Start();
		redeemBtn.releaseFunc = new CallableAction(RedeemAction);
		tapArea.releaseFunc = new CallableAction(ShowKeyboard);
	}

	public virtual void ShowKeyboard(){
		Debug.Log("Show keyboard");
		keyboard = TouchScreenKeyboard.Open(redeemCode, TouchScreenKeyboardType.ASCIICapable, false);
	}

	public virtual void RedeemAction(){
		StartCoroutine(Redeem());
		// Deactivating the keyboard right after starting the coroutine closes it once the request
		// is under way; keyboard must already be open.
		keyboard.active = false;
	}
	
	public virtual IEnumerator Redeem(){
		if (Application.internetReachability == NetworkReachability.NotReachable){
			MessageManager.Instance().AddMessage(
				Language.Get("Message", "Menu"),
					string.Format(Language.Get("NetworkErrorTip", "Tip"), -1));
			yield break;
		}
		Debug.Log("Redeeming");

		ParseClass pclass = new ParseClass("/classes/Redeem");
		ParseInstanceCollection pc = null;
		pc = pclass.ListMatchingRecord("Code", redeemCode, null);
        MenuSystem ui = MenuSystem.Instance();
        ui.waitingPanel.ShowMenu();
		// The request is polled each frame until it completes; the waiting panel stays visible
		// during that time.
		while(pc.isDone == false)
			yield return null;

		// Null items means the query failed, which is told apart from a query that simply found no
		// match.
		if (pc.items == null){
			ui.waitingPanel.HideMenu();
			MessageManager.Instance().AddMessage(
				Language.Get("Message", "Menu"),
					string.Format(Language.Get("NetworkErrorTip", "Tip"), -1));
			yield break;
		}

		if (pc.items.Length > 0){
			ParseInstance pi;
			int fish;
			int coins;
			int stamina;
			int level;
			string msg;
			bool setProgress;
			int missionIndex;
			try{
				Debug.Log("record got");
				// Only the first matching record is used; a Get that throws lands in the catch
				// below and is shown as a network error.
				pi = pc.items[0];
				fish = pi.Get<int>("Fish");
				coins = pi.Get<int>("Coins");
				stamina = pi.Get<int>("Stamina");
				level = pi.Get<int>("Level");
				msg = pi.Get<string>("Message");
				setProgress = pi.Get<bool>("SetProgress");
				bool redeem = pi.Get<bool>("Redeem");
				missionIndex = pi.Get<int>("MissionIndex");
				Debug.Log(string.Format(
					"fish {0}, coins {1}, stamina {2}, level {3}, setProgress {4}, redeem {5}, missionIndex {6}",
					fish, coins, stamina, level, setProgress, redeem, missionIndex));
				Debug.Log(msg);
				// A record already flagged as redeemed is refused, so each code works at most
				// once.
				if (redeem == true){
				    ui.waitingPanel.HideMenu();
					MessageManager.Instance().AddMessage(
						Language.Get("Message", "Menu"),
							Language.Get("RedeemAlreadyTip", "Tip"));
					yield break;
				}
			}catch (System.Exception e){
				Debug.LogWarning(e);
				ui.waitingPanel.HideMenu();
				MessageManager.Instance().AddMessage(
					Language.Get("Message", "Menu"),
						string.Format(Language.Get("NetworkErrorTip", "Tip"), -1));
				yield break;
			}
				
			// The record is flagged and saved online before any reward is granted, so a failed
			// update gives nothing.
			pi.Set("Redeem", true);
			Debug.Log("Updating record...");
			pi.Update(delegate(){});
			while (pi.isDone == false)
				yield return null;
			if (pi.error != null){
				ui.waitingPanel.HideMenu();
				MessageManager.Instance().AddMessage(
					Language.Get("Message", "Menu"),
						string.Format(Language.Get("NetworkErrorTip", "Tip"), -1));
				yield break;
			}

            string redeemMsg = null;
			// A message stored in the record replaces the default success text.
			if (msg == string.Empty || msg == null)
				redeemMsg = Language.Get("RedeemSucessfulTip", "Tip");
			else
				redeemMsg = msg;
			
			ui.waitingPanel.HideMenu();	
			MessageManager.Instance().AddMessage(
				Language.Get("Message", "Menu"), redeemMsg);
			
			Database.Instance().AddCoins(coins);
			Database.Instance().AddFish(fish);
			Database.Instance().AddStamina(stamina);
			// With SetProgress the player level and mission index are overwritten and every
			// tutorial flag is reset to 0.
			if (setProgress){
				Database.Instance().SetPlayerLevel(level);
				MissionManager.Instance().curMissionIndex = missionIndex;
                for (int j = 0; j < Database.Instance().tutorials.Length; ++j)
                    Database.Instance().tutorials[j] = 0;
            }
            AudioManager am = AudioManager.Instance();
            am.PlaySound(am.upgradeClip);
			Database.Instance().Save();
		}else{
            ui.waitingPanel.HideMenu();
			MessageManager.Instance().AddMessage(
				Language.Get("Message", "Menu"),
					Language.Get("RedeemNotInvalidTip", "Tip"));
			Debug.Log("no records");
		}
	}

	public override void ShowMenu(){
		base.ShowMenu();
		// The keyboard opens with its own input field hidden, because the code is drawn by Update
		// in tRedeemCode instead.
		keyboard = TouchScreenKeyboard.Open(redeemCode, TouchScreenKeyboardType.ASCIICapable, false, false, false, false, "");
		TouchScreenKeyboard.hideInput = true;
		viewPos.y = 0.8f;

		redeemCode = string.Empty;
		keyboard.text = string.Empty;
	}

	public override void HideMenu(){
		base.HideMenu();
		keyboard.active = false;
	}

	public virtual void Update(){
		// In the OSX editor the keyboard text is not copied, so redeemCode keeps its current value
		// there.
		if (Application.platform != RuntimePlatform.OSXEditor){
			if (keyboard != null)
				redeemCode = keyboard.text;
		}

		// Reads keyboard without a null check, so ShowMenu must have opened it first; the view
		// sits higher (0.8) while the keyboard is open.
		if (keyboard.active){
			viewPos.y = 0.8f;
		}else{
			viewPos.y = 0.6f;
		}

		if (redeemCode.Length > maxCharacter){
			redeemCode = redeemCode.Substring(0, maxCharacter);
		}

		endToggole += TimerController.deltaTime;
		if (endToggole >= endItnerval){
			// Subtracting the interval rather than zeroing keeps leftover time, so the caret
			// blinks at a steady rate.
			endToggole -= endItnerval;
			endPointer = !endPointer;
		}

		if (keyboardInit){
			if (endPointer)
				tRedeemCode.text = redeemCode + "|";
			else
				tRedeemCode.text = redeemCode;
		}
		if (keyboardInit == false){
			keyboardInit = true;
			tRedeemCode.text = string.Empty;
		}
	}
}
