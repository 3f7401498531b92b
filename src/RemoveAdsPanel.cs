/*
 * Panel whose shop button opens the shop panel after the base panel setup.
 */
using UnityEngine;

[System.Serializable]
public class RemoveAdsPanel : BasePanel {

	public CustomButton bShop;

	public override void Start() {
		base.Start();
		
		bShop.releaseFunc = new CallableAction(MenuSystem.Instance().shopPanel.ShowMenu);
	}
}
