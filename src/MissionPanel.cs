/*
 * Shows the current mission from MissionManager: its description, experience reward, progress bar
 * and icon. After a stage, ShowResultMissionMenu plays the clear sequence as a coroutine. If the
 * mission is cleared, it writes the reward into ResultMenu, plays the clear animation, advances to
 * the next mission, and slides the board out and back with that mission through SwitchMission.
 * okBtn stays disabled until the sequence ends. It is then wired to HideMenu, which shows the
 * result menu before hiding. UpdateMission also reruns when the language changes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionPanel : BasePanel
{
	public exSpriteFont textMission;
	public exSprite clear;
	public GameObject board;
	public HPbar progressBar;
	public exSpriteFont textProgress;
	public exSpriteFont textExp;
	public ResultMenu resultMenu;
	public CustomButton okBtn;
	public GameObject clearObj;
	public GameObject newObj;
	
	public GameObject missionIcon;
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void ShowMenu()
	{
		UpdateMission();
		base.ShowMenu();
	}
	
	public virtual void UpdateMission()
	{
		MissionManager mm = MissionManager.Instance();
		
		MissionDetail curMission = mm.GetCurMission();
		textMission.text = mm.GetCurMissionDescription();
		
		// For a mission worth 50 exp, the text is "+50 " followed by the localized EXP label.
		textExp.text = string.Format("+{0} {1}",curMission.exp,Language.Get("EXP","Menu"));
        
        // A cleared mission shows a full bar and goal/goal whatever its stored progress is; for
        // example, a goal of 10 shows "10/10".
        if(curMission.IsClear())
        {
        	if(clear != null)
	        	clear.color = new Color(255/255.0f,184/255.0f,0);
	        	
             if(progressBar != null)
             {
            	progressBar.SetValue(1);
            	textProgress.text = curMission.goal + "/" + curMission.goal;
            }
        }
        else
        {
        	if(clear != null)
            	clear.color = new Color(35/255.0f,71/255.0f,92/255.0f);
            	
            if(progressBar != null)
            {
            	progressBar.SetValue(mm.GetProgress(curMission));
            	textProgress.text = curMission.progress + "/" + curMission.goal;
            }
        }
        
        GameObject missionPrefab = MissionManager.Instance().GetCurMissionIcon();
        
        // Any previous icon instance is destroyed on every update, so repeated calls never stack
        // icons.
        if(missionIcon != null)
        	GameObject.Destroy(missionIcon);
        
        if(missionPrefab != null)
        {
	        missionIcon = (GameObject)GameObject.Instantiate(missionPrefab);
	        missionIcon.transform.localScale = new Vector3(1.3f,1.3f,1);
	        missionIcon.transform.parent = textMission.transform.parent;
	        // The position is set after parenting, so it is local to the mission text's parent.
	        missionIcon.transform.localPosition = new Vector3(-455,40,-0.01f);
        }
        
	}
	
	public virtual IEnumerator SwitchMission()
	{
		
		MissionManager.Instance().LoadMission(EnemyManager.Instance().GetCurLevel());
		
		AudioManager am = AudioManager.Instance();
		
		// Saves the board's resting height so the second tween brings it back there.
		Vector3 boardPos = new Vector3();
		boardPos = board.transform.localPosition;
		
		iTween.MoveTo(board, iTween.Hash("islocal", true, "y", 1000, "time", 0.3f,"easetype",iTween.EaseType.easeInQuad));
		am.PlaySound(am.menuPush);
		
		// This wait is shorter than the 0.3 s exit tween. The text is then swapped and the board
		// jumps to y -1000 before rising back into place.
		yield return new WaitForSeconds(0.2f);
		
		UpdateMission();
		board.SetActive(true);
		int offest = -1000;
		Vector3 vec = board.transform.localPosition;
		vec.y = offest;
		board.transform.localPosition = vec;
		iTween.MoveTo(board, iTween.Hash("islocal", true, "y", boardPos.y, "time", 0.3f,"easetype",iTween.EaseType.easeInQuad));
		am.PlaySound(am.menuPush);
		
		yield return new WaitForSeconds(0.2f);
		
	}  
	
	public override void HideMenu()
	{
		resultMenu.ShowResult();
		base.HideMenu();
	}
	
	public virtual void ChangedLanguage(LanguageCode _code)
	{
		UpdateMission();
	}
	
	public virtual IEnumerator ShowResultMissionMenu()
	{
    
    	ShowMenu();
		Stats.Analytics.ShowAdBanner();		
   			// The clear marker starts in the uncleared color even for a cleared mission, so it can
   			// change color after the animation.
   			if(clear != null)
	        	clear.color = new Color(35/255.0f,71/255.0f,92/255.0f);
	        	
		okBtn.SetEnabled(false);
		Animator animator = null;
		if(clearObj != null)
		{
			clearObj.SetActive(true);
			// animator stays null when clearObj is null; every later use is behind the same null
			// check.
			animator = clearObj.GetComponent(typeof(Animator)) as Animator;
    		animator.Play("MissionClear_Idle");
		}
		if(newObj != null)
			newObj.SetActive(false);
		MissionDetail curMission = MissionManager.Instance().GetCurMission();
		if(MissionManager.Instance().GetCurMission().IsClear())
		{
			resultMenu.sClear.gameObject.SetActive(true);
			resultMenu.sClear.color = new Color(255/255.0f,184/255.0f,0);
			resultMenu.tMissionReward.text = string.Format("+{0} {1}",curMission.exp,Language.Get("EXP","Menu"));
			resultMenu.expAdd = curMission.exp;
			if(clearObj != null)
			{
				clearObj.SetActive(true);
				animator.Play("MissionClear");
			}
			// Timing: 1 s of clear animation, then the color change, the new badge and a sound,
			// then another 1 s before the mission advances.
			yield return new WaitForSeconds(1);
			
			if(clear != null)
	        	clear.color = new Color(255/255.0f,184/255.0f,0);
	        	
			if(newObj != null)
					newObj.SetActive(true);
			AudioManager am = AudioManager.Instance();
			am.PlaySFX(am.rankUp);
			yield return new WaitForSeconds(1);
			Debug.Log("SetNextMission");
			// The mission advances before SwitchMission starts, so the board's return half shows
			// the next mission. SwitchMission runs as its own coroutine alongside the final 1 s
			// wait.
			MissionManager.Instance().SetNextMission();
			StartCoroutine(SwitchMission());
			if(clearObj != null)
				clearObj.SetActive(false);
			yield return new WaitForSeconds(1);
		}
		else
		{
			// Without a clear, no experience is added and the reward line is emptied.
			resultMenu.expAdd = 0;
			resultMenu.tMissionReward.text = string.Empty;
		
			resultMenu.sClear.color = new Color(35/255.0f,71/255.0f,92/255.0f);
			resultMenu.sClear.gameObject.SetActive(false);
		}
		okBtn.SetEnabled(true);
		// OK can only be pressed after the whole sequence, and pressing it runs HideMenu.
		okBtn.releaseFunc = new CallableAction(HideMenu);
	}  
}
