/*
 * Spawns count splinters from random prefabs at this position, spread evenly around a circle with
 * up to 10 degrees of jitter; count 6 gives angles near 0, 60 and so on up to 300. Each prefab
 * must carry an IceSword. The integer Random.Range gives a speed of 4 or 5.
 */
using UnityEngine;

public class IceGenerator : MonoBehaviour {
	public GameObject[] iceObjs;
	public int count;


	public virtual void Explode(){
		for(int i=0;i<count;i++){
			GameObject g=Instantiate(iceObjs[Random.Range(0,iceObjs.Length)],transform.position,Quaternion.identity) as GameObject;
			IceSword splinter=g.GetComponent(typeof(IceSword)) as IceSword;
			float angle=i*(360f/count)+Random.Range(-10,10);
			Vector3 angles=splinter.transform.eulerAngles;
			angles.z=angle;
			splinter.transform.eulerAngles=angles;
			splinter.speed=Random.Range(4,6);
		}
	}
}
