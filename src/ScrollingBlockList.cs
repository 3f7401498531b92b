/*
 * Snaps a scrolling list to fixed-size blocks. The target's local position maps to a block index
 * and back, with the scroll range shrunk by the margins. Releasing a drag runs EndScrolling, which
 * recomputes the index, notifies afterSetIndexFunc and plays a sound if the index changed, then
 * tweens to that block's centre.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class ScrollingBlockList : ScrollingList{
	public  int blockNum;
	public  float startMargin;
	public  float endMargin;
	public  float blockSize;
	public  ICallable afterSetIndexFunc;
	private int index;
	private float blockListStart;
	private float blockListEnd;

	public override void Awake (){
		// Awake reads start, end and target, so these must already be set when it runs.
		releaseFunc = new CallableAction(EndScrolling);
		UpdateBlockRange();
		UpdateIndex();
	}


	public override void Start (){
		base.Start();
	}


	public virtual int GetIndex (){
		return index;
	}

	public virtual void SetIndex ( int _index  ){
		index = Mathf.Clamp(_index, 0, (blockNum - 1));
		if (direction == ScrollingDirection.Vertical){
			// This places the target at the centre of a block. With blockListStart 100 and
			// blockSize 50, index 2 gives y -25, and UpdateIndex reads (100 + 25) / 50 = 2.5 back
			// as 2.
			float _tPos = (blockListStart - (_index + 0.5f) * blockSize);
			Vector3 _tPosition = target.transform.localPosition;
			_tPosition.y = _tPos;
			target.transform.localPosition = _tPosition;
		}
		else{
			float _tPos = (-blockListEnd - (_index + 0.5f) * blockSize);
			Vector3 _tPosition = target.transform.localPosition;
			_tPosition.x = _tPos;
			target.transform.localPosition = _tPosition;
		}
	}

	public virtual void MoveToIndex ( int _index  ){
		index = Mathf.Clamp(_index, 0, (blockNum - 1));
		if (direction == ScrollingDirection.Vertical)
			iTween.MoveTo(target.gameObject, iTween.Hash("islocal", true, "y", (blockListStart - (_index + 0.5f) * blockSize), "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));
		else
			iTween.MoveTo(target.gameObject, iTween.Hash("islocal", true, "x", (-blockListEnd - (_index + 0.5f) * blockSize), "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));
	}

	public virtual void RemoveBlock ( int _blockIndex  ){
		if (_blockIndex < 0 || _blockIndex >= blockNum) return;
		// The scroll range shrinks by one block, through end for vertical and start for
		// horizontal, and then the block bounds are recomputed.
		blockNum--;
		if (direction == ScrollingDirection.Vertical)
			end += blockSize;
		else
			start -= blockSize;
		UpdateBlockRange();
	}

	public virtual void EndScrolling (){
		int _prevousIndex = index;
		UpdateIndex();
		if (index == _prevousIndex){
		}
		else{
			AfterSetIndex();
			AudioManager.Instance().PlaySound(AudioManager.Instance().menuPush);
		}
		// The list snaps even when the index is unchanged, so a short drag springs back to the
		// same block.
		MoveToIndex(index);
	}

	private void UpdateBlockRange (){
		blockListStart = start - startMargin;
		blockListEnd = end + endMargin;
	}

	private void UpdateIndex (){
		if (direction == ScrollingDirection.Vertical)
			index = (int) ((blockListStart - target.transform.localPosition.y) / blockSize);
		else
			index = (int) ((-blockListEnd - target.transform.localPosition.x) / blockSize);
		index = Mathf.Clamp(index, 0, (blockNum - 1));
	}

	private void AfterSetIndex (){
		if (!((afterSetIndexFunc == null))) afterSetIndexFunc.Call(new object[0]);
	}


}
