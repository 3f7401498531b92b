using UnityEngine;

// The tutorial's instruction bar (also shown while Time.timeScale is 0).
[System.Serializable]
public class TipBar : MonoBehaviour
{
	public exSpriteFont text;

	public virtual void Show(string _text)
	{
		text.text = _text;
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
