/*
 * Builds one list entry per ship skill and stacks the entries vertically as a scrolling list in
 * which at most one entry is expanded. Awake creates the entries once from the database, ShowList
 * resets them and selects the first, and Select records which entry is current. UpdateLayout then
 * places the entries top-down and sizes the scroll area from the total height. curIndex is shared
 * by these methods and stays -1 while nothing is selected.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemList : ScrollingList {
    public List<ListItem> items;
    /// <summary>
    /// Index into items of the expanded entry, or -1 when none is expanded; UpdateLayout gives this
    /// entry the taller slot.
    /// </summary>
    public int curIndex;
    public GameObject itemObject;

    public ItemList()
    {
        curIndex = -1;
    }

    public override void Awake()
    {
        // Clearing first keeps entries left in the serialized list from being duplicated alongside
        // the new instances.
        items.Clear();
        int i;
        Database db = Database.Instance();
        for (i = 0; i < db.shipSkills.Length; ++i)
        {
            ListItem listItem = (ListItem)((GameObject)Instantiate(itemObject, target.position, Quaternion.identity)).GetComponent(typeof(ListItem));
            listItem.transform.parent = target;
            listItem.skill = db.shipSkills[i].type;
            listItem.list = this;
            items.Add(listItem);
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public virtual void ShowList()
    {
        curIndex = -1;
        int i;
        for (i = 0; i < items.Count; ++i)
        {
            items[i].UpdateState();
            items[i].Shrink(true);
        }
        UpdateLayout(true);
        SetOriginPos();
        if (items.Count > 0)
            items[0].Select();
    }

    public virtual void Select(ListItem _item)
    {
        // The previous entry is collapsed before the new index is searched; if _item is not in
        // items, curIndex keeps its old value.
        if (curIndex != -1)
            items[curIndex].Shrink(false);
        int i;
        for (i = 0; i < items.Count; ++i)
        {
            if (items[i] == _item)
                curIndex = i;
        }
    }

    public virtual void UpdateLayout(bool _immediate)
    {
        float curY = 0;

        for (int i = 0; i < items.Count; ++i)
        {
            if (_immediate)
                items[i].transform.localPosition = new Vector3(items[i].transform.localPosition.x, curY, items[i].transform.localPosition.z);
            else
                iTween.MoveTo(items[i].gameObject, iTween.Hash(
                    "islocal", true,
                    "time", 0.1f,
                    "y", curY,
                    "EaseType", iTween.EaseType.linear));



            // The selected entry takes 280 units and the others 160: with three entries and
            // curIndex 1 they sit at 0, -160 and -440, curY ends at -600, and the size passed on
            // is 600 - 545 = 55.
            if (i == curIndex)
                curY -= 280;
            else
                curY -= 160;
        }
        UpdateSize(-curY - 545);
    }
}
