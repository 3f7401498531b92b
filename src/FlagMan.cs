/*
 * Moves a distance marker that drifts left at 180 units per second and bobs up and down by up to
 * 30 units per second. It destroys itself once it is 1200 units behind the camera or more than 800
 * units from zero in y.
 */
using UnityEngine;

public class FlagMan : MonoBehaviour {
	public Entity ent;
	public exSpriteFont tDistance;

	// Use this for initialization
	public virtual void Start () {
	
	}

	public virtual void SetDistance(float _distance){
		// The distance is formatted with separators and no decimals first, so 12345.6 shows as
		// "12,346 km" in cultures that use a comma separator.
		tDistance.text=string.Format("{0:n0} km",_distance.ToString("n0"));
		ent.velocity.x=-180;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		ent.velocity.y=Mathf.Sin(Time.time+0.5f)*30;
		if(ent.myTransform.position.x-Camera.main.transform.position.x<-1200||ent.myTransform.position.y<-800||ent.myTransform.position.y>800){
			Destroy(gameObject);
		}
	}
}
