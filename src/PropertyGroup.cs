/*
 * Each Add call clones the blockObj template under this object and stacks it below the rows
 * already there; Clear destroys every row, so the next fill starts again at the top.
 */
using System.Collections.Generic;
using UnityEngine;

// A column of PropertyBlock rows describing a cat (CatDescription).
[System.Serializable]
public class PropertyGroup : MonoBehaviour
{
	public PropertyBlock blockObj;
	public float lineSpace = 40;
	private List<PropertyBlock> blocks = new List<PropertyBlock>();

	public virtual void Clear()
	{
		for(int i = 0; i < blocks.Count; i++)
			Destroy(blocks[i].gameObject);
		blocks.Clear();
	}

	// _allMax normalises the bars; the upgrade part is _next - _cur.
	public virtual void AddValueBlock(string _name, float _cur, float _next, float _max, float _allMax, bool _upgrade)
	{
		AddBlock().SetValueField(_name, _cur, _next - _cur, _max, _allMax, _upgrade);
	}

	public virtual void AddValueBlock(string _name, float _value, float _allMax)
	{
		AddBlock().SetValueField(_name, _value, _allMax);
	}

	public virtual void AddTextBlock(string _name, string _text)
	{
		AddBlock().SetTextField(_name, _text);
	}

	private PropertyBlock AddBlock()
	{
		PropertyBlock block = ((GameObject)Instantiate(blockObj.gameObject)).GetComponent(typeof(PropertyBlock)) as PropertyBlock;
		// The template may be kept inactive, so each clone is switched on.
		block.gameObject.SetActive(true);
		block.transform.parent = transform;
		// Row n sits n * lineSpace below the first, e.g. the third row (n = 2) at y = -80 with the
		// default lineSpace of 40.
		block.transform.localPosition = new Vector3(0, -blocks.Count * lineSpace, -0.01f);
		blocks.Add(block);
		return block;
	}
}
