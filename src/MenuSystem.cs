/*
 * Hub holding references to the game's menus and panels, found once through Instance and then
 * cached. PerformActions is a coroutine that runs the queued actions in order and holds each one
 * back while isSliding is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class MenuSystem : MonoBehaviour
{
	[NonSerialized]
	private static MenuSystem instance = null;

	public InfoMenu infoMenu;

	public TitleMenu titleMenu;

	public ReadyMenu readyMenu;

	public ReadyPanel readyPanel;

	public ShipsMenu shipsMenu;

	public CatsMenu catsMenu;

	public GameObject inGameMenu;

	public ShopPanel shopPanel;

	public DailyRewardPanel dailyRewardPanel;

	public CatSlotMenu catSlotMenu;

	public GameMenu curMenu;

	public GameMenu lastMenu;

	public CatDetailMenu catDetailMenu;

	public WaitingPanel waitingPanel;

	public SharePanel sharePanel;

	public DiscountPanel discountPanel;

	public DailyLevelPanel levelPanel;

	public bool isSliding;

	public Queue<ICallable> actionList;

	public RemoveAdsPanel removeAdsPanel;

	public static MenuSystem Instance()
	{
		if (instance == null)
		{
			// If no MenuSystem exists this returns null, and the search runs again on the next
			// call.
			instance = (UnityEngine.Object.FindObjectOfType(typeof(MenuSystem)) as MenuSystem);
		}
		return instance;
	}

	public virtual void Awake()
	{
	}

	public virtual IEnumerator PerformActions()
	{
		// The count is checked on every pass, so actions queued while the coroutine runs are
		// performed too; actionList must be non-null before it starts.
		while (this.actionList.Count > 0)
		{
			while (this.isSliding)
			{
				yield return null;
			}
			ICallable func = this.actionList.Dequeue();
			func.Call(new object[0]);
		}
	}

	public virtual void ShowShopMenu()
	{
		shopPanel.ShowMenu();
	}

	public virtual void Main()
	{
	}
}
