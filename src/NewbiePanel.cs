/*
 * Builds a purchase request for the newbie package from the inspector amounts and price, and hands
 * it to a new ShopIAPItem.
 */
using Boo.Lang;
using UniParseJSON;
using UnityEngine;

// The one-time newbie package offer; ShopManager closes it when the "iapnewbiePackage" purchase
// succeeds.
[System.Serializable]
public class NewbiePanel : BasePanel
{
	public CustomButton buyBtn;
	public int fish = 60;
	public int coins = 5000;
	public int cookies = 10;
	public string price = "6";

	public override void Start()
	{
		base.Start();
		buyBtn.releaseFunc = new CallableAction(RequestNewbiePackage);
	}

	public virtual void RequestNewbiePackage()
	{
		// One pay code per channel key, JSON-encoded into the productid field.
		Hash productIds = new Hash();
		productIds.Add("cm", "CM_PAYCODE");
		productIds.Add("unicom", "UNICOM_PAYCODE");
		productIds.Add("telcom", "TELCOM_PAYCODE");
		productIds.Add("telcomAlter", "TELCOM_ALTER_PAYCODE");
		Hash productData = new Hash();
		// The reward amounts are sent with the request.
		productData.Add("type", "iapnewbiePackage");
		productData.Add("fish", fish);
		productData.Add("coins", coins);
		productData.Add("cookies", cookies);
		productData.Add("productname", "新手礼包");
		productData.Add("price", price);
		productData.Add("productid", JSONHelper.JsonEncode(productIds));
		// A new item is built and sent on each tap of the buy button.
		ShopIAPItem item = new ShopIAPItem();
		item.SetProduct(productData);
		item.RequestDeal();
	}
}
