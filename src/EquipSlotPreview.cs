/*
 * Shows a cat's preview model inside an equip slot, or the slot's empty state for WeaponType.None,
 * and toggles selectUI to match.
 */
using UnityEngine;

[System.Serializable]
public class EquipSlotPreview : CustomButton{
	public  SelectUI selectUI;
	private GameObject weaponObj;
	private Weapon weapon;


	public virtual void SetCat ( WeaponType _weaponType  ){
		WeaponManager weaponManager = WeaponManager.Instance();
		if (!(_weaponType == WeaponType.None)){
			// The preview is rebuilt only when the type changes, so repeated calls with the same
			// cat keep the existing object.
			if (weapon == null || weapon.type != _weaponType){
				weapon = weaponManager.weapons[(int)(_weaponType)];
				if (weaponObj != null)
					Destroy(weaponObj);
				weaponObj = (GameObject) Instantiate(weapon.GetPreview());
				weaponObj.transform.parent = transform;
				weaponObj.transform.localPosition = new Vector3(0, 0, (-2));
				weaponObj.transform.localScale = transform.localScale;
				Hide();
			}
		}
		else{
			if (weaponObj != null)
				Destroy(weaponObj);
			// Clearing weapon makes the next non-None call rebuild the preview, even for the
			// previous type.
			weapon = null;
			Show();
		}
	}

	private void Show (){
		if (selectUI != null){
			selectUI.ShowEmpty();
			selectUI.Show();
		}
	}

	private void Hide (){
		if (selectUI != null){
			selectUI.Hide();
			selectUI.HideEmpty();
		}
	}
}
