/*
 * One card in the daily level carousel that shows its level's name from EnemyManager. A tap on the
 * centred card saves that level as the current stage and opens the ready panel; a tap on any other
 * card scrolls the list to it.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelItem : MonoBehaviour
{
	public exSprite preview;

	public exSpriteFont tLevelName;

	public int levelIndex;

	public CustomButton btn;

	public LevelList list;

	public virtual void UpdateLevelInfo(int _levelIndex)
	{
		EnemyManager enemyManager = EnemyManager.Instance();
		this.levelIndex = _levelIndex;
		this.tLevelName.text = enemyManager.levels[this.levelIndex].name;
	}

	public virtual void Start()
	{
		this.btn.releaseFunc = new CallableAction(Select);
	}

	public virtual void Select()
	{
		if (this.list.curIndex == this.levelIndex)
		{
			MenuSystem menuSystem = MenuSystem.Instance();
			Database.Instance().SetCurStage(this.levelIndex);
			Database.Instance().Save();
			menuSystem.readyMenu.readyPanel.ShowMenu();
		}
		else
		{
			this.list.MoveToLevel(this.levelIndex);
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
