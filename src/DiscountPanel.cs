using UnityEngine;

// The special-offer popup for the pack ShopPack.CheckDiscount marks: new and struck old price, and
// a buy button going through that pack.
[System.Serializable]
public class DiscountPanel : BasePanel
{
	public CustomButton buyBtn;
	public exSpriteFont tNewPrice;
	public exSpriteFont tOldPrice;
	private ShopPack pack;

	public override void Start()
	{
		base.Start();
		buyBtn.releaseFunc = new CallableAction(Buy);
	}

	public virtual void SetShopPack(ShopPack _pack)
	{
		pack = _pack;
	}

	public virtual void SetDiscount(float _newPrice, float _oldPrice)
	{
		tNewPrice.text = _newPrice.ToString();
		tOldPrice.text = _oldPrice.ToString();
	}

	// Only with an offer; the first showing also brings out the ready menu's discount button, which
	// reopens it (ReadyMenu shows the panel itself while that button is off).
	public override void ShowMenu()
	{
		if(pack == null)
			return;
		base.ShowMenu();
		MenuSystem.Instance().readyMenu.discountBtn.gameObject.SetActive(true);
	}

	public virtual void Buy()
	{
		pack.Buy();
	}
}
