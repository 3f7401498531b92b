using System;
using UnityEngine;

/// <summary>
/// A ship's card on a ship board: shows whether the ship is locked, on sale or new and its level,
/// and buys, unlocks and upgrades it.
/// </summary>
[Serializable]
public class ShipInfo : MonoBehaviour
{
	public int id;
	public ShipData shipData;

	public GameObject lockObj;
	public GameObject saleObj;
	public GameObject newObj;
	public exSpriteFont textLevel;

	/// <summary>
	/// Re-reads the ship; a locked ship goes on sale once the player reaches its level.
	/// </summary>
	public virtual void UpdateInfo()
	{
		shipData = Database.Instance().GetShipByID(id);
		if (shipData.itemState == ItemState.Locked && Database.Instance().GetPlayerLevel() >= shipData.requireLevel)
			shipData.itemState = ItemState.OnSale;
		Draw();
	}

	public virtual void Unlock()
	{
		if (shipData.itemState == ItemState.Locked)
			shipData.itemState = ItemState.OnSale;
		Draw();
	}

	/// <summary>
	/// Pays the price (coins when it has one, else fish) after ShipBoard's confirmation.
	/// </summary>
	public virtual void Buy()
	{
		Database db = Database.Instance();
		AudioManager am = AudioManager.Instance();

		if (shipData.coins > 0)
		{
			if (db.player.GetCoins() < shipData.coins)
			{
				am.PlaySound(am.errorClip);
				MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient coins.", "Menu"), new CallableAction(MenuSystem.Instance().infoMenu.coinsPanel.ShowMenu));
				MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
				return;
			}
			db.AddCoins(-shipData.coins);
		}
		else if (shipData.fish > 0)
		{
			if (db.player.GetFish() < shipData.fish)
			{
				am.PlaySound(am.errorClip);
				MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient fish.", "Menu"), new CallableAction(MenuSystem.Instance().shopPanel.ShowMenu));
				MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
				return;
			}
			db.AddFish(-shipData.fish);
		}

		shipData.itemState = ItemState.Bought;
		db.player.curShip = id;
		am.PlaySound(am.upgradeClip);
		MissionManager.Instance().ReportNewShip();
		db.Save();
		UpdateInfo();
		RedrawBoard();
	}

	/// <summary>
	/// One free level (after a video ad).
	/// </summary>
	public virtual void FreeUpgrade()
	{
		AudioManager am = AudioManager.Instance();
		shipData.Levelup();
		if (shipData.GetLevel() == shipData.GetMaxLevel())
			am.PlaySound(am.upgradeMaxClip);
		else
			am.PlaySound(am.upgradeClip);
		Database.Instance().Save();
		UpdateInfo();
		RedrawBoard();
	}

	// The board holding this card redraws its buttons (buy, upgrade, free upgrade) and texts.
	private void RedrawBoard()
	{
		Transform t = transform.parent;
		while (t != null && t.GetComponent(typeof(ShipBoard)) == null)
			t = t.parent;
		if (t != null)
			(t.GetComponent(typeof(ShipBoard)) as ShipBoard).UpdateText();
	}

	private void Draw()
	{
		lockObj.SetActive(shipData.itemState == ItemState.Locked);
		saleObj.SetActive(shipData.itemState == ItemState.OnSale);
		newObj.SetActive(shipData.newGet);
		textLevel.gameObject.SetActive(shipData.itemState == ItemState.Bought);
		if (shipData.GetLevel() >= shipData.GetMaxLevel())
			textLevel.text = "LV.MAX";
		else
			textLevel.text = string.Format("LV.{0}", shipData.GetLevel() + 1);
	}
}
