/*
 * Button that, on release, activates the linked friend ship, gives it the friend's type, starts
 * its battle, and then destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpButton : MonoBehaviour
{
	public FriendInfo friend;

	public CustomButton btn;

	public FriendShip friendShip;

	public virtual void Start()
	{
		this.btn.releaseFunc = new CallableAction(Action);
	}

	public virtual void Action()
	{
		this.friendShip.gameObject.SetActive(true);
		this.friendShip.type = this.friend.type;
		this.friendShip.Battle();
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
