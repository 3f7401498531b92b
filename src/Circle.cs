/*
 * Draws a circle outline of the given radius through a LineRenderer with num points; Awake sets
 * the point count and Start places the points.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Circle : MonoBehaviour {
	public int num;	
	public LineRenderer line;
	
	public float radius;
	public float maxRadius;
	
	public Circle (){
		num = 50;
		radius = 10;
		maxRadius = 300;
	} 
	
	public Color color;
	
	public void Awake ()
	{
		color = new Color (1,1,1,1);
		line.SetVertexCount(num);
	}
	
	public void Start ()
	{
		line.SetColors(color, color);
		// The step is 2π/(num-1), so with num 50 the points span 49 segments from 0 to 2π, and the
		// last point meets the first.
		float angle = 2.0f * Mathf.PI / (num-1 );
		float currAngle = 0.0f;
		for (int i = 0; i < num; i++) 
		{
			 line.SetPosition(i, new Vector3(radius * Mathf.Cos(currAngle),
			                                 radius * Mathf.Sin(currAngle),
			                                 0));		
			currAngle += angle;
		}
		
		// Puts the last point exactly on the first, removing rounding drift from the summed angle.
		line.SetPosition(num - 1, new Vector3(radius * Mathf.Cos(0),
			                                 radius * Mathf.Sin(0),
			                                 0));		
		
	}
	
	public void Update ()
	{
	}
	
	public void Main ()
	{
	}
}
