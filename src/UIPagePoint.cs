/*
 * Page indicator that draws one dot per page, cloned from the point template and centred on this
 * object; the current page's dot is opaque and the others are half transparent.
 */
using System;
using UnityEngine;

[Serializable]
public class UIPagePoint : UIPage
{
	public GameObject point;
	public exSprite[] points;

	float	WIDTH = 36;

	public override void Start ()
	{
		base.Start ();
	}

	public override void Update ()
	{
		base.Update ();
	}

	/// <summary>
	/// Dots from an earlier Init are destroyed before the new ones are made.
	/// </summary>
	protected override void Init ()
	{
		if(points != null)
		{			
			for(int i =0; i < points.Length; i++)
			{
				UnityEngine.Object.Destroy(points[i].gameObject);
			}
		}
		
		points = new exSprite[maxPage];
		
		for(int i = 0; i < points.Length; i++)
		{
			var _go = (GameObject)Instantiate(point);
			_go.transform.parent = transform;
			
			// Dots are WIDTH apart and centred; with 4 pages the x offsets are -54, -18, 18 and
			// 54.
			float x = (-maxPage/2f + 0.5f + i) * WIDTH;
			
			_go.transform.localPosition = new Vector3(x, 0, -1);
			points[i] = (exSprite)_go.GetComponent("exSprite");
		}
	}

	protected override void UpdatePage ()
	{	
		
		// With a single page its only dot is hidden.
		if(maxPage == 1)
			points[0].gameObject.SetActive(false);
		else
			points[0].gameObject.SetActive(true);
			
		
		for(int i = 0; i < points.Length; i++)
		{	
			if(i == index)
			{
				int _a = 1;
				var _color 	= points[i].color;
				_color.a 	= _a;
				points[i].color = _color;
			}
			else
			{
				float _a = 0.5f;
				var _color 	= points[i].color;
				_color.a 	= _a;
				points[i].color = _color;
			}
		}
	}
}
