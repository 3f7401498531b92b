/*
 * Holds one equipped cat (its weapon data, visual object and controller) and lets the player drag
 * it to another slot or discard it. Awake routes DragItem's input callbacks here: hover and normal
 * switch the selection UI, tap starts a drag with a spawned graphic, and release sphere-casts from
 * the pointer to find a target slot. The shared drag.empty flag records whether a slot holds a
 * cat, and Update mirrors it to the selection UI. A drop onto another live slot moves or swaps all
 * three references and rebinds each cat's dieFunc to its new owner's Sell. A drop onto nothing
 * either restores the cat or discards it through Sell.
 */
using System;
using UnityEngine;

[Serializable]
public class EquipSlot : MonoBehaviour
{
	public Weapon weapon;

	public GameObject weaponObj;

	public DragItem drag;

	private int layerMask;

	private Ray ray;

	private RaycastHit hit;

	private InputManager im;

	private WeaponManager wm;

	public bool alive;

	public CatController cat;

	public SelectUI selectUI;

	public EquipSlot()
	{
		// Release only accepts a drop onto a slot whose alive flag is true.
		this.alive = true;
	}

	public virtual void Awake()
	{
		this.im = InputManager.Instance();
		this.wm = WeaponManager.Instance();
		// A DragItem component must be on the same GameObject, because every callback and the
		// empty flag live on it; the slot starts out empty.
		this.drag = this.GetComponent(typeof(DragItem)) as DragItem;
		this.drag.hoverFunc = new CallableAction(Hover);
		this.drag.normalFunc = new CallableAction(Normal);
		this.drag.tapFunc = new CallableAction(Tap);
		this.drag.releaseFunc = new CallableAction(Release);
		this.drag.empty = true;
	}

	public virtual void Normal()
	{
		if ((UnityEngine.Object)this.selectUI != (UnityEngine.Object)null)
		{
			this.selectUI.Unselect();
		}
	}

	public virtual void Hover()
	{
		if ((UnityEngine.Object)this.selectUI != (UnityEngine.Object)null)
		{
			this.selectUI.Select();
		}
	}

	public virtual void Show()
	{
		if ((UnityEngine.Object)this.selectUI != (UnityEngine.Object)null)
		{
			this.selectUI.Show();
		}
	}

	public virtual void Hide()
	{
		// Empty slots keep their selection UI shown, so only occupied slots get hidden.
		if ((UnityEngine.Object)this.selectUI != (UnityEngine.Object)null && !this.IsEmpty())
		{
			this.selectUI.Hide();
		}
	}

	public virtual void Tap()
	{
		if (!this.drag.empty)
		{
			// The weapon type, cast to int, indexes wm.weapons, and the drag graphic is that
			// prefab's CatController deadBody, spawned at (0, 1000, 0) rather than at the slot.
			CatController catController = this.wm.weapons[(int)this.weapon.type].prefab.GetComponent(typeof(CatController)) as CatController;
			GameObject obj = catController.deadBody;
			this.drag.dragGraphics = (UnityEngine.Object.Instantiate(obj, new Vector3(0f, 1000f, 0f), Quaternion.identity) as GameObject).GetComponent(typeof(DragCat)) as DragCat;
			this.drag.dragGraphics.drag = true;
			this.im.ShowAllEquipSlots();
			this.drag.stage = 1;
			// The slot's own weapon object stays hidden while its graphic is dragged, and Release
			// turns it back on.
			this.weaponObj.SetActive(false);
		}
	}

	public virtual void Update()
	{
		if (this.IsEmpty())
		{
			if ((UnityEngine.Object)this.selectUI != (UnityEngine.Object)null)
			{
				this.selectUI.ShowEmpty();
			}
		}
		else if ((UnityEngine.Object)this.selectUI != (UnityEngine.Object)null)
		{
			this.selectUI.HideEmpty();
		}
	}

	public virtual bool IsEmpty()
	{
		return this.drag.empty;
	}

	public virtual void Release()
	{
		if (this.drag.empty)
		{
			// Releasing an empty slot only hides the slot highlights.
			this.im.HideAllEquipSlots();
		}
		else
		{
			this.ray = Camera.main.ScreenPointToRay(this.im.mousePos);
			this.layerMask = 256;
			// The cast ignores the ray's direction: it starts 100 up and 500 back in z from the
			// ray origin and sweeps a radius-50 sphere 2500 units along +z, so an origin of (10,
			// 20, -30) starts at (10, 120, -530).
			if (Physics.SphereCast(this.ray.origin + new Vector3(0f, 100f, -500f), 50f, new Vector3(0f, 0f, 1f), out this.hit, 2500f, this.layerMask))
			{
				// Any hit first destroys the drag graphic and shows the weapon object again, even
				// when the hit is not a usable slot.
				if ((UnityEngine.Object)this.drag.dragGraphics != (UnityEngine.Object)null)
				{
					this.weaponObj.SetActive(true);
					UnityEngine.Object.Destroy(this.drag.dragGraphics.gameObject);
				}
				// Only another object tagged DragItem counts, so a drop back onto this slot just
				// restores the cat.
				if (this.hit.collider.CompareTag("DragItem") && (UnityEngine.Object)this.hit.collider.gameObject != (UnityEngine.Object)this.gameObject)
				{
					EquipSlot equipSlot = this.hit.collider.gameObject.GetComponent(typeof(EquipSlot)) as EquipSlot;
					if ((UnityEngine.Object)equipSlot != (UnityEngine.Object)null && equipSlot.alive)
					{
						MissionManager.Instance().ReportExchangeCat();
						// Move case: the target takes the weapon, the object and the cat, the
						// object is reparented to local (0, 0, -0.5), and the cat's dieFunc is
						// rebound so a later death empties the target rather than this slot.
						if (equipSlot.IsEmpty())
						{
							equipSlot.weapon = this.weapon;
							equipSlot.weaponObj = this.weaponObj;
							equipSlot.cat = this.cat;
							this.weaponObj.transform.parent = equipSlot.transform;
							this.weaponObj.transform.localPosition = new Vector3(0f, 0f, -0.5f);
							this.cat.dieFunc = new CallableAction(equipSlot.Sell);
							this.weapon = null;
							this.weaponObj = null;
							this.cat = null;
							this.drag.empty = true;
							equipSlot.drag.empty = false;
						}
						else
						{
							// Swap case: each reference is exchanged pairwise, both objects are
							// reparented, and both dieFuncs are rebound, so both slots stay
							// occupied.
							Weapon weapon = equipSlot.weapon;
							equipSlot.weapon = this.weapon;
							this.weapon = weapon;
							GameObject gameObject = equipSlot.weaponObj;
							equipSlot.weaponObj = this.weaponObj;
							this.weaponObj = gameObject;
							CatController catController = equipSlot.cat;
							equipSlot.cat = this.cat;
							this.cat = catController;
							this.weaponObj.transform.parent = this.transform;
							this.weaponObj.transform.localPosition = new Vector3(0f, 0f, -0.5f);
							equipSlot.weaponObj.transform.parent = equipSlot.transform;
							equipSlot.weaponObj.transform.localPosition = new Vector3(0f, 0f, -0.5f);
							this.cat.dieFunc = new CallableAction(Sell);
							equipSlot.cat.dieFunc = new CallableAction(equipSlot.Sell);
							this.drag.empty = false;
							equipSlot.drag.empty = false;
						}
					}
				}
			}
			else if (this.wm.throwEquipCatOff)
			{
				this.weaponObj.SetActive(true);
				UnityEngine.Object.Destroy(this.drag.dragGraphics.gameObject);
			}
			else
			{
				MissionManager.Instance().ReportCatDiscarded();
				this.Sell();
			}
			this.im.HideAllEquipSlots();
		}
	}

	public virtual void Sell()
	{
		// Sell does nothing on an empty slot, and the weapon type is read before the weapon is
		// cleared so CheckCombine still receives it.
		if (!this.IsEmpty())
		{
			WeaponType type = this.weapon.type;
			if ((UnityEngine.Object)this.drag.dragGraphics != (UnityEngine.Object)null)
			{
				// Sell stops the drag graphic and pins it at z 0 but does not destroy it.
				this.drag.dragGraphics.drag = false;
				Vector3 position = this.drag.dragGraphics.transform.position;
				int num = 0;
				position.z = (float)num;
				Transform transform = this.drag.dragGraphics.transform;
				Vector3 vector = transform.position = position;
			}
			this.drag.empty = true;
			this.weapon = null;
			UnityEngine.Object.Destroy(this.weaponObj);
			this.im.CheckCombine(type);
			if (this.im.AIOn)
			{
				AIManager.Instance().UpdateWeapons(0.1f);
			}
			this.selectUI.Show();
		}
	}

	public virtual void Main()
	{
	}
}
