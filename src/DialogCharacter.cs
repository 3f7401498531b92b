using System.Collections;
using UnityEngine;

// The cat of DialogManager; it pops in and shrinks away.
[System.Serializable]
public class DialogCharacter : MonoBehaviour
{
	private Vector3 scale;

	public virtual void Awake()
	{
		scale = transform.localScale;
	}

	public virtual void ShowCharacter()
	{
		gameObject.SetActive(true);
		transform.localScale = scale;
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}

	// Started on every slide away from the result screen, shown or not.
	public virtual IEnumerator HideCharacter()
	{
		if(!gameObject.activeSelf)
			yield break;
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f));
		yield return new WaitForSeconds(0.3f);
		gameObject.SetActive(false);
		transform.localScale = scale;
	}
}
