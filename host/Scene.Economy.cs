using UnityEngine;

// The economy's part of the scene: the shop's packs (one per ShopConfig product) in the shop and the
// info bar's coins and stamina panels, the offerwall's free buttons, the discount button, the rows of
// the mission boards and the login reward list.
public static partial class Scene
{
	static partial void BuildEconomy()
	{
		InfoMenu info = Find<InfoMenu>();
		ShopPanel shop = Find<ShopPanel>();
		ShopManager sm = Find<ShopManager>();
		if (info.coinsPanel == null) info.coinsPanel = Child(info.transform, "coinsPanel").AddComponent<ShopCoinsPackPanel>();
		if (info.staminaPanel == null) info.staminaPanel = Child(info.transform, "staminaPanel").AddComponent<ShopPackPanel>();
		sm.fishFreeBtn = Child(shop.transform, "fishFreeBtn").AddComponent<CustomButton>();
		sm.coinsFreeBtn = Child(info.coinsPanel.transform, "coinsFreeBtn").AddComponent<CustomButton>();
		sm.staminaFreeBtn = Child(info.staminaPanel.transform, "staminaFreeBtn").AddComponent<CustomButton>();

		ShopConfigData[] products = Find<ConfigHelper>().shopConfig.configData;
		shop.shopItems = new ShopPack[products.Length];
		for (int i = 0; i < products.Length; i++)
		{
			string type = (string)products[i].detail.GetProduct()["type"];
			Transform panel = type == "iapfish" ? shop.transform : type == "fishbuycoins" ? info.coinsPanel.transform : info.staminaPanel.transform;
			ShopPack pack = Child(panel, products[i].product).AddComponent<ShopPack>();
			pack.product = products[i].product;
			pack.iap = type == "iapfish";
			pack.transform.localPosition = new Vector3(0, -150 * panel.childCount, 0);
			// The save badge is shown and hidden as tSave's parent.
			pack.tSave = Child(Child(pack.transform, "saveBadge").transform, "tSave").AddComponent<exSpriteFont>();
			shop.shopItems[i] = pack;
		}
	}

	static partial void ArrangeEconomy()
	{
		// The ready menu's discount button comes out with the first offer shown.
		Find<ReadyMenu>().discountBtn.gameObject.SetActive(false);
		// Mission boards and the login reward list copy their row templates (kept hidden); a mission
		// row tints its grade badge's sprite.
		foreach (RewardList list in Engine.AllComponents(typeof(RewardList))) list.itemObj.gameObject.SetActive(false);
		foreach (MissionBoard board in Engine.AllComponents(typeof(MissionBoard)))
		{
			if (board.itemObj.grade.GetComponent(typeof(exSprite)) == null) board.itemObj.grade.gameObject.AddComponent(typeof(exSprite));
			board.itemObj.gameObject.SetActive(false);
		}
	}
}
