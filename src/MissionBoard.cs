using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A list of MissionItem rows (the daily level's missions), counted up on the result screen.
[System.Serializable]
public class MissionBoard : MonoBehaviour
{
	public MissionItem itemObj;
	public float rowHeight = 100;
	public bool finished;
	private List<MissionItem> items = new List<MissionItem>();

	public virtual void UpdateMissionText()
	{
		SetMissions(MissionManager.Instance().GetCurMissions().ToArray());
	}

	public virtual void SetMissions(MissionDetail[] _missions)
	{
		for(int i = 0; i < items.Count; i++)
			Destroy(items[i].gameObject);
		items.Clear();
		for(int i = 0; i < _missions.Length; i++)
		{
			MissionItem item = ((GameObject)Instantiate(itemObj.gameObject)).GetComponent(typeof(MissionItem)) as MissionItem;
			item.gameObject.SetActive(true);
			item.transform.parent = transform;
			item.transform.localPosition = new Vector3(0, -i * rowHeight, -0.01f);
			item.SetMissionText(_missions[i], true, i);
			items.Add(item);
		}
	}

	// Counts each row up from zero, then makes this run's clears permanent and pays their rewards.
	public virtual IEnumerator CountResult()
	{
		finished = false;
		for(int i = 0; i < items.Count; i++)
			items[i].InitCount();
		for(int i = 0; i < items.Count; i++)
			yield return StartCoroutine(items[i].CountMission());
		MissionManager.Instance().UpdateLevelClear();
		finished = true;
	}
}
