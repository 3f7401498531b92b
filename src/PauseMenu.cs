/*
 * Pause overlay that wires its resume and home buttons to the GameManager and shows mission
 * progress suited to the current level's mode. Die resumes the game before the player dies.
 */
using UnityEngine;
using System;

[Serializable]
public class PauseMenu : MonoBehaviour {

    public CustomButton homeBtn;
    public CustomButton resumeBtn;
    public GameManager gm;

    public MissionPanel missionPanel;
    public MissionBoard missionBoard;

    public virtual void Start ()
    {
        // Buttons call these delegates on release, so gm must be assigned before Start runs.
        resumeBtn.releaseFunc = new CallableAction(gm.GameResume);
        homeBtn.releaseFunc = new CallableAction(gm.SlideToGotobase);
    }

    public virtual void ShowMenu ()
    {
        gameObject.SetActive(true);

        EnemyManager em = EnemyManager.Instance();
        Level level = em.GetCurLevel();
        // Endless levels use the panel and daily levels use the board. Any other mode leaves both
        // objects in whatever state they were last in.
        if (level.mode == GameMode.Endless) {
            missionBoard.gameObject.SetActive(false);
            missionPanel.gameObject.SetActive(true);
            missionPanel.UpdateMission();
        }
        else if (level.mode == GameMode.DailyLevel) {
            missionBoard.gameObject.SetActive(true);
            missionPanel.gameObject.SetActive(false);
            missionBoard.UpdateMissionText();
        }
    }
	
    public virtual void HideMenu ()
    {
        gameObject.SetActive(false);
    }

    public virtual void Die ()
    {
        // The game is resumed first, so the death sequence runs unpaused.
        gm.GameResume();
        PlayerController.Instance().Die();
    }
	
}
