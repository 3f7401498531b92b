/*
 * Base class for a page indicator: Init sets the page count and lets a subclass rebuild, SetIndex
 * changes the current page, and both end with the UpdatePage hook.
 */
using UnityEngine;

public class UIPage : MonoBehaviour {

	protected int 	maxPage = 0;
	protected int	index = 0;

	// Use this for initialization
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void Init(int _maxPage)
	{
		// A count of zero or less is ignored, keeping the previous count.
		if(_maxPage <= 0) return;
		maxPage = _maxPage;

		Init();
		UpdatePage();
	}
	
	public virtual void SetIndex(int _index)
	{
		if( (_index < 0) || (_index >= maxPage) ) return;
		
		index = _index;
		UpdatePage();
	}
	
	protected virtual void Init()
	{
	}
	
	protected virtual void UpdatePage()
	{	
	}
}
