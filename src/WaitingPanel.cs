/*
 * Connecting overlay with animated dots. Its close button appears only after interval seconds of
 * timer-controlled real time since the last ShowMenu.
 */
using UnityEngine;
using System;

[Serializable]
public class WaitingPanel : BasePanel {

	public exSpriteFont msg;

	private float waitingCounter = 0;
	private float toggle = 0;
	public float interval = 10;

	/// <summary>
	/// Base ShowMenu runs only when the panel is not already active, but each call restarts the
	/// delay and hides the close button again.
	/// </summary>
	public override void ShowMenu ()
	{
		if (!gameObject.activeInHierarchy)
			base.ShowMenu();
		toggle = 0;

		backBtn.gameObject.SetActive(false);
	}

    public virtual void ShowCloseBtn() {
        backBtn.gameObject.SetActive(true);
    }

	public virtual void Update ()
	{
		if (toggle < interval) {
			toggle += TimerController.realDeltaTime;
		}
		else {
			ShowCloseBtn();
		}

        // The counter grows 3 per second and wraps to 0 once past 11, so from 0 to 11 dots show.
        // E.g. after 2 seconds it is 6, giving 6 dots.
        waitingCounter += 3 * TimerController.realDeltaTime;
        if (waitingCounter > 11)
            waitingCounter = 0;

		string dots = string.Empty;
		for (int i = 0; i < Mathf.Floor(waitingCounter); i++) {
            dots += ".";
		}
		msg.text = string.Format("{0}{1}", Language.Get("ConnectingTip", "Tip"), dots);
	}
}
