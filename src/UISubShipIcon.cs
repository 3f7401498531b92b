/*
 * Draws a ship's subship slots as up to five icons, grouped in the order weapon, repair, gold.
 * GetTotalSubShipNum decides how many icons of each kind appear, and GetSubShipNum decides how
 * many of them are lit. The rest are drawn as dark translucent silhouettes. Ships with more than
 * five cat-subship pairs are left unchanged.
 */
using UnityEngine;


public class UISubshipIcon : MonoBehaviour {

	public exSprite spriteWeapon;
	public exSprite spriteRepair;
	public exSprite spriteGold;
	
	public exSprite[]	sprites;
	
	int	MAX_NUM = 5;
	
	public virtual void ShowSubship(ShipData shipData)
	{
		if(shipData == null) return;
		
		int catNum = shipData.catsAndSubShips.Length;
		
		int weaponNum	= shipData.GetTotalSubShipNum(SubshipType.Weapon);
		int repairNum	= shipData.GetTotalSubShipNum(SubshipType.Repair);
		int goldNum		= shipData.GetTotalSubShipNum(SubshipType.Gold);
		
		int weaponCount	= shipData.GetSubShipNum(SubshipType.Weapon);
		int repairCount	= shipData.GetSubShipNum(SubshipType.Repair);
		int goldCount	= shipData.GetSubShipNum(SubshipType.Gold);
		
		if(shipData == null || catNum > MAX_NUM) return;
		

		
		int	i = 0;
		
		for(i = 0; i < MAX_NUM; i++)
		{
			// The index falls into the weapon group first and is then offset by the earlier group
			// sizes; e.g. with 2 weapon, 1 repair and 1 gold, i=2 is the repair icon, i=3 the gold
			// one, and i=4 is hidden.
			if(i < weaponNum)
			{
				sprites[i].gameObject.SetActive(true);
				sprites[i].SetSprite(spriteWeapon.atlas, spriteWeapon.index, true);
				
				if(i < weaponCount)
					sprites[i].color = new Color(1, 1, 1, 1);
				else
					sprites[i].color = new Color(0, 0, 0, 150/255f);
			}
			else if(i - weaponNum < repairNum)
			{
				sprites[i].gameObject.SetActive(true);
				sprites[i].SetSprite(spriteRepair.atlas, spriteRepair.index, true);
				
				if(i - weaponNum < repairCount)
					sprites[i].color = new Color(1, 1, 1, 1);
				else
					sprites[i].color = new Color(0, 0, 0, 150/255f);
			}
			else if(i - weaponNum - repairNum < goldNum)
			{
				sprites[i].gameObject.SetActive(true);
				sprites[i].SetSprite(spriteGold.atlas, spriteGold.index, true);
				
				if(i - weaponNum - repairNum < goldCount)
					sprites[i].color = new Color(1, 1, 1, 1);
				else
					sprites[i].color = new Color(0, 0, 0, 150/255f);
			}
			else
				sprites[i].gameObject.SetActive(false);
				
		}
	}
}
