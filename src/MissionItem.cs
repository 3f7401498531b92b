/*
 * Displays one mission row. SetMissionText stores the detail and fills in the description, reward,
 * grade frame and progress, tinting the grade black until the mission is cleared. InitCount puts
 * an unfinished mission's progress back to zero so that CountMission, run as a coroutine, can
 * count it up again over about one second with a sound each frame. When the mission was cleared in
 * this level, CountMission then turns the grade white, plays the rank-up sound, pops the reward
 * icon and swaps it for the clear marker. SetMissionText must run first, since the other methods
 * read detail.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UniParseJSON;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MissionItem : MonoBehaviour
{
    public exSpriteFont tDescription;
    public exSpriteFont tReward;
    public GameObject progressObj;
    public HPbar progressBar;
    public exSpriteFont tProgress;
    public exSpriteAnimation grade;
    public exSpriteAnimation rewardAnimation;
    public GameObject clearObj;
    private MissionDetail detail;
    private int stage;
    public float lerpValue;

    public virtual void InitCount()
    {
        // Cleared missions keep the display SetMissionText gave them; only unfinished ones are
        // reset.
        if (!detail.IsClear())
        {
            tProgress.text = string.Format("{0}/{1}", 0, detail.goal);
            clearObj.SetActive(false);
            tReward.gameObject.SetActive(true);
            rewardAnimation.gameObject.SetActive(true);
            progressBar.SetValue(0f);
        }
    }

    public virtual IEnumerator CountMission()
    {
        // Missions that are already cleared or have zero progress skip the animation and keep
        // their current display.
        if (detail.IsClear() || detail.progress == 0) 
            yield break;
        
        clearObj.SetActive(false);
        tReward.gameObject.SetActive(true);
        rewardAnimation.gameObject.SetActive(true);
        // This local hides the public lerpValue field, so the coroutine leaves the field
        // unchanged.
        float lerpValue = 0;
        AudioManager am = AudioManager.Instance();
        
        while ((float)lerpValue < 1f)
        {
            lerpValue += TimerController.deltaTime;
            am.PlaySound(am.dong);
            // Example: progress 7, goal 10, lerp 0.5 gives floor(3.5) = 3, so the text shows
            // "3/10" and the bar 0.35.
            tProgress.text = string.Format("{0}/{1}", Mathf.Floor((float)detail.progress * (float)lerpValue), detail.goal);
            progressBar.SetValue((float)detail.progress * (float)lerpValue / (float)detail.goal);
            yield return new WaitForEndOfFrame();
        }
        
        // The last step can overshoot 1, so the value is pinned to 1 for an exact final count and
        // bar.
        lerpValue = 1;
        tProgress.text = string.Format("{0}/{1}", Mathf.Floor((float)detail.progress * (float)lerpValue), detail.goal);
        progressBar.SetValue((float)detail.progress * (float)lerpValue / (float)detail.goal);
        
        // Reaching here means IsClear was false at the start, so only a clear earned in this level
        // gets the reward effect.
        if (detail.IsClearInLevel())
        {
            ((exSprite)((this.grade.GetComponent(typeof(exSprite))) as exSprite)).color = Color.white;
            am.PlaySFX(am.rankUp);
			iTween.ScaleFrom(rewardAnimation.gameObject, iTween.Hash(new object[]
			{
				"x",
				2,
				"y",
				2,
				"time",
				0.3f,
				"easeType",
				iTween.EaseType.spring
			}));
			// The half-second wait lets the icon pop play before the reward is swapped for the
			// clear marker.
			yield return new WaitForSeconds(0.5f);
            tReward.gameObject.SetActive(false);
            rewardAnimation.gameObject.SetActive(false);
            clearObj.SetActive(true);
        }
    }

    public virtual void SetMissionText(MissionDetail _detail, bool _showProgress, int _grade)
    {
        detail = _detail;
        MissionManager missionManager = MissionManager.Instance();
        tDescription.text = missionManager.GetMissionDescription(_detail);
        tReward.text = GetRewardText(_detail);
        grade.SetFrame("MissionGrade", _grade);
        grade.Pause();
        if (!_detail.IsClear())
        {
            ((exSprite)((this.grade.GetComponent(typeof(exSprite))) as exSprite)).color = Color.black;
            clearObj.SetActive(false);
        }
        else
        {
            ((exSprite)((this.grade.GetComponent(typeof(exSprite))) as exSprite)).color = Color.white;
            tReward.gameObject.SetActive(false);
            rewardAnimation.gameObject.SetActive(false);
            clearObj.SetActive(true);
        }
        progressObj.SetActive(_showProgress);
        // A clear earned in this level shows a full goal/goal bar whatever the raw progress is.
        if (_detail.IsClearInLevel())
        {
            tProgress.text = string.Format("{0}/{1}", _detail.goal, _detail.goal);
            progressBar.SetValue(1f);
        }
        else
        {
            tProgress.text = string.Format("{0}/{1}", _detail.progress, _detail.goal);
            progressBar.SetValue((float)_detail.progress * 1f / (float)_detail.goal);
        }
    }

    public virtual string GetRewardText(MissionDetail _detail)
    {
        string text = _detail.reward;
        Hashtable hashtable = null;
        string text2;
        // The reward is a JSON object; keys are tried in the order exp, coins, fish, cookies, and
        // the first match sets icon frame 3, 0, 1 or 2 and text such as "x50" for {"coins":50}.
        if (text != string.Empty)
        {
            object o = JSONHelper.JsonDecode(text);
            if (!(o is Hashtable))
            {
                // A decoded value that is not a Hashtable is coerced into one before its keys are
                // read.
                o = RuntimeServices.Coerce(o, typeof(Hashtable));
            }
            hashtable = (Hashtable)o;
            if (hashtable.ContainsKey("exp"))
            {
                rewardAnimation.SetFrame("RewardIcon", 3);
                text2 = string.Format("x{0}", (object)hashtable["exp"]);
            }
            else if (hashtable.ContainsKey("coins"))
            {
                rewardAnimation.SetFrame("RewardIcon", 0);
                text2 = string.Format("x{0}", (object)hashtable["coins"]);
            }
            else if (hashtable.ContainsKey("fish"))
            {
                rewardAnimation.SetFrame("RewardIcon", 1);
                text2 = string.Format("x{0}", (object)hashtable["fish"]);
            }
            else if (hashtable.ContainsKey("cookies"))
            {
                rewardAnimation.SetFrame("RewardIcon", 2);
                text2 = string.Format("x{0}", (object)hashtable["cookies"]);
            }
            else
            {
                // An object without any of the four keys yields null text and leaves the icon
                // frame unchanged.
                text2 = null;
            }
        }
        else
        {
            // An empty reward string gives empty text and does not touch the icon.
            text2 = string.Empty;
        }
        return text2;
    }

    public virtual void Main()
    {
    }
}
