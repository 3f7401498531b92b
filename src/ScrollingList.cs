/*
 * Turns a CustomButton into a drag-to-scroll list. Tap records the screen touch point and the
 * target's starting local position. While stage is 1, Update converts both the start and the
 * current pointer to world space. Once the drag along the chosen axis exceeds MOVE_LIMIT, it moves
 * target by the drag and clamps it between end and start. Release fires releaseFunc only after a
 * real drag, then clears moved. UpdateSize widens the range from end by the content size.
 */
using UnityEngine;

[System.Serializable]
public class ScrollingList : CustomButton
{
	public Transform target;
	public float start;
	public float end;
	
	protected bool moved;
	public ScrollingDirection direction;
	
	public float MOVE_LIMIT = 60;
	Vector3 touchPos;
	Vector3 initPos;
	
	public bool dirSign;

    /// <summary>
    /// Takes the target's current offset on the active axis as both bounds, so nothing can scroll
    /// until UpdateSize widens the range.
    /// </summary>
    public new virtual void Reset()
    {
        if (direction == ScrollingDirection.Vertical)
        {
            end = target.localPosition.y;//end为本体最后的坐标，yoffset=0;
            start = end;
        }
        else if (direction == ScrollingDirection.Horizontal)
        {
            end = target.localPosition.x;
            start = end;
        }

        moved = false;
    }
	
	public new virtual void Start()
	{
		moved = false;
	}
	
	public override void Tap()
	{
		base.Tap();
		
		touchPos = Input.mousePosition;
		initPos = target.transform.localPosition;
	}
	
	
	public override void Release()
	{
		if( releaseClip != null)
			AudioManager.Instance().PlaySound(releaseClip);
		
		// call the callback function
		if( releaseFunc != null && moved) releaseFunc.Call(new object[0]);
			
		stage = 0;
		
		moved = false;
	}
	
	public new virtual bool IsMoved()
	{
		return moved;
	}
	
	public new virtual void SetMoveLimit(float _val)
	{
		MOVE_LIMIT = _val;
	}
	
	//set move state
	public new virtual void SetMoveState(bool _isMoved)
	{
		moved = _isMoved;
	}
	
	
	
	public new virtual void SetOriginPos()
	{
		if(direction == ScrollingDirection.Vertical)
		{
			var value = end;
			var position = target.transform.localPosition;
			var y = value;
			position.y = y;
			target.transform.localPosition = position;
		}
		else if(direction == ScrollingDirection.Horizontal)
		{
			var value = end;
			var position = target.transform.localPosition;
			var x = value;
			position.x = x;
			target.transform.localPosition = position;
		}
	}
	
	public override void Update()
	{
		base.Update();
		
		if(stage == 1)
		{
			var originPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, Camera.main.nearClipPlane));
			var currentPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
			
			var diffwww = 0.0f;
			
			
			
			// if this is vertical
			if(direction == ScrollingDirection.Vertical)
			{
				diffwww = currentPos.y - originPos.y;
				
				// Once moved becomes true it stays true for the rest of the press, so dragging
				// back under the limit keeps scrolling.
				if(Mathf.Abs(diffwww) > MOVE_LIMIT) moved = true;

				if(moved)
				{

					// limit it

					var posy1 = initPos.y + diffwww;

					var position = target.transform.localPosition;
					var y = posy1;
					position.y = y;
					
					target.transform.localPosition = position;
					// clamp that movement to limit
					var targetPosition = Mathf.Clamp(target.transform.localPosition.y, end, start);

					var vector = target.transform.localPosition;
					var num = targetPosition;
					vector.y = num;

					//卡住本体最下面的位置，不走
					
					target.transform.localPosition = vector;
					
				}
			}
			else if(direction == ScrollingDirection.Horizontal)
			{
				diffwww = currentPos.x - originPos.x;
				
				if(Mathf.Abs(diffwww) > MOVE_LIMIT) moved = true;
				
				if(moved)
				{
					var posx1 = initPos.x + diffwww;
					
					var position = target.transform.localPosition;
					var x = posx1;
					position.x = x;
					
					target.transform.localPosition = position;
					// clamp that movement to limit
					var targetPosition = Mathf.Clamp(target.transform.localPosition.x, -start, -end);

					var vector = target.transform.localPosition;
					var num = targetPosition;
					vector.x = num;
					
					target.transform.localPosition = vector;
				}
				
			}
			
			// detect the movement directtion
			if(diffwww > 0)
				dirSign = true;
			else
				dirSign = false;
			
		}
	}
	
	
	/// <summary>
	/// A size of zero or less collapses the range to end, which disables scrolling.
	/// </summary>
	public new virtual void UpdateSize( float _size )
	{
		if( _size <= 0 ) start = end;
		else start = end + _size;
	}
}
