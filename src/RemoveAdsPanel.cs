using UnityEngine;

[System.Serializable]
public class RemoveAdsPanel : BasePanel {

	public CustomButton bShop;

	public override void Start() {
		base.Start();
		
		bShop.releaseFunc = MenuSystem.Instance().shopPanel.ShowMenu;
	}
}
