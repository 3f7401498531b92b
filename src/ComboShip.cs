using UnityEngine;

/// <summary>
/// Reinforcement ship of a combo: it carries a cat of the combo's weapon, which fires on its own,
/// and flies to its spot beside the player ship.
/// </summary>
[System.Serializable]
public class ComboShip : MonoBehaviour
{
	private GameObject cat;

	public virtual void SetWeapon(WeaponType _type)
	{
		if (cat != null)
			Destroy(cat);
		Weapon weapon = WeaponManager.Instance().weapons[(int)_type];
		cat = Instantiate(weapon.prefab, transform.position, transform.rotation) as GameObject;
		cat.transform.parent = transform;
		CatController cc = cat.GetComponent(typeof(CatController)) as CatController;
		// No LifeTime: the cat stays until the combo ends.
		cc.LifeTime = 0;
		cc.LevelUp(weapon.GetLevel());
	}

	public virtual void Init(SecondaryShipPos _pos)
	{
		gameObject.SetActive(true);
		transform.parent = _pos.transform.parent;
		iTween.MoveTo(gameObject, iTween.Hash("position", _pos.transform.localPosition, "islocal", true, "time", 1f));
	}

	public virtual void Hide()
	{
		if (cat != null)
			Destroy(cat);
		gameObject.SetActive(false);
	}
}
