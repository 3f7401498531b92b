using UnityEngine;

/// <summary>
/// Cat dispenser. While enabled and empty it counts its cooldown down, then deals a cat behind its
/// door; the cat is dragged from here onto an equip slot.
/// </summary>
[System.Serializable]
public class WeaponSlot : MonoBehaviour
{
	public DragItem drag;
	public Weapon weapon;
	public bool alive;
	public float interval;
	public float toggle;
	public CatDoor door;
	public exSprite graphics;

	private InputManager im;
	private WeaponManager wm;

	public virtual void Awake()
	{
		im = InputManager.Instance();
		wm = WeaponManager.Instance();
		drag = GetComponent(typeof(DragItem)) as DragItem;
		drag.tapFunc = new CallableAction(Tap);
		drag.releaseFunc = new CallableAction(Release);
		drag.empty = true;
	}

	public virtual void SetEnabled(bool _enabled)
	{
		alive = _enabled;
		gameObject.SetActive(_enabled);
	}

	public virtual void Update()
	{
		if (!alive || !drag.empty)
			return;
		if (toggle > 0)
			toggle -= TimerController.deltaTime;
		else
			Deal();
	}

	/// <summary>
	/// Picks the next cat: the test type while testing, else one of the team at random. It shows
	/// when the door, closed meanwhile, opens again.
	/// </summary>
	public virtual void Deal()
	{
		WeaponType type = wm.testing ? wm.test : wm.equipedWeapons[Random.Range(0, wm.equipedWeapons.Count)];
		weapon = wm.weapons[(int)type];
		drag.empty = false;
		door.CloseOpen(new CallableAction(ShowCat));
	}

	public virtual void ShowCat()
	{
		if (weapon == null)
			return;
		exSprite avatar = weapon.GetAvatar();
		graphics.SetSprite(avatar.atlas, avatar.index, true);
		graphics.gameObject.SetActive(true);
		if (im.AIOn)
			AIManager.Instance().UpdateWeapons(0.1f);
	}

	/// <summary>
	/// Discards the waiting cat; the next one comes after the cooldown.
	/// </summary>
	public virtual void Empty()
	{
		if (drag.dragGraphics != null)
			Destroy(drag.dragGraphics.gameObject);
		drag.stage = 0;
		drag.empty = true;
		weapon = null;
		graphics.gameObject.SetActive(false);
		toggle = interval;
	}

	public virtual void Refresh()
	{
		Empty();
		Deal();
	}

	public virtual bool IsDoorOpen()
	{
		return !door.up.gameObject.activeSelf;
	}

	public virtual void FlashOn()
	{
		TweenHelper.FadeTo(graphics.gameObject, 0.3f, 0.3f, iTween.LoopType.pingPong);
	}

	public virtual void FlashOff()
	{
		TweenHelper.FadeTo(graphics.gameObject, 0.1f, 1f);
	}

	public virtual void Tap()
	{
		if (drag.empty)
			return;
		CatController cat = weapon.prefab.GetComponent(typeof(CatController)) as CatController;
		drag.dragGraphics = (Instantiate(cat.deadBody, new Vector3(0, 1000, 0), Quaternion.identity) as GameObject).GetComponent(typeof(DragCat)) as DragCat;
		drag.dragGraphics.drag = true;
		drag.stage = 1;
		graphics.gameObject.SetActive(false);
		im.ShowAllEquipSlots();
	}

	/// <summary>
	/// Dropped on an equip slot the cat joins the ship there, replacing the slot's cat unless
	/// replacing is off. Dropped on nothing it is thrown away unless throwing is off; otherwise it
	/// keeps waiting here.
	/// </summary>
	public virtual void Release()
	{
		if (drag.empty)
		{
			im.HideAllEquipSlots();
			return;
		}

		Ray ray = Camera.main.ScreenPointToRay(im.mousePos);
		RaycastHit hit;
		EquipSlot slot = null;
		bool hitAny = Physics.SphereCast(ray.origin + new Vector3(0, 100, -500), 50, new Vector3(0, 0, 1), out hit, 2500, 1 << 8);
		if (hitAny && hit.collider.CompareTag("DragItem"))
			slot = hit.collider.gameObject.GetComponent(typeof(EquipSlot)) as EquipSlot;

		if (slot != null && slot.alive && (slot.IsEmpty() || !wm.replaceCatOff))
		{
			Destroy(drag.dragGraphics.gameObject);
			Equip(slot);
			TakeCat();
		}
		else if (!hitAny && !wm.throwCatOff)
		{
			drag.dragGraphics.drag = false;
			MissionManager.Instance().ReportCatDiscarded();
			TakeCat();
		}
		else
		{
			Destroy(drag.dragGraphics.gameObject);
			graphics.gameObject.SetActive(true);
		}
		drag.dragGraphics = null;
		im.HideAllEquipSlots();
	}

	private void TakeCat()
	{
		drag.empty = true;
		weapon = null;
		toggle = interval;
	}

	/// <summary>
	/// Puts the cat into the slot as a friend ship does. A cat already there dies first: one of
	/// another type is sold, so its combo is recounted; one of the same type just goes.
	/// </summary>
	public virtual void Equip(EquipSlot _slot)
	{
		if (_slot.weaponObj != null)
		{
			if (_slot.weapon.type == weapon.type)
				_slot.cat.dieFunc = null;
			_slot.cat.Die();
		}
		GameObject obj = Instantiate(weapon.prefab, _slot.transform.position, _slot.transform.rotation) as GameObject;
		obj.transform.parent = _slot.transform;
		obj.transform.localPosition = new Vector3(0, 0, -0.5f);
		CatController cat = obj.GetComponent(typeof(CatController)) as CatController;
		_slot.cat = cat;
		cat.LifeTime = wm.catLife;
		cat.dieFunc = new CallableAction(_slot.Sell);
		if (im.target != null)
			cat.SetTarget(im.target);
		cat.LevelUp(weapon.GetLevel());
		_slot.weaponObj = obj;
		_slot.weapon = weapon;
		_slot.drag.empty = false;
		im.CheckCombine(weapon.type);
		MissionManager.Instance().ReportCatUsed();
	}
}
