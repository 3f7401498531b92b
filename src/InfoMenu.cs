/*
 * Top info bar showing the player's fish, coins, level, experience and stamina, read fresh from
 * Database on each refresh, plus the stamina and discount countdowns. Start wires three buttons to
 * open the coins, shop and stamina panels. A stamina recharge goes through a confirmation message
 * whose callback spends 2 fish, logs analytics, fills stamina and saves. GetDiscountCallback sets
 * discountEndTime and the getDiscount flag. Update then counts the discount down every frame, and
 * when it runs out RestoreDiscount ends it in the profile and the shop and hides its UI.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class InfoMenu : MonoBehaviour
{
	public CustomButton coinsBtn;

	public CustomButton fishBtn;

	public CustomButton staminaBtn;

	public exSpriteFont textFish;

	public exSpriteFont textCoins;

	public exSpriteFont textLevel;

	public exSpriteFont textPoint;

	public exSpriteFont tStamina;

	public exSpriteFont tRemains;

	public exSprite pointbar;

	public TimeSpan timeToGo;

	public exSpriteFont textMission;

	public exSpriteFont textReward;

	public BasePanel coinsPanel;

	public BasePanel staminaPanel;

	private DateTime discountEndTime;

	public exSpriteFont tDiscountRemains;

	private bool getDiscount;

	public virtual new void Start()
	{
		this.coinsBtn.releaseFunc = new CallableAction(coinsPanel.ShowMenu);
		// The shop panel is looked up through MenuSystem at Start, so a MenuSystem must be
		// findable by then.
		this.fishBtn.releaseFunc = new CallableAction(MenuSystem.Instance().shopPanel.ShowMenu);
		this.staminaBtn.releaseFunc = new CallableAction(staminaPanel.ShowMenu);
	}

	public virtual void ShowAddStamina()
	{
		MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Spend 2 fish to recharge stamina?", "Menu"), ConfirmFullStamina);
	}

	public virtual void ShowMenu()
	{
		base.gameObject.SetActive(true);
		UpdateText();
	}

	public virtual void HideMenu()
	{
		base.gameObject.SetActive(false);
	}

	public virtual void FullStamina()
	{
		StaminaManager.Instance().FullStamina();
	}

	public virtual void ConfirmFullStamina()
	{
		AudioManager audioManager = AudioManager.Instance();
		// With fewer than 2 fish only the error sound plays and nothing is spent; otherwise the
		// fish are deducted before stamina is filled, and the final Save stores both.
		if (Database.Instance().player.GetFish() < 2)
		{
			audioManager.PlaySound(audioManager.errorClip);
			return;
		}
		Database.Instance().AddFish(-2);
		Stats.Analytics.LogEvent("ConfirmRechargeStamina");
		DataAnalytics dataAnalytics = DataAnalytics.Instance();
		Hash hash = new Hash();
		hash.Add("Event", "RechargeStamina");
		dataAnalytics.AddEvent(hash);
		FullStamina();
		Database.Instance().Save();
	}

	public virtual void AddStamina()
	{
		int num = StaminaManager.Instance().GetCurrentStamina();
	}

	public virtual void ReduceStamina()
	{
		int num = StaminaManager.Instance().GetCurrentStamina();
	}

	public virtual void UpdateCoinsText()
	{
		// Each Update*Text method punches the label's scale toward 1.1 over one second before
		// setting the text; "n0" adds group separators, so 12345 becomes "12,345" in an English
		// culture.
		iTween.PunchScale(textCoins.gameObject, new Vector3(1.1f, 1.1f, 1f), 1f);
		textCoins.text = Database.Instance().player.GetCoins().ToString("n0");
	}

	public virtual void UpdateFishText()
	{
		iTween.PunchScale(textFish.gameObject, new Vector3(1.1f, 1.1f, 1f), 1f);
		textFish.text = Database.Instance().player.GetFish().ToString();
	}

	public virtual void UpdateStaminaText()
	{
		iTween.PunchScale(tStamina.gameObject, new Vector3(1.1f, 1.1f, 1f), 1f);
		tStamina.text = Database.Instance().player.GetStamina().ToString();
	}

	public virtual void UpdateLevelText()
	{
		Database database = Database.Instance();
		int playerLevel = database.GetPlayerLevel();
		// At max level the labels read "MAX" and "0/0"; otherwise the points read as
		// current/needed, for example "40/100".
		if (playerLevel == database.GetPlayerMaxLevel())
		{
			textLevel.text = "MAX";
			textPoint.text = "0/0";
		}
		else
		{
			textLevel.text = $"{playerLevel}";
			textPoint.text = $"{database.player.GetLevelExp()}/{database.GetCurLevelExp()}";
		}
		// The bar's x scale is the progress times 120, so a progress of 0.25 gives 30.
		float x = database.GetPlayerLevelProgress() * 120f;
		Vector2 scale = pointbar.scale;
		scale.x = x;
		pointbar.scale = scale;
	}

	/// <summary>
	/// Sets every label at once with no punch animation, repeating the level and bar logic from
	/// UpdateLevelText.
	/// </summary>
	public virtual void UpdateText()
	{
		Database database = Database.Instance();
		textFish.text = database.player.GetFish().ToString();
		textCoins.text = database.player.GetCoins().ToString("n0");
		int playerLevel = database.GetPlayerLevel();
		if (playerLevel == database.GetPlayerMaxLevel())
		{
			textLevel.text = "MAX";
			textPoint.text = "0/0";
		}
		else
		{
			textLevel.text = $"{playerLevel}";
			textPoint.text = $"{database.player.GetLevelExp()}/{database.GetCurLevelExp()}";
		}
		float x = database.GetPlayerLevelProgress() * 120f;
		Vector2 scale = pointbar.scale;
		scale.x = x;
		pointbar.scale = scale;
		tStamina.text = database.player.GetStamina().ToString();
	}

	public virtual void GetDiscountCallback()
	{
		Debug.Log("[InfoMenu.GetDiscountCallback]");
		ProfileManager profileManager = ProfileManager.Instance();
		// Only the first discount, index 0, is used, and with no discount nothing changes.
		if (profileManager.getDiscountCount() <= 0)
		{
			return;
		}
		discountEndTime = (DateTime)profileManager.getDiscountEndTimeByIndex(0);
		bool flag2 = true;
		Hashtable discountInfoByIndex = profileManager.getDiscountInfoByIndex(0);
		object productCategory = discountInfoByIndex["productCategory"];
		// A non-string category is converted to a string through the Boo runtime before the text
		// check.
		if (!(productCategory is string))
		{
			productCategory = Boo.Lang.Runtime.RuntimeServices.Coerce(productCategory, typeof(string));
		}
		string text = (string)productCategory;
		// For a fish category whose shop price has not arrived yet, getDiscount is left unchanged,
		// so no countdown starts from this call.
		if (text.Contains("fish"))
		{
			ShopPanel shopPanel = MenuSystem.Instance().shopPanel;
			if (!shopPanel.gotPrice)
			{
				flag2 = false;
			}
		}
		if (flag2)
		{
			getDiscount = true;
		}
	}

	public virtual void RestoreDiscount()
	{
		ProfileManager profileManager = ProfileManager.Instance();
		// The discount is finished in the profile before the shop restores its prices and
		// refreshes its UI; clearing getDiscount stops the countdown in Update.
		profileManager.finishDiscount();
		ShopManager.Instance().RecoverFromDiscount();
		ShopManager.Instance().RefreshDiscountUI();
		MenuSystem menuSystem = MenuSystem.Instance();
		menuSystem.readyMenu.discountBtn.gameObject.SetActive(false);
		menuSystem.readyMenu.discountPanel.HideMenu();
		getDiscount = false;
	}

	public virtual void Update()
	{
		TimeSpan timeSpan = Database.Instance().player.nextRechargeTime - DateTime.Now;
		if (Database.Instance().player.GetStamina() < StaminaManager.Instance().maxStamina)
		{
			string format = Language.Get("StaminaRemains", "Menu");
			// Only the minutes and seconds components are shown, so 1h05m30s shows 5 and 30; at or
			// above max stamina the text is "MAX".
			tRemains.text = string.Format(format, timeSpan.Minutes, timeSpan.Seconds);
		}
		else
		{
			tRemains.text = "MAX";
		}
		if (getDiscount)
		{
			TimeSpan timeSpan2 = discountEndTime - DateTime.Now;
			// Hours, minutes and seconds are shown two digits each, with days left out, and the
			// first frame with no time remaining calls RestoreDiscount.
			tDiscountRemains.text = $"{timeSpan2.Hours:D2}:{timeSpan2.Minutes:D2}:{timeSpan2.Seconds:D2}";
			if (!(timeSpan2.TotalSeconds > 0.0))
			{
				RestoreDiscount();
			}
		}
	}

	public virtual void SkipMission()
	{
		MissionManager.Instance().SetNextMission();
	}

	public virtual void Main()
	{
	}
}
