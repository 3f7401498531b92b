/*
 * Draws a selection frame from four corner sprites around a slot and animates it every frame using
 * real time. When idle the corners pulse between ±60 and ±50 once per second; Select snaps them
 * back to ±60 and slides them out to ±80 over half a second, tinting their colour. A separate
 * empty sprite blinks its alpha independently of selection. Update indexes parts 0 to 3, so parts
 * must hold at least four sprites.
 */
using UnityEngine;

[System.Serializable]
public class SelectUI : MonoBehaviour {

	public exSprite[] parts;

	public bool selected = false;
	public Color selectedColor = Color.green;
	public Color color = Color.white;

	public exSprite empty;

	public bool show = false;

	public bool showTwoFrame = false;

	public virtual void ShowEmpty()
	{
		// Changes active state only when it differs from the current one.
		if(!empty.gameObject.activeInHierarchy)
			empty.gameObject.SetActive(true);
	}

	public virtual void HideEmpty()
	{
		if(empty.gameObject.activeInHierarchy)
			empty.gameObject.SetActive(false);
	}
	
	public virtual void Show()
	{
		// Show and Hide set only alpha, which Update never touches, so the choice lasts until
		// called again.
		for(int i=0; i<parts.Length; i++)
		{
			int a = 1;
			parts[i].color = parts[i].color.Modified(a:a);
		}
	}

	public virtual void Hide()
	{
		for(int i=0; i<parts.Length; i++)
		{
			int a = 0;
			parts[i].color = parts[i].color.Modified(a:a);
		}
	}

	public float idleToggle = 0;
	public float selectToggle = 0;

	public virtual void Update()
	{
		// PingPong over real time gives the empty sprite an alpha cycle of two seconds, 0 to 1 and
		// back.
		float a = Mathf.PingPong(Time.realtimeSinceStartup, 1);

		empty.color = empty.color.Modified(a:a);


		if(selected)
		{
			// selectToggle grows two per real second and Vector3.Lerp clamps it at 1, so the
			// corners reach ±80 in half a second.
			selectToggle += TimerController.realDeltaTime * 2;

			if(showTwoFrame)
			{
				// With showTwoFrame, the bottom-left and top-right corners are shown only while
				// selected; when idle only the other diagonal pair remains.
				parts[0].gameObject.SetActive(true);
				parts[3].gameObject.SetActive(true);
			}

			parts[0].transform.localPosition = Vector3.Lerp(new Vector3(-60, -60, 0), new Vector3(-80, -80, 0), selectToggle);
			parts[1].transform.localPosition = Vector3.Lerp(new Vector3(-60, 60, 0), new Vector3(-80, 80, 0), selectToggle);
			parts[2].transform.localPosition = Vector3.Lerp(new Vector3(60, -60, 0), new Vector3(80, -80, 0), selectToggle);
			parts[3].transform.localPosition = Vector3.Lerp(new Vector3(60, 60, 0), new Vector3(80, 80, 0), selectToggle);
		
			
		}
		else
		{
			// Doubling the time makes idle corners move in and out once per second.
			idleToggle = Mathf.PingPong(Time.realtimeSinceStartup*2, 1);

			if(showTwoFrame)
			{
				parts[0].gameObject.SetActive(false);
				parts[3].gameObject.SetActive(false);
			}

			parts[0].transform.localPosition = Vector3.Lerp(new Vector3(-60, -60, 0), new Vector3(-50, -50, 0), idleToggle);
			parts[1].transform.localPosition = Vector3.Lerp(new Vector3(-60, 60, 0), new Vector3(-50, 50, 0), idleToggle);
			parts[2].transform.localPosition = Vector3.Lerp(new Vector3(60, -60, 0), new Vector3(50, -50, 0), idleToggle);
			parts[3].transform.localPosition = Vector3.Lerp(new Vector3(60, 60, 0), new Vector3(50, 50, 0), idleToggle);
			
		}
	}

	public virtual void Select()
	{
		// The guard keeps the sound and the reset of the expansion from repeating on an already
		// selected frame.
		if(selected)
			return;
		selected = true;
		selectToggle = 0;
		
		AudioManager am = AudioManager.Instance();
		am.PlaySound(am.selectClip);
		for(int i=0; i<parts.Length; i++)
		{
			// The three steps copy red, green and blue from selectedColor while keeping each
			// part's alpha.
			parts[i].color = new Color(selectedColor.r, parts[i].color.g, parts[i].color.b, parts[i].color.a);
			parts[i].color = new Color(parts[i].color.r, selectedColor.g, parts[i].color.b, parts[i].color.a);
			parts[i].color = new Color(parts[i].color.r, parts[i].color.g, selectedColor.b, parts[i].color.a);
		}
	}

	public virtual void Unselect()
	{
		if(!selected)
			return;
		selected = false;

		for(int i=0; i<parts.Length; i++)
		{
			parts[i].color = new Color(color.r, parts[i].color.g, parts[i].color.b, parts[i].color.a);
			parts[i].color = new Color(parts[i].color.r, color.g, parts[i].color.b, parts[i].color.a);
			parts[i].color = new Color(parts[i].color.r, parts[i].color.g, color.b, parts[i].color.a);
		}
	}
}
