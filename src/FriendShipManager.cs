/*
 * Places one help button per configured friend entry, each linked to that entry and the shared
 * friend ship. Reset clears existing buttons, resets the ship and places the buttons again.
 */
using UnityEngine;

[System.Serializable]
public class FriendInfo
{
    public Vector3          pos;
    public WeaponType       type;
}

[System.Serializable]
public class FriendShipManager : MonoBehaviour {
	
    public float                distance;
    public GameObject           helpBtn;
    public FriendShip           friendShip;
    public FriendInfo[]         friends;
    
    public void SetHelp() {
	
	    for(var i = 0; i < friends.Length; i++) {
	        HelpButton _help = ((GameObject)Instantiate(helpBtn, friends[i].pos, Quaternion.identity)).GetComponent(typeof(HelpButton)) as HelpButton;
	        _help.friend = friends[i];
	        _help.friendShip = friendShip;
	    }
	}
	
	public new void Reset () {
	    // DestroyImmediate removes old buttons at once, before SetHelp creates the new set in the
	    // same call.
	    HelpButton[] tags = (HelpButton[])FindObjectsOfType(typeof(HelpButton));
		for(int i=0;i<tags.Length;i++)
			DestroyImmediate(tags[i].gameObject);
			
		friendShip.Reset();
			
	    SetHelp();
	}
	
	// Use this for initialization
	public void Start () {
	    
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	public void Main() {
		
	}
}
