using UnityEngine;

/// <summary>
/// Badge that shows a count and hides itself when the count is zero or negative.
/// </summary>
public class UIButtonNum : MonoBehaviour {
	
	public exSpriteFont numText;
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void ShowWithNum(int _num)
	{
		if(_num <= 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			numText.text = _num.ToString();
		}
	}
}
