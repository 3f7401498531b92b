/*
 * Keeps a lock-on marker over a chosen target. SetTarget shows the circle, sets its scale to 2,
 * tweens it down to 1 over half a second and plays the lock-on sound. Update then follows the
 * target each frame.
 */
using UnityEngine;

[System.Serializable]
public class Aim : MonoBehaviour
{
	Transform myTransform;
	public Transform target;
	public GameObject circle;
	
	public new virtual void Awake()
	{
		myTransform = transform;
	}

	//设置目标
	public new virtual void SetTarget(Transform _target)
	{
		target = _target;
		circle.SetActive(true);
		
		//进来之后，缩小
		var localScale = circle.transform.localScale;
		localScale.x = 2;
		circle.transform.localScale = localScale;
		float scale = circle.transform.localScale.x;//==2
		localScale = circle.transform.localScale;
		localScale.y = scale;
		circle.transform.localScale = localScale;
		
		iTween.ScaleTo(circle, iTween.Hash("x",1, "y", 1, "islocal", true, "time", 0.5f));
		
		// PLAY SFX
		AudioManager am = AudioManager.Instance();
		am.PlaySFX(am.lockonClip);//音效
	}

	/// <summary>
	/// The marker sits at the target's position minus 20 on z. Once the target is gone or its
	/// collider is disabled, the circle is hidden and stays hidden until SetTarget runs again.
	/// </summary>
	public new virtual void Update()
	{
		//检查target
		if(target != null && target.collider.enabled)
			myTransform.position = target.position + new Vector3(0,0,-20);
		else
			circle.SetActive(false);//没有检查到target取消
	}
}
