using System.Collections;
using UnityEngine;

// Feeding the cat selected in CatsMenu (coins already paid): a food reel picks a CatFood, the cat's
// favourite gives double mood.
[System.Serializable]
public class FoodSlotMenu : BasePanel
{
	public exSpriteAnimation food;
	public float moodPoint = 0.25f;
	public float spinTime = 1;

	public virtual void SlotFood()
	{
		CatsMenu catsMenu = MenuSystem.Instance().catsMenu;
		Weapon cat = WeaponManager.Instance().weapons[(int)catsMenu.catMenuSlotList.selectedCat];
		CatFood result = (CatFood)Random.Range(0, 3);
		ShowMenu();
		catsMenu.AddMoodPoint(result == cat.favourite ? moodPoint * 2 : moodPoint);
		StartCoroutine(Spin(result));
		if(TutorialManager.Instance().InTutorial(TutorialStage.FeedCat))
			TutorialManager.Instance().curTutorial.NextStage();
	}

	public virtual IEnumerator Spin(CatFood _result)
	{
		for(float t = 0; t < spinTime; t += 0.1f)
		{
			food.SetFrame("CatFood", Random.Range(0, 3));
			yield return new WaitForSeconds(0.1f);
		}
		food.SetFrame("CatFood", (int)_result);
	}
}
