/*
 * Moves the camera and its parallax layers and swaps backgrounds and a time-of-day tint. When
 * target is set, LateUpdate eases the camera's x toward it and moves each layer and ground scroll
 * in step. FollowPlayer sets target. Reset and SlowMotion clear it so that iTween moves can take
 * over. The instance is found lazily from the scene and cached.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class CameraController : MonoBehaviour {
	private static CameraController instance = null;
	public static CameraController Instance(){
		// The lookup runs only while nothing is cached, and returns null if no controller exists
		// in the scene.
		if(instance == null)
			instance = FindObjectOfType (typeof(CameraController)) as CameraController;
		
		return instance;
	}

	private Transform target;
	public Transform myTransform;
	private TimerController tc;

	public ParellaxLayer[] layers;
	public Transform playerTarget;

	public GameObject bgfade;

	public Background[] bg;
	public GameObject block;
	public void Block(){
		block.SetActive(true);
	}
	
	public void RemoveBlock(){
		block.SetActive(false);
	}
	
	public void ShowAllBackground (){
		for(int i = 0 ; i < bg.Length ; i++){
			for(int j = 0 ; j < bg[i].bg.Length ; j++)
				bg[i].bg[j].SetActive(true);
		}
	}
	
	public void InitBackground ()
	{
		// Rebuilds layers from every object tagged ParellaxLayer and initialises each; LateUpdate
		// and ResetLayers work on this array.
		GameObject[] _obj = GameObject.FindGameObjectsWithTag("ParellaxLayer");
		layers = new ParellaxLayer[_obj.Length];
		for(int i = 0 ; i < _obj.Length; i++){
			layers[i] =  _obj[i].GetComponent(typeof(ParellaxLayer)) as ParellaxLayer;
		}
		for(int i = 0; i < layers.Length; i++)
			layers[i].Init();
	}
	
	public UVScroll[] ground;

	public Transform[] menuPos;
	public exSprite dayTimeMask;
	
	public void SetDayTime (DayTime _dayTime)
	{
		// A value other than the three handled leaves the mask active with its old color; Day
		// hides the mask and resets it to white.
		dayTimeMask.gameObject.SetActive(true);
		if(_dayTime == DayTime.Day){
			dayTimeMask.gameObject.SetActive(false);
			dayTimeMask.color = Color.white;
		}
		else if(_dayTime == DayTime.Dusk){
			dayTimeMask.gameObject.SetActive(true);
			dayTimeMask.color = new Color(251/255f, 161/255f, 194/255f, 1);
		}
		else if(_dayTime == DayTime.Night){
			dayTimeMask.gameObject.SetActive(true);
			dayTimeMask.color = new Color(12/255f, 0/255f, 75/255f, 1);
		}
	}
	
	/// <summary>
	/// Only group _index stays active; an index outside the array hides every group.
	/// </summary>
	public void SetBackground (int _index){
		for(int i = 0 ; i < bg.Length ; i++){
			if(i == _index){
				for(int j = 0 ; j < bg[i].bg.Length ; j++)
					bg[i].bg[j].SetActive(true);
			}else{
				for(int j = 0 ; j < bg[i].bg.Length ; j++)
					bg[i].bg[j].SetActive(false);
			}
		}
	}
	
	public BGFade ShowFade (float _z)
	{
		// Spawns the bgfade prefab at the camera's position; the prefab must carry a BGFade
		// component, or fade is null.
		BGFade fade = ((GameObject)Instantiate (bgfade, myTransform.position, Quaternion.identity)).GetComponent(typeof(BGFade)) as BGFade;
		fade.Show(_z);
		return fade;
	}
	
	public void Reset ()
	{
		// Clearing target stops LateUpdate following; stopping tweens and zeroing ground scroll
		// leaves the view still.
		target = null;
		iTween.Stop(base.gameObject);
		
		for(int i = 0 ; i < ground.Length ; i ++)
			ground[i].scrollSpeedX = 0;
	}
	
	public void MoveToMenu (Menu _menu){
		// menuPos is indexed by the Menu value's integer, and the camera keeps its own z.
		myTransform.position = new Vector3(menuPos[(int) _menu].position.x, 
										   menuPos[(int) _menu].position.y,
			 							   myTransform.position.z);
	}
	
	public void MoveToTarget (Vector3 _pos){
		myTransform.position = new Vector3(_pos.x, 
										   _pos.y,
										   myTransform.position.z);
	}
	
	public void FollowPlayer ()
	{
		// Snaps x at once, then sets target so LateUpdate keeps tracking.
		myTransform.position = new Vector3( playerTarget.position.x,
										   myTransform.position.y,
										   myTransform.position.z);
		target = playerTarget;
	}
	
	public void Awake ()
	{
		tc = TimerController.Instance();
	}
		
	public IEnumerator SlowMotion(Transform _target, float _duration, float _scale){
		// Clearing target keeps LateUpdate from fighting the tween; z is scaled, so z of -10 with
		// _scale 0.5 moves the camera to -5.
		target = null;
		iTween.MoveTo(base.gameObject, iTween.Hash("x", _target.transform.position.x,
		                                           "y", _target.transform.position.y, 
		                                           "z", myTransform.position.z * _scale,
		                                           "time", 0.8f, 
		                                           "ignoretimescale", true,
		                                           "easetype",iTween.EaseType.easeInQuad));
		                                     
		// Waits beyond the 0.8 s move before slowing time.
		yield return new WaitForSeconds(1.5f);
		tc.SetSlowTime(0.5f, _duration);
		// The timer calls FollowPlayer on this object after _duration.
		tc.AddTimer(_duration, base.gameObject, "FollowPlayer", true);
	}
	
	public void ShakeCamera (float _strength, float _duration){
		// Shakes the parent in local space along y only, with amplitude five times _strength;
		// StopShakeCamera stops every tween on that parent.
		iTween.ShakePosition(transform.parent.gameObject, 
		                     iTween.Hash(
		                       "name", "shakeCamera",
		                       "islocal", true,
		                     "time", _duration,
		                     "x", 0,
		                     "y", _strength * 5
		));
	}
	
	public void StopShakeCamera (){
		iTween.Stop (transform.parent.gameObject);
	}
	
	public void ResetLayers ()
	{
		for(int i = 0 ; i < layers.Length; i++)
			layers[i].Reset();
	}
	
	public void LateUpdate ()
	{
		if(target!=null){
			// Target 1 unit ahead gives dist 10; with deltaTime 0.016 the camera moves 0.16, a
			// layer with speedFactor 0.2 moves 0.128, and ground scroll is -10.
			float dist = (target.position.x - myTransform.position.x) * 10f;
			myTransform.position = new Vector3 (myTransform.position.x +  (dist * TimerController.deltaTime), myTransform.position.y, myTransform.position.z);
			for(int i = 0 ; i < layers.Length ; i++)
				layers[i].myTransform.position = new Vector3 (layers[i].myTransform.position.x + dist * (1 - layers[i].speedFactor) * TimerController.deltaTime, layers[i].myTransform.position.y, layers[i].myTransform.position.z); 
			for(int i = 0 ; i < ground.Length ; i++)
				ground[i].scrollSpeedX = dist * -1;
		}
	}	
	
	public void Main ()
	{
	}
}
