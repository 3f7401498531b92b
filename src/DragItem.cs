using Boo.Lang;
using UnityEngine;

/// <summary>
/// Drag handle of a weapon or equip slot. The slot's tapFunc starts a drag (stage 1); the drag ends
/// when the finger lifts. While an item is dragged over this one, hoverFunc runs, else normalFunc.
/// </summary>
[System.Serializable]
public class DragItem : MonoBehaviour
{
	public bool empty;
	public int stage;
	public DragCat dragGraphics;
	public ICallable tapFunc;
	public ICallable releaseFunc;
	public ICallable hoverFunc;
	public ICallable normalFunc;

	private static DragItem dragging;
	private bool hovering;

	public virtual void Tap()
	{
		if (tapFunc != null)
			tapFunc.Call(new object[0]);
		if (stage == 1)
			dragging = this;
	}

	public virtual void Release()
	{
		stage = 0;
		if (dragging == this)
			dragging = null;
		if (releaseFunc != null)
			releaseFunc.Call(new object[0]);
	}

	public virtual void Update()
	{
		InputManager im = InputManager.Instance();
		if (stage == 1 && !im.mouseDown)
			Release();

		bool over = false;
		if (dragging != null)
		{
			// The same cast as the drop: 100 above the finger, where the dragged cat is drawn.
			Ray ray = Camera.main.ScreenPointToRay(im.mousePos);
			RaycastHit hit;
			over = Physics.SphereCast(ray.origin + new Vector3(0, 100, -500), 50, new Vector3(0, 0, 1), out hit, 2500, 1 << 8)
				&& hit.collider.gameObject == gameObject;
		}
		if (over != hovering)
		{
			hovering = over;
			ICallable func = over ? hoverFunc : normalFunc;
			if (func != null)
				func.Call(new object[0]);
		}
	}
}
