using UnityEngine;

// One guided tutorial. TutorialManager.flows holds one per TutorialStage, at that index, which is
// also the flow's index in Database.tutorials. The gameplay flow's steps are driven by
// TutorialManager itself; menu flows override ShowMenu to point at the next button.
[System.Serializable]
public class TutorialFlow : MonoBehaviour
{
	public int stage;
	public bool running;
	private GameObject pointed;
	private Vector3 pointedPos;

	// Menus open and move without telling the flow, so the current step is re-applied each frame.
	public virtual void Update()
	{
		if(running)
			ShowMenu();
	}

	public virtual void StartTutorial()
	{
		if(running)
			return;
		running = true;
		stage = 0;
		ShowMenu();
	}

	public virtual void NextStage()
	{
		stage++;
	}

	public virtual void ShowMenu()
	{
	}

	public virtual void SaveFinish()
	{
		Database data = Database.Instance();
		data.tutorials[System.Array.IndexOf(TutorialManager.Instance().flows, this)] = 0;
		data.Save();
	}

	public virtual void FinishTutorial()
	{
		TutorialManager tm = TutorialManager.Instance();
		running = false;
		pointed = null;
		tm.RemoveAllHightlight();
		iTween.Stop(tm.finger.gameObject);
		tm.finger.gameObject.SetActive(false);
		tm.tipBar.Hide();
		tm.tipBar1.Hide();
		if(tm.curTutorial == this)
			tm.curTutorial = null;
	}

	// Puts the finger on the target, bobbing in real time, and shows the tip ("Tutorial" sheet);
	// a null target hides both.
	public virtual void Point(GameObject _target, string _tip)
	{
		if(_target == pointed && (_target == null || (_target.transform.position.x == pointedPos.x && _target.transform.position.y == pointedPos.y)))
			return;
		TutorialManager tm = TutorialManager.Instance();
		GameObject finger = tm.finger.gameObject;
		pointed = _target;
		iTween.Stop(finger);
		if(_target == null)
		{
			finger.SetActive(false);
			tm.tipBar.Hide();
			return;
		}
		pointedPos = _target.transform.position;
		finger.SetActive(true);
		Vector3 pos = finger.transform.position;
		pos.x = pointedPos.x;
		pos.y = pointedPos.y;
		finger.transform.position = pos;
		iTween.MoveTo(finger, iTween.Hash("y", pos.y - 30, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "ignoretimescale", true));
		tm.tipBar.Show(Language.Get(_tip, "Tutorial"));
	}

	public virtual void Done()
	{
		SaveFinish();
		FinishTutorial();
	}
}
