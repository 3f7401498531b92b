using System.Collections;
using UnityEngine;

// The speech box of DialogManager: typed-out text and an optional button that sends a message.
[System.Serializable]
public class DialogBox : MonoBehaviour
{
	public exSpriteFont text;
	public CustomButton button;
	public exSpriteFont buttonText;
	public float charInterval = 0.03f;
	private Vector3 scale;

	public virtual void Awake()
	{
		scale = transform.localScale;
	}

	public virtual void ShowDialog()
	{
		gameObject.SetActive(true);
		transform.localScale = scale;
		text.text = string.Empty;
		button.gameObject.SetActive(false);
	}

	// Types _text out, then shows a button sending _method to _target (none when _target is null).
	public virtual IEnumerator SetDialog(string _text, string _buttonText, GameObject _target, string _method)
	{
		for(int i = 1; i <= _text.Length; i++)
		{
			if(!gameObject.activeSelf)
				yield break;
			text.text = _text.Substring(0, i);
			yield return new WaitForSeconds(charInterval);
		}
		if(_target != null)
		{
			buttonText.text = _buttonText;
			button.releaseFunc = new CallableAction(delegate { _target.SendMessage(_method); });
			button.gameObject.SetActive(true);
		}
	}

	public virtual IEnumerator HideDialog()
	{
		if(!gameObject.activeSelf)
			yield break;
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f));
		yield return new WaitForSeconds(0.3f);
		gameObject.SetActive(false);
		transform.localScale = scale;
	}
}
