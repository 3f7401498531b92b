using UnityEngine;

[System.Serializable]
public class UICount : MonoBehaviour {
	
	public GameObject[] gameObjects;
	
	// Use this for initialization
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	/// <summary>
	/// Turns on the first _num objects and turns off the rest; a count above the array length is
	/// capped, and a count of zero or less hides all of them.
	/// </summary>
	public void ShowGameObejct(int _num)
	{
		if(_num > (gameObjects.Length)) _num = gameObjects.Length;
	
		for(int i = 0; i < gameObjects.Length; i++)
			if(i < _num)
				gameObjects[i].SetActive(true);
			else
				gameObjects[i].SetActive(false);
	}
}
