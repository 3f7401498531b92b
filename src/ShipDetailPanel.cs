/*
 * Fills the ship detail view from a ShipData: HP, damage and capacity rows, name, star rank and
 * level text. _levelUp is the number of levels being previewed; any nonzero value switches the HP
 * row into upgrade mode, showing levelHP * _levelUp as the extra. Damage values are all scaled by
 * 50 before display and never show a preview. A null ship leaves every widget unchanged.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShipDetailPanel : MonoBehaviour {
    public PropertyBlock pointHP;
    public PropertyBlock pointDamage;
    public PropertyBlock pointSlot;
    public UICount levelStar;
    public exSpriteFont textName;
    public exSpriteFont textLevel;

    public ShipDetailPanel()
    {
    }

    public virtual void UpdateDetail(ShipData _shipData, int _levelUp)
    {
        Database db = Database.Instance();

        bool _levelUpObj = false;
        if (_levelUp != 0)
            _levelUpObj = true;

        if (_shipData != null)
        {
            pointHP.SetValueField(
                Language.Get("HP", "Ships"),
                _shipData.GetHP(),
                _shipData.GetLevelupShip().levelHP * _levelUp,
                _shipData.GetHPByLevel(_shipData.GetMaxLevel()),
                db.GetMaxShipHP(),
                _levelUpObj);

            // Both the current and maximum damage use the max-level damage, so these two bars are
            // equal; the overall maximum is scaled by 50 as well to keep the fractions unchanged.
            pointDamage.SetValueField(
                Language.Get("DAMAGE", "Ships"),
                _shipData.GetDamageByLevel(_shipData.GetMaxLevel()) * 50,
                _shipData.GetLevelupShip().levelDamage * 50,
                _shipData.GetDamageByLevel(_shipData.GetMaxLevel()) * 50,
                db.GetMaxShipDamage() * 50,
                false);

            pointSlot.SetNumField(Language.Get("CAPACITY", "Ships"), _shipData.GetCapacity());
            textName.text = Language.Get(_shipData.name, "Ships");

            // Ids come in pairs giving 1, 2 or 3 stars; any other id leaves the star display as it
            // was.
            switch (_shipData.id)
            {
                case 100000:
                case 100001:
                    levelStar.ShowGameObejct(1);
                    break;
                case 100002:
                case 100003:
                    levelStar.ShowGameObejct(2);
                    break;
                case 100004:
                case 100005:
                    levelStar.ShowGameObejct(3);
                    break;
                default:
                    break;
            }

            if (_shipData.itemState == ItemState.Bought)
            {
                textLevel.gameObject.SetActive(true);
                // The preview adds _levelUp before comparing: level 2 with _levelUp 1 and max
                // level 5 shows "LV.4", but with max level 3 it shows "LV.MAX".
                if (_shipData.GetLevel() + _levelUp >= _shipData.GetMaxLevel())
                    textLevel.text = "LV.MAX";
                else
                    textLevel.text = string.Format("LV.{0}", _shipData.GetLevel() + _levelUp + 1);
            }else if (_shipData.itemState == ItemState.OnSale){
	       textLevel.gameObject.SetActive(false);
	    }else if (_shipData.itemState == ItemState.Locked){
		textLevel.gameObject.SetActive(false);
            }
        }
    }
}
