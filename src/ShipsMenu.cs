/*
 * Ship screen that shows its ship board on entry and slides back to the ready menu from either its
 * back button or the back key, which ShowMenu rebinds on every entry.
 */
using UnityEngine;

public class ShipsMenu : GameMenu
{
	public CustomButton backBtn;
	public ShipBoard shipBoard;
	
	public virtual void Start()
	{
		backBtn.releaseFunc = new CallableAction(SlideToReadyMenu);
	}
	
	public override void ShowMenu()
	{
		base.ShowMenu();
		shipBoard.Show();
		InputManager.Instance().ClearBackFunction();
		InputManager.Instance().AddBackFunction(new CallableAction(SlideToReadyMenu));
	}
	
	public virtual void SlideToReadyMenu()
	{
		SlideTo(MenuSystem.Instance().readyMenu);
	}
}
