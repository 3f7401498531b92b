/*
 * Grants the day's login reward to the database, saves it, then shows the panel with the reward
 * list and login day; pressing OK hides it.
 */
using UnityEngine;

[System.Serializable]
public class DailyRewardPanel : BasePanel
{	
	public CustomButton okBtn;
	public QuestionMenu questionMenu;
	public RewardList list;
	public exSpriteFont tLogonDay;
	
	public override void ShowMenu()
	{	
		Database d = Database.Instance();
		MenuSystem m = MenuSystem.Instance();
		
		// Unless the ready menu is current, the panel neither opens nor grants anything.
		if (m.curMenu != m.readyMenu)
		{
			return;
		}

		okBtn.releaseFunc = new CallableAction(GetQuestion);
		
		DailyRewardManager manger=DailyRewardManager.Instance();
		// The level is zero-based, and the tip shows index+1, so level 0 reads as day 1.
		int index=manger.currentRewardLevel;
		list.ShowItems(index); 
		CReward reward=manger.GetRewardInfo();
		// display the logon day
		tLogonDay.text=string.Format(Language.Get("DailyRewardTip","Tip"),index+1);
		// give user his reward
		if(reward.rewardType==ERewardType.Coins)
			d.AddCoins(reward.amount);
		else if(reward.rewardType==ERewardType.Fish){
			d.AddFish(reward.amount);
		}
		else if(reward.rewardType==ERewardType.Item){
			d.shipSkills[(int)reward.item].count+=reward.amount;
		}else if(reward.rewardType==ERewardType.Stamina){
			d.AddStamina(reward.amount);
		}
		// The reward is saved before the panel appears.
		d.Save();
		
		base.ShowMenu();

		
	}
	
	public virtual void GetQuestion ()
	{
		HideMenu();		
	}
}
