/*
 * ShowItems destroys the labels of the previous call, then clones itemObj once per reward in
 * DailyRewardManager's table, left to right; _dayIndex is the zero-based index of today.
 */
using System.Collections.Generic;
using UnityEngine;

// The daily login rewards in a row, one label per day: days taken greyed, today highlighted.
[System.Serializable]
public class RewardList : MonoBehaviour
{
	public exSpriteFont itemObj;
	public float spacing = 120;
	private List<exSpriteFont> items = new List<exSpriteFont>();

	public virtual void ShowItems(int _dayIndex)
	{
		CReward[] rewards = DailyRewardManager.Instance().rewards;
		for(int i = 0; i < items.Count; i++)
			Destroy(items[i].gameObject);
		items.Clear();
		for(int i = 0; i < rewards.Length; i++)
		{
			exSpriteFont item = ((GameObject)Instantiate(itemObj.gameObject)).GetComponent(typeof(exSpriteFont)) as exSpriteFont;
			item.gameObject.SetActive(true);
			item.transform.parent = transform;
			// Label i sits i * spacing to the right, e.g. the fourth label at x = 360 with the
			// default spacing of 120.
			item.transform.localPosition = new Vector3(i * spacing, 0, -0.01f);
			// The day number counts from 1, with the amount and reward name on a second line, e.g.
			// index 2 with amount 50 reads 3 over +50 and the name.
			item.text = string.Format("{0}\n+{1} {2}", i + 1, rewards[i].amount, RewardName(rewards[i]));
			Color color = i < _dayIndex ? Color.gray : (i == _dayIndex ? Color.yellow : Color.white);
			item.topColor = color;
			item.botColor = color;
			items.Add(item);
		}
	}

	private string RewardName(CReward _reward)
	{
		switch(_reward.rewardType)
		{
		case ERewardType.Coins: return Language.Get("coins", "Menu");
		case ERewardType.Fish: return Language.Get("fish", "Menu");
		case ERewardType.Stamina: return Language.Get("cookies", "Menu");
		case ERewardType.Exp: return Language.Get("EXP", "Menu");
		// Any other reward type is named by its item's enum name, looked up in the Menu sheet.
		default: return Language.Get(_reward.item.ToString(), "Menu");
		}
	}
}
