using UnityEngine;

// The talking cat of the result screen: a character and its speech box.
[System.Serializable]
public class DialogManager : MonoBehaviour
{
	public DialogCharacter character;
	public DialogBox db;
	public int tipCount = 10;

	// Says one of the "ResultTip_<n>" lines ("CatTalk" sheet), with no button.
	public virtual void RandomResultTip()
	{
		character.ShowCharacter();
		db.ShowDialog();
		StartCoroutine(db.SetDialog(Language.Get("ResultTip_" + Random.Range(0, tipCount), "CatTalk"), null, null, null));
	}
}
