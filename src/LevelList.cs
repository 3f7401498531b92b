/*
 * Horizontal carousel of the levels whose mode is DailyLevel, built on ScrollingList. ShowItems
 * rebuilds the cards 500 units apart under target and centres the saved stage. curIndex holds a
 * level index rather than a list position, and GetIndex maps one back to the other. When scrolling
 * stops, EndScrolling snaps to the card nearest world x 0, and Update enlarges the cards near the
 * centre and brings them forward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelList : ScrollingList
{
	public List<LevelItem> items;

	public GameObject itemObj;

	public int curIndex;

	public virtual new void Start()
	{
		base.Start();
		base.releaseFunc = new CallableAction(EndScrolling);
		ShowItems();
	}

	/// <summary>
	/// Returns the list position of the card with the given level index, or 0 when none matches;
	/// for levels 2, 5 and 7, GetIndex(5) is 1.
	/// </summary>
	public virtual new int GetIndex(int _levelIndex)
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			if (this.items[i].levelIndex == _levelIndex)
			{
				return i;
			}
		}
		return 0;
	}

	public virtual new void MoveToLevel(int _levelIndex)
	{
		this.curIndex = _levelIndex;
		// Moving target to minus the card's local x over 0.1 seconds places that card at target's
		// origin.
		iTween.MoveTo(this.target.gameObject, iTween.Hash("islocal", true, "x", 0f - this.items[GetIndex(_levelIndex)].transform.localPosition.x, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));
	}

	public virtual new void ShowItems()
	{
		if (!(this.items == null))
		{
			for (int i = 0; i < this.items.Count; i++)
			{
				UnityEngine.Object.Destroy(this.items[i].gameObject);
			}
		}
		this.items = new List<LevelItem>();
		EnemyManager enemyManager = EnemyManager.Instance();
		for (int i = 0; i < enemyManager.levels.Length; i++)
		{
			if (enemyManager.levels[i].mode == GameMode.DailyLevel)
			{
				LevelItem levelItem = (UnityEngine.Object.Instantiate(this.itemObj) as GameObject).GetComponent(typeof(LevelItem)) as LevelItem;
				levelItem.UpdateLevelInfo(i);
				levelItem.transform.parent = this.target;
				// Card n sits at x = 500n, and the scroll size is (count - 1) * 500, so three
				// cards span 1000.
				int num = 500 * this.items.Count;
				Vector3 localPosition = levelItem.transform.localPosition;
				localPosition.x = num;
				levelItem.transform.localPosition = localPosition;
				int num2 = 0;
				Vector3 localPosition5 = levelItem.transform.localPosition;
				localPosition5.y = num2;
				levelItem.transform.localPosition = localPosition5;
				int num3 = 0;
				Vector3 localPosition9 = levelItem.transform.localPosition;
				localPosition9.z = num3;
				levelItem.transform.localPosition = localPosition9;
				levelItem.list = this;
				this.items.Add(levelItem);
			}
		}
		for (int i = 0; i < this.items.Count; i++)
		{
			// When the saved stage is not a daily level, the target position and curIndex are left
			// as they were.
			if (Database.Instance().GetCurStageIndex() == this.items[i].levelIndex)
			{
				float x2 = 0f - this.items[i].transform.localPosition.x;
				Vector3 localPosition2 = this.target.transform.localPosition;
				localPosition2.x = x2;
				this.target.transform.localPosition = localPosition2;
				this.curIndex = Database.Instance().GetCurStageIndex();
			}
		}
		UpdateSize((this.items.Count - 1) * 500);
	}

	public virtual new void EndScrolling()
	{
		int index = 0;
		for (int i = 0; i < this.items.Count; i++)
		{
			// The strict comparison keeps the first of equally near cards.
			if (!(Mathf.Abs(this.items[i].transform.position.x) >= Mathf.Abs(this.items[index].transform.position.x)))
			{
				index = i;
			}
		}
		MoveToLevel(this.items[index].levelIndex);
	}

	public virtual new void Update()
	{
		base.Update();
		for (int i = 0; i < this.items.Count; i++)
		{
			// Cards within 300 units of x 0 scale up and move toward z -1: at distance 0 the scale
			// is 1.3 and z is -1, at 150 the scale is 1.15 and z is -0.5, and at 300 or more the
			// scale is 1 and z is 0.
			float num = Mathf.InverseLerp(300f, 0f, Mathf.Abs(this.items[i].transform.position.x));
			float a = Mathf.Lerp(1f, 1.3f, num);
			Vector3 localScale = this.items[i].transform.localScale;
			localScale.x = a;
			this.items[i].transform.localScale = localScale;
			float x = this.items[i].transform.localScale.x;
			Vector3 localScale4 = this.items[i].transform.localScale;
			localScale4.y = x;
			this.items[i].transform.localScale = localScale4;
			float a2 = Mathf.Lerp(0f, -1f, num);
			Vector3 localPosition = this.items[i].transform.localPosition;
			localPosition.z = a2;
			this.items[i].transform.localPosition = localPosition;
		}
	}
}
