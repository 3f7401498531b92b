/*
 * Shop panel that runs an online check each time it is shown.
 */
using UnityEngine;

[System.Serializable]
public class ShopPackPanel : BasePanel {
	public ShopPackPanel(){
	}

	public override void ShowMenu(){
		base.ShowMenu();
		ConfigHelper.Instance().CheckOnline();
	}
}
