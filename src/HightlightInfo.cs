using UnityEngine;

// An object pulled in front by TutorialManager.HightlightObject, with its original z.
[System.Serializable]
public class HightlightInfo
{
	public GameObject obj;
	public float lastPos;
}
