using UnityEngine;

// The in-game banner naming a cleared mission; clears reported outside a run are not shown.
[System.Serializable]
public class ObjectiveCompleteNotification : MonoBehaviour
{
	public bool ingame;
	public GameObject board;
	public exSpriteFont text;
	public float showTime = 2;
	private float toggle;

	public virtual void ShowNotification(string _text)
	{
		if(!ingame)
			return;
		text.text = _text;
		board.SetActive(true);
		toggle = showTime;
	}

	public virtual void Update()
	{
		if(toggle <= 0)
			return;
		toggle -= TimerController.realDeltaTime;
		if(toggle <= 0)
			board.SetActive(false);
	}
}
