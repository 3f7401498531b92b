/*
 * Stats popup shown while its button is held: it follows the pointer horizontally within a fixed
 * world range and shows the time until the next stamina recharge. Press shows it, release hides
 * it, and Update hides it whenever the button is not in stage 1.
 */
using UnityEngine;
using System;

////this script control statsMenu behaviour.

[Serializable]
public class StatsMenu : MonoBehaviour {

	public CustomButton statsBtn;
	public GameObject stats;
	public exSpriteFont textStats;

	public ScoreManager sm;
	public Database data;
    public TimeSpan timeToGo;

	public virtual void Start() {
        statsBtn.tapFunc = new CallableAction(ShowText);
        statsBtn.releaseFunc = new CallableAction(HideText);
	}

	public virtual void ShowText() {
		stats.SetActive(true);

		// The pointer's world x is applied and then clamped to -900..-400, e.g. a pointer at -200
		// puts the popup at -400.
		float tempX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
		Vector3 pos = stats.transform.position;;
		pos.x = tempX;
		stats.transform.position = pos;

		tempX = Mathf.Clamp(stats.transform.position.x, -900, -400);
		pos = stats.transform.position;
		pos.x = tempX;
		stats.transform.position = pos;
        
        float time = (data.player.totalTime / 3600);
    }

	public virtual void HideText() {
		stats.SetActive(false);
	}
	
	public virtual void Update() {
		// While held, position and countdown are refreshed every frame.
		if (statsBtn.stage == 1) {
			float tempX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			Vector3 pos = stats.transform.position;;
			pos.x = tempX;
			stats.transform.position = pos;

			tempX = Mathf.Clamp(stats.transform.position.x, -900, -400);
			pos = stats.transform.position;
			pos.x = tempX;
			stats.transform.position = pos;

            // Shown as minutes and two-digit seconds, e.g. 4 minutes 7 seconds gives 4:07. At or
            // above max stamina it shows Max Stamina instead.
            timeToGo = Database.Instance().player.nextRechargeTime - DateTime.Now;
            if (Database.Instance().player.GetStamina() < StaminaManager.Instance().maxStamina)
                textStats.text = "Count Down: " + string.Format("{0}:{1:D2}", timeToGo.Minutes, timeToGo.Seconds);
            else
                textStats.text = "Max Stamina";
		}
		else {
			HideText();
		}
	}
}
