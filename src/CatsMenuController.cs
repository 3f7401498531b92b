/*
 * Turns a horizontal swipe over the cats list into a move to the previous or next bought cat. Tap
 * records the press position and the release callback sets releaseTap. The following Update then
 * compares the press with the current mouse position in world space, and UpdateList scrolls the
 * list.
 */
using UnityEngine;

[System.Serializable]
public class CatsMenuController : CustomButton
{
	public GameObject catsList;
	public Vector3	touchPos;
	public float	MOVELIMIT = 30;
	public bool		releaseTap;

	public CatMenuSlotList	catsMenuSlotList;
	public int		curIndex;

	public virtual void Start() 
	{
		touchPos = Vector3.one;
		releaseTap = false;
		releaseFunc = new CallableAction(ReleaseTap);
		if (catsMenuSlotList == null) {
			catsMenuSlotList = catsList.transform.parent.GetComponent(typeof(CatMenuSlotList)) as CatMenuSlotList;
		}
		curIndex = 0;
	}

	public override void Update() 
	{
		base.Update();
		// Runs once per release, since the flag is cleared at the end of this block.
		if (releaseTap)
		{
			catsMenuSlotList.SetMoveState(false);

			Vector3 firstPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, Camera.main.nearClipPlane));
			Vector3 secondPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
			float dist = secondPos.x - firstPos.x;
			// MOVELIMIT is measured in world units along x; smaller drags are ignored.
			if ( Mathf.Abs(dist) > MOVELIMIT)
			{
				if (dist > 0)
				{
					// Steps back to the nearest bought cat; if none before it is bought, the loop
					// ends at index 0.
					for (int i = curIndex; i > 0; --i) {
						curIndex --;
						if (catsMenuSlotList.catsInfoList[curIndex].HasBought()) {
							break;
						}
					}
					UpdateList();
				}
				else
				{
					for (int i = curIndex; i < catsMenuSlotList.catsInfoList.Length - 1; ++i) {
						curIndex ++;
						if (catsMenuSlotList.catsInfoList[curIndex].HasBought())
							break;
					}
					UpdateList();
				}
			}
			releaseTap = false;
		}
	}
	
	public virtual bool IsSwithCatInCatMenuController() { return releaseTap;	}

	public virtual void ReleaseTap()
	{
		releaseTap = true;
	}
	
	public override void Tap()
	{
		base.Tap();
		touchPos = Input.mousePosition;
	}

	public virtual void UpdateList()
	{
		Vector3 v = catsList.transform.localPosition;
		if (curIndex < 0)
			curIndex = 0;
		if (curIndex > 14)
			curIndex = 14;

		catsMenuSlotList.catsInfoList[curIndex].ShowUpgrade();

		if (curIndex <= 9)
		{
			// Slots are 220 units apart; for example, index 3 gives x = -460. From index 10 on,
			// the list stays at -1780, the same position as index 9.
			v.x = 200 - curIndex * 220;
			catsList.transform.localPosition = v;
		}
		else
		{
			v.x = -1780;
			catsList.transform.localPosition = v;
		}
	}
}
