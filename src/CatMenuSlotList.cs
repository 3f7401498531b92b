/*
 * A scrolling list of cat upgrade slots that adds a spring after a drag. When a tap ends with
 * movement, ReleaseTapFinish records the position, and Update eases the content a further
 * springDistance in the drag direction, clamped to the list's range. A new tap, or a cat switch
 * reported by the menu controller, cancels the spring. ChangeSelectCat selects the slot whose
 * weapon matches selectedCat and unselects all the others.
 */
using CompilerGenerated;
using System;
using UnityEngine;

[Serializable]
public class CatMenuSlotList : ScrollingList
{
    public CatUpgradeSlot[] catsInfoList;
    public WeaponType selectedCat;
    public float springDistance;
    public bool isReleased;
    public Vector3 releasePos;
    public float tempTime;
    public bool moveDone;
    public CatsMenuController catsMenuController;

    public CatMenuSlotList()
    {
        springDistance = 200;
    }

    public override void Start()
    {
        base.Start();
        // A move limit of 100 is passed to the base list before the spring logic runs.
        SetMoveLimit(100);
        selectedCat = WeaponType.MachineGun;
        isReleased = false;
        springDistance = 200;
        // releaseFunc is also set again in Tap, so ReleaseTapFinish stays the release handler
        // after each tap.
        releaseFunc = new fr(this.ReleaseTapFinish);
    }

    public override void Update()
    {
        base.Update();
        // During a cat switch the spring is cancelled every frame and marked done, so it cannot
        // fight the switch.
        if (catsMenuController.IsSwithCatInCatMenuController())
        {
            isReleased = false;
            moveDone = true;
            tempTime = 0;
        }
        else if ((bool)isReleased)
        {
            // tempTime grows 6 per second, so the Lerp finishes in about 0.17 s; e.g. a release at
            // x 0 with dirSign false moves toward -200.
            tempTime += Time.deltaTime * 6;
            float resultFloat = Mathf.Lerp(releasePos.x, !dirSign ? releasePos.x - springDistance : releasePos.x + springDistance, tempTime);
            Vector3 tempScale = target.transform.localPosition;
            tempScale.x = resultFloat;
            target.transform.localPosition = tempScale;
            // Clamping between -start and -end keeps the spring from carrying the content beyond
            // the list's limits.
            float tempFloat2 = Mathf.Clamp(target.transform.localPosition.x, -start, -end);
            Vector3 tempScale2 = target.transform.localPosition;
            tempScale2.x = tempFloat2;
            target.transform.localPosition = tempScale2;
            // Mathf.Lerp clamps t, so a tempTime past 1 stays on the end position while the flags
            // are cleared.
            if (!(tempTime < 1))
            {
                moveDone = true;
                isReleased = false;
            }
        }
        else
        {
            tempTime = 0;
        }
    }

    public override void Tap()
    {
        base.Tap();
        SetMoveState(false);
        moveDone = false;
        isReleased = false;
        releaseFunc = new fr(this.ReleaseTapFinish);
    }

    public virtual void ReleaseTapFinish()
    {
        // A tap without any drag leaves isReleased false, so no spring follows.
        if ((bool)moved)
        {
            isReleased = true;
            releasePos = target.transform.localPosition;
        }
    }

    public virtual void ChangeSelectCat()
    {
        // Each slot's CatUpgradeSlot is fetched so its selectUI can be toggled; exactly the
        // matching weapons end up selected.
        for (int i = 0; i < catsInfoList.Length; i++)
        {
            CatUpgradeSlot obj = null;
            if (selectedCat == catsInfoList[i].weapon)
            {
                obj = (CatUpgradeSlot)((catsInfoList[i].GetComponent(typeof(CatUpgradeSlot))) as CatUpgradeSlot);
                obj.selectUI.Select();
            }
            else
            {
                obj = (CatUpgradeSlot)((catsInfoList[i].GetComponent(typeof(CatUpgradeSlot))) as CatUpgradeSlot);
                obj.selectUI.Unselect();
            }
        }
    }
}
