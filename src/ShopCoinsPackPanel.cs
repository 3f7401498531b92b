/*
 * Coins pack panel whose ShowMenu hides the super-pack button; BuySuperCoinsPack builds a fixed
 * 100000-coin product and requests the purchase.
 */
using UnityEngine;
using UniParseJSON;

[System.Serializable]
public class ShopCoinsPackPanel : ShopPackPanel {
	public CustomButton superPackBtn;

	public ShopCoinsPackPanel(){
	}

	public override void ShowMenu(){
		base.ShowMenu();
		superPackBtn.gameObject.SetActive(false);
	}

    public virtual void BuySuperCoinsPack()
    {
	ShopIAPItem item = new ShopIAPItem();
	Boo.Lang.Hash hash = new Boo.Lang.Hash();
	hash.Add("cm", "YOUR_CM_PAYCODE");
	hash.Add("unicom", "YOUR_UNICOM_PAYCODE");
	hash.Add("telcom", "YOUR_TELCOM_PAYCODE");
	hash.Add("telcomAlter", "YOUR_TELCOM_ALTER_PAYCODE");
	// The productid is itself a JSON string of per-key pay codes, nested inside the product hash.
	string productId = UniParseJSON.JSONHelper.JsonEncode(hash);
	Boo.Lang.Hash product = new Boo.Lang.Hash();
	product.Add("type", "iapsuperpackcoins");
	product.Add("coins", 100000);
	product.Add("productname", "超值金币包");
	product.Add("price", "10");
	product.Add("productid", productId);
	item.SetProduct(product);
	item.RequestDeal();
    }
}
